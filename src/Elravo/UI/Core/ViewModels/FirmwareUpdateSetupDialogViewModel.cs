/*
 * Dialog model for the firmware auto-update setting. The method choice is written directly into
 * the given setup object, and OK sends it to the device through the service. On success it uploads
 * the setting log if needed and closes. isUpdating is raised for the duration of the device write,
 * so onClosing can keep the window open meanwhile.
 */
using MvvmCross.Core.ViewModels;
using Elravo.Functions.Device;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ファームウェア自動更新設定のダイアログ: 設定の写しを編集し、OK で本体に書き込む
    /// </summary>
    public class FirmwareUpdateSetupDialogViewModel : MvxViewModel
    {
        private readonly IFirmwareUpdateSetupService service;
        /// <summary>
        /// True only while service.Update is running inside OkCommand.
        /// </summary>
        private bool isUpdating;

        public FirmwareUpdateSetupDialogViewModel(IFirmwareUpdateSetupService service, FirmwareUpdateSetup setup)
        {
            this.service = service;
            Setup = setup;
        }

        /// <summary>編集中の設定</summary>
        public FirmwareUpdateSetup Setup { get; }

        /// <summary> 選べる更新のしかた (しない、確かめるだけ、自動で更新する) </summary>
        public System.Collections.Generic.IList<Method> Methods { get; } = new[] { Method.OFF, Method.CHECKONLY, Method.AUTOUPDATE };

        /// <summary>更新方法</summary>
        public Method Method
        {
            get => Setup.Method;
            set
            {
                // Writes straight into the shared Setup object, so the change is visible to
                // whoever holds it even if the dialog is cancelled.
                Setup.Method = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>本体に書き込み、成功したら記録して閉じる (失敗時はサービスがエラーを表示する)</summary>
        public IMvxCommand OkCommand => new MvxCommand(() =>
        {
            // The finally block clears the flag even if Update throws, so the dialog never stays
            // unclosable after a failed write.
            isUpdating = true;
            bool updated;
            try
            {
                updated = service.Update(Setup);
            }
            finally
            {
                isUpdating = false;
            }
            // On a failed update the dialog stays open and nothing is logged.
            if (updated)
            {
                service.UploadFWAutoUpdateSettingLogIfNeeded(Setup);
                service.Dismiss();
            }
        });

        public IMvxCommand CancelCommand => new MvxCommand(() => service.Dismiss());

        /// <summary>閉じるのを止めるか (本体へ書き込み中は閉じない)</summary>
        public bool onClosing()
        {
            // Returns true, which blocks closing, only while the device write is in progress.
            return isUpdating;
        }
    }
}
