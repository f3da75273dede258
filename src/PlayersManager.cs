/*
 * Holds the players of the current multiplayer game on one object that survives scene loads, and
 * writes the whole list as JSON to LastPlayers.gd in persistentDataPath after each AddPlayer.
 * LoadLastPlayersForMultiplayer brings that list back for a new game by replacing players, and
 * DeleteLastPlayersForMultiplayer removes the file. ResetPlayers clears only the list in memory,
 * so the file keeps the previous players until the next AddPlayer overwrites it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class PlayerInfoList
{
    public List<PlayerInfo> items;
}

/// <summary>
/// Players of a multiplayer game; the last list is saved for the next one.
/// </summary>
public class PlayersManager : MonoBehaviour
{
    // Instance PlayersManager
    public static PlayersManager instance = null;

    public List<PlayerInfo> players = new List<PlayerInfo>();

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

    public void ResetPlayers()
    {
        players.Clear();
    }

    public void AddPlayer(PlayerInfo player)
    {
        players.Add(player);
        Save();
    }

    private void Save()
    {
        PlayerInfoList list = new PlayerInfoList();
        // items refers to the players list itself, not a copy, and the full list is rewritten on
        // every call.
        list.items = players;
        File.WriteAllText(GetSavedFilename(), JsonUtility.ToJson(list));
    }

    // <summary>
    // Loads the players of the last multiplayer game; false when there are none.
    // </summary>
    public bool LoadLastPlayersForMultiplayer()
    {
        if (File.Exists(GetSavedFilename()))
        {
            PlayerInfoList list = null;
            // A file that is not valid JSON makes FromJson throw ArgumentException and leaves list
            // null; that case, a missing file, missing items or an empty items list all return
            // false and leave players as they were.
            try
            {
                list = JsonUtility.FromJson<PlayerInfoList>(File.ReadAllText(GetSavedFilename()));
            }
            catch (System.ArgumentException)
            {
            }

            if (list != null && list.items != null && list.items.Count > 0)
            {
                players = list.items;
                return true;
            }
        }
        return false;
    }

    public void DeleteLastPlayersForMultiplayer()
    {
        File.Delete(GetSavedFilename());
    }

    private string GetSavedFilename()
    {
        return Application.persistentDataPath + "/LastPlayers.gd";
    }

    public void PrintPlayers()
    {
        foreach (PlayerInfo player in players)
        {
            Debug.Log("Player " + player.id + ": " + player.name);
        }
    }
}
