/*
 * Starts and shuts down the WPF desktop client. The constructor registers early services and a log
 * header and creates two named mutexes. OnStartup uses those mutexes to decide whether this
 * process runs with a window, runs without one, reports a duplicate, or exits, then goes through
 * license authentication, monitor launch and status monitor import. MvvmCross setup runs either
 * inline in OnStartup or on the first activation, guarded by _setupComplete, and parsed
 * command-line options sit in a static field that CommandLineOptionService hands out. OnExit stops
 * the pipe server and workflow manager and closes the mutexes, while unhandled exceptions stop the
 * pipe server, log and shut down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Wpf.Views;
using CommandLine;
using Elravo.UI.Core.Services;
using Elravo.Common.Log;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Elravo.UI.Shared.Wpf;
using Elravo.UI.Wpf.PushScan;
using Elravo.UI.Wpf.Properties;
using Elravo.UI.Wpf.Services;
using Elravo.Libraries.Common.Util;
using Elravo.Libraries.WinDesktop.Util;
using Elravo.Notifier.Wpf.Service;
using Elravo.UI.PushWorkflow;
using System.Globalization;
using Elravo.Common.DI;
using Elravo.Common.ExecutionEnvironment;
using Elravo.Libraries.Windows.ExecutionEnvironment;
using Elravo.UI.Wpf.Utils;

namespace Elravo.UI.Wpf
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : IMessageDialogListener
    {
        /// <summary>
        /// Set once MvvmCross setup has run, either by DoSetup on activation or inline in OnStartup
        /// for the error and windowless paths, so OnActivated never runs it a second time.
        /// </summary>
        private bool _setupComplete;
        /// <summary>
        /// WaitOne(0) in IsMultipleStartUp acquires this when free, so the first instance holds it
        /// until OnExit closes it; it stays null when the constructor aborts before creating it.
        /// </summary>
        private Mutex mutex;
        /// <summary>
        /// Kept only by a process running windowless: RunPatternCheck takes it while probing and
        /// gives it back on the Normal path and in the duplicate branch that finds it free, so a
        /// later launch that finds it taken knows the running instance has no window.
        /// </summary>
        private Mutex noDisplayProcessMutex = null;

        /// <summary>
        /// Application commandline parameter.
        /// </summary>
        public static CommandLineOptions CommandLineOptions;
        /// <summary>
        /// Created only when the monitor is not set to be resident on startup; the field reference
        /// keeps the instance alive for the app's lifetime.
        /// </summary>
        internal Notifier.Wpf.Service.BrYNSvcActivatorService brYnSvcActivatorService;

        #region ボタンの動作

        /// <summary>
        /// 立ち上げ前の為、初期処理
        /// </summary>
        private void DoSetup()
        {
            //ストリームをMvvxに渡す
            LoadMvxAssemblyResources();
            //画面遷移の動作を行う
            var presenter = new MvxSimpleWpfViewPresenter(GetContentControl());

            //mvvmのsetUp作成後、initializeを呼ぶ
            var setup = new Setup(Dispatcher, presenter);
            // Initialize has to come before Mvx.Resolve below, which reads IMvxAppStart from the
            // container this setup fills.
            setup.Initialize();

            StatusMonitorImport.CheckStatusMonitiorDriver();
            // Starting with a null hint shows the first view model through the presenter built
            // above, inside the main window body.
            Mvx.Resolve<IMvxAppStart>().Start(null);

            PushWorkflowManager.Instance.Initialize();

            // Set last, so an exception in any earlier step leaves the flag false and a later
            // activation tries setup again.
            _setupComplete = true;
        }
        //ウィンドウ作成時
        private ContentControl GetContentControl()
        {
            var window = MainWindow as MainWindow;
            // A plain Window is itself a ContentControl and becomes the host when MainWindow is
            // not of the MainWindow type; otherwise views are placed in its Body.
            if (window == null) return MainWindow;
            return window.Body;
        }

        /// <summary>
        /// ウィンドウがアクティブ状態になった時に立ち上げ動作を行う
        /// </summary>
        /// <param name="e"></param>
        protected override void OnActivated(EventArgs e)
        {
            //認証結果ウィンドウが表示中の場合は、そのままの状態
            if (ApplicationAuthenticator.IsAuthenticationProcessing == false)
            {
                // While authentication is in progress setup is postponed to a later activation;
                // after setup, _setupComplete limits DoSetup to one run.
                if (_setupComplete == false)
                {
                    DoSetup();
                }
            }

            base.OnActivated(e);
        }

        /// <summary>
        /// Probes keys MvxAssemblyImport0, MvxAssemblyImport1 and so on, stopping at the first
        /// index with no resource; with 0 and 2 present but 1 missing, the scan ends at 1. The
        /// values found are not kept.
        /// </summary>
        private void LoadMvxAssemblyResources()
        {
            int index = 0;
            while (true)
            {
                string mvxAssemblyImportKey = "MvxAssemblyImport" + index;
                if (TryFindResource(mvxAssemblyImportKey) == null) break;
                index++;
            }
        }

        /// <summary>
        /// ミューテックスが作製する名前を取得する
        /// </summary>
        /// <remarks>
        /// 旧バージョンとの共存のためRodem.UI.Wpfに限定しない。
        /// </remarks>
        /// <returns>名前</returns>
        internal static string GetApplicationMutexName()
        {
            // The simple assembly name, so every copy of this executable shares the same mutex
            // name.
            return typeof(App).Assembly.GetName().Name;
        }
        internal static string GetNoUIApplicationMutexName()
        {
            // Built from the same name plus a suffix, so the two mutex names are never equal.
            return GetApplicationMutexName() + "noDisplay";
        }
        #endregion
        /// <summary>
        /// Runs before OnStartup: registers services needed early, installs the log header, logs
        /// the start and creates both mutexes unless the execute check aborts.
        /// </summary>
        public App()
        {
            Services.BolUserAgentBuilder.Apply();

	        RDI.RegisterType<IExecutionEnvironmentInfo, ExecutionEnvironmentInfo>();
	        RDI.RegisterType<IFileIO, FileIO>();

            // Each argument, including the executable path at index 0, is wrapped in brackets; for
            // example app.exe -nodisplay gives "[app.exe] [-nodisplay] ".
            List<string> lstArgs = Environment.GetCommandLineArgs().ToList();
            StringBuilder clasb = new StringBuilder();
            lstArgs.ForEach(clas =>
            {
                clasb.Append("[" + clas + "] ");
            });
	        // Header text handed to LogOutput through AppInfoInjector: the given text, then
	        // assembly attributes, process details and the bracketed arguments, with "---" for any
	        // attribute that is absent.
	        var op = new Func<string, string>(t =>
	        {
				try
				{
					StringBuilder ret = new StringBuilder();
					ret.AppendLine(t);
					Assembly assembly = Assembly.GetExecutingAssembly();
					AssemblyName assemblyName = assembly.GetName();
					ret.AppendLine("Name : " + assemblyName.Name);
					ret.AppendLine($"Version : {assemblyName.Version}");
					ret.AppendLine("Title : " + (assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? "---"));
					ret.AppendLine("Description : " + (assembly.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description ?? "---"));
					ret.AppendLine("Company : " + (assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? "---"));
					ret.AppendLine("Product : " + (assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? "---"));
					ret.AppendLine("Copyright : " + (assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? "---"));
					ret.AppendLine("Trademark : " + (assembly.GetCustomAttribute<AssemblyTrademarkAttribute>()?.Trademark ?? "---"));
					ret.AppendLine("NeutralResourcesLanguage : " + (assembly.GetCustomAttribute<NeutralResourcesLanguageAttribute>()?.CultureName ?? "---"));
					ret.AppendLine("FileVersion : " + (assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version ?? "---"));
					ret.AppendLine("InformationalVersion : " + (assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "---"));
					ret.AppendLine("Process Name : " + (Process.GetCurrentProcess()?.ProcessName.ToString() ?? "---"));
					ret.AppendLine("Process ID : " + (Process.GetCurrentProcess()?.Id.ToString() ?? "---"));
					ret.AppendLine("Process Start time : " + (Process.GetCurrentProcess()?.StartTime.ToLongTimeString() ?? "---"));
					ret.AppendLine($"Command Line args : {clasb}");
					return ret.ToString();
				}
				catch
				{
					// Any failure while gathering details yields an empty header instead of an
					// exception inside the logger.
					return string.Empty;
				}
	        });
			LogOutput.AppInfoInjector(op);
			LogOutput.LogWriteAsync(LogOutput.Event.Info, $"App Start", 1);

			//// ExecuteCheckで中断する場合
			if (Elravo.UI.Shared.Wpf.Service.ExecuteCheckService.HaveToAbort() == true) {
                // Exit code 3 marks this abort; the return skips mutex creation, leaving both
                // mutex fields null.
                Shutdown(3);
                return;
            }
            LogOutput.LogWriteAsync(LogOutput.Event.Info, $"App Start after execute check", 1);

            // Created without ownership; ownership is taken later by the zero-timeout waits in
            // RunPatternCheck.
            mutex = new Mutex(false, GetApplicationMutexName());
            noDisplayProcessMutex = new Mutex(false, GetNoUIApplicationMutexName());
		}

		protected override void OnStartup(StartupEventArgs e)
        {
	        // Culture is set before any resource string is read below.
	        SetCulture();
	        RDI.RegisterType<IFeatureCustomizeSettingService, Wpf.Services.FeatureCustomizeSettingService>();
	        RDI.RegisterType<IDataStoreService, DataStoreService>();

			DisplayStringService displayStringService = new DisplayStringService();
            // A null string becomes "0", and text that fails to parse also leaves 0, so both
            // versions default to 0.
            int.TryParse(displayStringService?.GetString(@"APP_EULA_VERSION") ?? "0", out var eulaVersion);
            int.TryParse(displayStringService?.GetString(@"APP_PRIVACYPOLICY_VERSION") ?? "0", out var privacyPolicyVersion);
            // Assigned to MainWindow before any setup, so GetContentControl can later find its
            // Body.
            MainWindow window = new MainWindow();
            MainWindow = window;
            var pattern = RunPatternCheck(e);
            if (pattern == RunPattern.Shutdown)
            {
                //異常終了する時にMainWindowのClosingが呼ばれないので、明示的に設定
                Environment.ExitCode = 1;
                // Exit code 1 is nonzero, so OnExit skips OnSuccessfulExit for this path.
                Shutdown(1);
                return;
            }

	        RDI.RegisterType<IApplicationAuthenticationService, ApplicationAuthenticationService>();
			RDI.RegisterType<IStatusMonitorImportService, StatusMonitorImportService>();
	        RDI.RegisterType<IGeoInfoService, GeoInfoService>();
	        RDI.RegisterType<IFeatureCustomizeSettingService, Wpf.Services.FeatureCustomizeSettingService>();
	        RDI.RegisterType<IDataStoreService, DataStoreService>();
	        RDI.RegisterType<IDisplayStringService, DisplayStringService>();


	        BfLogger.BDI.RegisterType<BfLogger.IBfPlatformLib, BfPlatformLib.BfPlatformLibrary>();
			// This block runs only when IsAuthenticated rejects the current EULA and privacy
			// policy version pair.
			if (!ApplicationAuthenticator.IsAuthenticated(eulaVersion, privacyPolicyVersion))
            {
                // A windowless launch becomes a windowed one here so that agreement screens can be
                // shown.
                if (pattern == RunPattern.NoWindow)
                {
                    //認証のためにウィンドウ表示を行う
                    pattern = RunPattern.Normal;

                    //EULA同意画面等を表示するタイミングで、プロセス判定用のミューテックスがあると
                    //このプロセス自信がエラーになるので、ここで解放しておく
                    noDisplayProcessMutex.ReleaseMutex();
                    noDisplayProcessMutex.Dispose();
                    // If Show returns false, the app exits with code 2 before Authenticate runs.
                    if (!new EULANotificationService().Show())
                    {
                        Shutdown(2);
                        return;
                    }
                }
                // .Result blocks the startup thread until authentication completes; on failure a
                // running monitor is stopped and the app exits with code 2.
                if (!ApplicationAuthenticator.Authenticate(eulaVersion, privacyPolicyVersion).Result)
                {
                    RDI.RegisterType<IIPSProcessControlService, IPSProcessControlService>();
                    var ips = RDI.Resolve<IIPSProcessControlService>();

                    // 認証に失敗

                    if (ips.IsMonitorExist())
                    {
                        ips.KillMonitorFromDesktop();
                    }
                    Shutdown(2);
                    return;
                }
            }

	        RDI.RegisterType<IIPSProcessControlService, IPSProcessControlService>();
			// 常駐アプリケーションがOSにより起動されない場合はここで起動する
			var monitorSettingService = new MonitorSettingService();
            // When the monitor should be resident but is not running, this process starts it and
            // then waits 10 seconds on the startup thread before going on.
            if (monitorSettingService.CanResidentOnStartup)
            {
                var iips = RDI.Resolve<IIPSProcessControlService>();
                if (iips.IsMonitorExist() == false)
                {
					RDI.RegisterType<IExecutionEnvironmentInfo, ExecutionEnvironmentInfo>();
					RDI.RegisterType<IFileIO, FileIO>();
					iips.StartMonitorFromDesktop();
                    System.Threading.Thread.Sleep(10000);
                }
            }
            else
            {
                //本プロセス終了時にサービスを停止するようにserviceの起動状況をチェックする。
                brYnSvcActivatorService = new BrYNSvcActivatorService(5000);

            }

            // PushWorkflowの同意
            ApplicationService.Instance.UserAgreedToApplicationImprovementProgram = ApplicationAuthenticator.IsImprovementProgramAgreed();

            // 一覧取込の時点でLOCAL SERVICEにReadアクセスを付与する
            StatusMonitorRegistryAccess.EnsureExistingRegistrationsReadable(
			    (key, exception) => LogOutput.LogWriteAsync(LogOutput.Event.Error, "Failed to ensure LOCAL SERVICE access on '" + key + "' - " + exception.Message, 8));

            StatusMonitorImport.ImportStatusMonitor();

			// Base OnStartup raises the Startup event, and only after authentication and the
			// monitor checks have passed.
			base.OnStartup(e);

            LogOutput.LogWriteAsync(LogOutput.Event.Info, $"OnStartup {pattern}", 1);
            
            //データが来た時の処理
            if (pattern == RunPattern.Normal)
            {
                // The pipe server is opened only in the Normal and NoWindow branches, and those
                // need the main mutex, so at most one instance listens on this pipe name.
                SHCNamedPipeServer.DataReceived += RequestParser.CommandRequestEvent;
                SHCNamedPipeServer.InitializeServer(@"iPSReceiveRequestCommandPipe");
                // Activation changes are mirrored onto the owned windows through
                // WindowTitleStateManager.
                Activated += (sender, ea) =>
                {
                    ActivateOwnedWindow();
                };
                Deactivated += (sender, ea) =>
                {
                    DeactivateOwnedWindow();
                };

            	// WithParsed runs only on a successful parse, so CommandLineOptions stays null
            	// when parsing fails; no other branch parses arguments.
            	Parser.Default.ParseArguments<CommandLineOptions>(e.Args).WithParsed(option =>
					{
                        CommandLineOptions = option;
					});

                // ShowDialog blocks until the main window closes, so OnStartup returns only then;
                // MvvmCross setup for this path happens in OnActivated when the window first
                // activates.
                window.ShowDialog();
                return;
            }
            // Reached when another instance holds both mutexes, that is, runs windowless, and this
            // launch has no -nodisplay.
            if (pattern == RunPattern.ShowError)
            {
                //プロセス重複エラー表示
                var presenter = new MvvmCross.Wpf.Views.MvxSimpleWpfViewPresenter(GetContentControl());

                //mvvmのsetUp作成後、initializeを呼ぶ
                var setup = new Setup(Dispatcher, presenter);
                setup.Initialize();
                // Marked complete so OnActivated does not run DoSetup again for this short-lived
                // error window.
                _setupComplete = true;

                var service = new MessageDialogService();
                var buttonOK = new MessageDialogButton()
                {
                    Title = Elravo.UI.Wpf.Properties.Resources.APP_OK_FUNCTION,
                    PressedAction = () => service.Dismiss()
                };
                var buttonList = new List<MessageDialogButton>
                {
                    buttonOK
                };
                // Passing this App as the listener routes the OK button to
                // MessageDialogButtonSelected, which runs its Dismiss action.
                service.Show(this,
                    MessageDialogType.Error,
                    Elravo.UI.Wpf.Properties.Resources.SCN_DENY_OPEN_OTHER_PROCESS_TITLE,
                    Elravo.UI.Wpf.Properties.Resources.SCN_DENY_OPEN_OTHER_PROCESS_MESSAGE,
                    buttonList);
                // (int)RunPattern.ShowError is 1, a nonzero code, so OnSuccessfulExit is skipped.
                Shutdown((int)RunPattern.ShowError);
                return;
            }

            //アプリケーションがウィンドウなしで動作していることを判断できる状態にする
            ApplicationService.Instance.IsDisplayedWithoutWindow = true;
            {
                //プロセス起動時の処理
                //ミューテックス
                //名前付きパイプ
                var presenter = new MvvmCross.Wpf.Views.MvxSimpleWpfViewPresenter(GetContentControl());

                //mvvmのsetUp作成後、initializeを呼ぶ
                var setup = new Setup(Dispatcher, presenter);
                // Same setup as DoSetup minus the driver check and app start, so no view model is
                // shown in windowless mode.
                setup.Initialize();
                _setupComplete = true;
                LogOutput.LogWriteAsync(LogOutput.Event.Info, $"OnStartup before Initialize NamedPipe", 1);

                SHCNamedPipeServer.DataReceived += RequestParser.CommandRequestEvent;
                SHCNamedPipeServer.InitializeServer(@"iPSReceiveRequestCommandPipe");
                LogOutput.LogWriteAsync(LogOutput.Event.Info, $"OnStartup after Initialize NamedPipe", 1);

                // Also called from DoSetup, which this path never reaches because _setupComplete
                // is already true.
                PushWorkflowManager.Instance.Initialize();
            }
        }

        /// <summary>
        /// このプロセスの起動パターン
        /// </summary>
        private enum RunPattern
        {
            /// <summary>
            /// Value 0, which doubles as the success exit code tested in OnExit.
            /// </summary>
            Normal,
            /// <summary>
            /// Value 1, also passed as the exit code for the duplicate-process error.
            /// </summary>
            ShowError,
            Shutdown,
            NoWindow
        }

        /// <summary>
        /// 起動パターン
        /// パターン1：ユーザーが自分で起動した（ウィンドウを出さなくてはならない）
        /// パターン2：プロセス重複。nodisplayの時はパターン1と同じ、nodisplayでない時はメッセージを出力して終了する
        /// パターン3：認証アプリなどによって起動（ウィンドウを出さない、-nodisplayの引数を持つ）
        /// </summary>
        /// <param name="e"></param>
        private RunPattern RunPatternCheck(StartupEventArgs e)
        {
            var exist = CheckNodisplayArgment(e);
            // Both probes run on every call, so this process takes the windowless mutex whenever
            // it is free, even when a later branch gives it back.
            var duplication = IsMultipleStartUp();
            var duplicationNoDisplay = IsMultipleStartUpNoDisplay();
            RunPattern pattern = RunPattern.Normal;
            // Example: a first launch with -nodisplay takes both mutexes and becomes NoWindow; a
            // second launch without the flag then finds both held and becomes ShowError, while one
            // with the flag becomes Shutdown.
            if (duplication == false)
            {
                if (exist == false)
                {
                    pattern = RunPattern.Normal;
                }
                else
                {
                    pattern = RunPattern.NoWindow;
                }
            }
            else if (duplicationNoDisplay == true)
            {
                if (exist == true)
                {
                    pattern = RunPattern.Shutdown;
                }
                else
                {
                    pattern = RunPattern.ShowError;
                }
            }
            else
            {
                // Another instance holds the main mutex but not the windowless one, so it runs
                // with a window; this process exits and returns the windowless mutex it just took,
                // ignoring any error.
                pattern = RunPattern.Shutdown;
                try
                {
                    noDisplayProcessMutex.ReleaseMutex();
                    noDisplayProcessMutex.Dispose();
                }
                catch
                {
                }
            }

            switch (pattern)
            {
                case RunPattern.Normal:
                    {
                        try
                        {
                            // A windowed instance must not keep the windowless mutex, or later
                            // launches would take it for a windowless one.
                            noDisplayProcessMutex.ReleaseMutex();
                            noDisplayProcessMutex.Dispose();
                        }
                        catch
                        {
                        }
                        break;
                    }
                case RunPattern.NoWindow:
                case RunPattern.ShowError:
                case RunPattern.Shutdown:
                default:
                    break;
            }

            return pattern;
        }

        private bool CheckNodisplayArgment(StartupEventArgs e)
        {
            if (e == null)
            {
                return false;
            }
            foreach(var arg in e.Args)
            {
                // Exact, case-sensitive match; null event args count as no flag.
                if (arg=="-nodisplay")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 2重起動の状況を返す
        /// </summary>
        /// <returns></returns>
        private bool IsMultipleStartUp()
        {
            try
            {
                // A zero timeout takes the mutex when free and reports a duplicate only when it is
                // held elsewhere; an AbandonedMutexException or a null mutex lands in the catch
                // and counts as no duplicate.
                return !mutex.WaitOne(0, false);
            }
            catch (Exception)
            {
            }
            return false;
        }
        private bool IsMultipleStartUpNoDisplay()
        {
            try
            {
                // Same probe as IsMultipleStartUp, applied to the windowless mutex.
                return !noDisplayProcessMutex.WaitOne(0, false);
            }
            catch (Exception)
            {
            }
            return false;
        }
        //終了時
        protected override void OnExit(ExitEventArgs e)
        {
            // Only exit code 0 counts as success; codes 1, 2 and 3 set during startup skip the
            // cleanup.
            if (e.ApplicationExitCode == (int)RunPattern.Normal)
            {
                OnSuccessfulExit();
            }
			SHCNamedPipeServer.TerminateServer();
            PushWorkflowManager.Instance.Terminate();
            // The null-conditional covers the constructor abort, where neither mutex was created.
            mutex?.Close();
            noDisplayProcessMutex?.Close();

            base.OnExit(e);
        }

		/// <summary>
		/// Update内部プロセスに対して、正常に終了したことを通知する
		/// </summary>
		private void OnSuccessfulExit()
		{
			// Called only from OnExit when the exit code is 0.
			ApplicationService.Instance.CleanupApp();
		}

		#region アクティブ状態の変更
		void ActivateOwnedWindow()
        {
            // Activates the first owned window that owns no windows itself, such as a top-level
            // dialog with no child, and stops there.
            var windows = Views.Helper.WindowTitleStateManager.GetOwnedWindows(this);
            if (windows.Count() > 0)
            {
                foreach (var window in windows)
                {
                    if (Views.Helper.WindowTitleStateManager.GetOwnedWindows(window).Count() == 0)
                    {
                        Views.Helper.WindowTitleStateManager.VaryToActive(window as MetroWindow);
                        break;
                    }
                }
            }
        }
        void DeactivateOwnedWindow()
        {
            // Unlike activation, every owned window is marked inactive.
            var windows = Views.Helper.WindowTitleStateManager.GetOwnedWindows(this);
            foreach (var window in windows)
            {
                Views.Helper.WindowTitleStateManager.VaryToNonActive(window as MetroWindow);
            }
        }
        #endregion アクティブ状態の変更
        #region 未捕捉の例外エラー
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Application_Exit removes both handlers again.
            DispatcherUnhandledException += Application_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            DispatcherUnhandledException -= Application_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
        }
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
			// The pipe server is stopped before the exception is reported.
			SHCNamedPipeServer.TerminateServer();

            ReportUnhandledException(e.Exception);
        }
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
			SHCNamedPipeServer.TerminateServer();

			// ExceptionObject need not be an Exception; the as cast then passes null on.
			ReportUnhandledException(e.ExceptionObject as Exception);
        }

        /// <summary>
        /// 例外をレポート
        /// </summary>
        /// <param name="e"></param>
        private void ReportUnhandledException(Exception e)
        {
            // .Wait() blocks until the log entry is written, so it is recorded before Shutdown
            // begins.
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Error, "UnhandledException", 8, null, LogOutput.ObjectContainer(e)).Wait();

            // Shutdown with no argument uses exit code 0, so OnExit also runs OnSuccessfulExit
            // after an unhandled exception.
            Shutdown();
        }
        #endregion 未捕捉の例外エラー

        public void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button)
        {
            // Runs the action stored on the button, such as Dismiss for the OK button of the
            // duplicate-process dialog.
            button.PressedAction();
        }

        #region デバッグログ

        /// <summary>
        /// デバック用
        /// 指定ファイルへのログ出力
        /// </summary>
        /// <param name="format"></param>
        /// <param name="p"></param>
        public static void WriteToLog(string format, params object[] p)
        {
            // Output happens only when this folder exists; otherwise the call returns at once.
            const string SAVE_PATH = @"C:\temp";
            if (!Directory.Exists(SAVE_PATH))
            {
                //フォルダが無い場合は処理しない
                return;
            }

            // Writes on a thread-pool task so callers are not blocked; entries from concurrent
            // calls can be appended in any order.
            Task.Run(() =>
            {
                try
                {
                    string filePath = SAVE_PATH + @"\logoutput.txt";
                    // The static lock serializes file access among these tasks within this
                    // process.
                    lock (_lockObj)
                    {
                        FileInfo fi = new FileInfo(filePath);
                        // Creates an empty file when missing and closes that stream at once,
                        // before the append open.
                        if (!fi.Exists) using (fi.Create()) { }

                        using (FileStream fs = fi.Open(FileMode.Append, FileAccess.Write))
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            // Too few arguments for the placeholders throw FormatException, caught
                            // below, and that entry is dropped; ("scan {0}", 3) writes "[local
                            // time] : scan 3".
                            string outputStr = string.Format(format, p);
                            DateTime dt = DateTime.Now;
                            string output = string.Format("[{0}] : {1}", dt.ToLocalTime().ToString(), outputStr);
                            sw.WriteLine(output);
                            sw.Flush();
                        }
                    }
                }
                catch (Exception)
                {
                    // ログ出力中はエラーになっても継続実行
                }
            });
        }
        /// <summary>
        /// Shared by every WriteToLog call.
        /// </summary>
        private static object _lockObj = new Object();

        #endregion

        private void SetCulture()
        {
            // Only this LCID sets the resource culture; any other culture leaves Resources.Culture
            // unchanged.
            if (CultureInfo.CurrentCulture.LCID == 0x809) //en-GB
            {
                UI.Wpf.Properties.Resources.Culture = CultureInfo.GetCultureInfo("en-GB");
            }
        }
    }

    /// <summary>
    /// 起動引数クラス.
    /// </summary>
    [Verb("do", true)]
    public class CommandLineOptions : ICommandLineOptions
    {
        /// <summary>
        /// Show screen id.
        /// </summary>
        [Flags]
        public enum ScreenIDs
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0,
            /// <summary>
            /// Instal done page.
            /// </summary>
            home = 1,
            /// <summary>
            /// guidancePage.
            /// </summary>
            setting_guidance = 2,
            /// <summary>
            /// generalPage.
            /// </summary>
            setting_general = 3,
            /// <summary>
            /// notificationPage.
            /// </summary>
            setting_notification = 4,
            /// <summary>
            /// accountManagementPage.
            /// </summary>
            setting_account = 5,
            /// <summary>
            /// uploadOptionsPage.
            /// </summary>
            setting_offerings = 6,
            /// <summary>
            /// workflowPage.
            /// </summary>
            setting_workflow = 7,
            /// <summary>
            /// mailServerPage.
            /// </summary>
            setting_mail_server = 8,
            /// <summary>
            /// cloudPage.
            /// </summary>
            setting_cloud = 9,
            /// <summary>
            /// administratorPage.
            /// </summary>
            setting_administrator = 10,
            /// <summary>
            /// scanPage.
            /// </summary>
            setting_scan = 11,
            /// <summary>
            /// deviceManagePage.
            /// </summary>
            setting_devices = 12,
            /// <summary>
            /// settingFEWSPage.
            /// </summary>
            setting_ews = 13,
        }

        /// <summary>
        /// I/F list.
        /// </summary>
        [Flags]
        public enum Interfaces
        {
            /// <summary>None</summary>
            None = 0,
            /// <summary>USB</summary>
            usb = 1,
            /// <summary>Network</summary>
            net = 2,
        }

        /// <summary>
        /// Device name.
        /// </summary>
        [Option("currentdevice", SetName = "currentdevice_group")]
        public string CurrentDevice { get; set; }

        /// <summary>
        /// Driver name.
        /// </summary>
        [Option("currentdriver", SetName = "currentdriver_group")]
        public string CurrentDriver { get; set; }

        /// <summary>
        /// I/F name.
        /// </summary>
        [Option("interface", SetName = "currentdevice_group")]
        public Interfaces Interface { get; set; }

        /// <summary>
        /// Connecting device's IP address.
        /// </summary>
        [Option("ipaddress", SetName = "currentdevice_group")]
        public string IpAddress { get; set; }

        /// <summary>
        /// Device name.
        /// </summary>
        [Option("nodename", SetName = "currentdevice_group")]
        public string NodeName { get; set; }
        /// <summary>
        /// Screen name.
        /// </summary>
        [Option("show", SetName = "show_group")]
        public ScreenIDs Show { get; set; }

        /// <summary>
        /// The casts map enum values by number, so these enums and the Core ones must keep the same
        /// values for the same names. Options in different SetName groups, such as show and
        /// currentdevice, cannot be combined for the parser.
        /// </summary>
        Core.Services.CommandLineOptions.Interfaces ICommandLineOptions.Interface => (Core.Services.CommandLineOptions.Interfaces)Interface;

        Core.Services.CommandLineOptions.ScreenIDs ICommandLineOptions.Show => (Core.Services.CommandLineOptions.ScreenIDs)Show;

    }

    /// <summary>
    /// コマンドラインオプション取得クラス
    /// </summary>
    public class CommandLineOptionService : ICommandLineOptionService
    {
        public ICommandLineOptions Get()
        {
            // Null until OnStartup parses arguments on the Normal path; it stays null on other
            // paths or after a failed parse.
            return App.CommandLineOptions;
        }
    }

    /// <summary>
    /// デバッグ用
    /// </summary>
    public class DebugTrace : IMvxTrace
    {
        /// <summary>
        /// Discards the message, as does the next overload.
        /// </summary>
        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
        }
        public void Trace(MvxTraceLevel level, string tag, string message)
        {
        }

        /// <summary>
        /// Discards the message and its arguments.
        /// </summary>
        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            try
            {
            }
            catch (FormatException)
            {
                Trace(MvxTraceLevel.Error, tag, "Exception during trace of {0} {1}", level, message);
            }
        }
    }
}
