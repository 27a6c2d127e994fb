/*
 * Runs the top screen. It lists the functions the current device offers, opens each function's
 * page or dialog, and selects devices picked in the device dialog, set by an administrator's fixed
 * address or named in start-up arguments. ChooseDevice is the shared path for every selection: it
 * makes the device current and saves it, updates a changed network address, refreshes subscription
 * information, status and the function list, and may show firmware and subscription dialogs on the
 * main thread. Selections run on thread-pool tasks that nothing awaits. Static helpers build a
 * discover condition and run a blocking search that returns the first matching device within a
 * timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Error;
using Elravo.Functions.Device;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// Top 画面: 選択中のデバイスの機能、デバイスの選択、デバイスの状態
    /// </summary>
    public class TopViewModel : MvxViewModel, ISelectDeviceDialogListener, IPrintSourceDialogListener
    {
        /// <summary> ステータスモニターで見守れるデバイスの数 </summary>
        public const int MaxOfWatchingDevices = 5;

        /// <summary> デバイスを探すのを待つ時間 </summary>
        private static readonly TimeSpan SearchTimeout = TimeSpan.FromSeconds(10);

        private readonly IFunctionListService functionListService;
        private readonly IFunctionDisplayService functionDisplayService;
        private readonly INavigationService navigationService;
        /// <summary>
        /// Set by Init and read by Start, so Init must come first for start-up arguments to take
        /// effect.
        /// </summary>
        private ICommandLineOptions startOptions;
        /// <summary>
        /// Kept from the last Print press so that PrintSourceSelected can close that dialog; null
        /// until then.
        /// </summary>
        private IPrintSourceDialogService printSourceDialogService;
        private IList<FunctionDisplayObject> functions = new List<FunctionDisplayObject>();

        public TopViewModel(IFunctionListService functionListService, IFunctionDisplayService functionDisplayService, INavigationService navigationService)
        {
            this.functionListService = functionListService;
            this.functionDisplayService = functionDisplayService;
            this.navigationService = navigationService;
            // The status part gets this view model so that choosing a device in its list goes
            // through ChooseDevice.
            TopStatus = new TopStatusViewModel(this, functionDisplayService);
        }

        /// <summary> デバイスの状態の部分 </summary>
        public TopStatusViewModel TopStatus { get; }

        /// <summary> 選択中のデバイスでできる機能 </summary>
        public IList<FunctionDisplayObject> Functions
        {
            get => functions;
            private set => SetProperty(ref functions, value);
        }

        /// <summary> 機器選択ボタンを出すか (管理者が隠していなければ出す) </summary>
        public bool ShouldShowSelectDeviceButton => !Mvx.Resolve<IChangeDefaultService>().ShouldHideSelectDeviceButton();

        /// <summary> 機能のボタン: その機能の画面やダイアログを開く </summary>
        public IMvxCommand RunFunctionCommand => new MvxCommand<Function>(RunFunction);

        /// <summary> 機器選択ボタン: デバイス選択ダイアログを開く </summary>
        public IMvxCommand SelectDeviceCommand => new MvxCommand(() => Mvx.Resolve<ISelectDeviceDialogService>().Show(this));

        /// <summary> 設定画面を開く </summary>
        public IMvxCommand SettingCommand => new MvxCommand(() => navigationService.MoveTo(Pages.SettingPage));

        /// <summary> 起動引数 (起動時に出したときだけ。起動引数のデバイスを探して選ぶ) </summary>
        public void Init(ICommandLineOptions startOptions)
        {
            this.startOptions = startOptions;
        }

        /// <summary>
        /// 画面を出した: 機能を並べ、デバイスの状態を受け取る。管理者が機器選択ボタンを隠してデバイスのアドレスを決めていれば、そのデバイスを選ぶ。
        /// 起動引数でデバイスが指定されていれば、そのデバイスを選ぶ
        /// </summary>
        public override void Start()
        {
            // Functions are listed at once from whatever device is current, while status is
            // fetched in the background without waiting.
            UpdateFunctions();
            Task.Run(() => TopStatus.Refresh());
            var changeDefaultService = Mvx.Resolve<IChangeDefaultService>();
            DiscoverCondition condition = null;
            string usbModelName = null;
            // An administrator's hidden device button with a configured address takes precedence
            // over start-up arguments.
            if (changeDefaultService.ShouldHideSelectDeviceButton())
            {
                var (result, ipAddress) = changeDefaultService.GetDeviceIPAddress();
                // If no address is configured, the condition stays null and start-up arguments get
                // their turn.
                if (result)
                {
                    // A LAN search at that address, with no model-name filter on this path.
                    condition = CreateDiscoverCondition(true, ipAddress, null);
                }
            }
            // Start-up arguments count only when they name a device.
            if (condition == null && !string.IsNullOrEmpty(startOptions?.CurrentDevice))
            {
                // Interface net means a LAN search by address or node name; any other value
                // searches USB.
                condition = CreateDiscoverCondition(startOptions.Interface == CommandLineOptions.Interfaces.net, startOptions.IpAddress, startOptions.NodeName);
                // The device name becomes a model-name filter in SearchDeviceActually, for LAN as
                // well as USB searches.
                usbModelName = startOptions.CurrentDevice;
            }
            if (condition != null)
            {
                // The blocking search runs off the calling thread and nothing waits for it. If
                // nothing matches within the timeout, no device is chosen.
                Task.Run(async () =>
                {
                    var (found, device, _) = SearchDeviceActually(condition, usbModelName);
                    if (found)
                    {
                        await ChooseDevice(device);
                    }
                });
            }
        }

        /// <summary> デバイス選択ダイアログでデバイスが選ばれた (ダイアログは待たない) </summary>
        public void DeviceSelected(DeviceInfoCapability deviceInfo)
        {
            // Runs in the background, so the dialog can close without waiting for the network work
            // inside ChooseDevice.
            Task.Run(() => ChooseDevice(deviceInfo));
        }

        /// <summary> 印刷するものが選ばれた: ダイアログを閉じて、写真か文書を選ぶ画面へ </summary>
        public void PrintSourceSelected(PrintSource printSource)
        {
            // Null-conditional because no Print press may have opened the dialog yet.
            printSourceDialogService?.Dismiss();
            // A photo print goes to the photo page and any other source goes to the document page,
            // with the source passed along.
            navigationService.MoveTo(printSource == PrintSource.PrintPhoto ? Pages.PHOTO_SELECT : Pages.DOCUMENT_SELECT, printSource);
        }

        /// <summary>
        /// デバイスを選ぶ: 選択中にして記録を保存し、常駐するアプリに伝える。ネットワークのデバイスはアドレスを確かめ、
        /// 変わっていれば新しいアドレスにする。使えるサービスと状態を受け取り、機能を並べ直す
        /// </summary>
        public async Task ChooseDevice(DeviceInfoCapability deviceInfo)
        {
            var currentDeviceService = Mvx.Resolve<ICurrentDeviceService>();
            var deviceManager = ApplicationService.Instance.DeviceManager;
            // The device becomes current in both the current-device service and ApplicationService
            // before the device manager's context is read below.
            currentDeviceService.UpdateCurrentDevice(deviceInfo);
            ApplicationService.Instance.CurrentDevice = deviceInfo;
            var context = deviceManager.CurrentDevice;
            // The context is saved once now and again after the service information is refreshed.
            await deviceManager.SaveDeviceContextAsync(context);
            Mvx.Resolve<IOperationRelayService>().OnDeviceAdded(deviceInfo.UniqueId);

            // USB devices skip the address check.
            if (deviceInfo.ConnectionInfo.Interface != ConnectionType.Usb)
            {
                // When the address is no longer valid, the check also returns the address to
                // switch to.
                var (isValid, ipAddress) = Mvx.Resolve<ICheckDeviceInfoService>().HasValidIPAddress(deviceInfo);
                if (!isValid)
                {
                    var connection = deviceInfo.ConnectionInfo;
                    // Only the address changes; the interface, node name and MAC address are
                    // copied from the old connection info.
                    deviceInfo = deviceInfo.ToBuilder().SetConnectionInfo(new DeviceConnectionInfo.Builder
                    {
                        Interface = connection.Interface,
                        IpAddress = ipAddress,
                        NodeName = connection.NodeName,
                        MacAddress = connection.MacAddress,
                    }.Build()).Build();
                    // The context and both current-device holders are updated, so all three hold
                    // the rebuilt device.
                    context.UpdateDeviceInfoCapability(deviceInfo);
                    currentDeviceService.UpdateCurrentDevice(deviceInfo);
                    ApplicationService.Instance.CurrentDevice = deviceInfo;
                }
            }

            // A null answer keeps the previous service information.
            context.ServiceInformation = await Mvx.Resolve<ISubscriptionService>().GetCapability(deviceInfo, context.ServiceInformation) ?? context.ServiceInformation;
            await deviceManager.SaveDeviceContextAsync(context);
            ApplicationService.Instance.IsShowBuySuppliesButton = Mvx.Resolve<IBasketInDialogService>().IsSupportBasketInOrOnlineShop(deviceInfo);
            // Awaited, so by the next steps the device list, icon and status reflect this device.
            await TopStatus.Refresh();
            // The firmware notice is run through the main-thread service, because it may show a
            // dialog.
            Mvx.Resolve<IMainThreadService>().InvokeOnMainThreadSynchronously(() =>
                Mvx.Resolve<IFirmwareUpdateDialogService>().NotifyIfNeed(new DeviceInfoDisplayObject(context, Mvx.Resolve<IDisplayNameService>())));
            // Rebuilt after the service information above, since the subscription icons come from
            // it.
            UpdateFunctions();
            // 定期購入のサービスがあるデバイスなら、まだ紹介していなければ紹介する
            if (context.ServiceInformation?.HasSubscriptionServiceCapability == true && !context.IsServiceIntroductionShow)
            {
                // The mode chooses the caption of the introduction's next button.
                var isSubscriptionMode = await Mvx.Resolve<ICheckSubscriptionModeService>().CheckSubscriptionMode(context);
                Mvx.Resolve<IMainThreadService>().InvokeOnMainThreadSynchronously(() =>
                    Mvx.Resolve<ISubscriptionServiceIntroductionDialogService>().Show(context, isSubscriptionMode));
            }
        }

        /// <summary>
        /// 選択中のデバイスを使う画面へ。デバイスに届かずその機能を受け取れなければ、デバイスの機能のエラーを知らせて今の画面のまま
        /// </summary>
        public static void MoveToDevicePage(INavigationService navigationService, Pages page, object parameter, Func<DeviceInfoCapability, ErrorInfo> getCapabilityErrorInfo)
        {
            // Both page records are captured before navigating so that a failed move can be
            // undone.
            var currentPage = navigationService.CurrentPage;
            var shownPage = ApplicationService.Instance.CurrentPage;
            try
            {
                navigationService.MoveTo(page, parameter);
            }
            catch (AggregateException)
            {
                // Only an AggregateException is caught: both page records are restored and the
                // error for the current device is shown, while other exceptions propagate.
                navigationService.CurrentPage = currentPage;
                ApplicationService.Instance.CurrentPage = shownPage;
                new ErrorDialogManager().ShowError(getCapabilityErrorInfo(ApplicationService.Instance.CurrentDevice));
            }
        }

        /// <summary>
        /// 選択中のデバイスの機能を並べる (プランのサービスのアイコンはそのサービスから、消耗品を買うボタンは目立つアイコンがあればそれ)
        /// </summary>
        private void UpdateFunctions()
        {
            var deviceInfo = ApplicationService.Instance.CurrentDevice;
            // Null-safe: without a device manager or context, the service information is null.
            var serviceInformation = ApplicationService.Instance.DeviceManager?.CurrentDevice?.ServiceInformation;
            Functions = functionListService.GetFunctionList(deviceInfo, serviceInformation).Select(function =>
            {
                var icon = functionDisplayService.GetNormalIconName(function);
                var pressedIcon = functionDisplayService.GetPressedIconName(function);
                switch (function)
                {
                    // The highlight icon replaces both states only when one is provided; otherwise
                    // BasketIn keeps its normal icons.
                    case Function.BasketIn when !string.IsNullOrEmpty(functionDisplayService.GetBasketinHighlightIconName()):
                        icon = pressedIcon = functionDisplayService.GetBasketinHighlightIconName();
                        break;
                    case Function.SubscriptionService:
                        // Subscription icons depend on the device's capability and may be looked
                        // up with a null capability.
                        icon = pressedIcon = Mvx.Resolve<ISubscriptionService>().GetSubscriptionServiceIcon(deviceInfo, serviceInformation?.SubscriptionServiceCapability);
                        break;
                    case Function.SubscriptionService_USStore:
                        icon = pressedIcon = Mvx.Resolve<ISubscriptionService>().GetBplusServiceIcon(deviceInfo, serviceInformation?.BplusServiceCapability);
                        break;
                }
                // Every function gets its name and tooltip from the display service.
                return new FunctionDisplayObject(function, functionDisplayService.GetDisplayName(function), functionDisplayService.GetToolTipString(function), icon, pressedIcon);
            }).ToList();
        }

        private void RunFunction(Function function)
        {
            // May be null when there is no device manager or context; it is passed as is to the
            // subscription setup services.
            var context = ApplicationService.Instance.DeviceManager?.CurrentDevice;
            // Functions not listed below do nothing here.
            switch (function)
            {
                case Function.Print:
                    // Kept in the field so that PrintSourceSelected can dismiss this dialog.
                    printSourceDialogService = Mvx.Resolve<IPrintSourceDialogService>();
                    printSourceDialogService.Show(this);
                    break;
                case Function.Scan:
                    // USB devices get the USB unreachable error; network devices and a null device
                    // get the network one.
                    MoveToDevicePage(navigationService, Pages.SCAN_BEFORE, null, device => Mvx.Resolve<IErrorMessageService>()
                        .GetScanCapabilityErrorInfo(device?.ConnectionInfo.Interface == ConnectionType.Usb ? ElravoCoreErrorCode.DeviceUsbUnreachableError : ElravoCoreErrorCode.DeviceNetworkUnreachableError, device));
                    break;
                case Function.Copy:
                    MoveToDevicePage(navigationService, Pages.COPY, null, device => Mvx.Resolve<IErrorMessageService>().GetCopyErrorInfo(ElravoCoreErrorCode.DeviceCopyStatusUnknown, device));
                    break;
                case Function.BasketIn:
                    // お知らせからでなく開いた (ブックマークからの開始)
                    Mvx.Resolve<IBasketInDialogService>().Show(TopStatusViewModel.DeviceStatusDisplayObject, StartFrom.Bookmark);
                    break;
                case Function.SubscriptionService:
                    // The setup is started with the home-icon entry point.
                    Mvx.Resolve<ISubscriptionSetupService>().Run(context, SetupRoot.BenefitHomeIcon);
                    break;
                case Function.SubscriptionService_USStore:
                    Mvx.Resolve<IBplusSetupService>().Run(context);
                    break;
            }
        }

        /// <summary>
        /// デバイスを探す条件: ネットワークならそのアドレス(なければノード名)で、でなければ USB で
        /// </summary>
        public static DiscoverCondition CreateDiscoverCondition(bool isLan, string ipAddress, string nodeName)
        {
            // Exactly one interface is added: LAN or USB.
            var builder = DiscoverCondition.CreateBuilder().AddInterface(isLan ? ConnectionType.Lan : ConnectionType.Usb);
            // The IP address wins over the node name. For example, an empty address with node name
            // N1 searches for N1.
            var address = string.IsNullOrEmpty(ipAddress) ? nodeName : ipAddress;
            // USB conditions never carry an address, and a LAN condition with both values empty
            // searches without one.
            if (isLan && !string.IsNullOrEmpty(address))
            {
                builder.AddSearchAddresses(address);
            }
            return builder.Build();
        }

        /// <summary>
        /// デバイスを探して最初に見つかったものを返す(USB では機種名が同じもの)。
        /// 見つかったか、そのデバイス、プリンターのキュー(わからなければ空)
        /// </summary>
        public static (bool, DeviceInfoCapability, string) SearchDeviceActually(DiscoverCondition condition, string usbModelName)
        {
            // Shared with the result callback and written once through CompareExchange.
            DeviceInfoCapability found = null;
            using (var searcher = new DeviceSearcher())
            using (var finished = new ManualResetEventSlim(false))
            {
                // The status callback signals on Finished and the result callback signals on the
                // first match, so the wait ends at whichever comes first.
                searcher.Start(condition,
                    status =>
                    {
                        if (status == DeviceSearchStatus.Finished)
                        {
                            finished.Set();
                        }
                    },
                    result =>
                    {
                        // With no model name every result matches; otherwise only results with
                        // exactly that model name count.
                        if (string.IsNullOrEmpty(usbModelName) || result.DeviceInfoCapability.ModelName == usbModelName)
                        {
                            // Only the first match is kept; later matches that arrive before Stop
                            // leave found unchanged.
                            Interlocked.CompareExchange(ref found, result.DeviceInfoCapability, null);
                            finished.Set();
                        }
                    });
                // Blocks the calling thread for up to ten seconds; on timeout, found may still be
                // null.
                finished.Wait(SearchTimeout);
                // The searcher is stopped before the using blocks dispose it and the event.
                searcher.Stop();
            }
            // The flag is true exactly when a device was stored.
            return (found != null, found, string.Empty);
        }
    }
}
