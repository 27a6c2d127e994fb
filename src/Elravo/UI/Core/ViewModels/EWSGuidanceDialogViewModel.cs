using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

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

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
