/*
 * Decides whether a device can order supplies in the app, and from Show either opens the ordering
 * dialog, warns that no supply data exists, or opens the online shop in a browser.
 * IsSupportBasketIn checks wireless BasketLink support and the region's offering table. For US, JP
 * and CA it also requires the device's localization country to match the region and an online shop
 * to exist, which IsExistOnlineShop checks through the shop-existence query. Show runs these
 * checks on a worker task while a processing indicator is displayed, then returns to the UI
 * dispatcher to dismiss the indicator, act on the result and report it through
 * onOfferingCompleted. The window field keeps the opened dialog so Dismiss can close it, and
 * MessageDialogButtonSelected handles the warning dialog's button.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Functions.Device;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Util;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.Services
{
    public class BasketInDialogService : IBasketInDialogService, IMessageDialogListener
    {
        private readonly IDisplayStringService displayStringService = Mvx.Resolve<IDisplayStringService>();
        private readonly ILocalizeService localizeService = Mvx.Resolve<ILocalizeService>();
        private readonly IWebBrowserService webBrowserService = Mvx.Resolve<IWebBrowserService>();
        /// <summary>
        /// Built from the resolved localize and environment services, and used both for the
        /// shop-existence query and for building the shop URL in Show.
        /// </summary>
        private readonly SupplyURLService supplyURLService = new SupplyURLService(Mvx.Resolve<ILocalizeService>(),  Mvx.Resolve<IEnvironmentService>());

        /// <summary>
        /// Dialog most recently opened by Show, replaced on each new dialog; Dismiss closes it.
        /// </summary>
        private Window window;

        /// <summary>
        /// 指定デバイスがオーダー対応モデルかどうか
        /// </summary>
        /// <param name="deviceInfoCap">指定デバイス情報</param>
        /// <returns>オーダー対応モデルかどうか</returns>
        public bool IsSupportBasketIn(DeviceInfoCapability deviceInfoCap = null)
        {
            // Offering対象モデルかどうか確認する
            var deviceInfo = deviceInfoCap != null
                ? deviceInfoCap
                : ApplicationService.Instance.DeviceManager.CurrentDevice.DeviceInfoCapability;

            // 無線接続時にオーダーに対応しているかどうか
            if (deviceInfo.ConnectionInfo.Interface == ConnectionType.WirelessLan && !deviceInfo.SupportedFunctionsList.Contains(DeviceInfoCapability.Types.SupportFunction.BasketLink))
            {
                // A device on wireless LAN that does not list BasketLink cannot order, whatever
                // the region.
                return false;
            }
            var currentRegion = localizeService.GetCurrentRegion();
            // The model must be listed in the offering table for the app's current region; the
            // full model name is used here.
            if (!OfferingDeviceTableData.SupportsOffering(currentRegion, deviceInfo.ModelName))
            {
                return false;
            }

            // Only these three regions also need a matching device country and a shop; any other
            // region that passes the table check is supported.
            if (currentRegion.Equals("US") || currentRegion.Equals("JP") || currentRegion.Equals("CA"))
            {
                var localizationCountry = string.Empty;
                if (!string.IsNullOrEmpty(deviceInfo.LocalizationCountry))
                {
                    localizationCountry = deviceInfo.LocalizationCountry;
                }
                else
                {
                    // When the capability has no localization country, the device is queried with
                    // a 6000 ms timeout and this thread waits for the answer; a null result or
                    // empty country leaves localizationCountry empty, which then fails the match
                    // below.
                    var getLocalizationCountryResult = Task.Run(async () =>
                    {
                        return await DeviceStatusProvider2.Create(deviceInfo, CultureInfo.CurrentCulture, TimeSpan.FromMilliseconds(6000)).Result.Item2.GetLocalizationCountry();
                    }).Result;
                    if(!string.IsNullOrEmpty(getLocalizationCountryResult?.LocalizationCountry))
                    {
                        localizationCountry = getLocalizationCountryResult.LocalizationCountry;
                    }
                }

                // For example, region "JP" with device country "US", or with an empty country,
                // returns false.
                if (!currentRegion.Equals(localizationCountry))
                {
                    return false;
                }

                // 地域が一致するがオンラインショップの登録が無い場合は利用不可とする
                return IsExistOnlineShop(deviceInfo);

            }

            return true;
        }

        /// <summary>
        /// デバイスがオーダ対応もしくはオンラインショップ登録があるかどうか
        /// </summary>
        /// <param name="deviceInfoCap">指定デバイス情報</param>
        /// <returns>オーダ対応もしくはオンラインショップ登録があるかどうか</returns>
        public bool IsSupportBasketInOrOnlineShop(DeviceInfoCapability deviceInfoCap = null)
        {
            // Short-circuits, so the shop query here runs only when IsSupportBasketIn is false,
            // although IsSupportBasketIn may already have made that query for US, JP and CA.
            return IsSupportBasketIn(deviceInfoCap) || IsExistOnlineShop(deviceInfoCap);
        }

        /// <summary>
        /// デバイスがオンラインショップ登録がある、もしくはオーダー対応かどうか
        /// </summary>
        /// <param name="deviceInfoCap">指定デバイス情報</param>
        /// <returns>オンラインショップ登録がある、もしくはオーダー対応かどうか</returns>
        private bool IsExistOnlineShop(DeviceInfoCapability deviceInfoCap = null)
        {
            var deviceInfo = deviceInfoCap != null
                ? deviceInfoCap
                : ApplicationService.Instance.DeviceManager.CurrentDevice.DeviceInfoCapability;

            var isShopUrlExist = false;
            var modelName = deviceInfo.ModelName;
            // The shop query uses the model name with the company prefix removed when present,
            // while the offering table check below uses the full model name.
            var shortDeviceName = CompanyUtil.RemoveCompanyNameIfNeeded(modelName);
            // ショップURLの存在チェック
            var onlineShopExistenceResult = Task.Run(async () =>
            {
                return await supplyURLService.OnlineShopExists(shortDeviceName);
            }).Result;
            // Any result other than Exist, including a failed lookup, leaves the flag false and
            // falls through to the offering table check.
            if (onlineShopExistenceResult == OnlineShopExistenceResult.Exist)
            {
                isShopUrlExist = true;
            }

            // オンラインサプライ非対応機種かを確認
            var currentRegion = localizeService.GetCurrentRegion();
            // Without a shop URL, a model in the region's offering table still counts when it is
            // wired or lists BasketLink over wireless, the same capability test IsSupportBasketIn
            // applies.
            if (!isShopUrlExist && OfferingDeviceTableData.SupportsOffering(currentRegion, modelName))
            {
                isShopUrlExist = deviceInfo.ConnectionInfo.Interface != ConnectionType.WirelessLan || deviceInfo.SupportedFunctionsList.Contains(DeviceInfoCapability.Types.SupportFunction.BasketLink);
            }

            return isShopUrlExist;
        }
    
        /// <summary>
        /// バスケットインダイアログを表示する（オンラインで購入する）
        /// </summary>
        /// <param name="deviceStatusDisplayObject">デバイスのステータス情報</param>
        /// <param name="startFrom">今デバイスにいるページ(エラーログ送信用データ)</param>
        /// <param name="showInWindowCenter">バスケットインダイアログ表示対象のWindow</param>
        /// <param name="offeringId">中断したOffering画面のID</param>
        public void Show(
            DeviceStatusDisplayObject deviceStatusDisplayObject,
            StartFrom startFrom,
            bool showInWindowCenter = false,
            string offeringId = "",
            System.Action<bool, InduceError> onOfferingCompleted = null)
        {
            // Captured on the calling thread so the worker task can hand its result back to the UI
            // thread.
            var dispatcher = Application.Current.Dispatcher;
            var indicatorDialogService = Mvx.Resolve<ICircleIndicatorDialogService>();

            // The checks run off the UI thread, and every branch below dismisses the indicator
            // that is shown at the end of this method.
            Task.Run(async () =>
            {

                var deviceInfo = deviceStatusDisplayObject.CurrentDevice.DeviceInfo;

                bool needForceUpdate;
                bool isSupportBasketIn;
                try
                {
                    // An exception from the force-update check or from the support check dismisses
                    // the indicator and reports false without showing anything.
                    needForceUpdate = await Mvx.Resolve<IForceUpdateService>().CheckNeedForceUpdate(deviceInfo, null,
                        null, ForceUpdateCaller.OnClickSupplyButton);

                    isSupportBasketIn = IsSupportBasketIn(deviceInfo);
                }
                catch (Exception)
                {
                    await dispatcher.InvokeAsync(() =>
                    {
                        indicatorDialogService.Dismiss();
                        onOfferingCompleted?.Invoke(false, InduceError.None);
                    });
                    return;
                }
                // Dispatcher OnUIThread
                await dispatcher.InvokeAsync(() =>
                {

                    // When a forced update is needed nothing else is shown; the callback fires
                    // only for requests that carry an offeringId.
                    if (needForceUpdate)
                    {
                        indicatorDialogService.Dismiss();
                        // In case of the request from Support and info ID tab, device information cannot be got due to status get error, always pass false to clear indicator of Support and info tab 
                        if (!string.IsNullOrEmpty(offeringId))
                        {
                            onOfferingCompleted?.Invoke(false, InduceError.None);
                        }

                        return;
                    }

                    if (isSupportBasketIn)
                    {
                        indicatorDialogService.Dismiss();

                        var supplyStatuses = new ObservableCollection<InkTonerSupplyStatusDisplayObject>();
                        // Supply data comes from the passed status when it has entries and is not
                        // in error, otherwise from the stored supply status when this is the app's
                        // current device, otherwise it stays empty.
                        if (CheckHasSupplyStatus(deviceStatusDisplayObject))
                        {
                            supplyStatuses = deviceStatusDisplayObject.InkTonerSupplyStatusDisplayObjectCollection;
                        }
                        else if (deviceInfo.UniqueId.Equals(ApplicationService.Instance.CurrentDevice.UniqueId))
                        {
                            var status = Mvx.Resolve<ISettingStoreToXMLService>().LoadCurrentDeviceSupplyStatus();
                            if (status?.Count > 0)
                            {
                                foreach (var supplyStatus in status)
                                {
                                    supplyStatuses.Add(new InkTonerSupplyStatusDisplayObject(supplyStatus));
                                }
                            }
                        }

                        // With no supply data a warning naming the model is shown, and false is
                        // reported even when no offeringId was given.
                        if (supplyStatuses.Count == 0)
                        {
                            // The OK action is empty because MessageDialogButtonSelected already
                            // dismisses the warning before invoking it.
                            var okButton = new MessageDialogButton
                            {
                                Title = displayStringService.GetString("APP_OK_FUNCTION"),
                                PressedAction = () =>
                                {

                                }
                            };

                            var title = displayStringService.GetString("BAS_SHOW_ERROR_TITLE_2");
                            var errMsg = $"BAS_SHOW_ERROR_MESSAGE_2";
                            var message = string.Format(displayStringService.GetString(errMsg), deviceInfo.ModelName);
                            Mvx.Resolve<IMessageDialogService>().Show(this, MessageDialogType.AppWarning, title, message,
                                new List<MessageDialogButton>() { okButton }, false);

                            // In case of the request from Support and info ID tab
                            onOfferingCompleted?.Invoke(false, InduceError.None);

                            return;
                        }

                        // Success is reported before the dialog opens because ShowDialog is modal
                        // and returns only when the window closes.
                        if (!string.IsNullOrEmpty(offeringId))
                        {
                            onOfferingCompleted?.Invoke(true, InduceError.None);
                        }


                        // Owner is the single active window, else the last window with a
                        // DataContext, else the main window; showInWindowCenter centers the dialog
                        // on the screen instead of on that owner.
                        window = new Views.BasketInDialogView
                        {
                            Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive)
                                ?? Application.Current.Windows.OfType<Window>().LastOrDefault(w => w.DataContext != null)
                                ?? Application.Current.MainWindow,
                            WindowStartupLocation = showInWindowCenter
                                ? WindowStartupLocation.CenterScreen
                                : WindowStartupLocation.CenterOwner,
                            ShowInTaskbar = false,
                            DataContext = new BasketInDialogViewModel(deviceInfo, supplyStatuses, this, startFrom, offeringId),
                        };

                        // This dispatcher callback stays here until the dialog closes, either by
                        // the user or through Dismiss.
                        window.ShowDialog();
                    }
                    else
                    {
                        // Without ordering support, requests carrying an offeringId only get
                        // false; other requests open the online shop page in the browser.
                        indicatorDialogService.Dismiss();

                        // In case of the request from Support and info ID tab
                        if (!string.IsNullOrEmpty(offeringId))
                        {
                            onOfferingCompleted?.Invoke(false, InduceError.None);
                            return;
                        }

                        // インク・トナーのショップに遷移する
                        var shopURL = supplyURLService.GetOnlineShopURL(deviceStatusDisplayObject.CurrentDevice.ShortDeviceName, 
                            deviceStatusDisplayObject.CurrentDevice.DeviceInfo);
                        webBrowserService.Open(shopURL);
                    }
                });
            });

            // Shown after the worker task is queued; the dispatcher callbacks above dismiss it
            // once the checks finish.
            indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));
        }

        /// <summary>
        /// デバイスのステータス情報にIndk交換情報が格納されているかどうか
        /// </summary>
        /// <param name="deviceStatusDisplayObject">デバイスのステータス情報</param>
        /// <returns>デバイスのステータス情報にIndk交換情報が格納されているかどうか</returns>
        public bool CheckHasSupplyStatus(DeviceStatusDisplayObject deviceStatusDisplayObject)
        {
            // Needs a non-null status with at least one supply entry and a non-error status, so an
            // error status with cached supplies counts as having none.
            return deviceStatusDisplayObject != null
                   && deviceStatusDisplayObject.InkTonerSupplyStatusDisplayObjectCollection.Count != 0
                   && deviceStatusDisplayObject.StatusType != DeviceStatusType.Error;
        }

        /// <summary>
        /// バスケットインダイアログを閉じる
        /// </summary>
        public void Dismiss()
        {
            // Does nothing when no dialog has been opened yet.
            window?.Close();
        }

        public void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button)
        {
            // The warning closes before the button's action runs.
            dialogService.Dismiss();
            button.PressedAction.Invoke();
        }
    }
}
