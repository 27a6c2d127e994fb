/*
 * Holds the device status shown in the status details dialog and a command that closes the dialog
 * through its service. The view model keeps the object given at construction and never replaces
 * it.
 */
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// デバイスの状態の詳しい情報のダイアログ
    /// </summary>
    public class StatusInformationDialogViewModel : MvxViewModel
    {
        private readonly IStatusInformationDialogService service;

        public StatusInformationDialogViewModel(DeviceStatusDisplayObject deviceStatusDisplayObject, IStatusInformationDialogService service)
        {
            DeviceStatusDisplayObject = deviceStatusDisplayObject;
            this.service = service;
        }

        /// <summary> 表示するデバイスの状態 </summary>
        public DeviceStatusDisplayObject DeviceStatusDisplayObject { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
