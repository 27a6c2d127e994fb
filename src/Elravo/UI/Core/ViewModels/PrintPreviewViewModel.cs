/*
 * Drives the print preview screen. Init takes the file paths and the source kind. Start asks the
 * current device for its print capability and builds the selectable setting rows from it. The
 * rows' choices are folded back into CurrentSetting before the detail dialog opens and before
 * printing. The detail dialog reports back through PrintDetailSettingChanged, which replaces
 * CurrentSetting and rebuilds the rows. Printing sends the paths and the setting to the current
 * device and goes home on success.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.ADK;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Error;
using Elravo.Functions.BaseFunc;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 印刷プレビュー: 選んだファイルのページ、選択中のデバイスの印刷設定と詳細設定。実行ボタンでデバイスが印刷する
    /// </summary>
    public class PrintPreviewViewModel : MvxViewModel, IPrintDetailSettingDialogListener
    {
        private readonly INavigationService navigationService;
        private readonly IDisplayNameService displayNameService;
        private int column = 1;
        /// <summary>
        /// Remains this empty capability if Start returns early for lack of a device, and the
        /// detail dialog then receives it as is.
        /// </summary>
        private UIPrintCapability capability = new UIPrintCapability();
        /// <summary>
        /// Starts empty, so syncing before any rows are built leaves CurrentSetting untouched.
        /// </summary>
        private IList<SettingDisplayObject> parameterListItemsSource = new List<SettingDisplayObject>();

        public PrintPreviewViewModel(INavigationService navigationService, IDisplayNameService displayNameService)
        {
            this.navigationService = navigationService;
            this.displayNameService = displayNameService;
        }

        /// <summary> プレビューの列の数 (ページの画像を読む幅を決める) </summary>
        public int Column
        {
            get => column;
            set => SetProperty(ref column, value);
        }

        /// <summary> 印刷するファイル (ファイルひとつがページひとつ) </summary>
        public IList<string> Pages { get; private set; } = new List<string>();

        /// <summary> 写真か文書か </summary>
        public PrintSource PrintSource { get; private set; }

        /// <summary> 今の印刷設定 </summary>
        public UIPrintSetting CurrentSetting { get; private set; } = new UIPrintSetting();

        /// <summary> プレビューの幅 (今のレイアウトの) </summary>
        public int PreviewWidth => Mvx.Resolve<IPrintPreviewParameterService>().GetPreviewWidth(CurrentSetting.Layout);

        /// <summary> プレビューの高さ (今のレイアウトの) </summary>
        public int PreviewHeight => Mvx.Resolve<IPrintPreviewParameterService>().GetPreviewHeight(CurrentSetting.Layout);

        /// <summary> 選べる印刷設定 </summary>
        public IList<SettingDisplayObject> ParameterListItemsSource
        {
            get => parameterListItemsSource;
            private set => SetProperty(ref parameterListItemsSource, value);
        }

        /// <summary> 実行ボタンの名前 </summary>
        public string FunctionName => displayNameService.Get(Function.Print);

        /// <summary> 印刷の詳細設定のダイアログ </summary>
        public IMvxCommand DetailCommand => new MvxCommand(() =>
        {
            // Folds the rows' current choices in first, so the dialog starts from what the user
            // picked on this screen.
            SyncCurrentSetting();
            // The dialog gets what CurrentSetting.Copy returns rather than CurrentSetting itself,
            // plus a fresh UIPrintSetting as its default. CurrentSetting changes only when the
            // dialog reports back.
            Mvx.Resolve<IPrintDetailSettingDialogService>().Show(this, capability, CurrentSetting.Copy(), new UIPrintSetting());
        });

        /// <summary> 実行ボタン: 選んだ設定でデバイスが印刷する。済んだらホーム画面へ、だめならその理由を知らせる </summary>
        public IMvxCommand ExecuteCommand => new MvxCommand(() =>
        {
            SyncCurrentSetting();
            var deviceInfo = ApplicationService.Instance.CurrentDevice;
            // デバイスを選んでいなければ印刷できない (印刷のエラー)
            var result = deviceInfo == null ? ElravoCoreErrorCode.ElravoCoreErrorGeneric : RDI.Resolve<IADKPrint>().Print(deviceInfo, Pages, CurrentSetting.CreatePrintJobSetting());
            if (result != ElravoCoreErrorCode.Success)
            {
                // The error info is built from the code and the device, which is null in the
                // no-device case, and the screen stays where it is.
                new ErrorDialogManager().ShowError(Mvx.Resolve<IErrorMessageService>().GetPrintErrorInfo(result, deviceInfo));
                return;
            }
            navigationService.MoveTo(Services.Pages.HomePage);
        });

        /// <summary> ホーム画面へ </summary>
        public IMvxCommand HomeCommand => new MvxCommand(() => navigationService.MoveTo(Services.Pages.HomePage));

        /// <summary>
        /// A null file list becomes an empty one, so Pages is not null after Init.
        /// </summary>
        public void Init(IList<string> files, PrintSource printSource)
        {
            Pages = files ?? new List<string>();
            PrintSource = printSource;
        }

        /// <summary> 画面を出した: 選択中のデバイスが印刷できる値で、設定を並べる </summary>
        public override void Start()
        {
            var deviceInfo = ApplicationService.Instance.CurrentDevice;
            // Without a device no rows are built, and ParameterListItemsSource stays empty.
            if (deviceInfo == null)
            {
                return;
            }
            // The provider is disposed as soon as the capability is read; only the converted
            // UIPrintCapability is kept.
            using (var printProvider = new PrintProvider(deviceInfo))
            {
                capability = UIPrintCapability.CreateUIPrintCapability(printProvider.GetPrintCapability().Result);
            }
            LoadSettingRows();
        }

        /// <summary> 詳細設定のダイアログの OK: その設定にし、設定を並べ直す </summary>
        public void PrintDetailSettingChanged(UIPrintSetting setting)
        {
            CurrentSetting = setting;
            LoadSettingRows();
            // PreviewWidth and PreviewHeight are computed from CurrentSetting.Layout with no
            // backing field, so they need these explicit notifications after the setting is
            // replaced.
            RaisePropertyChanged(nameof(PreviewWidth));
            RaisePropertyChanged(nameof(PreviewHeight));
        }

        /// <summary> デバイスが印刷できる値で、今の設定を選んだ設定を並べる </summary>
        private void LoadSettingRows()
        {
            var localizeService = Mvx.Resolve<ILocalizeService>();
            // The filtering service decides which setting types appear for this capability and
            // print source. Each type becomes a row offering the capability's list for it,
            // preselected from CurrentSetting, with a function that names its values.
            ParameterListItemsSource = Mvx.Resolve<ISettingTypeFilteringService>().Filtering(capability, PrintSource).Select(settingType =>
            {
                var name = displayNameService.Get(settingType);
                switch (settingType)
                {
                    case SettingType.PAPER_TYPE:
                        return SettingDisplayObject.Create(settingType, name, capability.MediaTypeList, CurrentSetting.MediaType, displayNameService.Get);
                    case SettingType.PAPER_SIZE:
                        // Paper size names also need the localize service, so this case wraps the
                        // call in a lambda instead of passing a name method directly.
                        return SettingDisplayObject.Create(settingType, name, capability.MediaSizeList, CurrentSetting.MediaSize, size => displayNameService.Get(size, localizeService));
                    case SettingType.BORDERLESS:
                        return SettingDisplayObject.Create(settingType, name, capability.BorderlessList, CurrentSetting.Borderless, displayNameService.GetBorderless);
                    case SettingType.PRINT_COLOR_TYPE:
                        return SettingDisplayObject.Create(settingType, name, capability.PrintColorTypeList, CurrentSetting.PrintColor, displayNameService.Get);
                    case SettingType.LAYOUT_TYPE:
                        return SettingDisplayObject.Create(settingType, name, capability.LayoutTypeList, CurrentSetting.Layout, displayNameService.Get);
                    default:
                        // Any type other than the five named cases is built as a duplex row.
                        return SettingDisplayObject.Create(settingType, name, capability.DuplexList, CurrentSetting.Duplex, displayNameService.Get);
                }
            }).ToList();
            // Reading the new rows back makes CurrentSetting agree with what they now show.
            SyncCurrentSetting();
        }

        /// <summary> 選んだ値を今の設定に写す </summary>
        private void SyncCurrentSetting()
        {
            // Each row writes one field of CurrentSetting, passing that field's present value to
            // GetSelectedValue; with no rows nothing changes.
            foreach (var setting in ParameterListItemsSource)
            {
                switch (setting.SettingType)
                {
                    case SettingType.PAPER_TYPE:
                        CurrentSetting.MediaType = setting.GetSelectedValue(CurrentSetting.MediaType);
                        break;
                    case SettingType.PAPER_SIZE:
                        CurrentSetting.MediaSize = setting.GetSelectedValue(CurrentSetting.MediaSize);
                        break;
                    case SettingType.BORDERLESS:
                        CurrentSetting.Borderless = setting.GetSelectedValue(CurrentSetting.Borderless);
                        break;
                    case SettingType.PRINT_COLOR_TYPE:
                        CurrentSetting.PrintColor = setting.GetSelectedValue(CurrentSetting.PrintColor);
                        break;
                    case SettingType.LAYOUT_TYPE:
                        CurrentSetting.Layout = setting.GetSelectedValue(CurrentSetting.Layout);
                        break;
                    default:
                        CurrentSetting.Duplex = setting.GetSelectedValue(CurrentSetting.Duplex);
                        break;
                }
            }
        }
    }
}
