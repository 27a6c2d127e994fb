/*
 * Declares the sign-in dialog, shown for a device with an error code and a scan action callback;
 * GetLoggedInUserName gives the signed-in user's name.
 */
using Elravo.Common.Error;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// サインインのダイアログ
    /// </summary>
    public interface IUserAuthenticationDialogService
    {
        void Show(DeviceContext context, ElravoCoreErrorCode elravoErrorCode, System.Action scanAction);
        void Dismiss();
        string GetLoggedInUserName();
    }
}
