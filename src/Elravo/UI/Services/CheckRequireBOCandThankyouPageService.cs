/*
 * Decides, for one device, whether to show a thank-you page and whether to ask for the BOC log
 * setting. The thank-you page is needed when the serial number has never connected before and the
 * integration checker does not report it as installed. A missing or empty serial number counts as
 * not installed. The BOC log request is needed only when the device lists the BocService function,
 * the provider reports BOC as available, the serial number has never connected over the network,
 * and the current log setting is off.
 */
using MvvmCross.Platform;
using Elravo.UI.Core.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Elravo.Functions.Device;

namespace Elravo.UI.Services
{
    public class CheckRequireBOCandThankyouPageService : ICheckRequireBOCandThankyouPageService
    {
        public async Task<(bool requireThankyouPageOut, bool requireBOCLogOut)> CheckAsync(DeviceContext deviceContext)
        {
            var isSerialNumberNeverConnectedBefore = deviceContext.IsSerialNumberNeverConnectedBefore;
            var isSerialNumberNeverConnectedViaNetworkBefore = deviceContext.IsSerialNumberNeverConnectedViaNetworkBefore;

            var integrationInstalledChecker = Mvx.Resolve<IIntegrationInstalledCheckService>();

            var serialNumber = deviceContext?.DeviceInfoCapability.SerialNumber;
            var requireBOCLog = false;
            var requireThankyouPage = false;
            var isCheckedOut = false;
            if(!string.IsNullOrEmpty(serialNumber))
            {
                isCheckedOut = integrationInstalledChecker.CheckIntegrationInstalled(serialNumber);
            }

            if (isSerialNumberNeverConnectedBefore && !isCheckedOut)
            {
                requireThankyouPage = true;
            }
            // If the capability or its function list is null, the result is false, so the device
            // is treated as not supporting BOC.
            if(deviceContext?.DeviceInfoCapability?.SupportedFunctionsList?.Contains(Elravo.Common.Descriptor.Device.DeviceInfoCapability.Types.SupportFunction.BocService)??false)
            {
                var bocProvider = new BocProvider(deviceContext?.DeviceInfoCapability);
                // ConfigureAwait(false) lets the rest of the method run off the caller's
                // synchronization context. Only plain values are used after this point.
                var (bocAvailability, bocLogSetting) = await bocProvider.GetCurrentBOCLogSettingAsync().ConfigureAwait(false);
                if (bocAvailability)
                {
                    if (isSerialNumberNeverConnectedViaNetworkBefore && !bocLogSetting)
                    {
                        requireBOCLog = true;
                    }
                }
            }
            return (requireThankyouPage, requireBOCLog);
        }
    }
}
