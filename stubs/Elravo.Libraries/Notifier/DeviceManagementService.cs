// Stand-in for the status monitor's device list (Elravo.Notifier.Services.DeviceManagement): the
// devices the monitor watches, read from its data folder (%LOCALAPPDATA%/Elravo/Notifier/Devices,
// one device description per *.dev file). The monitor itself is a separate program and is not
// rebuilt; with no such folder no device is watched.
using System;
using System.Collections.Generic;
using System.IO;
using Elravo.Common.Descriptor.Device;

namespace Elravo.Notifier.Services.DeviceManagement
{
    public class DeviceContainer
    {
        public DeviceInfoCapability DeviceInfo { get; set; }

        public bool IsWatching { get; set; }
    }

    public class DeviceManagementService
    {
        private static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Elravo", "Notifier", "Devices");

        public IEnumerable<DeviceContainer> GetAll()
        {
            var result = new List<DeviceContainer>();
            if (!Directory.Exists(Folder))
            {
                return result;
            }
            foreach (var file in Directory.GetFiles(Folder, "*.dev"))
            {
                try
                {
                    result.Add(new DeviceContainer { DeviceInfo = DeviceInfoCapability.ParseFrom(File.ReadAllBytes(file)), IsWatching = true });
                }
                catch (Exception)
                {
                    // 読めない記録は飛ばす
                }
            }
            return result;
        }
    }
}
