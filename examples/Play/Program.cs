/*
 * Plays one scripted session through the host. It builds the first scene and walks the menus,
 * printing what each screen shows, then clicks the first level and PLAY. It drives and ejects by
 * pressing keys while Frames stands in for physics step by step. Once the driver comes down, each
 * ragdoll part is stopped and told it hit the ground, the run waits for the game-over panel, and
 * the results and saved values are printed. Frames relies on car and ground, which are only set
 * once the level is loaded.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The host loads the first scene; a player picks level1, drives, ejects and waits for game over.
/// ">>" lines show the screens, the rest is the game's log. Saves last between runs.
/// </summary>
static class Program
{
    /// <summary>
    /// Set right after PLAY; Frames reads both, so it may only run after that point.
    /// </summary>
    static Car car;
    static Ground ground;

    static void Say(string s) => Console.WriteLine(">> " + s);
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>
    /// Every screen change loads by name and then advances the host half a second before the caller
    /// looks up the new scene's objects.
    /// </summary>
    static void Go(string scene) { LoadingScreenManager.LoadScene(scene, Color.gray); EngineHost.Run(0.5f); }

    static void Main()
    {
        EngineHost.Reset();
        // Builds the managers and hooks scene building to scene loads, so each later Go builds its
        // scene; one frame follows before the saved coins are read.
        Scenes.Start();
        EngineHost.Frame();
        Say("coins at start: " + OthersManager.instance.info.coins);

        Go("MainMenu");
        Say("MAIN MENU  coins " + Find<Money>().txt.text + "  gift: " + Find<TimerButton>().timerText.text);

        Go("SelectLevel");
        Say("LEVELS  coins " + Find<Money>().txt.text);
        LevelCell first = null;
        // The content also holds the two border objects, which have no LevelCell and are skipped
        // below.
        foreach (Transform t in Find<SelectLevel>().scroll.content)
        {
            var c = t.GetComponent<LevelCell>();
            if (!c) continue;
            if (first == null) first = c;
            // Checked in this order: the coming-soon text wins, then an active icon means open,
            // then the opened background means buyable; anything else is read as too few coins.
            string state = c.textComingSoon.gameObject.activeSelf ? "coming soon" : c.imageIcon.gameObject.activeSelf ? "open"
                : c.imageBkgOpened.gameObject.activeSelf ? "locked, can buy" : "locked, not enough coins";
            Say($"  {c.textName.text,-18} price {c.textPrice1.text,-7} best {c.textBestScore.text,-6} {state}");
        }

        Say("click " + first.textName.text);
        first.OnClickCell();
        EngineHost.Run(0.5f);
        var sc = Find<SelectCar>();
        var info = CarsManager.instance.GetCarInfo(CarsManager.instance.selectedCarId);
        Say($"{sc.textTitle.text}: {info.id} ({(info.isOpen ? "open" : "price " + info.price)}), play {(sc.buttonPlay.activeSelf ? "shown" : "hidden")}");
        // The "/4" matches the four segments each CarParam gets; every parameter has five values,
        // the first plus four upgrades.
        foreach (var p in Object.FindObjectsOfType<CarParam>())
            Say($"  {p.textTitle.text,-12} {p.textValue.text,-5} upgrades {CarsManager.instance.GetCarParamInfoFromType(info, p.type).countUpgrades}/4, next {p.textPrice.textValue.text}");

        Say("click PLAY");
        sc.ClickPlay();
        EngineHost.Run(0.1f);
        car = Find<Car>();
        ground = Find<Ground>();
        var menu = Find<MenuInGame>();
        var torso = car.ragdoll.FindTransformOfName("telo3_2");

        Say("hold W");
        EngineHost.PressKey(KeyCode.W);
        // At 0.02 s a step this is about 100 steps, with the speed text printed every 25th.
        Frames(2f, () => menu.speedText.text.Replace("\n", ", "));
        Say("hold SPACE");
        EngineHost.PressKey(KeyCode.Space);
        Frames(0.5f, null);
        // The eject line's angle is read while SPACE is still held, just before it is released.
        float angle = menu.angleLineEject.rectTransform.localEulerAngles.z;
        EngineHost.ReleaseKey(KeyCode.Space);
        Frames(0.04f, null);
        EngineHost.ReleaseKey(KeyCode.W);
        Say($"release SPACE at {angle:0} degrees: the driver flies");
        // Stops after 5 s or once the torso is at or below y 0.3, printing the position every 10
        // steps.
        Frames(5f, () => $"driver at ({torso.position.x:0.0}, {torso.position.y:0.0})", () => torso.position.y <= 0.3f, 10);

        // Landing, as physics would do it: the parts stop and touch the ground.
        foreach (Transform part in car.ragdoll.transform)
        {
            var rb = part.GetComponent<Rigidbody2D>();
            if (!rb) continue;
            // The velocity is kept before zeroing so the hit still reports how fast the part came
            // in.
            var v = rb.velocity;
            rb.velocity = Vector2.zero; rb.angularVelocity = 0;
            part.gameObject.SendMessage("OnCollisionEnter2D", Hit(ground.gameObject, v, part.position));
        }
        Say($"the driver lands at ({torso.position.x:0.0}, {torso.position.y:0.0})");
        // Waits at most 500 frames for the panel, then 1.5 s more before its texts are read.
        for (int i = 0; i < 500 && !menu.panelGameOver.gameObject.activeSelf; i++) EngineHost.Frame();
        EngineHost.Run(1.5f);

        var go = menu.panelGameOver;
        Say($"GAME OVER: {go.textPoints.text} | flight {go.textFlyTime.text} | damage {go.textDamage.text} | score {go.textScore.text} | coins {go.textCoins.text}");
        var level = LevelsManager.instance.GetLevelInfo(LevelsManager.instance.selectedLevelId);
        Say($"saved: coins {OthersManager.instance.info.coins}, best score of {level.id} {level.bestScore}");
    }

    /// <summary>
    /// A collision with one contact point at the given position, taking the collider from the other
    /// object.
    /// </summary>
    static Collision2D Hit(GameObject other, Vector2 v, Vector2 at) =>
        new Collision2D { gameObject = other, collider = other.GetComponent<Collider2D>(), relativeVelocity = v, contacts = new[] { new ContactPoint2D { point = at } } };

    /// <summary>
    /// Frames, the host doing what physics would: the motor rolls the car right (it rolls out when
    /// off) on the ground, gravity pulls the flying driver, a pane the torso passes breaks.
    /// </summary>
    static void Frames(float seconds, Func<string> show, Func<bool> until = null, int every = 25)
    {
        var torso = car.ragdoll.FindTransformOfName("telo3_2");
        // Each step stands for 0.02 s; until is checked before every step, so a condition that is
        // already true runs no steps at all.
        for (int i = 0; i * 0.02f < seconds && (until == null || !until()); i++)
        {
            var b = car.bodyCar;
            bool motor = car.wheelJoint1.useMotor;
            // With the motor on, speed is motorSpeed in degrees per second turned to radians,
            // times the 0.4 wheel radius, negated: a motorSpeed of -1000 gives about 6.98 to the
            // right. With the motor off, speed keeps 98% per step, about 36% after 50 steps.
            b.velocity = motor ? new Vector2(-car.wheelJoint1.motor.motorSpeed * Mathf.Deg2Rad * 0.4f, 0) : b.velocity * 0.98f;
            // Only while the motor is on, the ground gets a stay contact from the first wheel each
            // step.
            if (motor) ground.gameObject.SendMessage("OnCollisionStay2D", Hit(car.bodyWheel1.gameObject, b.velocity, car.bodyWheel1.transform.position));
            foreach (Transform part in car.ragdoll.transform)
            {
                var r = part.GetComponent<Rigidbody2D>();
                // Only parts that are still simulated fall, each gaining 9.81 times the fixed step
                // of downward speed.
                if (r && r.simulated) r.velocity += new Vector2(0, -9.81f * Time.fixedDeltaTime);
            }
            // The torso's x before the frame lets the check below see it cross a pane during this
            // step.
            float x = torso.position.x;
            EngineHost.Frame();
            foreach (var g in Object.FindObjectsOfType<Glass>())
            {
                var p = g.transform.position;
                // A pane breaks when the torso passes its x from left to right in this step while
                // within 2 units of the pane's height.
                if (x < p.x && torso.position.x >= p.x && Mathf.Abs(torso.position.y - p.y) < 2)
                    g.gameObject.SendMessage("OnTriggerEnter2D", torso.GetComponent<Collider2D>());
            }
            // Printed on the last step of each group: with every at 25, on steps 24, 49, 74 and so
            // on.
            if (show != null && i % every == every - 1) Say("  " + show());
        }
    }
}
