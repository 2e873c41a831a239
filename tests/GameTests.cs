/*
 * Drives the game's scenes through a scripted host and checks the visible result. Each test starts
 * a scene with Scenes.Start, then feeds text commands (clicks, frame steps, moves, focus and
 * pointer events) through Commands.Run. Afterwards it reads back objects found by name, static
 * game state, PlayerPrefs and the console text the host prints. SetUp clears the host and the
 * static flags that would otherwise carry over from one test to the next, and it routes console
 * output into a fresh writer so each test counts only its own printed lines.
 */
using System;
using System.IO;
using AppodealAds.Unity.Api;
using NUnit.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static NUnit.Framework.Assert;

// The game's features, run through the example's scenes with the host's commands.
public class GameTests
{
    /// <summary>
    /// Receives everything written to Console during one test; Printed searches this text for ad
    /// and link lines.
    /// </summary>
    StringWriter output;

    [SetUp]
    public void ResetEngine()
    {
        // Static fields survive between tests, so the host is reset and the ad cooldown, panel
        // flags and shoot flag are cleared before every test.
        Host.Reset();
        ads.nextAdsshowingTime = 0;
        upPanel.isWeaponsScrollPanelActive = upPanel.hideWeaponsScrollPanel = shoting.shoot = false;
        // Each test gets its own writer, so a count of 1 in Printed means exactly one event in
        // this test.
        Console.SetOut(output = new StringWriter());
    }

    /// <summary>
    /// Runs each command line in order through the same path a scripted session uses.
    /// </summary>
    static void Run(params string[] lines) => Array.ForEach(lines, Commands.Run);
    static GameObject Find(string name) => GameObject.Find(name);
    static bool Shown(string name) => Find(name) != null;
    /// <summary>
    /// Find returns null for an object that is hidden or destroyed, so these helpers assume the
    /// named object is shown.
    /// </summary>
    static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;
    static float Alpha(string name) => Find(name).GetComponent<Graphic>().color.a;
    static bool Interactable(string name) => Find(name).GetComponent<Button>().interactable;
    static MyPlayerSettings Settings => MyPlayerSettings.instance;
    static string Scene => SceneManager.GetActiveScene().name;
    static Vector3 CameraAt => Find("Main Camera").transform.position;
    static float PlayerX => Find("player").transform.position.x;
    /// <summary>
    /// Counts occurrences by splitting on the text: "ad: x ad: y" split on "ad:" gives three parts,
    /// so the count is 2.
    /// </summary>
    int Printed(string text) => output.ToString().Split(text).Length - 1;
    /// <summary>
    /// The exact line the host prints when the rate link is opened, so it can be counted in the
    /// output.
    /// </summary>
    const string RatePage = "open https://play.google.com/store/apps/details?id=com.example.game";
    /// <summary>
    /// Sends the deathPanel message to the camera, which starts the death screen without the player
    /// actually dying.
    /// </summary>
    const string Death = "send Main Camera deathPanel";

    [Test]
    public void PauseStopsTimeUntilResumed()
    {
        Scenes.Start("level1");
        Run("click weaponsButton", "click pauseButton");
        // Pausing both stops game time and spawns the pause panel clone, and the weapons panel
        // opened first must be closed again on resume.
        That(Time.timeScale == 0 && Shown("PausePanel(Clone)"));
        Run("click resumePausePanelButton");
        That(Time.timeScale == 1 && !Shown("PausePanel(Clone)") && !Shown("weaponsScrollPanel"));
        Run("click pauseButton", "click closePausePanelButton");
        That(Time.timeScale == 1 && !Shown("PausePanel(Clone)"));
    }

    [Test]
    public void RestartReloadsTheLevelFresh()
    {
        Scenes.Start("level1");
        // Both restart paths are checked: the one on the pause panel and the one on the death
        // panel.
        foreach (var (open, restart) in new[] { ("click pauseButton", "restartPausePanelButton"), (Death, "RestartLevelDeathPanelButton") })
        {
            Settings.SetRivive = true;
            // The 160 frames are more than the 155 the death screen needs before its buttons
            // appear (60 + 85 + 10 in the fade test), and moving the player first shows that the
            // reload puts it back at x 0.
            Run("move player 7 0 0", open, "frames 160", "click " + restart, "frames 1");
            // A restart must clear the revive flag and restore normal time; the restart name is
            // passed as the failure message.
            That(!Settings.SetRivive && PlayerX == 0 && Time.timeScale == 1, restart);
        }
    }

    [Test]
    public void ExitDeletesThePlayerSettingsAndOpensTheMenu()
    {
        foreach (var (open, exit) in new[] { ("click pauseButton", "ExitPausePanelButton"),
            (Death, "ExitLevelDeathPanelButton"), (Death, "closeDeathPanelButton") })
        {
            Scenes.Start("level1");
            var settings = Settings;
            Run(open, "frames 160", "click " + exit);
            // Unity's overloaded == makes the destroyed settings object compare equal to null, so
            // this shows the old instance is gone and a new one exists in the menu scene.
            That(settings == null && Settings != null && Scene == "startScene", exit);
        }
    }

    [Test]
    public void FocusLossPausesOnlyALevelWithTheLivingPlayer()
    {
        Scenes.Start("startScene");
        // Losing focus in the menu and on the loading screen must not pause; only level1 counts as
        // a level.
        Run("focus off", "load LoadLevelScreen", "focus off", "load level1", "frames 1");
        Settings.playerHealth = 0;
        // With health at 0 the player counts as dead, so losing focus leaves time running.
        Run("focus off");
        That(Time.timeScale, Is.EqualTo(1));
        Settings.playerHealth = 100;
        Run("focus off");
        That(Time.timeScale == 0 && Shown("PausePanel(Clone)"));
    }

    [Test]
    public void DeathScreenFadesThenOffersPaidRevives()
    {
        // Stores 2 under key "13"; the death screen then shows "2" in revivesCount and offers the
        // paid revive instead of the free one.
        PlayerPrefs.SetInt("13", 2);
        Scenes.Start("level1");
        Run(Death, "frames 60");
        That(Text("diedScreenText"), Is.EqualTo("You died"));
        // The black overlay fades in stages: about 0.7 after 60 frames, then about 0.9 after 145,
        // while time still runs and the buttons stay hidden.
        That(Alpha("BlackImage"), Is.EqualTo(0.7f).Within(0.03f));
        Run("frames 85");
        That(Alpha("BlackImage"), Is.EqualTo(0.9f).Within(0.02f));
        That(!Shown("ButtonsPanel") && Time.timeScale == 1);
        Run("frames 10");
        // Ten frames later time stops and the buttons appear.
        That(Time.timeScale == 0 && Text("reviveHereButtonText") == "Revive here" && !Shown("reviveFreeButton"));
        That(Find("revivesCount").GetComponent<Text>().text, Is.EqualTo("2"));
    }

    [Test]
    public void DeathScreenFreeReviveNeedsARewardedVideoAndAdsOffShowsButtonsSooner()
    {
        Scenes.Start("level1");
        Run(Death, "frames 160");
        That(!Shown("reviveHereButton") && Interactable("reviveFreeButton") && Alpha("reviveFreeImageButton") == 1);
        Scenes.Start("level1");
        // Clearing the loaded mask means no rewarded video is available, so the free revive is
        // disabled and greyed out to alpha 0.38.
        Appodeal.loaded = 0;
        Run(Death, "frames 160");
        That(!Interactable("reviveFreeButton") && Alpha("reviveFreeImageButton") == 0.38f && Alpha("reviveFreeButtonText") == 0.38f);
        Scenes.Start("level1");
        Settings.AdsDisabled = true;
        // With ads off the buttons appear between frame 55 and frame 65, much sooner than the
        // roughly 155 frames with ads on.
        Run(Death, "frames 55");
        That(!Shown("ButtonsPanel"));
        Run("frames 10");
        That(Shown("ButtonsPanel"));
    }

    [Test]
    public void PaidReviveReloadsWithTheCameraWhereItWas()
    {
        PlayerPrefs.SetInt("13", 1);
        Scenes.Start("level1");
        Run("move player 10 0 0", "frames 200");
        var atDeath = CameraAt;
        // The paid revive uses the stored count (1 down to 0), sets the revive flag and reloads,
        // but the camera must come back near its x at the moment of death.
        Run(Death, "frames 160", "click reviveHereButton", "frames 1");
        That(PlayerPrefs.GetInt("13") == 0 && Settings.SetRivive && PlayerX == 0);
        That(CameraAt.x, Is.EqualTo(atDeath.x).Within(1));
    }

    [Test]
    public void FreeReviveShowsTheRewardedVideoThenReloads()
    {
        Scenes.Start("level1");
        Run("move player 7 0 0", Death, "frames 160", "click reviveFreeButton", "frames 10");
        // The reload has to wait for the rewarded video, which is printed exactly once.
        That(Printed("ad: REWARDED_VIDEO at reviveFree") == 1 && Settings.SetRivive && PlayerX == 0);
    }

    [Test]
    public void LevelCompletedPaysKillCoinsAndShowsAnAdOnlyWithAdsOnAfterTheCooldown()
    {
        PlayerPrefs.SetInt("Coins", 5);
        Scenes.Start("level1");
        Settings.monstersKillsCoins = 10;
        // The first close pays the kill coins (5 + 10 = 15), shows an interstitial, opens the shop
        // and starts a 60 second cooldown.
        Run("activate LevelCompletedPanel", "click closeLevelCompletedButton");
        That(PlayerPrefs.GetInt("Coins"), Is.EqualTo(15));
        That(Printed("ad: INTERSTITIAL at levelCompletedPanel") == 1 && Shown("ShopPanel(Clone)"));
        That(ads.nextAdsshowingTime, Is.EqualTo(Time.time + 60).Within(0.1f));
        // 3000 frames at just under 60 per second is about 50 seconds, still inside the cooldown,
        // so no second ad is shown.
        Run("frames 3000", "activate LevelCompletedPanel", "click closeLevelCompletedButton");
        ads.nextAdsshowingTime = 0;
        Settings.AdsDisabled = true;
        Run("activate LevelCompletedPanel", "click closeLevelCompletedButton");
        Settings.AdsDisabled = false;
        // With the cooldown cleared and ads on, only the rewarded video is loaded, so no
        // interstitial can be shown.
        Appodeal.loaded = Appodeal.REWARDED_VIDEO;
        Run("activate LevelCompletedPanel", "click closeLevelCompletedButton");
        // Of four closes only the first printed an ad, yet every one of them opened the shop.
        That(Printed("ad:") == 1 && Host.objects.FindAll(go => go.name == "ShopPanel(Clone)").Count == 4);
    }

    [Test]
    public void ShopOpensAtTheChosenItem()
    {
        Scenes.Start("startScene");
        Run("click shopButton");
        That(Shown("ShopPanel(Clone)"));
        Run("click freeCoinsButton");
        // Each shop entry button sets the item the shop opens at: 21 for free coins, 22 for coins.
        That(ShopManager.defaultItem, Is.EqualTo(21));
        Run("click coinsButton");
        That(ShopManager.defaultItem, Is.EqualTo(22));
    }

    [Test]
    public void PanelsOpenAndCloseAndTheMenuLoadsLevelsAndQuits()
    {
        Scenes.Start("startScene");
        foreach (var (open, panel, close) in new[] { ("settingsButton", "SettingsPanel(Clone)", "closeSettingsButton"),
            ("levelsButton", "LevelPanel(Clone)", "closeLevelPanelButton") })
        {
            Run("click " + open);
            That(Shown(panel), open);
            Run("click " + close);
            That(!Shown(panel), close);
        }
        Run("click quitButton", "click playButton");
        That(Host.quit && Scene == "LoadLevelScreen");
    }

    [Test]
    public void AboutLinksRateOrOpenTheShop()
    {
        Scenes.Start("startScene");
        Run("click aboutButton");
        That(Text("aboutPanelText") == "Game 1.0" && Text("aboutMainText").Contains(">Rate the game</link>"));
        // The pointer x picks what the click on the about text hits: 300 hits no link and prints
        // nothing, 30 opens the rate page, 200 closes the panel and opens the shop at item 22.
        Run("mouse 300 0", "click AboutPanel(Clone)");
        That(output.ToString(), Is.Empty);
        Run("mouse 30 0", "click AboutPanel(Clone)");
        That(Printed(RatePage), Is.EqualTo(1));
        Run("mouse 200 0", "click AboutPanel(Clone)");
        That(!Shown("AboutPanel(Clone)") && Shown("ShopPanel(Clone)") && ShopManager.defaultItem == 22);
        Run("click aboutButton", "click closeAboutButton");
        That(!Shown("AboutPanel(Clone)"));
    }

    [Test]
    public void RatePromptRatesOrClosesForLater()
    {
        Scenes.Start("startScene");
        That(Text("MessageRateCanvasText") + Text("LateRateText") + Text("RateNowText"),
            Is.EqualTo("Do you like the game? Please rate it!LaterRate now"));
        Run("click RateNowButton");
        That(Printed(RatePage) == 1 && !Shown("RateCanvas"));
        // Reloading the menu brings the rate prompt back so that the Later path can be checked.
        Run("load startScene", "click LateRateButton");
        That(!Shown("RateCanvas"));
        Run("click rateButton");
        That(Printed(RatePage), Is.EqualTo(2));
    }

    [Test]
    public void LanguageButtonsSwitchTheOpenPanels()
    {
        Scenes.Start("startScene");
        Run("click aboutButton", "click settingsButton", "click russianButton");
        // The reference is taken while the panel is open because Find cannot reach it after
        // closing. This lets the test show that switching back to English does not change a closed
        // panel.
        var closedText = Find("aboutMainText").GetComponent<TextMeshProUGUI>();
        That(closedText.text, Does.Contain(">Оцените игру</link>"));
        Run("click closeAboutButton", "click englishButton");
        That(closedText.text, Does.Contain(">Оцените игру</link>"));
        Scenes.Start("level1");
        Run(Death, "frames 160", "click optionsButton", "click russianButton", "click closeSettingsButton");
        // The language chosen from the death screen's options updates the death panel's own texts.
        That(!Shown("SettingsPanel(Clone)") && Text("diedPanelText") + Text("exitButtonText") == "Вы погиблиВыход");
    }

    [Test]
    public void AdsSetUpInterstitialsOnlyWithAdsOn()
    {
        Scenes.Start("level1");
        That(Appodeal.isLoaded(Appodeal.INTERSTITIAL) && Appodeal.isLoaded(Appodeal.REWARDED_VIDEO));
        Appodeal.loaded = 0;
        Settings.AdsDisabled = true;
        Run("load level1", "frames 1");
        // With ads off, interstitials are not set up, while rewarded video still is.
        That(!Appodeal.isLoaded(Appodeal.INTERSTITIAL) && Appodeal.isLoaded(Appodeal.REWARDED_VIDEO));
        var listener = Find("ads").GetComponent<ads>();
        // These callbacks set the static flags directly: a rewarded video closed without finishing
        // leaves RewardedVideoFinished false, and a failed interstitial load counts as finished.
        listener.onRewardedVideoClosed(false);
        listener.onInterstitialFailedToLoad();
        That(!ads.RewardedVideoFinished && ads.INTERSTITIALFinished);
    }

    [Test]
    public void CameraLooksAheadWhereTheJoystickPointsAndHoldsAtAVisibleClosedDoor()
    {
        Scenes.Start("level1");
        That(Find("Main Camera").GetComponent<Camera>().fieldOfView, Is.EqualTo(20.1f).Within(0.05f));
        Run("frames 300");
        // The camera settles 3.5 ahead of the player in the direction the joystick points: +3.5 by
        // default and -3.5 after dragging to x 50.
        That(CameraAt.x, Is.EqualTo(3.5f).Within(0.01f));
        Run("drag joystick 50 100", "frames 300");
        That(CameraAt.x, Is.EqualTo(-3.5f).Within(0.01f));
        Run("drag joystick 150 100", "move player 15 0 0", "frames 300");
        float heldX = CameraAt.x;
        // Near the visible door the camera holds at an x between 16 and 17 instead of following
        // the player.
        That(heldX, Is.InRange(16f, 17f));
        Run("move player 15 1 0", "frames 300");
        // Raising the player keeps the held x while y follows up to 2.6.
        That(CameraAt.x == heldX && Math.Abs(CameraAt.y - 2.6f) < 0.01f);
        Host.Load("level1");
        // After this fresh load the door's freezY is set, and then y stays at 1.6 even when the
        // player rises.
        Find("door").GetComponent<door>().freezY = true;
        Run("move player 15 0 0", "frames 300", "move player 15 1 0", "frames 300");
        That(CameraAt.y, Is.EqualTo(1.6f).Within(0.01f));
    }

    [Test]
    public void GunWoundsTheMonsterOnlyWhileShootingAndAKillPays()
    {
        Scenes.Start("level1");
        var monster = Find("monster").GetComponent<MobBehaviour>();
        Run("frames 5", "down fireButton", "up fireButton");
        // A press and release in one frame fires a single shot, which leaves the monster at health
        // 2.
        That(monster.health, Is.EqualTo(2));
        Run("down fireButton", "frames 1");
        // Holding fire through a frame kills it, and the kill pays 10 coins into the settings.
        That(!Shown("monster") && Settings.monstersKillsCoins == 10);
    }

    [Test]
    public void FpsCounterShowsTheFrameRateTruncatedFrom59Point99()
    {
        Scenes.Start("level1");
        Run("frames 1");
        // The counter cuts the rate down to a whole number: about 59.99 frames per second shows as
        // 59, not 60.
        That(Find("fpsText").GetComponent<Text>().text, Is.EqualTo("FPS: 59"));
    }

    [Test]
    public void ButtonPrefabSetsItsLabelAndSprite()
    {
        Scenes.Start("startScene");
        That(Find("playButtonText").GetComponent<Text>().text, Is.EqualTo("Play"));
        // SameAs checks that the button's Image holds the same sprite object that the prefab
        // component was given.
        That(Find("playButton").GetComponent<Image>().sprite, Is.SameAs(Find("playButton").GetComponent<buttonPrefab>().ButtonImage));
    }

    [Test]
    public void HintPanelResumesOrRestartsWithFreshSettings()
    {
        Scenes.Start("level1");
        Run("click pauseButton", "click hintResumeButton");
        That(Time.timeScale == 1 && !Shown("hintPanel"));
        Scenes.Start("level1");
        var settings = Settings;
        Run("click hintRestartButton", "frames 1");
        // The hint panel's restart swaps in a new settings object and shows the hint panel again
        // after the reload.
        That(settings == null && Settings != null && Shown("hintPanel"));
    }
}
