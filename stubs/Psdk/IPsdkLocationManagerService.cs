// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkLocationManagerService
    {
        void ReportLocation(string location);

        /// <summary>
        /// False when the location could not show, e.g. because another ad is on screen.
        /// </summary>
        bool Show(string location);
    }
}
