/*
 * Chooses default folder paths for scan output, workflow export and indexing, resolving its
 * services from the MvvmCross container on each call. File action types that have a dedicated
 * store map to folders from DataStoreServiceUtil over IDataStoreService, and other types use the
 * document folder from IShortcutListService. After logging a failure, each lookup falls back to
 * the Windows personal documents folder from SpecialFolderService. GetIndexDefaultPath adds
 * further fallbacks, ending with an empty string.
 */
using System.IO;
using Elravo.UI.Core.Services;
using MvvmCross.Platform;
using Elravo.Common.Log;

namespace Elravo.UI.Wpf.Services
{
    public class DefaultDirectoryService : IDefaultDirectoryService
    {
        /// <summary>
        /// isPushScan never affects the chosen path; it is only written to the log when a lookup
        /// fails.
        /// </summary>
        public string GetPath(Elravo.Common.Descriptor.Application.FileActionSetting.Types.FileActionType fileActionType, bool isPushScan = false)
        {
            try
            {
                var dsrv = Mvx.Resolve<IDataStoreService>();
                switch (fileActionType)
                {
                    case Elravo.Common.Descriptor.Application.FileActionSetting.Types.FileActionType.SaveToLocal:
                        return DataStoreServiceUtil.GetScanToAppDirectory(dsrv).Path;
                    case Elravo.Common.Descriptor.Application.FileActionSetting.Types.FileActionType.AttachToEmail:
                        return DataStoreServiceUtil.GetAttachToEmailDirectory(dsrv).Path;
                    case Elravo.Common.Descriptor.Application.FileActionSetting.Types.FileActionType.ScanToCloud:
                        return DataStoreServiceUtil.GetScanToCloudDirectory(dsrv).Path;
                    case Elravo.Common.Descriptor.Application.FileActionSetting.Types.FileActionType.ScanToSharePoint:
                        return DataStoreServiceUtil.GetScanToSharePointDirectory(dsrv).Path;
                    case Elravo.Common.Descriptor.Application.FileActionSetting.Types.FileActionType.ScanToEmail:
                        return DataStoreServiceUtil.GetScanToEmailDirectory(dsrv).Path;
                    case Elravo.Common.Descriptor.Application.FileActionSetting.Types.FileActionType.ScanToFtpServer:
                        return DataStoreServiceUtil.GetScanToFTPServerDirectory(dsrv).Path;
                    case Elravo.Common.Descriptor.Application.FileActionSetting.Types.FileActionType.ScanToSharepointCloud:
                        return DataStoreServiceUtil.GetScanToSharePointOnlineDirectory(dsrv).Path;
                    default:
                        // Any action type not listed above uses the shortcut list document folder.
                        // If that throws, the personal documents folder is returned without
                        // checking that it exists.
                        try
                        {
                            return Mvx.Resolve<IShortcutListService>().GetDocumentFolder().Directory.Path;
                        }catch(System.Exception ex)
                        {
                            LogOutput.LogWriteAsync(LogOutput.Event.Ja, "In GetPath for SaveToLocal", new object[] { ex, fileActionType, isPushScan });
                            return SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_PERSONAL);
                        }
                }
            }
            catch(System.Exception ex)
            {
                // Catches failures from resolving IDataStoreService or from the store lookups. If
                // a lookup returns null, reading .Path throws and also ends up here.
                LogOutput.LogWriteAsync(LogOutput.Event.Ja, "In GetPath ", new object[] { ex, fileActionType, isPushScan });
                return SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_PERSONAL);
            }
        }

        public string GetWorkflowExportPath()
        {
            // Always the personal documents folder, with no existence check or further fallback,
            // unlike GetIndexDefaultPath.
            return SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_PERSONAL);
        }

        /// <summary>
        /// Tries three sources in order. First the shortcut list document folder, returned without
        /// an existence check. Then the personal documents folder, if it exists. Then any root
        /// directory IFileVisitService reports as available. When all fail it returns string.Empty,
        /// so callers must handle an empty path.
        /// </summary>
        public string GetIndexDefaultPath()
        {
            try
            {
                return Mvx.Resolve<IShortcutListService>().GetDocumentFolder().Directory.Path;
            }
            catch (System.Exception ex)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Ja, "In GetPath for Index", new object[] { ex });

                string personalDocDir = SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_PERSONAL);
                if(!string.IsNullOrEmpty(personalDocDir) && Directory.Exists(personalDocDir))
                {
                    return personalDocDir;
                }

                try
                {
                    string anyDir = Mvx.Resolve<IFileVisitService>().GetAnyAvailableRootDirectory().Path;
                    if(!string.IsNullOrEmpty(anyDir) && Directory.Exists(anyDir))
                    {
                        return anyDir;
                    }
                }
                catch (System.Exception ex2)
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Ja, "Failed to get fallback directory via GetAnyAvailableRootDirectory", LogOutput.oc(ex2))
                        .ConfigureAwait(false);
                }

                return string.Empty;
            }
        }
    }
}
