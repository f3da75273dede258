/*
 * Serializable player record; the constructor sets id and name, the level to "Unknown", and score
 * type and score to zero.
 */
using UnityEngine;

[System.Serializable]
public struct PlayerInfo
{
    public int id;
    public string name;
    public string currentLevel;
    public int typeScore;
    public int score;

    public PlayerInfo(int idValue, string nameValue)
    {
        id = idValue;
        name = nameValue;
        currentLevel = "Unknown";
        typeScore = 0;
        score = 0;
    }
}
