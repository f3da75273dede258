/*
 * At Start, writes AdmobManager's rewarded-video coin amount into this object's Text, skipping it
 * if either is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPriceVideoReward : MonoBehaviour {

    public TextPriceVideoReward()
    {
    }

    void Start()
    {
        Text text = GetComponent<Text>();
        if (text && AdmobManager.instance)
        {
            text.text = "" + AdmobManager.instance.countCoinsForRewardedVideo;
        }
    }
}
