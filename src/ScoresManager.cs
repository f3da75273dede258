/*
 * Keeps one ScoresManager alive across scenes that maps the game's level ids to Play Games
 * leaderboard ids and opens the matching leaderboard screen through PlayGamesPlatform.
 */
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Scores manager: opens the leaderboard of a level.
/// </summary>
public class ScoresManager : MonoBehaviour
{
    // Instance ScoresManager
    public static ScoresManager instance = null;

    private readonly Dictionary<string, string> leaderboards = new Dictionary<string, string>
    {
        { "level1", GPGSIds.leaderboard_scores_level_windows },
        { "level2", GPGSIds.leaderboard_scores_level_long_jump },
        { "level3", GPGSIds.leaderboard_scores_level_columns },
        { "level4", GPGSIds.leaderboard_scores_level_holes_and_arrows },
        { "level5", GPGSIds.leaderboard_scores_level_pyramid },
    };

    // <summary>
    // Awake this instance.
    // </summary>
    private void Awake() 
    {
        // Singleton 
        if (instance != null && instance != this) 
        {
            // A later copy destroys its own GameObject, so the first instance stays the one in
            // instance.
            Destroy(this.gameObject);
        } 
        else 
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public void OpenLeaderboard(string levelId)
    {
        // Any id other than level1 to level5 throws KeyNotFoundException from the dictionary
        // indexer before any leaderboard is shown.
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboards[levelId]);
    }
}
