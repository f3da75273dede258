/*
 * Chooses the game's localization from the device's system language once, when this object becomes
 * the singleton in Awake. Text lookups are then forwarded to LocalizationService with that choice.
 * Duplicate managers destroy themselves without running Init.
 */
using UnityEngine;

/// <summary>
/// Localization manager.
/// </summary>
public class LocalizationManager : MonoBehaviour 
{
    // LocalizationManager instance
	public static LocalizationManager instance = null;

    // <summary>
    // Awake this instance.
    // </summary>
	private void Awake() 
    {
		if(instance != null && instance != this) 
        {
			Destroy(gameObject);
		}
        else 
        {
			instance = this;
			DontDestroyOnLoad(gameObject);
            // Init runs in Awake, so the language is set before Start methods on objects in the
            // same scene ask for text.
            Init();
		}
	}

    void Init()
    {
        // Chinese and ChineseTraditional both map to ChineseTr and ChineseSimplified maps to
        // ChineseSi. Any language not listed, including Unknown, falls back to English.
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            LocalizationService.Instance.Localization = "Russian";
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
            LocalizationService.Instance.Localization = "French";
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            LocalizationService.Instance.Localization = "Spanish";
        }
        else if (Application.systemLanguage == SystemLanguage.Italian)
        {
            LocalizationService.Instance.Localization = "Italian";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Chinese)
        {
            LocalizationService.Instance.Localization = "ChineseTr";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            LocalizationService.Instance.Localization = "ChineseSi";
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            LocalizationService.Instance.Localization = "Korean";
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            LocalizationService.Instance.Localization = "Japanese";
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            LocalizationService.Instance.Localization = "German";
        }
        else if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
            LocalizationService.Instance.Localization = "Portuguese";
        }
        else
        {
            LocalizationService.Instance.Localization = "English";
        }
    }

    public string GetLocalizeText(string key) 
    {
        // Reads Localization on every call, so a language set later on LocalizationService takes
        // effect on the next lookup.
        return LocalizationService.Instance.GetTextByKeyWithLocalize(key, LocalizationService.Instance.Localization); 
    }
}
