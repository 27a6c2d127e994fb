/*
 * Reports whether a device is in subscription mode, using the subscription data already held by
 * the app's device status service, or querying the device directly when that data is missing or
 * belongs to another device.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Elravo.Functions.Device;
using Elravo.UI.Core.Services;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.Services
{
    public class CheckSubscriptionModeService : ICheckSubscriptionModeService
    {
        public async Task<bool> CheckSubscriptionMode(DeviceContext context)
        {
            var deviceStatusSvcInstance = ApplicationService.Instance?.DeviceStatusService;

            var subscInformation = deviceStatusSvcInstance?.DeviceStatus?.SubscInformation;
            // Cached data is used only when it has subscription info and its UniqueId matches the
            // requested device.
            if (subscInformation == null || !deviceStatusSvcInstance.DeviceInfo.UniqueId.Equals(context.DeviceInfoCapability.UniqueId))
            {
                var useDevMgtResolver = Mvx.Resolve<ICheckUseBrYnSvcService>();

                var useDevMgt = useDevMgtResolver.CheckNeedUseBrYnSvc(context.DeviceInfoCapability);
                // Fresh status query with a 6000 ms timeout and the device-management flag; a null
                // anywhere in the chain leaves subscInformation null.
                subscInformation = (await (await DeviceStatusProvider2.Create(context.DeviceInfoCapability, CultureInfo.CurrentCulture, TimeSpan.FromMilliseconds(6000), useDevMgt)).Item2.GetDeviceStatus(true))?.DeviceStatus?.SubscInformation;
            }

            // Null info or a null mode value gives false; otherwise the result is true when the
            // value contains "On".
            return subscInformation?.InSubscriptionMode?.Contains("On") == true;
        }
    }
}
