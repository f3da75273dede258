/*
 * Shows one upgradeable parameter of the currently selected car. Refresh re-reads the car from
 * CarsManager by selectedCarId, colours a row of segments by upgrade count, and shows the current
 * value with either the price of the next upgrade or MAX. The upgrade button is interactable only
 * when a next price exists and the coins cover it. Start defers the first Refresh by 0.1 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarParam : MonoBehaviour
{
    public ParamCarType type;
    public Text textTitle;
    public Text textValue;

    public Image[] imagesSegment;

    public TextLeftRightIcons textPrice;

    public Button buttonUp;

    public CarInfo info;

    Color activeColorSegment;
    public Color passiveColorSegment;

    void Start()
    {
        activeColorSegment = OthersManager.instance.colorGreen;

        // Invoke takes the method by name, so renaming Refresh stops this call.
        Invoke("Refresh", 0.1f);
    }

    public void Refresh()
    {
        Debug.Log("CarParam Refresh");

        info = CarsManager.instance.GetCarInfo(CarsManager.instance.selectedCarId);

        ParamCarInfo paramCarInfo = CarsManager.instance.GetCarParamInfoFromType(info, type);
        if (paramCarInfo == null)
        {
            Debug.LogError("carParamInfo = null");
            return;
        }

        // refresh visual segments
        int counter = 0;
        foreach (Image img in imagesSegment)
        {
            // Segments below countUpgrades are active; with 2 upgrades and 5 images the first two
            // get the active colour.
            if (counter < paramCarInfo.countUpgrades)
            {
                img.color = activeColorSegment;
            }
            else
            {
                img.color = passiveColorSegment;
            }

            counter++;
        }

        int index = paramCarInfo.countUpgrades;
        // The next price is read at countUpgrades + 1; when that index would pass the end of
        // prices the parameter is maxed, e.g. 3 prices and 2 upgrades gives 3 >= 3, so MAX.
        if (index + 1 >= paramCarInfo.prices.Length)
        {
            textPrice.SetValue("MAX", true, true);
            buttonUp.interactable = false;
        }
        else
        {
            int price = paramCarInfo.prices[index + 1];

            bool haveMoneyForBuy = OthersManager.instance.info.coins >= price;
            textPrice.SetValue(string.Empty + price, false, haveMoneyForBuy);

            if (haveMoneyForBuy)
                buttonUp.interactable = true;
            else
                buttonUp.interactable = false;
        }

        // values is indexed by countUpgrades directly, so it needs at least countUpgrades + 1
        // entries.
        int value = paramCarInfo.values[index];
        textValue.text = string.Empty + value;
    }

    public void ClickUp()
    {
        // Refresh afterwards re-reads the car so the segments, price and button show the new
        // count.
        CarsManager.instance.UpgradeParam(info, type);
        Refresh();
    }

    public void ClickDebugPlus()
    {
        CarsManager.instance.DebugChangeParam(info, type, 1);
        Refresh();
    }

    public void ClickDebugMinus()
    {
        CarsManager.instance.DebugChangeParam(info, type, -1);
        Refresh();
    }
}
