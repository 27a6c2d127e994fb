using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog
{
    /// <summary>
    /// 詳細スキャン設定ダイアログ
    /// </summary>
    public class AdvancedScanSettingViewModel : MvxViewModel
    {
        private readonly IAdvancedScanSettingDialogService service;
        private readonly AdvancedScanSettingCategory initCategory;
        private AdvancedScanSettingCategory selectedCategory;

        public AdvancedScanSettingViewModel(IAdvancedScanSettingDialogService service, UIScanDisplayCapability capabilities,
            UIScanDisplaySetting currentSettings, UIScanDisplaySetting defaultUISetting,
            ScanParametersPanelViewModel scanParametersPanelViewModel, DeviceInfoCapability deviceInfoCapability,
            AdvancedScanSettingCategory initCategory)
        {
            this.service = service;
            Capabilities = capabilities;
            CurrentSettings = currentSettings;
            DefaultUISetting = defaultUISetting;
            ScanParametersPanelViewModel = scanParametersPanelViewModel;
            DeviceInfoCapability = deviceInfoCapability;
            this.initCategory = initCategory;
        }

        public UIScanDisplayCapability Capabilities { get; }

        public UIScanDisplaySetting CurrentSettings { get; }

        public UIScanDisplaySetting DefaultUISetting { get; }

        public ScanParametersPanelViewModel ScanParametersPanelViewModel { get; }

        public DeviceInfoCapability DeviceInfoCapability { get; }

        /// <summary>選択中の項目</summary>
        public AdvancedScanSettingCategory SelectedCategory
        {
            get => selectedCategory;
            set => SetProperty(ref selectedCategory, value);
        }

        /// <summary>画面表示時: 最初に開く項目を選ぶ</summary>
        public IMvxCommand ViewLoadedCommand => new MvxCommand(() => SelectedCategory = initCategory);

        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());

        /// <summary>閉じるのを止めるか</summary>
        public bool OnClosing()
        {
            return false;
        }
    }
}
