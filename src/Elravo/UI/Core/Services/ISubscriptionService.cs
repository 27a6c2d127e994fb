/*
 * Fetches cloud service information for a device from the support server and gives icon and banner
 * paths for services. GetCapability and GetCapabilityProc each take the current ServiceInformation
 * and return a ServiceInformation asynchronously.
 */
using BolService.SSS;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// クラウドのサービスの情報をサポートサーバーから受け取る
    /// </summary>
    public interface ISubscriptionService
    {
        Task<ServiceInformation> GetCapability(DeviceInfoCapability deviceInfo, ServiceInformation currentServiceInformation);
        Task<ServiceInformation> GetCapabilityProc(DeviceInfoCapability deviceInfo, ServiceInformation currentServiceInformation);
        string GetSubscriptionServiceIcon(DeviceInfoCapability deviceInfo, SubscriptionServiceCapability capability);
        string GetBplusServiceIcon(DeviceInfoCapability deviceInfo, BplusServiceCapability capability);
        string GetServiceIntroductionIcon(DeviceInfoCapability deviceInfo, SubscriptionServiceCapability capability);
        /// <summary>
        /// This overload also takes a language string, as GetServiceBannerIcon does.
        /// </summary>
        string GetServiceIntroductionIcon(DeviceInfoCapability deviceInfo, SubscriptionServiceCapability capability, string lang);
        string GetServiceBannerIcon(DeviceInfoCapability deviceInfo, SubscriptionServiceCapability capability, string lang);
        /// <summary>
        /// Gets the cloud service capability without taking a device.
        /// </summary>
        Task<Elravo.Common.Descriptor.Device.BolServiceCapability> GetBolServiceCapabilityWithoutDeviceAsync();
    }
}
