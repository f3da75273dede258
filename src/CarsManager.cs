/*
 * Holds the configured car list, saves each car's unlock state and two upgrade counts to a JSON
 * file, and handles buying cars and upgrades. Start calls Load, which matches saved entries to
 * configured cars by id and overwrites their fields. Every change (purchase, upgrade, debug tweak)
 * calls Save, which rebuilds a snapshot from the live list and rewrites the whole file. Purchases
 * take coins through OthersManager.IncCoins and refresh any CarCell and SelectCar views in the
 * scene. A parameter's value is read by using its upgrade count as an index into its values array.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One car's saved state; only the SpeedCar and EjectPower upgrade counts are stored, one field
/// each.
/// </summary>
[System.Serializable]
public class CarSavedData
{
    public string id;
    public bool isOpen;
    public int countUpgradesSpeedCar;
    public int countUpgradesEjectPower;
}

/// <summary>
/// Wrapper needed because JsonUtility serializes objects, not a bare top-level list.
/// </summary>
[System.Serializable]
public class CarSavedDataList
{
    public List<CarSavedData> items;
}

/// <summary>
/// countUpgrades is the index into values when a parameter value is read, and countUpgrades + 1 is
/// the index into prices when upgrading.
/// </summary>
[System.Serializable]
public class ParamCarInfo
{
    public ParamCarType type;
    public int countUpgrades;
    public int[] values;
    public int[] prices;
}

[System.Serializable]
public class CarInfo
{
    public string id;
    public CarWithLine prefab;
    public int price;
    public bool isOpen;
    public bool isComingSoon;

    [Header("Params")]
    public ParamCarInfo[] carParams;
}

public class CarsManager : MonoBehaviour 
{
    // Instance CarsManager
    public static CarsManager instance = null;

    /// <summary>
    /// Set up in the inspector; saved progress only overwrites entries already in this list, it
    /// never adds cars.
    /// </summary>
    public List<CarInfo> cars = new List<CarInfo>();
    /// <summary>
    /// Read by GetCurrentCarParamValue; an id that matches no car makes that method return 0.
    /// </summary>
    public string selectedCarId = string.Empty;

    [Header("Prefabs blood")]
    public GameObject prefabBloodMin;
    public GameObject prefabBloodMiddle;
    public GameObject prefabBloodMax;
    public GameObject prefabBloodArrow;

    [Header("Prefab dust wheel")]
    public GameObject prefabDustWheel;

    // <summary>
    // Awake this instance.
    // </summary>
    private void Awake() 
    {
        // Singleton 
        if (instance != null && instance != this) 
        {
            // A later copy destroys itself, so the instance static keeps pointing at the first
            // object, which survives scene loads.
            Destroy(this.gameObject);
        } 
        else 
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    // <summary>
    // Start this instance.
    // </summary>
    void Start () 
    {
        // Replaces the inspector values with saved progress; anything reading cars before this
        // runs sees the inspector values.
        Load();
    }

    // <summary>
    // Gets the car info by identifier.
    // </summary>
    // <returns>The car info by identifier.</returns>
    // <param name="idCar">Identifier car.</param>
    public CarInfo GetCarInfo(string idCar) 
    {
        // Linear search by id; if two cars share an id the first wins, and an unknown id gives
        // null.
        foreach(CarInfo car in cars) {
            if(car.id == idCar) {
                return car;
            }
        }
        return null;
    }

    // <summary>
    // Gets the cars saved data.
    // </summary>
    // <returns>The cars saved data.</returns>
    private List<CarSavedData> GetCarsSavedData() {
        List<CarSavedData> datas = new List<CarSavedData>();
        foreach(CarInfo car in cars) {
            CarSavedData data = new CarSavedData();
            data.id = car.id;
            data.isOpen = car.isOpen;

            // Parameter types other than SpeedCar and EjectPower are not saved; a car with neither
            // param saves both counts as 0.
            foreach(ParamCarInfo paramInfo in car.carParams) {
                if(paramInfo.type == ParamCarType.SpeedCar) {
                    data.countUpgradesSpeedCar = paramInfo.countUpgrades;
                }else if(paramInfo.type == ParamCarType.EjectPower) {
                    data.countUpgradesEjectPower = paramInfo.countUpgrades;
                }
            }
            datas.Add(data);
        }
        return datas;
    }

    // <summary>
    // Sets the cars saved data.
    // </summary>
    // <param name="datas">Datas.</param>
    private void SetCarsSavedData(List<CarSavedData> datas) {
        // Saved entries whose id matches no configured car are skipped, and configured cars
        // missing from the file keep their inspector values.
        foreach(CarSavedData data in datas) {
            CarInfo car = null;
            foreach(CarInfo info in cars) {
                if(info.id == data.id) {
                    car = info;
                    break;
                }
            }
            if(car != null) {
                car.id = data.id;
                car.isOpen = data.isOpen; 

                // A car with several params of the same type gets the same saved count on each of
                // them.
                foreach(ParamCarInfo paramInfo in car.carParams) {
                    if(paramInfo.type == ParamCarType.SpeedCar) {
                        paramInfo.countUpgrades = data.countUpgradesSpeedCar;
                    }else if(paramInfo.type == ParamCarType.EjectPower) {
                        paramInfo.countUpgrades = data.countUpgradesEjectPower;
                    }
                }
            }
        }
    }

    // <summary>
    // Save cars progress
    // </summary>
    public void Save()
    {
        List<CarSavedData> data = GetCarsSavedData();

        CarSavedDataList list = new CarSavedDataList();
        list.items = data;
        // Rewrites the whole file on each call, so the file always mirrors the current in-memory
        // list.
        File.WriteAllText(GetSavedFilename(), JsonUtility.ToJson(list));
    }

    // <summary>
    // Load cars progress
    // </summary>
    private void Load()
    {
        // With no file yet, the inspector values stay as the starting state.
        if(File.Exists(GetSavedFilename()))
        {
            CarSavedDataList list = null;
            try
            {
                // Malformed JSON throws ArgumentException, which is swallowed; list stays null and
                // nothing is applied.
                list = JsonUtility.FromJson<CarSavedDataList>(File.ReadAllText(GetSavedFilename()));
            }
            catch(System.ArgumentException)
            {
            }

            if(list != null && list.items != null)
            {
                SetCarsSavedData(list.items);
            }
        }
    }

    private string GetSavedFilename() {
        return Application.persistentDataPath + "/CarsProgress.gd";
    }

    public void ResetData() 
    {
        if(File.Exists(GetSavedFilename()))
        {
            // Only the file is removed; the in-memory cars keep their state, and the next Save
            // writes it back.
            File.Delete(GetSavedFilename());
        }
    }

    public ParamCarInfo GetCarParamInfoFromType(CarInfo info, ParamCarType type) 
    {
        foreach(ParamCarInfo param in info.carParams) {
            if(param.type == type) {
                return param;
            }
        }
        return null;
    }

    public void UpgradeParam(CarInfo info, ParamCarType type) 
    {
        ParamCarInfo paramInfo = instance.GetCarParamInfoFromType(info, type);
        // The price for the next level is read before the count goes up. For example,
        // countUpgrades 0 charges prices[1].
        int price = paramInfo.prices[paramInfo.countUpgrades + 1];
        // A negative amount spends coins; IncCoins also saves OthersManager and refreshes the coin
        // and car parameter views.
        OthersManager.instance.IncCoins(-price);

        // The new count is capped at values.Length.
        paramInfo.countUpgrades = Mathf.Min(paramInfo.countUpgrades + 1, paramInfo.values.Length);
        Save();
    }

    public void DebugChangeParam(CarInfo info, ParamCarType type, int value) 
    {
        ParamCarInfo paramInfo = instance.GetCarParamInfoFromType(info, type);
        // Clamps the count to 0..values.Length-1 and charges nothing. With 3 values and count 2,
        // value +5 gives min(7,2)=2, and value -5 gives max(min(-3,2),0)=0.
        paramInfo.countUpgrades = Mathf.Max(Mathf.Min(paramInfo.countUpgrades + value, paramInfo.values.Length-1), 0);
        Save();
    }

    public void BuyCar(string carId) 
    {
        CarInfo info = GetCarInfo(carId);
        // The car is unlocked and saved before the coins are taken, so the cells refreshed below
        // already show it as open.
        info.isOpen = true;
        Save();

        CarCell[] carCells = FindObjectsOfType<CarCell>();
        foreach(var carCell in carCells) 
        {
            carCell.RefreshView();
        }

        SelectCar selectCar = FindObjectOfType<SelectCar>();
        if(selectCar) 
        {
            selectCar.RefreshView(info.isComingSoon, info.isOpen, info.price);
        }
        // The price is deducted as given, with no balance check here.
        OthersManager.instance.IncCoins(-info.price);
    }

    public int GetCarParamValue(string carId, ParamCarType type) 
    {
        Debug.Log("GetCarParamValue");
        CarInfo car = GetCarInfo(carId);
        if(car != null) 
        {
            ParamCarInfo info = GetCarParamInfoFromType(car, type);
            // With values {10,15,20}, a count of 1 returns 15; a count of 3 or a negative count
            // falls through to 0.
            if(info.countUpgrades >= 0 && info.countUpgrades < info.values.Length) {
                return info.values[info.countUpgrades];
            }
        }
        return 0;
    }

    public int GetCurrentCarParamValue(ParamCarType type) 
    {
        // Same lookup as GetCarParamValue, applied to the car currently selected.
        return GetCarParamValue(selectedCarId, type);
    }
}
