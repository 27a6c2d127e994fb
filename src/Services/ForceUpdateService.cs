/*
 * Decides whether the running app is too old for a device's online service and, when it is or when
 * the service lookup fails, shows a dialog on the WPF dispatcher. CheckNeedForceUpdate asks
 * GetMiniVersionForDistributorService for the "iprintscan_win" minimum version and compares it
 * with the app version. It then shows either a no-network alert or an update prompt. The update
 * prompt fetches the update URL in the background, and its update button waits for that fetch
 * before handing the URL to the update service. When the dialog closes, the recorded event is
 * merged with the caller entries and logged, while MessageDialogButtonSelected runs each pressed
 * button's action and then dismisses the dialog.
 */
namespace Elravo.UI.Wpf.Services
{
    using MvvmCross.Platform;
    using Elravo.Common.Descriptor.Device;
    using Elravo.Common.Log;
    using Elravo.UI.Core;
    using Elravo.UI.Core.Log;
    using Elravo.UI.Core.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using BolSSS = BolService.SSS;

    /// <inheritdoc cref="IForceUpdateService"/>
    public class ForceUpdateService : IForceUpdateService, IMessageDialogListener
    {
        /// <summary>
        /// Event names passed to BFirstUtil.CreateUpdateEvent: "later" is recorded when the prompt
        /// opens and is replaced by "update" if the update button is pressed.
        /// </summary>
        private const string updateEventName = "update";
        private const string laterEventName = "later";
        /// <summary>
        /// Key in the service's Requirements dictionary that holds the minimum app version.
        /// </summary>
        private const string ipsWinKey = "iprintscan_win";
        private const string buySuppliesServiceName = "BuySupplies";
        /// <summary>
        /// Service ID for the Subscription and MyPage callers, and also the default when the caller
        /// matches no case in the switch.
        /// </summary>
        private const string bocBolAndServiceConductorName = "PC_LinkToProgramRegistration2";
        private const string bplusService = "BplusService";

        private readonly ILocalizeService localizeService = Mvx.Resolve<ILocalizeService>();
        private readonly IDisplayStringService displayStringService = Mvx.Resolve<IDisplayStringService>();
        private readonly IAppUpdateService updateService = Mvx.Resolve<IAppUpdateService>();

        /// <summary>
        /// Indexed with the caller's integer value to get the caller name that is logged; a caller
        /// value with no entry throws KeyNotFoundException.
        /// </summary>
        private Dictionary<int, string> updateFromDictionary = new Dictionary<int, string>()
        {
            { 0, "buy_supplies" },
            { 1, "subscription" },
            { 2, "my_page" },
            { 3, "bplus" }
        };

        /// <summary>
        /// Written by the background URL lookup and read by the update button only after it waits
        /// on that task.
        /// </summary>
        private string url;
        private Dictionary<string, string> logCallerFilePath;
        /// <summary>
        /// Event entries logged when the dialog closes; only the update-prompt path assigns them.
        /// </summary>
        private Dictionary<string, string> logEvent;

        private DeviceInfoCapability deviceCapability;

        /// <inheritdoc/>
        public async Task<bool> CheckNeedForceUpdate(DeviceInfoCapability deviceCapabilities, Action notUpdateAction, IMessageDialogService messageDialog, ForceUpdateCaller callerFilePath = ForceUpdateCaller.BuySupplies, bool bExeIps = true)
        {
            this.deviceCapability = deviceCapabilities;

            // With no device, true is returned and no dialog is shown, the same result as when a
            // dialog is shown.
            if (deviceCapability == null)
            {
                return true;
            }

            if (messageDialog == null)
            {
                messageDialog = Mvx.Resolve<IMessageDialogService>();
            }

            if (notUpdateAction == null)
            {
                notUpdateAction = () => { };
            }

            // Built before the server query so the caller entries are ready for the close
            // callback's log merge.
            this.logCallerFilePath = BFirstUtil.CreateUpdateCallingDictionary(this.updateFromDictionary[(int)callerFilePath]);

            var (miniVersion, result) = await this.GetMiniVersionForDistributorService(deviceCapabilities.ModelName, callerFilePath);

            var appVersion = Mvx.Resolve<IApplicationInformationService>().GetVersion();

            // True only when both strings parse and the requirement is higher; for example,
            // minimum "2.1.0" against app "2.0.5" gives true, while an empty minimum gives false.
            bool newAppVersion = Version.TryParse(miniVersion, out Version requirementVersion) && Version.TryParse(appVersion, out Version currentVersion) && requirementVersion > currentVersion;

            // A failed lookup or an outdated app shows a dialog and returns true; false tells the
            // caller it can go ahead.
            if (!result.Equals(BolSSS.ResultCode.Succeeded) || newAppVersion)
            {
                // With bExeIps false, the need is reported but no dialog appears.
                if (!bExeIps)
                {
                    return true;
                }

                string message;
                string messageTile;
                List<MessageDialogButton> buttons;
                MessageDialogType messageDialogType;

                // These defaults describe the no-network alert with a single OK button; the
                // succeeded branch below overwrites them.
                messageDialogType = MessageDialogType.AlertMessage;
                messageTile = this.displayStringService.GetString("error_bs01_no_network_title");
                message = this.displayStringService.GetString("error_bs01_no_network_message");
                buttons = new List<MessageDialogButton>();
                // Shared by the button actions and the close callback so that notUpdateAction runs
                // at most once, and not at all after the update button.
                bool buttonHandled = false;
                MessageDialogButton okButton = new MessageDialogButton
                {
                    Title = this.displayStringService.GetString("APP_OK_FUNCTION"),
                    PressedAction =
                        () =>
                        {
                            buttonHandled = true;
                            notUpdateAction?.Invoke();
                        }
                };

                // Reaching here with Succeeded means only the version check failed, so the dialog
                // becomes an update prompt.
                if (result.Equals(BolSSS.ResultCode.Succeeded)
)
                {
                    // Blocks on CheckUpdateExists on a pool thread so the URL lookup overlaps with
                    // showing the dialog.
                    var getUpdateUrltask = new Task(() =>
                    {
                        CheckUpdateResult isUpdateExists = this.updateService.CheckUpdateExists().Result;
                        this.url = isUpdateExists.URL;
                    });

                    getUpdateUrltask.Start();
                    // "later" stays as the logged event if the user cancels or closes the dialog.
                    this.logEvent = BFirstUtil.CreateUpdateEvent(this.deviceCapability, laterEventName);

                    messageDialogType = MessageDialogType.Message;
                    messageTile = this.displayStringService.GetString("FORCE_UPDATE_CHECK_TITLE");
                    message = this.displayStringService.GetString("FORCE_UPDATE_CHECK_MESSAGE");
                    // The OK button is reused as Cancel and keeps its action, which runs
                    // notUpdateAction.
                    okButton.Title = this.displayStringService.GetString("APP_CANCEL_FUNCTION");
                    buttons.Add(new MessageDialogButton
                    {
                        Title = this.displayStringService.GetString("APP_FIRMWARE_UPDATE_FUNCTION"),
                        PressedAction = () =>
                        {
                            buttonHandled = true;
                            this.logEvent = BFirstUtil.CreateUpdateEvent(this.deviceCapability, updateEventName);
                            // Ensures this.url is set before Update runs; it blocks the thread
                            // running PressedAction until the lookup finishes.
                            Task.WaitAll(getUpdateUrltask);
                            Task.Run(() =>
                                {
                                    this.updateService.Update(this.url, bExeIps);
                                });
                        }
                    });
                }

                // OK or Cancel is added last, after the update button when there is one.
                buttons.Add(okButton);

                // Dispatcher.Invoke runs Show on the UI thread, whatever thread the earlier awaits
                // resumed on.
                Application.Current.Dispatcher.Invoke(
                    () =>
                        {
                            messageDialog.Show(
                                this,
                                messageDialogType,
                                messageTile,
                                message,
                                buttons,
                                false,
                                "",
                                () =>
                                {
                                    // Close callback: the fallback action and the logging run on a
                                    // pool task.
                                    Task.Run(async () =>
                                    {
                                        if (!buttonHandled)
                                        {
                                            notUpdateAction?.Invoke();
                                        }
                                        // Nothing is logged when no event was recorded, as on the
                                        // no-network alert path.
                                        if (this.logEvent == null || this.logEvent.Count <= 0)
                                        {
                                            return;
                                        }

                                        Dictionary<string, string> logDictionary = this.logEvent;
                                        // Caller entries are added only where the event lacks the
                                        // key, so event values win; the merge changes
                                        // this.logEvent itself.
                                        foreach (KeyValuePair<string, string> pair in this.logCallerFilePath)
                                        {
                                            if (!logDictionary.ContainsKey(pair.Key))
                                            {
                                                logDictionary.Add(pair.Key, pair.Value);
                                            }
                                        }

                                        await LogOutput.LogWriteAsync(logDictionary);
                                    });
                                },
                                false,
                                "",
                                null,
                                true,
                                true);
                        });

                // Returns as soon as Show has been invoked, without waiting for the user's answer.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public async Task<(string MiniVersion, BolSSS.ResultCode Result)> GetMiniVersionForDistributorService(string modelName, ForceUpdateCaller openFrom)
        {
            BolSSS.Capability serviceCapability = null;
            // Defaults returned when the server response is not Succeeded.
            string miniVersion = "0,0,0";
            BolSSS.ResultCode result = BolSSS.ResultCode.ServiceNotFound;

            var pConfig = Mvx.Resolve<IOfferingCapabilityRequestService>().GetFeatureCustomizeSetting();
            var sss = new BolSSS.ShenlongSupportServerService(pConfig);
            string region = localizeService.GetCurrentRegion();
            string language = localizeService.GetCurrentLanguage();
            // Any language code that is not exactly two characters, such as "" or "zh-CN", is sent
            // as "--".
            if (string.IsNullOrEmpty(language) || language.Length != 2)
            {
                language = "--";
            }

            // The model name gets the fixed prefix only when it lacks it, so the prefix is never
            // doubled.
            if (!modelName.StartsWith("Brother "))
            {
                modelName = "Brother " + modelName;
            }

            var response = await sss.GetServiceCapabilityResponseAsync(modelName, region, language);
            if (response.ResultCode == BolSSS.ResultCode.Succeeded)
            {
                string serviceName = bocBolAndServiceConductorName;
                switch (openFrom)
                {
                    case ForceUpdateCaller.BuySupplies:
                        serviceName = buySuppliesServiceName;
                        break;

                    case ForceUpdateCaller.Subscription:
                    case ForceUpdateCaller.MyPage:
                        serviceName = bocBolAndServiceConductorName;
                        break;

                    case ForceUpdateCaller.BPlus:
                        serviceName = bplusService;
                        break;
                }

                // If the service ID is absent, serviceCapability stays null and the default minimum
                // "0,0,0" is kept. That value does not parse as a Version, so no update is forced.
                serviceCapability = response.Value.Capabilities
                    ?.ServiceCapabilities
                    .FirstOrDefault(i => i.ID.Equals(serviceName));
            }

            switch (response.ResultCode)
            {
                // A found capability whose Requirements lack ipsWinKey gives an empty minimum; a
                // missing capability or Requirements keeps "0,0,0".
                case BolSSS.ResultCode.Succeeded:
                    result = BolSSS.ResultCode.Succeeded;
                    if (serviceCapability?.Parameters?.Requirements != null)
                    {
                        miniVersion = serviceCapability.Parameters.Requirements.ContainsKey(ipsWinKey) ? serviceCapability.Parameters.Requirements[ipsWinKey] : string.Empty;
                    }

                    break;

                case BolSSS.ResultCode.ServiceNotFound:
                    result = BolSSS.ResultCode.ServiceNotFound;
                    break;

                // Every other server result code is reported as Others.
                default:
                    result = BolSSS.ResultCode.Others;
                    break;
            }

            return (miniVersion, result);
        }

        /// <inheritdoc/>
        public void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button)
        {
            // The button action runs before the dismiss; a null button only dismisses.
            button?.PressedAction();
            dialogService?.Dismiss();
        }
    }
}
