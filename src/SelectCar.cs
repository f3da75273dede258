/*
 * Controls the car selection screen, which doubles as the garage when selectedLevelId is empty;
 * the title, the Back target and whether Play can show depend on that. CarCell.Selected calls
 * RefreshView with the selected car's state, which shows the parameter panel and Play for open
 * cars, a coming-soon panel, or a buy panel whose button is green and enabled only when coins
 * cover the price. ClickPlay loads the level scene with MenuInGame, stops music and sends a
 * PlayLevel analytics event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectCar : MonoBehaviour
{
    public Text textTitle;

    public GameObject imageBkgParams;
    public GameObject imageBkgComingSoon;
    public GameObject imageBkgBuy;
    public GameObject buttonPlay;
    public Button buttonBuyCar;
    public Text priceBuyCar;

    void Start()
    {
        // A null or empty selectedLevelId means the screen was opened as the garage.
        bool showLocalButtons = string.IsNullOrEmpty(LevelsManager.instance.selectedLevelId);
        if (showLocalButtons)
        {
            textTitle.text = LocalizationManager.instance.GetLocalizeText("garage");
        }
        else
        {
            textTitle.text = LocalizationManager.instance.GetLocalizeText("selectCar");
        }

        // ScrollCars' snap tween advances by Time.deltaTime, which stays 0 while timeScale is 0,
        // so the time scale is reset on entry.
        OthersManager.instance.ResetTimeScale();
    }

    public void ClickColor()
    {
    }

    public void ClickPlay()
    {
        // Needs a selected level; in garage mode SetActiveButtonPlay keeps Play hidden.
        LevelInfo info = LevelsManager.instance.GetLevelInfo(LevelsManager.instance.selectedLevelId);
        Debug.Log("LevelsManager.instance.selectedLevelId = " + LevelsManager.instance.selectedLevelId);
        Debug.Log("LoadScene = " + info.sceneName);

        // The level scene is loaded together with the MenuInGame HUD scene.
        LoadingScreenManager.LoadScenes(info.sceneName, "MenuInGame", Color.gray);

        OthersManager.instance.StopBackgroundMusic();

        AnalyticsManager.instance.CustomEvent("PlayLevel", new Dictionary<string, string> {
            { "Car", CarsManager.instance.selectedCarId },
            { "Level", LevelsManager.instance.selectedLevelId }
        });
    }

    public void ClickBack()
    {
        bool showLocalButtons = string.IsNullOrEmpty(LevelsManager.instance.selectedLevelId);
        if (showLocalButtons)
        {
            LoadingScreenManager.LoadScene("MainMenu", Color.gray);
        }
        else
        {
            LoadingScreenManager.LoadScene("SelectLevel", Color.gray);
        }
    }

    public void ClickReset()
    {
        CarsManager.instance.ResetData();
    }

    public void RefreshView(bool isComingSoon, bool isOpen, int priceSelectedCar)
    {
        if (isComingSoon)
        {
            imageBkgParams.SetActive(false);
            imageBkgComingSoon.SetActive(true);
            imageBkgBuy.SetActive(false);
            SetActiveButtonPlay(false);

        }
        else if (isOpen)
        {
            imageBkgParams.SetActive(true);
            imageBkgComingSoon.SetActive(false);
            imageBkgBuy.SetActive(false);
            SetActiveButtonPlay(true);
        }
        else
        {
            imageBkgParams.SetActive(false);
            imageBkgComingSoon.SetActive(false);
            imageBkgBuy.SetActive(true);
            // Only the buy state refreshes the price and affordability.
            RefreshButtonBuyCar(priceSelectedCar);
            SetActiveButtonPlay(false);
        }
    }

    public void ClickBuyCar()
    {
        // Buys the car currently selected in the carousel; this method does not call RefreshView
        // itself.
        CarsManager.instance.BuyCar(CarsManager.instance.selectedCarId);
    }

    public void RefreshButtonBuyCar(int priceSelectedCar)
    {
        priceBuyCar.text = string.Empty + priceSelectedCar;

        // The optional CenteredUIElement is refreshed after the price text changes.
        CenteredUIElement centeredUIElement = priceBuyCar.GetComponent<CenteredUIElement>();
        if (centeredUIElement)
        {
            centeredUIElement.Refresh();
        }

        if (OthersManager.instance.info.coins >= priceSelectedCar)
        {
            buttonBuyCar.image.color = OthersManager.instance.colorGreen;
            // Button.enabled is toggled rather than interactable, so a disabled button ignores
            // clicks and keeps the red colour set here.
            buttonBuyCar.enabled = true;
        }
        else
        {
            buttonBuyCar.image.color = OthersManager.instance.colorRed;
            buttonBuyCar.enabled = false;
        }
    }

    private void SetActiveButtonPlay(bool value)
    {
        // In garage mode Play stays hidden whatever value is passed.
        bool showLocalButtons = string.IsNullOrEmpty(LevelsManager.instance.selectedLevelId);
        if (showLocalButtons)
        {
            buttonPlay.SetActive(false);
        }
        else
        {
            buttonPlay.SetActive(value);
        }
    }
}
