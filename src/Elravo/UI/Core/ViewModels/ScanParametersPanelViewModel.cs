using Elravo.Common.Descriptor.Device;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン設定パネル
    /// </summary>
    public class ScanParametersPanelViewModel : MvxViewModel
    {
        /// <summary>スキャンするデバイス</summary>
        public DeviceInfoCapability DeviceInfoCapability { get; set; }
    }
}
