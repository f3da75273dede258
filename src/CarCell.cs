/*
 * One cell in the car carousel: SetData stores a CarInfo, shows its id and rebuilds a preview of
 * the car's prefab inside containerForCar, with overlays for coming-soon or locked cars.
 * ScrollCars calls RefreshScaleCar every frame to size the preview relative to the scale captured
 * in Start. Selected pushes the chosen car id to CarsManager and refreshes the SelectCar panel and
 * every CarParam in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarCell : MonoBehaviour
{
    public Text textName;
    public GameObject containerForCar;
    public GameObject imageLocked;
    public GameObject imageQuestion;

    RectTransform rt;
    Vector3 scaleContainer;

    CarInfo info;

    // Start is called before the first frame update
    void Start()
    {
        rt = GetComponent<RectTransform>();
        // The base scale is kept so RefreshScaleCar multiplies from the original each frame
        // instead of compounding; base 1 with factor 1.3 stays 1.3.
        scaleContainer = containerForCar.transform.localScale;
    }

    public void SetData(CarInfo value)
    {
        info = value;
        textName.text = info.id;

        RefreshView();
    }

    public void RefreshView()
    {
        CarWithLine car = null;
        
        // The old preview is removed first so repeated refreshes don't stack car instances.
        OthersManager.RemoveAllChildren(containerForCar.transform);
        if (info.prefab)
        {
            car = Instantiate(info.prefab, containerForCar.transform);
            car.HideLine();
            car.RefreshForShop();
            car.transform.localPosition = Vector3.zero;
        }

        // Coming-soon takes priority over isOpen and hides the car behind the question image; a
        // car neither coming soon nor open stays visible under the lock image.
        if (info.isComingSoon)
        {
            imageQuestion.SetActive(true);
            imageLocked.SetActive(false);
            if (car)
            {
                car.gameObject.SetActive(false);
            }
        }
        else if (info.isOpen)
        {
            imageQuestion.SetActive(false);
            imageLocked.SetActive(false);
            if (car)
            {
                car.gameObject.SetActive(true);
            }
        }
        else
        {
            imageQuestion.SetActive(false);
            imageLocked.SetActive(true);
            if (car)
            {
                car.gameObject.SetActive(true);
            }
        }
    }

    public Vector2 GetScrollPosition()
    {
        // Position within the scroll content, which ScrollCars combines with the content offset to
        // get the distance from the centre.
        return rt.anchoredPosition;
    }

    public void RefreshScaleCar(float scale)
    {
        containerForCar.transform.localScale = scaleContainer * scale;
    }

    public void Selected()
    {
        // The id is set before the refreshes below because CarParam.Refresh reads selectedCarId.
        CarsManager.instance.selectedCarId = info.id;

        // Refresh view SelectCar manager
        SelectCar selCar = FindObjectOfType<SelectCar>();
        if (selCar)
        {
            // refresh view
            selCar.RefreshView(info.isComingSoon, info.isOpen, info.price);
        }

        // Refresh params
        CarParam[] pp = FindObjectsOfType<CarParam>();
        foreach (CarParam p in pp)
        {
            p.Refresh();
        }
    }
}
