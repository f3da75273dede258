using System;
using UnityEngine;

/// <summary>
/// The gift comes back secondsForGift after it is taken. The moment it comes back is kept in
/// PlayerPrefs as UTC ticks; with none kept the gift is available.
/// </summary>
public class TimerManager : MonoBehaviour
{
    // Instance TimerManager
    public static TimerManager instance = null;

    public int secondsForGift = 3600;

    // <summary>
    // Awake this instance.
    // </summary>
    private void Awake() 
    {
        // Singleton 
        if (instance != null && instance != this) 
        {
            Destroy(this.gameObject);
        } 
        else 
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public bool IsAvailableGift()
    {
        return GetLeftSecondsForGift() == 0;
    }

    public int GetLeftSecondsForGift()
    {
        long ticks = long.Parse(PlayerPrefs.GetString("TimeGift", "0"));
        return Mathf.Max(0, (int)Math.Ceiling(TimeSpan.FromTicks(ticks - DateTime.UtcNow.Ticks).TotalSeconds));
    }

    public void RefreshTimer()
    {
        PlayerPrefs.SetString("TimeGift", string.Empty + DateTime.UtcNow.AddSeconds(secondsForGift).Ticks);
    }
}
