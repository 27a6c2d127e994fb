/*
 * Drives the advanced scan setting dialog. It edits a UIScanDisplaySetting handed in by the scan
 * parameters panel and shows one page for the selected category. The constructor builds the
 * category list from the capabilities and the panel's preset mode. It also fills the basic page
 * with rows the panel creates. Those rows hold their edits until SaveCommand copies them into
 * CurrentSettings and passes the result back to the panel. The drop-out color dialog and the
 * option dialogs report back through the listener interfaces this class implements. The first
 * category is applied only when the view runs ViewLoadedCommand.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog.OptionDialog;
using MvvmCross.Platform;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog
{
    /// <summary>
    /// 詳細スキャン設定ダイアログ
    /// </summary>
    public class AdvancedScanSettingViewModel : MvxViewModel, IDropOutCustomColorDialogServiceListener, IAdvancedScanOptionSettingDialogListener
    {
        private readonly IAdvancedScanSettingDialogService service;
        /// <summary>
        /// Kept until ViewLoadedCommand applies it, so SelectedPage is null before the view loads.
        /// </summary>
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
            // The list reflects the panel's preset mode at construction and is not rebuilt later.
            // The panel must be non-null here, because its mode and CreateSettingRows are used
            // during construction.
            Categories = Mvx.Resolve<IAdvancedScanSettingCategoryService>()
                .GetCategoryList(capabilities, ScanParametersPanelViewModel.ScanSettingMode.PresetMode, deviceInfoCapability).ToList();
            // The imprinter page gets the same CurrentSettings instance, so its OK writes go
            // straight into the settings that SaveCommand later sends.
            ImprinterSetting = new ImprinterSettingViewModel { CurrentUIScanDisplaySetting = currentSettings };
            // Rows are added to the page's existing collection because ScanBasicSetting has no
            // setter.
            foreach (var row in ScanParametersPanelViewModel.CreateSettingRows(capabilities, currentSettings))
            {
                ScanBasicSetting.SettingDisplayObjectCollection.Add(row);
            }
        }

        /// <summary>設定の項目</summary>
        public IList<AdvancedScanSettingCategory> Categories { get; }

        /// <summary>基本設定のページ</summary>
        public ScanBasicSettingViewModel ScanBasicSetting { get; } = new ScanBasicSettingViewModel();

        /// <summary>インデックスファイルのページ</summary>
        public IndexSettingViewModel IndexSetting { get; } = new IndexSettingViewModel();

        /// <summary>選んでいる項目のページ (ページのない項目は null)</summary>
        public object SelectedPage
        {
            get
            {
                // Four categories share the basic page. Any other category, including Index's
                // neighbours with no page, gives null.
                switch (SelectedCategory)
                {
                    case AdvancedScanSettingCategory.BasicScan:
                    case AdvancedScanSettingCategory.OriginalSize:
                    case AdvancedScanSettingCategory.Format:
                    case AdvancedScanSettingCategory.Resolution:
                        return ScanBasicSetting;
                    case AdvancedScanSettingCategory.Index:
                        return IndexSetting;
                    default:
                        return null;
                }
            }
        }

        /// <summary>インプリンターのオプションの設定</summary>
        public ImprinterSettingViewModel ImprinterSetting { get; }

        /// <summary>設定をパネルに戻して閉じる</summary>
        public IMvxCommand SaveCommand => new MvxCommand(() =>
        {
            // The rows must be copied into CurrentSettings before GenerateBack reads it; otherwise
            // edits on the basic page would not reach the panel.
            ScanParametersPanelViewModel.CopySelectedValues(ScanBasicSetting.SettingDisplayObjectCollection, CurrentSettings);
            ScanParametersPanelViewModel?.ApplyAdvancedSetting(Mvx.Resolve<IScanDisplaySettingGenerateService>().GenerateBack(CurrentSettings));
            // The dialog is dismissed only after the panel has received the settings.
            service.Dismiss();
        });

        /// <summary>ドロップアウトする色を選ぶダイアログ (まだ選んでいなければ既定の色で開く)</summary>
        public IMvxCommand DropOutColorCommand => new MvxCommand(() =>
            RDI.Resolve<IDropOutCustomColorDialogService>().ShowDialog(CurrentSettings.DropOutCustmColor ?? DropOutCustomColor.DefaultInstance, this));

        /// <summary>オプションの設定のダイアログ</summary>
        public IMvxCommand OptionCommand => new MvxCommand<AdvancedScanOptionSettingViewModelBase>(option =>
            Mvx.Resolve<IAdvancedScanOptionSettingDialogService>().Show(this, option));

        /// <summary>ドロップアウトする色が選ばれた</summary>
        public void ColorSelected(DropOutCustomColor color)
        {
            // Called by the drop-out color dialog through the listener interface. It writes
            // directly into the CurrentSettings object given to the constructor.
            CurrentSettings.DropOutCustmColor = color;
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
            set
            {
                // SelectedPage is computed from the category, so its change has to be raised by
                // hand after every set.
                SetProperty(ref selectedCategory, value);
                RaisePropertyChanged(nameof(SelectedPage));
            }
        }

        /// <summary>画面表示時: 最初に開く項目を選ぶ</summary>
        public IMvxCommand ViewLoadedCommand => new MvxCommand(() => SelectedCategory = initCategory);

        /// <summary>
        /// Closes without copying rows or calling ApplyAdvancedSetting, so edits on the basic page
        /// go nowhere.
        /// </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());

        /// <summary>閉じるのを止めるか</summary>
        public bool OnClosing()
        {
            // Returning false lets the window close.
            return false;
        }
    }
}
