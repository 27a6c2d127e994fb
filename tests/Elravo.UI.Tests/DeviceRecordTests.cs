/*
 * Exercises the device record kept on disk and the services around it. Each test gets a fresh temp
 * folder and a newly initialised Mvx container holding the data store, file, setting store and
 * default directory services. Dispose clears the shared DeviceManager on
 * ApplicationService.Instance and deletes the folder. One DeviceManager writes records and a new
 * one on the same folder reads them, so only what reaches the files survives. The demo device
 * comes from an XML config file, high-end flags are written back into the stored list, and the
 * chosen current device outlives its service instance.
 */
using System;
using System.IO;
using System.Linq;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class DeviceRecordTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps each instance's records apart, and xUnit creates a new
        /// class instance per test, so each test starts with an empty history.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "elravo-tests-" + Guid.NewGuid().ToString("N"));

        public DeviceRecordTests()
        {
            Directory.CreateDirectory(folder);
            // Initialises the static Mvx container before registering the services that the tested
            // code resolves from it.
            Mvx.Initialize();
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<ISettingStoreService, SettingStoreService>();
            Mvx.RegisterType<IDefaultDirectoryService, DefaultDirectoryService>();
        }

        public void Dispose()
        {
            // Clears the manager that HighEndModelsAreMarkedInTheStoredDeviceList puts on the
            // shared singleton, so later tests do not see a manager on a deleted folder.
            ApplicationService.Instance.DeviceManager = null;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The serial number is the model name plus "-1", e.g. Device("Kept") has serial "Kept-1",
        /// which ChosenDeviceIsKeptForTheNextStart checks.
        /// </summary>
        private static DeviceInfoCapability Device(string model, params DeviceInfoCapability.Types.SupportFunction[] functions)
        {
            var builder = DeviceInfoCapability.CreateBuilder().SetModelName(model).SetSerialNumber(model + "-1");
            foreach (var function in functions)
            {
                builder.AddSupportedFunctions(function);
            }
            return builder.Build();
        }

        [Fact]
        public void WholeDeviceRecordIsReadBackAtTheNextStart()
        {
            var pushScan = PushScanSettingInfo.CreateBuilder().SetIsSetPushScan(true)
                .AddScanKeySettings(PushScanSettingInfo.Types.ScanKeySetting.CreateBuilder().SetFileActionSetting(FileActionSetting.CreateBuilder().SetShouldOpenDirectory(true).Build())).Build();
            var context = new DeviceContext(Device("Kept")) { PushScanSettingInfo = pushScan, IsWatching = true };
            // Wait blocks until the asynchronous save has finished, so the second DeviceManager
            // reads a complete record.
            new DeviceManager(folder).SaveDeviceContextAsync(context).Wait();

            // A new manager on the same folder sees only what was persisted, and Single requires
            // exactly one record.
            var restored = new DeviceManager(folder).DeviceHistoryList.Single();

            Assert.Equal("Kept", restored.DeviceInfoCapability.ModelName);
            Assert.Equal(pushScan, restored.PushScanSettingInfo);
            Assert.True(restored.IsWatching);
            // ScanActionSetting was never set, so it must come back null.
            Assert.Null(restored.ScanActionSetting);
        }

        [Fact]
        public void DemoDeviceIsReadFromTheConfigFile()
        {
            var file = Path.Combine(folder, DemoModeService.DemoConfigFileName);
            // Minimal config: as the asserts below show, Interface 1 maps to
            // ConnectionType.Network, DeviceCategory 0 to MFP, and the spaces around the
            // description are trimmed to "Desk".
            File.WriteAllText(file, "<Config><Device><DeviceDescription> Desk </DeviceDescription><UniqueId>localhost</UniqueId>"
                + "<ModelName>Demo MFP</ModelName><Interface>1</Interface><DeviceCategory>0</DeviceCategory></Device></Config>");

            var device = new DemoModeService(file).GetDeviceInfo();

            Assert.Equal("Demo MFP", device.ModelName);
            Assert.Equal(DeviceInfoCapability.Types.DeviceCategory.MFP, device.Category);
            Assert.Equal(ConnectionType.Network, device.ConnectionInfo.Interface);
            Assert.Equal("Desk", device.ConnectionInfo.NodeName);
            Assert.Contains(DeviceInfoCapability.Types.SupportFunction.DeviceScan, device.SupportedFunctionsList);

            // A config without a Device element yields null.
            File.WriteAllText(file, "<Config><Other/></Config>");
            Assert.Null(new DemoModeService(file).GetDeviceInfo());
        }

        [Fact]
        public void HighEndModelsAreMarkedInTheStoredDeviceList()
        {
            var manager = new DeviceManager(folder);
            manager.SaveDeviceContextAsync(new DeviceContext(Device("Colour", DeviceInfoCapability.Types.SupportFunction.ColorMatch))).Wait();
            manager.SaveDeviceContextAsync(new DeviceContext(Device("Plain", DeviceInfoCapability.Types.SupportFunction.Scan))).Wait();
            // CheckHighEndModelService is given the manager through ApplicationService.Instance,
            // here one on the same folder.
            ApplicationService.Instance.DeviceManager = new DeviceManager(folder);

            new CheckHighEndModelService().CheckHighEndModel();

            // Reads the flags back with a fresh manager, so they must have been saved and not just
            // set in memory; the ColorMatch device counts as high-end and the Scan-only one does
            // not.
            var stored = new DeviceManager(folder).DeviceHistoryList.ToDictionary(c => c.DeviceInfoCapability.ModelName, c => c.DeviceInfoCapability.IsHighEndModel);
            Assert.True(stored["Colour"]);
            Assert.False(stored["Plain"]);
        }

        [Fact]
        public void DefaultSaveFolderOfAnActionIsItsOwnDataFolder()
        {
            var path = Mvx.Resolve<IDefaultDirectoryService>().GetPath(FileActionSetting.Types.FileActionType.SEND);

            // For SEND the default folder is AttachToEmail under the user application data
            // directory, and it must exist after the call.
            Assert.Equal(Path.Combine(Mvx.Resolve<IDataStoreService>().GetUserApplicationDataDirectory().Path, "AttachToEmail"), path);
            Assert.True(Directory.Exists(path));
        }

        [Fact]
        public void ChosenDeviceIsKeptForTheNextStart()
        {
            var settingStore = Mvx.Resolve<ISettingStoreService>();
            // The current device lives in the user's real setting store, so the previous value is
            // kept here and written back in finally.
            var saved = settingStore.LoadCurrentDevice();
            try
            {
                new CurrentDeviceService().UpdateCurrentDevice(Device("Kept", DeviceInfoCapability.Types.SupportFunction.DeviceScan));

                // A second CurrentDeviceService instance must load the device that the first one
                // saved.
                var restored = new CurrentDeviceService().CurrentDevice;
                Assert.Equal("Kept", restored.ModelName);
                Assert.Equal("Kept-1", restored.SerialNumber);
            }
            finally
            {
                settingStore.SaveCurrentDevice(saved);
            }
        }
    }
}
