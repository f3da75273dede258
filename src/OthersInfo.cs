/*
 * Serializable wallet and settings. A new instance has zero coins and no double-coins bonus, with
 * sound, music, blood and slow motion turned on.
 */
using UnityEngine;

[System.Serializable]
public class OthersInfo
{
    public int coins;
    public bool isDoubleCoins;
    public bool isSound;
    public bool isMusic;
    public bool isBlood;
    public bool isSlowMotion;

    public OthersInfo()
    {
        coins = 0;
        isDoubleCoins = false;
        isSound = true;
        isMusic = true;
        isBlood = true;
        isSlowMotion = true;
    }
}
