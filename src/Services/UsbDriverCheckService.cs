/*
 * Looks for an installed printer whose driver matches a model name and which is attached locally
 * through a USB port. It queries WMI for Win32_Printer and walks the results in order, returning
 * true at the first printer that passes both checks. Each object is disposed after it is checked.
 * An exception anywhere, for example from a null DriverName or PortName, ends the search with
 * false, even if a later printer would have matched. Log writes are started but never awaited.
 */
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using System;
using System.Management;
using System.Threading.Tasks;

namespace Elravo.UI.Wpf.Services
{
    public class UsbDriverCheckService : IUsbDriverCheckService
    {
        public bool CheckUsbDriver(string modelName)
        {
            try
            {
                using (var collection = new ManagementObjectSearcher(new ObjectQuery("SELECT * FROM Win32_Printer")).Get())
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.INFO, "CheckUsbDriver Start", 4u,
                                       logArgs: LogOutput.ObjectContainer(collection.ToString())).ConfigureAwait(false);

                    foreach (var managementObject in collection)
                    {
                        LogOutput.LogWriteAsync(LogOutput.Event.INFO, "CheckUsbDriver Printer", 4u,
                                            logArgs: LogOutput.ObjectContainer(managementObject.ToString())).ConfigureAwait(false);

                        using (managementObject)
                        {
                            string driverName = (string)managementObject["DriverName"];

                            // The driver passes when its name contains modelName (an ordinal,
                            // case-sensitive match) or equals one fixed generic driver name. For
                            // example, driver "ABC X100" with modelName "X100" passes.
                            if (!driverName.Contains(modelName) && driverName != "Rendatix Generic Jpeg Type2 Class Driver")
                            {
                                LogOutput.LogWriteAsync(LogOutput.Event.INFO, "driverName does not include modelName. driverName : "
                                                         + driverName + ", modelName: " + modelName, 4u,
                                                   logArgs: LogOutput.ObjectContainer(driverName)).ConfigureAwait(false);

                                continue;
                            }

                            string portName = (string)managementObject["PortName"];
                            bool network = (bool)managementObject["Network"];

                            // A network printer, or a port such as "IP_10" that does not start
                            // with "USB", is skipped. "USB001" with Network false returns true.
                            if (network || !portName.StartsWith("USB"))
                            {
                                LogOutput.LogWriteAsync(LogOutput.Event.INFO, $"Port name does not start with USB. {portName}, network : {network}", 4u,
                                                   logArgs: LogOutput.ObjectContainer(driverName)).ConfigureAwait(false);
                                continue;
                            }

                            return true;
                        }
                    }

                    return false;
                }
            }
            catch (Exception e)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.WARN, "CheckUsbDriver Error", 8u,
                                   logArgs: LogOutput.ObjectContainer(e)).ConfigureAwait(false);

                return false;
            }
        }
    }
}
