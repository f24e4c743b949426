/*
 * Forwards login, logout and the logged-in check to the PSDK social service. From construction on,
 * it relays the SDK's logged-in and logged-out events to the inherited notifications.
 */
using TabTale.Plugins.PSDK;

public class PsdkGpgsLoginService : GpgsLoginService
{
    public PsdkGpgsLoginService()
    {
        PsdkSingleton<PsdkEventSystem>.Instance.onSocialLoggedInEvent += NotifyLoggedIn;
        PsdkSingleton<PsdkEventSystem>.Instance.onSocialLoggedOutEvent += NotifyLoggedOut;
    }

    public override void Login()
    {
        PSDKMgr.Instance.GetSocial().Login();
    }

    public override void Logout()
    {
        PSDKMgr.Instance.GetSocial().Logout();
    }

    public override bool IsLoggedIn()
    {
        return PSDKMgr.Instance.GetSocial().IsLoggedIn();
    }
}
