/*
 * Shows one level in the level-select list and handles taps on it. SetLevelInfo stores the level
 * data and fills the name, price and best-score texts. RefreshView then chooses which icon or
 * background is visible from the coming-soon and open flags and the player's coin balance. Tapping
 * an open level selects it and loads the car-selection scene. Tapping a locked level selects it
 * and opens the buy dialog or the not-enough-coins dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCell : MonoBehaviour {

	LevelInfo info;

	public Image imageIcon;
    public Image imageBkgLocked;
    public Image imageBkgOpened;
	public Text textName;
	public Text textPrice1;
	public Text textPrice2;
    public Text textComingSoon;
    public Text textBestScore;

    public bool isFirstLevel = false;

	// Use this for initialization
	void Start () {
		
	}

	public void OnClickCell () {
		SelectLevel selectLevel = GameObject.FindObjectOfType<SelectLevel> ();
		if (selectLevel)
        {
			if (info.isOpen)
            {
				// The selected id is set in both branches because the buy dialog reads the level
				// through LevelsManager.selectedLevelId.
				LevelsManager.instance.selectedLevelId = info.id;
            	LoadingScreenManager.LoadScene("SelectCar", Color.black);
			}
			else
            {
				LevelsManager.instance.selectedLevelId = info.id;
                // Equal counts as affordable: 500 coins against a price of 500 opens the buy
                // dialog.
                if (OthersManager.instance.info.coins >= info.price)
                    selectLevel.ShowDialogBuyLevel ();
                else
                    selectLevel.ShowDialogNotCoins();
			}
		}
        // Stores the scroll position so SelectLevel.Start restores it when the screen is shown
        // again.
        selectLevel.SaveScroll();
	}

	public void SetLevelInfo(LevelInfo value)
	{
		info = value;
		imageIcon.sprite = info.icon;
		textName.text = info.name;
		textPrice1.text = "" + info.price;
		textPrice2.text = "" + info.price;
        textBestScore.text = "" + info.bestScore;
	}

	/// <summary>
	/// Reads info, so SetLevelInfo must run first.
	/// </summary>
	public void RefreshView()
	{
        if (info.isComingSoon)
        {
            textComingSoon.gameObject.SetActive(true);
            imageBkgOpened.gameObject.SetActive(false);
            imageBkgLocked.gameObject.SetActive(false);
            imageIcon.gameObject.SetActive(false);
            Button button = GetComponent<Button>();
            // A coming-soon level hides its icon and both backgrounds, and its button ignores
            // taps.
            button.interactable = false;
        }
        else
        {
            textComingSoon.gameObject.SetActive(false);
            if (info.isOpen)
            {
                imageBkgOpened.gameObject.SetActive(false);
                imageBkgLocked.gameObject.SetActive(false);
                imageIcon.gameObject.SetActive(true);
            }
            else
            {
                imageIcon.gameObject.SetActive(false);
                // Locked levels the player can afford show the opened background; otherwise the
                // locked one, e.g. 300 coins against a price of 500 shows the locked background.
                if (OthersManager.instance.info.coins >= info.price)
                {
                    imageBkgOpened.gameObject.SetActive(true);
                    imageBkgLocked.gameObject.SetActive(false);
                }
                else
                {
                    imageBkgOpened.gameObject.SetActive(false);
                    imageBkgLocked.gameObject.SetActive(true);
                }
            }
        }
    }
}
