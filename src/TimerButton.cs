/*
 * Shows a gift countdown on a button and refreshes it once a second through a self-rescheduling
 * Invoke. While TimerManager reports the gift available, the text shows the localized reward label
 * and the button is enabled. Otherwise it shows the remaining time and the button is disabled.
 * GetGift restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerButton : MonoBehaviour {

    Button btn;
    public Text timerText;
    Animator animator;

    // Use this for initialization
    void Start () {
        btn = GetComponent<Button>();
        animator = GetComponent<Animator>();
        UpdateEverySecond();
    }

    void UpdateEverySecond()
    {
        if (timerText)
        {
            if (TimerManager.instance.IsAvailableGift())
            {
                timerText.text = LocalizationManager.instance.GetLocalizeText("videoReward");
                if (btn)
                    btn.enabled = true;
            }
            else
            {
                int leftSec = TimerManager.instance.GetLeftSecondsForGift();
                int value_h = leftSec / 3600;
                // Example: 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05.
                int value_m = leftSec / 60 % 60;
                int value_s = leftSec % 60;

                timerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", value_h, value_m, value_s);
                if (btn)
                    btn.enabled = false;
            }
        }
        // Scheduled even when timerText is missing, so the loop keeps running.
        Invoke("UpdateEverySecond", 1);
    }

    public void GetGift()
    {
        TimerManager.instance.RefreshTimer();
    }
}
