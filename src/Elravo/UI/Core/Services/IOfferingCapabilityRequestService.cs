/*
 * Declares the fetching of offerings from the server into the file, the account register, update
 * and logout calls, and the fetching and opening of messages.
 */
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Device;
using Elravo.Functions.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// オファリングをサーバーから受け取り、ファイルに書く
    /// </summary>
    public interface IOfferingCapabilityRequestService
    {
        /// <summary>
        /// isInit defaults to false.
        /// </summary>
        void OnIsAgreeReciveOffringChanged(bool isAgree, bool isInit = false);
        /// <summary>
        /// Stops the timer behind the periodic offering fetch.
        /// </summary>
        void StopGetOfferingTimer();
        Task GetOfferingFromServiceAsync();
        void OfferingFileAccessControl();
        void OfferingUpdateService();
        /// <summary>
        /// Returns a Task of the device's status.
        /// </summary>
        Task<DeviceStatus> TryGetDeviceStatusByInfo(DeviceInfoCapability deviceInfo);
        void OnAppStartuUpNotStationed(bool isAgreeReceiveOfferings);

        /// <summary> 接続するサーバーの環境(機能のカスタマイズの設定から) </summary>
        int GetFeatureCustomizeSetting();

        /// <summary>
        /// isReregistration defaults to false.
        /// </summary>
        Task<bool> RegisterAndUpdatePotosAccountAsync(DeviceContext context, bool isReregistration = false);
        /// <summary>
        /// forcedUpdate must be given.
        /// </summary>
        Task<bool> UpdatePotosAccountAsync(bool forcedUpdate);
        Task LogoutPotosAccountAsync();
        Task<bool> GetMyMessageAsync();
        Task<bool> OpenMessageAsync(string messageId);
        /// <summary>
        /// The Task carries no result.
        /// </summary>
        Task UploadAndMergeHistoryAsync();
    }
}
