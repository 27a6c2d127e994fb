using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 稼働ログに書く、デバイスごとの状態
    /// </summary>
    public interface IOperationLogInformationManagementService
    {
        /// <summary> クラウドにログインしているか(null なら変えない) </summary>
        void SetBOLLoginStatus(DeviceInfoCapability deviceInfo, bool? isBOLLogin);
    }
}
