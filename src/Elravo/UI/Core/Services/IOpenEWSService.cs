using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスの Web ページを開く
    /// </summary>
    public interface IOpenEWSService
    {
        /// <summary> アカウントに結び付けられなかった理由を直す管理者のページを開く </summary>
        void OpenAdminPage(DeviceInfoCapability device, SetupErrorType errorType);

        /// <summary> デバイスの Web ページを開く(開けるアドレスがなければ開かない) </summary>
        void Open(DeviceInfoCapability device);
    }
}
