/*
 * Backs the dialog that links a device to an account. LinkCommand hands the work to the setup
 * service and gives Dismiss as the callback that closes the dialog. CancelCommand marks the view
 * as closing, waits for the abort, then closes.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// デバイスとアカウントを結び付けるダイアログ
    /// </summary>
    public class BocBolLinkViewModel : MvxViewModel
    {
        private readonly IBocBolLinkDialogService service;
        private readonly IServiceSetupBase setupService;

        public BocBolLinkViewModel(IBocBolLinkDialogService service, DeviceContext context, IServiceSetupBase setupService)
        {
            this.service = service;
            this.setupService = setupService;
            Context = context;
        }

        /// <summary> 結び付けるデバイス </summary>
        public DeviceContext Context { get; }

        /// <summary> 結び付けを始める(終わればダイアログを閉じる) </summary>
        public IMvxCommand LinkCommand => new MvxCommand(() => setupService.LinkBocBol(Context, service.Dismiss));

        /// <summary> 結び付けをやめて閉じる </summary>
        public IMvxCommand CancelCommand => new MvxCommand(async () =>
        {
            // The flag is set before the abort starts, and the dialog is dismissed only after the
            // abort has finished.
            setupService.IsClosingBocBolLinkView = true;
            await setupService.AbortLinkBocBol();
            service.Dismiss();
        });
    }
}
