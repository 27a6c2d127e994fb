/*
 * Checks the offer pipeline against the real services wired into the Mvx container. A settable
 * Region stands in for the locale, so the country can change mid-test. The first test writes plain
 * offer sections, encrypts them to the capability's file and checks which offers are read back and
 * shown. The second uses the shared OfferMessageHandlingService list, and the third checks the log
 * strings built by OperationLogInformationManagementService. xUnit builds a new instance for each
 * test, so the constructor and Dispose set up and remove a fresh temp folder and DeviceManager
 * every time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Device;
using Elravo.Functions.Device;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class OfferingTests : IDisposable
    {
        /// <summary> The machine's region is fixed at start under Mono, so the offers' country is set here. </summary>
        private class Region : ILocalizeService
        {
            /// <summary>
            /// Mutable so a test can switch the country; the tests use "US" and "JP".
            /// </summary>
            public string Code { get; set; } = "US";
            public string GetCurrentRegion() => Code;
            public string GetCurrentLanguage() => "en";
            public string GetCurrentUILanguage() => "en";
            /// <summary>
            /// Only "US" counts as inch notation and only "DE" as European, so "JP" is neither.
            /// </summary>
            public bool IsInchNotationArea() => Code == "US";
            public bool IsEuropeanArea() => Code == "DE";
        }

        /// <summary>
        /// A GUID in "N" format (32 hex digits, no hyphens) gives each instance its own folder,
        /// which Dispose deletes recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "elravo-tests-" + Guid.NewGuid().ToString("N"));
        private readonly Region region = new Region();
        private readonly OfferingCapability capability;
        /// <summary>
        /// Its model name matches the Model lists of offers 101, 102, 103, 105 and 106.
        /// </summary>
        private readonly DeviceInfoCapability device = DeviceInfoCapability.CreateBuilder().SetModelName("Rendatix DCP-100").SetSerialNumber("S1").SetUniqueId("U1").Build();

        public OfferingTests()
        {
            Mvx.Initialize();
            // Registered as one instance, so each service that resolves ILocalizeService sees
            // later changes to region.Code.
            Mvx.RegisterSingleton<ILocalizeService>(region);
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<ISettingStoreToXMLService, SettingStoreToXMLService>();
            Mvx.RegisterType<IGetMonthlyAvgCountService, GetMonthlyAvgCntService>();
            Mvx.RegisterType<ISubscriptionService, SubscriptionService>();
            Mvx.RegisterType<IServiceVisibilityChecker, ServiceVisibilityChecker>();
            Mvx.RegisterType<IOfferingCapability, OfferingCapability>();
            // Encryption is registered with RDI, a container separate from Mvx.
            RDI.RegisterType<IEncryptionService, EncryptionService>();
            // ApplicationService.Instance is shared, so Dispose sets this back to null.
            ApplicationService.Instance.DeviceManager = new DeviceManager(folder);
            capability = new OfferingCapability();
        }

        public void Dispose()
        {
            ApplicationService.Instance.DeviceManager = null;
            File.Delete(capability.GetFilePath());
            File.Delete(capability.GetTempFilePath());
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds one INI-style section: "[id]" and then key=value lines joined by CRLF. The extra
        /// text is appended as given, so it must end with its own CRLF.
        /// </summary>
        private static string Offer(string id, string kind, string start, string end, string model, string extra = "")
        {
            return $"[{id}]\r\nKind={kind}\r\nTitle=Offer {id}\r\nMessage=About {id}\r\nStartDate={start}\r\nEndDate={end}\r\nModel={model}\r\nShowList=1\r\n{extra}";
        }

        [Fact]
        public void OfferingFileIsFilteredByDateModelMembershipAndCountry()
        {
            // "past" starts before the test runs, "future" starts later, and "never" serves as a
            // far end date.
            const string past = "2020-01-01T00:00:00+00:00", future = "2098-01-01T00:00:00+00:00", never = "2099-01-01T00:00:00+00:00";
            var plain = Path.Combine(folder, "offering.txt");
            File.WriteAllText(plain,
                Offer("101", "buy_consumables", past, never, "Rendatix DCP-100,Rendatix DCP-200", "RendatixPlusUS=0\r\nAccessUrl=https://shop.test/(ModelNameShort)/(Country)\r\n")
                + Offer("102", "info", past, "2021-01-01T00:00:00+00:00", "Rendatix DCP-100")
                + Offer("103", "info", future, never, "Rendatix DCP-100")
                + Offer("104", "info", past, never, "Rendatix MFC-9")
                + Offer("105", "join_service", past, never, "Rendatix MFC-9, Rendatix DCP-100", "RendatixPlusUS=1\r\n")
                + Offer("106", "info", past, never, "Rendatix DCP-100", "Display=modal_web\r\n"));
            // The capability reads the encrypted copy at GetFilePath, not the plain text.
            capability.Encrypt(capability.GetFilePath(), plain);

            var offers = new List<CheckedOffering>();
            capability.GetOfferingInfo(new List<DeviceInfoCapability> { device }, offers);

            // 102 has ended, 103 has not started, and 104 lists another model. 106 is dated and
            // modelled like the kept offers, and its only extra key is Display=modal_web. The
            // space after the comma in 105's model list still matches.
            Assert.Equal(new[] { "101", "105" }, offers.Select(o => o.Id).ToArray());
            Assert.Equal(OfferKind.BuyConsumable, offers[0].OfferKind);
            capability.Decrypt(capability.GetFilePath(), plain);
            var sections = new List<string>();
            // Reading the file back shows 102, which has ended, removed from the stored file,
            // while 103, which has not started, stays.
            capability.GetSections(plain, sections);
            Assert.DoesNotContain("102", sections);
            Assert.Contains("103", sections);
            Assert.False(File.Exists(capability.GetTempFilePath()));

            // While not enrolled, only 101 (RendatixPlusUS=0) shows. Its URL placeholders become
            // "DCP-100" and "US".
            var shown = capability.ShowOfferingByStatus(offers, device, new DeviceStatus { StatusCode = "0" }, false);
            Assert.Equal("101", shown.Single().Id);
            Assert.Equal("https://shop.test/DCP-100/US", shown[0].ShowUrl);
            // Enrolled, only 105 (RendatixPlusUS=1) shows. The finally block restores the shared
            // flag.
            UserAuthenticationService.Instance.IsEnrollBPlus = true;
            try
            {
                Assert.Equal("105", capability.ShowOfferingByStatus(offers, device, new DeviceStatus { StatusCode = "0" }, false).Single().Id);
            }
            finally
            {
                UserAuthenticationService.Instance.IsEnrollBPlus = false;
            }
            region.Code = "JP";
            Assert.Empty(capability.ShowOfferingByStatus(offers, device, new DeviceStatus { StatusCode = "0" }, false));

            // This model is supported under both "JP" and "US", but DCP-100 is not.
            Assert.True(capability.IsSupportedModel("Rendatix HL-L5210DN series"));
            region.Code = "US";
            Assert.True(capability.IsSupportedModel("Rendatix HL-L5210DN series"));
            Assert.False(capability.IsSupportedModel("Rendatix DCP-100"));
        }

        [Fact]
        public void OfferMessagesAreAddedListedDeduplicatedAndDeleted()
        {
            var service = OfferMessageHandlingService.GetInstance();
            // The service is a singleton, so its list is cleared before and after the test.
            service.GetList().Clear();
            Assert.True(service.Add(new OfferMessage(new CheckedOffering { Id = "7", OfferId = "7", UnRead = true })));
            Assert.True(service.Add(new OfferMessage(new CheckedOffering { Id = "007" })));
            Assert.True(service.Add(new OfferMessage(new CheckedOffering { Id = "12" })));

            // "007" is dropped as the same Id as "7". The return value, 2, equals the number of
            // messages left.
            Assert.Equal(2, service.Optimize());
            Assert.Equal(new[] { "7", "12" }, service.GetList().Select(m => m.Id).ToArray());
            Assert.False(service.GetList()[0].IsAlreadyRead);

            // Returns true even though no message has Id "1" and the count stays 2.
            Assert.True(service.Delete("1"));
            Assert.Equal(2, service.GetList().Count);
            Assert.True(service.Delete("12"));
            Assert.Equal("7", service.GetList().Single().Id);
            service.GetList().Clear();
        }

        [Fact]
        public void OperationLogValueTellsLoginRegistrationConsentAndNotices()
        {
            var service = new OperationLogInformationManagementService();
            // Before any status is set, both a device and null give the same placeholder.
            Assert.Equal("--------", service.GetLogValue(device));
            Assert.Equal("--------", service.GetLogValue(null));

            service.SetBOLLoginStatus(device, true);
            service.SetDeviceBOCStatus(device, true, false);
            service.SetOfferingStatus(device, true, true, false, true);
            Assert.Equal("113-A200", service.GetLogValue(device));

            region.Code = "JP";
            // Under "JP", a watched device context saved for another model changes the next value.
            // Wait blocks until the asynchronous save finishes.
            ApplicationService.Instance.DeviceManager.SaveDeviceContextAsync(new DeviceContext(
                DeviceInfoCapability.CreateBuilder().SetModelName("Rendatix HL-L3240CDW series").SetUniqueId("U2").Build()) { IsWatching = true }).Wait();
            service.SetDeviceBOCStatus(device, null, true);
            service.SetOfferingStatus(device, true, true, false);
            Assert.Equal("131-1400", service.GetLogValue(device));
        }
    }
}
