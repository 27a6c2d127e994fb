/*
 * Manages an encrypted file of offers. Each pass decrypts the file into a plain temp copy and
 * reads each section as one offer through profile-style key lookups. It keeps only offers that
 * pass date, device, settings and runtime checks, and writes changed fields back before encrypting
 * again. GetDisplayOffering and ShowOfferingByStatus build on GetOfferingInfo;
 * CheckOfferingCondition, CheckSubscription, CheckRendatixPlusStatus and GetOfferingURL then pick
 * offers for one device and fill in their link placeholders. Reads and writes of the file take one
 * named mutex, and the temp file marks a pass in progress. Other members judge region, account and
 * consent.
 */
using BolService.BOL.API;
using MvvmCross.Platform;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;
using Elravo.Functions.Device;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Keeps no offer data between calls: offers live in the encrypted file and in the lists
    /// callers pass in. Instance state is limited to lazily cached paths, services resolved at
    /// construction and an in-process lock object. The mutex name is static, so every instance and
    /// process using it shares one mutex.
    /// </summary>
    public class OfferingCapability : IOfferingCapability
    {
        /// <summary>The maximum count of the return string</summary>
        private const int MAX_OF_OFFERING_STRING = 40000;
        /// <summary>Mutex timeout time</summary>
        private int mutexTimeOut = 60000;

        /// <summary>
        /// Substrings searched for in an offer's kind value, tested in the order buy_consumables,
        /// join_service, info. The first one found decides the OfferKind, so a kind text containing
        /// both "buy_consumables" and "info" becomes BuyConsumable.
        /// </summary>
        private readonly string buyConsumablesString = "buy_consumables";
        private readonly string joinServiceString = "join_service";
        private readonly string infoString = "info";

        /// <summary>
        /// for lock
        /// </summary>
        private Object _lockObj = new Object();

        /// <summary>
        /// Resolved from the container in field initialisers, so each service must be registered
        /// before this class is constructed; encryptionService comes through RDI rather than Mvx.
        /// Nothing in this class reassigns them afterwards.
        /// </summary>
        protected Elravo.UI.Core.Services.ILocalizeService localizeService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.ILocalizeService>();
        protected Elravo.UI.Core.Services.IDataStoreService dataStoreService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IDataStoreService>();
        protected Elravo.UI.Core.Services.IFileService fileService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IFileService>();
        protected Elravo.Libraries.Common.Util.IEncryptionService encryptionService = RDI.Resolve<Elravo.Libraries.Common.Util.IEncryptionService>();
        protected Elravo.UI.Core.Services.IGetMonthlyAvgCountService getMonthlyAvgCntService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IGetMonthlyAvgCountService>();

        /// <summary>
        /// file path
        /// </summary>
        private string filePath;

        /// <summary>
        /// TEMP file path
        /// </summary>
        private string tempFilePath;


        /// <summary>
        /// access token file path
        /// </summary>
        private string accessTokenPath;


        /// <summary>
        /// refresh token file path
        /// </summary>
        private string refreshTokenPath;

        /// <summary>
        /// offering answer entrustart country list
        /// </summary>
        private readonly List<string> AutoOfferingAgreeCountry = new List<string> { "US", "CA" };

        /// <summary>
        /// Encryption offering file
        /// </summary>
        /// <param name="filePath">dest file</param>
        /// <param name="tempFilePath">source file</param>
        public void Encrypt(string filePath, string tempFilePath)
        {
            // Reads the plain temp file and, when it holds at least one character, writes the
            // encrypted bytes over filePath. An empty temp file returns early, so the existing
            // encrypted file keeps its previous contents instead of being replaced by an empty
            // one.
            string text = File.ReadAllText(tempFilePath);
            if (!text.Any())
            {
                return;
            }

            byte[] data = encryptionService.Encrypt(text);
            File.WriteAllBytes(filePath, data);
        }

        /// <summary>
        /// Decryption offering file
        /// </summary>
        /// <param name="filePath">source file</param>
        /// <param name="tempFilePath">dest file</param>
        public void Decrypt(string filePath, string tempFilePath)
        {
            // An empty encrypted file becomes an empty string without calling the encryption
            // service. The text overwrites whatever the temp file held, including the empty
            // placeholder callers create first, and new UTF8Encoding() writes it without a
            // byte-order mark.
            byte[] data = File.ReadAllBytes(filePath);
            string text = (data.Any()) ? encryptionService.Decrypt(data) : "";
            File.WriteAllText(tempFilePath, text, new UTF8Encoding());
        }

        /// <summary>
        /// Judge Support By Offering
        /// </summary>
        /// <param name="modelName">Model name</param>
        /// <returns>True for model supported offering，false for not supported</returns>
        public bool IsSupportedModel(string modelName)
        {
            // Support depends on both the current region and the model name, so the same model can
            // be supported in one region and not in another.
            return OfferingDeviceTableData.SupportsOffering(localizeService.GetCurrentRegion(), modelName);
        }

        /// <summary>
        /// Tests whether a device model appears in an offer's comma-separated model list. The
        /// device name first gets the vendor prefix, then both sides are lowercased for comparison.
        /// For example, offeringmodel "Rendatix A, Rendatix B" with devicemodel "B" gives "Rendatix
        /// B", which matches the second entry, so the result is true. A null on either side is
        /// logged and returns false.
        /// </summary>
        public bool IsModeSupportedInOffering(string offeringmodel, string devicemodel)
        {
            if (offeringmodel == null || devicemodel==null)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Init, string.Format("offeringModeCheck : offeringmodel or devicemodel is null ", offeringmodel, devicemodel));
                return false;
            }
            devicemodel = GetModelNameWithVendor(devicemodel);
            // Each entry is trimmed before comparison, so "Rendatix A, Rendatix B" yields "rendatix b"
            // as the second entry.
            return !string.IsNullOrEmpty(offeringmodel.Trim().ToLower()
                .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .FirstOrDefault(x => x.Trim().Equals(devicemodel.Trim().ToLower())));
        }

        /// <summary>
        /// get section from file
        /// </summary>
        /// <param name="filePath">offering_en_ww.txt</param>
        /// <param name="m_SectionsArray">section string</param>
        public void GetSections(string filePath, List<string> m_SectionsArray)
        {
            // Collects section names in file order from lines shaped exactly like "[name]" with no
            // surrounding spaces, because the line is not trimmed first. All leading and trailing
            // brackets are stripped, so "[[x]]" yields "x". The list is appended to, not cleared,
            // and a repeated header adds its name twice.
            string[] lines = File.ReadAllLines(filePath);
            foreach (var line in lines)
            {
                if (!string.IsNullOrWhiteSpace(line) && !line.StartsWith("#") && line.StartsWith("[") && line.EndsWith("]"))
                {
                    var sect = line.TrimStart('[').TrimEnd(']');
                    m_SectionsArray.Add(sect);
                }
            }
        }

        /// <summary>
        /// Get Offering By Title and Message
        /// </summary>
        /// <param name="filePath">offering_en_ww_title_msg.txt</param>
        /// <param name="offering">key:section,Value:Message</param>
        private void GetAllTitleMeesage(string filePath, Dictionary<string, Dictionary<string, string>> offering)
        {
            // Reads title, message and action-title values directly from the text, keyed by
            // section, instead of through the profile lookups. The value is everything after the
            // key with leading '=' characters removed, so the line "k=a=b" gives key "k" and value
            // "a=b". All other keys are ignored.
            string[] lines = File.ReadAllLines(filePath);
            string section = null;
            foreach (var line in lines)
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.TrimStart('[').TrimEnd(']');
                    // A repeated header replaces that section's dictionary, so only values after
                    // its last occurrence survive. A key line before the first header leaves
                    // section null, and the indexer then throws; GetOfferingInfo's catch handles
                    // it and ends that read.
                    offering[section] = new Dictionary<string, string>();
                }
                else if (!string.IsNullOrWhiteSpace(line))
                {
                    string key = line.Split('=')[0].Trim();
                    var valueRoom = line.Substring(key.Length).TrimStart('=');
                    if (key.Equals(OfferingString.KEY_TITLE))
                    {
                        // Add throws on a second title line in the same section, as do the message
                        // and action-title branches; the exception reaches the caller's catch.
                        offering[section].Add(OfferingString.KEY_TITLE, valueRoom);
                    }
                    if (key.Equals(OfferingString.KEY_MESSAGE))
                    {
                        offering[section].Add(OfferingString.KEY_MESSAGE, valueRoom);
                    }
                    if (key.Equals(OfferingString.KEY_ACTION_TITLE))
                    {
                        offering[section].Add(OfferingString.KEY_ACTION_TITLE, valueRoom);
                    }
                }
            }
        }

        /// <summary>
        /// get offering for main page filtering
        /// </summary>
        /// <param name="offeringModels">device model list</param>
        /// <param name="showOfferingList">offering</param>
        /// <returns></returns>
        public bool GetDisplayOffering(List<DeviceInfoCapability> offeringModels, List<CheckedOffering> showOfferingList)
        {
            LogOutput.LogWriteAsync(LogOutput.Event.Init, "Get Display Offering");

            // Loads every offer that passes the date, device and settings checks, with expired
            // sections removed from the file. Entries already in the caller's showOfferingList
            // stay in it and go through the steps below as well.
            List<CheckedOffering> allOfferings = new List<CheckedOffering>();
            GetOfferingInfo(offeringModels, allOfferings);

            foreach (var offering in allOfferings)
            {
                // Keeps only offers with the show-list flag set and the merged flag clear.
                if (offering.isShowList & !offering.IsMerged)
                {
                    showOfferingList.Add(offering);
                }
            }
            var now = DateTime.Now;
            // Sortable local-time text without an offset; DateTime.Parse reads it back below when
            // choosing the newest entry of each group.
            var nowString = now.ToString("yyyy-MM-ddTHH:mm:ss");
            List<CheckedOffering> updateOfferList = new List<CheckedOffering>();
            // Fills display fields that are still blank. An offer shown for the first time gets
            // the current time, the first device in offeringModels that its model list names, and
            // its access URL as the link. Fields that already hold values are left alone.
            for (int num = 0; num < showOfferingList.Count; num++)
            {
                CheckedOffering offering = showOfferingList[num];
                //Display no issue date record issue date
                if (string.IsNullOrEmpty(offering.ShowTime))
                {
                    offering.ShowTime = nowString;
                }
                if (string.IsNullOrEmpty(offering.ShowModel))
                {
                    // Devices are tried in offeringModels order, so when two devices match, the
                    // earlier one becomes ShowModel. If none matches, ShowModel stays empty.
                    foreach (DeviceInfoCapability model in offeringModels)
                    {
                        if (IsModeSupportedInOffering(offering.Model,model.ModelName))
                        {
                            offering.ShowModel = model.ModelName;
                            break;
                        }
                    }
                }
                if (string.IsNullOrEmpty(offering.ShowUrl))
                {
                    offering.ShowUrl = offering.AccessUrl;
                }

                // The offer is a copy of its list entry, so an offer that got display data here
                // differs from the entry: the entry is replaced and the offer is written back.
                if (!offering.Equals(showOfferingList[num]))
                {
                    showOfferingList[num] = offering;
                    updateOfferList.Add(offering);
                }
            }

            // Collapses duplicates. Offers with no intent ID are grouped by OfferId, others by
            // MessageId, and each group keeps the entry with the latest ShowTime. For example, two
            // entries sharing a MessageId with show times of 09:00 and 10:00 on the same day leave
            // only the 10:00 one. Groups keep the order in which their keys first appear, and
            // DateTime.Parse throws if any ShowTime is not a readable date.
            var groupedDateSortedOffers = showOfferingList.GroupBy(offering => string.IsNullOrEmpty(offering.IntentId)? offering.OfferId: offering.MessageId)
             .Select(g => g.OrderByDescending(o => DateTime.Parse(o.ShowTime)).First())
             .ToList();

            showOfferingList.Clear();
            showOfferingList.AddRange(groupedDateSortedOffers);

            // Only the show-time key is written back because only isShowTime is set; ShowModel and
            // ShowUrl filled above stay in memory. With no changed offers, UpdateOfferingFile
            // returns without touching the file.
            UpdateOfferingFile(updateOfferList, true);
            if (showOfferingList.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get Offering Information(include time/model check) 
        /// </summary>
        /// <param name="offeringModels">device mode list</param>
        /// <param name="m_allOffers">Offering for judege</param>
        public void GetOfferingInfo(List<DeviceInfoCapability> offeringModels, List<CheckedOffering> m_allOffers ,bool needCheckExpired = true)
        {
            Mutex mutex = null;

            LogOutput.LogWriteAsync(LogOutput.Event.Init, "Get Offering info");
            // With no encrypted offer file there is nothing to read, so the method returns before
            // locking and leaves m_allOffers as the caller passed it.
            if (!fileService.FileExists(FilePath))
            {
                return;
            }

            var sas = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
            // The supply and service switches from settings filter only when in-app offers are
            // available. When IsAvailableInAppOffer is false, both flags are true and those kinds
            // are kept whatever the user chose.
            bool isShowSupplyInfo = (!IsAvailableInAppOffer() || (sas.AppSetting.NotificationSetting.IsReceiveSupplyInformation));
            bool isShowServiceInfo = (!IsAvailableInAppOffer() || (sas.AppSetting.NotificationSetting.IsReceiveServiceInformation));
            // Checked once per call and used at the end of each section to drop offers that need
            // the WebView2 runtime.
            var isWebView2Installed = Mvx.Resolve<IServiceVisibilityChecker>().IsWebView2RutimeInstalled();
            LogOutput.LogWriteAsync(LogOutput.Event.Init, $"Webview2Runtime has installed : {isWebView2Installed}");
            try
            {
                // The named mutex orders file access with other users of the same name. The
                // finally block releases it on every path that leaves the try block, including the
                // early return below.
                mutex = OfferingFileLock();
                // An existing temp file is taken as another pass in progress. This call then
                // returns without clearing or filling m_allOffers and without writing the final
                // count log.
                if (fileService.FileExists(TempFilePath))
                {
                    //Get offering info fail. Temp file exist indicate other process is working with temp file
                    return;
                }

                // Creating and closing an empty temp file claims it as the working copy before
                // Decrypt fills it.
                File.Create(TempFilePath).Close();

                //file decryption
                Decrypt(FilePath, TempFilePath);
                //Get offering section
                List<string> m_SectionsArray = new List<string>();
                GetSections(TempFilePath, m_SectionsArray);
                //Get offering title and message
                Dictionary<string, Dictionary<string, string>> titleMsg = new Dictionary<string, Dictionary<string, string>>();
                GetAllTitleMeesage(TempFilePath, titleMsg);
                //offering information
                m_allOffers.Clear();

                // Each section is one offer. Every value is read from the decrypted temp copy by
                // section and key, and a missing key gives empty text or the default passed to the
                // lookup.
                foreach (string section in m_SectionsArray)
                {
                    // Start time
                    StringBuilder sbStartDate = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_START_DATE, string.Empty, sbStartDate, MAX_OF_OFFERING_STRING, TempFilePath);
                    // End time
                    StringBuilder sbEndDate = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_END_DATE, string.Empty, sbEndDate, MAX_OF_OFFERING_STRING, TempFilePath);
                    //Registration time and end time
                    DateTimeOffset utcNow = DateTimeOffset.Now;
                    // A section with a missing or unreadable start or end date is skipped but left
                    // in the file. DateTimeOffset compares instants, so the local Now is correct
                    // against dates written with any offset, and a date without an offset is read
                    // as local time.
                    if (!DateTimeOffset.TryParse(sbStartDate.ToString(), out var start) || !DateTimeOffset.TryParse(sbEndDate.ToString(), out var end))
                    {
                        continue;
                    }
                    // Offer date is not in range (The current time is before the publication time)
                    if (utcNow < start)
                    {
                        // An offer whose start lies in the future is skipped and kept in the file,
                        // so a later pass can load it.
                        continue;
                    }
                    else if (utcNow > end & needCheckExpired)
                    {
                        // An expired offer is removed, not just skipped: a null key and value
                        // follow the Windows profile-API rule for deleting a whole section. The
                        // deletion reaches the encrypted file when Encrypt runs after the loop.
                        // With needCheckExpired false, expired offers load like current ones.
                        OfferingFunction.WritePrivateProfileString(section, null, null, TempFilePath);
                        continue;
                    }

                    // title message
                    string title = String.Empty;
                    string msg = String.Empty;
                    string actionTitle = String.Empty;
                    // Title, message and action title come from the dictionary built by
                    // GetAllTitleMeesage; a missing section or key leaves the value empty.
                    if (titleMsg.ContainsKey(section))
                    {
                        //title
                        if (titleMsg[section].ContainsKey(OfferingString.KEY_TITLE))
                        {
                            title = titleMsg[section][OfferingString.KEY_TITLE];
                        }
                        //massage
                        if (titleMsg[section].ContainsKey(OfferingString.KEY_MESSAGE))
                        {
                            msg = titleMsg[section][OfferingString.KEY_MESSAGE];
                        }
                        //action button title
                        if (titleMsg[section].ContainsKey(OfferingString.KEY_ACTION_TITLE))
                        {
                            actionTitle = titleMsg[section][OfferingString.KEY_ACTION_TITLE];
                        }
                    }

                    // url
                    StringBuilder sbUrl = new StringBuilder(MAX_OF_OFFERING_STRING);
                    // Text values are read into buffers of MAX_OF_OFFERING_STRING characters, so a
                    // longer value comes back truncated to the buffer.
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_ACCESS_URL, string.Empty, sbUrl, MAX_OF_OFFERING_STRING, TempFilePath);
                    //offering kind
                    StringBuilder sbKind = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_KIND, string.Empty, sbKind, MAX_OF_OFFERING_STRING, TempFilePath);
                    //trigger evet
                    StringBuilder sbTrigger = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_TRIGGER, string.Empty, sbTrigger, MAX_OF_OFFERING_STRING, TempFilePath);
                    //device model
                    StringBuilder sbModel = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_MODEL, string.Empty, sbModel, MAX_OF_OFFERING_STRING, TempFilePath);
                    //show time
                    StringBuilder sbShowTime = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_SHOW_TIME, string.Empty, sbShowTime, MAX_OF_OFFERING_STRING, TempFilePath);
                    //show model
                    StringBuilder sbShowModel = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_SHOW_MODEL, string.Empty, sbShowModel, MAX_OF_OFFERING_STRING, TempFilePath);
                    //Show link
                    StringBuilder sbShowLink = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_SHOW_URL, string.Empty, sbShowLink, MAX_OF_OFFERING_STRING, TempFilePath);
                    //Display field
                    StringBuilder sbDisplay = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_DISPLAY, string.Empty, sbDisplay, MAX_OF_OFFERING_STRING, TempFilePath);
                    //Content url
                    StringBuilder sbContentUrl = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_CONTENT_URL, string.Empty, sbContentUrl, MAX_OF_OFFERING_STRING, TempFilePath);
                    //Message id
                    StringBuilder sbMessageId = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_MESSAGE_ID, string.Empty, sbMessageId, MAX_OF_OFFERING_STRING, TempFilePath);
                    //SerialNumber
                    StringBuilder sbHashedSerialNo = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_HASHED_SERIAL_NO, string.Empty, sbHashedSerialNo, MAX_OF_OFFERING_STRING, TempFilePath);
                    //Intent ID
                    StringBuilder sbIntendId = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_INTENT_ID, string.Empty, sbIntendId, MAX_OF_OFFERING_STRING, TempFilePath);
                    //Offering ID
                    StringBuilder offerId = new StringBuilder(MAX_OF_OFFERING_STRING);
                    OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_OFFER_ID, string.Empty, offerId, MAX_OF_OFFERING_STRING, TempFilePath);
                    //Uread message
                    var unread = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_UNREAD, 0, TempFilePath);
                    //Show「New」and notify on main page
                    var IsShow = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_SHOW, 0, TempFilePath);
                    //Pop up desktop notification
                    var PopUp = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_POPUP, 0, TempFilePath);
                    //Whether to send logs
                    var SendLog = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_SEND_LOG, 0, TempFilePath);
                    //How many models apply to this offering
                    var ModelCount = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_MODEL_COUNT, 0, TempFilePath);
                    var isShowList = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_SHOW_LIST, 0, TempFilePath);
                    // The page-count and uptime bounds default to -1 when absent, which
                    // CheckOfferingCondition reads as "no bound". The flag values default to 0,
                    // and Convert.ToBoolean later turns 0 into false and any other number into
                    // true.
                    var monthlyAvgCntUpper = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_MONTHLY_AVG_PAGE_COUNT_UPPER, -1, TempFilePath);
                    var monthlyAvgCntLower = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_MONTHLY_AVG_PAGE_COUNT_LOWER, -1, TempFilePath);
                    var totalUpTimeUpper = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_TOTAL_UPTIME_UPPER, -1, TempFilePath);
                    var totalUpTimeLower = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_TOTAL_UPTIME_LOWER, -1, TempFilePath);
                    var subscriptionStatusInt = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_SUBSCRIPTION_STATUS, 0, TempFilePath);
                    var behaviorWhenClickedInt = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_BEHAVIOR_WHEN_CLICKED, 0, TempFilePath);
                    var isMerged = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_IS_MERGED, 0, TempFilePath);
                    // When the key is absent, the membership status defaults to IGNORE, so
                    // CheckRendatixPlusStatus does not filter on it.
                    var rendatixPlusUS = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_RENDATIX_PLUS_US, (int)RendatixPlusOfferingStatus.IGNORE, TempFilePath);
                    var rendatixPlusEU = OfferingFunction.GetPrivateProfileInt(section, OfferingString.KEY_RENDATIX_PLUS_EU, (int)RendatixPlusOfferingStatus.IGNORE, TempFilePath);

                    // An offer is tied to devices in one of two ways. Without a hashed serial
                    // number, its model list must name one of offeringModels. With one, the model
                    // list from the file is replaced by the name of the device whose hashed serial
                    // equals it, and the offer is dropped when no device matches.
                    var isSupportDevice = IsSupportDevice(offeringModels, sbModel.ToString());
                    var modelName = sbModel.ToString();
                    var showModel = sbShowModel.ToString();

                    if (string.IsNullOrEmpty(sbHashedSerialNo.ToString()))
                    {
                        if (!isSupportDevice)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // Both values come from the same lookup, so serial-targeted offers always
                        // get equal Model and ShowModel.
                        modelName = GetModelNameFromHashedSerialNo(offeringModels, sbHashedSerialNo.ToString());
                        showModel = GetModelNameFromHashedSerialNo(offeringModels, sbHashedSerialNo.ToString());
                        if (string.IsNullOrEmpty(modelName)|| string.IsNullOrEmpty(showModel))
                        {
                            continue;
                        }
                    }
                    //Offering CategoryType
                    OfferKind cgr = OfferKind.Manual;
                    // A kind that contains none of the three substrings stays Manual, and the
                    // switch below drops it.
                    if (sbKind.ToString().Contains(buyConsumablesString))
                    {
                        cgr = OfferKind.BuyConsumable;
                    }
                    else if (sbKind.ToString().Contains(joinServiceString))
                    {
                        cgr = OfferKind.JoinService;
                    }
                    else if (sbKind.ToString().Contains(infoString))
                    {
                        cgr = OfferKind.Info;
                    }

                    SubscriptionStatus subscriptionStatus = SubscriptionStatus.Ignore;
                    // Enum.TryParse accepts numeric text, so any stored integer becomes that enum
                    // value even when it names no member. Its out value replaces the default
                    // assigned on the line above.
                    Enum.TryParse(subscriptionStatusInt.ToString(), out subscriptionStatus);
                    RendatixPlusOfferingStatus rendatixPlusUSOfferingStatus = RendatixPlusOfferingStatus.IGNORE;
                    Enum.TryParse(rendatixPlusUS.ToString(), out rendatixPlusUSOfferingStatus);
                    RendatixPlusOfferingStatus rendatixPlusEUOfferingStatus = RendatixPlusOfferingStatus.IGNORE;
                    Enum.TryParse(rendatixPlusEU.ToString(), out rendatixPlusEUOfferingStatus);

                    // Id is the message ID when present and the section name otherwise. OfferId is
                    // the section name when there is no message ID, and the separate offer-ID
                    // value only when there is one; UpdateOfferingFile relies on this to pick the
                    // section it writes.
                    CheckedOffering offer = new CheckedOffering
                    {
                        Id = GetId(section, sbMessageId.ToString()),
                        MessageId = sbMessageId.ToString(),
                        OfferId = string.IsNullOrEmpty(sbMessageId.ToString())? section : offerId.ToString(),
                        OfferKind = cgr,
                        Title = title.ToString(),
                        Message = msg.ToString(),
                        TriggerEvent = sbTrigger.ToString(),
                        Model = modelName,
                        ModelCount = ModelCount,
                        AccessUrl = sbUrl.ToString(),
                        StartDate = sbStartDate.ToString(),
                        EndDate = sbEndDate.ToString(),
                        UnRead = Convert.ToBoolean(unread),
                        IsShow = Convert.ToBoolean(IsShow),
                        PopUp = Convert.ToBoolean(PopUp),
                        SendLog = Convert.ToBoolean(SendLog),
                        ShowTime = sbShowTime.ToString(),
                        ShowModel = showModel,
                        ShowUrl = sbShowLink.ToString(),
                        isShowList = Convert.ToBoolean(isShowList),
                        MonthlyAvgCntLower = monthlyAvgCntLower,
                        MonthlyAvgCntUpper = monthlyAvgCntUpper,
                        TotalUpTimeLower = totalUpTimeLower,
                        TotalUpTimeUpper = totalUpTimeUpper,
                        SubscriptionStatus = subscriptionStatus,
                        BehaviorWhenClicked = (BehaviorWhenInduce)behaviorWhenClickedInt,
                        Display = sbDisplay.ToString(),
                        ContentUrl = sbContentUrl.ToString(),
                        ActionTitle = actionTitle.ToString(),
                        IsMerged = Convert.ToBoolean(isMerged),
                        IntentId = sbIntendId.ToString(),
                        RendatixPlusUSStatus = rendatixPlusUSOfferingStatus,
                        RendatixPlusEUStatus = rendatixPlusEUOfferingStatus
                    };

                    // The serial comes from the device whose model name equals ShowModel exactly,
                    // with case-sensitive ordinal comparison; an unmatched ShowModel gives an
                    // empty serial.
                    offer.SerialNo = GetDeviceSerialNumber(offeringModels, offer.ShowModel);

                    // Supply offers depend on the supply switch and service offers on the service
                    // switch. Info offers are always kept, and Manual or any other kind is
                    // skipped.
                    switch (cgr)
                    {
                        case OfferKind.BuyConsumable:
                            if (!isShowSupplyInfo)
                            {
                                continue;
                            }
                            break;
                        case OfferKind.JoinService:
                            if (!isShowServiceInfo)
                            {
                                continue;
                            }
                            break;
                        case OfferKind.Info:
                            break;
                        default:
                            continue;
                    }

                    // Without the WebView2 runtime, offers shown as a modal web page are skipped,
                    // and of the rest only those whose click behaviour is not a file download are
                    // added. With the runtime installed, every remaining offer is added.
                    if (!isWebView2Installed && (offer.Display == OfferingString.DISPLAY_MODAL_WEB))
                    {
                        continue;
                    }

                    if (isWebView2Installed || (offer.Display != OfferingString.DISPLAY_MODAL_WEB && offer.BehaviorWhenClicked != Core.Services.BehaviorWhenInduce.DownloadFile))
                    {
                        m_allOffers.Add(offer);
                    }

                }
                // The temp copy, minus any expired sections, is encrypted back over the offer file
                // and then deleted. If an exception is thrown earlier, the temp file is not
                // deleted here.
                Encrypt(FilePath, TempFilePath);
                fileService.Delete(TempFilePath);
            }
            catch (Exception ex)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "Read Offering File failed:" + ex.Message);
            }
            finally
            {
                OfferingFileUnLock(mutex);
            }
            // Reached after a full pass or a caught exception, and logs how many offers were
            // collected.
            LogOutput.LogWriteAsync(LogOutput.Event.Init, string.Format("Get file offfering:{0}", m_allOffers.Count));
        }
        /// <summary>
        /// Uses the message ID as the offer's identity and falls back to the section name when the
        /// message ID is null or empty.
        /// </summary>
        private string GetId(string sectionName, string messageId)
        {
            if(!string.IsNullOrEmpty(messageId))
            {
                return messageId;
            }

            return sectionName;
        }
        /// <summary>
        /// True as soon as any device in the list is named in the models text. An empty device list
        /// gives false, so GetOfferingInfo skips every offer that has no hashed serial.
        /// </summary>
        private bool IsSupportDevice(List<DeviceInfoCapability> offeringModels, string models)
        {
            foreach (DeviceInfoCapability model in offeringModels)
            {
                if (IsModeSupportedInOffering(models,model.ModelName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison that returns the first match; two null names compare
        /// equal, so a null model matches a device whose ModelName is also null.
        /// </summary>
        private string GetDeviceSerialNumber(List<DeviceInfoCapability> offeringModels, string model)
        {
            foreach (DeviceInfoCapability device in offeringModels)
            {
                if(String.Compare(model, device.ModelName) == 0)
                    return device.SerialNumber;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns a login token for the device's account service. It returns an empty string when
        /// the device is null, no account token is available, or the device context has no service
        /// base URL. The async work runs in Task.Run while the caller blocks on Result, so the
        /// awaits do not need the caller's synchronisation context, which a blocked UI thread could
        /// not serve. Exceptions surface wrapped in an AggregateException.
        /// </summary>
        public string GetOfferingUrlToken(DeviceInfoCapability deviceInfo)
        {
            var token = Task.Run(async () =>
            {
                var tmpToken = await Mvx.Resolve<IServiceVisibilityChecker>().GetBolAccountToken();
                var accessToken = "";
                if (deviceInfo != null && !string.IsNullOrEmpty(tmpToken))
                {
                    // Null-conditional access means a context with no service information or
                    // capability gives a null base URL, and then no token is requested.
                    var baseUrl = ApplicationService.Instance.DeviceManager.GetDeviceContext(deviceInfo).ServiceInformation?.BolServiceCapability?.BaseUrl;
                    if (!string.IsNullOrEmpty(baseUrl))
                    {
                        accessToken = (await new BolApiService(new ApiCommandService(baseUrl), null).GetLoginToken(deviceInfo.SerialNumber)).Value;
                    }
                }
                return accessToken;
            }).Result;
            return token;
        }

        /// <summary>
        /// offering.txt path
        /// </summary>
        private string FilePath
        {
            get
            {
                if (filePath == null)
                {
                    // Path.Combine returns its second argument unchanged when that argument is
                    // rooted, so with a rooted offering directory the result is that directory
                    // joined with the file name. The value is cached on first use, so a later
                    // change of the directory is not picked up.
                    filePath = Path.Combine(dataStoreService.GetOfferingDirectory().Path, Path.Combine(dataStoreService.GetOfferingDirectory().Path, OfferingString.OfferingFileName));
                }
                return filePath;
            }
        }

        /// <summary>
        /// TEMP File Path
        /// </summary>
        private string TempFilePath
        {
            get
            {
                if (tempFilePath == null)
                {
                    // Built and cached the same way as FilePath, in the same directory.
                    tempFilePath = Path.Combine(dataStoreService.GetOfferingDirectory().Path, Path.Combine(dataStoreService.GetOfferingDirectory().Path, OfferingString.OfferingTempFileName));
                }
                return tempFilePath;
            }
        }

        /// <summary>
        /// access token path
        /// </summary>
        public string AccessTokenPath
        {
            get
            {
                if (accessTokenPath == null)
                {
                    // Same construction and caching as FilePath, but for the access-token file in
                    // its own directory.
                    accessTokenPath = Path.Combine(dataStoreService.GetAccessTokensDirectory().Path, Path.Combine(dataStoreService.GetAccessTokensDirectory().Path, OfferingString.AccessTokenFileName));
                }
                return accessTokenPath;
            }
        }

        /// <summary>
        /// refresh token path
        /// </summary>
        public string RefreshTokenPath
        {
            get
            {
                if (refreshTokenPath == null)
                {
                    refreshTokenPath = Path.Combine(dataStoreService.GetRefreshTokenDirectory().Path, Path.Combine(dataStoreService.GetRefreshTokenDirectory().Path, OfferingString.RefreshTokenFileName));
                }
                return refreshTokenPath;
            }
        }

        /// <summary>
        /// area code
        /// </summary>
        private string Country
        {
            get
            {
                return localizeService.GetCurrentRegion();
            }
        }

        /// <summary>
        /// language code 
        /// </summary>
        private string Language
        {
            get
            {
                return localizeService.GetCurrentLanguage();
            }
        }
        /// <summary>
        /// Get temporary file path
        /// </summary>
        /// <returns>temp file path</returns>
        public string GetTempFilePath()
        {
            return TempFilePath;
        }

        /// <summary>
        /// Get file path
        /// </summary>
        /// <returns>file path</returns>
        public string GetFilePath()
        {
            return FilePath;
        }

        /// <summary>
        /// get acceptance of appeals
        /// </summary>
        /// <returns>true for agree</returns>
        public bool IsUserAgreeGetOffering()
        {
            // Reads the consent flag from a newly created ApplicationSettingService on each call,
            // so the result reflects what that service loads at that moment.
            var sas = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
            return sas.AppSetting.NotificationSetting.IsAgreeReceiveOfferings;
        }

        /// <summary>
        /// Settings for the application that receive Offliring notifications
        /// </summary>
        /// <param name="service">acquisition of appsetting.xml</param>
        /// <param name="isAgreeReceiveOfferings">whether to consent</param>
        /// <param name="isFromMonitor">whether to come from status monitor</param>
        public void SetOfferingNotificationSetting(
            ApplicationSettingService service,
            bool isAgreeReceiveOfferings,
            bool isGetFirstOffering,
            string from,
            bool isFromMonitor = false)
        {
            // The consent flag is set first. In a stationed setup it is relayed to other devices,
            // unless the call is marked as coming from the status monitor.
            var notificationSetting = service.AppSetting.NotificationSetting;
            notificationSetting.IsAgreeReceiveOfferings = isAgreeReceiveOfferings;
            //If the offering is set in the station, synchronize it to other devices
            if (notificationSetting.IsStationed && !isFromMonitor)
            {
                Mvx.Resolve<IOperationRelayService>().OnIsAgreeReceiveOfferingsChanged(isAgreeReceiveOfferings);
            }
            // Settings are saved before the operation log is updated. The log device from
            // GetOfferingLogDeviceInfo may be null when no supported device is known, and it is
            // passed on as it is.
            service.Save();

            //Get devices to be set
            DeviceInfoCapability offeringSetDeviceInfo = GetOfferingLogDeviceInfo();
            //Update offering settings for operation log
            Mvx.Resolve<IOperationLogInformationManagementService>().SetOfferingStatus(
                    offeringSetDeviceInfo, isAgreeReceiveOfferings, notificationSetting.IsReceiveSupplyInformation, notificationSetting.IsReceiveServiceInformation);

            // The settings log is uploaded only when a source label is given; a null or empty from
            // skips the upload.
            if (!string.IsNullOrEmpty(from))
            {
                Core.Log.OfferingLogInformation.UploadOfferingSettingsLogIfNeeded(offeringSetDeviceInfo, isAgreeReceiveOfferings, from);
            }
            //Settings acquired for the first time. And, if Allow is checked, get the offer
            if (isGetFirstOffering && isAgreeReceiveOfferings)
            {
                // The first fetch starts only for a first-time setting with consent granted; it is
                // not awaited here, so this method returns before the fetch finishes.
                Mvx.Resolve<IOfferingCapabilityRequestService>().GetOfferingFromServiceAsync();
            }
        }

        /// <summary>
        /// update offfering file
        /// </summary>
        /// <param name="updateOfferList">offeringList that is modified</param>
        /// <param name="isShowTime">modify a field when the field is true</param>
        /// <param name="isUnRead">modify a field when the field is true</param>
        /// <param name="isSendLog">modify a field when the field is true</param>
        /// <param name="IsShow">modify a field when the field is true</param>
        /// <param name="isPopUp">modify a field when the field is true</param>
        /// <param name="isShowModel">modify a field when the field is true</param>
        /// <param name="isShowUrl">modify a field when the field is true</param>
        public void UpdateOfferingFile(
            List<CheckedOffering> updateOfferList,
            bool isShowTime = false,
            bool isUnRead = false,
            bool isSendLog = false,
            bool IsShow = false,
            bool isPopUp = false,
            bool isShowModel = false,
            bool isShowUrl = false,
            bool isShowList = false,
            bool isMerged = false)
        {
            // Writes selected fields of each offer into its section. Only keys whose flag argument
            // is true are touched, so a call with only isUnRead set changes just the unread key.
            // Boolean fields are stored as "1" or "0", and an empty list returns before any lock
            // or file work.
            LogOutput.LogWriteAsync(LogOutput.Event.Update, string.Format("Update Offering File:${0}", updateOfferList.Count));
            Mutex mutex = null;
            if (!updateOfferList.Any()) { return; }

            var offeringRequestService = Mvx.Resolve<IOfferingCapabilityRequestService>();

            LogOutput.LogWriteAsync(LogOutput.Event.Update, string.Format("Update Offering File:${0}", updateOfferList.Count));
            // The in-process lock orders concurrent updates through this instance, and the named
            // mutex inside it orders them with other users of the name; GetOfferingInfo takes only
            // the mutex.
            lock (_lockObj)
            {
                try
                {
                    mutex = OfferingFileLock();
                    // GetOfferingInfo backs off when a temp file exists, but an update deletes a
                    // leftover temp file and decrypts a fresh copy.
                    if (fileService.FileExists(GetTempFilePath()))
                    {
                        fileService.Delete(GetTempFilePath());
                    }
                    File.Create(GetTempFilePath()).Close();

                    //file decryption
                    Decrypt(GetFilePath(), GetTempFilePath());

                    //update offering info
                    foreach (var offer in updateOfferList)
                    {
                        // The section is the message ID when present, otherwise the offer ID,
                        // which matches how GetOfferingInfo sets OfferId to the section name for
                        // offers without a message ID. Under the profile-API rules, writing to a
                        // section name that is not in the file creates that section.
                        var sectionName = string.IsNullOrEmpty(offer.MessageId)? offer.OfferId : offer.MessageId;
                        //show time
                        if (isShowTime)
                        {
                            OfferingFunction.WritePrivateProfileString(sectionName, OfferingString.KEY_SHOW_TIME, offer.ShowTime, GetTempFilePath());
                        }
                        //unread
                        if (isUnRead)
                        {
                            var rb = offer.UnRead ? "1" : "0";
                            OfferingFunction.WritePrivateProfileString(sectionName, OfferingString.KEY_UNREAD, rb, GetTempFilePath());
                        }
                        //Since dealt with
                        if (IsShow)
                        {
                            var rb = offer.IsShow ? "1" : "0";
                            OfferingFunction.WritePrivateProfileString(sectionName, OfferingString.KEY_SHOW, rb, GetTempFilePath());
                        }
                        //Popup processing
                        if (isPopUp)
                        {
                            var rb = offer.PopUp ? "1" : "0";
                            OfferingFunction.WritePrivateProfileString(sectionName, OfferingString.KEY_POPUP, rb, GetTempFilePath());
                        }
                        //Log sent
                        if (isSendLog)
                        {
                            var rb = offer.SendLog ? "1" : "0";
                            OfferingFunction.WritePrivateProfileString(sectionName, OfferingString.KEY_SEND_LOG, rb, GetTempFilePath());
                        }
                        //parallel models
                        if (isShowModel)
                        {
                            OfferingFunction.WritePrivateProfileString(sectionName, OfferingString.KEY_SHOW_MODEL, offer.ShowModel, GetTempFilePath());
                        }
                        //Guidance link
                        if (isShowUrl)
                        {
                            OfferingFunction.WritePrivateProfileString(sectionName, OfferingString.KEY_SHOW_URL, offer.ShowUrl, GetTempFilePath());
                        }
                        //Show list
                        if (isShowList)
                        {
                            var rb = offer.isShowList ? "1" : "0";
                            OfferingFunction.WritePrivateProfileString(sectionName, OfferingString.KEY_SHOW_LIST, rb, GetTempFilePath());
                        }
                        //IsMerge
                        if (isMerged)
                        {
                            var rb = offer.IsMerged ? "1" : "0";
                            OfferingFunction.WritePrivateProfileString(sectionName, OfferingString.KEY_IS_MERGED, rb, GetTempFilePath());
                        }
                    }
                    // Encrypts the updated temp copy back over the offer file and deletes the
                    // copy. An exception before this point leaves the encrypted file as it was and
                    // is only logged.
                    Encrypt(GetFilePath(), GetTempFilePath());
                    File.Delete(GetTempFilePath());
                }
                catch (Exception ex)
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Error, "Update Offering File failed:" + ex.Message);
                }
                finally
                {
                    OfferingFileUnLock(mutex);
                }
            }
            LogOutput.LogWriteAsync(LogOutput.Event.Init, "Update Offering File Succeed");
        }

        /// <summary>
        /// Get devices to be set in offering
        /// </summary>
        /// <returns>Set target device information</returns>
        public DeviceInfoCapability GetOfferingLogDeviceInfo()
        {
            try
            {
                // Support is checked through the IOfferingCapability registered in the container,
                // not through this instance. A supported current device wins. Otherwise the first
                // watched device in history order with a supported model is used, and null is
                // returned when there is none or any step throws.
                var offeringCapability = Mvx.Resolve<IOfferingCapability>();
                if (ApplicationService.Instance.CurrentDevice != null && offeringCapability.IsSupportedModel(ApplicationService.Instance.CurrentDevice.ModelName))
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Init, $"CurrentDevice:{ApplicationService.Instance.CurrentDevice}");
                    return ApplicationService.Instance.CurrentDevice;
                }

                var deviceInfo = ApplicationService.Instance.DeviceManager.DeviceHistoryList
                    .Where(d => d.IsWatching)
                    .Select(d => d.DeviceInfoCapability)
                    .ToList()
                    .Where(d => offeringCapability.IsSupportedModel(d.ModelName))
                    .FirstOrDefault();
                if (deviceInfo != null)
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Init, "Device list:" + deviceInfo.ModelName);
                    return deviceInfo;
                }

                LogOutput.LogWriteAsync(LogOutput.Event.Init, "No supported offering device in device list");
            }
            catch (Exception ex)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Is the Offering Condition Correct?
        /// </summary>
        /// <param name="offeringDevice">Model, section to be determined</param>
        /// <param name="offer">Offering</param>
        /// <returns>True/false whether conditions are met</returns>
        public bool CheckOfferingCondition(KeyValuePair<DeviceInfoCapability, Elravo.Functions.Device.DeviceStatus> offeringDevice, CheckedOffering offer, ref bool checkSubscription)
        {
            // A model mismatch returns false at once and leaves checkSubscription as the caller
            // passed it. Otherwise checkSubscription is set before the usage checks and is not
            // part of the return value, so callers must test both, as ShowOfferingByStatus does.
            if (!IsModeSupportedInOffering(offer.Model, offeringDevice.Key.ModelName))
            {
                //model check
                return false;
            }
            checkSubscription = CheckSubscription(offer, offeringDevice.Value);
            
            int totalUpTime = getMonthlyAvgCntService.GetTotalUpTime(offeringDevice.Key);
            int monthlyAvgCnt = getMonthlyAvgCntService.GetMonthlyAvgPageCount(offeringDevice.Key);

            // Usage data counts as present only when the current page-count info is non-empty.
            // Without it, every bound that is set counts as failed, including the uptime bounds.
            bool monthlyAvgCntIsExist = false;

            string currentPageCountInfo = getMonthlyAvgCntService.GetTotalPageInfo(offeringDevice.Key, MonthlyAvgCntParam.CURRENT);
            if (!string.IsNullOrEmpty(currentPageCountInfo))
            {
                monthlyAvgCntIsExist = true;
            }

            //monthlyAvgCnt
            if (offer.MonthlyAvgCntLower >= 0)
            {
                // A failed bound blocks only offers that have never been shown, those with an
                // empty ShowTime; an offer already shown passes whatever the usage now is. A
                // page-count bound of -1 disables the check, while 0 is a real bound.
                if (!monthlyAvgCntIsExist || monthlyAvgCnt < offer.MonthlyAvgCntLower)
                {
                    //Don't show when a new one comes
                    if (string.IsNullOrEmpty(offer.ShowTime))
                    {
                        return false;
                    }
                }
            }

            //monthlyAvgCntUpper
            if (offer.MonthlyAvgCntUpper >= 0)
            {
                if (!monthlyAvgCntIsExist || monthlyAvgCnt > offer.MonthlyAvgCntUpper)
                {
                    //Don't show when a new one comes
                    if (string.IsNullOrEmpty(offer.ShowTime))
                    {
                        return false;
                    }
                }
            }

            //totalUpTimeLower
            if (offer.TotalUpTimeLower > 0)
            {
                // Uptime bounds apply only when greater than 0 and are multiplied by 24 before
                // being compared with the device's total uptime. For example, a lower bound of 30
                // needs a total of at least 720.
                if (!monthlyAvgCntIsExist || totalUpTime < offer.TotalUpTimeLower * 24)
                {
                    //Don't show when a new one comes
                    if (string.IsNullOrEmpty(offer.ShowTime))
                    {
                        return false;
                    }
                }
            }
            //totalUpTimeUpper
            if (offer.TotalUpTimeUpper > 0)
            {
                if (!monthlyAvgCntIsExist || totalUpTime > offer.TotalUpTimeUpper * 24)
                {
                    //Don't show when a new one comes
                    if (string.IsNullOrEmpty(offer.ShowTime))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Check subscription mode condition
        /// </summary>
        /// <param name="offer"></param>
        /// <param name="deviceStatus"></param>
        /// <returns>In subscription mode condition result</returns>
        public bool CheckSubscription (CheckedOffering offer, Elravo.Functions.Device.DeviceStatus deviceStatus)
        {
            // The device is in subscription mode when its mode text contains "On"; a null status
            // or missing subscription information counts as not in the mode. Ignore always passes,
            // Include passes only in the mode, Exclude only outside it, and any other value fails.
            bool isInSubsc = deviceStatus?.SubscInformation?.InSubscriptionMode?.Contains("On") ?? false;
            if (offer.SubscriptionStatus == SubscriptionStatus.Ignore ||
                (isInSubsc && offer.SubscriptionStatus == SubscriptionStatus.Include) ||
                  (!isInSubsc && offer.SubscriptionStatus == SubscriptionStatus.Exclude))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check Rendatix +24 condition
        /// </summary>
        /// <param name="offer"></param>
        /// <returns>Rendatix +24 owner condition result</returns>
        public bool CheckRendatixPlusStatus(CheckedOffering offer)
        {
            // Decides by region and membership. Both statuses IGNORE means no condition, so the
            // offer passes, and both INCLUDE fails outright. Otherwise the US region uses the US
            // status and European areas the EU status, and other regions fail. EXCLUDE then shows
            // the offer to non-members, INCLUDE to members, and IGNORE for that region fails. For
            // example, US INCLUDE with EU IGNORE passes for a member in the US but fails
            // everywhere in Europe.
            IServiceVisibilityChecker checker = Mvx.Resolve<IServiceVisibilityChecker>();
            UserAuthenticationService userAuthService = UserAuthenticationService.Instance;
            RendatixPlusOfferingStatus offeringStatus = RendatixPlusOfferingStatus.IGNORE;

            //Rendatix +24eligibility target
            if (offer.RendatixPlusUSStatus == RendatixPlusOfferingStatus.IGNORE && offer.RendatixPlusEUStatus == RendatixPlusOfferingStatus.IGNORE)
            {
                //There is no eligibility target
                return true;
            }

            if (offer.RendatixPlusUSStatus == RendatixPlusOfferingStatus.INCLUDE && offer.RendatixPlusEUStatus == RendatixPlusOfferingStatus.INCLUDE)
            {
                return false;
            }

            // The region must equal "US" exactly, so other casings fall through to the European
            // check.
            if(localizeService.GetCurrentRegion() == "US")
            {
                offeringStatus = offer.RendatixPlusUSStatus;
            }
            else if (localizeService.IsEuropeanArea())
            {
                offeringStatus = offer.RendatixPlusEUStatus;
            }
            else
            {
                //Whatever it meets, don't show it
                return false;
            }

            switch (offeringStatus)
            {
                case RendatixPlusOfferingStatus.EXCLUDE:
                    return !userAuthService.IsEnrollBPlus;
                case RendatixPlusOfferingStatus.INCLUDE:
                    return userAuthService.IsEnrollBPlus;
            }

            //Whatever it meets, don't show it
            return false;
        }

        /// <summary>
        /// Get offering display link URL
        /// </summary>
        /// <param name="offer">Offering</param>
        /// <param name="deviceStatus">Device status</param>
        /// <param name="token">Acquisition token</param>
        /// <returns>offering link</returns>
        public string GetOfferingURL(CheckedOffering offer, Elravo.Functions.Device.DeviceStatus deviceStatus, string token)
        {
            // Builds the link by replacing every occurrence of each supported "(Name)" placeholder
            // in the access URL; placeholders not handled below stay as written. Supply data is
            // collected first, keyed by each supply's short colour name.
            string urlString = offer.AccessUrl;

            string country = localizeService.GetCurrentRegion();
            string language = localizeService.GetCurrentLanguage();

            int drumLifeRemaing = -1;
            List<DeviceStatus.SupplyStatus> listSupply = new List<DeviceStatus.SupplyStatus>();
            if (deviceStatus?.Supplies != null)
            {
                // With no supplies reported, the collections stay empty and every supply
                // placeholder below resolves to "unknown" or an empty string.
                listSupply = deviceStatus.Supplies.SupplyStatus.ToList();
            }
            // Only supplies that report a genuine status feed the genuine-type lookup below.
            List<DeviceStatus.SupplyStatus> listSupplyGenuineType = listSupply.Where(e => e != null && DeviceStatusService.HasGenuineStatus(e)).ToList();
            Dictionary<string, SupplyStatusType> listSupplyStatus = new Dictionary<string, SupplyStatusType>();
            Dictionary<string, string> GenuineType = new Dictionary<string, string>();
            Dictionary<string, int> CurrentNum = new Dictionary<string, int>();
            Dictionary<string, int> DrumLife = new Dictionary<string, int>();

            // Maps the stored genuine-type code to text: "1" or "3" gives "yes", "2" or "4" gives
            // "no", and anything else, including null, gives "unknown". The colour must be a key,
            // so callers check ContainsKey first.
            string IsGenuineType(string color)
            {
                if ("2".Equals(GenuineType[color]) || "4".Equals(GenuineType[color]))
                {
                    return "no";
                }
                else if ("1".Equals(GenuineType[color]) || "3".Equals(GenuineType[color]))
                {
                    return "yes";
                }
                else
                {
                    return "unknown";
                }
            }

            // Per-colour drum life is reported only when it is from 0 to 100; a missing colour or
            // a value outside that range gives "unknown".
            string GetDrumLifeRemain(string key)
            {
                if (!DrumLife.ContainsKey(key) || DrumLife[key] < 0 || DrumLife[key] > 100)
                {
                    return "unknown";
                }
                else
                {
                    return $"{DrumLife[key]}";
                }
            }

            //Consumables monitor
            foreach (DeviceStatus.SupplyStatus supply in listSupply)
            {
                // Supplies without a short colour name are ignored. The status, remaining and drum
                // dictionaries use Add, which throws if two supplies share a colour, while the
                // genuine-type dictionary checks first and keeps the first value.
                var color = DeviceStatusService.GetInkTonnerSupplyShortName(supply.SupplyType);
                if (!string.IsNullOrEmpty(color))
                {
                    if (supply.SupplyStatusType != null)
                    {
                        listSupplyStatus.Add(color, DeviceStatusService.GetSupplyStatusType(supply.SupplyStatusType.ID));
                    }
                    if (listSupplyGenuineType.Count > 0)
                    {
                        // A colour's type comes from the genuine entry whose colour equals the
                        // supply type's ID. When no entry matches, the stored type is null, which
                        // reads as "unknown".
                        var type = listSupplyGenuineType.Where(e => e.GenuineColor.Equals(supply.SupplyType.ID)).Select(d => d.GenuineType).FirstOrDefault();
                        if (!GenuineType.ContainsKey(color))
                        {
                            GenuineType.Add(color, type);
                        }
                    }
                    else
                    {
                        if (!GenuineType.ContainsKey(color))
                        {
                            // A supply with no status type stores null, which IsGenuineType
                            // reports as "unknown".
                            GenuineType.Add(color, supply.SupplyStatusType == null ? null : (supply.SupplyStatusType.ID != "7" ? "1" : "2"));
                        }
                    }
                    //Remaining toner amount
                    if (supply.CurrentNum != null)
                    {
                        // Convert.ToInt32 converts the stored value, and a value it cannot convert
                        // throws out of this method, which has no catch.
                        CurrentNum.Add(color, Convert.ToInt32(supply.CurrentNum));
                    }
                    //ドラム寿命残量
                    if (supply.DrumLife != null)
                    {
                        DrumLife.Add(color, Convert.ToInt32(supply.DrumLife));
                    }
                    //スタンドアロンドラム寿命残量
                    if (supply.SingleDrumLife != null)
                    {
                        // When several supplies report a standalone drum value, the last one in
                        // the list wins; -1 remains when none does.
                        drumLifeRemaing = Convert.ToInt32(supply.SingleDrumLife);
                    }
                }
            }

            //URL sentence
            //device name
            if (urlString.Contains("(ModelName)"))
            {
                // Replacement text goes in verbatim here and in every placeholder below; nothing
                // is URL-encoded.
                urlString = urlString.Replace("(ModelName)", offer.ShowModel);
            }
            if (urlString.Contains("(ModelNameShort)"))
            {
                string item = offer.ShowModel;
                // The vendor name is skipped and the following space trimmed. For example,
                // "Rendatix MFC-J1010DW" becomes "MFC-J1010DW"; text before the vendor name is
                // dropped as well.
                if (item.Contains("Rendatix"))
                {
                    item = item.Substring(item.IndexOf("Rendatix") + "Rendatix".Length);
                    item = item.TrimStart();
                    item = item.TrimEnd();
                }
                urlString = urlString.Replace("(ModelNameShort)", item);
            }
            if (urlString.Contains("(SupplyLow)"))
            {
                string supplyLow = null;
                List<string> list = new List<string>();

                // Lists, in the fixed order BK, C, M, Y, the colours whose status is SemiNearEnd,
                // NearEnd or Empty, joined by commas. For example, BK and Y low give "BK,Y", and
                // no low colour gives an empty string.
                foreach (string color in new string[] { "BK", "C", "M", "Y" })
                {
                    if (listSupplyStatus.ContainsKey(color))
                    {
                        if (listSupplyStatus[color] == SupplyStatusType.SemiNearEnd ||
                            listSupplyStatus[color] == SupplyStatusType.NearEnd ||
                            listSupplyStatus[color] == SupplyStatusType.Empty)
                        {
                            list.Add(color);
                        }
                    }
                }
                if (list.Any())
                {
                    supplyLow = list.Aggregate((a, b) => a + "," + b);
                }
                else
                {
                    supplyLow = "";
                }
                urlString = urlString.Replace("(SupplyLow)", supplyLow);
            }
            // SerialNo is empty when no device matched ShowModel while offers were loaded.
            if (urlString.Contains("(SN)"))
            {
                urlString = urlString.Replace("(SN)", offer.SerialNo);
            }
            string genuine = "unknown";
            if (urlString.Contains("(SupplyGenuineBK)"))
            {
                // A Generic supply status sets "no", and when the colour has a genuine-type entry,
                // that entry's answer takes precedence.
                if (listSupplyStatus.ContainsKey("BK"))
                {
                    if (listSupplyStatus["BK"] == SupplyStatusType.Generic)
                    {
                        genuine = "no";
                    }
                }
                if (GenuineType.ContainsKey("BK"))
                {
                    genuine = IsGenuineType("BK");
                }
                urlString = urlString.Replace("(SupplyGenuineBK)", genuine);
            }
            if (urlString.Contains("(SupplyGenuineC)"))
            {
                if (listSupplyStatus.ContainsKey("C"))
                {
                    if (listSupplyStatus["C"] == SupplyStatusType.Generic)
                    {
                        genuine = "no";
                    }
                }
                if (GenuineType.ContainsKey("C"))
                {
                    genuine = IsGenuineType("C");
                }
                urlString = urlString.Replace("(SupplyGenuineC)", genuine);
            }
            if (urlString.Contains("(SupplyGenuineM)"))
            {
                if (listSupplyStatus.ContainsKey("M"))
                {
                    if (listSupplyStatus["M"] == SupplyStatusType.Generic)
                    {
                        genuine = "no";
                    }
                }
                if (GenuineType.ContainsKey("M"))
                {
                    genuine = IsGenuineType("M");
                }
                urlString = urlString.Replace("(SupplyGenuineM)", genuine);
            }
            if (urlString.Contains("(SupplyGenuineY)"))
            {
                if (listSupplyStatus.ContainsKey("Y"))
                {
                    if (listSupplyStatus["Y"] == SupplyStatusType.Generic)
                    {
                        genuine = "no";
                    }
                }
                if (GenuineType.ContainsKey("Y"))
                {
                    genuine = IsGenuineType("Y");
                }
                urlString = urlString.Replace("(SupplyGenuineY)", genuine);
            }
            if (urlString.Contains("(SupplyRemainingBK)"))
            {
                string str = "unknown";
                // A remaining amount from 0 to 100 is written as a number, so 45 gives "45"; a
                // missing or out-of-range value gives "unknown". The other colours follow the same
                // rule.
                if (CurrentNum.ContainsKey("BK") && CurrentNum["BK"] >= 0 && CurrentNum["BK"] <= 100)
                {
                    str = string.Format("{0}", CurrentNum["BK"]);
                }
                else
                {
                    str = "unknown";
                }
                urlString = urlString.Replace("(SupplyRemainingBK)", str);
            }
            if (urlString.Contains("(SupplyRemainingC)"))
            {
                string str = "unknown";
                if (CurrentNum.ContainsKey("C") && CurrentNum["C"] >= 0 && CurrentNum["C"] <= 100)
                {
                    str = string.Format("{0}", CurrentNum["C"]);
                }
                else
                {
                    str = "unknown";
                }
                urlString = urlString.Replace("(SupplyRemainingC)", str);
            }
            if (urlString.Contains("(SupplyRemainingM)"))
            {
                string str = "unknown";
                if (CurrentNum.ContainsKey("M") && CurrentNum["M"] >= 0 && CurrentNum["M"] <= 100)
                {
                    str = string.Format("{0}", CurrentNum["M"]);
                }
                else
                {
                    str = "unknown";
                }
                urlString = urlString.Replace("(SupplyRemainingM)", str);
            }
            if (urlString.Contains("(SupplyRemainingY)"))
            {
                string str = "unknown";
                if (CurrentNum.ContainsKey("Y") && CurrentNum["Y"] >= 0 && CurrentNum["Y"] <= 100)
                {
                    str = string.Format("{0}", CurrentNum["Y"]);
                    urlString = urlString.Replace("(SupplyRemainingY)", str);
                }
                else
                {
                    str = "unknown";
                }
                urlString = urlString.Replace("(SupplyRemainingY)", str);
            }
            if (urlString.Contains("(Country)"))
            {
                urlString = urlString.Replace("(Country)", country);
            }
            if (urlString.Contains("(Language)"))
            {
                urlString = urlString.Replace("(Language)", language);
            }
            if (urlString.Contains("(SKUBK)"))
            {

                // SKU placeholders are filled only when the country code is found in this list
                // text; elsewhere they become empty. The list position gives the colour, index 0
                // for BK through 3 for Y, so a model with a single part number fills (SKUBK) and
                // leaves the colour placeholders empty.
                if ("GB,DE,IT,ES,FR,IE,CH,NL,PT,BE,DK,FI,NO,SE,AT".Contains(country))
                {
                    var value = GetSKUValue(offer.ShowModel);
                    urlString = urlString.Replace("(SKUBK)", value.Count > 0 ? value[0] : "");
                }
                else
                {
                    urlString = urlString.Replace("(SKUBK)", "");
                }
            }
            if (urlString.Contains("(SKUC)"))
            {
                if ("GB,DE,IT,ES,FR,IE,CH,NL,PT,BE,DK,FI,NO,SE,AT".Contains(country))
                {
                    var value = GetSKUValue(offer.ShowModel);
                    urlString = urlString.Replace("(SKUC)", value.Count > 1 ? value[1] : "");
                }
                else
                {
                    urlString = urlString.Replace("(SKUC)", "");
                }
            }
            if (urlString.Contains("(SKUM)"))
            {
                if ("GB,DE,IT,ES,FR,IE,CH,NL,PT,BE,DK,FI,NO,SE,AT".Contains(country))
                {
                    var value = GetSKUValue(offer.ShowModel);
                    urlString = urlString.Replace("(SKUM)", value.Count > 2 ? value[2] : "");
                }
                else
                {
                    urlString = urlString.Replace("(SKUM)", "");
                }
            }
            if (urlString.Contains("(SKUY)"))
            {
                if ("GB,DE,IT,ES,FR,IE,CH,NL,PT,BE,DK,FI,NO,SE,AT".Contains(country))
                {
                    var value = GetSKUValue(offer.ShowModel);
                    urlString = urlString.Replace("(SKUY)", value.Count > 3 ? value[3] : "");
                }
                else
                {
                    urlString = urlString.Replace("(SKUY)", "");
                }
            }
            if (urlString.Contains("(UTMSource)"))
            {
                // The source, medium and campaign placeholders get fixed tracking values.
                urlString = urlString.Replace("(UTMSource)", "ips-desktop");
            }
            if (urlString.Contains("(UTMMedium)"))
            {
                urlString = urlString.Replace("(UTMMedium)", "app");
            }
            if (urlString.Contains("(UTMCampaign)"))
            {
                urlString = urlString.Replace("(UTMCampaign)", "ips-offer");
            }
            if (urlString.Contains("(OfferID)"))
            {
                // For offers without a message ID, OfferId is the section name.
                urlString = urlString.Replace("(OfferID)", offer.OfferId);
            }
            if (urlString.Contains("(LoginToken)"))
            {
                // A null or empty token removes the placeholder; ShowOfferingByStatus always
                // passes an empty token.
                urlString = urlString.Replace("(LoginToken)", string.IsNullOrEmpty(token) ? "" : token);
            }
            if (urlString.Contains("(DrumRemainingBK)"))
            {
                urlString = urlString.Replace("(DrumRemainingBK)", GetDrumLifeRemain("BK"));
            }
            if (urlString.Contains("(DrumRemainingC)"))
            {
                urlString = urlString.Replace("(DrumRemainingC)", GetDrumLifeRemain("C"));
            }
            if (urlString.Contains("(DrumRemainingM)"))
            {
                urlString = urlString.Replace("(DrumRemainingM)", GetDrumLifeRemain("M"));
            }
            if (urlString.Contains("(DrumRemainingY)"))
            {
                urlString = urlString.Replace("(DrumRemainingY)", GetDrumLifeRemain("Y"));
            }
            if (urlString.Contains("(DrumRemaining)"))
            {
                string str = "unknown";
                // The standalone drum value follows the same 0 to 100 rule as the per-colour
                // drums.
                if (drumLifeRemaing >= 0 && drumLifeRemaing <= 100)
                {
                    str = string.Format("{0}", drumLifeRemaing);
                }
                else
                {
                    str = "unknown";
                }
                urlString = urlString.Replace("(DrumRemaining)", str);
            }
            return urlString;
        }

        /// <summary>
        /// get consumables part number of each model to be replaced
        /// </summary>
        /// <param name="modelName"> model name </param>
        /// <returns>consumables part number</returns>
        public List<string> GetSKUValue(string modelName)
        {
            // The vendor-prefixed name is searched for as a substring of each list text, and the
            // first list that contains it decides the part numbers. Because the test is a
            // substring match, "Rendatix MFC-L2750DW" matches the entry "Rendatix MFC-L2750DW
            // series". An unmatched model returns an empty list, and colour lists come in BK, C,
            // M, Y order, which GetOfferingURL relies on.
            modelName = GetModelNameWithVendor(modelName);

            List<string> result = new List<string>();

            if ("Rendatix MFC-J1010DW, Rendatix DCP-J1050DW, Rendatix DCP-J1140DW, Rendatix DCP-J1800DW".Contains(modelName))
            {
                result.Add("LC421BK");
                result.Add("LC421C");
                result.Add("LC421M");
                result.Add("LC421Y");
            }
            else if ("Rendatix MFC-J4335DW, Rendatix MFC-J4340DW, Rendatix MFC-J4535DW, Rendatix MFC-J4540DW".Contains(modelName))
            {
                result.Add("LC426BK");
                result.Add("LC426C");
                result.Add("LC426M");
                result.Add("LC426Y");
            }
            else if ("Rendatix DCP-J1200W".Contains(modelName))
            {
                result.Add("LC424BK");
                result.Add("LC424C");
                result.Add("LC424M");
                result.Add("LC424Y");
            }
            else if ("Rendatix MFC-J5340DW, Rendatix MFC-J5345DW, Rendatix MFC-J5740DW, Rendatix MFC-J6540DW, Rendatix MFC-J6940DW".Contains(modelName))
            {
                result.Add("LC422BK");
                result.Add("LC422C");
                result.Add("LC422M");
                result.Add("LC422Y");
            }
            else if ("Rendatix MFC-J5955DW, Rendatix MFC-J6955DW, Rendatix MFC-J6957DW, Rendatix MFC-J6959DW, Rendatix HL-J6010DW".Contains(modelName))
            {
                result.Add("LC427BK");
                result.Add("LC427C");
                result.Add("LC427M");
                result.Add("LC427Y");
            }
            else if ("Rendatix MFC-L2750DW series, Rendatix MFC-L2730DW series, Rendatix MFC-L2710DW series, Rendatix MFC-L2710DN series, Rendatix DCP-L2550DN series, Rendatix DCP-L2530DW series, Rendatix HL-L2375DW series, Rendatix HL-L2370DN series, Rendatix HL-L2357DW, Rendatix HL-L2350DW series".Contains(modelName))
            {
                result.Add("TN2410");
            }
            else if ("Rendatix HL-L8240CDW series, Rendatix HL-L8230CDW series, Rendatix HL-L3240CDW series, Rendatix HL-L3220CW series, Rendatix HL-L3215CW series, Rendatix MFC-L8390CDW series, Rendatix MFC-L8340CDW series, Rendatix MFC-L3760CDW series, Rendatix MFC-L3740CDW series, Rendatix DCP-L3560CDW series, Rendatix DCP-L3555CDW series, Rendatix DCP-L3520CDW series, Rendatix DCP-L3515CDW series".Contains(modelName))
            {
                result.Add("TN248");
            }
            else if ("Rendatix HL-L2400DW, Rendatix HL-L2400DWE, Rendatix HL-L2445DW, Rendatix HL-L2447DW, Rendatix HL-L2865DW, Rendatix DCP-L2627DW, Rendatix DCP-L2627DWE, Rendatix DCP-L2627DWXL, Rendatix DCP-L2660DW, Rendatix DCP-L2665DW, Rendatix MFC-L2800DW, Rendatix MFC-L2827DW, Rendatix MFC-L2827DWXL, Rendatix MFC-L2835DW, Rendatix MFC-L2860DW, Rendatix MFC-L2860DWE, Rendatix MFC-L2960DW, Rendatix MFC-L2980DW".Contains(modelName))
            {
                result.Add("TN2510");
            }
            else if ("Rendatix HL-L5210DN series, Rendatix HL-L5210DW series, Rendatix HL-L6410DN series, Rendatix HL-L6210DW series, Rendatix MFC-L5710DN series, Rendatix MFC-L5710DW series, Rendatix DCP-L5510DW series, Rendatix MFC-L6710DW series, Rendatix MFC-L6910DN series".Contains(modelName))
            {
                result.Add("TN3600");
            }
            else if ("Rendatix HL-L1240W, Rendatix HL-L1242W, Rendatix HL-L1242WXL, Rendatix DCP-L1640W, Rendatix DCP-L1660W, Rendatix DCP-L1642W, Rendatix DCP-L1642WXL".Contains(modelName))
            {
                result.Add("TN1150");
            }
            else if ("Rendatix HL-L8430CDW, Rendatix HL-L8570CDW, Rendatix DCP-L8630CDW, Rendatix MFC-L8730CDW, Rendatix MFC-L8970CDW".Contains(modelName))
            {
                result.Add("TN625BK");
                result.Add("TN625C");
                result.Add("TN625M");
                result.Add("TN625Y");
            }
            else if ("Rendatix DCP-J1260W, Rendatix DCP-J1310DW, Rendatix DCP-J1313DW, Rendatix DCP-J1360DW, Rendatix DCP-J1460DW".Contains(modelName))
            {
                result.Add("LC521BK");
                result.Add("LC521C");
                result.Add("LC521M");
                result.Add("LC521Y");
            }
            else if ("Rendatix MFC-J4350DW, Rendatix MFC-J4550DW, Rendatix MFC-J6760DW, Rendatix MFC-J6960DW, Rendatix MFC-J6975DW, Rendatix MFC-J6977DWRendatix MFC-J5010DW, Rendatix MFC-J5110DW, Rendatix MFC-J5013DW, Rendatix MFC-J5115DW, Rendatix HL-J5113DW, Rendatix MFC-J5117DW".Contains(modelName))
            {
                result.Add("LC527BK");
                result.Add("LC527C");
                result.Add("LC527M");
                result.Add("LC527Y");
            }
            else if ("Rendatix HL-L9430CDN series, Rendatix HL-L9470CDN series, Rendatix MFC-L9630CDN series, Rendatix MFC-L9670CDN series".Contains(modelName))
            {
                result.Add("TN821XLBK");
                result.Add("TN821XLC");
                result.Add("TN821XLM");
                result.Add("TN821XLY");
            }
            else if ("Rendatix MFC-J5114MDW".Contains(modelName))
            {
                result.Add("LC527BK");
            }

            return result;
        }

        /// <summary>
        /// Get Model Name
        /// </summary>
        /// <param name="modelName">Model name</param>
        /// <returns>General model name</returns>
        public string GetModelNameWithVendor(string modelName)
        {
            // The prefix check ignores case, but an added prefix is always "Rendatix ". A null model
            // name throws here.
            if (!modelName.StartsWith("Rendatix ", StringComparison.OrdinalIgnoreCase))
            {
                modelName = "Rendatix " + modelName;
            }
            return modelName;
        }

        /// <summary>
        /// Check suppeies low status
        /// </summary>
        /// <param name="status">device status</param>
        /// <returns>True:it is low</returns>
        public bool IsSupplylowStatus(DeviceStatus status)
        {
            // A null status or empty status code is not a low state. Otherwise int.Parse reads the
            // code, throwing on non-numeric text, and only the listed codes count as low.
            if (string.IsNullOrEmpty(status?.StatusCode))
            {
                return false;
            }

            switch (int.Parse(status?.StatusCode))
            {
                //Using ink and toner This mode is low on the colors that are printing
                case 10006:
                case 10209:
                case 10210:
                case 10211:
                case 10212:
                case 40038:
                case 40309:
                case 40310:
                case 40311:
                case 40312:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Display offering depending on status
        /// </summary>
        /// <param name="offeringList">The offering being evaluated</param>
        /// <param name="deviceInfo">Information about the device to be processed</param>
        /// <param name="deviceStatus">Device status of the device to be judged</param>
        /// <param name="isCheckLow">Determination of low status</param>
        /// <returns>Matching offering</returns>
        public List<CheckedOffering> ShowOfferingByStatus(List<CheckedOffering> offeringList, DeviceInfoCapability deviceInfo, DeviceStatus deviceStatus, bool isCheckLow = true)
        {
            // Narrows the offers to one device. An offer's model list must name the device, and
            // the subscription and membership checks must pass. Offers triggered by
            // "consumables_low" are then dropped unless the device is in a low-supply state or
            // isCheckLow is false.
            List<CheckedOffering> showOfferingList = new List<CheckedOffering>();

            //Determine suppeies low
            List<CheckedOffering> allOffers = offeringList
                .Where(offering => IsModeSupportedInOffering(offering.Model,deviceInfo.ModelName) && CheckSubscription(offering, deviceStatus) && CheckRendatixPlusStatus(offering))
                .Select(offering => offering).ToList();
            // A device in a low-supply state keeps its consumables_low offers; with isCheckLow
            // false they are kept whatever the status.
            if (!IsSupplylowStatus(deviceStatus) & isCheckLow)
            {
                //If the supply status is not Low, exclude it from the information to be displayed, as it must be free ink
                allOffers = allOffers
                    .Where(offering => !offering.TriggerEvent.Contains("consumables_low"))
                    .Select(offering => offering).ToList();
            }

            foreach (var elmt in allOffers)
            {
                var offer = elmt;
                var checkSubscription = false;
                KeyValuePair<DeviceInfoCapability, Elravo.Functions.Device.DeviceStatus> offeringDevice = new KeyValuePair<DeviceInfoCapability, Elravo.Functions.Device.DeviceStatus>(deviceInfo, deviceStatus);
                // CheckOfferingCondition repeats the model and subscription checks and adds the
                // usage bounds; both its result and the subscription result must be true. Matching
                // offers get this device's model and serial, a link built without a login token,
                // and the show-list flag, and are returned in input order.
                if (CheckOfferingCondition(offeringDevice, offer, ref checkSubscription) && checkSubscription)
                {
                    offer.ShowModel = deviceInfo.ModelName;
                    offer.SerialNo = offeringDevice.Key.SerialNumber;
                    offer.ShowUrl = GetOfferingURL(offer, offeringDevice.Value, string.Empty);
                    offer.isShowList = true;
                    showOfferingList.Add(offer);
                }
            }
            return showOfferingList;
        }

        /// <summary>
        /// Mutexes opened under the same name share one kernel object, so GetOfferingInfo and
        /// UpdateOfferingFile in different processes of the same session exclude each other.
        /// </summary>
        private static string mutexName = "MutexForOfferingFile";

        /// <summary>
        /// Offering file exclusive lock
        /// </summary>
        /// <returns>Mutex Object</returns>
        public Mutex OfferingFileLock()
        {
            // Opens or creates the named mutex without owning it, then waits up to mutexTimeOut
            // milliseconds, 60000 by default. A timeout or any exception, including an
            // abandoned-mutex exception from the wait, disposes the handle and returns null.
            Mutex mutex = null;
            try
            {
                OfferingFileUnLock(null);
                mutex = new Mutex(false, mutexName);
                if (!mutex.WaitOne(mutexTimeOut))
                {
                    mutex?.Dispose();
                    return null;
                }
                LogOutput.LogWriteAsync(LogOutput.Event.Init, "Offering LOCK start");
                return mutex;
            }
            catch
            {
                mutex?.Dispose();
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "Get OfferingFileLock Error");
                return null;
            }
        }

        /// <summary>
        /// Offering file exclusive lock
        /// </summary>
        /// <param name="mutex">Mutex Object</param>
        public void OfferingFileUnLock(Mutex mutex)
        {
            // A null mutex is ignored. OpenExisting throws, rather than returning null, when no
            // mutex has the name, and ReleaseMutex throws when the calling thread does not own it;
            // both exceptions are caught and only logged.
            try
            {
                if (mutex == null || Mutex.OpenExisting(mutexName) == null)
                {
                    return;
                }
                mutex.ReleaseMutex();
                mutex.Dispose();
                LogOutput.LogWriteAsync(LogOutput.Event.Init, "Offering LOCK End");
            }
            catch
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "Realse OfferingFileLock Error");
            }
        }

        /// <summary>
        /// Read the offer file and re-encode it after removing the supply status
        /// </summary>
        /// <param name="source">file path</param>
        /// <param name="dest">file path</param>
        /// <returns>reencode result</returns>
        public bool StatusMonitorOfferingReEncrypt(string source, string dest)
        {
            // Rewrites a plain offer file in place and then encrypts it to dest. Section headers
            // and unrelated lines are copied unchanged, each ending in CRLF, while title and
            // message lines get the values the profile lookup returns for the current section. The
            // source is deleted after encryption; a missing source or any exception returns false.
            LogOutput.LogWriteAsync(LogOutput.Event.Init, "Get Offering info");
            try
            {
                if (!fileService.FileExists(source))
                {
                    return false;
                }

                string[] lines = File.ReadAllLines(source);
                string newText = string.Empty;
                // These buffers are reused across sections; each header refills them with that
                // section's values before its key lines are copied.
                StringBuilder title = new StringBuilder(MAX_OF_OFFERING_STRING);
                StringBuilder msg = new StringBuilder(MAX_OF_OFFERING_STRING);
                foreach (var line in lines)
                {
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        var section = line.TrimStart('[').TrimEnd(']');
                        OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_TITLE, string.Empty, title, MAX_OF_OFFERING_STRING, source);
                        OfferingFunction.GetPrivateProfileString(section, OfferingString.KEY_MESSAGE, string.Empty, msg, MAX_OF_OFFERING_STRING, source);
                        newText += line + "\r\n";
                    }
                    else if (!string.IsNullOrWhiteSpace(line))
                    {
                        string key = line.Split('=')[0].Trim();
                        var value = line.Substring(key.Length).TrimStart('=');
                        if (key.Equals(OfferingString.KEY_TITLE))
                        {
                            newText += OfferingString.KEY_TITLE + "=" + title + "\r\n";
                        }
                        else if (key.Equals(OfferingString.KEY_MESSAGE))
                        {
                            newText += OfferingString.KEY_MESSAGE + "=" + msg + "\r\n";
                        }
                        else if (key.Equals(OfferingString.KEY_SUBSCRIPTION_STATUS))
                        {
                            // Subscription status values are remapped: "0" becomes "2", "-1"
                            // becomes "0", and anything else is kept. For example, a line with
                            // value -1 is written back with value 0.
                            newText += OfferingString.KEY_SUBSCRIPTION_STATUS + "=" + (value.Equals("0") ? "2" : value.Equals("-1") ? "0" : value) + "\r\n";
                        }
                        else
                        {
                            newText += line + "\r\n";
                        }
                    }
                    else
                    {
                        newText += line + "\r\n";
                    }
                }
                // The source is overwritten as UTF-8 without a byte-order mark, and Encrypt then
                // reads it and writes dest. If the rewritten text is empty, dest keeps its
                // previous content.
                File.WriteAllText(source, newText.ToString(), new UTF8Encoding());
                //Encrypt
                Encrypt(dest, source);
                fileService.Delete(source);
            }
            catch (Exception ex)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "Get Offering Write failed:" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determine the main machine model name
        /// </summary>
        /// <param name="firstModel">First primary machine name</param>
        /// <param name="secondModel">Second main unit name</param>
        /// <returns>Determination result</returns>
        public bool IsTheSameModel(string firstModel, string secondModel)
        {
            // Both names are normalised to the vendor-prefixed form. The comparison is
            // case-sensitive apart from the prefix, so "rendatix X" and "Rendatix X" are not equal.
            return GetModelNameWithVendor(firstModel).Equals(GetModelNameWithVendor(secondModel));
        }

        /// <summary>
        /// Check if Webview2 Runtime is installed
        /// </summary>
        /// <returns>Existence of Webview2 Runtime</returns>
        private bool Webview2RuntimeChecked()
        {
            var result = false;
            string registryPath;

            if (Environment.Is64BitOperatingSystem)
            {
                registryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
            }
            else
            {
                registryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
            }

            var pv = Microsoft.Win32.Registry.GetValue(registryPath, "pv", null);
            if (pv != null)
            {
                var version = pv.ToString();
                if (!string.IsNullOrEmpty(version) && version != "0.0.0.0")
                    result = true;
            }
            return result;
        }

        /// <summary>
        /// Determine if offering can be displayed
        /// </summary>
        /// <returns>Displayable true</returns>
        public async Task<bool> IsAvailableMyMessageAsync(bool update = false)
        {
            try
            {
                // Returns whether account-linked messages can be shown and records that outcome in
                // the operation log for the chosen device. When the country check fails, the
                // status is logged as unavailable and false is returned before any device is
                // checked. Any exception gives false.
                var result = false;
                DeviceInfoCapability deviceInfo = GetOfferingLogDeviceInfo();
                //Get the operation log manager
                var operationLogInformationManagementService = Mvx.Resolve<IOperationLogInformationManagementService>();
                var notificationSetting = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>()).AppSetting.NotificationSetting;
                var serviceVisibilityChecker = Mvx.Resolve<IServiceVisibilityChecker>();
                if (deviceInfo == null)
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Init, "IsAvailableMyMessageAsync deviceInfo is null");
                }
                if (!serviceVisibilityChecker.CheckBPlusCountry(false) && deviceInfo != null)
                {
                    operationLogInformationManagementService.SetOfferingStatus(
                        deviceInfo, notificationSetting.IsAgreeReceiveOfferings, notificationSetting.IsReceiveSupplyInformation, notificationSetting.IsReceiveServiceInformation, false);
                    return false;
                }
                // Only watched devices with a supported model are considered, in history order.
                // The first linked one is registered and its result returned, and the loop stops
                // there, so later devices are not tried even if that registration returns false.
                var supportedDevices = ApplicationService.Instance.DeviceManager.DeviceHistoryList.Where(d => d.IsWatching).Where(d => IsSupportedModel(d.DeviceInfoCapability.ModelName)).ToList();
                // With update set, each device's link is checked by an awaited call; otherwise the
                // context's stored IsBocBolLinked flag is used.
                if (update)
                {
                    foreach (DeviceContext context in supportedDevices)
                    {
                        if (await serviceVisibilityChecker.CheckBocBolLink(context))
                        {
                            result = await Mvx.Resolve<IOfferingCapabilityRequestService>().RegisterAndUpdatePotosAccountAsync(context, true);
                            break;
                        }
                    }
                }
                else
                {
                    foreach (DeviceContext context in supportedDevices)
                    {
                        if (context.IsBocBolLinked)
                        {
                            result = await Mvx.Resolve<IOfferingCapabilityRequestService>().RegisterAndUpdatePotosAccountAsync(context, true);
                            break;
                        }
                    }
                }
                if (deviceInfo != null)
                {
                    operationLogInformationManagementService.SetOfferingStatus(deviceInfo, notificationSetting.IsAgreeReceiveOfferings, notificationSetting.IsReceiveSupplyInformation, notificationSetting.IsReceiveServiceInformation, result);
                }
                return result;
            }
            catch (Exception e)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "IsAvailableMyMessageAsync Exception:" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Determine if the customer service message can be displayed
        /// </summary>
        /// <returns>Displayable true</returns>
        public bool IsAvailableInAppOffer()
        {
            // In European areas, a country that passes CheckBPlusCountry needs earlier consent
            // recorded in WasAgreeOfferingsBeforeUpdate plus no membership, and a country that
            // fails it is available at once. Outside Europe, in-app offers are available as soon
            // as any watched device has a supported model. A null WasAgreeOfferingsBeforeUpdate
            // counts as false.
            bool result = false;
            if (localizeService.IsEuropeanArea())
            {
                if (Mvx.Resolve<IServiceVisibilityChecker>().CheckBPlusCountry(false))
                {
                    ApplicationSettingService applicationSettingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
                    if (applicationSettingService.AppSetting.WasAgreeOfferingsBeforeUpdate.GetValueOrDefault() && //Whether to Agree
                        !UserAuthenticationService.Instance.IsEnrollBPlus)//Non-Members of Rendatix +
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                foreach (DeviceContext context in ApplicationService.Instance.DeviceManager.DeviceHistoryList.Where(d => d.IsWatching))
                {
                    if (IsSupportedModel(context.DeviceInfoCapability.ModelName))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Determine if customer service agreement approval dialog appears automatically
        /// </summary>
        /// <returns>Indicates whether to specify a country that automatically approves the agreement</returns>
        public bool IsAutoOfferingAgreeCountry()
        {
            // Exact, case-sensitive match against the list holding "US" and "CA".
            if (AutoOfferingAgreeCountry.Contains(localizeService.GetCurrentRegion()))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Get hashed serial number
        /// </summary>
        /// <param name="serialNumber">serial number</param>
        /// <returns>hashed serial number</returns>
        public string GetHashedSerialNumber(string serialNumber)
        {
            // Hashes the salt followed by the serial number, encoded as UTF-8, with SHA-256 and
            // returns the 32 bytes as 64 lowercase hex characters, two per byte from "x2". A null
            // serial joins as empty text, so only the salt is hashed. The result must equal the
            // hashed serial value in the offer file character for character.
            string salt = "YOUR_SERIAL_NUMBER_SALT";
            string originalString = salt + serialNumber;

            using (SHA256 sha256 = SHA256.Create())
            {
                { 
                    //Convert a string to a byte array and calculate the hash
                    byte[] hashedBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(originalString));

                    //Convert a byte array to a string and display as a hash
                    StringBuilder builder = new StringBuilder();
                    for (int i = 0; i < hashedBytes.Length; i++)
                    {
                        builder.Append(hashedBytes[i].ToString("x2"));
                    }
                    return builder.ToString();
                }
            }
        }

        /// <summary>
        /// Get model name from hashed serial number
        /// </summary>
        /// <param name="hashedSerialNumber">hashed serial number</param>
        /// <returns>model name</returns>
        private string GetModelNameFromHashedSerialNo(List<DeviceInfoCapability> offeringModels,string hashedSerialNumber)
        {
            // Hashes every device's serial on each call and returns the model of the first match,
            // or an empty string; GetOfferingInfo calls it twice for each serial-targeted section.
            foreach (DeviceInfoCapability model in offeringModels)
            {
                if (GetHashedSerialNumber(model.SerialNumber) == hashedSerialNumber)
                {
                    return model.ModelName;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Update WasAgreeOfferingsBeforeUpdate
        /// </summary>
        /// <param name="service">ApplicationSettingService</param>
        /// <param name="result">Agreement result</param>
        public void UpdateWasAgreeOfferingsBeforeUpdate(ApplicationSettingService service, bool result)
        {
            // Does nothing unless result is true. In that case a true
            // WasAgreeOfferingsBeforeUpdate is cleared to false, which makes IsAvailableInAppOffer
            // return false for European countries that pass the country check. The settings are
            // saved even when the flag was already false or null.
            if (!result)
            {
                return;
            }
            var appSetting = service.AppSetting;
            if (appSetting.WasAgreeOfferingsBeforeUpdate.GetValueOrDefault())
            {
                appSetting.WasAgreeOfferingsBeforeUpdate = false;
            }
            service.Save();
        }
    }
}
