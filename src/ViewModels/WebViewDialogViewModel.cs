/*
 * Hosts a WebView2 browser inside a dialog, sizes it by dialog type, tracks its loading state and
 * exposes commands for the dialog's buttons. The constructor sets sizes and hooks the navigation
 * and network-change events. ViewLoadedCommand runs Initialize, which creates the browser core
 * with a user data folder, registers a NavigationStarting handler and then sets Source. Navigation
 * results arrive in ShowWebView, which moves ViewState to Show, or to Error after a 3-second grace
 * period; ShowError, the Support-only timeout timer and network changes also move ViewState.
 * Dispose detaches the event handlers and drops command and callback references.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Web.WebView2.Wpf;
using Microsoft.Web.WebView2.Core;
using System.Timers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using Elravo.Common.DI;
using System.Windows.Threading;

namespace Elravo.UI.Wpf.ViewModels
{
    /// <summary>
    /// Dispose must be called when the dialog goes away, because the constructor subscribes to the
    /// static NetworkChange.NetworkAddressChanged event, and a static event keeps its subscribers
    /// reachable until they are removed.
    /// </summary>
    public class WebViewDialogViewModel : MvxViewModel, IDisposable
    {
        #region Fields
        // webviewのサイズ
        private static readonly double minContentAreaWidth = 302;
        /// <summary>
        /// SetWebViewSize clamps the measured page size of Offering dialogs to these bounds, e.g. a
        /// 1200-wide page gives a 1004-wide content area.
        /// </summary>
        private static readonly double maxContentAreaWidth = 1004;

        private static readonly double minContentAreaHeight = 170;
        private static readonly double maxContentAreaHeight = 450;

        // webViewの標準サイズ
        private double webViewWidth = 700;
        /// <summary>
        /// Every constructor branch overwrites these defaults through the WebViewWidth and
        /// WebViewHeight setters.
        /// </summary>
        private double webViewHeight = 500;

        // contentAreaの標準サイズ
        private double contentAreaWidth = 302;
        /// <summary>
        /// These are also overwritten in every constructor branch; the content area can end up
        /// larger than the WebView when a page is smaller than the minimum size.
        /// </summary>
        private double contentAreaHeight = 170;
        public double OfferingTitleHeight { get; set; } = 54d;

        /// <summary>
        /// This field is static, so it is resolved once, when the type is first used; the service
        /// must already be registered by then.
        /// </summary>
        private static IDisplayStringService displayStringService = Mvx.Resolve<IDisplayStringService>();
        /// <summary>
        /// The close and error commands call Dismiss on this shared instance after running their
        /// callbacks.
        /// </summary>
        private WebViewDialogService webViewDialogService = WebViewDialogService.Instance;

        private string errorMessage = "";

        /// <summary>
        /// The value is in milliseconds for System.Timers.Timer, so 60000 means 60 seconds; only
        /// Support dialogs start the timer.
        /// </summary>
        private readonly int timeout = 60000;
        /// <summary>
        /// Only OnNetworkAddressChanged changes this flag, so until the first address change
        /// ShowWebView treats the connection as available.
        /// </summary>
        private bool isInternetAvailable = true;
        private IInternetService internetService = Mvx.Resolve<IInternetService>();

        /// <summary>
        /// ナビゲーション失敗後の結果待ちフラグ
        /// </summary>
        private bool isWaitingResult;
        #endregion

        #region Properties
        /// <summary>
        /// WebView2 DialogType
        /// </summary>
        public WebViewDialogType WebViewDialogType { get; set; }

        /// <summary>
        /// URL
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// ApplySettings reads this object's members directly once core initialization succeeds, so
        /// it must be set before the view loads.
        /// </summary>
        public WebView2Settings WebView2Settings { get; set; }

        /// <summary>
        /// ボタンの表示フラグ
        /// </summary>
        public bool ShouldShowButtonArea { get; set; }

        /// <summary>
        /// Closingコマンドのアクション
        /// </summary>
        public Action ClosingCommandAction { get; set; }

        /// <summary>
        /// タイトル
        /// </summary>
        public string OfferingTitle { get; set; }

        /// <summary>
        /// モデル名
        /// カテゴリがオファリングのダイアログでは機器設定または比較で使用される
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// WevViewのNavigationCompletedのアクション
        /// </summary>
		public Action WebViewNavigationCompletedAction { get; set; }

        /// <summary>
        /// WebViewのユーザー操作によるクローズ時のアクション
        /// </summary>
		public Action WebViewClosedByCloseButtonCommandAction { get; set; }

        /// <summary>
        /// The command is created and cached on first access; Dispose sets the field to null, so a
        /// later read builds a new command.
        /// </summary>
        ElravoMvxCommand viewLoadedCommand;

        /// <summary>
        /// Loaded時コマンド（WebViewの初期化）
        /// </summary>
        public ElravoMvxCommand ViewLoadedCommand
        {
            // Running the command logs a trace event and then awaits Initialize, which sets up the
            // browser core before it assigns the URL.
            get => viewLoadedCommand
                ?? (viewLoadedCommand = new ElravoMvxCommand(
                  async () =>
                  {
                      LogOutput.GetInstance().Write(LogOutput.Event.TraceCommand);
                      await Initialize();
                  }));
        }

        /// <summary>
        /// 表示するかどうか
        /// </summary>
        public bool ShouldShowCancelButton { get; set; }

        /// <summary>
        /// キャンセルボタンのタイトル
        /// </summary>
        public string CancelButtonTitle { get; set; }

        /// <summary>
        /// キャンセルボタンが押された時のアクション
        /// </summary>
        public Action CancelCommandAction { get; set; }

        /// <summary>
        /// The command is created lazily and cleared by Dispose.
        /// </summary>
        ElravoMvxCommand cancelCommand;

        /// <summary>
        /// キャンセルボタンコマンド
        /// </summary>
        public ElravoMvxCommand CancelCommand
        {
            // When CancelCommandAction is null, running the command only writes the trace log.
            get => cancelCommand
                ?? (cancelCommand = new ElravoMvxCommand(
                  () =>
                  {
                      LogOutput.GetInstance().Write(LogOutput.Event.TraceCommand);
                      CancelCommandAction?.Invoke();
                  }));
        }
        /// <summary>
        /// 表示するかどうか
        /// </summary>
        public bool ShouldShowActionButtonArea { get; set; }

        /// <summary>
        /// アクションボタンのタイトル
        /// </summary>
        public string ActionButtonTitle { get; set; }

        /// <summary>
        /// アクションボタンが押された時のアクション
        /// </summary>
        public Action ActionCommandAction { get; set; }

        ElravoMvxCommand actionCommand;

        /// <summary>
        /// アクションボタンコマンド
        /// </summary>
        public ElravoMvxCommand ActionCommand
        {
            // This works like CancelCommand: it logs, then runs ActionCommandAction only if it is
            // set.
            get => actionCommand
                ?? (actionCommand = new ElravoMvxCommand(
                  () =>
                  {
                      LogOutput.GetInstance().Write(LogOutput.Event.TraceCommand);
                      ActionCommandAction?.Invoke();
                  }));
        }

        
        /// <summary>
        /// オファリング専用の実行ボタン表示有無
        /// </summary>
        private bool shouldShowOfferingActionButton = false;

        /// <summary>
        /// オファリング専用の実行ボタン表示有無
        /// </summary>
        public bool ShouldShowOfferingActionButton
        {
            // NavigationStarting and ShowError toggle this flag opposite to
            // ShouldShowOfferingErrorButton, and the setter notifies only on a real change.
            get => shouldShowOfferingActionButton;
            set
            {
                if (shouldShowOfferingActionButton != value)
                {
                    shouldShowOfferingActionButton = value;
                    RaisePropertyChanged(() => ShouldShowOfferingActionButton);
                }
            }
        }

        /// <summary>
        /// オファリング専用のエラーボタン表示有無
        /// </summary>
        private bool shouldShowOfferingErrorButton = false;

        /// <summary>
        /// オファリング専用のエラーボタン表示有無
        /// </summary>
        public bool ShouldShowOfferingErrorButton
        {
            // This is the counterpart of the action button flag: ShowError sets it for Offering
            // dialogs and NavigationStarting clears it.
            get => shouldShowOfferingErrorButton;
            set
            {
                if (shouldShowOfferingErrorButton != value)
                {
                    shouldShowOfferingErrorButton = value;
                    RaisePropertyChanged(() => ShouldShowOfferingErrorButton);
                }
            }
        }

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        private bool shouldShowClosingButton = false;

        /// <summary>
        /// 閉じるボタン表示有無
        /// </summary>
        public bool ShouldShowClosingButton
        {
            get
            {
                // Every read resolves the setting service and loads the setting again, so the
                // result follows the stored setting at the time of the read.
                var featureCustomizeSettingService = RDI.Resolve<IFeatureCustomizeSettingService>();
                var featureCustomizeSetting = featureCustomizeSettingService.LoadSetting(Mvx.Resolve<IDataStoreService>());
                // For Support dialogs, a setting equal to true forces the button on and ignores
                // the backing field; in every other case the field decides.
                if (featureCustomizeSetting.CanViewWebViewCloseButton == true
                    && WebViewDialogType == WebViewDialogType.Support)
                {
                    return true;
                }
                return shouldShowClosingButton;
            }
            set
            {
                if (shouldShowClosingButton != value)
                {
                    shouldShowClosingButton = value;
                    // The notification is raised, but the getter can still return true because of
                    // the setting override above.
                    RaisePropertyChanged(() => ShouldShowClosingButton);
                }
            }
        }

        ElravoMvxCommand closingCommand;

        /// <summary>
        /// 閉じるコマンド
        /// </summary>
        public ElravoMvxCommand ClosingCommand
        {
            get => closingCommand
                ?? (closingCommand = new ElravoMvxCommand(
                  () =>
                  {
                      LogOutput.GetInstance().Write(LogOutput.Event.TraceCommand);
                      // Only the callback runs here; unlike the other close commands, this one
                      // does not call Dismiss.
                      ClosingCommandAction?.Invoke();
                  }));
        }

        ElravoMvxCommand closedByCloseButtonCommand;

        /// <summary>
        /// WebViewのユーザー操作によるクローズコマンド
        /// </summary>
        public ElravoMvxCommand ClosedByCloseButtonCommand
        {
            get => closedByCloseButtonCommand
                ?? (closedByCloseButtonCommand = new ElravoMvxCommand(
                  () =>
                  {
                      // Offering dialogs fire the close callback only when the page was actually
                      // shown, not while Waiting or in Error or Timeout; other types always fire
                      // it.
                      if (WebViewDialogType == WebViewDialogType.Offering)
                      {
                          if (ViewState == ViewStateType.Show)
                          {
                              WebViewClosedByCloseButtonCommandAction?.Invoke();
                          }
                      }
                      else
                      {
                          WebViewClosedByCloseButtonCommandAction?.Invoke();
                      }
                      // Dismiss runs after the callback whatever the type or state, so the dialog
                      // always closes.
                      webViewDialogService.Dismiss();
                  }));
        }

        /// <summary>
        /// オファリングタイトル表示有無
        /// </summary>
        public bool ShouldShowOfferingTitle { get; set; }

        /// <summary>
        /// NavigationStarting sets Waiting, ShowWebView sets Show, ShowError sets Error and the
        /// timeout timer sets Timeout.
        /// </summary>
        public enum ViewStateType
        {
            Waiting,
            Show,
            Error,
            Timeout
        }

        /// <summary>
        /// ShowWebView reads this field directly rather than through the property.
        /// </summary>
        ViewStateType viewState = ViewStateType.Waiting;

        /// <summary>
        /// 表示状態
        /// </summary>
        public ViewStateType ViewState
        {
            get
            {
                return viewState;
            }
            set
            {
                if (viewState != value)
                {
                    viewState = value;
                    RaisePropertyChanged(() => ViewState);
                }
            }
        }

        /// <summary>
        /// For Offering dialogs, SetWebViewSize may make this smaller than ContentAreaWidth when
        /// the page is narrower than the minimum.
        /// </summary>
        public double WebViewWidth
        {
            get
            {
                return webViewWidth;
            }
            set
            {
                if (webViewWidth != value)
                {
                    webViewWidth = value;
                    RaisePropertyChanged(() => WebViewWidth);
                }
            }
        }

        public double WebViewHeight
        {
            get
            {
                return webViewHeight;
            }
            set
            {
                if (webViewHeight != value)
                {
                    webViewHeight = value;
                    RaisePropertyChanged(() => WebViewHeight);
                }
            }
        }

        public double ContentAreaWidth
        {
            get
            {
                return contentAreaWidth;
            }
            set
            {
                if (contentAreaWidth != value)
                {
                    contentAreaWidth = value;
                    RaisePropertyChanged(() => ContentAreaWidth);
                }
            }
        }

        public double ContentAreaHeight
        {
            get
            {
                return contentAreaHeight;
            }
            set
            {
                if (contentAreaHeight != value)
                {
                    contentAreaHeight = value;
                    RaisePropertyChanged(() => ContentAreaHeight);
                }
            }
        }

        /// <summary>
        /// The constructor sets this per type (0, 88 or 56); it raises no change notification.
        /// </summary>
        public double ButtonAreaHeight { get; set; }

        /// <summary>
        /// WebViewをセンターに表示するコマンド
        /// </summary>
        public Action AdjustWebViewToCenterCommand { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    RaisePropertyChanged(() => ErrorMessage);
                }
            }
        }

        /// <summary>
        /// ErrorViewのClosingボタン押下時コマンド
        /// </summary>
        public ElravoMvxCommand ErrorCloseButtonCommand
        {
            get
            {
                // A new command is built on every read; it does nothing unless ViewState is Error,
                // and then it closes the active window, if any, runs the close callback and
                // dismisses.
                return new ElravoMvxCommand(
                  () =>
                  {
                      if (ViewState == ViewStateType.Error)
                      {
                          Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive == true)?.Close();
                          ClosingCommandAction?.Invoke();
                          webViewDialogService.Dismiss();
                      }
                  });
            }
        }

        /// <summary>
        /// TimeoutViewのClosingボタン押下時コマンド
        /// </summary>
        public ElravoMvxCommand TimeoutCloseButtonCommand
        {
            get
            {
                return new ElravoMvxCommand(
                  () =>
                  {
                      // This mirrors ErrorCloseButtonCommand but is guarded on the Timeout state.
                      if (ViewState == ViewStateType.Timeout)
                      {
                          Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive == true)?.Close();
                          ClosingCommandAction?.Invoke();
                          webViewDialogService.Dismiss();
                      }
                  });
            }
        }

        private string windowTitle;
        /// <summary>
        /// ウィンドウタイトル
        /// "<機能名>", "<機能名>:<型番>"
        /// </summary>
        public string WindowTitle
        {
            get
            {
                // The title is computed once and cached, so later changes to WebViewDialogType or
                // ModelName do not change it.
                if (windowTitle == null)
                {
                    windowTitle = Mvx.Resolve<IDisplayStringService>().GetString("APP_APPLICATION_NAME");

                    if (WebViewDialogType == WebViewDialogType.MachineSetting && !String.IsNullOrEmpty(ModelName))
                    {
                        // Replace is ordinal and case-sensitive: it removes every exact occurrence
                        // of the fixed word from the model name before ":" and the name are
                        // appended.
                        var strModelName = ModelName.Replace("Brother", "");
                        windowTitle += ":" + strModelName;
                    }
                }
                return windowTitle;
            }
        }

        #endregion

        #region WebView Definition
        /// <summary>
        /// 戻るボタンの表示フラグ
        /// </summary>
        bool shouldShowBackButton;
        /// <summary>
        /// Only the NavigationStarting handler of Support dialogs updates this, from
        /// CheckBackButtonVisibility.
        /// </summary>
        public bool ShouldShowBackButton
        {
            get => shouldShowBackButton;
            set
            {
                if (shouldShowBackButton != value)
                {
                    shouldShowBackButton = value;
                    RaisePropertyChanged(() => ShouldShowBackButton);
                }
            }
        }

        ElravoMvxCommand backButtonCommand;
        /// <summary>
        /// 戻るボタンコマンド
        /// </summary>
        public ElravoMvxCommand BackButtonCommand
        {
            get => backButtonCommand
                ?? (backButtonCommand = new ElravoMvxCommand(
                  () =>
                  {
                      LogOutput.GetInstance().Write(LogOutput.Event.TraceCommand);
                      // If the core is not created yet or there is no history, the command only
                      // logs.
                      if (WebView.CoreWebView2 != null && WebView.CoreWebView2.CanGoBack)
                      {
                          WebView.GoBack();
                      }
                  }));
        }

        // 表示するWebView
        public WebView2 WebView { get; set; } = new WebView2();

        /// <summary>
        /// When a navigation target's scheme, host and path contain any of these words
        /// (case-sensitive), the back button is hidden.
        /// </summary>
        private static readonly List<string> backButtonHiddenKeywords = new List<string>()
        {
            "brother"
        };

        #endregion

        /// <summary>
        /// The type argument only chooses sizes and flags here; the WebViewDialogType property,
        /// which the later logic reads, is a separate settable property.
        /// </summary>
        public WebViewDialogViewModel(WebViewDialogType webViewDialogType, WebViewDialogButton cancelButton, WebViewDialogButton actionButton)
        {
            switch (webViewDialogType)
            {
                // Support uses 700x500 with no button area, MachineSetting 700x400 with an 88-high
                // button area, Offering 440x280 with a 56-high area and its action button, and any
                // other type falls back to the Support sizes.
                case WebViewDialogType.Support:
                    WebViewWidth = 700;
                    WebViewHeight = 500;
                    ContentAreaWidth = 700;
                    ContentAreaHeight = 500;
                    ButtonAreaHeight = 0;
                    break;

                case WebViewDialogType.MachineSetting:
                    WebViewWidth = 700;
                    WebViewHeight = 400;
                    ContentAreaWidth = 700;
                    ContentAreaHeight = 400;
                    ButtonAreaHeight = 88;
                    break;

                case WebViewDialogType.Offering:
                    WebViewWidth = 440;
                    WebViewHeight = 280;
                    ContentAreaWidth = 440;
                    ContentAreaHeight = 280;
                    ButtonAreaHeight = 56;
                    ShouldShowOfferingActionButton = true;
                    break;

                default:
                    WebViewWidth = 700;
                    WebViewHeight = 500;
                    ContentAreaWidth = 700;
                    ContentAreaHeight = 500;
                    ButtonAreaHeight = 0;
                    break;
            }

            // Set WebView2 Event Handler
            WebView.CoreWebView2InitializationCompleted += InitializeCoreWebView2;
            // This handler is on the WPF control, so it is attached before any core exists;
            // Dispose removes it.
            WebView.NavigationCompleted += ShowWebView;
            // This is a static event; Dispose unsubscribes from it.
            NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;

            // Set Button Area
            if (cancelButton != null)
            {
                // 表示
                ShouldShowCancelButton = cancelButton.ShouldShow;
                // ボタン文言
                CancelButtonTitle = cancelButton.Title;
                // イベント登録
                CancelCommandAction = cancelButton.PressedAction;
            }
            else
            {
                // 非表示
                ShouldShowCancelButton = false;
            }

            // A null button description hides the area and leaves its title and action unset.
            if (actionButton != null)
            {
                // 表示
                ShouldShowActionButtonArea = actionButton.ShouldShow;
                // ボタン文言
                ActionButtonTitle = actionButton.Title;
                // イベント登録
                ActionCommandAction = actionButton.PressedAction;
            }
            else
            {
                // 非表示
                ShouldShowActionButtonArea = false;
            }

            if (webViewDialogType == WebViewDialogType.Offering)
            {
                ShouldShowOfferingTitle = true;
            }
        }

        /// <summary>
        /// The order matters: the core is set up first so that the NavigationStarting handler is in
        /// place before Source starts the first navigation. Source is assigned even if
        /// InitializeWebView failed and showed an error.
        /// </summary>
        private async Task Initialize()
        {
            // InitializeWebView
            LogOutput.GetInstance().Write(LogOutput.Event.TraceCommand, "Start Initialize");
            await InitializeWebView();

            // load url
            try
            {
                WebView.Source = new Uri(Url);
            }
            catch (Exception e)
            {
                // The Uri constructor throws on a null or malformed Url; either case ends in the
                // Error state with this message.
                ShowError(displayStringService.GetString("error_bs0201_00000010_title"));
                LogOutput.GetInstance().Write(LogOutput.Event.Error, "Failed to load WebView", e);
            }
        }

        /// <summary>
        /// WebView初期化処理
        /// </summary>
        /// <returns></returns>
        private async Task InitializeWebView()
        {
            string userDataFolder = string.Empty;

            try
            {
                // WebView2生成（CoreWebView2 Environment）
                IEntry directory = Mvx.Resolve<IDataStoreService>().GetUserApplicationDataDirectory();
                // The browser profile data lives under the application's user data directory from
                // the data store service.
                userDataFolder = directory.Path;
                // The null arguments select the installed WebView2 runtime and default environment
                // options.
                var webViewEnvironment = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(null, userDataFolder, null);

                // Initialization is skipped when a core already exists; otherwise the control
                // raises CoreWebView2InitializationCompleted, which InitializeCoreWebView2
                // handles.
                if (WebView.CoreWebView2 is null)
                {
                    await WebView.EnsureCoreWebView2Async(webViewEnvironment);
                }

                // EventHandler登録
                WebView.CoreWebView2.NavigationStarting += (sender, e) =>
                {
                    // Every navigation start resets the view to Waiting, and Offering dialogs show
                    // the action button again in place of the error button.
                    ViewState = ViewStateType.Waiting;
                    if (WebViewDialogType == WebViewDialogType.Offering)
                    {
                        ShouldShowOfferingActionButton = true;
                        ShouldShowOfferingErrorButton = false;
                    }

                    // Only Support dialogs get the timeout timer and back-button updates.
                    if (WebViewDialogType != WebViewDialogType.Support) return;

                    // ShowWebView and StopTimeoutTimer dispose the timer and set it to null, so
                    // each new navigation after a completion creates a fresh one.
                    if (timeoutTimer == null)
                    {
                        // The Elapsed handler runs on a thread-pool thread and disposes the timer
                        // before it sets Timeout, so one navigation gives at most one timeout.
                        timeoutTimer = new System.Timers.Timer(timeout);
                        timeoutTimer.Elapsed += (s, ev) =>
                        {
                            // 通信に一定時間以上かかった場合、タイマーを止めてタイムアウトエラー
                            StopTimeoutTimer();
                            ViewState = ViewStateType.Timeout;
                        };
                    }
	                timeoutTimer.Start();

                    // The check uses the target URI of the navigation that is starting.
                    ShouldShowBackButton = CheckBackButtonVisibility(e.Uri);
                };
            }
            catch (Exception e)
            {
                // Any failure while creating the environment or the core ends in the Error state;
                // Initialize still goes on to set Source.
                ShowError(displayStringService.GetString("error_bs0200_00000000_title"));
                LogOutput.GetInstance().Write(LogOutput.Event.Error, "Failed to initialize CoreWebView2, Message" + e.Message, e);
            }
        }

        private bool CheckBackButtonVisibility(string strUrl)
        {
            // An unparsable or relative URL shows the back button.
            Uri url = Uri.TryCreate(strUrl, UriKind.Absolute, out Uri uri) ? uri : null;
            if (url == null)
            {
                return true;
            }
            return !backButtonHiddenKeywords.Any(keyword => url.GetLeftPart(UriPartial.Path).Contains(keyword));
        }

        private void InitializeCoreWebView2(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // On success, link handling and the configured settings are applied to the new core;
            // on failure, the dialog goes to Error.
            if (e.IsSuccess)
            {
                WebView.CoreWebView2.NewWindowRequested += NewWindowRequested;
                ApplySettings(WebView.CoreWebView2, WebView2Settings);
            }
            else
            {
                ShowError(displayStringService.GetString("error_bs0200_00000000_title"));
                LogOutput.GetInstance().Write(LogOutput.Event.Error, "Failed to initialize CoreWebView2", e);
            }
        }

        /// <summary>
        /// リンク押下時イベント
        /// （リンク時に外部ブラウザで開く実装）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            // Marking the request handled stops WebView2 from opening its own window; the link
            // opens in the browser service instead.
            e.Handled = true;
            Mvx.Resolve<IWebBrowserService>().Open(e.Uri);
        }

        /// <summary>
        /// WebView2設定変更
        /// </summary>
        /// <param name="webView"></param>
        /// <param name="settings"></param>
        private void ApplySettings(CoreWebView2 webView, WebView2Settings settings)
        {
            // Each flag is copied one to one from the supplied settings.
            var webViewSettings = webView.Settings;
            webViewSettings.AreBrowserAcceleratorKeysEnabled = settings.AreBrowserAcceleratorKeysEnabled;
            webViewSettings.AreDefaultContextMenusEnabled = settings.AreDefaultContextMenusEnabled;
            webViewSettings.AreDefaultScriptDialogsEnabled = settings.AreDefaultScriptDialogsEnabled;
            webViewSettings.AreDevToolsEnabled = settings.AreDevToolsEnabled;
            webViewSettings.AreHostObjectsAllowed = settings.AreHostObjectsAllowed;
            webViewSettings.IsBuiltInErrorPageEnabled = settings.IsBuiltInErrorPageEnabled;
            webViewSettings.IsGeneralAutofillEnabled = settings.IsGeneralAutofillEnabled;
            webViewSettings.IsPasswordAutosaveEnabled = settings.IsPasswordAutosaveEnabled;
            webViewSettings.IsPinchZoomEnabled = settings.IsPinchZoomEnabled;
            webViewSettings.IsReputationCheckingRequired = settings.IsReputationCheckingRequired;
            webViewSettings.IsScriptEnabled = settings.IsScriptEnabled;
            webViewSettings.IsStatusBarEnabled = settings.IsStatusBarEnabled;
            webViewSettings.IsSwipeNavigationEnabled = settings.IsSwipeNavigationEnabled;
            webViewSettings.IsWebMessageEnabled = settings.IsWebMessageEnabled;
            webViewSettings.IsZoomControlEnabled = settings.IsZoomControlEnabled;
        }

        /// <summary>
        /// NavigationCompleted時描画
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowWebView(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Once in Error, a completion with a non-200 status is ignored so the error view
            // stays; a completion with status 200 goes on and can recover the view to Show.
            if (viewState == ViewStateType.Error && e.HttpStatusCode != 200)
            {
                return;
            }

            if (e.IsSuccess)
            {
                // Logging Load Time
                WebViewLoadTimer.Instance.WebviewLoadTime.Stop();

                // When the network was reported lost, the page is logged and the timer stopped,
                // but ViewState stays as OnNetworkAddressChanged left it.
                if (!isInternetAvailable)
                {
                    LogOutput.GetInstance().Write(LogOutput.Event.Info, $"URL : {WebView.Source}");
                    StopTimeoutTimer();
                    return;
                }

                // Clearing the flag cancels a pending 3-second error from an earlier failed
                // navigation.
                isWaitingResult = false;
                Task.Run(async () =>
                {
                    // オファリングの場合はページのサイズに合わせてダイアログを調整する
                    if (WebViewDialogType == WebViewDialogType.Offering)
                    {
                        try
                        {
                            // InvokeAsync with an async lambda yields an operation wrapping a
                            // Task; the first await gets that Task and the second waits for the
                            // lambda to finish, so Show is set only after resizing and centering.
                            await await Application.Current.Dispatcher.InvokeAsync(async () =>
                            {
                                // ExecuteScriptAsync returns its result as JSON, so the script's
                                // JSON string comes back quoted with escaped quotes; trimming and
                                // unescaping turns "{\"width\":500,\"height\":300}" into a plain
                                // object for WebPageSize.
                                var webViewSize = JsonConvert.DeserializeObject<WebPageSize>((await WebView.CoreWebView2.ExecuteScriptAsync(GetPageSizeScript())).Trim('"').Replace("\\\"", "\""));
                                // The result is the number as text, such as "17"; int.Parse below
                                // throws on text that is not an integer, and the catch logs it.
                                var scrollBarWidth = await WebView.CoreWebView2.ExecuteScriptAsync(GetScrollBarWidthScript());

                                if (webViewSize == null)
                                {
                                    webViewSize = new WebPageSize()
                                    {
                                        Width = (int)minContentAreaWidth,
                                        Height = (int)minContentAreaHeight
                                    };
                                }
                                else
                                {
                                    // Only a size parsed from the page is applied.
                                    SetWebViewSize(webViewSize.Width, webViewSize.Height, int.Parse(scrollBarWidth));
                                }
                                // This is invoked without a null check, so a null value throws and
                                // the catch below logs it.
                                AdjustWebViewToCenterCommand.Invoke();
                            });
                        }
                        catch (Exception ex)
                        {
                            LogOutput.GetInstance().Write(LogOutput.Event.Error, "Failed to get WebView size", ex);
                        }
                    }

                    // This is reached even when sizing failed, so the page is shown at its
                    // previous size.
                    ViewState = ViewStateType.Show;
                    WebViewNavigationCompletedAction?.Invoke();
                    // The completion callback is one-shot: it is cleared after the first
                    // successful load, so later navigations do not run it.
                    WebViewNavigationCompletedAction = null;
                });

                // This runs right away, without waiting for the background task above.
                LogOutput.GetInstance().Write(LogOutput.Event.Info, $"URL : {WebView.Source}");
            }
            else
            {
                // A failure waits 3 seconds before it shows an error; if a successful navigation
                // clears the flag first, no error appears.
                isWaitingResult = true;
                Task.Run(async () =>
                {
                    // ネットワークエラーでブラウザを閉じない場合に備えて強制的にエラー画面を表示
                    await Task.Delay(TimeSpan.FromSeconds(3));
                    if (isWaitingResult == true)
                    {
                        // ShowError runs on the background task's thread here, while the log write
                        // is marshaled to the dispatcher.
                        ShowError(displayStringService.GetString("error_bs0201_00000010_title"));
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            LogOutput.GetInstance().Write(LogOutput.Event.Info, "No network", $"HttpStatusCode: {e.HttpStatusCode}");
                        });
                    }
                });
            }

            // Stop Timeout Timer
            timeoutTimer?.Stop();
            // Both the success and the failure path stop and release the timer, so the next
            // navigation creates a new one.
            timeoutTimer?.Dispose();
            timeoutTimer = null;
        }

        /// <summary>
        /// WebView2のサイズを設定する
        /// </summary>
        private void SetWebViewSize(int width, int height, int scrollBarWidth)
        {
            var _scrollBarWidth = scrollBarWidth;
            // A reported scrollbar width of 0 is treated as 15.
            if (_scrollBarWidth == 0)
            {
                _scrollBarWidth = 15;
            }

            // WebViewWidth設定
            if (width < minContentAreaWidth)
            {
                // A page narrower than 302 keeps its own width while the content area stays at
                // 302, e.g. width 200 gives WebViewWidth 200 and ContentAreaWidth 302.
                WebViewWidth = width;
                ContentAreaWidth = minContentAreaWidth;
            }
            else if (width > maxContentAreaWidth)
            {
                WebViewWidth = maxContentAreaWidth;
                ContentAreaWidth = maxContentAreaWidth;
            }
            else
            {
                WebViewWidth = width;
                ContentAreaWidth = width;
            }

            // WebViewHeight設定
            if (height < minContentAreaHeight)
            {
                // Height follows the same rule: a page 120 high gives WebViewHeight 120 and
                // ContentAreaHeight 170.
                WebViewHeight = height;
                ContentAreaHeight = minContentAreaHeight;
            }
            else if (height > maxContentAreaHeight)
            {
                WebViewHeight = maxContentAreaHeight;
                ContentAreaHeight = maxContentAreaHeight;
            }
            else
            {
                WebViewHeight = height;
                ContentAreaHeight = height;
            }

            // スクロールバー表示
            if (width > maxContentAreaWidth)
            {
                // A page wider than the maximum gets a horizontal scrollbar, so both heights grow
                // by its width, e.g. 1200x300 with 17 gives 1004x317.
                WebViewHeight += _scrollBarWidth;
                ContentAreaHeight += _scrollBarWidth;
            }

            // スクロールバー表示
            if (height > maxContentAreaHeight)
            {
                // A page taller than the maximum gets a vertical scrollbar, so both widths grow,
                // e.g. 500x600 with 17 gives 517x450.
                WebViewWidth += _scrollBarWidth;
                ContentAreaWidth += _scrollBarWidth;
            }
        }

        /// <summary>
        /// WebView2コンテンツのサイズを取得JSコード
        /// </summary>
        /// <returns></returns>
        private static string GetPageSizeScript()
        {
            // The script returns the body's scroll size as a JSON string with width and height
            // members, which ShowWebView unwraps and deserializes.
            StringBuilder sb = new StringBuilder();
            
            sb.AppendLine("(function() {");
            sb.AppendLine("    return JSON.stringify({");
            sb.AppendLine("        width: document.body.scrollWidth,");
            sb.AppendLine("        height: document.body.scrollHeight");
            sb.AppendLine("    });");
            sb.AppendLine("})();");

            return sb.ToString();
        }

        /// <summary>
        /// WebView2コンテンツのスクロールバーの幅を取得JSコード
        /// </summary>
        /// <returns></returns>
        private static string GetScrollBarWidthScript()
        {
            // The difference between the window width and the document's client width is the
            // vertical scrollbar width, and it is 0 when there is no vertical scrollbar.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("(function () {");
            sb.AppendLine("    return window.innerWidth - document.documentElement.clientWidth;");
            sb.AppendLine("})();");

            return sb.ToString();
        }

        #region IDisposable Support
        public void Dispose()
        {
            // Dispose WebView2 Resource
            if (WebView != null)
            {
                // The core's NewWindowRequested handler can only be removed when a core exists.
                WebView.CoreWebView2InitializationCompleted -= InitializeCoreWebView2;
                WebView.NavigationCompleted -= ShowWebView;
                if (WebView.CoreWebView2 != null)
                {
                    WebView.CoreWebView2.NewWindowRequested -= NewWindowRequested;
                }
            }
            NetworkChange.NetworkAddressChanged -= OnNetworkAddressChanged;

            // Nulling the lazy command fields means any later read of these commands builds new
            // instances.
            viewLoadedCommand = null;
            cancelCommand = null;
            actionCommand = null;
            closingCommand = null;
            closedByCloseButtonCommand = null;
            backButtonCommand = null;
            ClosingCommandAction = null;
            CancelCommandAction = null;
            ActionCommandAction = null;
            WebViewNavigationCompletedAction = null;
            WebViewClosedByCloseButtonCommandAction = null;
            AdjustWebViewToCenterCommand = null;
        }

        // WebViewの閲覧データの削除処理
        public async Task ClearWebViewUserDataAsync()
        {
            try
            {
                // If the core was never created, this access throws, and the catch logs it like
                // any other failure.
                await WebView.CoreWebView2.Profile.ClearBrowsingDataAsync();
            }
            catch (Exception e)
            {
                LogOutput.GetInstance().Write(LogOutput.Event.Error, "Failed to clear WebView cache", e);
            }
        }
        #endregion

        /// <summary>
        /// タイムアウト時に動作するタイマー
        /// </summary>
        private System.Timers.Timer timeoutTimer = null;

        /// <summary>
        /// ネットワーク接続が切れた場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            try
            {
                // Each address change asks the internet service again; reconnecting sets the flag
                // but does not leave the Error state.
                if (internetService.IsInternetAvailable())
                {
                    isInternetAvailable = true;
                }
                else
                {
                    // Going offline sets the flag that makes ShowWebView skip its success
                    // handling, and shows the no-network error.
                    isInternetAvailable = false;

                    // ネットワークエラー
                    ShowError(displayStringService.GetString("error_bs01_no_network_title"));

                    LogOutput.GetInstance().Write(LogOutput.Event.Info, "No network");
                }
            }
            catch (Exception ex)
            {
                // ネットワークエラー
                ShowError(displayStringService.GetString("error_bs01_no_network_title"));

                // An exception from the check is treated as a lost network and shows the same
                // error, but leaves isInternetAvailable unchanged.
                LogOutput.GetInstance().Write(LogOutput.Event.Info, "No network", ex);
            }
        }

        /// <summary>
        /// エラー表示
        /// </summary>
        /// <param name="errorMessage"></param>
        private void ShowError(string errorMessage)
        {
            // Stop Timeout Timer
            StopTimeoutTimer();

            // Offering dialogs swap the action button for the error button; NavigationStarting
            // swaps them back.
            if (WebViewDialogType == WebViewDialogType.Offering)
            {
                ShouldShowOfferingActionButton = false;
                ShouldShowOfferingErrorButton = true;
            }
            // ViewState is set before ErrorMessage, so the error view is selected before its text
            // changes.
            ViewState = ViewStateType.Error;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// タイマーストップ
        /// </summary>
        private void StopTimeoutTimer()
		{
            // Calling this again with no timer, or after the timer was already released, does
            // nothing.
            if (timeoutTimer != null)
            {
                timeoutTimer.Stop();
                timeoutTimer.Dispose();
                timeoutTimer = null;
            }
        }
    }
}
