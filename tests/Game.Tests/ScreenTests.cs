/*
 * Checks the menu screens outside a level: level list, garage and upgrades, shop, multiplayer
 * roster and gift timer. Each test opens a scene with Open and calls the click handlers directly.
 * It then reads cell texts, colours and active flags, and keyboard input goes through EngineHost.
 * Coin balances set with IncCoins decide which prices can be paid. A Restart followed by reopening
 * a scene proves that a choice was saved, not just shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ScreenTests : TestWorld
{
    static OthersManager O => OthersManager.instance;
    static string Car => CarsManager.instance.selectedCarId;
    static bool On(Component c) => c.gameObject.activeSelf;
    static bool On(GameObject g) => g.activeSelf;
    static string Money => Find<Money>().txt.text;
    /// <summary>
    /// Reads only direct children of p, in order, and skips children without a T, so list indexes
    /// match cell order.
    /// </summary>
    static List<T> In<T>(Transform p) where T : Component => p.Cast<Transform>().Select(t => t.GetComponent<T>()).Where(c => c).ToList();
    /// <summary>
    /// Cells come in level order: index 0 is level1, 1 is Long Jump, 2 is Columns, 4 is Pyramid.
    /// </summary>
    static List<LevelCell> Cells() => In<LevelCell>(Find<SelectLevel>().scroll.content);
    static List<CarCell> CarCells() => In<CarCell>(Find<ScrollCars>().scroll.content);
    /// <summary>
    /// The SpeedCar parameter row in the garage, used for upgrade prices and values.
    /// </summary>
    static CarParam Speed() => Object.FindObjectsOfType<CarParam>().First(p => p.type == ParamCarType.SpeedCar);
    /// <summary>
    /// Press and release each get a frame, so scripts see the key go down and come up.
    /// </summary>
    static void Key(KeyCode k) { EngineHost.PressKey(k); EngineHost.Frame(); EngineHost.ReleaseKey(k); EngineHost.Frame(); }
    /// <summary>
    /// The 0.1 s run lets any scene load started by the click finish before the test checks for it.
    /// </summary>
    static void Click(Action a) { a(); EngineHost.Run(0.1f); }

    // a cell per level (name, price, best, state); the scroll saved and restored.
    [Fact]
    public void LevelListBuilt()
    {
        // Shrinks the level list's viewport on each scene load, so the content is wider than the
        // view and the scroll position can be set and kept.
        UnityAction<Scene, LoadSceneMode> narrow = (s, m) => { var l = Find<SelectLevel>(); if (l) l.scroll.viewport.sizeDelta = new Vector2(400, 400); };
        StartGame(); SceneManager.sceneLoaded += narrow;
        // 100 coins exactly match Long Jump's price; 77 becomes level1's best score.
        O.IncCoins(100); LevelsManager.instance.SetBestScore(LevelsManager.instance.levels[0], 77);
        Open("SelectLevel"); var c = Cells();
        Assert.Equal(new[] { "Windows", "Long Jump", "Columns", "Holes and Arrows", "Pyramid" }, c.Select(x => x.textName.text));
        Assert.Equal(("77", "100000"), (c[0].textBestScore.text, c[2].textPrice1.text));
        // level1 is open, Long Jump is affordable, Columns at 100000 is locked and Pyramid is
        // coming soon.
        Assert.True(On(c[0].imageIcon) && On(c[1].imageBkgOpened) && On(c[2].imageBkgLocked) && On(c[4].textComingSoon));
        var sl = Find<SelectLevel>(); sl.scroll.horizontalNormalizedPosition = 0.5f;
        // TimerButton only exists in the main menu, so finding it proves the scene changed.
        Click(sl.MainMenu); Assert.NotNull(Find<TimerButton>());
        Restart(); SceneManager.sceneLoaded += narrow; Open("SelectLevel");
        // The 0.5 scroll position set before leaving survives a restart.
        Assert.Equal(0.5f, Find<SelectLevel>().scroll.horizontalNormalizedPosition, 3);
    }

    // an open level's click selects it and opens SelectCar.
    [Fact]
    public void OpenLevelClickGoesToCars()
    {
        StartGame(); Open("SelectLevel");
        Click(Cells()[0].OnClickCell);
        Assert.Equal("level1", LevelsManager.instance.selectedLevelId);
        var sc = Find<SelectCar>(); Assert.Equal(("Select car", true), (sc.textTitle.text, On(sc.buttonPlay)));
    }

    // Rule: coins equal to the price are enough (level, upgrade, car).
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void PriceAgainstCoins(int shortBy)
    {
        bool ok = shortBy == 0;
        // 100 coins pay exactly for Long Jump and for the first 100 upgrade; 99 pays for neither.
        StartGame(); O.IncCoins(100 - shortBy); Open("SelectLevel");
        var sl = Find<SelectLevel>(); var c = Cells()[1];
        // With enough coins the cell shows as opened, otherwise as locked.
        Assert.Equal((ok, !ok), (On(c.imageBkgOpened), On(c.imageBkgLocked)));
        Click(c.OnClickCell);
        Assert.Equal((ok, !ok), (On(sl.panelBuyNewLevel), On(sl.panelNotCoins)));
        if (ok) Assert.Equal("Do you want to buy Long Jump?", sl.panelBuyNewLevel.textDescription.text);
        Open("SelectCar");
        // An affordable upgrade shows a white price; otherwise it is red and the button is off.
        Assert.Equal(ok, Speed().buttonUp.interactable); Assert.Equal(ok ? Color.white : O.colorRed, Speed().textPrice.textValue.color);
        // Adding 400 gives 500 or 499 against car2's price of 500.
        O.IncCoins(400); Key(KeyCode.D);
        Assert.Equal(ok, Find<SelectCar>().buttonBuyCar.enabled);
        Assert.Equal(ok ? O.colorGreen : O.colorRed, Find<SelectCar>().buttonBuyCar.image.color);
    }

    // buy dialog Cancel and OK; not-coins dialog Close and Shop.
    [Fact]
    public void LevelDialogs()
    {
        StartGame(); O.IncCoins(400); Open("SelectLevel");
        var sl = Find<SelectLevel>(); var c = Cells();
        // Cancel closes the dialog and buys nothing, so the cell still has no icon.
        Click(c[1].OnClickCell); sl.panelBuyNewLevel.ClickCancel();
        Assert.False(On(sl.panelBuyNewLevel) || On(c[1].imageIcon));
        Click(c[1].OnClickCell); sl.panelBuyNewLevel.ClickOk();
        // OK charges Long Jump's 100, leaving 300, and the cell gets its icon.
        Assert.Equal((false, true, "300"), (On(sl.panelBuyNewLevel), On(c[1].imageIcon), Money));
        // Columns costs more than 300, so the not-enough-coins dialog opens instead.
        Click(c[2].OnClickCell); sl.panelNotCoins.ClickClose(); Assert.False(On(sl.panelNotCoins));
        Click(c[2].OnClickCell); Click(sl.panelNotCoins.ClickGoToShop); Assert.NotNull(Find<Shop>());
    }

    // debug gold and reset; the debug panel only when isDebug.
    [Fact]
    public void DebugButtons()
    {
        StartGame(); Open("SelectLevel"); var sl = Find<SelectLevel>();
        Assert.True(On(sl.transform.Find("Debug")));
        sl.ClickDebugGold(1000); LevelsManager.instance.OpenLevel("level2");
        // level2 is now open (icon on cell 1) while Columns stays locked.
        Assert.Equal("900", Money); Assert.True(On(Cells()[2].imageBkgLocked) && On(Cells()[1].imageIcon));
        sl.ClickDebugReset();
        // Reset brings coins back to 0 and relocks level2; level1 stays open.
        Assert.Equal("0", Money); Assert.True(On(Cells()[1].imageBkgLocked) && On(Cells()[0].imageIcon));
        // With isDebug off, the reopened list has no Debug panel.
        O.isDebug = false; Open("SelectLevel");
        Assert.False(On(Find<SelectLevel>().transform.Find("Debug")));
    }

    // garage cells; D, A, drag select; the choice comes back; Back.
    [Fact]
    public void GarageChoosesCar()
    {
        StartGame(); Open("SelectCar"); var sc = Find<SelectCar>(); var s = Find<ScrollCars>();
        // Opened from the menu, SelectCar acts as the garage, with that title and no Play button.
        Assert.Equal(("Garage", false), (sc.textTitle.text, On(sc.buttonPlay)));
        Assert.Equal(new[] { "car1", "car2" }, CarCells().Select(c => c.textName.text));
        Assert.Equal((false, true), (On(CarCells()[0].imageLocked), On(CarCells()[1].imageLocked)));
        // car2 is locked, so selecting it shows the buy panel instead of the parameters.
        Key(KeyCode.D); Assert.Equal("car2", Car); Assert.True(On(sc.imageBkgBuy));
        Key(KeyCode.A); Assert.Equal("car1", Car); Assert.True(On(sc.imageBkgParams));
        // A 60-unit drag to the left is enough to move to the next car.
        s.BeginDrag(null); s.scroll.content.anchoredPosition += new Vector2(-60, 0); s.EndDrag(null); EngineHost.Run(0.3f);
        // After 0.3 s the content settles at x -400, the second cell's position.
        Assert.Equal("car2", Car); Assert.Equal(-400f, s.scroll.content.anchoredPosition.x, 2);
        // The car chosen by the drag is saved.
        Restart(); Open("SelectCar"); Assert.Equal("car2", Car);
        Click(Find<SelectCar>().ClickBack); Assert.NotNull(Find<TimerButton>());
    }

    // Rule: coming soon over open (level cell, car cell, SelectCar).
    [Fact]
    public void ComingSoonOverOpen()
    {
        // Pyramid and car2 are set both open and coming soon, to see which state wins.
        StartGame(); LevelsManager.instance.levels[4].isOpen = true;
        var car2 = CarsManager.instance.cars[1]; car2.isOpen = car2.isComingSoon = true;
        Open("SelectLevel"); var c = Cells()[4];
        // Coming soon wins: the text shows, there is no icon and the cell cannot be clicked.
        Assert.Equal((true, false, false), (On(c.textComingSoon), On(c.imageIcon), c.GetComponent<Button>().interactable));
        Open("SelectCar"); Key(KeyCode.D); var cc = CarCells()[1]; var sc = Find<SelectCar>();
        // The car cell shows a question mark and hides its car model, the container's first child.
        Assert.Equal((true, false), (On(cc.imageQuestion), On(cc.containerForCar.transform.GetChild(0))));
        Assert.Equal((true, false), (On(sc.imageBkgComingSoon), On(sc.imageBkgParams)));
    }

    // ClickBuyCar charges, unlocks, shows and upgrades the bought car's params, is saved; ClickReset forgets.
    [Fact]
    public void BuyCar()
    {
        // 600 coins against car2's price of 500.
        StartGame(); O.IncCoins(600); Open("SelectCar"); Key(KeyCode.D); var sc = Find<SelectCar>();
        Assert.Equal("500", sc.priceBuyCar.text); Assert.Equal(21f, sc.priceBuyCar.rectTransform.sizeDelta.x);
        sc.ClickBuyCar(); EngineHost.Frame();
        // 100 coins are left and car2's speed reads 2000.
        Assert.Equal((100, true, "2000"), (O.info.coins, On(sc.imageBkgParams), Speed().textValue.text));
        Speed().ClickUp();
        // The 100 upgrade leaves 0 and raises car2 to 2400, while car1's saved value stays 1500,
        // so upgrades apply to the selected car only.
        Assert.Equal((0, "2400", 1500), (O.info.coins, Speed().textValue.text, CarsManager.instance.GetCarParamValue("car1", ParamCarType.SpeedCar)));
        // The unlocked cell now holds one child.
        var cc = CarCells()[1]; Assert.Equal((false, 1), (On(cc.imageLocked), cc.containerForCar.transform.childCount));
        Restart(); Assert.True(CarsManager.instance.cars[1].isOpen);
        // After ClickReset and a restart, the bought car is locked again.
        Open("SelectCar"); Find<SelectCar>().ClickReset(); Restart(); Assert.False(CarsManager.instance.cars[1].isOpen);
    }

    // ClickUp charges, shows value, price, segment; debug +/-; kept.
    [Fact]
    public void UpgradeCarParam()
    {
        StartGame(); O.IncCoins(1000); Open("SelectCar"); var p = Speed();
        Assert.Equal(("1500", "100"), (p.textValue.text, p.textPrice.textValue.text));
        p.ClickUp();
        // The first upgrade costs 100, adds 300 to the value and raises the next price to 250.
        Assert.Equal((900, "1800", "250"), (O.info.coins, p.textValue.text, p.textPrice.textValue.text));
        // One filled segment per upgrade bought; the rest keep the passive colour.
        Assert.Equal((O.colorGreen, p.passiveColorSegment), (p.imagesSegment[0].color, p.imagesSegment[1].color));
        p.ClickDebugPlus(); Assert.Equal("2100", p.textValue.text);
        // Three minus steps of 300 from 2100 would give 1200, but the value stops at the base of
        // 1500.
        p.ClickDebugMinus(); p.ClickDebugMinus(); p.ClickDebugMinus(); Assert.Equal("1500", p.textValue.text);
        // The upgrade bought after the debug steps is saved: 1800 after restart.
        p.ClickUp(); Restart(); Open("SelectCar"); Assert.Equal("1800", Speed().textValue.text);
    }

    // Rule: MAX at the last upgrade.
    [Fact]
    public void LastUpgradeShowsMax()
    {
        StartGame(); O.IncCoins(1850); Open("SelectCar"); var p = Speed();
        // 1850 coins pay for all four upgrades exactly.
        for (int i = 0; i < 4; i++) p.ClickUp();
        // 1500 + 4 * 300 = 2700; the price text becomes MAX.
        Assert.Equal((0, "2700", "MAX"), (O.info.coins, p.textValue.text, p.textPrice.textValue.text));
        Assert.False(p.buttonUp.interactable || On(p.textPrice.imageLeftIcon) || On(p.textPrice.imageRightIcon));
        Assert.All(p.imagesSegment, s => Assert.Equal(O.colorGreen, s.color));
    }

    // rewarded video; packs declined, then completed; doubler; Back.
    [Fact]
    public void ShopPaysAndDeclines()
    {
        StartGame(); Open("Shop"); var sh = Find<Shop>(); var pack = sh.transform.Find("pack1").GetComponent<IAPButton>();
        sh.ClickRewardedVideo();
        // The video pays 100 and swaps in the passive button until it is ready again.
        Assert.Equal((100, true), (O.info.coins, On(sh.buttonRewardedPassive)));
        EngineHost.Run(1.1f); Assert.True(On(sh.buttonRewardedActive));
        // A normal click on the pack fails here: a failure popup with the declined message, and no
        // coins.
        pack.GetComponent<Button>().onClick.Invoke();
        Assert.Equal((true, "Payment declined", 100), (On(sh.popupFailedPurchase), sh.textFailedPurchase.text, O.info.coins));
        // Calling the purchase-complete handler directly pays the pack's 5000, on top of the
        // earlier 100.
        pack.onPurchaseComplete.Invoke(null); Assert.Equal("5100", Money);
        sh.btnX2Gold.GetComponent<IAPButton>().onPurchaseComplete.Invoke(null);
        // Once bought, the doubler button is disabled and shows a tick instead of its price.
        Assert.False(sh.btnX2Gold.interactable); Assert.True(On(sh.imageX2GoldIconOk) && !On(sh.textX2GoldPrice));
        Click(sh.ClickBack); Assert.NotNull(Find<TimerButton>());
    }

    // two players, add, start saves, the roster comes back, reset.
    [Fact]
    public void MultiplayerRoster()
    {
        StartGame(); Open("Multiplayer"); var a = Find<AddPlayerForMultiplayer>();
        // Names are read from each panel's placeholder text, where saved names also appear.
        Func<IEnumerable<string>> names = () => In<PanelNewPlayer>(a.contentScroll).Select(p => p.placeholderText.text);
        Assert.Equal(new[] { "Player1", "Player2" }, names());
        // The name typed into the first panel replaces Player1.
        a.ClickAddNewPlayer(); In<PanelNewPlayer>(a.contentScroll)[0].nameInputField.text = "Ann";
        Click(a.ClickStart); Assert.NotNull(Find<SelectLevel>());
        // Start saves the roster, typed name included, before opening SelectLevel.
        Assert.Equal(new[] { "Ann", "Player2", "Player3" }, PlayersManager.instance.players.Select(p => p.name));
        Restart(); Open("Multiplayer"); a = Find<AddPlayerForMultiplayer>();
        Assert.Equal(new[] { "Ann", "Player2", "Player3" }, names());
        // Reset goes back to the two default players.
        a.ClickReset(); Assert.Equal(new[] { "Player1", "Player2" }, names());
    }

    // Rule: delete shown from the third player; deleting renumbers.
    [Fact]
    public void RosterLosesOne()
    {
        StartGame(); Open("Multiplayer"); var a = Find<AddPlayerForMultiplayer>();
        a.ClickAddNewPlayer(); a.ClickAddNewPlayer(); var p = In<PanelNewPlayer>(a.contentScroll);
        // The first two players cannot be deleted; the delete button appears from the third on.
        Assert.Equal(new[] { false, false, true, true }, p.Select(x => x.deleteButton.gameObject.activeSelf));
        // Unity destroys the panel at the end of the frame, so the list is read again after one
        // frame.
        p[2].deleteButton.onClick.Invoke(); EngineHost.Frame(); p = In<PanelNewPlayer>(a.contentScroll);
        // Deleting Player3 leaves Player4 with its name, but the numbers close the gap.
        Assert.Equal(new[] { "Player1", "Player2", "Player4" }, p.Select(x => x.placeholderText.text));
        Assert.Equal(new[] { "1.", "2.", "3." }, p.Select(x => x.numberText.text));
    }

    // gift text, then GetGift starts the countdown, kept.
    [Fact]
    public void GiftTimer()
    {
        StartGame(); Open("MainMenu"); var t = Find<TimerButton>();
        Assert.Equal(("Get reward", true), (t.timerText.text, t.GetComponent<Button>().enabled));
        t.GetGift(); EngineHost.Run(1.1f);
        // One hour minus about a second, and the pattern allows for how the second falls; the
        // button stays off while counting.
        Assert.Matches("^(01:00:00|00:59:5.)$", t.timerText.text); Assert.False(t.GetComponent<Button>().enabled);
        // After a restart the countdown is still running, so the text does not go back to Get
        // reward.
        Restart(); Open("MainMenu"); Assert.StartsWith("0", Find<TimerButton>().timerText.text);
    }

    // Rule: the countdown's h:m:s; a past moment gives the gift.
    [Theory]
    [InlineData(3724.5, "01:02:05")]
    [InlineData(-5.0, "Get reward")]
    public void GiftCountdown(double ahead, string text)
    {
        // TimeGift holds the UTC ticks of when the gift becomes due.
        StartGame(); PlayerPrefs.SetString("TimeGift", "" + DateTime.UtcNow.AddSeconds(ahead).Ticks);
        // 3724.5 s is 1 h 2 min 4.5 s; the part of a second left shows as a full one, giving
        // 01:02:05, and a moment already past shows Get reward.
        Open("MainMenu"); Assert.Equal(text, Find<TimerButton>().timerText.text);
    }
}
