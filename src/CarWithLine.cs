/*
 * Wraps a car and its line object; in the main menu it hides the line and prepares the car on
 * Start.
 */
using UnityEngine;

public class CarWithLine : MonoBehaviour
{
    public Car car;
    public GameObject line;
    public bool isMainMenu;

    // Use this for initialization
    void Start()
    {
        if (isMainMenu)
        {
            HideLine();
            car.RefreshForMainMenu();
        }
    }


    public void HideLine()
    {
        line.gameObject.SetActive(false);
    }

    public void RefreshForShop()
    {
        car.RefreshForShop();
    }
}
