/*
 * Builds the default push scan setting for each scan key of a device. For every key type it picks
 * a file action and file type and creates a save setting that points at the default folder. It
 * then lets the change-default service replace that save setting and appends the result.
 * CreateDefaultFileActionSetting is the shared factory for the save setting. Both methods resolve
 * services through Mvx, so the container must be ready before they run.
 */
using System;
using System.Linq;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using MvvmCross.Platform;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスのスキャンキーの設定
    /// </summary>
    public static class PushScanSettingInfoExt
    {
        /// <summary>
        /// キーごと(キーの種類の番号の順)の既定の設定を加える: スキャンの設定と、保存(ファイルは PDF で保存、
        /// イメージと OCR は JPEG と PDF をアプリで開く、メールは JPEG を添付)。保存先は既定のフォルダ。管理者の既定の設定があればそれに変える
        /// </summary>
        public static PushScanSettingInfo SetScanKeySettingList(PushScanSettingInfo settingInfo, ScanParam scanParam, ScanCapability scanCapability, DeviceInfoCapability deviceInfo)
        {
            // ToBuilder starts from settingInfo's contents, so existing key settings stay and the
            // new ones are appended after them.
            var builder = settingInfo.ToBuilder();
            var changeDefaultService = Mvx.Resolve<IChangeDefaultService>();
            // Enum.GetValues returns one entry per name, so Distinct drops repeats when names
            // share a value. The order follows the numeric values.
            foreach (var keyType in Enum.GetValues(typeof(PushScanSettingInfo.Types.ScanKeyType)).Cast<PushScanSettingInfo.Types.ScanKeyType>().Distinct())
            {
                // File maps to (SAVE, PDF) and Email to (SEND, JPEG). Every other key type reviews
                // in an application, as JPEG for Image and PDF otherwise, so any other key yields
                // (REVIEW_IMAGE, PDF).
                var (actionType, fileType) =
                    keyType == PushScanSettingInfo.Types.ScanKeyType.File ? (FileActionSetting.Types.FileActionType.SAVE, FileType.PDF)
                    : keyType == PushScanSettingInfo.Types.ScanKeyType.Email ? (FileActionSetting.Types.FileActionType.SEND, FileType.JPEG)
                    : (FileActionSetting.Types.FileActionType.REVIEW_IMAGE, keyType == PushScanSettingInfo.Types.ScanKeyType.Image ? FileType.JPEG : FileType.PDF);
                var fileActionSetting = CreateDefaultFileActionSetting(actionType, fileType);
                // Every key gets the same scanParam. The change-default service receives PushScan,
                // the action type and the key type, so its replacement may differ per key.
                builder.AddScanKeySettings(PushScanSettingInfo.Types.ScanKeySetting.CreateBuilder()
                    .SetScanParam(scanParam)
                    .SetFileActionSetting(changeDefaultService.GetChangedDefaultSaveSetting(fileActionSetting, ScanMode.PushScan, actionType, keyType))
                    .Build());
            }
            return builder.Build();
        }

        /// <summary>
        /// デバイスから始めるスキャンの既定の保存: その種類の既定のフォルダに、そのファイル形式で
        /// </summary>
        public static FileActionSetting CreateDefaultFileActionSetting(FileActionSetting.Types.FileActionType actionType, FileType fileType)
        {
            // The one fileType becomes both the current file type and the save option, so the two
            // always agree. The folder comes from the default directory service for the action
            // type.
            return FileActionSetting.CreateBuilder()
                .SetFileActionType(actionType)
                .SetCurrentFileType(fileType)
                .AddParamsByFileType(FileActionParam.CreateBuilder()
                    .SetFileSaveSetting(FileSaveSetting.CreateBuilder()
                        .SetFileTypeOption(fileType)
                        .SetOutputDirectory(Mvx.Resolve<IDefaultDirectoryService>().GetPath(actionType, true))
                        .Build())
                    .Build())
                .Build();
        }
    }
}
