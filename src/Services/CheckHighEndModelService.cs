/*
 * Re-evaluates the high-end flag of every saved device and of the current device. Each history
 * entry whose flag becomes true is saved, and the current device's capability is republished to
 * ApplicationService when its flag becomes true. Start and end are logged, and an exception ends
 * the pass early with the error logged.
 */
using System;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class CheckHighEndModelService : ICheckHighEndModelService
    {
        public void CheckHighEndModel()
        {
            // Only ColorMatch devices not yet flagged are updated, and it returns true only when
            // the update set the flag, so other devices are never re-saved.
            bool Check(DeviceContext deviceContext)
            {
                var supportedFunctionsList = deviceContext.DeviceInfoCapability.SupportedFunctionsList;
                if (supportedFunctionsList.Contains(Common.Descriptor.Device.DeviceInfoCapability.Types.SupportFunction.ColorMatch)
                    && !deviceContext.DeviceInfoCapability.IsHighEndModel)
                {
                    deviceContext.UpdateIsHighEndModel();
                    return deviceContext.DeviceInfoCapability.IsHighEndModel;
                }

                return false;
            }

            try
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.StartProcess, "Check HighEndModel");

                var deviceMgr = ApplicationService.Instance.DeviceManager;
                foreach (var context in deviceMgr.DeviceHistoryList)
                {
                    if (Check(context))
                    {
                        // Each save is awaited before the next device is checked.
                        deviceMgr.SaveDeviceContextAsync(context).Wait();
                    }
                }

                // Skipped when there is no current device.
                if (!(deviceMgr.CurrentDevice is null) && Check(deviceMgr.CurrentDevice))
                {
                    ApplicationService.Instance.CurrentDevice = deviceMgr.CurrentDevice.DeviceInfoCapability;
                }

                LogOutput.GetInstance().WriteAsync(LogOutput.Event.EndProcess, "Check HighEndModel");
            }
            catch (Exception e)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.EndProcess, "Check HighEndModel", e);
            }
        }
    }
}
