using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : RunWorld
{
    static int Points() => (int)typeof(BaseScoreManager).GetField("points", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(BaseScoreManager.instance);
    static Arrow[] Arrows => Object.FindObjectsOfType<Arrow>();

    [Fact] // a hit counts a contact, spills blood by power (arrows their own), scores damage, flashes red and knocks
    public void BodyHitBleedsAndDamages()
    {
        Play(4); Eject(); var t = Torso; var sr = t.GetComponent<SpriteRenderer>();
        Hit(t, ground, 12); Hit(t, Arrows[0].gameObject, 3);
        Assert.True(rag.SomeBodyIsContact());
        Assert.Equal(new[] { "BloodArrow", "BloodMiddle" }, Object.FindObjectsOfType<Blood>().Select(b => b.name).OrderBy(n => n));
        Assert.Equal(12, Dmg);
        Assert.True(t.GetComponent<AudioSource>().isPlaying);
        EngineHost.Run(0.4f);
        Assert.True(sr.color.g < 0.3f);
        EngineHost.Run(0.5f);
        Assert.Equal(Color.white, sr.color);
        Hit(t, ground, 0, "OnCollisionExit2D"); Hit(t, Arrows[0].gameObject, 0, "OnCollisionExit2D");
        Assert.False(rag.SomeBodyIsContact());
    }

    [Fact] // damage from power 7 on; a part takes one hit per 0.8 s red flash, other parts their own
    public void DamageFromSevenOncePerFlash()
    {
        Play(1); Eject();
        Hit(Torso, ground, 6.9f); Assert.Equal(0, Dmg);
        Hit(Torso, ground, 7); Hit(Torso, ground, 10); Assert.Equal(7, Dmg);
        Hit(Head, ground, 8); Assert.Equal(15, Dmg);
        EngineHost.Run(0.9f);
        Hit(Torso, ground, 10); Assert.Equal(25, Dmg);
    }

    [Fact] // a hit above 15 slows time and the physics step to a quarter; both come back after 1.4 s
    public void SlowMotionAboveFifteen()
    {
        Play(1); Eject();
        Hit(Torso, ground, 15); Assert.Equal(1, Time.timeScale);
        Hit(Head, ground, 16);
        Assert.Equal(0.25f, Time.timeScale); Assert.Equal(0.005f, Time.fixedDeltaTime, 5);
        EngineHost.Run(1.3f); Assert.Equal(0.25f, Time.timeScale);
        EngineHost.Run(0.2f);
        Assert.Equal(1, Time.timeScale); Assert.Equal(0.02f, Time.fixedDeltaTime, 5);
    }

    [Fact] // the driver, not the car, breaks a pane once: a point, sprite and shadow hidden, fragments freed, all gone in 2 s
    public void DriverBreaksGlass()
    {
        Play(1); var g = Find<Glass>(); var sr = g.GetComponent<SpriteRenderer>();
        var frags = g.GetComponent<Explodable>().fragments.ToArray();
        Enter(g, car); Assert.True(sr.enabled);
        Eject(); Enter(g, Torso); Enter(g, Head);
        Assert.Equal(1, Points());
        Assert.False(sr.enabled || g.glassShadow.gameObject.activeSelf);
        Assert.All(frags, f => Assert.True(f.activeSelf && f.transform.parent == null));
        EngineHost.Run(2.1f);
        Assert.False(g); Assert.All(frags, f => Assert.False(f));
    }

    [Fact] // a glass block breaks above 9, wood above 14, each once; softer hits leave them whole
    public void BlockAndWoodThresholds()
    {
        Play(3); var b = Find<GlassBlock>(); var w = Find<Wood>(); var s = BaseScoreManager.instance;
        Hit(b, ground, 9); Hit(w, ground, 14); Assert.Equal(0, s.GetPoints());
        Hit(b, ground, 9.1f); Assert.Equal(1, s.GetPoints());
        Hit(w, ground, 14.1f); Hit(b, ground, 20); Assert.Equal(2, s.GetPoints());
        Assert.False(b.GetComponent<SpriteRenderer>().enabled || w.GetComponent<SpriteRenderer>().enabled);
        EngineHost.Run(2.1f);
        Assert.False(b || w);
    }

    [Fact] // the trigger shoots arrows that turn to their flight and stick; the eject trigger ejects; sticky, jumper, rotaty
    public void LevelDevicesAct()
    {
        Play(4); var a = Arrows[0]; var rb = Body(a); var anim = a.GetComponent<Animator>();
        Enter(Find<ActivateTrigger>(), Torso);
        Assert.Equal(new Vector2(-0.8f, 0), rb.velocity); Assert.True(anim.GetBool("fly"));
        rb.velocity = new Vector2(1, 1); EngineHost.Frame();
        Assert.Equal(45, a.transform.eulerAngles.z, 2);
        Hit(a, Torso.gameObject, 5);
        Assert.Same(Body(Torso), a.GetComponent<FixedJoint2D>().connectedBody);
        Assert.True(!a.trailGameObject.activeSelf && anim.GetBool("end"));
        car.bodyCar.velocity = new Vector2(10, 0); Enter(Find<TriggerCarEject>(), car);
        Assert.True(rag.IsFly() && !car.wheelJoint1.useMotor);

        LevelsManager.instance.selectedLevelId = "level2"; menu.ClickRestart(); EngineHost.Run(0.1f);
        Eject(); var sticky = Find<Sticky>(); var jumper = Find<Jumper>();
        Hit(sticky, Torso.gameObject, 5); Hit(sticky, Head.gameObject, 5);
        Assert.True(Body(Torso).bodyType == RigidbodyType2D.Static && Body(Head).bodyType == RigidbodyType2D.Dynamic);
        Hit(jumper, car.gameObject, 5); Assert.False(jumper.animator.GetBool("Jump"));
        Hit(jumper, Head.gameObject, 5); Assert.True(jumper.animator.GetBool("Jump"));

        LevelsManager.instance.selectedLevelId = "level3"; menu.ClickRestart(); EngineHost.Run(0.1f);
        var r = Find<Rotaty>().transform; float z = r.localEulerAngles.z;
        EngineHost.Run(1);
        Assert.Equal(45, r.localEulerAngles.z - z, 2);
    }

    [Fact] // an arrow sticks to the first body it hits only, and then stops turning
    public void ArrowSticksOnce()
    {
        Play(4); var a = Arrows[0];
        Hit(a, Torso.gameObject, 5); Hit(a, Head.gameObject, 5);
        Assert.Same(Body(Torso), a.GetComponents<FixedJoint2D>().Single().connectedBody);
        Body(a).velocity = new Vector2(0, 1); EngineHost.Frame();
        Assert.Equal(180, a.transform.eulerAngles.z, 2);
    }

    [Fact] // the activate trigger ignores all but the driver and fires its arrows once
    public void ActivateTriggerFiresOnce()
    {
        Play(4); var trigger = Find<ActivateTrigger>();
        Enter(trigger, car); Assert.All(Arrows, a => Assert.Equal(Vector2.zero, Body(a).velocity));
        Enter(trigger, Torso); Enter(trigger, Head);
        Assert.All(Arrows, a => Assert.Equal(new Vector2(-0.8f, 0), Body(a).velocity));
    }

    [Fact] // waves fit the water sprite; a fast body splashes big, a slow one small, on entry and exit; splashes end
    public void WaterWavesAndSplashes()
    {
        Play(1); var w = Find<Water>(); var mesh = w.wave1.GetComponent<MeshFilter>().mesh;
        Assert.False(w.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(new Vector3(-10, -1, 0), w.wave1.transform.localPosition);
        Assert.True(w.wave1.width == 10 && w.wave1.height == 2 && w.wave1.period == 2 && w.wave2.period == 4);
        Assert.Equal(82, mesh.vertices.Length); Assert.InRange(mesh.vertices[1].y, 1.9f, 2.1f);
        Assert.Equal((0f, 20f), (mesh.vertices[0].x, mesh.vertices[80].x));
        Eject(); var t = Torso; var p = t.position;
        Body(t).velocity = new Vector2(6, 0); Enter(w, t);
        Body(t).velocity = new Vector2(5, 0); Enter(w, t, "OnTriggerExit2D");
        var s = Object.FindObjectsOfType<WaterSplash>();
        Assert.Equal(new[] { "WaterSplashMax", "WaterSplashMin" }, s.Select(x => x.name));
        Assert.All(s, x => Assert.Equal(p, x.transform.position));
        EngineHost.Run(1.1f);
        Assert.Empty(Object.FindObjectsOfType<WaterSplash>());
    }

    [Fact] // limits turn with the part's start angle; parts found; physics off in the car, on with AddForceTo, which pushes the head
    public void RagdollJointsPartsAndPhysics()
    {
        Play(1, () => PrefabPart("golova").localEulerAngles = new Vector3(0, 0, 10));
        var lim = Head.GetComponent<HingeJoint2D>().limits;
        Assert.Equal(-30, lim.min, 3); Assert.Equal(50, lim.max, 3);
        Hit(Head, ground, 1); Assert.True(rag.SomeBodyIsContact());
        var bodies = Object.FindObjectsOfType<ContactWithRagdoll>().Select(Body).ToArray();
        Assert.All(bodies, b => Assert.True(!b.simulated && b.isKinematic));
        rag.AddForceTo(1);
        Assert.All(bodies, b => Assert.True(b.simulated && !b.isKinematic));
        Assert.Equal(new Vector2(20, 0), Body(Head).velocity); Assert.Equal(Vector2.zero, Body(Torso).velocity);
    }

    [Theory] // limits -30..30 at 350 degrees wrap to -40..20, and mirror to -20..40 on a flipped ragdoll
    [InlineData(false, -40, 20)]
    [InlineData(true, -20, 40)]
    public void JointLimitsWrapAndMirror(bool flipped, float min, float max)
    {
        Play(1, () =>
        {
            var t = PrefabPart("telo3_2"); t.localEulerAngles = new Vector3(0, 0, 350);
            t.GetComponent<HingeJoint2D>().limits = new JointAngleLimits2D { min = -30, max = 30 };
            if (flipped) t.parent.localScale = new Vector3(-1, 1, 1);
        });
        var lim = Torso.GetComponent<HingeJoint2D>().limits;
        Assert.Equal(min, lim.min, 3); Assert.Equal(max, lim.max, 3);
    }

    [Fact] // a rolling wheel raises dust where it touches, again only after 0.2 s; each cloud goes after 3 s
    public void GroundDustBehindWheels()
    {
        Play(1); var g = Find<Ground>(); var wheel = car.bodyWheel1.gameObject;
        System.Func<int> dust = () => Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "DustWheel");
        Hit(g, wheel, 5, "OnCollisionStay2D"); Hit(g, wheel, 5, "OnCollisionStay2D");
        Assert.Equal(1, dust());
        Assert.Equal(wheel.transform.position, Object.FindObjectsOfType<ParticleSystem>().First(p => p.name == "DustWheel").transform.position);
        EngineHost.Run(0.1f); Hit(g, wheel, 5, "OnCollisionStay2D"); Assert.Equal(1, dust());
        EngineHost.Run(0.12f); Hit(g, wheel, 5, "OnCollisionStay2D"); Assert.Equal(2, dust());
        EngineHost.Run(3.1f); Assert.Equal(0, dust());
    }
}
