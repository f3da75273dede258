/*
 * Fills the assigned Text at Start from LocalizationManager using keyStr. Refresh can be called
 * again to read the text anew, and does nothing when no Text is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalization : MonoBehaviour {

    public Text txt;
    public string keyStr;

    // Use this for initialization
    void Start () {
        Refresh();
    }

    void OnEnable()
    {
    }

    public void Refresh()
    {
        if (txt)
        {
            txt.text = LocalizationManager.instance.GetLocalizeText(keyStr);
        }
    }
}
