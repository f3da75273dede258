/*
 * Serializable level description: id, display name, icon, scene, price, unlock and coming-soon
 * flags, best score and stars.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo
{
    public string id;
    public string name;
    public Sprite icon;
    public string sceneName;
    public int price;
    public bool isOpen;
    public bool isComingSoon;
    public int bestScore;
    public int rateStars;
}
