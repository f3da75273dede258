/*
 * Drives the in-game HUD. Each LateUpdate, unless time is paused, it maps W to accelerating the
 * Car found in the scene and Space to charging an eject angle, and updates the speed text and
 * speedometer needle. Holding eject raises the eject needle toward 90 degrees; releasing it
 * launches with that angle and hides the control buttons. The click handlers switch between game,
 * pause and game-over panels, pausing with Time.timeScale 0 and a banner ad, and load scenes for
 * menu and restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuInGame : MonoBehaviour
{
    Car car;
    public Text speedText;
    public Text timerText;
    public Image angleLineEject;
    public Image angleLineSpeed;
    bool isEjectOn;
    /// <summary>
    /// Degrees per second the eject needle rises while held; at 100 it reaches the 90 cap in 0.9 s.
    /// </summary>
    float speedIncAngleEject = 100;
    float needShowSpeed; // скорость которую показываем на панели
    float currentShowSpeed; // Отображаемая скорость сейчас

    public GameObject panelGameButtons;

    public GameObject panelGame;
    public GameObject panelPause;

    public GameOver panelGameOver;


    private void Start()
    {
        car = FindObjectOfType<Car>();
        panelGame.SetActive(true);
        panelPause.SetActive(false);
        panelGameOver.gameObject.SetActive(false);
    }

    float time;
    private void LateUpdate()
    {
        // While paused, keys are ignored and the eject needle stops charging.
        if (Time.timeScale == 0) return;
        if (car)
        {
            // Car cotrol
            if (Input.GetKeyDown(KeyCode.W))
            {
                // GetKeyDown and GetKeyUp fire once per press and release, so RunOn/RunOff come in
                // pairs like the on-screen button events.
                RunOn();
            }
            else if (Input.GetKeyUp(KeyCode.W))
            {
                RunOff();
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                EjectOn();
            }
            else if (Input.GetKeyUp(KeyCode.Space))
            {
                EjectOff();
            }



            needShowSpeed = car.speed;
            // The shown speed jumps straight to the car's speed; the needle angle is speed / 2
            // degrees, e.g. 120 km/h tilts it 60 degrees.
            currentShowSpeed = needShowSpeed;

            timerText.text = "time scale = " + Time.timeScale;
            speedText.text = "SPEED: " + car.speed + " KM/H\nTransmission = " + car.lastIndexTransmission;
            angleLineSpeed.rectTransform.localEulerAngles = new Vector3(0,0, currentShowSpeed/2);
            // time accumulates frame time while the car's speed is under 50.
            if (car.speed < 50)
                time += Time.deltaTime;
        }

        if (isEjectOn)
        {
            Vector3 angle = angleLineEject.rectTransform.localEulerAngles;
            // Mathf.Min caps the angle at 90; starting from 0 it only grows up to that cap.
            angle.z = Mathf.Min(angle.z + speedIncAngleEject * Time.deltaTime, 90);
            angleLineEject.rectTransform.localEulerAngles = angle;
        }
    }

    public void EjectOn()
    {
        isEjectOn = true;
    }

    public void EjectOff()
    {
        isEjectOn = false;
        if (car)
        {
            // Eject receives the needle's angle in degrees at release; the control panel is hidden
            // afterwards.
            car.Eject(angleLineEject.rectTransform.localEulerAngles.z);
            DisabledControlButtons();
        }
    }

    public void RunOn()
    {
        if (car)
            car.RunOn();
    }

    public void RunOff()
    {
        if (car)
            car.RunOff();
    }

    private void DisabledControlButtons()
    {
        panelGameButtons.SetActive(false);
    }

    public void ClickPause()
    {
        panelGame.SetActive(false);
        panelPause.SetActive(true);
        panelGameOver.gameObject.SetActive(false);
        AdmobManager.instance.ShowBanner();
        // timeScale 0 freezes the game; ClickResume, ClickMenu, ClickRestart and ShowGameOver each
        // call ResetTimeScale before continuing.
        Time.timeScale = 0;
    }

    public void ClickMenu()
    {
        BaseScoreManager.instance.ResetTimeScale();
        LoadingScreenManager.LoadScene("SelectLevel", Color.gray);
        AdmobManager.instance.HideBanner();
        OthersManager.instance.PlayBackgroundMusic();
    }

    public void ClickRestart()
    {
        BaseScoreManager.instance.ResetTimeScale();
        LevelInfo info = LevelsManager.instance.GetLevelInfo(LevelsManager.instance.selectedLevelId);
        // Reloads the selected level's scene together with the MenuInGame HUD scene.
        LoadingScreenManager.LoadScenes(info.sceneName, "MenuInGame", Color.gray);
        AdmobManager.instance.HideBanner();
    }

    public void ClickResume()
    {
        BaseScoreManager.instance.ResetTimeScale();
        panelGame.SetActive(true);
        panelPause.SetActive(false);
        panelGameOver.gameObject.SetActive(false);
        AdmobManager.instance.HideBanner();
    }

    public void ClickLeaderboard()
    {
        ScoresManager.instance.OpenLeaderboard(LevelsManager.instance.selectedLevelId);
    }

    public GameOver ShowGameOver()
    {
        BaseScoreManager.instance.ResetTimeScale();
        panelGame.SetActive(false);
        panelPause.SetActive(false);
        panelGameOver.gameObject.SetActive(true);
        panelGameOver.ShowAds();
        // Returns the game-over panel so the caller can fill it in.
        return panelGameOver;
    }
}
