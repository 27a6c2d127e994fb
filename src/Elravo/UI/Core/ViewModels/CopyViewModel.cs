/*
 * Copy screen for the current device. Start reads the device's copy capability and builds one
 * setting row for each setting type the filtering service keeps. ExecuteCommand turns those rows
 * and the copy count into a CopyJobSetting, sends it to the device, and then either returns home
 * or shows an error dialog. Start has to run first; otherwise the rows are empty and the job
 * carries only the copy count.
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
    /// コピー画面: 選択中のデバイスのコピーの設定と部数。実行ボタンでデバイスがコピーする
    /// </summary>
    public class CopyViewModel : MvxViewModel
    {
        private readonly INavigationService navigationService;
        private readonly IDisplayNameService displayNameService;
        /// <summary>
        /// Starts empty so ExecuteCommand can loop over it even when Start returned early without a
        /// device.
        /// </summary>
        private IList<SettingDisplayObject> parameterListItemsSource = new List<SettingDisplayObject>();

        public CopyViewModel(INavigationService navigationService, IDisplayNameService displayNameService)
        {
            this.navigationService = navigationService;
            this.displayNameService = displayNameService;
        }

        /// <summary> 選べるコピーの設定 </summary>
        public IList<SettingDisplayObject> ParameterListItemsSource
        {
            get => parameterListItemsSource;
            private set => SetProperty(ref parameterListItemsSource, value);
        }

        /// <summary> 部数 </summary>
        public int Copies { get; set; } = 1;

        /// <summary> 実行ボタンの名前 </summary>
        public string FunctionName => Mvx.Resolve<IFunctionDisplayService>().GetDisplayName(Function.Copy);

        /// <summary> 実行ボタン: 部数が 0 なら知らせ、でなければデバイスがコピーする。済んだらホーム画面へ、だめならその理由を知らせる </summary>
        public IMvxCommand ExecuteCommand => new MvxCommand(() =>
        {
            var errorMessageService = Mvx.Resolve<IErrorMessageService>();
            // Zero copies is rejected with an error dialog before any device call is made.
            if (Copies == 0)
            {
                new ErrorDialogManager().ShowError(errorMessageService.GetNumberOfCopiesIsZeroErrorInfo());
                return;
            }
            // Read again at execution time, so the job goes to whichever device is current now,
            // which may not be the one Start used.
            var deviceInfo = ApplicationService.Instance.CurrentDevice;
            var setting = new CopyJobSetting { Copies = Copies };
            foreach (var row in ParameterListItemsSource)
            {
                // Rows of any other setting type are skipped, so only color mode and paper size
                // reach the job.
                if (row.SettingType == SettingType.COPY_COLOR_TYPE)
                {
                    setting.ColorMode = row.GetSelectedValue(setting.ColorMode);
                }
                else if (row.SettingType == SettingType.COPY_PAPER_SIZE)
                {
                    setting.PaperSize = row.GetSelectedValue(setting.PaperSize);
                }
            }
            // Any code other than Success shows the copy error with the device info and keeps the
            // user on this screen.
            var result = RDI.Resolve<IADKCopy>().Copy(deviceInfo, setting);
            if (result != ElravoCoreErrorCode.Success)
            {
                new ErrorDialogManager().ShowError(errorMessageService.GetCopyErrorInfo(result, deviceInfo));
                return;
            }
            // Reached only after a successful copy.
            navigationService.MoveTo(Pages.HomePage);
        });

        /// <summary> ホーム画面へ </summary>
        public IMvxCommand HomeCommand => new MvxCommand(() => navigationService.MoveTo(Pages.HomePage));

        /// <summary> 画面を出した: 選択中のデバイスがコピーできる値で、設定を並べる </summary>
        public override void Start()
        {
            var deviceInfo = ApplicationService.Instance.CurrentDevice;
            // With no current device the list stays as it was, which is empty on the first start,
            // so the screen shows no settings.
            if (deviceInfo == null)
            {
                return;
            }
            UICopyCapability capability;
            // The provider is disposed as soon as the capability has been converted for the UI.
            using (var copyProvider = new CopyProvider(deviceInfo))
            {
                capability = UICopyCapability.CreateUICopyCapability(copyProvider.GetCopyCapability().Result);
            }
            var localizeService = Mvx.Resolve<ILocalizeService>();
            // Each kept type becomes a row in filter order. The color type gets the device's color
            // modes with CopyColorMode.COLOR and the plain name lookup. Every other type is built
            // from the paper size list with CopyPaperSize.A4 and names localized through
            // ILocalizeService. Example: if the filter keeps COPY_COLOR_TYPE and COPY_PAPER_SIZE,
            // two rows result.
            ParameterListItemsSource = Mvx.Resolve<ISettingTypeFilteringService>().Filtering(capability)
                .Select(settingType => settingType == SettingType.COPY_COLOR_TYPE
                    ? SettingDisplayObject.Create(settingType, displayNameService.Get(settingType), capability.ColorModeList, CopyColorMode.COLOR, displayNameService.Get)
                    : SettingDisplayObject.Create(settingType, displayNameService.Get(settingType), capability.PaperSizeList, CopyPaperSize.A4, size => displayNameService.Get(size, localizeService)))
                .ToList();
        }
    }
}
