using System.Threading.Tasks;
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
    /// デバイスが指定されていればそのデバイスを探して選択中にする
    /// </summary>
    public class AppStart : MvxNavigatingObject, IMvxAppStart
    {
        public void Start(object hint = null)
        {
            ShowViewModel<TopViewModel>(hint);

            var options = Mvx.Resolve<ICommandLineOptionService>().Get();
            if (options == null)
            {
                return;
            }
            if (options.Show != CommandLineOptions.ScreenIDs.None)
            {
                Mvx.Resolve<INavigationService>().MoveTo(options.Show == CommandLineOptions.ScreenIDs.home ? Pages.HomePage : Pages.SettingPage);
            }
            if (!string.IsNullOrEmpty(options.CurrentDevice))
            {
                var currentDeviceService = Mvx.Resolve<ICurrentDeviceService>();
                Task.Run(() =>
                {
                    var condition = TopViewModel.CreateDiscoverCondition(options.Interface == CommandLineOptions.Interfaces.net, options.IpAddress, options.NodeName);
                    var (found, device, _) = TopViewModel.SearchDeviceActually(condition, options.CurrentDevice);
                    if (found)
                    {
                        currentDeviceService.UpdateCurrentDevice(device);
                        ApplicationService.Instance.CurrentDevice = device;
                    }
                });
            }
        }
    }
}
