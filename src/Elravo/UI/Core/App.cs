/*
 * Starts the UI. App registers AppStart, and AppStart.Start shows the home view model, hooks two
 * callbacks into the operation relay service, and then opens any screen the command-line options
 * name. ShowScreen turns a screen id into a navigation call. It is used both at start-up and by
 * the relay callback, so ids from the command line and from the resident process go through the
 * same switch. Every service is looked up through Mvx.Resolve at the moment it is used, so each
 * one must be registered before Start runs.
 */
using System.Linq;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core
{
    /// <summary>
    /// アプリケーション (Setup が作る)
    /// </summary>
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            RegisterAppStart(new AppStart());
        }
    }

    /// <summary>
    /// 起動時の画面: ホーム画面を出し、起動引数で画面が指定されていればその画面を開く。
    /// デバイスが指定されていればそのデバイスを探して選択中にする。常駐するアプリが求めた画面も同じように開く
    /// </summary>
    public class AppStart : MvxNavigatingObject, IMvxAppStart
    {
        public void Start(object hint = null)
        {
            // 起動引数はホーム画面に渡す (指定されたデバイスはホーム画面がデバイスを選ぶように選ぶ)
            var options = Mvx.Resolve<ICommandLineOptionService>().Get();
            // When no options were parsed, the hint given to Start is passed on instead.
            ShowViewModel<TopViewModel>(options ?? hint);

            // 常駐するアプリの求めはタイマーのスレッドで来る: 画面は UI のスレッドで開き、ウィンドウを前に出す
            Mvx.Resolve<IOperationRelayService>().SetActionToShowScreen(id => Mvx.Resolve<IMainThreadService>().InvokeOnMainThreadSynchronously(() =>
            {
                ShowScreen(id);
                Mvx.Resolve<INavigationService>().Focus();
            }));

            // お知らせからの誘導: お知らせがあれば見守っているデバイスで、なければ(ブックマークからの開始)選んでいるデバイスで、サービスの画面へ
            Mvx.Resolve<IOperationRelayService>().SetActionToInduce(induceParam => Mvx.Resolve<IMainThreadService>().InvokeOnMainThreadSynchronously(() =>
            {
                var induceService = Mvx.Resolve<IInduceService>();
                if (!string.IsNullOrEmpty(induceParam.OfferingId))
                {
                    // Only history entries whose IsWatching is true are passed; when none are
                    // watched, an empty list is passed as it is.
                    induceService.MoveToSubscriptionServiceWithDevices(ApplicationService.Instance.DeviceManager.DeviceHistoryList.Where(c => c.IsWatching).ToList(), induceParam);
                }
                else
                {
                    // The parameter is stored before the move, and no device list is given (null).
                    induceService.SetInduceParam(induceParam);
                    induceService.MoveToSubscriptionService(null, induceParam);
                }
            }));

            // This runs after the home view model is shown, so the requested screen opens over
            // home; with no options nothing more is opened.
            if (options != null)
            {
                ShowScreen(options.Show);
            }
        }

        /// <summary>
        /// 画面の ID の画面を開く: ホーム画面、設定画面のその項目(設定の ID と項目は同じ順)、デバイスの Web ページの案内
        /// </summary>
        public static void ShowScreen(CommandLineOptions.ScreenIDs id)
        {
            var navigationService = Mvx.Resolve<INavigationService>();
            switch (id)
            {
                case CommandLineOptions.ScreenIDs.None:
                    break;
                case CommandLineOptions.ScreenIDs.home:
                    navigationService.MoveTo(Pages.HomePage);
                    break;
                case CommandLineOptions.ScreenIDs.setting_ews:
                    // The ?. gives null when the device manager has not been created yet, and the
                    // dialog then gets no device.
                    Mvx.Resolve<IEWSGuidanceDialogService>().Show(ApplicationService.Instance.DeviceManager?.CurrentDevice);
                    break;
                default:
                    // Every id not named above becomes a setting category by its distance from
                    // setting_guidance: an id whose value is 2 above setting_guidance opens the
                    // category with value 2, so both enums must keep matching order.
                    navigationService.MoveTo(Pages.SettingPage, (InformationCategory)(id - CommandLineOptions.ScreenIDs.setting_guidance));
                    break;
            }
        }
    }
}
