/*
 * Resolves the display string service from a fresh Mvx container and checks that resource keys
 * give their texts, including a numeric EULA version above zero and a format string with a {0}
 * slot, while an unknown key gives null.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class DisplayStringServiceTests
    {
        [Fact]
        public void KeysComeFromTheResourcesAndUnknownKeysGiveNull()
        {
            Mvx.Initialize();
            Mvx.RegisterType<IDisplayStringService, DisplayStringService>();
            var strings = Mvx.Resolve<IDisplayStringService>();

            Assert.Equal("OK", strings.GetString("APP_OK_FUNCTION"));
            Assert.False(string.IsNullOrEmpty(strings.GetString("SCN_ASK_FOR_EULA_CONSENT_MESASGE")));
            Assert.True(int.TryParse(strings.GetString("APP_EULA_VERSION"), out var eulaVersion) && eulaVersion > 0);
            Assert.Contains("{0}", strings.GetString("APP_BOL_AUTH_COMPLETE_MESSAGE"));
            Assert.Null(strings.GetString("NO_SUCH_KEY"));
        }
    }
}
