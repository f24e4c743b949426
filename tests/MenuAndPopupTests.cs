/*
 * Tests of popups, settings, purchases, rate-us, sign-in, the level selector, the back key and SDK
 * session ads, each driving a GameRun with a command script and checking the printed output.
 * Popups stack: a click on a popup covered by another is refused as not on screen, and the player
 * does not move while any popup is open. Some tests reach into the run's own assemblies by
 * reflection. beforeStart marks a store item owned in Stubs before the host exists, and a "test"
 * line calls game code such as IapService or ProfileState mid-run. Two plays on one GameRun share
 * its PrefsFolder, so saved settings and ratings carry over between them.
 */
using System.Reflection;
using Xunit;

public class MenuAndPopupTests
{
    [Fact]
    public void PopupsStackShowOnlyTheTopAndFreezeTheRunUntilTheLastCloses()
    {
        // After 10 frames of running the menu opens and 30 frames pass under it. Credits then
        // opens over the menu, and a click on the covered menu's close is refused. Credits closes,
        // then the menu, and 30 more frames run.
        string output = new GameRun().Play(GameRun.START_LEVEL + "frames 10\nclick HudView OnMenuButtonClicked\nstate\nframes 30\n" +
                                           "click MenuPopup OnCreditsClicked\nstate\nclick MenuPopup OnCloseButtonClicked\n" +
                                           "click CreditsPopup OnCloseButtonClicked\nstate\nclick MenuPopup OnCloseButtonClicked\nframes 30\nstate\n");

        string[] states = output.Split("> state");
        Assert.Contains("popup: MenuPopup\n", states[1]);
        // The angle reached after 10 frames holds through all the frames with popups up, and moves
        // only in the last 30 frames, once none is open.
        Assert.Contains("player: angle 4.879", states[1]);
        Assert.Contains("popup: CreditsPopup\n", states[2]);
        Assert.Contains("player: angle 4.879", states[2]);
        // The refused click shows that a covered popup's buttons cannot be reached while another
        // popup sits above it.
        Assert.Contains("click refused: MenuPopup/CloseButton is not on screen", states[2]);
        Assert.Contains("[PSDK] LogEvent uiInteraction {UIAction=Click, UILocation=creditsPopup, UIName=closeButton, UIType=Button}", states[2]);
        Assert.Contains("popup: MenuPopup\n", states[3]);
        Assert.Contains("[PSDK] LogEvent uiInteraction {UIAction=Click, UILocation=menu, UIName=closeButton, UIType=Button}", states[3]);
        Assert.Contains("popup: none", states[4]);
        Assert.Contains("player: angle 5.379", states[4]);
    }

    [Fact]
    public void SettingsSetTheVolumesAndAreKeptAcrossAStart()
    {
        var run = new GameRun();
        // Music and vibration are turned off before the first state, and sound before the second.
        // Then the terms and privacy links are clicked, all in one play so that the next play sees
        // what was saved.
        string first = run.Play("close\nclick HudView OnMenuButtonClicked\nframes 1\nclick MenuPopup OnMusicToggle false\n" +
                                "click MenuPopup OnVibrationToggle false\nstate\nclick MenuPopup OnSoundToggle false\nstate\n" +
                                "click MenuPopup OnTermsOfUseButtonClicked\nclick MenuPopup OnPrivacyPolicyButtonClicked\n");
        string[] states = first.Split("> state");
        Assert.Contains("music: none volume 0", states[1]);
        Assert.Contains("sound volume 1, steps stopped volume 1", states[1]);
        // The toggle clicks come before the first state, so their logs are in states[0]. The music
        // toggle is logged under the name musicButton.
        Assert.Contains("[PSDK] LogEvent uiInteraction {UIAction=Click, UILocation=menu, UIName=musicButton, UIType=Button}", states[0]);
        Assert.Contains("sound volume 0, steps stopped volume 0", states[2]);
        // The link clicks follow the last state, so their OpenURL lines fall into states[2].
        Assert.Contains("[Application] OpenURL https://publisher.example/terms_of_use_none_multiview.html", states[2]);
        Assert.Contains("[Application] OpenURL https://publisher.example/privacy_policy_none_multiview.html", states[2]);

        // This second play on the same GameRun uses the same PrefsFolder. Its first state is taken
        // before close, while the session ad is still up.
        string second = run.Play("state\nclose\nclick HudView OnMenuButtonClicked\nframes 1\nstate\n");
        states = second.Split("> state");
        // While the SDK shows its ad the game's music and sounds are muted whatever the settings.
        Assert.Contains("ad: sessionStart", states[1]);
        Assert.Contains("sound volume 0", states[1]);
        // The toggles read off after the restart, so the settings saved by the first play were
        // loaded back.
        Assert.Contains("off: MenuPopup/SoundToggle\noff: MenuPopup/MusicToggle\noff: MenuPopup/VibrationToggle", states[2]);
    }

    [Fact]
    public void BillingAnswersUnpaidSoTheNoAdsButtonsStay()
    {
        // A frame runs between the purchase click and the state so that the billing answer can be
        // printed before the check.
        string output = new GameRun().Play("close\nclick HudView OnMenuButtonClicked\nclick MenuPopup OnNoAdsClicked\nframes 1\nstate\n");

        Assert.Contains("[PSDK] Purchase noads refused, billing is unpaid", output);
        Assert.DoesNotContain("not interactable", output);
    }

    [Fact]
    public void OwnedNoAdsDisablesItsButtonsSkipsTheAdsAndARestoreShowsItsPopup()
    {
        // Marking noads owned in this run's Stubs assembly before the host starts means the game
        // owns it from launch. The test line then calls RestorePurchases on IapService.Instance
        // from the run's Game assembly.
        string output = new GameRun().Play(
            "close\nclick TitleScreen OnPlayClicked\nclick HudView OnMenuButtonClicked\nframes 1\nstate\ntest\nstate\n" +
            "click RestorePopup OnCloseButtonClicked\nstate\n",
            stubs => GameRun.MarkItemOwned(stubs, "noads"),
            game => game.GetType("IapService").GetMethod("RestorePurchases").Invoke(
                game.GetType("IapService").GetProperty("Instance").GetValue(null), null));

        string[] states = output.Split("> state");
        // With noads owned, the Play click starts the mission with no pre-level ad, so the script
        // needs no close between Play and the menu.
        Assert.DoesNotContain("Show preLevel", states[0]);
        Assert.Contains("missionStarted", states[0]);
        Assert.Contains("not interactable: MenuPopup/NoAdsButton", states[1]);
        // The restore opens its popup above the menu, and closing it brings the menu back on top.
        Assert.Contains("popup: RestorePopup", states[2]);
        Assert.Contains("popup: MenuPopup", states[3]);
    }

    [Fact]
    public void RateUsOfflineOpensNoInternetAndOnlineRates()
    {
        var run = new GameRun();
        // With the network off, rate-us opens NoInternetPopup instead. After that popup closes and
        // the network comes back, the same click shows the SDK's rate-us and saves isRateGiven.
        string output = run.Play("close\nnet off\nclick HudView OnMenuButtonClicked\nclick MenuPopup OnRateUsClicked\nstate\n" +
                                 "click NoInternetPopup OnCloseButtonClicked\nnet on\nclick MenuPopup OnRateUsClicked\nstate\n");

        string[] states = output.Split("> state");
        Assert.Contains("popup: NoInternetPopup", states[1]);
        // states[1] covers both attempts, so only its part before "net on" is checked for the
        // absence of the rate-us call.
        Assert.DoesNotContain("RateUs Show", states[0] + states[1].Split("net on")[0]);
        Assert.Contains("[PSDK] RateUs Show", states[1]);
        Assert.Contains("\"isRateGiven\": 1", run.ReadPrefs());
    }

    [Fact]
    public void TheRateUsPopupOpensAfterTheFirstWinOfASessionOnly()
    {
        // Each round wins the level, closes the post-level ad, runs one frame and takes a state
        // once the post-game screen is up.
        const string WIN_AND_SHOW = GameRun.WIN_FIRST_LEVEL + "close\nframes 1\nstate\n";
        // The test sends the player back to the first level, which a tap at each prompt wins.
        string output = new GameRun().Play(GameRun.START_LEVEL + WIN_AND_SHOW + "click RateUsPopup OnLaterButtonClicked\ntest\n" +
                                           "click PostGameRunScreen OnStartLevelClicked\n" + WIN_AND_SHOW,
                                           atTestLine: game => game.GetType("ProfileState").GetProperty("CurrentLevel").SetValue(null, 0));

        // states[1] is the first win of the session and shows the popup. states[2] is the second
        // win and shows the post-game screen with no popup.
        string[] states = output.Split("> state");
        Assert.Contains("popup: RateUsPopup", states[1]);
        Assert.Contains("post-game screen: visible (next)", states[2]);
        Assert.Contains("popup: none", states[2]);
    }

    [Fact]
    public void TheRateUsPopupNeverOpensOnceRated()
    {
        // A saved isRateGiven of 1 keeps the popup shut even after the first win.
        string output = new GameRun().WithPrefs("\"isRateGiven\":1").Play(GameRun.START_LEVEL + GameRun.WIN_FIRST_LEVEL + "close\nframes 1\nstate\n");

        Assert.Contains("post-game screen: visible (next)", output);
        Assert.Contains("popup: none", output);
    }

    [Fact]
    public void SignInSwitchesItsButtonsAndThePostGameButtonsReachTheSdk()
    {
        // The script logs in, clicks login again, logs out, logs in, closes the menu and wins the
        // first level. It then presses the social, share and skin buttons on the post-game screen,
        // takes a state, waits 130 frames and takes another.
        string output = new GameRun().Play("close\nclick HudView OnMenuButtonClicked\nclick MenuPopup OnGpgsLoginButtonClicked\n" +
                                           "click MenuPopup OnGpgsLoginButtonClicked\nclick MenuPopup OnGpgsLogoutButtonClicked\n" +
                                           "click MenuPopup OnGpgsLoginButtonClicked\nclick MenuPopup OnCloseButtonClicked\n" +
                                           "click TitleScreen OnPlayClicked\nclose\nframes 250\ntap\nframes 200\ntap\nframes 400\nclose\n" +
                                           "click RateUsPopup OnLaterButtonClicked\nclick PostGameRunScreen OnSocialButtonClicked\n" +
                                           "click PostGameRunScreen OnShareButtonClicked\nclick PostGameRunScreen OnSkinButtonClicked\n" +
                                           "state\nframes 130\nstate\n");

        // After a login the login button leaves the screen, so the second login click is refused.
        // After a logout the button is back, and its click goes through with the button sound.
        Assert.Contains("[PSDK] Login\n> click MenuPopup OnGpgsLoginButtonClicked\nclick refused: MenuPopup/LoginButton is not on screen", output);
        Assert.Contains("[PSDK] Logout\n> click MenuPopup OnGpgsLoginButtonClicked\n[Audio] ButtonPress", output);
        Assert.Contains("[PSDK] ShowLeaderboard", output);
        Assert.Contains("UILocation=levelSuccessScreen, UIName=shareButton", output);
        Assert.Contains("UILocation=levelSuccessScreen, UIName=skinButton", output);
        string[] states = output.Split("> state");
        // The skin button shows a coming-soon tip, which is gone after the next 130 frames.
        Assert.Contains("tip: SkinComingSoon", states[1]);
        Assert.DoesNotContain("tip:", states[2]);
    }

    [Fact]
    public void TheLevelSelectorStartsTheCurrentLevelAnewAndTheRunGoesOn()
    {
        string output = new GameRun().Play(GameRun.START_LEVEL + GameRun.WIN_FIRST_LEVEL + "close\n" +
                                           "click RateUsPopup OnLaterButtonClicked\nclick PostGameRunScreen OnLevelSelectButtonClick\nstate\n" +
                                           "click LevelSelector RestartLevel\nclose\nframes 60\nstate\n");

        string[] states = output.Split("> state");
        Assert.Contains("popup: LevelSelector", states[1]);
        // The RestartLevel click comes after the first state, so its pre-level ad and the
        // missionStarted for level 2, the current level after the win, are both in states[1].
        Assert.Contains("[PSDK] Show preLevel", states[1]);
        Assert.Contains("missionID=2, missionName=Rolling stones, missionStartedType=new", states[1]);
        Assert.Contains("popup: none", states[2]);
        // Sixty frames after the restart the player is at the same angle that level 1 reaches
        // after 60 frames in the running test.
        Assert.Contains("player: angle 5.712", states[2]);
    }

    [Fact]
    public void TheBackKeyActsOnWhatIsOnScreen()
    {
        // Back closes the menu during a level. A second back on the HUD leaves to the title; its
        // output, including missionAbandoned, falls into states[1]. Later, a back during the win
        // music and a back over the post-game screen each act, and a back on the title quits.
        string output = new GameRun().Play(GameRun.START_LEVEL + "frames 10\nclick HudView OnMenuButtonClicked\nback\nstate\n" +
                                           "back\nstate\nclick TitleScreen OnPlayClicked\nclose\nframes 200\ntap\nframes 200\ntap\nframes 300\n" +
                                           "back\nstate\nframes 200\nclose\nclick RateUsPopup OnLaterButtonClicked\nback\nstate\nback\n" +
                                           "state\n");

        string[] states = output.Split("> state");
        Assert.Contains("popup: none", states[1]);
        Assert.Contains("hud: visible", states[1]);
        Assert.Contains("missionAbandoned {isTutorial=false, missionID=1, missionName=Learn to jump, missionStartedType=new, userScore=2, abandonType=backToMainMenu}", states[1]);
        Assert.Contains("title: visible", states[2]);
        Assert.Contains("hud: hidden", states[2]);
        Assert.Contains("narrative: hidden", states[2]);
        Assert.Contains("music: WinMusic", states[3]);
        Assert.Contains("post-game screen: hidden", states[3]);
        Assert.Contains("title: visible", states[4]);
        Assert.Contains("[Application] Quit", states[4]);
        // The quit makes Play stop reading commands, so the final state never runs and the split
        // yields five parts.
        Assert.Equal(5, states.Length);
    }

    [Fact]
    public void TheSdkReadyAfterAResumeShowsTheSessionAdThatPausesTheRun()
    {
        // resume mid-level sets off the SDK ready sequence and the session ad, which pauses the
        // run until the close.
        string output = new GameRun().Play(GameRun.START_LEVEL + "frames 10\nresume\nframes 30\nstate\nclose\nframes 30\nstate\n");

        string[] states = output.Split("> state");
        // states[0] fixes the order the SDK prints in after the resume. Across the whole run,
        // engagement is requested exactly once.
        Assert.Contains("[PSDK] AppIsReady\n[PSDK] Banner Show\n[PSDK] ReportLocation sessionStart\n[PSDK] Show sessionStart", states[0]);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "RequestEngagement"));
        // The angle reached after 10 frames holds through the 30 frames under the ad, and moves
        // only after the close.
        Assert.Contains("player: angle 4.879", states[1]);
        Assert.Contains("[PSDK] Close sessionStart\n[PSDK] Banner Show", states[1]);
        Assert.Contains("player: angle 5.379", states[2]);
    }
}
