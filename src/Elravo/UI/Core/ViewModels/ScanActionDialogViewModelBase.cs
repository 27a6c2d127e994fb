using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の動作のダイアログの共通部分
    /// </summary>
    public abstract class ScanActionDialogViewModelBase : MvxViewModel
    {
        protected ScanActionDialogViewModelBase(IScanActionDialogService service, ScannedData scannedData, FileActionSettingContainer settingContainer)
        {
            Service = service;
            ScannedData = scannedData;
            SettingContainer = settingContainer;
        }

        protected IScanActionDialogService Service { get; }

        /// <summary> スキャンして得たもの </summary>
        public ScannedData ScannedData { get; }

        /// <summary> 動作の設定 </summary>
        public FileActionSettingContainer SettingContainer { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => Service.Dismiss());
    }
}
