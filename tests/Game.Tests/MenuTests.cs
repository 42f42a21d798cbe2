/*
 * Drives the menu scene through scripted steps and checks what the player sees and what is saved.
 * It covers the first-start welcome and its reload, opening pages and stepping back with escape,
 * shop purchases with coins, dollars and store payments, the timed gift, the help and credits
 * texts, chapter selection, starting a game, graphics presets and the favor list. Most tests call
 * OpenMenu first, so the main menu is the active page. Tests that check persistence call
 * NewProcess, start the menu again and expect the values saved before the restart.
 */
using System;
using System.Globalization;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The menu scene: start, currency and pages, shop, gift, help, credits, new game, graphics settings.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// The tests write and parse Global.dateLastAd with this pattern, always under the invariant
    /// culture, so the text does not depend on the device's separators.
    /// </summary>
    const string DateFormat = "MM-dd-yyyy HH:mm:ss";

    /// <summary>
    /// This is a property rather than a cached field, so each use reads the current
    /// MainMenu.instance after a reload or restart.
    /// </summary>
    static MainMenu Menu => MainMenu.instance;

    /// <summary>
    /// Brings the menu to its main page by starting the scene and then closing the welcome page
    /// that each start shows.
    /// </summary>
    static void OpenMenu()
    {
        StartMenu();
        Do("call Welcome Back");
    }

    /// <summary>
    /// Maps a theory's page name to the panel that page shows. Any other name, which here is only
    /// Settings_Graphics, gets the graphics settings panel.
    /// </summary>
    static GameObject Panel(string page)
    {
        switch (page)
        {
            case "Shop": return Menu.shop;
            case "Help": return Menu.help;
            case "Gift": return Menu.gift;
            default: return Menu.graphicSettings;
        }
    }

    /// <summary>
    /// A page counts as closed only when both the panel and its parent container are inactive.
    /// </summary>
    static void AssertClosed(GameObject panel)
    {
        Assert.False(panel.activeSelf);
        Assert.False(panel.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void StartSignsInANewUserAndARestartLoadsIt()
    {
        // A first start creates the user and grants 2500 coins and 25 dollars, shown under the
        // first-visit greeting.
        StartMenu();
        Welcome w = Find<Welcome>("Welcome");
        Assert.Equal(Consts.ActivePage.Welcome, Global.numActivePage);
        Assert.Equal(("Welcome to", "You have received", "2500", "25"), (w.txt_main.text, w.txt_youhave.text, w.txt_monet.text, w.txt_dollars.text));
        // Spending 500 and saving lets the restart show that the same user id is loaded: the
        // greeting switches to the returning text and the coins read 2000.
        string id = Global.u_id;
        Global.money -= 500;
        Global.SaveUserData();

        NewProcess();
        StartMenu();
        w = Find<Welcome>("Welcome");
        Assert.Equal(id, Global.u_id);
        Assert.Equal(("You have", "2000", "25"), (w.txt_youhave.text, w.txt_monet.text, w.txt_dollars.text));
    }

    [Fact]
    public void RussianSystemLanguageLoadsRuTexts()
    {
        // The start picks its texts from the system language, so the welcome line must be the
        // Russian one.
        Application.systemLanguage = SystemLanguage.Russian;
        StartMenu();
        Assert.Equal("Добро пожаловать в", Find<Welcome>("Welcome").txt_main.text);
    }

    [Theory]
    [InlineData("Shop")]
    [InlineData("Help")]
    [InlineData("Gift")]
    [InlineData("Settings_Graphics")]
    public void MenuShowsCurrencyOpensEachPageAndEscapeReturns(string page)
    {
        OpenMenu();
        Assert.Equal(("2500", "25"), (Menu.txt_money.text, Menu.txt_dollar.text));
        Do("call MainMenu OpenPage " + page, "wait 1");
        Assert.True(Panel(page).activeInHierarchy);
        // The active-page enum value has the same name as the page string passed in, so Enum.Parse
        // gives the expected value.
        Assert.Equal(Enum.Parse<Consts.ActivePage>(page), Global.numActivePage);

        // The short wait lets the page finish closing before the checks. From any of these pages,
        // escape returns to MainMenu.
        Do("key escape", "wait 0.3");
        AssertClosed(Panel(page));
        Assert.Equal(Consts.ActivePage.MainMenu, Global.numActivePage);
    }

    [Fact]
    public void EscapeStepsBackOnePageAtATime()
    {
        OpenMenu();
        // This goes three levels deep: the chapter choice, then chapter 1, then the effects window
        // of the parameters page.
        Do("call MainMenu OpenPage NewGame_OptionLevel", "call ChapterSelect Choose 1", "call SettingsGameParams OpenWindow 2");
        SettingsGameParams sgp = Find<SettingsGameParams>("SettingsGameParams");
        // The first escape closes only the inner window and stays on NewGame_SetParams with
        // setParams shown again. The second goes back to the chapter choice, and the third closes
        // the new-game page.
        Do("key escape", "wait 0.3");
        Assert.Equal(Consts.ActivePage.NewGame_SetParams, Global.numActivePage);
        Assert.True(sgp.setParams.activeSelf);
        Do("key escape", "wait 0.3");
        Assert.Equal(Consts.ActivePage.NewGame_OptionLevel, Global.numActivePage);
        Assert.False(sgp.gameObject.activeSelf);
        Assert.True(Menu.newGame.activeSelf);
        Do("key escape", "wait 0.3");
        AssertClosed(Menu.newGame);

        // The shop works the same way: escape from the bonus list returns to the category buttons,
        // and another escape closes the shop.
        Do("call MainMenu OpenPage Shop", "call Shop OpenWindow 1", "key escape", "wait 0.3");
        Shop shop = Find<Shop>("Shop");
        Assert.True(shop.buttons.activeSelf);
        Assert.False(shop.shopBonuses.activeSelf);
        Do("key escape", "wait 0.3");
        AssertClosed(Menu.shop);
    }

    [Fact]
    public void ShopSellsABonusForCoinsOrDollars()
    {
        OpenMenu();
        // ValueUp raises the quantity from 1 to 2, so the coin purchase costs 2 × 25 = 50 of the
        // 2500, leaving 2450. The row then shows 2 of the 5 allowed.
        Do("call MainMenu OpenPage Shop", "call Shop OpenWindow 1", "wait 1", "call Shop OpenWindowBuy 0", "call Shop ValueUp", "call Shop Buy_for_monets");
        Assert.Equal(2500 - 2 * 25, Global.money.GetValue());
        Assert.Equal(2, Global.GetValueInvEffects(1).GetValue());
        Assert.Equal("2450", Menu.txt_money.text);
        Assert.Equal("2/5", Find<Shop>("Shop").list_items[0].cnt.text);
        // One more bought for dollars costs 1: the dollars fall from 25 to 24 and the count
        // reaches 3.
        Do("call Shop OpenWindowBuy 0", "call Shop Buy_for_dollars");
        Assert.Equal((24, 3), (Global.dollar.GetValue(), Global.GetValueInvEffects(1).GetValue()));
        Do("call Shop OpenWindowBuy 0", "call Shop CloseWindowBuy");
        Shop shop = Find<Shop>("Shop");
        Assert.Equal(("Shop of Bonuses", true, true), (shop.txt_name.text, shop.txt_name.gameObject.activeInHierarchy, shop.btn_back.activeInHierarchy));

        // No explicit save is made here, so the purchases themselves must have saved all three
        // values.
        NewProcess();
        StartMenu();
        Assert.Equal((2450, 24, 3), (Global.money.GetValue(), Global.dollar.GetValue(), Global.GetValueInvEffects(1).GetValue()));
    }

    [Fact]
    public void ShopQuantityIsLimitedByFreeRoomAndByMoney()
    {
        OpenMenu();
        // With 3 of 5 already owned, three ValueUp calls stop at 2, the free room, for a cost of 2
        // × 25 = 50.
        Global.SetValueInvEffects(1, new SecureInt(3));
        Do("call MainMenu OpenPage Shop", "call Shop OpenWindow 1", "wait 1", "call Shop OpenWindowBuy 0", "call Shop ValueUp", "call Shop ValueUp", "call Shop ValueUp");
        Shop shop = Find<Shop>("Shop");
        Assert.Equal(("2", "50"), (shop.txt_valueCount.text, shop.txt_costMonet.text));

        // With a full inventory the quantity is 0 and the coin button is hidden.
        Global.SetValueInvEffects(1, new SecureInt(5));
        Do("call Shop OpenWindowBuy 0");
        Assert.Equal("0", shop.txt_valueCount.text);
        Assert.False(shop.btn_buyMonet.gameObject.activeSelf);

        // With room but only 40 coins, one item at 25 is affordable. Raising the quantity to 2
        // needs 50, so the button turns non-interactable and buying changes neither the money nor
        // the inventory.
        Global.SetValueInvEffects(1, new SecureInt(0));
        Global.money = new SecureInt(40);
        Do("call Shop OpenWindowBuy 0");
        Assert.True(shop.btn_buyMonet.interactable);
        Do("call Shop ValueUp");
        Assert.False(shop.btn_buyMonet.interactable);
        Do("call Shop Buy_for_monets");
        Assert.Equal((40, 0), (Global.money.GetValue(), Global.GetValueInvEffects(1).GetValue()));
    }

    [Theory]
    [InlineData(0, Consts.CountCurrencyDollar.small)]
    [InlineData(3, Consts.CountCurrencyDollar.veryBig)]
    public void ShopCurrencyStaysUnpaidUnlessTheStorePays(int row, Consts.CountCurrencyDollar pack)
    {
        OpenMenu();
        string buy = "call CurrencyScroll/Shop_Item_Currency(Clone)#" + row + "/btn_buy onClick";
        // Without PayNextPurchase, the tap must not add any dollars.
        Do("call MainMenu OpenPage Shop", "call Shop OpenWindow 2", "wait 0.5", buy);
        Assert.Equal(25, Global.dollar.GetValue());

        OpenMenu(); // loaded again, as the return from a level does
        Do("call MainMenu OpenPage Shop", "call Shop OpenWindow 2", "wait 0.5");
        // Only the next purchase is paid. The pack's enum value is added to the 25 dollars and
        // shown on the menu, and the repeated tap below adds nothing.
        StoreStandIn.PayNextPurchase();
        Do(buy);
        int paid = 25 + (int)pack;
        Assert.Equal(paid, Global.dollar.GetValue());
        Assert.Equal("" + paid, Menu.txt_dollar.text);

        Do(buy);
        Assert.Equal(paid, Global.dollar.GetValue());

        NewProcess();
        StartMenu();
        Assert.Equal(paid, Global.dollar.GetValue());
    }

    [Fact]
    public void GiftGivesARewardThenA30MinuteWaitThatSurvivesARestart()
    {
        // Sets the current culture to one whose time separator is a dot, so a date written with
        // the current culture would not parse with DateFormat. The finally restores the culture
        // even when an assertion fails.
        CultureInfo culture = CultureInfo.CurrentCulture, dotTime = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        dotTime.DateTimeFormat.TimeSeparator = ".";
        CultureInfo.CurrentCulture = dotTime; // a device whose clock reads 21.34.07
        try { GiftRewardAndWait(); } finally { CultureInfo.CurrentCulture = culture; }
    }

    void GiftRewardAndWait()
    {
        OpenMenu();
        Do("call MainMenu OpenPage Gift", "wait 2");
        Gift gift = Find<Gift>("Gift");
        Assert.Equal("Bonus ready", gift.txt_main.text);
        // The reward can be coins, dollars or one inventory bonus, so any one of the three counts
        // as received.
        Do("call btn_AdMobVideo onClick", "wait 1");
        Assert.Equal("Bonus received", gift.txt_main.text);
        Assert.True(Global.money.GetValue() > 2500 || Global.dollar.GetValue() > 25 || Global.invEffects.Values.Sum(v => v.GetValue()) == 1);
        // The stored time is in UTC and in DateFormat, and it must lie within 10 seconds of now.
        DateTime last = DateTime.ParseExact(Global.dateLastAd.GetValue(), DateFormat, CultureInfo.InvariantCulture);
        Assert.InRange((DateTime.UtcNow - last).TotalSeconds, 0, 10);

        // After the reward, a countdown of about 30 minutes replaces the text, reading 00:30:00 or
        // 00:29:ss.
        Do("wait 6");
        Assert.Matches(@"^00:(29:\d\d|30:00)$", gift.txt_main.text);
        // A failed video load during the wait must neither replace the countdown nor enable the
        // button.
        gift.onRewardedVideoFailedToLoad();
        Do("wait 2");
        Assert.Matches(@"^00:(29:\d\d|30:00)$", gift.txt_main.text);
        Assert.False(gift.btn_AdMobVideo.interactable);

        // After a restart the countdown is rebuilt from the saved time.
        NewProcess();
        OpenMenu();
        Do("call MainMenu OpenPage Gift", "wait 2");
        Assert.Matches(@"^00:(29:\d\d|30:00)$", Find<Gift>("Gift").txt_main.text);
        Do("call Gift Back");
        AssertClosed(Menu.gift);
    }

    [Theory]
    [InlineData(Consts.timeBetweenRewardAds - 1, true, false)]
    [InlineData(Consts.timeBetweenRewardAds + 1, true, true)]
    [InlineData(Consts.timeBetweenRewardAds + 1, false, false)]
    public void GiftIsReadyOnlyAfterTheWaitAndOnline(int minutesAgo, bool online, bool ready)
    {
        OpenMenu();
        // The last ad time is set one minute on either side of Consts.timeBetweenRewardAds. The
        // gift is ready only when that wait has passed and the internet is reachable.
        Global.dateLastAd.SetValue(DateTime.UtcNow.AddMinutes(-minutesAgo).ToString(DateFormat, CultureInfo.InvariantCulture));
        if (!online)
            Application.internetReachability = NetworkReachability.NotReachable;
        Do("call MainMenu OpenPage Gift", "wait 2");
        Gift gift = Find<Gift>("Gift");
        Assert.Equal(ready, gift.btn_AdMobVideo.interactable);
        Assert.Equal(ready, gift.txt_main.text == "Bonus ready");
    }

    [Fact]
    public void HelpListsEveryEffectFromTheLanguageFile()
    {
        OpenMenu();
        Do("call MainMenu OpenPage Help", "wait 1");
        Help_Effects help = Find<Help_Effects>("Help_Effects");
        LangSystem ls = Global.langSystem;
        var groups = new[] { (help.negative, ls.effects_name_negative, ls.effects_negative), (help.positive, ls.effects_name_positive, ls.effects_positive),
            (help.balls, ls.effects_name_balls, ls.effects_balls), (help.monet, ls.effects_name_monet, ls.effects_monet),
            (help.shootBall, ls.effects_name_shootBall, ls.effects_shootBall), (help.weapon, ls.effects_name_weapon, ls.effects_weapon) };
        // Each group's children must match the name and description lists pair by pair and in
        // order, each as a bold name, a newline and the description.
        foreach (var (group, names, descriptions) in groups)
            Assert.Equal(names.Zip(descriptions, (name, description) => "<b>" + name + "</b>\n" + description),
                group.transform.Cast<Transform>().Select(record => record.GetComponent<Help_Effects_Record>().txt.text));
        Assert.Equal((ls.s_effects, ls.s_negative, ls.s_weapon), (help.txt_name.text, help.txt_negative.text, help.txt_weapon.text));
        Assert.True(help.scroll.gameObject.activeSelf);
        Do("call Help_Effects Back");
        AssertClosed(Menu.help);
    }

    [Fact]
    public void CreditsShowTheirLabelsAndClose()
    {
        OpenMenu();
        Do("call MainMenu OpenPage Credits");
        Credits credits = Find<Credits>("Credits");
        Assert.Equal(("Creator game:", "Music loop:"), (credits.txt_creatorGame.text, credits.txt_musicLoops.text));
        Do("call Credits Back");
        AssertClosed(Menu.credits);
    }

    [Fact]
    public void ChapterSelectSnapsToTheDraggedPanelAndALockedChapterCannotBeChosen()
    {
        OpenMenu();
        // With chapter 2 finished, chapters up to 3 are open, so the selector starts on panel 3.
        Global.lastFinishChapter = 2;
        Global.chapterScores = new() { new SecureInt(1000), new SecureInt(2000), new SecureInt(3000) };
        Do("call MainMenu OpenPage NewGame_OptionLevel");
        SnapScrolling snap = Find<SnapScrolling>("ChapterSelect");
        Assert.Equal(3, snap.activePanel.id); // the last unlocked one
        // Dragging right from x 300 to x 800 moves back one panel to chapter 2. After snapping,
        // the content sits at -panelOffset and shows chapterScores[1], which is 2000.
        Do("down ChapterSelect 300 900", "drag ChapterSelect 600 900", "up ChapterSelect 800 900", "wait 1");
        Assert.Equal(2, snap.activePanel.id);
        Assert.Equal(-snap.panelOffset, snap.content.localPosition.x);
        Assert.Equal("Score: 2000", snap.txt_score.text);

        // Chapter 4 is past the last open chapter, so choosing it leaves the parameters page
        // closed. Choosing chapter 2 opens it and records the choice.
        Do("call ChapterSelect Choose 4");
        Assert.False(snap.settingsGameParams.activeSelf);
        Do("call ChapterSelect Choose 2");
        Assert.True(snap.settingsGameParams.activeSelf);
        Assert.Equal(2, Global.temp_NumChapter);
    }

    [Fact]
    public void NewGamePlaysTheChosenChapterDifficultyAndEffects()
    {
        OpenMenu();
        // With chapter 1 finished, chapter 2 can be chosen. Two of effect 3 are owned, so the buy
        // button in the effects window can add it.
        Global.lastFinishChapter = 1;
        Global.SetValueInvEffects(3, new SecureInt(2));
        Do("call MainMenu OpenPage NewGame_OptionLevel", "call ChapterSelect Choose 2", "call SettingsGameParams ChooseDifficulty 2",
            "call SettingsGameParams OpenWindow 2", "wait 0.5", "call InventoryScroll/Shop_Item(Clone)/btn_buy onClick",
            "call SettingsGameParams SaveSetEffects", "call SettingsGameParams Play", "wait 2.5");
        // Play loads the level scene, so the menu instance is gone. The chosen chapter and
        // difficulty carry over, and effect 3 is the only one taken along.
        Assert.True(GM != null && MainMenu.instance == null);
        Assert.Equal((2, 2), (Global.currentNumChapter, Global.currentDifficult));
        Assert.Equal(new[] { 3 }, Global.currentInvEffects.Keys);
    }

    [Fact]
    public void GraphicsPresetSetsTheSlidersAndApplySetsAndSavesIt()
    {
        OpenMenu();
        Do("call MainMenu OpenPage Settings_Graphics", "call GraphicSettings ChooseQuality 5");
        GraphicSettings gs = Find<GraphicSettings>("GraphicSettings");
        Assert.Equal(new[] { 5f, 2, 3, 1, 4 }, new[] { gs.SliderQuality.value, gs.SliderTexture.value, gs.SliderAntiAliasing.value, gs.SliderVSync.value, gs.SliderQualityShadow.value });
        Assert.Equal("Very high", gs.TextQuality.text);
        // Resetting the quality level and anti-aliasing first shows that Apply itself sets them:
        // level 5, anti-aliasing 8 for slider value 3, a shadow distance of 80 and very high
        // shadow resolution.
        QualitySettings.SetQualityLevel(0);
        QualitySettings.antiAliasing = 0;
        Do("call GraphicSettings Apply");
        Assert.Equal((5, 8, 80f, ShadowResolution.VeryHigh), (QualitySettings.qualityLevel, QualitySettings.antiAliasing, QualitySettings.shadowDistance, QualitySettings.shadowResolution));

        NewProcess();
        OpenMenu();
        Do("call MainMenu OpenPage Settings_Graphics");
        Assert.Equal(5, Find<GraphicSettings>("GraphicSettings").SliderQuality.value);
    }

    [Theory]
    [InlineData(true, 9999)]
    [InlineData(false, 25)]
    public void FavorListGivesItsUsers9999Dollars(bool listed, int dollars)
    {
        OpenMenu();
        // Another user is always on the list, so the unlisted case checks that only the player's
        // own id grants 9999 dollars, not just any entry.
        FirebaseDatabase.DefaultInstance.GetReference("favor/someone_else").SetRawJsonValueAsync("true");
        if (listed)
            FirebaseDatabase.DefaultInstance.GetReference("favor/" + Global.u_id).SetRawJsonValueAsync("true");
        Do("call MainMenu OpenPage Settings_Graphics");
        Assert.Equal(dollars, Global.dollar.GetValue());
    }
}
