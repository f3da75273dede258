/*
 * Drives the level-select screen. Start builds one LevelCell per entry in LevelsManager.levels
 * inside the scroll content and hides both dialogs. It then restores the horizontal scroll
 * position saved in PlayerPrefs under "ScrollLevels". Cells and panels call back here to show or
 * hide the buy and not-coins dialogs and to save the scroll position. RefreshCells runs
 * RefreshView again on every cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevel : MonoBehaviour {

    public PanelBuyNewLevel panelBuyNewLevel;
	public PanelNotCoins panelNotCoins;
    public ScrollRect scroll;
    public LevelCell prefabLevelCell;

    public RectTransform borderScroll1;
    public RectTransform borderScroll2;

	// Use this for initialization
	void Start () {
        RefreshLevelsScroll();
        HideDialogBuyLevel();
        HideDialogNotCoins();
        scroll.horizontalNormalizedPosition = PlayerPrefs.GetFloat("ScrollLevels", 0);
    }

    public void MainMenu () {
        LoadingScreenManager.LoadScene("MainMenu", Color.gray);
        SaveScroll();
    }

    public void SaveScroll()
    {
        PlayerPrefs.SetFloat("ScrollLevels", scroll.horizontalNormalizedPosition);
    }

    public void ShowDialogBuyLevel()
    {
        panelBuyNewLevel.gameObject.SetActive(true);
        panelBuyNewLevel.Refresh();
    }

    public void HideDialogBuyLevel()
    {
        panelBuyNewLevel.gameObject.SetActive(false);
    }

    public void ShowDialogNotCoins()
	{
        panelNotCoins.gameObject.SetActive(true);
    }

    public void HideDialogNotCoins()
	{
        panelNotCoins.gameObject.SetActive(false);
    }

    void RefreshLevelsScroll()
	{
		RemoveAllCells ();

        float distance = 0f;
        // Items are placed left to right from x = 0, each moved on by its scaled width plus -70,
        // so neighbours overlap by 70 units.
        float delta = -70;

        float posx = distance;
        // Every item shares the first border's y position.
        float posy = borderScroll1.anchoredPosition.y;
        borderScroll1.anchoredPosition = new Vector2(posx, posy);
        posx += borderScroll1.rect.width * borderScroll1.localScale.x + delta;
       
        foreach (LevelInfo i in LevelsManager.instance.levels)
		{
			LevelCell cell = GameObject.Instantiate (prefabLevelCell, scroll.content);
			cell.SetLevelInfo (i);
			cell.RefreshView ();
			RectTransform r = cell.GetComponent<RectTransform> ();
			if (r) {
                r.anchoredPosition = new Vector2(posx, posy);
                posx += r.rect.width * r.localScale.x + delta;
			}
		}

        borderScroll2.anchoredPosition = new Vector2(posx, posy);
        posx += borderScroll2.rect.width * borderScroll2.localScale.x + delta;

        // Adding the last -70 back makes the width reach the far edge of the last border. Example:
        // 100-wide borders and two 200-wide cells sit at 0, 30, 160 and 290, posx ends at 320, and
        // the width is 390.
        scroll.content.sizeDelta = new Vector2(posx - delta + distance, scroll.content.sizeDelta.y);
    }

    void RemoveAllCells()
	{
		// Finds every LevelCell in the scene, not only those in the scroll content.
		// DestroyImmediate removes them during this call rather than at the end of the frame.
		LevelCell[] cells = GameObject.FindObjectsOfType<LevelCell> ();
		foreach (LevelCell c in cells)
		{
			GameObject.DestroyImmediate (c.gameObject);
		}
    }

    public void ClickDebugGold(int value)
	{
        OthersManager.instance.IncCoins(value);
    }

    public void ClickDebugReset()
	{
        LevelsManager.instance.ResetData();
        OthersManager.instance.ResetData();
        OthersManager.instance.IncCoins(0);
    }

    public void RefreshCells()
	{
		LevelCell[] cells = GameObject.FindObjectsOfType<LevelCell> ();
		foreach (LevelCell c in cells)
		{
			c.RefreshView ();
		}
    }
}
