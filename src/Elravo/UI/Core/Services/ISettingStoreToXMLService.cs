/*
 * Saves and loads application, scan-save, workflow, remaining-page and supply status settings as
 * XML. Most save methods return a bool, but SaveWorkflowSetting returns a FileSystemError. Each of
 * the two delete methods takes the IFileService to use.
 */
using System.Collections.Generic;
using Elravo.UI.Core.ValueObjects;
using static Elravo.Functions.Device.DeviceStatus;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 設定を XML で保存し、読み込む
    /// </summary>
    public interface ISettingStoreToXMLService
    {
        bool SaveScanSaveSetting(ScanSaveSetting param);
        ScanSaveSetting LoadScanSaveSetting();
        bool SaveApplicationSetting(ApplicationSetting param);
        ApplicationSetting LoadApplicationSetting();
        bool DeleteApplicationSetting(IFileService fileService);
        FileSystemError SaveWorkflowSetting(WorkflowSetting param);
        WorkflowSetting LoadWorkflowSetting();
        bool SaveRemainingPageSetting(RemainingPageSetting param);
        RemainingPageSetting LoadRemainingPageSetting();
        bool DeleteRemainingPageSetting(IFileService fileService);
        bool SaveCurrentDeviceSupplyStatus(List<SupplyStatus> supplyStatusList);
        List<SupplyStatus> LoadCurrentDeviceSupplyStatus();
        /// <summary>
        /// Read-only path of the workflow setting file.
        /// </summary>
        string WorkflowSettingFilePath { get; }
    }
}
