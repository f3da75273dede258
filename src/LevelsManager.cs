/*
 * Keeps the configured level list and saves each level's unlock flag, best score and star rating
 * to a JSON file. Start loads the file and copies the saved fields onto levels with matching ids;
 * every change saves the whole list again. Opening a level charges its price through
 * OthersManager.IncCoins. Both opening and resetting refresh a SelectLevel view if one is in the
 * scene.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Wrapper needed because JsonUtility serializes objects, not a bare top-level list.
/// </summary>
[System.Serializable]
public class LevelSavedDataList
{
    public List<LevelSavedData> items;
}

public class LevelsManager : MonoBehaviour 
{
    // Instance LevelsManager
    public static LevelsManager instance = null;

    /// <summary>
    /// Set up in the inspector; saved data only updates levels already listed here.
    /// </summary>
    public List<LevelInfo> levels = new List<LevelInfo>();
    public string selectedLevelId = string.Empty;

    // <summary>
    // Awake this instance.
    // </summary>
    private void Awake() 
    {
        // Singleton 
        if (instance != null && instance != this) 
        {
            // A later copy destroys itself so the first instance, and the progress it loaded,
            // survives scene loads.
            Destroy(this.gameObject);
        } 
        else 
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    // <summary>
    // Start this instance.
    // </summary>
    void Start () 
    {
        Load();
    }

    // <summary>
    // Gets the level info by identifier.
    // </summary>
    // <returns>The level info by identifier.</returns>
    // <param name="idLevel">Identifier level.</param>
    public LevelInfo GetLevelInfo(string idLevel) {
        // Linear search by id; if two levels share an id the first wins, and an unknown id gives
        // null.
        foreach(LevelInfo info in levels) {
            if(info.id == idLevel) {
                return info;
            }
        }
        return null;
    }

    // <summary>
    // Gets the levels saved data.
    // </summary>
    // <returns>The levels saved data.</returns>
    private List<LevelSavedData> GetLevelsSavedData() {
        List<LevelSavedData> datas = new List<LevelSavedData>();
        foreach(LevelInfo level in levels) {
            LevelSavedData data = new LevelSavedData();
            data.id = level.id;
            data.isOpen = level.isOpen;
            data.bestScore = level.bestScore;
            data.rateStars = level.rateStars;
            datas.Add(data);
        }
        return datas;
    }

    // <summary>
    // Sets the levels saved data.
    // </summary>
    // <param name="datas">Datas.</param>
    private void SetLevelsSavedData(List<LevelSavedData> datas) {
        // Saved entries with no matching level id are ignored, and levels missing from the file
        // keep their inspector values.
        foreach(LevelSavedData data in datas) {
            LevelInfo level = null;
            foreach(LevelInfo info in levels) {
                if(info.id == data.id) {
                    level = info;
                    break;
                }
            }
            if(level != null) {
                level.id = data.id;
                level.isOpen = data.isOpen;
                level.bestScore = data.bestScore;
                level.rateStars = data.rateStars;
            }
        }
    }

    // <summary>
    // Save levels progress
    // </summary>
    public void Save()
    {
        List<LevelSavedData> data = GetLevelsSavedData();

        LevelSavedDataList list = new LevelSavedDataList();
        list.items = data;
        // Rewrites the whole file from the current list on every call.
        File.WriteAllText(GetSavedFilename(), JsonUtility.ToJson(list));
    }

    // <summary>
    // Load levels progress
    // </summary>
    private void Load()
    {
        if(File.Exists(GetSavedFilename()))
        {
            LevelSavedDataList list = null;
            try
            {
                // Malformed JSON throws ArgumentException, which is swallowed, so the inspector
                // values are kept.
                list = JsonUtility.FromJson<LevelSavedDataList>(File.ReadAllText(GetSavedFilename()));
            }
            catch(System.ArgumentException)
            {
            }

            if(list != null && list.items != null)
            {
                SetLevelsSavedData(list.items);
            }
        }
    }

    private string GetSavedFilename()
    {
        return Application.persistentDataPath + "/LevelsProgress.gd";
    }

    public void ResetData() 
    {
        foreach(LevelInfo info in levels) 
        {
            // level1 is skipped and keeps its open state. Only isOpen changes, so best scores and
            // stars survive a reset.
            if(info.id == "level1")
                continue;
            
            info.isOpen = false;
        }
        // Save writes the locked state, then Load reads it back through the same path used at
        // startup.
        Save();
        Load();

        SelectLevel selectLevel = FindObjectOfType<SelectLevel>();
        if(selectLevel) {
            selectLevel.RefreshCells();
        }
    }

    public void OpenLevel(string idLevel) 
    {
        LevelInfo info = GetLevelInfo(idLevel);
        // The level is opened and saved before its price is deducted, so the refreshed cells
        // already show it unlocked.
        info.isOpen = true;
        Save();

        SelectLevel selectLevel = FindObjectOfType<SelectLevel>();
        if(selectLevel) 
        {
            selectLevel.RefreshCells();
        }
        OthersManager.instance.IncCoins(-info.price);
    }

    public void SetBestScore(LevelInfo info, int value) 
    {
        // Stored as given, without comparing to the previous best; the caller decides whether the
        // new score is higher.
        info.bestScore = value;
        Save();
    }

    public void SetRateStarsForLevel(LevelInfo info, int countStars) 
    {
        info.rateStars = countStars;
        Save();
    }
}
