// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
namespace TabTale.Plugins.PSDK
{
    public enum AppLifeCycleResumeState
    {
        ResumeWithNoRestart,
        ResumeWithRestart
    }
}
