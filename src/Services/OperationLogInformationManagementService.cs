/*
 * Keeps per-device flags for cloud login, registration and subscription mode in a dictionary keyed
 * by UniqueId. Offering and notification flags sit in static fields instead. GetLogValue encodes
 * all of them into an eight-character status string for the operation log. Each Set method updates
 * its flags, creating the device entry when missing, then recomputes the string and pushes it,
 * with model name and serial number, into LogOutput's operation-log user info. A null flag
 * argument keeps the current value. A null deviceInfo pushes "--------" with empty model and
 * serial.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using System.Collections.Generic;

namespace Elravo.UI.Wpf.Services
{
    public class OperationLogInformationManagementService : IOperationLogInformationManagementService
    {
        #region フィールド
        /// <summary>
        /// One entry per device UniqueId, added by the Set methods and never removed here; a device
        /// without an entry logs "--------".
        /// </summary>
        private readonly Dictionary<string, OperationLogInformation> _operationLogInformationDic = new Dictionary<string, OperationLogInformation>();
        /// <summary>
        /// Per-device flags; every field starts false, so an entry created by one Set method leaves
        /// the others false.
        /// </summary>
        private class OperationLogInformation
        {
            internal bool IsBOLLogin = false;
            internal bool IsRegistered = false;
            internal bool IsInSubscMode = false;
        }
        #endregion

        #region スタティック
        /// <summary>
        /// Static, so these are shared by every instance and device; the last SetOfferingStatus
        /// call wins for all of them.
        /// </summary>
        private static bool IsAgreeReceiveOfferings = false;
        private static bool IsReceiveSupplyInformation = false;
        private static bool IsReceiveServiceInformation = false;
        private static bool IsAvailableMyMessage = false;
        #endregion

        #region パブリック メソッド
        /// <summary>
        /// LOG出力用の文字列を取得する
        /// </summary>
        /// <returns>LOG出力用文字列</returns>
        public string GetLogValue(DeviceInfoCapability deviceInfo)
        {
            if (deviceInfo == null)
            {
                _ = LogOutput.LogWriteAsync(LogOutput.Event.ErrorStop, "deviceInfo is null");
                return "--------";
            }

            if (_operationLogInformationDic.ContainsKey(deviceInfo.UniqueId))
            {
                var info = _operationLogInformationDic[deviceInfo.UniqueId];
                var offering = MvvmCross.Platform.Mvx.Resolve<IOfferingCapability>();
                // ----- BOCの登録状態とIn-Subscモードを判定する -----
                string bocValue = "0";
                // Later checks win: subscription mode gives "3" even when unregistered, registered
                // alone gives "1", neither gives "0".
                if (info.IsRegistered) bocValue = "1";
                if (info.IsInSubscMode) bocValue = "3";

                string offeringValue = "0";
                // "3" when in-app offers are unavailable or the country agrees automatically; only
                // otherwise does the stored agreement choose "1" or "0".
                if (!offering.IsAvailableInAppOffer() || offering.IsAutoOfferingAgreeCountry())
                {
                    offeringValue = "3";
                }
                else
                {
                    offeringValue = IsAgreeReceiveOfferings ? "1" : "0";
                }
                string pushValue;
                // Push code from the two receive flags: both "A", supply only "1", service only
                // "2", neither "0".
                if (IsReceiveSupplyInformation && IsReceiveServiceInformation)
                {
                    pushValue = "A";
                }
                else if (IsReceiveSupplyInformation && !IsReceiveServiceInformation)
                {
                    pushValue = "1";
                }
                else if (!IsReceiveSupplyInformation && IsReceiveServiceInformation)
                {
                    pushValue = "2";
                }
                else
                {
                    pushValue = "0";
                }

                // Acts as a sum: base 1, plus 1 when MyMessage is available, plus 2 when in-app
                // offers are available and agreed, giving 1 to 4.
                string myMessageValue = "1";
                if (IsAvailableMyMessage)
                {
                    myMessageValue = (offering.IsAvailableInAppOffer() && IsAgreeReceiveOfferings) ? "4" : "2";
                }
                else
                {
                    myMessageValue = (offering.IsAvailableInAppOffer() && IsAgreeReceiveOfferings) ? "3" : "1";
                }

                string reserveValue = "00";
                    // Eight characters: login, registration, offering, "-", push, message and
                    // "00"; e.g. logged in, registered, offers available and agreed without
                    // auto-agree country, both pushes and MyMessage available give "111-A400".
                    var val = (info.IsBOLLogin ? "1" : "0") // クラウドログイン状態
                            + $"{bocValue}" // 「かんたんログイン」登録状態
                            + $"{offeringValue}" // お知らせ・キャンペーン
                            + $"-"          // セパレータ
                            + $"{pushValue}" // Push通知
                            + $"{myMessageValue}" // メッセージBOX通知
                            + $"{reserveValue}"; // 予約領域

                return val;
            }
            return "--------";
        }

        /// <summary>
        /// BOLログイン状態を設定し、操作ログのユーザー情報を更新する
        /// </summary> 
        public void SetBOLLoginStatus(DeviceInfoCapability deviceInfo, bool? isBOLLogin)
        {
            if (deviceInfo == null)
            {
                LogOutput.GetInstance().SetBFirstOperationLogUserInfo("--------", "", "");
                _ = LogOutput.LogWriteAsync(LogOutput.Event.ErrorStop, "deviceInfo is null");
                return;
            }

            if (_operationLogInformationDic.ContainsKey(deviceInfo.UniqueId))
            {
                // A null isBOLLogin keeps the stored value; a new entry below gets false instead.
                _operationLogInformationDic[deviceInfo.UniqueId].IsBOLLogin = isBOLLogin ?? _operationLogInformationDic[deviceInfo.UniqueId].IsBOLLogin;
            }
            else
            {
                _operationLogInformationDic.Add(deviceInfo.UniqueId,
                    new OperationLogInformation { IsBOLLogin = isBOLLogin ?? false });
            }
            // Recomputed after the update so the pushed string already carries the change.
            LogOutput.GetInstance().SetBFirstOperationLogUserInfo(GetLogValue(deviceInfo), deviceInfo.ModelName, deviceInfo.SerialNumber);
        }

        /// <summary>
        /// BOCの登録状態とIn-Subscモードを設定し、操作ログのユーザー情報を更新する
        /// </summary>
        public void SetDeviceBOCStatus(DeviceInfoCapability deviceInfo, bool? isRegistered, bool? isInSubscMode)
        {
            if (deviceInfo == null)
            {
                LogOutput.GetInstance().SetBFirstOperationLogUserInfo("--------", "", "");
                _ = LogOutput.LogWriteAsync(LogOutput.Event.ErrorStop, "deviceInfo is null");
                return;
            }

            if (_operationLogInformationDic.ContainsKey(deviceInfo.UniqueId))
            {
                // Each flag is kept independently when its argument is null, so one call can
                // change either flag alone.
                _operationLogInformationDic[deviceInfo.UniqueId].IsRegistered = isRegistered ?? _operationLogInformationDic[deviceInfo.UniqueId].IsRegistered;
                _operationLogInformationDic[deviceInfo.UniqueId].IsInSubscMode = isInSubscMode ?? _operationLogInformationDic[deviceInfo.UniqueId].IsInSubscMode;
            }
            else
            {
                _operationLogInformationDic.Add(deviceInfo.UniqueId,
                    new OperationLogInformation
                    {
                        IsRegistered = isRegistered ?? false,
                        IsInSubscMode = isInSubscMode ?? false
                    });
            }
            LogOutput.GetInstance().SetBFirstOperationLogUserInfo(GetLogValue(deviceInfo), deviceInfo.ModelName, deviceInfo.SerialNumber);
        }

        /// <summary>
        /// お知らせ・通知の受信設定を設定し、操作ログのユーザー情報を更新する
        /// </summary>
        public void SetOfferingStatus(DeviceInfoCapability deviceInfo, bool? isAgreeReceiveOffering,
            bool? isReceiveCoupon, bool? isReceiveServiceInfo, bool? isAvailableMyMessage = null)
        {
            if (deviceInfo == null)
            {
                LogOutput.GetInstance().SetBFirstOperationLogUserInfo("--------", "", "");
                _ = LogOutput.LogWriteAsync(LogOutput.Event.ErrorStop, "deviceInfo is null");
                return;
            }

            // Only ensures an entry exists, so GetLogValue returns a full string rather than
            // "--------"; the per-device flags are not changed.
            if (!_operationLogInformationDic.ContainsKey(deviceInfo.UniqueId))
            {
                _operationLogInformationDic.Add(deviceInfo.UniqueId,
                   new OperationLogInformation
                   {
                       IsRegistered = false,
                       IsInSubscMode = false
                   });
            }

            var inter = MvvmCross.Platform.Mvx.Resolve<IOfferingCapability>();

            // Without in-app offers, both receive flags are forced true, overriding the caller's
            // values, so the push code becomes "A".
            if (!inter.IsAvailableInAppOffer())
            {
                isReceiveCoupon = true;
                isReceiveServiceInfo = true;
            }

            // These static updates affect every device's string, but only the device passed in
            // gets its log info pushed now.
            IsAgreeReceiveOfferings = isAgreeReceiveOffering ?? IsAgreeReceiveOfferings;
            IsReceiveSupplyInformation = isReceiveCoupon ?? IsReceiveSupplyInformation;
            IsReceiveServiceInformation = isReceiveServiceInfo ?? IsReceiveServiceInformation;
            IsAvailableMyMessage = isAvailableMyMessage ?? IsAvailableMyMessage;

            LogOutput.GetInstance().SetBFirstOperationLogUserInfo(GetLogValue(deviceInfo), deviceInfo.ModelName,  deviceInfo.SerialNumber);
        }
        #endregion
    }
}
