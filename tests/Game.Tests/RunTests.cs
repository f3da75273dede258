/*
 * Runs the game's levels as a player would and checks the results. RunWorld starts the managers,
 * picks a level and presses SelectCar's Play. Its helpers drive EngineHost key presses and timed
 * runs, and they feed collisions and triggers straight to components with SendMessage, so no real
 * physics contact is needed. The tests then read the car, ragdoll, camera, menu texts and saved
 * manager state. Every shared accessor looks its object up again on each read, so after a restart
 * or reload it returns the new scene's object.
 */
using System;
using System.Linq;
using Analytics;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A level reached as the game does (level chosen, SelectCar's Play); the host's physics as helpers.</summary>
public abstract class RunWorld : TestWorld
{
    /// <summary>
    /// A fresh FindObjectOfType on each access; a test that must compare objects across a reload
    /// keeps a local copy, as PauseMenuButtons does with c and m.
    /// </summary>
    protected static Car car => Find<Car>();
    protected static MenuInGame menu => Find<MenuInGame>();
    protected static Ragdoll rag => Find<Ragdoll>();
    /// <summary>
    /// The torso transform is found by name inside the ragdoll; tests read flight speed, distance
    /// and height from it.
    /// </summary>
    protected static Transform Torso => rag.FindTransformOfName("telo3_2");
    protected static Transform Head => rag.FindTransformOfName("golova");
    protected static GameObject ground => Find<Ground>().gameObject;
    protected static float Dmg => BaseScoreManager.instance.GetDamage();
    protected static Rigidbody2D Body(Component c) => c.GetComponent<Rigidbody2D>();
    protected static Transform PrefabPart(string n) => CarsManager.instance.cars[0].prefab.car.ragdoll.FindTransformOfName(n);

    /// <summary>
    /// setup runs once the managers exist but before the level is chosen and the car scene opens,
    /// so saved state it changes is what the level sees; the final 0.1 s lets the level scene load.
    /// </summary>
    protected static void Play(int level, Action setup = null)
    {
        StartGame();
        setup?.Invoke();
        // Level 2, for example, selects "level2".
        LevelsManager.instance.selectedLevelId = "level" + level;
        Open("SelectCar");
        Find<SelectCar>().ClickPlay();
        EngineHost.Run(0.1f);
    }

    /// <summary>
    /// The extra frame after release lets scripts see the key come up, which is when ejection
    /// fires.
    /// </summary>
    protected static void Key(KeyCode k, float hold) { EngineHost.PressKey(k); EngineHost.Run(hold); EngineHost.ReleaseKey(k); EngineHost.Frame(); }
    /// <summary>
    /// Speed 10 to the right gives a flight to measure; a 0.5 s hold turns the eject line to 50
    /// degrees at 100 degrees a second.
    /// </summary>
    protected static void Eject(float hold = 0.5f) { car.bodyCar.velocity = new Vector2(10, 0); Key(KeyCode.Space, hold); }
    /// <summary>
    /// Zeroes every ragdoll part that has ContactWithRagdoll; from then on the driver is still and
    /// the GameOver wait starts.
    /// </summary>
    protected static void Stop() { foreach (var p in Object.FindObjectsOfType<ContactWithRagdoll>()) Body(p).velocity = Vector2.zero; }
    protected static void Enter(Component to, Component by, string msg = "OnTriggerEnter2D") => to.SendMessage(msg, by.GetComponent<Collider2D>());
    /// <summary>
    /// The collision's relativeVelocity.x carries the impact strength; ScoreAndCoinsFormulas uses a
    /// 50 hit as 50 damage.
    /// </summary>
    protected static void Hit(Component to, GameObject by, float power, string msg = "OnCollisionEnter2D") =>
        to.SendMessage(msg, new Collision2D { gameObject = by, collider = by.GetComponent<Collider2D>(), rigidbody = by.GetComponent<Rigidbody2D>(),
            relativeVelocity = new Vector2(power, 0), contacts = new[] { new ContactPoint2D { point = by.transform.position } } });
}

public class RunTests : RunWorld
{
    [Fact] // Play brings the chosen upgraded car to CarRespawn; W runs the motor; Space ejects at the angle held; speed, pitch, fade
    public void ClickPlayRunsTheChosenCar()
    {
        StartGame();
        // The 1000 coins pay for car2 and one SpeedCar upgrade.
        var cm = CarsManager.instance; var info = cm.GetCarInfo("car2");
        OthersManager.instance.IncCoins(1000); cm.BuyCar("car2"); cm.UpgradeParam(info, ParamCarType.SpeedCar);
        LevelsManager.instance.selectedLevelId = "level1";
        // D in the garage moves the selection from car1 to car2.
        Open("SelectCar"); Key(KeyCode.D, 0.02f);
        Find<SelectCar>().ClickPlay(); EngineHost.Run(0.1f);
        var c = car; var m = menu;
        // The car sits two levels below the CarRespawn point.
        Assert.Same(Find<CarRespawn>().transform, c.transform.parent.parent);
        // car2's upgraded SpeedCar value of 2400 (2000 plus one step, as BuyCar shows) becomes the
        // motor speed, with a negative sign.
        Assert.Equal(-2400, c.wheelJoint1.motor.motorSpeed);
        EngineHost.PressKey(KeyCode.W); EngineHost.Frame();
        Assert.True(c.wheelJoint1.useMotor && c.wheelJoint2.useMotor);
        c.bodyCar.velocity = new Vector2(5, 0); EngineHost.Run(0.1f);
        // A body speed of 5 reads as 10 km/h.
        Assert.Equal("SPEED: 10 KM/H\nTransmission = 0", m.speedText.text);
        var audio = c.GetComponent<AudioSource>();
        Assert.Equal(1.25f, audio.pitch, 3);
        Key(KeyCode.Space, 0.5f);
        // A 0.5 s hold at 100 degrees a second gives 50 degrees.
        Assert.Equal(50, m.angleLineEject.rectTransform.localEulerAngles.z, 2);
        Assert.True(rag.IsFly() && rag.transform.parent == null && !c.wheelJoint1.useMotor && !m.panelGameButtons.activeSelf);
        var v = Body(Torso).velocity; float a = 50 * Mathf.Deg2Rad;
        // The launch direction follows x/y = (cos a + 0.2) / sin a; at 50 degrees that is (0.643 +
        // 0.2) / 0.766, about 1.10.
        Assert.Equal((Mathf.Cos(a) + 0.2f) / Mathf.Sin(a), v.x / v.y, 3);
        // The vertical speed must be within 10% of 5 * sin 50, about 3.83.
        Assert.InRange(v.y / (5 * Mathf.Sin(a)), 0.9f, 1.1f); // eject power 50 of car2
        EngineHost.Run(0.3f);
        // The engine sound fades to 0.9 within 0.3 s of ejection.
        Assert.Equal(0.9f, audio.volume, 3);
    }

    [Fact] // holding Space turns the eject line 100 degrees a second up to 90; the driver then leaves at x = 0.2 y
    public void EjectAngleCappedAt90()
    {
        Play(1); car.bodyCar.velocity = new Vector2(10, 0);
        var line = menu.angleLineEject.rectTransform;
        // 0.88 s of holding gives 88 degrees, still under the cap.
        EngineHost.PressKey(KeyCode.Space); EngineHost.Run(0.88f);
        Assert.Equal(88, line.localEulerAngles.z, 2);
        // Another 0.5 s would reach 138 degrees, but the line stops at 90.
        EngineHost.Run(0.5f); EngineHost.ReleaseKey(KeyCode.Space); EngineHost.Frame();
        Assert.Equal(90, line.localEulerAngles.z, 3);
        var v = Body(Torso).velocity;
        // At 90 degrees cos is 0, so the same formula gives (0 + 0.2) / 1 = 0.2.
        Assert.Equal(0.2f, v.x / v.y, 3);
    }

    [Fact] // still for 2 s after the flight: GameOver shows, pays its coins, keeps the best score, shows an interstitial
    public void StillForTwoSecondsOpensGameOver()
    {
        // One second of flight, then everything stops so the stillness wait begins.
        Play(1); Eject(); EngineHost.Run(1); Stop();
        var go = menu.panelGameOver;
        EngineHost.Run(1.9f);
        Assert.False(go.gameObject.activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(go.gameObject.activeSelf && !menu.panelGame.activeSelf);
        // Meters is the torso's x truncated to an int.
        Assert.Equal("METERS: " + (int)Torso.position.x, go.textPoints.text);
        Assert.Contains("Interstitial shown", EngineHost.Logs);
        int coins = int.Parse(go.textCoins.text), score = int.Parse(go.textScore.text);
        Assert.True(coins > 0);
        // Restart reloads from saves, so the following checks prove that coins and the best score
        // were stored, not only shown.
        Restart();
        Assert.Equal(coins, OthersManager.instance.info.coins);
        Assert.Equal(score, LevelsManager.instance.GetLevelInfo("level1").bestScore);
    }

    [Fact] // a move of 0.1 or more in a frame restarts the 2 s wait; a smaller drift does not
    public void GameOverWaitRestartsOnMove()
    {
        Play(1); Eject(); Stop();
        // After 1.5 s still, a 0.5 jump, well over 0.1, starts the 2 s wait again.
        EngineHost.Run(1.5f);
        Torso.position += new Vector3(0.5f, 0, 0);
        EngineHost.Run(1.9f);
        // 3.4 s have passed since Stop, yet no GameOver, because the jump reset the wait.
        Assert.False(menu.panelGameOver.gameObject.activeSelf);
        // 0.05 is under the 0.1 threshold, so the wait keeps counting from the jump and ends
        // within the next 0.2 s.
        Torso.position += new Vector3(0.05f, 0, 0);
        EngineHost.Run(0.2f);
        Assert.True(menu.panelGameOver.gameObject.activeSelf);
    }

    [Theory] // 100 points, 2 s of flight and 50 damage give 1150 score and 100 coins; the doubler doubles the coins
    [InlineData(false, 100)]
    [InlineData(true, 200)]
    public void ScoreAndCoinsFormulas(bool doubler, int coins)
    {
        Play(1); OthersManager.instance.info.isDoubleCoins = doubler;
        Eject(); EngineHost.Run(2, 0.125f);
        // x of 100.5 truncates to 100 meters; the ground hit of strength 50 records 50 damage.
        Torso.position = new Vector3(100.5f, 0.3f, 0); Stop(); Hit(Torso, ground, 50);
        // 3.5 s covers the 2 s stillness wait before GameOver.
        EngineHost.Run(3.5f);
        var g = menu.panelGameOver;
        Assert.Equal(new[] { "METERS: 100", "2.0", "50", "1150", "" + coins },
            new[] { g.textPoints.text, g.textFlyTime.text, g.textDamage.text, g.textScore.text, g.textCoins.text });
        Assert.Equal(coins, OthersManager.instance.info.coins);
    }

    [Theory] // meters by x, height by y, columns by breaks, twister by the last points trigger entered
    [InlineData(1, 12)]
    [InlineData(2, 3)]
    [InlineData(3, 1)]
    [InlineData(4, 20)]
    public void EachLevelScoresItsKind(int level, int points)
    {
        // Every level gets the same setup, but each level's score manager counts only its own
        // kind.
        Play(level); Eject(); Stop();
        // For level 1, 12.7 truncates to 12 meters; for level 2, 3.9 truncates to a height of 3.
        Torso.position = new Vector3(12.7f, 3.9f, 0);
        // Breaking one glass block gives level 3 its single point.
        foreach (var b in Object.FindObjectsOfType<GlassBlock>().Take(1)) Hit(b, Torso.gameObject, 10);
        // Level 4 should end on 20, the last trigger's value counted.
        foreach (var t in Object.FindObjectsOfType<TwisterPointsTrigger>().Where(t => t.countPoints <= 20)) Enter(t, Torso);
        Assert.Equal(points, BaseScoreManager.instance.GetPoints());
    }

    [Fact] // pause stops time with a banner; resume; the level's leaderboard; restart reloads; menu plays the music
    public void PauseMenuButtons()
    {
        Play(2); var m = menu; var c = car; c.bodyCar.velocity = new Vector2(10, 0);
        m.ClickPause(); float x = c.transform.position.x; EngineHost.Run(0.2f);
        // With timeScale 0 the car does not move even though 0.2 s of frames run.
        Assert.True(Time.timeScale == 0 && c.transform.position.x == x && m.panelPause.activeSelf && !m.panelGame.activeSelf);
        Assert.Equal("Banner shown", EngineHost.Logs.Last());
        m.ClickResume(); EngineHost.Run(0.2f);
        Assert.True(c.transform.position.x > x && m.panelGame.activeSelf && !m.panelPause.activeSelf);
        Assert.Equal("Banner hidden", EngineHost.Logs.Last(l => l.StartsWith("Banner")));
        m.ClickLeaderboard();
        // Level 2's leaderboard is the long jump one.
        Assert.Equal(GPGSIds.leaderboard_scores_level_long_jump, PlayGamesPlatform.Instance.shownLeaderboardId);
        m.ClickRestart(); EngineHost.Run(0.1f);
        // The old car is destroyed, so it compares as false under Unity's null rules; a new car,
        // menu and level 2's HeightScoreManager replace them.
        Assert.True(!c && car && menu != m && Find<HeightScoreManager>());
        var music = OthersManager.instance.GetComponent<AudioSource>();
        Assert.False(music.isPlaying);
        menu.ClickMenu(); EngineHost.Run(0.1f);
        // Going to the menu starts the music that was silent during the level.
        Assert.True(music.isPlaying && Find<SelectLevel>() && !car);
    }

    [Fact] // stars come from the saved rating; click and drag set them; submit saves the rating and logs it
    public void RateLevelStars()
    {
        StartGame(); LevelsManager.instance.SetRateStarsForLevel(LevelsManager.instance.GetLevelInfo("level1"), 3);
        // The reset and Play's StartGame reload the managers, so the three stars come from the
        // saved rating; 2.2 s covers the GameOver wait that shows the rating panel.
        EngineHost.Reset(); Play(1); Eject(); Stop(); EngineHost.Run(2.2f);
        var r = Find<RateLevel>(); var t = r.GetComponent<EventTrigger>();
        Func<string> stars = () => string.Concat(new[] { r.buttonStar1, r.buttonStar2, r.buttonStar3, r.buttonStar4, r.buttonStar5 }
            .Select(b => b.image.sprite == r.activeStar ? "*" : "."));
        Func<float, PointerEventData> at = x => new PointerEventData { pointerId = 1, position = new Vector2(x, 0) };
        Assert.Equal("***..", stars());
        r.Click(5); Assert.Equal("*****", stars());
        // A press at x 20 falls on the first star.
        t.OnPointerDown(at(20)); Assert.Equal("*....", stars());
        // Dragging to x 350 and releasing there selects four stars.
        t.OnDrag(at(350)); t.OnPointerUp(at(350)); Assert.Equal("****.", stars());
        r.SubmitRateLevel();
        Assert.Contains("RateLevel_level1", MonoSingleton<Flurry>.Instance.events);
        Restart();
        // Submit saved the four stars chosen by the drag, replacing the earlier three.
        Assert.Equal(4, LevelsManager.instance.GetLevelInfo("level1").rateStars);
    }

    [Fact] // the camera keeps the driver 6 units in from its left edge and zooms out 0.3 a second with speed, to 20 at most
    public void CameraFollowsAndZooms()
    {
        Play(1); Eject(); var cam = Find<Camera>(); float size = cam.orthographicSize;
        Body(Torso).velocity = new Vector2(500, 0);
        EngineHost.Run(10, 0.5f);
        // Ten seconds at high speed zoom out by 10 * 0.3 = 3.
        Assert.Equal(size + 3, cam.orthographicSize, 3);
        // With a 16:9 view, half the width is size * 16 / 9; the driver 6 units in from the left
        // edge puts the camera that much less 6 ahead of the torso.
        Assert.Equal(cam.orthographicSize * 16 / 9f - 6, cam.transform.position.x - Torso.position.x, 3);
        EngineHost.Run(50, 0.5f);
        // Fifty more seconds would pass 20, so the size stops at the cap.
        Assert.Equal(20, cam.orthographicSize);
        Stop(); EngineHost.Run(1);
        // Once the driver stops, the zoom comes back in at the same 0.3 a second: 20 - 0.3 = 19.7.
        Assert.Equal(19.7f, cam.orthographicSize, 3);
    }
}
