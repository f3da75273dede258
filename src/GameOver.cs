/*
 * Fills the game-over panel from the current score manager, adds the run's coins to the saved
 * total and raises the level's best score when it is beaten.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game-over panel: shows the run's results, pays its coins and keeps the level's best score.
/// </summary>
public class GameOver : MonoBehaviour
{
    public Text textPoints;
    public Text textFlyTime;
    public Text textDamage;
    public Text textScore;
    public Text textCoins;

    public void SetParams(int points)
    {
        BaseScoreManager scoreManager = BaseScoreManager.instance;
        int score = scoreManager.GetScore();
        int coins = scoreManager.GetCoins();
        // With double coins owned, both the shown and the paid amount double: 35 becomes 70.
        if (OthersManager.instance.info.isDoubleCoins)
        {
            coins *= 2;
        }

        textPoints.text = scoreManager.nameUniqueParameter + ": " + points;
        textFlyTime.text = scoreManager.GetFlyTime().ToString("0.0");
        textDamage.text = string.Empty + (int)scoreManager.GetDamage();
        textScore.text = string.Empty + score;
        textCoins.text = string.Empty + coins;

        OthersManager.instance.IncCoins(coins);

        LevelInfo level = LevelsManager.instance.GetLevelInfo(LevelsManager.instance.selectedLevelId);
        // Strictly greater, so a tie keeps the stored best.
        if (score > level.bestScore)
        {
            LevelsManager.instance.SetBestScore(level, score);
        }
    }

    public void ShowAds()
    {
        AdmobManager.instance.ShowInterstitial();
    }
}
