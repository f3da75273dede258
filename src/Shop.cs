/*
 * Runs the shop screen. Start hides the purchase-error popup and sets the double-coins button to
 * its bought or unbought state. It also starts a one-second poll that shows the active
 * rewarded-video button only while AdmobManager reports a loaded video. The Complete methods add
 * coins through OthersManager, or set and save the double-coins flag. FailedPurchase turns the
 * failure reason into a localized message and shows the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class Shop : MonoBehaviour {

    public GameObject popupFailedPurchase;
    public Text textFailedPurchase;

    [Header("Button X2 Gold")]
    public Button btnX2Gold;
    public GameObject textX2GoldPrice;
    public GameObject imageX2GoldIconOk;

    [Header("Button Rewarded Video")]
    public GameObject buttonRewardedActive;
    public GameObject buttonRewardedPassive;

    // Use this for initialization
    void Start () {
        HidePopupErrorPurchase();
        RefreshButtonX2Gold();
        UpdateEverySecond();
    }

    public void ClickBack()
    {
        LoadingScreenManager.LoadScene("MainMenu", Color.gray);
    }

    public void ClickRewardedVideo()
    {
        // Switches to the passive button at once; the poll turns it back on when
        // IsLoadVideoRewarded reports true again.
        RefreshButtonRewarded(false);
        AdmobManager.instance.ShowVideoRewarded();
        AnalyticsManager.instance.Event("Shop_ClickRewardedVideo");
    }

    public void CompleteRewardedVideo()
    {
        OthersManager.instance.IncCoins(AdmobManager.instance.countCoinsForRewardedVideo);
    }

    public void CompletePack1()
    {
        OthersManager.instance.IncCoins(5000);
    }

    public void CompletePack2()
    {
        OthersManager.instance.IncCoins(20000);
    }

    public void CompletePack3()
    {
        OthersManager.instance.IncCoins(40000);
    }

    public void CompletePack4()
    {
        OthersManager.instance.IncCoins(100000);
    }

	public void CompleteX2Gold()
	{
		OthersManager.instance.info.isDoubleCoins = true;
		// Saved straight away so the flag is stored, then the button shows the bought state.
		OthersManager.instance.Save();
		RefreshButtonX2Gold();
	}

    public void FailedPurchase(Product i, PurchaseFailureReason p)
    {
        if (p == PurchaseFailureReason.PurchasingUnavailable)
        {
            textFailedPurchase.text = LocalizationManager.instance.GetLocalizeText("purchaseUnavailable");
        }
        else if (p == PurchaseFailureReason.ProductUnavailable)
        {
            textFailedPurchase.text = LocalizationManager.instance.GetLocalizeText("productUnavailable");
        }
        else if (p == PurchaseFailureReason.PaymentDeclined)
        {
            textFailedPurchase.text = LocalizationManager.instance.GetLocalizeText("paymentDeclined");
        }
        else
        {
            // Other failure reasons show the enum name as plain, untranslated text.
            textFailedPurchase.text = "" + p;
        }
        popupFailedPurchase.SetActive(true);
    }

    public void HidePopupErrorPurchase()
    {
        popupFailedPurchase.SetActive(false);
    }

    void RefreshButtonX2Gold()
    {
        // All three controls follow isDoubleCoins: once it is set, the price is hidden, the check
        // icon is shown and the button stops taking taps.
        textX2GoldPrice.SetActive(!OthersManager.instance.info.isDoubleCoins);
        imageX2GoldIconOk.SetActive(OthersManager.instance.info.isDoubleCoins);
        btnX2Gold.interactable = !OthersManager.instance.info.isDoubleCoins;
    }

    public void RefreshButtonRewarded(bool value)
    {
        buttonRewardedActive.SetActive(value);
        buttonRewardedPassive.SetActive(!value);
    }

    void UpdateEverySecond()
    {
        RefreshButtonRewarded(AdmobManager.instance.IsLoadVideoRewarded());
        // Schedules itself again, so the rewarded button state is checked once a second while the
        // component exists.
        Invoke("UpdateEverySecond", 1);
    }
}
