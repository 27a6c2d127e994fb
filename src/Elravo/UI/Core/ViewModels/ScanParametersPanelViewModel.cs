using Elravo.Common.Descriptor.Device;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン設定パネル
    /// </summary>
    public class ScanParametersPanelViewModel : MvxViewModel
    {
        /// <summary>
        /// パネルをどこで使うか
        /// </summary>
        public enum ScanSettingMode
        {
            /// <summary> プリセットの設定 </summary>
            PresetMode,
            /// <summary> ワークフロー設定の詳細設定 </summary>
            AdvancedSetting_WorkflowSetting,
            /// <summary> 別のワークフロー設定の詳細設定 </summary>
            AdvancedSetting_AnotherWorkflowSetting,
        }

        /// <summary>スキャンするデバイス</summary>
        public DeviceInfoCapability DeviceInfoCapability { get; set; }
    }
}
