/*
 * Holds what a sign-in dialog needs: the target device, the error that called for sign-in and the
 * scan to continue with afterwards. All three are set once in the constructor, and closing only
 * asks the dialog service to dismiss.
 */
using Elravo.Common.Error;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// サインインのダイアログ
    /// </summary>
    public class UserAuthenticationDialogViewModel : MvxViewModel
    {
        private readonly IUserAuthenticationDialogService service;

        /// <summary>
        /// Every value is stored as given, with no null checks, and the view reads them through
        /// read-only properties.
        /// </summary>
        public UserAuthenticationDialogViewModel(IUserAuthenticationDialogService service, DeviceContext context, ElravoCoreErrorCode elravoErrorCode, System.Action scanAction)
        {
            this.service = service;
            Context = context;
            ElravoErrorCode = elravoErrorCode;
            ScanAction = scanAction;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceContext Context { get; }

        /// <summary> サインインを求めたエラー </summary>
        public ElravoCoreErrorCode ElravoErrorCode { get; }

        /// <summary> サインインの後に続けるスキャン </summary>
        public System.Action ScanAction { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
