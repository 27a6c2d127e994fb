/*
 * Provides the WPF dialog services for setting up a device's push scan function, plus a builder
 * for the push function support-site URL. The announce and cancel services each create a modal
 * window owned by the main window and bind a new view model that is given the service itself. They
 * block in ShowDialog and then return the view model's Result, and Dismiss closes the last window
 * they created. The wizard service keeps the device context and wizard view model in public fields
 * and uses NextPage to pick the page view model from the button installation state and the stored
 * push scan setting.
 */
using MvvmCross.Platform;
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Services.PushFunctionSetting;
using Elravo.UI.Core.ViewModels.PushFunctionSetting;
using Elravo.UI.Wpf.ViewModels.PushFunctionSetting;
using Elravo.UI.Wpf.Views.PushFunctionSetting;
using Elravo.UI.Wpf.ExternalLibs;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using System;
using System.Windows;
using Elravo.UI.Core.Util;

namespace Elravo.UI.Wpf.Services.PushFunctionSetting
{
    /// <summary>
    /// プッシュ機能サポートサイトURLサービス
    /// </summary>
    public class PushFunctionSupportSiteURLService
    {
        private static readonly string urlFormat = "http://update.example/device/redirect.aspx?{0}";
        private static readonly string parameterFormat = "redirecttype={0}&device={1}&alias={2}";
        private static readonly string alias = "c6d4";

        /// <summary>
        /// Builds the query from the redirect type number, the model name and the fixed alias,
        /// escapes it as a whole, and wraps it in the fixed redirect URL. It then appends tracking
        /// data for ApplicationService.Instance.CurrentDevice.
        /// </summary>
        public static string GetURL(string modelNameWithoutCompanyName)
        {
            string param = string.Format(parameterFormat, (int)RedirectType.PushFunction, modelNameWithoutCompanyName, alias);

            // Uri.EscapeUriString escapes characters such as spaces but leaves & and = intact, so
            // a model name "AB 100" becomes device=AB%20100 without breaking the parameter
            // separators.
            string url = string.Format(urlFormat, Uri.EscapeUriString(param));
            url = WebTrackingURLService.AddWebTrackingInfo(url, WebTrackingURLService.Prod2Key, WebTrackingURLService.SerialKey, ApplicationService.Instance.CurrentDevice);
            return url;
        }

        private enum RedirectType
        {
            /// <summary>
            /// This integer value is what is written into the redirecttype parameter.
            /// </summary>
            PushFunction = 6,
        }
    }

    /// <summary>
    /// プッシュ機能設定アナウンスダイアログサービス
    /// </summary>
    public class PushFunctionSettingAnnounceDialogService : IPushFunctionSettingAnnounceDialogService
    {
        /// <summary>
        /// Holds the most recently shown window, so Dismiss closes it and does nothing when Show
        /// has never run.
        /// </summary>
        private PushFunctionSettingAnnounceDialogView window;

        /// <summary>
        /// ダイアログ消過処理
        /// </summary>
        public void Dismiss()
        {
            window?.Close();
        }

        /// <summary>
        /// ダイアログ表示処理
        /// </summary>
        /// <param name="isButtonRegistration">外部から起動されか？</param>
        public bool Show(DeviceContext context, bool needCancelCheck, bool isButtonRegistration = false)
        {
            window = new PushFunctionSettingAnnounceDialogView();
            var vm = new PushFunctionSettingAnnounceDialogViewModel(this, context, needCancelCheck, isButtonRegistration);
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.DataContext = vm;
            window.ShowInTaskbar = false;
            window.Owner = Application.Current.MainWindow;
            // ShowDialog blocks until the window closes, so Result is read only after the user or
            // Dismiss has closed the dialog.
            window.ShowDialog();

            return vm.Result;
        }
    }

    /// <summary>
    /// プッシュ機能設定キャンセルダイアログサービス
    /// </summary>
    public class PushFunctionSettingCancelDialogService : IPushFunctionSettingCancelDialogService
    {
        private PushFunctionSettingCancelDialogView window;

        /// <summary>
        /// ダイアログ消過処理
        /// </summary>
        public void Dismiss()
        {
            window?.Close();
        }

        /// <summary>
        /// ダイアログ表示処理
        /// </summary>
        public bool Show()
        {
            window = new PushFunctionSettingCancelDialogView();
            var vm = new PushFunctionSettingCancelDialogViewModel(this);
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.DataContext = vm;
            window.ShowInTaskbar = false;
            window.Owner = Application.Current.MainWindow;
            window.ShowDialog();

            return vm.Result;
        }
    }

    public class PushFunctionSettingWizardService : IPushFunctionSettingWizardService
    {
        /// <summary>
        /// These fields are public and set by Show. Page view models are built from deviceContext
        /// and NextPage writes into vm, so both must be assigned before NextPage runs.
        /// </summary>
        public PushFunctionSettingWizardView window;
        public PushFunctionSettingWizardViewModel vm;
        public DeviceContext deviceContext;
        /// <summary>
        /// ダイアログ消過処理
        /// </summary>
        public void Dismiss()
        {
            window?.Close();
        }

        /// <summary>
        /// ダイアログ表示処理
        /// </summary>
        public void Show(DeviceContext context)
        {
            this.deviceContext = context;
            // The view model is created and given its first page before the window exists, so the
            // window binds to an already chosen page.
            vm = new PushFunctionSettingWizardViewModel();
            // 状態を確認して、初期の画面遷移を設定する
            NextPage();

            window = new PushFunctionSettingWizardView();
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.DataContext = vm;
            window.ShowInTaskbar = false;
            window.Owner = Application.Current.MainWindow;
            window.ShowDialog();
        }

        /// <summary>
        /// スキャンボタンのインストール状況。
        /// </summary>
        public bool Installed
        {
            get
            {
                // The install state is read afresh on every access rather than cached, and it
                // needs deviceContext set, unlike Setuped, which treats a missing context as
                // false.
                DeviceInfoCapability deviceInfoCapability = deviceContext.DeviceInfoCapability;
                switch (deviceInfoCapability.ConnectionInfo.Interface)
                {
                    case ConnectionType.Network:
                        // Network devices are looked up by model name, IP address and node name,
                        // and USB devices by model name, vendor id, product id and serial number.
                        // Any other connection type counts as not installed, which sends the
                        // wizard to the install page.
                        return BrScanKeyEventReader.IsInstalledStiSerivceDeviceForNetwork(deviceInfoCapability.ModelName, deviceInfoCapability.ConnectionInfo.IpAddress, deviceInfoCapability.ConnectionInfo.NodeName);
                    case ConnectionType.Usb:
                        return BrScanKeyEventReader.IsInstalledStiSerivceDeviceForUsb(deviceInfoCapability.ModelName, deviceInfoCapability.ConnectionInfo.VendorId, deviceInfoCapability.ConnectionInfo.ProductId, deviceInfoCapability.SerialNumber);
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// プッシュスキャン登録済か。
        /// </summary>
        public bool Setuped
        {
            get { return deviceContext?.PushScanSettingInfo?.IsSetPushScan ?? false; }
        }

        /// <summary>
        /// Pages are chosen in priority order. A missing button install leads to the install page,
        /// installed but not registered leads to the setting page, and both done leads to the
        /// completion page, the only one passed false as the second argument.
        /// </summary>
        public void NextPage()
        {
            // 1.ボタン未インストール
            if (!Installed)
            {
                // 【インストールアナウンス：プッシュ機能設定】
                vm.UpdateCurrentViewModel(new PushFunctionInstallViewModel(this, deviceContext),true);
            }
            // 2.ボタン設定画面
            else if (!Setuped)
            {
                // 【アナウンス：プッシュスキャン設定】
                vm.UpdateCurrentViewModel(new PushFunctionSettingViewModel(this, deviceContext), true);
            }
            // 5. 設定済み
            else
            {
                // 【アナウンス：プッシュスキャン設定 設定済】
                vm.UpdateCurrentViewModel(new PushFunctionSettingCompleteViewModel(this),false);
            }
        }
        /// <summary>
        /// Always returns false without showing a dialog or reading the context, and
        /// CheckPushFunctionServer likewise always reports NoInstance without contacting any
        /// server.
        /// </summary>
        public bool ShowRestartDialogIfNeed(DeviceContext context)
        {
            return false;
        }
        public PushFunctionService.ServerResult CheckPushFunctionServer(DeviceContext context)
        {
            return PushFunctionService.ServerResult.NoInstance;
        }
    }
}
