/*
 * Checks the model tables behind IDeviceTableService: which model names are supported, monitored
 * and allowed push scan, and how an unknown model is treated with and without the
 * CanSelectAllDevice customisation on ApplicationService.Instance.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class DeviceTableServiceTests
    {
        /// <summary>
        /// Initialises Mvx again on each call, so each test resolves a fresh table service.
        /// </summary>
        private static IDeviceTableService Resolve()
        {
            Mvx.Initialize();
            Mvx.RegisterType<IDeviceTableService, DeviceTableService>();
            return Mvx.Resolve<IDeviceTableService>();
        }

        [Fact]
        public void TablesAnswerSupportMonitoringAndPushScan()
        {
            var table = Resolve();

            Assert.True(table.Supports("DCP-7090"));
            // Lookup ignores case, so lower-case dcp-7090 matches too.
            Assert.True(table.Supports("dcp-7090"));
            Assert.True(table.Supports("ADS-2400N"));
            Assert.True(table.SupportsMonitoring("DCP-7090"));
            Assert.False(table.SupportsMonitoring("ADS-2400N"));

            Assert.True(table.SupportsPushScan("ADS-2200e"));
            // Push scan depends on the exact name: ADS-2200e allows it, ADS-2200 does not.
            Assert.False(table.SupportsPushScan("ADS-2200"));
            Assert.False(table.SupportsPushScan("ADS-1350W"));
            Assert.True(table.SupportsPushScan("ADS-1800W"));
        }

        [Fact]
        public void UnknownModelIsUnsupportedUnlessEveryDeviceMayBeSelected()
        {
            var table = Resolve();

            Assert.False(table.Supports("XY-1000"));
            Assert.False(table.SupportsMonitoring("XY-1000"));
            // An unknown model is not supported, but push scan is not refused for it.
            Assert.True(table.SupportsPushScan("XY-1000"));

            // The flag is shared static state, so finally resets it for other tests.
            ApplicationService.Instance.FeatureCustomizeSetting.CanSelectAllDevice = true;
            try
            {
                Assert.True(table.Supports("XY-1000"));
                Assert.False(table.SupportsMonitoring("XY-1000"));
            }
            finally
            {
                ApplicationService.Instance.FeatureCustomizeSetting.CanSelectAllDevice = false;
            }
        }
    }
}
