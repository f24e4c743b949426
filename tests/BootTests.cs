/*
 * Plays two launches on one GameRun and checks the printed log: the first sets up the SDK, shows
 * the session-start ad and the title, and logs mission 0; the second reports firstScreen=0 and
 * logs no levelUp.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstStartShowsTheTitleAfterTheSdkBootAndASecondStartIsNotTheFirst()
    {
        var run = new GameRun();

        string first = run.Play("state\nclose\nstate\n");

        Assert.Contains("[PSDK] Setup", first);
        Assert.Contains("[PSDK] Banner Show", first);
        Assert.Contains("[PSDK] Show sessionStart", first);
        Assert.Contains("[PSDK] RequestEngagement needNORMERIX", first);
        Assert.Contains("[PSDK] LogEvent mainScreen {firstScreen=1}", first);
        Assert.Contains("[PSDK] LogEvent levelUp {levelUpName=mission_0_completed, userLevel=0, userScore=0}", first);
        Assert.Contains("title: visible", first);
        Assert.Contains("ad: sessionStart", first);
        // The banner returns on the very next line after the session-start ad closes.
        Assert.Contains("[PSDK] Close sessionStart\n[PSDK] Banner Show", first);

        string second = run.Play("state\n");

        Assert.Contains("[PSDK] LogEvent mainScreen {firstScreen=0}", second);
        Assert.DoesNotContain("LogEvent levelUp", second);
    }
}
