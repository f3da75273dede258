/*
 * Runs the not-enough-coins dialog: one button loads the Shop scene, the other asks the
 * SelectLevel found at Start to hide the dialog.
 */
using UnityEngine;

public class PanelNotCoins : MonoBehaviour {

    private SelectLevel selectLevel;

    // Use this for initialization
    void Start () {
        selectLevel = GameObject.FindObjectOfType<SelectLevel>();
    }

    public void ClickGoToShop()
    {
        LoadingScreenManager.LoadScene("Shop", Color.gray);
    }

    public void ClickClose()
    {
        selectLevel.HideDialogNotCoins();
    }
}
