/*
 * Tests that drive a fresh GameRun with command scripts from the title screen through a level's
 * start, running, jumping and completion, and then check the printed output. Each test splits the
 * output on "> state" so that states[n] holds what was printed from the n-th state command up to
 * the next one, with states[0] holding everything before the first. After and Between cut other
 * slices by the echoed command markers. Tests that start from saved progress write PlayerPrefs
 * ints with WithPrefs before Play, and read the file back with ReadPrefs.
 */
using Xunit;

public class LevelFlowTests
{
    [Fact]
    public void PlayStartsTheCurrentLevelBehindThePreLevelAd()
    {
        // The first close clears what opens at launch so the title can be clicked. The state
        // before the second close sees the pre-level ad still up, and the second close dismisses
        // it so the level starts.
        string output = new GameRun().Play("close\nclick TitleScreen OnPlayClicked\nstate\nclose\nstate\n");

        // The slice runs from the Play click to the first close after it, so it holds only what
        // that click printed: the ad must show there, and the mission must not start yet.
        string beforeClose = Between(output, "> click TitleScreen", "> close");
        Assert.Contains("[PSDK] Show preLevel", beforeClose);
        Assert.DoesNotContain("missionStarted", beforeClose);
        // LastIndexOf picks the final close, which is the one that dismissed the pre-level ad.
        string started = After(output, "> close");
        Assert.Contains("[PSDK] LogEvent missionStarted {isTutorial=false, missionID=1, missionName=Learn to jump, missionStartedType=new, userScore=0}", started);
        Assert.Contains("hud: visible", started);
        Assert.Contains("text GameRunView/CurrentLevelImage/CurrentLevelText: 1", started);
        Assert.Contains("text GameRunView/ProgressText: 0%", started);
        Assert.Contains("hud badge: RGBA(1.000, 0.420, 0.612, 1.000)", started);
        Assert.Contains("player: angle 4.712 height 0.000 alive", started);
        Assert.Contains("music: Music.Standard (looped)", started);
    }

    [Fact]
    public void ThePlayerRunsJumpsOnATapAndLandsWhileTheLineFills()
    {
        // After START_LEVEL come 60 frames of running, a tap, 8 frames into the jump and 40 more
        // frames to land, with a state taken at each of these moments.
        string output = new GameRun().Play(GameRun.START_LEVEL + "frames 60\nstate\ntap\nframes 8\nstate\nframes 40\nstate\n");

        // The tap comes after the first state, so its jump sounds fall into states[1], while the
        // mid-air height shows in states[2].
        string[] states = output.Split("> state");
        Assert.Contains("player: angle 5.712 height 0.000 alive", states[1]);
        Assert.Contains("text GameRunView/ProgressText: 15%", states[1]);
        Assert.Contains("ring: 1 arcs drawn, 15.9% filled", states[1]);
        Assert.Contains("steps playing", states[1]);
        Assert.Contains("[Audio] Jump\n[Audio] JumpVoice", states[1]);
        // The pattern accepts any height from 0.100 up to 0.999, so the exact arc is not pinned.
        Assert.Matches("height 0\\.[1-9]", states[2]);
        Assert.Contains("steps stopped", states[2]);
        Assert.Contains("[Audio] Grounding", states[2]);
        Assert.Contains("height 0.000 alive", states[3]);
        Assert.Contains("steps playing", states[3]);
    }

    [Fact]
    public void ACompletedLevelLeadsThroughThePostLevelAdToTheNextLevel()
    {
        // WIN_FIRST_LEVEL wins the level. The close after the first state dismisses the post-level
        // ad, and two frames later the post-game screen and the rate-us popup are up. Later
        // dismisses the popup so the start button can be clicked.
        string output = new GameRun().Play(GameRun.START_LEVEL + GameRun.WIN_FIRST_LEVEL + "state\nclose\nframes 2\nstate\nclick RateUsPopup OnLaterButtonClicked\n" +
                                           "click PostGameRunScreen OnStartLevelClicked\nstate\n");

        Assert.Contains("[PSDK] SetPlayerScore YOUR_LEADERBOARD_ID 1", output);
        Assert.Contains("[PSDK] LogEvent levelUp {levelUpName=mission_1_completed, userLevel=1, userScore=100}", output);
        Assert.Contains("[PSDK] LogEvent missionCompleted {isTutorial=false, missionID=1", output);
        Assert.Contains("[Audio] LevelWin", output);
        Assert.Contains("[Audio] LevelUp", output);
        Assert.Contains("music: WinMusic", output);
        string[] states = output.Split("> state");
        Assert.Contains("ad: postLevel", states[1]);
        Assert.Contains("post-game screen: hidden", states[1]);
        Assert.Contains("post-game screen: visible (next)", states[2]);
        Assert.Contains("text PostGameRunScreen/CurrentLevel: Level 2", states[2]);
        Assert.Contains("popup: RateUsPopup", states[2]);
        Assert.Contains("[PSDK] LogEvent missionStarted {isTutorial=false, missionID=2, missionName=Rolling stones, missionStartedType=new, userScore=0}", states[2]);
        // The start click on the post-game screen printed level 2's missionStarted into states[2]
        // with no pre-level ad, unlike Play on the title screen.
        Assert.DoesNotContain("Show preLevel", states[2]);
        Assert.Contains("hud: visible", states[3]);
        Assert.Contains("music: Music.Slow (looped)", states[3]);
    }

    [Fact]
    public void CompletingTheLastLevelShowsTheEndAndATapBringsTheTitleBack()
    {
        // Starting from a saved currentLevel of 4 puts the run on the level whose completion leads
        // to the closing narrative, and bestLevel reads 5 afterwards.
        var run = new GameRun().WithPrefs("\"currentLevel\":4");

        // Pressing, holding for 400 frames, releasing and waiting 90 frames finishes this level.
        // The tap after the first state dismisses the narrative.
        string output = run.Play(GameRun.START_LEVEL + "press\nframes 400\nrelease\nframes 90\nstate\ntap\nstate\n");

        string[] states = output.Split("> state");
        Assert.Contains("text NarrativeView/Text: New Levels Coming Soon!", states[1]);
        Assert.Contains("title: visible", states[2]);
        Assert.Contains("hud: hidden", states[2]);
        Assert.Contains("player: none", states[2]);
        Assert.Contains("\"bestLevel\": 5", run.ReadPrefs());
    }

    private static string After(string text, string marker)
    {
        // The slice starts at the final occurrence of the marker. If the marker is absent,
        // LastIndexOf returns -1 and Substring throws.
        return text.Substring(text.LastIndexOf(marker));
    }

    private static string Between(string text, string start, string end)
    {
        int startIndex = text.IndexOf(start);
        // The length runs to the first end marker found after the start marker. If either marker
        // is missing, an index of -1 makes Substring throw.
        return text.Substring(startIndex, text.IndexOf(end, startIndex + start.Length) - startIndex);
    }
}
