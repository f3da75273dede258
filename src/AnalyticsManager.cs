using UnityEngine;
using System.Collections.Generic;
using Analytics;

// <summary>
// Analytics manager.
// </summary>
public class AnalyticsManager : MonoBehaviour
{
    // AnalyticsManager instance
    public static AnalyticsManager instance = null;

    public string _androidApiKey;
    public string _iosApiKey;

    // <summary>
    // Awake this instance.
    // </summary>
    private void Awake() {
        if(instance != null && instance != this) {
            Destroy(gameObject);
        }else {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    // <summary>
    // Start this instance.
    // </summary>
    void Start () {
        IAnalytics flurry = MonoSingleton<Flurry>.Instance;
        flurry.SetLogLevel(LogLevel.All);
        flurry.StartSession(_iosApiKey, _androidApiKey);
    }

    // <summary>
    // Customs the event.
    // </summary>
    // <param name="event name">Event name.</param>
    // <param name="event data">Event data.</param>
    public void CustomEvent(string customEventName, System.Collections.Generic.Dictionary<string,string> eventData) {
        IAnalytics flurry = MonoSingleton<Flurry>.Instance;
        var status = flurry.LogEvent(customEventName, eventData);
        Debug.Log("EventRecordStatus = " + status);
    }

    // <summary>
    // Events the specified event name.
    // </summary>
    // <param name="event name">Event name.</param>
    public void Event(string eventName) {
        IAnalytics flurry = MonoSingleton<Flurry>.Instance;
        flurry.LogEvent(eventName);
    }
}
