/*
 * Tracks one run's score and decides when it ends. Awake registers this component as the static
 * instance and spawns the selected car at the CarRespawn point. Start finds the ragdoll's tracked
 * body transform and records the normal physics step. Each frame, Update adds flight time and
 * schedules the game-over screen once the flying ragdoll has nearly stopped. Other code feeds
 * damage and points through the Inc and Set methods, and coins and score are derived from points,
 * flight time and damage. SlowMotion scales game time and the physics step together for a short
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MoreGameInfo
{
    public Sprite icon;
    public string title;
    public string packageName;
    [TextArea(3, 10)]
    public string description;
    public string urlAndroid;
    public string urlIOS;
}

public class BaseScoreManager : MonoBehaviour
{
    public static BaseScoreManager instance = null;

    public string nameUniqueParameter = "POINTS";
    public float koefForUniqueParameter = 1;

    protected float durationFly = 0;
    protected float damage = 0;
    protected float angleFlip = 0;
    protected int countDestroyBones = 0;
    protected int receivedCoins = 0;

    protected int points = 0;

    Ragdoll ragdoll;
    protected Transform target;
    Vector3 prevPosition;

    MenuInGame menuInGame = null;
    bool isShowGameOver = false;

    /// <summary>
    /// Captured in Start so ResetTimeScale can restore the physics step after slow motion.
    /// </summary>
    public float normalFixedDeltaTime;
    /// <summary>
    /// A factor of 4 gives a time scale of 0.25.
    /// </summary>
    float slowFactor = 4;

	public void Awake()
	{
        instance = this;
        CarRespawn carRespawn = GameObject.FindObjectOfType<CarRespawn>();
        if (carRespawn && CarsManager.instance)
        {
            CarInfo info = CarsManager.instance.GetCarInfo(CarsManager.instance.selectedCarId);
            CarWithLine carWithLine = Instantiate(info.prefab, carRespawn.transform);
            carWithLine.transform.localPosition = Vector3.zero;
            carWithLine.HideLine();
            carWithLine.car.RunOff();
        }
    }

	// Use this for initialization
	protected void Start () {
        ragdoll = GameObject.FindObjectOfType<Ragdoll>();
        target = ragdoll.FindTransformOfName("telo3_2");
        menuInGame = GameObject.FindObjectOfType<MenuInGame>();
        prevPosition = target.position;
        normalFixedDeltaTime = Time.fixedDeltaTime;
    }
	
	// Update is called once per frame
	void Update () {
        if (isShowGameOver)
            return;

        CalculateFlyTime();
        // Counts as stopped when the tracked body moved less than 0.1 units since the previous
        // frame while the ragdoll is flying.
        if (ragdoll.IsFly() && Vector2.Distance(prevPosition, target.position) < 0.1f)
        {
            // The IsInvoking check keeps a single pending call, so the two-second countdown runs
            // from the first still frame instead of queuing a new call every frame.
            if (!IsInvoking("ShowGameOver"))
                Invoke("ShowGameOver", 2);
        }
        else
        {
            // Any movement cancels the pending game over, so the body must stay still for the full
            // two seconds.
            CancelInvoke("ShowGameOver");
        }
        prevPosition = target.position;
    }

    void ShowGameOver()
    {
        // Set first so Update returns early and never schedules a second game over.
        isShowGameOver = true;
        Debug.Log("ShowGameOver");
        GameOver gameOver = menuInGame.ShowGameOver();
        gameOver.ShowAds();
        gameOver.SetParams(GetPoints());
    }

    void CalculateFlyTime()
    {
        // Flight time only grows while the ragdoll flies with no body part in contact.
        if (ragdoll && ragdoll.IsFly() && !ragdoll.SomeBodyIsContact())
        {
            durationFly += Time.deltaTime;
        }
    }

    public void IncDamage(float value)
    {
        damage += value;
    }

    public void SetPoints(int value)
    {
        points = value;
    }

    public void IncPoints(int value)
    {
        points += value;
    }

    public virtual int GetPoints()
    {
        return points;
    }

    public float GetDamage()
    {
        return damage;
    }

    public float GetFlyTime()
    {
        return durationFly;
    }

    public int GetCoins()
    {
        // Example: 100 points, factor 1, 3 seconds of flight and 50 damage give (100 + 30 + 5) *
        // 0.8 = 108 coins; the cast truncates.
        return (int)((GetPoints() * koefForUniqueParameter + durationFly * 10 + damage / 10) * 0.8f);
    }

    public int GetScore()
    {
        // Example: 100 points, factor 1, 3 seconds of flight and 50 damage give 1000 + 150 + 50 =
        // 1200.
        return (int)(GetPoints() * koefForUniqueParameter * 10 + durationFly * 50 + damage);
    }

    // SlowMotion

    public void SlowMotion()
    {
        if (OthersManager.instance.info.isSlowMotion)
        {
            Time.timeScale = 1f / slowFactor;
            // The physics step is scaled with the time scale so physics keeps its rate relative to
            // the slowed time.
            Time.fixedDeltaTime = normalFixedDeltaTime * Time.timeScale;
            // Cancelling first means each new call restarts the window instead of adding a second
            // reset.
            CancelInvoke("ResetTimeScale");
            // Invoke uses scaled time, so 0.35 game seconds at scale 0.25 lasts about 1.4 real
            // seconds.
            Invoke("ResetTimeScale", 1.4f / slowFactor);
        }
    }

    public void ResetTimeScale()
    {
        Time.fixedDeltaTime = normalFixedDeltaTime;
        Time.timeScale = 1;
    }
}
