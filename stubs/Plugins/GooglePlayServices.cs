// Stand-in for the Play Games services: the Java binding types are only named, and the leaderboard
// UI prints and keeps the id it was asked to show.
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public string shownLeaderboardId;

        public void ShowLeaderboardUI(string leaderboardId)
        {
            shownLeaderboardId = leaderboardId;
            Debug.Log("Leaderboard shown: " + leaderboardId);
        }
    }
}
