// Stand-in for the analytics service (Flurry SDK): events are kept and printed, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
    public interface IAnalytics
    {
        void SetLogLevel(LogLevel level);
        void StartSession(string iosApiKey, string androidApiKey);
        EventRecordStatus LogEvent(string eventName);
        EventRecordStatus LogEvent(string eventName, Dictionary<string, string> parameters);
    }

    public class Flurry : MonoSingleton<Flurry>, IAnalytics
    {
        public List<string> events = new List<string>();

        bool isSession;

        public void SetLogLevel(LogLevel level)
        {
        }

        /// <summary>
        /// The stand-in is an Android build: an empty Android key starts no session.
        /// </summary>
        public void StartSession(string iosApiKey, string androidApiKey)
        {
            isSession = !string.IsNullOrEmpty(androidApiKey);
        }

        public EventRecordStatus LogEvent(string eventName)
        {
            return LogEvent(eventName, new Dictionary<string, string>());
        }

        public EventRecordStatus LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            if (!isSession)
            {
                return EventRecordStatus.Failed;
            }
            events.Add(eventName);
            string log = "Flurry event: " + eventName;
            foreach (var p in parameters)
            {
                log += " " + p.Key + "=" + p.Value;
            }
            Debug.Log(log);
            return EventRecordStatus.Recorded;
        }
    }
}
