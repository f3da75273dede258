/*
 * Tests for the game's managers: coins, sound, level and car progress, localized text, analytics,
 * ads, purchases, scene loads and the singleton base. Most tests call StartGame, act through the
 * static manager accessors, and then check state again after Restart, so what is asserted there is
 * what the managers kept. Logged output is checked through EngineHost.Logs with substring matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Analytics;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ManagerTests : TestWorld
{
    /// <summary>
    /// These expression-bodied properties read instance on each use, so after Restart they give the
    /// current manager, not one held from before.
    /// </summary>
    static OthersManager O => OthersManager.instance;
    static CarsManager C => CarsManager.instance;
    static LevelsManager L => LevelsManager.instance;
    /// <summary>
    /// Any log line containing the text counts, wherever it falls and in any order.
    /// </summary>
    static bool Logged(string s) => EngineHost.Logs.Any(l => l.Contains(s));

    // IncCoins saves and refreshes Money, CarParam, IncreaseTextValue; PrintInfo.
    [Fact]
    public void CoinsSavedAndShown()
    {
        StartGame(); Open("SelectCar");
        // The first CarParam's up button must start non-interactable with zero coins and turn
        // interactable once 100 coins arrive.
        var up = Object.FindObjectsOfType<CarParam>()[0].buttonUp;
        // The Text with IncreaseTextValue still reads "0" right after IncCoins and reaches "100"
        // within 1.1 s, so it counts up over frames, not at once.
        var t = new GameObject("coins").AddComponent<Text>(); t.gameObject.AddComponent<IncreaseTextValue>();
        Assert.False(up.interactable);
        O.IncCoins(100);
        Assert.Equal(("100", true, "0"), (Find<Money>().txt.text, up.interactable, t.text));
        EngineHost.Run(1.1f); Assert.Equal("100", t.text);
        O.PrintInfo(); Assert.True(Logged("coins = 100"));
        Restart(); Assert.Equal(100, O.info.coins);
    }

    // Rule: save files that are not JSON give the defaults.
    [Fact]
    public void NotJsonSavesGiveDefaults()
    {
        StartGame(); O.IncCoins(600); O.SetMusicOffOn(false); C.BuyCar("car2"); L.OpenLevel("level2");
        // A lone "?" is not JSON, so all three save files fail to parse on the next start.
        foreach (var f in new[] { "OtherInfo.gd", "CarsProgress.gd", "LevelsProgress.gd" }) File.WriteAllText(Application.persistentDataPath + "/" + f, "?");
        Restart();
        // Defaults expected: 0 coins, music on, car2 and level2 closed, even though all four were
        // changed before the files were overwritten.
        Assert.Equal((0, true, false, false), (O.info.coins, O.info.isMusic, C.GetCarInfo("car2").isOpen, L.GetLevelInfo("level2").isOpen));
    }

    // music and engine play from the start; sound/music switches mute their sources and are kept; music stops, plays.
    [Fact]
    public void SoundAndMusicSwitches()
    {
        StartGame(); Open("MainMenu");
        var music = O.GetComponent<AudioSource>(); var car = Find<Car>().GetComponent<AudioSource>();
        // The sound switch mutes the car's source but not the music's, and the music has its own
        // switch.
        O.SetSoundsOffOn(false); Assert.Equal((true, false), (car.mute, music.mute));
        O.SetMusicOffOn(false); Assert.True(music.mute);
        Assert.True(music.isPlaying && car.isPlaying);
        O.StopBackgroundMusic(); Assert.False(music.isPlaying);
        O.PlayBackgroundMusic(); Assert.True(music.isPlaying);
        // Both switches survive Restart: music still muted, sound flag still false.
        Restart(); Assert.Equal((true, false), (O.GetComponent<AudioSource>().mute, O.info.isSound));
    }

    // OpenLevel charges; best score, stars saved; ResetData keeps level1 open.
    [Fact]
    public void LevelProgressSaved()
    {
        // 100 coins in, then 0 after OpenLevel at 573, so opening level2 costs exactly 100 here.
        StartGame(); O.IncCoins(100);
        L.OpenLevel("level2"); L.SetBestScore(L.GetLevelInfo("level2"), 42); L.SetRateStarsForLevel(L.GetLevelInfo("level2"), 3);
        Restart(); var l2 = L.GetLevelInfo("level2");
        Assert.Equal((0, true, 42, 3), (O.info.coins, l2.isOpen, l2.bestScore, l2.rateStars));
        L.ResetData(); Restart();
        Assert.False(L.GetLevelInfo("level2").isOpen); Assert.True(L.GetLevelInfo("level1").isOpen);
    }

    // BuyCar, UpgradeParam, DebugChangeParam saved and read; ResetData forgets.
    [Fact]
    public void CarProgressSaved()
    {
        // 600 coins are used up exactly by BuyCar plus one SpeedCar upgrade, as 585 asserts.
        StartGame(); O.IncCoins(600);
        C.BuyCar("car2"); C.UpgradeParam(C.GetCarInfo("car2"), ParamCarType.SpeedCar);
        C.DebugChangeParam(C.GetCarInfo("car2"), ParamCarType.EjectPower, 10);
        Assert.Equal(0, O.info.coins);
        Restart(); C.selectedCarId = "car2";
        Assert.True(C.GetCarInfo("car2").isOpen);
        // One upgrade step gives 2400 against the 2000 seen after ResetData at 591, a gain of 400.
        Assert.Equal(2400, C.GetCurrentCarParamValue(ParamCarType.SpeedCar));
        Assert.Equal(90, C.GetCarParamValue("car2", ParamCarType.EjectPower));
        C.ResetData(); Restart();
        Assert.False(C.GetCarInfo("car2").isOpen); Assert.Equal(2000, C.GetCarParamValue("car2", ParamCarType.SpeedCar));
    }

    // TextLocalization and GetLocalizeText read the table via CSVReader.
    [Fact]
    public void TextsFromTable()
    {
        StartGame();
        var g = new GameObject("t"); var tl = g.AddComponent<TextLocalization>();
        tl.txt = g.AddComponent<Text>(); tl.keyStr = "paymentDeclined"; EngineHost.Frame();
        Assert.Equal("Payment declined", tl.txt.text);
        Assert.Equal("noSuchKey", LocalizationManager.instance.GetLocalizeText("noSuchKey"));
        // A quoted field keeps its comma, and a doubled quote stays doubled in a single-line
        // split.
        Assert.Equal(new[] { "a", "", "b,c", "d\"\"e" }, CSVReader.SplitCsvLine("a,,\"b,c\",\"d\"\"e\""));
        var grid = CSVReader.SplitCsvGrid("K,A\nx,\"q\"\"r\"\ny");
        // The grid is indexed [column, row], doubled quotes become one quote, and a cell past a
        // short row is null.
        Assert.Equal(("A", "q\"r", null), (grid[1, 0], grid[1, 1], grid[1, 2]));
        grid = CSVReader.SplitCsvGrid("K,A\r\nx,B\ry,C");
        // Both "\r\n" and a lone "\r" end a row, and GetLength(0) is the column count, 2.
        Assert.Equal((2, "x", "y", "C"), (grid.GetLength(0), grid[0, 1], grid[0, 2], grid[1, 2]));
    }

    // Rule: the system language picks its column, else English.
    [Theory]
    [InlineData("ru_RU.UTF-8", "Гараж")]
    [InlineData("zh_TW.UTF-8", "車庫")]
    [InlineData("sv_SE.UTF-8", "Garage")]
    public void LanguageFromSystem(string lang, string title)
    {
        // The variable is set for the whole process before StartGame and is not set back here;
        // "sv_SE" has no column of its own and falls back to English.
        Environment.SetEnvironmentVariable("LANG", lang);
        StartGame(); Open("SelectCar");
        Assert.Equal(title, Find<SelectCar>().textTitle.text);
    }

    // the session is started, so custom and plain events are recorded.
    [Fact]
    public void AnalyticsEventsRecorded()
    {
        StartGame();
        AnalyticsManager.instance.CustomEvent("PlayLevel", new Dictionary<string, string> { { "Car", "car1" } });
        AnalyticsManager.instance.Event("Shop_ClickRewardedVideo");
        // Events are recorded in call order, with the custom event's parameters logged as
        // Key=Value.
        Assert.Equal(new[] { "PlayLevel", "Shop_ClickRewardedVideo" }, MonoSingleton<Flurry>.Instance.events);
        Assert.True(Logged("EventRecordStatus = Recorded") && Logged("Flurry event: PlayLevel Car=car1"));
    }

    // banner, interstitial (shown, reloaded), rewarded video paying the Shop.
    [Fact]
    public void AdsShownAndVideoPays()
    {
        StartGame(); Open("Shop"); var a = AdmobManager.instance;
        // Three ShowInterstitial calls yield only two "Interstitial shown" lines in the expected
        // list.
        a.ShowBanner(); a.HideBanner(); a.ShowInterstitial(); a.ShowInterstitial(); a.ShowInterstitial();
        Assert.Equal(new[] { "Banner shown", "Banner hidden", "Interstitial shown", "Interstitial shown" },
            EngineHost.Logs.Where(l => l.StartsWith("Banner") || l.StartsWith("Interstitial")));
        // The rewarded video's price text and its payout are both 100, and a video is loaded again
        // after one is shown.
        Assert.Equal("100", Find<TextPriceVideoReward>().GetComponent<Text>().text);
        a.ShowVideoRewarded(); Assert.Equal(100, O.info.coins); Assert.True(a.IsLoadVideoRewarded());
    }

    // BuyProductID finds registered products; declines are reported.
    [Fact]
    public void PurchaseDeclinedAndReported()
    {
        StartGame(); var iap = IAPManager.instance;
        // The unregistered id "none" gives the "Not purchasing product" log, and the no-ads
        // purchase is declined, so the flag stays false after Restart.
        iap.BuyProductID(IAPManager.pNoAds); iap.BuyProductID(IAPManager.pDiamonds500); iap.BuyProductID("none");
        Assert.True(Logged("Purchasing product asychronously: '500diamonds'"));
        Assert.True(Logged("OnPurchaseFailed: FAIL. Product: 'gp_no_ads', PurchaseFailureReason: PaymentDeclined"));
        Assert.True(Logged("BuyProductID: FAIL. Not purchasing product"));
        Restart(); Assert.False(IAPManager.instance.isPurchaseNoAds);
    }

    // Rules: no-ads and the doubler kept on the next start; then no banner/interstitial.
    [Fact]
    public void PurchasesKeptOnNextStart()
    {
        StartGame(); Open("Shop");
        // The purchase arguments are built by hand with only the product id set, and the doubler
        // is bought by invoking the Shop button's onPurchaseComplete with a null product.
        IAPManager.instance.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = new Product { definition = new ProductDefinition { id = IAPManager.pNoAds } } });
        Find<Shop>().btnX2Gold.GetComponent<IAPButton>().onPurchaseComplete.Invoke(null);
        Restart(); Open("Shop");
        Assert.True(IAPManager.instance.isPurchaseNoAds); Assert.True(O.info.isDoubleCoins); Assert.False(Find<Shop>().btnX2Gold.interactable);
        AdmobManager.instance.ShowBanner(); AdmobManager.instance.ShowInterstitial();
        Assert.False(Logged("Banner shown") || Logged("Interstitial shown"));
    }

    // a single load replaces the scene, keeps managers; LoadScenes adds one.
    [Fact]
    public void ScenesLoaded()
    {
        StartGame(); Open("SelectLevel");
        L.selectedLevelId = "level1"; C.selectedCarId = "car1";
        // The two scenes load only during frames, so the 0.1 s run is needed before the checks.
        LoadingScreenManager.LoadScenes("Level1", "MenuInGame", Color.gray); EngineHost.Run(0.1f);
        Assert.True(!Find<SelectLevel>() && Find<MenuInGame>() && Find<MetersScoreManager>());
        LoadingScreenManager.LoadScene("Shop", Color.gray); EngineHost.Run(0.1f);
        // O, L and C are tested through Unity's Object bool conversion, so each must still be
        // alive after the single-scene load.
        Assert.True(!Find<MenuInGame>() && Find<Shop>() && O && L && C);
    }

    // an instance made and kept, none once destroyed, one found.
    [Fact]
    public void MonoSingletonMadeGoneFound()
    {
        // With no instance present, Instance makes a GameObject named after the type.
        var made = MonoSingleton<Flurry>.Instance;
        Assert.Equal("Flurry", made.name);
        // The instance survives loading another scene.
        SceneManager.LoadScene("Empty"); EngineHost.Frame();
        Assert.Same(made, MonoSingleton<Flurry>.Instance); Assert.True(made);
        // s_IsDestroyed is a private static flag. After destruction Instance is null until the
        // flag is cleared, and the finally block clears it so later tests in the same process can
        // get an instance.
        var f = typeof(MonoSingleton<Flurry>).GetField("s_IsDestroyed", BindingFlags.NonPublic | BindingFlags.Static);
        try
        {
            Object.DestroyImmediate(made.gameObject);
            Assert.Null(MonoSingleton<Flurry>.Instance);
            f.SetValue(null, false);
            var found = new GameObject("F").AddComponent<Flurry>();
            Assert.Same(found, MonoSingleton<Flurry>.Instance);
        }
        finally { f.SetValue(null, false); }
    }
}
