/*
 * Declares the two token kinds and a contract that turns a cloud service's access or refresh token
 * into a protobuf ByteString and back, keyed by service and token kind.
 */
using Elravo.Common.Descriptor.Element;
using Google.ProtocolBuffers;

namespace Elravo.UI.Core.Services.Cloud
{
    /// <summary>
    /// クラウドのトークンの種類
    /// </summary>
    public enum TokenType
    {
        AccessToken,
        RefreshToken,
    }

    /// <summary>
    /// クラウドのトークンの暗号化と復号
    /// </summary>
    public interface ICloudSettingEncryptService
    {
        ByteString EncryptOrSave(CloudServiceType serviceType, TokenType tokenType, string token);

        string DecryptOrLoad(CloudServiceType serviceType, TokenType tokenType, ByteString encryptedToken);
    }
}
