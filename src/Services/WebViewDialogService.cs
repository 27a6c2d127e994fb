/*
 * Opens one modal WebView2 dialog at a time through a lazily created singleton. It also reports
 * errors through message dialogs, acting as their listener. Show checks in order whether the UI is
 * busy, whether a dialog is already open, whether the network is available, and whether the URL is
 * empty. Only then does it build the window and view model, restart the shared load stopwatch, and
 * block in ShowDialog. Dismiss closes the window, runs the stored before-disposal action once, and
 * disposes the view model. The two shorter Show overloads forward to the full one.
 */
using Microsoft.Web.WebView2.Core;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Wpf.ViewModels;
using Elravo.UI.Wpf.Views;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Services
{
    public class WebViewDialogService : IWebViewDialogService, IMessageDialogListener
    {
        private Window window;
        private WebViewDialogViewModel viewModel;
        private static WebViewDialogService instance;

        /// <summary> ダイアログを片付ける前に行うこと(Show で渡されたもの) </summary>
        private Action onBeforeWindowDisposedAction;
        /// <summary>
        /// Shared busy-state checker consulted at the start of each full Show call.
        /// </summary>
        private CircleIndicatorDialogService.Checker circleIndicatorDialogChecker = CircleIndicatorDialogService.Checker.Instance;

        private WebViewDialogService()
        {
        }

        /// <summary>
        /// Created on first access with no locking. The constructor is private, so this property is
        /// the only way to get the service.
        /// </summary>
        public static WebViewDialogService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WebViewDialogService();
                }

                return instance;
            }
        }

        public void Show(WebViewDialogType webViewDialogType, string url,
                WebView2Settings webView2Settings, bool shouldShowClosingButton = true,
                Action closingCommandAction = null, bool shouldShowButtonArea = false,
                WebViewDialogButton cancelButton = null, WebViewDialogButton actionButton = null,
                string offeringTitle = null, string modelNameObject = null,
                Action webViewNavigationCompletedAction = null, Action webViewClosedByClosebuttonAction = null,
                Action onBeforeWindowDisposedAction = null)
        {
            // When the checker returns true, nothing opens now. The lambda is handed to the
            // checker, and the error dialog appears only if the checker runs it later.
            if (circleIndicatorDialogChecker.AddBusyReleasedOnceIfBusy(() =>
            {
                ShowErrorDialog("error_bs0200_00000000_title", "error_bs0200_00000000_message", closingCommandAction);
            }))
            {
                LogOutput.LogWriteAsync(LogOutput.Event.ERROR, "UI Thread is busy", 2u).ConfigureAwait(false);
                return;
            }

            // A second Show while a window is still referenced returns silently. Only Dismiss
            // clears the reference.
            if (window != null)
            {
                return;
            }

            if (!MvvmCross.Platform.Mvx.Resolve<IInternetService>().IsInternetAvailable())
            {
                // On each early error path, ShowErrorDialog runs closingCommandAction before the
                // message appears.
                ShowErrorDialog("error_bs01_no_network_title", "error_bs01_no_network_message", closingCommandAction);
                LogOutput.LogWriteAsync(LogOutput.Event.ERROR, "No network", 2u).ConfigureAwait(false);
                return;
            }

            if (string.IsNullOrEmpty(url))
            {
                LogOutput.LogWriteAsync(LogOutput.Event.ERROR, "URL is empty", 8u).ConfigureAwait(false);
                ShowErrorDialog("error_bs0201_00000010_title", "error_bs0201_00000010_message", closingCommandAction);
                return;
            }

            window = CreateWindow();
            window.DataContext = new WebViewDialogViewModel(webViewDialogType, cancelButton, actionButton)
            {
                WebViewDialogType = webViewDialogType,
                Url = url,
                WebView2Settings = webView2Settings,
                ShouldShowClosingButton = shouldShowClosingButton,
                ClosingCommandAction = closingCommandAction,
                ShouldShowButtonArea = shouldShowButtonArea,
                OfferingTitle = offeringTitle,
                ModelName = modelNameObject,
                WebViewNavigationCompletedAction = webViewNavigationCompletedAction,
                WebViewClosedByCloseButtonCommandAction = webViewClosedByClosebuttonAction
            };
            // Kept in a field so that Dismiss can dispose the view model and
            // ClearWebViewUserDataAsync can reach it.
            viewModel = (WebViewDialogViewModel)window.DataContext;
            this.onBeforeWindowDisposedAction = onBeforeWindowDisposedAction;

            // Restarted just before the modal dialog opens, so the shared stopwatch measures from
            // this moment.
            WebViewLoadTimer.Instance.WebviewLoadTime.Restart();

            window.ShowDialog();
        }

        /// <summary>
        /// アカウントのページを出す。ページを閉じたあと nextAction を行う。閉じるボタンで閉じたら closeAction、
        /// 読み込みが済んだら onLoadCompleted。このダイアログには最小化ボタン、外へのナビゲーション、エラーや
        /// ナビゲーションのフックはないので、それらの指定は使わない(呼び出し元は指定しない)
        /// </summary>
        public void Show(WebViewDialogType webViewDialogType, string url, WebView2Settings webView2Settings, bool showMinimizeButton,
            Action closingCommandAction, bool isAllowExternalNavigate, Action onLoadCompleted, Action onErrorOccur,
            Func<string, bool> navigateFunction, Func<string, string> jsFunctionRedirect, Action nextAction = null, Action closeAction = null)
        {
            // Show blocks until the dialog closes. As a result nextAction runs after closing, and
            // it also runs at once when Show returns early on busy, network or URL checks.
            Show(webViewDialogType, url, webView2Settings, true, closingCommandAction,
                webViewNavigationCompletedAction: onLoadCompleted, webViewClosedByClosebuttonAction: closeAction);
            nextAction?.Invoke();
        }

        /// <summary> ページを出す。閉じたら cancelCallback </summary>
        public void Show(WebViewDialogType webViewDialogType, string url, WebView2Settings webView2Settings, Action cancelCallback)
        {
            // The callback becomes closingCommandAction, and the close button stays visible.
            Show(webViewDialogType, url, webView2Settings, true, cancelCallback);
        }

        /// <summary>
        /// Looks up the title, message and OK label by key, then shows an error message dialog with
        /// this service as its listener. Pressing OK goes through MessageDialogButtonSelected,
        /// which dismisses it and runs the empty action.
        /// </summary>
        public void ShowErrorDialog(string titleKey, string messageKey, Action closingCommandAction)
        {
            var messageDialogService = new MessageDialogService();
            DisplayStringService displayStringService = new DisplayStringService();
            var title = displayStringService.GetString(titleKey);
            var message = displayStringService.GetString(messageKey);

            var okButton = new MessageDialogButton()
            {
                Title = displayStringService.GetString("APP_OK_FUNCTION"),
                PressedAction = () =>
                {
                }
            };
            System.Collections.Generic.List<MessageDialogButton> buttons = new System.Collections.Generic.List<MessageDialogButton>() { okButton };
            // The closing action runs before the message dialog is shown, not after it closes.
            if (closingCommandAction != null)
            {
                closingCommandAction();
            }
            messageDialogService.Show(this, MessageDialogType.ERROR, title, message, buttons, false);
        }

        private Window CreateWindow()
        {
            var window = new WebViewDialogView();
            try
            {
                // The owner is the active window, or else the last window with a DataContext, or
                // else MainWindow. SingleOrDefault throws when more than one window is active,
                // which leads to the catch.
                window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive)
                ?? Application.Current.Windows.OfType<Window>().LastOrDefault(w => w.DataContext != null)
                ?? Application.Current.MainWindow;

                LogOutput.LogWriteAsync(LogOutput.Event.INFO, "In CreateWindow : Owner is [" + (window?.Owner?.Name ?? "No Owner") + "]").ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                var stringBuilder = new StringBuilder();

                stringBuilder.AppendLine("Current Windows ");

                // Dumps the name, owner, active state and DataContext of every application window
                // to the log, then leaves the dialog without an owner.
                foreach (var appWindow in Application.Current.Windows)
                {
                    stringBuilder.Append("Name : [" + ((Window)appWindow).Name + "]  ");
                    stringBuilder.Append("Owner : [" + (((Window)appWindow).Owner?.Name ?? "No owner") + "]  ");
                    stringBuilder.Append($"{"IsActive"} : [{((Window)appWindow).IsActive}]  ");
                    stringBuilder.AppendLine($"{"DataContext"} : [{((Window)appWindow).DataContext}]  ");
                }

                LogOutput.LogWriteAsync(LogOutput.Event.INFO, $"In CreateWindow {stringBuilder}", 8u).ConfigureAwait(false);

                window.Owner = null;
                LogOutput.LogWriteAsync(LogOutput.Event.WARN, "Exception in CreateWindow by " + ex.Message, 8u,
                                        logArgs: LogOutput.oc(ex, Application.Current.Windows)).ConfigureAwait(false);
            }

            window.ShowInTaskbar = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            return window;
        }

        public void Dismiss()
        {
            if (window != null)
            {
                window.Close();
                window = null;
            }

            // The action is taken out and cleared before it is invoked, so it runs at most once
            // per Show even if it calls Dismiss again.
            var beforeDisposed = onBeforeWindowDisposedAction;
            onBeforeWindowDisposedAction = null;
            beforeDisposed?.Invoke();
            viewModel?.Dispose();
        }

        public void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button)
        {
            dialogService.Dismiss();
            button.PressedAction();
        }

        public async Task ClearWebViewUserDataAsync()
        {
            // Requires an earlier Show to have set viewModel. Before any Show it is null.
            await viewModel.ClearWebViewUserDataAsync();
        }
    }
}
