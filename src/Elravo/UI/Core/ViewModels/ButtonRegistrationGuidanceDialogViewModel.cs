/*
 * Backs the button registration guidance dialog. It holds the device context it concerns and
 * closes through the dialog service it is given.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ボタン登録の案内ダイアログ
    /// </summary>
    public class ButtonRegistrationGuidanceDialogViewModel : MvxViewModel
    {
        private readonly IButtonRegistrationGuidanceDialogService service;

        public ButtonRegistrationGuidanceDialogViewModel(IButtonRegistrationGuidanceDialogService service, DeviceContext context)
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
