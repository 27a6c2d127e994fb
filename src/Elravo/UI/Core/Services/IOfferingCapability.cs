/*
 * Declares the handling of the offerings file: encryption, reading sections, choosing offerings by
 * model and status, building URLs and tokens, guarding the file with a mutex, and user consent
 * settings. Several methods fill lists that the caller passes in instead of returning new ones, so
 * pass a list you own and expect it to be changed.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Device;
using Elravo.Functions.Device;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// オファリングファイルのお知らせを読み、出す条件を確かめる
    /// </summary>
    public interface IOfferingCapability
    {
        /// <summary>
        /// Both take the file and a temporary path; the temporary path is likely to come from
        /// GetTempFilePath.
        /// </summary>
        void Encrypt(string filePath, string tempFilePath);
        void Decrypt(string filePath, string tempFilePath);
        bool IsSupportedModel(string modelName);
        bool IsModeSupportedInOffering(string offeringmodel, string devicemodel);
        /// <summary>
        /// Section names are appended to the list the caller passes in.
        /// </summary>
        void GetSections(string filePath, List<string> m_SectionsArray);
        /// <summary>
        /// Fills showOfferingList and returns a bool.
        /// </summary>
        bool GetDisplayOffering(List<DeviceInfoCapability> offeringModels, List<CheckedOffering> showOfferingList);
        /// <summary>
        /// Fills m_allOffers and checks for expiry unless needCheckExpired is false.
        /// </summary>
        void GetOfferingInfo(List<DeviceInfoCapability> offeringModels, List<CheckedOffering> m_allOffers, bool needCheckExpired = true);
        string GetOfferingUrlToken(DeviceInfoCapability deviceInfo);
        string GetTempFilePath();
        string GetFilePath();
        bool IsUserAgreeGetOffering();
        /// <summary>
        /// Takes the concrete ApplicationSettingService, plus a string naming where the call came
        /// from.
        /// </summary>
        void SetOfferingNotificationSetting(ApplicationSettingService service, bool isAgreeReceiveOfferings, bool isGetFirstOffering, string from, bool isFromMonitor = false);
        /// <summary>
        /// Every flag after the list is optional and defaults to false.
        /// </summary>
        void UpdateOfferingFile(List<CheckedOffering> updateOfferList, bool isShowTime = false, bool isUnRead = false, bool isSendLog = false, bool IsShow = false, bool isPopUp = false, bool isShowModel = false, bool isShowUrl = false, bool isShowList = false, bool isMerged = false);
        DeviceInfoCapability GetOfferingLogDeviceInfo();
        /// <summary>
        /// checkSubscription is passed by ref, so the method can change the caller's variable.
        /// </summary>
        bool CheckOfferingCondition(KeyValuePair<DeviceInfoCapability, DeviceStatus> offeringDevice, CheckedOffering offer, ref bool checkSubscription);
        bool CheckSubscription(CheckedOffering offer, DeviceStatus deviceStatus);
        bool CheckRendatixPlusStatus(CheckedOffering offer);
        string GetOfferingURL(CheckedOffering offer, DeviceStatus deviceStatus, string token);
        List<string> GetSKUValue(string modelName);
        string GetModelNameWithVendor(string modelName);
        bool IsSupplylowStatus(DeviceStatus status);
        /// <summary>
        /// isCheckLow defaults to true.
        /// </summary>
        List<CheckedOffering> ShowOfferingByStatus(List<CheckedOffering> offeringList, DeviceInfoCapability deviceInfo, DeviceStatus deviceStatus, bool isCheckLow = true);
        /// <summary>
        /// Pass the Mutex returned here to OfferingFileUnLock when work on the file is done, in a
        /// finally block so that an exception does not leave the file locked.
        /// </summary>
        Mutex OfferingFileLock();
        void OfferingFileUnLock(Mutex mutex);
        bool StatusMonitorOfferingReEncrypt(string source, string dest);
        bool IsTheSameModel(string firstModel, string secondModel);
        /// <summary>
        /// update defaults to false.
        /// </summary>
        Task<bool> IsAvailableMyMessageAsync(bool update = false);
        bool IsAvailableInAppOffer();
        bool IsAutoOfferingAgreeCountry();
        string GetHashedSerialNumber(string serialNumber);
        void UpdateWasAgreeOfferingsBeforeUpdate(ApplicationSettingService service, bool result);
        /// <summary>
        /// Both token paths are read-only properties.
        /// </summary>
        string AccessTokenPath { get; }
        string RefreshTokenPath { get; }
    }
}
