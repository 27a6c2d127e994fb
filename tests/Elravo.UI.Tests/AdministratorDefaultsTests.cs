/*
 * Checks the home function lists, their display names and the administrator-default service when
 * only the services registered here exist. The constructor empties the Mvx container and registers
 * the data store service before every test, because xUnit builds a new instance of the class for
 * each test. The first test builds function lists from device capabilities and from no device. The
 * second shows that, with no administrator file, the default settings come back unchanged, and
 * that the feature customisation file alone can hide a function. The third traces a changed scan
 * setting as it is cut back to what the device offers.
 */
using System.IO;
using System.Linq;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.DI;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    /// <summary>
    /// The administrator's settings file is read with the Windows profile API (P/Invoke), which Mono
    /// does not have: these tests take the paths that run without it.
    /// </summary>
    public class AdministratorDefaultsTests
    {
        /// <summary>
        /// Mvx.Initialize replaces the whole registration table, so nothing registered by an
        /// earlier test or test class is left in the Mvx container.
        /// </summary>
        public AdministratorDefaultsTests()
        {
            Mvx.Initialize();
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            RDI.RegisterType<IFeatureCustomizeSettingService, FeatureCustomizeSettingService>();
        }

        [Fact]
        public void HomeFunctionsAreThoseTheDeviceHasAndNothingHides()
        {
            // These registrations last only until the constructor runs again for the next test, so
            // the other tests here build their services without them.
            Mvx.RegisterType<ILocalizeService, LocalizeService>();
            Mvx.RegisterType<ISettingStoreToXMLService, SettingStoreToXMLService>();
            Mvx.RegisterType<ISubscriptionService, SubscriptionService>();
            Mvx.RegisterType<IServiceVisibilityChecker, ServiceVisibilityChecker>();
            var service = new FunctionListService();
            var device = DeviceInfoCapability.CreateBuilder().SetModelName("Stand-in Scanner")
                .AddSupportedFunctions(DeviceInfoCapability.Types.SupportFunction.Scan).AddSupportedFunctions(DeviceInfoCapability.Types.SupportFunction.Copy).Build();

            // The device reports Scan and then Copy, and the list keeps that order. With a null
            // device the list falls back to Print and Scan.
            Assert.Equal(new[] { Function.Scan, Function.Copy }, service.GetFunctionList(device).ToArray());
            Assert.Equal(new[] { Function.Print, Function.Scan }, service.GetFunctionList(null).ToArray());
            Assert.Equal(new[] { Function.Scan }, service.GetWFLFunctionList(null).ToArray());
            // ApplicationService.Instance is one shared object, so the flag is put back in
            // finally; otherwise later tests would also see the extra entry.
            ApplicationService.Instance.IsShowBuySuppliesButton = true;
            try
            {
                // With the buy-supplies flag on, BasketIn is added after the device's functions,
                // so it is the last item.
                Assert.Equal(Function.BasketIn, service.GetFunctionList(device).Last());
            }
            finally
            {
                ApplicationService.Instance.IsShowBuySuppliesButton = false;
            }

            var display = new FunctionDisplayService();
            Assert.Equal("Start scan process", display.GetDisplayName(Function.Scan));
            // Fax has no display name in this service, so it gives "Unknown".
            Assert.Equal("Unknown", display.GetDisplayName(Function.Fax));
        }

        [Fact]
        public void WithoutTheAdministratorFileTheDefaultsStay()
        {
            var service = new ChangeDefaultService();
            var defaultScan = ScanParam.CreateBuilder().SetScanColorType(ScanColorType.Gray).Build();
            var defaultSave = FileActionSetting.CreateBuilder().SetCurrentFileType(FileType.Pdf).Build();

            // An empty path means the administrator's settings file was not found, which is what
            // makes the later asserts take the default paths.
            Assert.Equal(string.Empty, service.GetSettingFilePath());
            // Assert.Same requires the very default object to come back, not an equal copy, when
            // no administrator file changes it.
            Assert.Same(defaultScan, service.GetChangedDefaultScanSetting(defaultScan, ScanMode.BasicScan));
            Assert.Same(defaultSave, service.GetChangedDefaultSaveSetting(defaultSave, ScanMode.BasicScan, FileActionSetting.Types.FileActionType.SAVE));
            Assert.Empty(service.GetHiddenFunctionList());

            // The feature customisation file hides the service referrals even without the administrator's file.
            var featureFile = Path.Combine(Mvx.Resolve<IDataStoreService>().GetUserApplicationDataDirectory().Path, "FeatureCustomizeSetting");
            // The file goes in the user application data directory of the DataStoreService
            // registered in the constructor. Its single key switches off service referrals.
            File.WriteAllText(featureFile, "{\"DisableServiceReferrals\":true}");
            try
            {
                // Assert.Single requires exactly one hidden function, and that function must be
                // Service.
                Assert.Equal(Function.Service, Assert.Single(service.GetHiddenFunctionList()));
            }
            finally
            {
                // Deleting the file in finally stops it from hiding Service in later tests or
                // later runs that use the same directory.
                File.Delete(featureFile);
            }
        }

        [Fact]
        public void ChangedScanSettingIsBroughtBackToWhatTheDeviceOffers()
        {
            // The device offers Color and Mono, only 300×300 dpi, and only A4.
            var capability = ScanCapability.CreateBuilder()
                .AddScanColorTypes(ScanColorType.Color).AddScanColorTypes(ScanColorType.Mono)
                .AddResolutions(Resolution.CreateBuilder().SetXdpi(300).SetYdpi(300).Build())
                .AddDocumentSizes(DocumentSize.A4)
                .Build();
            // The changed setting asks for Mono, 1200 dpi, Legal paper and auto deskew. The color
            // is offered, while the resolution and the size are not.
            var changed = ScanParam.CreateBuilder()
                .SetScanColorType(ScanColorType.Mono)
                .SetResolution(Resolution.CreateBuilder().SetXdpi(1200).SetYdpi(1200).Build())
                .SetScanDocument(ScanDocument.CreateBuilder().SetDocumentSize(DocumentSize.Legal).Build())
                .SetScanAdvancedSettings(ScanAdvancedOption.CreateBuilder().SetAutoDeskew(true).Build())
                .Build();

            var valid = new ChangeDefaultService().ValidateChangedDefaultScanSetting(changed, capability, PresetSettingType.None, DeviceInfoCapability.CreateBuilder().SetModelName("Stand-in Scanner").Build());

            Assert.Equal(ScanColorType.Mono, valid.ScanColorType);
            // 1200 dpi is not offered, so it is replaced by 300, the one resolution the capability
            // lists.
            Assert.Equal(300, valid.Resolution.Xdpi);
            // Legal is not offered, so it becomes A4, the only document size.
            Assert.Equal(DocumentSize.A4, valid.ScanDocument.DocumentSize);
            // The capability lists no advanced options, yet auto deskew survives, so validation
            // leaves these options as they were.
            Assert.True(valid.ScanAdvancedSettings.AutoDeskew);
        }
    }
}
