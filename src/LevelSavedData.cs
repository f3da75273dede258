/*
 * Serializable per-level progress: unlock flag, best score and stars, stored with the level id.
 */
using UnityEngine;

[System.Serializable]
public class LevelSavedData
{
    public string id;
    public bool isOpen;
    public int bestScore;
    public int rateStars;
}
