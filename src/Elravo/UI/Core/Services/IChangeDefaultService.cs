/*
 * Declares how defaults from an administrator's settings file are applied. The print, scan and
 * save setting methods each take a default of the type they return, plus the context that selects
 * it. The Should methods report which buttons to hide, and two tuple methods return a success flag
 * with a file name or an IP address.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 管理者の設定ファイルで変えた既定値
    /// </summary>
    public interface IChangeDefaultService
    {
        /// <summary> ホーム画面で隠す機能 </summary>
        List<Function> GetHiddenFunctionList();

        /// <summary> 管理者の設定ファイルの場所。なければ空文字 </summary>
        string GetSettingFilePath();

        /// <summary>
        /// The print source is passed along with the default, so the changed default can differ per
        /// source.
        /// </summary>
        PrintProviderParam GetChangedDefaultPrintSetting(PrintProviderParam defaultParam, PrintSource printSource);

        ScanParam GetChangedDefaultScanSetting(ScanParam defaultParam, ScanMode scanMode);

        /// <summary>
        /// scanKeyType is a nullable enum that defaults to null, so callers can leave it out.
        /// </summary>
        FileActionSetting GetChangedDefaultSaveSetting(FileActionSetting defaultSetting, ScanMode scanMode, FileActionSetting.Types.FileActionType fileActionType, PushScanSettingInfo.Types.ScanKeyType? scanKeyType = null);

        List<ExternalAppSetting> GetChangedDefaultSaveApp(FileType fileType);

        bool ShouldHideCreateWorkflowButton();

        bool ShouldHideSelectDeviceButton();

        bool ShouldHidePushScanSettingButton();

        bool IsWorkflowAdmin();

        (bool result, string fileName) GetChangedDefaultStandardFileNameForNormalScan(FileActionSetting.Types.FileActionType fileActionType);

        (bool result, string ipAddress) GetDeviceIPAddress();

        /// <summary>
        /// Takes an already changed scan parameter together with the scan capability, preset type
        /// and device, and returns a ScanParam of the same type.
        /// </summary>
        ScanParam ValidateChangedDefaultScanSetting(ScanParam changedParam, ScanCapability scanCapability, PresetSettingType presetSettingType, DeviceInfoCapability deviceInfo);
    }
}
