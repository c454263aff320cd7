/*
 * Drives the menus end to end by sending text commands to the player through Play and matching the
 * printed screen dumps and log lines. The tests follow start-up from the loading panel through
 * consent to the main menu, and they also cover the consent answers, the drink tiles and their
 * locks, the exit confirmation, the menu links, the Android bridge calls, the thirty-minute unlock
 * and the shared pop-up. Run starts the game afresh, Then continues the same session, and Capture
 * records what direct calls print. Within a test, each step relies on the state the earlier
 * commands left.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads the number printed after "LoadingPanel slider" in a screen dump, with the invariant
    /// culture so that "0.5" parses on any locale; if the pattern is absent, the group is empty and
    /// float.Parse throws.
    /// </summary>
    static float Slider(string screen) =>
        float.Parse(Regex.Match(screen, @"LoadingPanel slider ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    [Fact]
    public void StartUpLoadsConsentThroughTheLoadingPanelThenTheMainMenu()
    {
        Play.Run("frames 1");
        var first = Slider(Play.Then("screen"));
        var later = Slider(Play.Then("frames 5", "screen"));
        Assert.True(later > first, $"the slider rises: {first} then {later}");
        // After six frames the scene still reads Splash while the slider keeps rising.
        Assert.StartsWith("== Splash", Play.Then("screen"));

        // Thirty more frames reach the Consent scene, which asks through AcceptPanel before any
        // GDPR_CONSENT pref has been written.
        var output = Play.Then("frames 30", "screen");
        Assert.Contains("== Consent", output);
        Assert.Contains("AcceptPanel", output);
        Assert.DoesNotContain("GDPR_CONSENT", output);
        output = Play.Then("click Yes", "frames 2", "screen");
        Assert.Contains("PlayerPrefs GDPR_CONSENT = true", output);
        Assert.Contains("== MainMenu", output);
        Assert.Contains("MainMenuPanel", output);
        Assert.Contains("Version \"Version 1.0\"", output);
        // The Error check below looks at the output captured before these forty frames.
        Assert.DoesNotContain("LoadingPanel", Play.Then("frames 40", "screen"));
        Assert.DoesNotContain("Error", output);

        // Loading by build index directly shows the loading panel at once and reaches Sandbox
        // within thirty frames.
        SceneLoader.LoadScene(4);
        Assert.Contains("LoadingPanel slider", Play.Then("screen"));
        Assert.StartsWith("== Sandbox", Play.Then("frames 30", "screen"));
    }

    [Fact]
    public void ConsentButtonsStoreTheAnswerAndGoToTheMainMenu()
    {
        var output = Play.Run("load Consent", "click No");
        // The pref write is the last thing the click prints; the scene change needs one more
        // frame.
        Assert.EndsWith("PlayerPrefs GDPR_CONSENT = false\n", output);
        Assert.Contains("== MainMenu", Play.Then("frames 1", "screen"));

        Assert.Contains("PlayerPrefs GDPR_CONSENT = true", Play.Then("load Consent", "click Yes"));
        Assert.Contains("OpenURL https://privacy.example/about/", Play.Then("click Privacy Policy"));
        Assert.Contains("== MainMenu", Play.Then("frames 1", "screen"));
        // Once answered, the consent scene goes on without asking.
        Assert.Contains("== MainMenu", Play.Then("load Consent", "frames 1", "screen"));
    }

    [Fact]
    public void PlayShowsOneTilePerDrinkWithItsLock()
    {
        var screen = Play.Run("frames 40", "click Yes", "frames 2", "click Play", "screen");
        // Each match captures a tile's sprite name, an optional indented Lock line and its Name
        // text, in the order the dump lists them.
        var tiles = Regex.Matches(screen, @"DrinkTile\(Clone\) sprite (\w+)\n((?:\s+Lock.*\n)?)\s+Name ""([^""]+)""");
        Assert.Equal(new[] { "cola", "orange", "milk" }, tiles.Select(t => t.Groups[1].Value));
        Assert.Equal(new[] { "Cola", "Orange Juice", "Milk" }, tiles.Select(t => t.Groups[3].Value));
        // Only cola lacks a lock sprite, so it is the only drink open at start.
        Assert.Equal(new[] { false, true, true }, tiles.Select(t => t.Groups[2].Value.Contains("Lock sprite lock")));
    }

    [Fact]
    public void AnUnlockedDrinkLoadsTheGameAndALockedOneDoesNothing()
    {
        Play.Run("frames 40", "click Yes", "frames 2");
        // Clicking the locked Milk tile leaves the scene at MainMenu.
        Assert.StartsWith("== MainMenu", Play.Then("click Play", "click Milk", "frames 1", "screen"));
        Assert.StartsWith("== Game", Play.Then("click Cola", "frames 1", "screen"));
        Assert.Equal("cola", GameManager.SelectedDrink.Id);
    }

    [Fact]
    public void ExitAsksBeforeQuittingAndClosesTheSelectionFirst()
    {
        var screen = Play.Run("frames 40", "click Yes", "frames 2", "click Exit", "screen");
        // The pop-up's exact layout, with two more spaces of indent at each level, and only Yes
        // and No buttons.
        Assert.Contains("ConfirmationPopUp\n    Header \"Notice\"\n    Message \"Do you want to exit?\"\n    Yes\n      Text \"Yes\"\n    No\n      Text \"No\"\n", screen);
        Assert.DoesNotContain("OK", screen);
        Assert.DoesNotContain("ConfirmationPopUp", Play.Then("click No", "screen"));
        // Escape closes the pop-up just as No does.
        Assert.DoesNotContain("ConfirmationPopUp", Play.Then("click Exit", "key Escape", "frames 1", "screen"));

        // With the selection panel open, Exit closes that panel and shows no pop-up, so the next
        // Exit opens it afresh.
        screen = Play.Then("click Play", "click Exit", "screen");
        Assert.DoesNotContain("SelectionPanel", screen);
        Assert.DoesNotContain("ConfirmationPopUp", screen);

        // Quit must be the last line printed, and the engine records the request.
        Assert.EndsWith("Quit\n", Play.Then("click Exit", "click Yes"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void MenuLinksOpenTheirAddressesAndUpdateGdprForgetsTheConsent()
    {
        var output = Play.Run("frames 40", "click Yes", "frames 2", "click More Apps", "click Rate", "click Privacy", "click Update GDPR");
        Assert.Contains("OpenURL market://search?q=pub:JalneLor\nOpenURL market://details?id=com.example.drink\n" +
                        "OpenURL https://syterex.wordpress.com/about/\nPlayerPrefs GDPR_CONSENT deleted\nQuit\n", output);
        // Once the pref is deleted, reading it gives the empty string.
        Assert.Equal("", PlayerPrefs.GetString("GDPR_CONSENT"));
    }

    [Fact]
    public void UnlockAllGoesToTheBillingSideAndAReportedPurchaseUnlocksTheDrinks()
    {
        var output = Play.Run("frames 40", "click Yes", "frames 2", "click Unlock All", "click Play", "click Milk", "frames 1", "screen");
        // Unlock All only starts the Android billing side; with no purchase reported, Milk stays
        // locked and the menu stays open.
        Assert.Contains("Android currentActivity.init2()", output);
        Assert.Contains("Android currentActivity.pay(0)", output);
        Assert.Contains("== MainMenu", output);
        Assert.Contains("Unlock All", output);

        // Only the Android side reports a purchase; here the test does.
        output = Play.Capture(() => GameObject.Find("RewardNode").GetComponent<RewardNode>().buySuccess());
        // Reporting the purchase writes only the unlockall pref, after which the Unlock All button
        // goes and Milk opens the game.
        Assert.Equal("PlayerPrefs unlockall = 1\n", output);
        Assert.DoesNotContain("Unlock All", Play.Then("screen"));
        Assert.StartsWith("== Game", Play.Then("click Milk", "frames 1", "screen"));
        Assert.Equal("milk", GameManager.SelectedDrink.Id);
    }

    [Fact]
    public void EveryBridgeCallReachesTheAndroidSideWithItsArguments()
    {
        Play.Run("frames 40", "click Yes", "frames 2");
        var constant = Constant.instance;
        var rewarded = 0;
        constant.videoRewarded.AddListener(() => rewarded++);
        var output = Play.Capture(() =>
        {
            // With no Android side answering, the getters give 0 and false.
            Assert.Equal(0, constant.getStatus());
            Assert.False(constant.getReward());
            Assert.False(constant.getJiFei());
            constant.gameOver();
            constant.changeState(3);
            constant.openVideo();
            constant.exit();
            constant.openInsert(2);
            constant.openBanner();
            constant.destroyBanner();
            constant.budan();
            constant.pay(1);
        });
        // Twelve method calls yield fourteen Android lines, so some calls send more than one, and
        // the order must match exactly.
        var expected = new[]
        {
            "getStatus()", "getReward()", "getJiFei()", "gameOver()", "changeState(3)", "openVideo()", "exit()",
            "openInsert(2)", "setScene(1)", "openBanner()", "setScene(0)", "destroyBanner()", "init2()", "pay(1)"
        }.Select(call => "Android currentActivity." + call).ToList();
        // changeState logs its number first.
        expected.Insert(4, "3");
        // The final newline is trimmed so the split gives no empty last entry.
        Assert.Equal(expected, output.TrimEnd('\n').Split('\n'));
        GameObject.Find("RewardNode").GetComponent<RewardNode>().RewardSuccess();
        // RewardSuccess raised videoRewarded exactly once.
        Assert.Equal(1, rewarded);
    }

    [Fact]
    public void ADrinkUnlocksForThirtyMinutes()
    {
        Play.Run("frames 40", "click Yes", "frames 2");
        var unlocked = new List<string>();
        // DrinkUnLocked is static, so the finally block removes this listener before other tests
        // run.
        Action<Model.IDrink> listener = drink => unlocked.Add(drink.Id);
        ResourceManager.DrinkUnLocked += listener;
        try
        {
            Assert.True(ResourceManager.GetDrinkById("orange").Locked);
            ResourceManager.UnlockDrinkForThirtyMinutes("orange");
            ResourceManager.UnlockDrinkForThirtyMinutes("orange");
            ResourceManager.UnlockDrinkForThirtyMinutes("cola");
            Assert.False(ResourceManager.GetDrinkById("orange").Locked);
            // The repeated unlock raises no second event, and cola, already open, raises none and
            // gets no Lock-cola pref.
            Assert.Equal(new[] { "orange" }, unlocked);
            Assert.Equal("", PrefManager.GetString("Lock-cola"));

            // The pref holds DateTime ticks, so a stamp thirty-one minutes in the past puts the
            // drink beyond its thirty minutes and locks it again.
            PrefManager.SetString("Lock-orange", (DateTime.Now - TimeSpan.FromMinutes(31)).Ticks.ToString());
            Assert.True(ResourceManager.GetDrinkById("orange").Locked);
        }
        finally { ResourceManager.DrinkUnLocked -= listener; }
    }

    [Fact]
    public void SharedPopUpHandsTheAnswerOnAndPopUpDataFillsItsSymbols()
    {
        Play.Run("frames 40", "click Yes", "frames 2");
        var answers = new List<bool>();
        SharedUIManager.instance.ShowForResult(answers.Add);
        Assert.Contains("SharedUIManager\n  ConfirmationPopUp", Play.Then("screen"));
        // A second request arrives while the pop-up is open, and the two clicks answer true and
        // then false, in request order.
        SharedUIManager.instance.ShowForResult(answers.Add);
        Assert.DoesNotContain("ConfirmationPopUp", Play.Then("click Yes", "click No", "screen"));
        Assert.Equal(new[] { true, false }, answers);

        // Every #APP# in the title and the message is replaced with the actual value.
        var data = ConfirmPopUpData.GetModified(SharedUIManager.instance.RateAppData,
            new ConfirmPopUpData.SymbolAndString { symbol = "#APP#", actualValue = "Drink" });
        Assert.Equal("Rate Drink", data.title);
        Assert.Equal("Do you enjoy Drink? Rate it in the store.", data.message);

        var values = new Dictionary<string, int>();
        values.AddOrUpdate("a", 1);
        // AddOrUpdate overwrites the existing key, and GetOrDefault gives int's default, 0, for a
        // missing one.
        values.AddOrUpdate("a", 2);
        Assert.Equal(2, values.GetOrDefault("a"));
        Assert.Equal(0, values.GetOrDefault("b"));
    }
}
