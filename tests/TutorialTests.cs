/*
 * Tests of the first level's tap prompts and of the tutorial popup's pages, which replay short
 * scripted runs and flip when dragged. The prompt tests compare the player line before and after a
 * wait to show that the run is frozen at a prompt. The page tests read the per-page lines that
 * state prints and the "page:" lines in the output.
 */
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Opens the tutorial popup from the menu without starting a level.
    /// </summary>
    private const string OPEN_TUTORIAL_POPUP = "close\nclick HudView OnMenuButtonClicked\nclick MenuPopup OnTutorialButtonClicked\n";

    [Fact]
    public void TheFirstLevelWaitsAtEachPromptUntilATapJumps()
    {
        string output = new GameRun().Play(GameRun.START_LEVEL + "frames 200\nstate\nframes 60\nstate\ntap\nframes 5\nstate\n");

        string[] states = output.Split("> state");
        // The first tutorial step is logged before the first state, during the 200 frames that
        // reach the prompt.
        Assert.Contains("[PSDK] LogEvent tutorialStep {stepType=mandatory, tutorialName=FTUE, tutorialStepID=1, tutorialStepName=jumpOver1, userScore=3", states[0]);
        Assert.Contains("text TutorialLabel: Tap to jump!", states[1]);
        // The 30 characters from "player:" capture the angle and height at the prompt. Finding
        // them unchanged after 60 more frames shows that the run waits, and their absence after
        // the tap shows that it moved on.
        string waitingPlayer = states[1].Substring(states[1].IndexOf("player:"), 30);
        Assert.Contains(waitingPlayer, states[2]);
        Assert.Contains("[Audio] Jump", states[2]);
        Assert.DoesNotContain("TutorialLabel", states[3]);
        Assert.DoesNotContain(waitingPlayer, states[3]);
    }

    [Fact]
    public void LaterLevelsHaveNoPrompts()
    {
        string output = new GameRun().WithPrefs("\"currentLevel\":1").Play(GameRun.START_LEVEL + "frames 250\n");

        Assert.DoesNotContain("tutorialStep", output);
        // On the level after the first, 250 frames pass with no tutorial step, and the run logs
        // terminationReason rectangle_0.
        Assert.Contains("terminationReason=rectangle_0", output);
    }

    [Fact]
    public void ThePagesReplayTheirScriptsLapAfterLapAndStartOverWhenShownAgain()
    {
        // Waits of 135, 38, 204 and 60 frames sample the pages at points in a lap. Back then
        // closes the popup, and the tutorial button opens it again.
        string output = new GameRun().Play(OPEN_TUTORIAL_POPUP + "frames 135\nstate\nframes 38\nstate\nframes 204\nstate\nframes 60\nstate\n" +
                                           "back\nstate\nclick MenuPopup OnTutorialButtonClicked\nstate\n");

        string[] states = output.Split("> state");
        // In the second page's jump range only its player jumps.
        Assert.Contains("tutorial 1: player angle 5.801 height 0.000, entities 1", states[1]);
        Assert.Matches("tutorial 2: player angle 5.801 height 0.0[1-9][0-9]*, entities 2", states[1]);
        // Past zero only the third page's range, which wraps, still holds the jump.
        Assert.Matches("tutorial 2: player angle 0.151 height 0.000, entities 2", states[2]);
        Assert.Matches("tutorial 3: player angle 0.151 height 0.[0-9]*[1-9][0-9]*, entities 3", states[2]);
        // The lap ends where it began, full, and waits a second before the fill starts anew.
        Assert.Contains("tutorial 1: player angle 3.534 height 0.000, entities 1, fill 100.0%", states[3]);
        Assert.Contains("tutorial 1: player angle 3.551 height 0.000, entities 1, fill 0.3%", states[4]);
        // With the popup closed the third page has no player and no entities. Reopened, it matches
        // what a fresh lap showed in states[4].
        Assert.Contains("tutorial 3: player none, entities 0", states[5]);
        Assert.Contains("tutorial 3: player angle 3.551 height 0.000, entities 3, fill 0.3%", states[6]);
    }

    [Fact]
    public void DraggingFlipsOnePageAtATimeWithinTheEnds()
    {
        // Each drag is followed by 30 frames so that the scroll settles before the next drag.
        const string SETTLE = "frames 30\n";
        string output = new GameRun().Play(OPEN_TUTORIAL_POPUP + "frames 1\ndrag PagingScroll 100\n" + SETTLE +
                                           "drag PagingScroll -100\n" + SETTLE + "drag PagingScroll -10\n" + SETTLE +
                                           "drag PagingScroll -100\n" + SETTLE + "drag PagingScroll -100\n" + SETTLE +
                                           "drag PagingScroll 100\n" + SETTLE + "drag PagingScroll 10\n" + SETTLE +
                                           "drag PagingScroll 100\n" + SETTLE + "drag PagingScroll -500\n");

        // Each drag prints one page line. A drag of 100 steps back a page and -100 steps forward,
        // except at the first or last page. Drags of 10 or -10 leave the page as it is, and the
        // final -500 ends on page 3.
        Assert.Equal(new[] { "1", "2", "2", "3", "3", "2", "2", "1", "3" },
                     System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(
                         System.Text.RegularExpressions.Regex.Matches(output, "page: ([0-9])"), match => match.Groups[1].Value)));
    }
}
