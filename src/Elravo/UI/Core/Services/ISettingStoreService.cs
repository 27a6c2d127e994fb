using System.Collections.Generic;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Workflow;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 設定の保存と読み込み
    /// </summary>
    public interface ISettingStoreService
    {
        void SaveCurrentDevice(DeviceInfoCapability deviceInfo);

        /// <summary> 保存されている選択中のデバイス。なければ null </summary>
        DeviceInfoCapability LoadCurrentDevice();

        /// <summary> ワークフローをIDで保存する(同じIDは上書き) </summary>
        void SaveWorkflow(string uuid, Workflow workflow);

        /// <summary> 保存されているワークフロー(読めないものは除く) </summary>
        IEnumerable<Workflow> LoadWorkflows();
    }
}
