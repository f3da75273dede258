/*
 * Holds the game-wide settings and coin balance in an OthersInfo object, loaded from a JSON file
 * in Awake and rewritten in full on each change. Coin changes go through IncCoins, which saves and
 * then refreshes every level cell, counter, money label and car parameter view in the scene. The
 * sound and music toggles save their flag and refresh only the matching kind of CustomAudioSource.
 * It also restores the time scale and fixed timestep captured in Start, and plays background music
 * through the CustomAudioSource on its own object.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Others manager.
/// </summary>
public class OthersManager : MonoBehaviour 
{
    // Instance OthersManager
    public static OthersManager instance = null;

    /// <summary>
    /// Replaced by Load, so it is non-null on the surviving instance after Awake.
    /// </summary>
    public OthersInfo info;

    [Header("Audio")]
    public AudioClip playerKnockAudio;
    public AudioClip glassBrakeAudio;
    public AudioClip woodBrakeAudio;

    /// <summary>
    /// Taken from this object in Start; the background music methods need Start to have run.
    /// </summary>
    private CustomAudioSource audioSource;
    /// <summary>
    /// Captured in Start and put back by ResetTimeScale; before Start runs it is still 0.
    /// </summary>
    private float normalFixedDeltaTime;

    // Debug vars
    public bool isDebug = true;

    public Color colorGreen = new Color(0f, 180/255f, 40/255f);
    public Color colorRed = new Color(180/255f, 32/255f, 13/255f);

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
            // Loaded in Awake, so info is filled before Start methods on objects in the same scene
            // read coins or settings.
            Load();
        }
    }

    // <summary>
    // Start this instance.
    // </summary>
    void Start () 
    {
        audioSource = GetComponent<CustomAudioSource>();

        InitStartLanguage();

        normalFixedDeltaTime = Time.fixedDeltaTime;
    }

    public void ResetTimeScale() 
    {
        // Both values are restored together, so physics steps again at the normal rate for
        // normal-speed time.
        Time.fixedDeltaTime = normalFixedDeltaTime;
        Time.timeScale = 1f;
    }

    private void InitStartLanguage() 
    {
    }

    // <summary>
    // Save setting of game
    // </summary>
    public void Save()
    {
        File.WriteAllText(GetSavedFilename(), JsonUtility.ToJson(info));
    }

    // <summary>
    // Load setting of game
    // </summary>
    private void Load()
    {
        OthersInfo loaded = null;
        if(File.Exists(GetSavedFilename()))
        {
            try
            {
                loaded = JsonUtility.FromJson<OthersInfo>(File.ReadAllText(GetSavedFilename()));
            }
            catch(System.ArgumentException)
            {
            }
        }

        // A missing or unparsable file gives fresh defaults, which are saved at once so the next
        // launch finds a file.
        if(loaded != null)
        {
            info = loaded;
        }
        else
        {
            info = new OthersInfo();
            Save();
        }
    }

    private string GetSavedFilename()
    {
        return Application.persistentDataPath + "/OtherInfo.gd";
    }

    public void PrintInfo() 
    {
        Debug.Log("PRINT INFO:");
        string log = "   coins = " + info.coins;
               log += "   isSound = " + info.isSound;
               log += "   isMusic = " + info.isMusic;
               log += "   isBlood = " + info.isBlood;
               log += "   isSlowMotion = " + info.isSlowMotion;
        Debug.Log(log);
    }

    public void ResetData() 
    {
        // The defaults are written and then read back, so afterwards info is the copy loaded from
        // disk.
        info = new OthersInfo();
        Save();
        Load();
        PrintInfo();
    }

    // <summary>
    // Removes all children in parent transform
    // </summary>
    // <param name="parent">Parent transofrm.</param>
    public static void RemoveAllChildren(Transform parent) 
    {
        // Children are collected into a list first and destroyed in a second pass, after the
        // transform enumeration has finished.
        var resultList = new List<GameObject>();
        foreach (Transform child in parent) 
        {
            resultList.Add(child.gameObject);
        }
        resultList.ForEach(delegate (GameObject child) {
            Destroy(child);
        });
    }

    public void IncCoins(int value) 
    {
        // Positive values add coins and negative values spend them; the amount is applied as given
        // and saved at once.
        info.coins += value;
        Save();

        LevelCell[] levelCells = FindObjectsOfType<LevelCell>();
        foreach(var levelCell in levelCells) 
        {
            levelCell.RefreshView();
        }

        IncreaseTextValue[] coinsTextsIncCount = FindObjectsOfType<IncreaseTextValue>();
        foreach(var text in coinsTextsIncCount)
        {
            // Counters receive the old balance, the new balance and the change. For example, with
            // 100 coins, IncCoins(-30) passes (100, 70, -30).
            text.SetNeedValue(info.coins - value, info.coins, value);
        }

        Money[] moneyTexts = FindObjectsOfType<Money>();
        foreach(var money in moneyTexts) 
        {
            money.Refresh();
        }

        CarParam[] carParams = FindObjectsOfType<CarParam>();
        foreach(var carParam in carParams)
        {
            carParam.Refresh();
        }
    }

    public void SetSoundsOffOn(bool value)
    {
        info.isSound = value;
        instance.Save();

        CustomAudioSource[] audioSources = FindObjectsOfType<CustomAudioSource>();
        foreach(var source in audioSources)
        {
            // Only effect sources are refreshed here; music sources are left to SetMusicOffOn.
            if(source.isMusic == false) {
                source.RefreshState();
            }
        }
    }

    public void SetMusicOffOn(bool value)
    {
        info.isMusic = value;
        instance.Save();

        CustomAudioSource[] audioSources = FindObjectsOfType<CustomAudioSource>();
        foreach(var source in audioSources)
        {
            // Only music sources are refreshed, mirroring SetSoundsOffOn.
            if(source.isMusic == true) {
                source.RefreshState();
            }
        }
    }

    // <summary>
    // Plays the background music.
    // </summary>
    public void PlayBackgroundMusic() 
    {
        // Uses the CustomAudioSource fetched in Start on this manager's own object.
        audioSource.Play();
    }

    // <summary>
    // Stops the background music.
    // </summary>
    public void StopBackgroundMusic() 
    {
        audioSource.Stop();
    }
}
