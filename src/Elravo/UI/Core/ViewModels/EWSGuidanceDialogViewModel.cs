/*
 * Guidance dialog that points to the device's web page. The text is looked up by device category
 * on each read and is empty without a context. OpenCommand is disabled while Context is null,
 * which also keeps its action from reading a null context.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// デバイスの Web ページの案内ダイアログ
    /// </summary>
    public class EWSGuidanceDialogViewModel : MvxViewModel
    {
        private readonly IEWSGuidanceDialogService service;

        public EWSGuidanceDialogViewModel(IEWSGuidanceDialogService service, DeviceContext context)
        {
            this.service = service;
            Context = context;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceContext Context { get; }

        /// <summary> 案内の文言 </summary>
        public string Text => Context == null ? string.Empty : Mvx.Resolve<IDisplayNameService>().GetMachineSettingButtonTitle(Context.DeviceInfoCapability.Category);

        /// <summary> デバイスの Web ページを開く </summary>
        public IMvxCommand OpenCommand => new MvxCommand(() => Mvx.Resolve<IOpenEWSService>().Open(Context.DeviceInfoCapability), () => Context != null);

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
