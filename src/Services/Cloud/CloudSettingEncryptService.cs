/*
 * Wraps the resolved encryption service to turn a token string into encrypted protobuf bytes and
 * back again. The service type and token type parameters are not used, so every token is handled
 * the same way.
 */
using Elravo.Common.Descriptor.Element;
using Elravo.Common.DI;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.Services.Cloud;
using Google.ProtocolBuffers;

namespace Elravo.UI.Wpf.Services.Cloud
{
    public class CloudSettingEncryptService : ICloudSettingEncryptService
    {
        public ByteString EncryptOrSave(CloudServiceType serviceType, TokenType tokenType, string token)
        {
            return ByteString.CopyFrom(RDI.Resolve<IEncryptionService>().Encrypt(token));
        }

        public string DecryptOrLoad(CloudServiceType serviceType, TokenType tokenType, ByteString encryptedToken)
        {
            return RDI.Resolve<IEncryptionService>().Decrypt(encryptedToken.ToByteArray());
        }
    }
}
