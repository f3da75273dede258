/*
 * Runs the dialog that confirms buying the level selected in LevelsManager. SelectLevel shows the
 * panel and calls Refresh, which builds the question from a localized prefix, the level name and a
 * question mark. OK hides the dialog and asks LevelsManager to open the selected level. Cancel
 * only hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBuyNewLevel : MonoBehaviour {

    public Text textDescription;

    private SelectLevel selectLevel;

	// Use this for initialization
	void Start () {
        selectLevel = GameObject.FindObjectOfType<SelectLevel>();
	}

    public void Refresh()
    {
        LevelInfo levelInfo = LevelsManager.instance.GetLevelInfo(LevelsManager.instance.selectedLevelId);
        textDescription.text = LocalizationManager.instance.GetLocalizeText("doYouWantToBuy") + levelInfo.name + "?";
    }

    public void ClickOk()
    {
        selectLevel.HideDialogBuyLevel();
        if (LevelsManager.instance)
        {
            LevelsManager.instance.OpenLevel(LevelsManager.instance.selectedLevelId);
        }
    }

    public void ClickCancel()
    {
        selectLevel.HideDialogBuyLevel();
    }
}
