/*
 * Edits and stores the setting of one device scan key. The constructor reads that key's entry from
 * the device's saved key settings, padded with defaults, and picks the email, open-by-app or save
 * editor from its action type. SaveCommand validates the file name and replaces only that key's
 * file action inside a fresh copy of the merged list. It then marks push scan as set, writes the
 * list to the device context and persists it, closing only on success.
 */
using System.Linq;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// デバイスのスキャンキーひとつの設定: スキャンしたものの扱い(保存、アプリで開く、メールに添付)を決めて、デバイスの記録に保存する
    /// </summary>
    public class PushScanSettingDialogViewModel : MvxViewModel
    {
        private readonly IPushScanSettingDialogService service;
        /// <summary>
        /// The key's entry as read at construction; on save its other fields are kept and only its
        /// file action is replaced.
        /// </summary>
        private readonly PushScanSettingInfo.Types.ScanKeySetting keySetting;

        public PushScanSettingDialogViewModel(IPushScanSettingDialogService service, DeviceContext context, PushScanSettingInfo.Types.ScanKeyType scanKeyType)
        {
            this.service = service;
            Context = context;
            ScanKeyType = scanKeyType;
            // The enum value is used as the list index, so the merged list must reach that index;
            // GetScanKeySettings fills missing keys from the defaults for this.
            keySetting = GetScanKeySettings().ScanKeySettingsList[(int)scanKeyType];
            var container = new FileActionSettingContainer(keySetting.FileActionSetting);
            var fileTypes = Mvx.Resolve<IScanFileTypeService>().GetScanFileTypeList(scanKeyType);
            // SEND gets the email editor, REVIEW_IMAGE the open-by-app editor, and any other type,
            // the save type included, gets the save editor.
            switch (keySetting.FileActionSetting.FileActionType)
            {
                case FileActionSetting.Types.FileActionType.SEND:
                    SettingViewModel = new EmailActionSettingViewModel(container, fileTypes, null, ScanMode.PushScan);
                    break;
                case FileActionSetting.Types.FileActionType.REVIEW_IMAGE:
                    SettingViewModel = new OpenByAppActionSettingViewModel(container, fileTypes, ScanMode.PushScan);
                    break;
                default:
                    SettingViewModel = new SaveActionSettingViewModel(container, fileTypes, null, ScanMode.PushScan);
                    break;
            }
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceContext Context { get; }

        /// <summary> 設定するスキャンキー </summary>
        public PushScanSettingInfo.Types.ScanKeyType ScanKeyType { get; }

        /// <summary> キーの動作の設定 </summary>
        public FileActionSettingViewModelBase SettingViewModel { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());

        /// <summary> ファイル名を確かめてから、キーの設定をデバイスの記録に保存して閉じる(だめなとき、保存できなければその知らせ) </summary>
        public IMvxCommand SaveCommand => new MvxCommand(() =>
        {
            var fileNameError = Mvx.Resolve<INameValidationService>().ValidateFileName(SettingViewModel.FileSaveSettingViewModel.FileName);
            if (fileNameError != FileNameError.None)
            {
                // Returns without Dismiss, so the dialog stays open and the name can be corrected.
                new ErrorDialogManager().ShowError(Mvx.Resolve<IErrorMessageService>().GetErrorInfo(fileNameError, null));
                return;
            }
            // The list is merged again from the context, so entries for other keys come from its
            // current record rather than from construction time.
            var settings = GetScanKeySettings().ToBuilder()
                .SetScanKeySettings((int)ScanKeyType, keySetting.ToBuilder().SetFileActionSetting(SettingViewModel.CreateFileActionSetting()).Build())
                .SetIsSetPushScan(true)
                .Build();
            Context.PushScanSettingInfo = settings;
            try
            {
                // Wait reports a faulted update as an AggregateException, which is the type caught
                // here.
                ApplicationService.Instance.DeviceManager.UpdateDeviceContextAsync(Context).Wait();
            }
            catch (System.AggregateException)
            {
                // No Dismiss on this path, so the user can try saving again.
                new ErrorDialogManager().ShowError(Mvx.Resolve<IErrorMessageService>().GetPushScanSettingErrorInfo());
                return;
            }
            service.Dismiss();
        });

        /// <summary>
        /// デバイスのキーごとの設定: 保存されていればそれ、足りないキーは既定の設定
        /// </summary>
        private PushScanSettingInfo GetScanKeySettings()
        {
            // A device with no saved record or capability falls back to the protobuf default
            // instances.
            var saved = Context.PushScanSettingInfo ?? PushScanSettingInfo.DefaultInstance;
            var scanCapability = Context.ScanCapability ?? ScanCapability.DefaultInstance;
            var scanParam = Mvx.Resolve<IDefaultSettingService>().GetDefaultScanSettings(Context.DeviceInfoCapability, Mvx.Resolve<ILocalizeService>(),
                scanCapability, PresetSettingType.None, ScanMode.PushScan);
            var defaults = PushScanSettingInfoExt.SetScanKeySettingList(PushScanSettingInfo.DefaultInstance, scanParam, scanCapability, Context.DeviceInfoCapability);
            // Saved entries come first and defaults fill in only past the saved count: with 2
            // saved and 4 defaults the result is saved[0], saved[1], defaults[2], defaults[3].
            return saved.ToBuilder().ClearScanKeySettings()
                .AddRangeScanKeySettings(saved.ScanKeySettingsList.Concat(defaults.ScanKeySettingsList.Skip(saved.ScanKeySettingsCount)))
                .Build();
        }
    }
}
