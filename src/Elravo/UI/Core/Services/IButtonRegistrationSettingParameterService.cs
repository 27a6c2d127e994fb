using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Workflow;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスのボタンに登録するワークフローの設定
    /// </summary>
    public interface IButtonRegistrationSettingParameterService
    {
        /// <summary> ボタンにまだ何も登録されていないときに使うワークフロー </summary>
        Workflow GetDefaultButtonRegistrationParam(int buttonNumber, ScanCapability scanCapability, DeviceInfoCapability deviceInfoCapability);
    }
}
