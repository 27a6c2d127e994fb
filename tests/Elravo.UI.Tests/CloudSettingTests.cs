/*
 * Checks two cloud-setting services: a token stored through CloudSettingEncryptService comes back
 * unchanged after a round trip, and CloudParameterHandler hands out an OAuth client id, secret and
 * local redirect URL for three service types and refuses a fourth.
 */
using System;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.DI;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.Services.Cloud;
using Elravo.UI.Wpf.Services.Cloud;
using Xunit;

namespace Elravo.UI.Tests
{
    public class CloudSettingTests
    {
        [Fact]
        public void TokensAreStoredEncryptedAndReadBack()
        {
            // The encryption implementation is registered in RDI ahead of use, since
            // CloudSettingEncryptService takes no dependencies through its constructor.
            RDI.RegisterType<IEncryptionService, EncryptionService>();
            var service = new CloudSettingEncryptService();

            var stored = service.EncryptOrSave(CloudServiceType.OneDrive, TokenType.RefreshToken, "refresh-me");
            // Decoding the stored bytes as UTF-8 must not give back the plain token, so the value
            // is not kept as readable text.
            Assert.NotEqual("refresh-me", System.Text.Encoding.UTF8.GetString(stored.ToByteArray()));
            Assert.Equal("refresh-me", service.DecryptOrLoad(CloudServiceType.OneDrive, TokenType.RefreshToken, stored));
        }

        [Fact]
        public void EachKnownCloudServiceHasItsOAuthClientAndOthersAreRefused()
        {
            var parameters = new CloudParameterHandler();

            foreach (var service in new[] { CloudServiceType.GoogleDrive, CloudServiceType.OneDrive, CloudServiceType.Dropbox })
            {
                Assert.False(string.IsNullOrEmpty(parameters.GetClientId(service)));
                Assert.False(string.IsNullOrEmpty(parameters.GetClientSecret(service)));
                Assert.StartsWith("http://localhost:", parameters.GetRedirectUrl(service));
            }
            // A service type outside the three handled here throws NotImplementedException rather
            // than returning an empty id.
            Assert.Throws<NotImplementedException>(() => parameters.GetClientId(CloudServiceType.Evernote));
        }
    }
}
