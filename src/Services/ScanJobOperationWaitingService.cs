/*
 * Blocks a scan worker thread while a modal dialog runs on the WPF UI thread, then hands the
 * user's answer back. Wait and ShowError each post their dialog with Dispatcher.BeginInvoke and
 * then block on their own AutoResetEvent until the UI side signals it, so they must be called from
 * a thread other than the dispatcher thread. Wait shares the UIReturnResult field between the two
 * threads. The UI thread writes it before setting UIReturn, and the waiting thread reads it only
 * after WaitOne returns.
 */
using MvvmCross.Platform;
using System;
using System.Threading;
using Elravo.Functions.WF;
using System.Windows.Input;
using Elravo.Common.Error;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Wpf.Views.CommonMessageModalDialog;

namespace Elravo.UI.Wpf.Services
{
    internal class ScanJobOperationWaitingService : IScanJobOperationWaiting
    {
        private IDisplayStringService displayStringService = Mvx.Resolve<IDisplayStringService>();

        private ErrorDialogManager errorDialogManager = new ErrorDialogManager();

        private IErrorMessageService errorMessageService = Mvx.Resolve<IErrorMessageService>();

        /// <summary>
        /// Auto-reset, so each Set releases exactly one WaitOne and the event returns to
        /// unsignalled; each Wait call consumes the one Set that its own dialog makes.
        /// </summary>
        private readonly AutoResetEvent UIReturn = new AutoResetEvent(false);

        /// <summary>
        /// Kept separate from UIReturn so that an error dialog's signal cannot release a Wait call.
        /// </summary>
        private readonly AutoResetEvent ErrorUIReturn = new AutoResetEvent(false);

        private bool UIReturnResult;

        /// <summary>
        /// Returns true when Continue was pressed, and false for Finish or any other way the dialog
        /// closed.
        /// </summary>
        public bool Wait(int page)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var window = new CommonMessageModalDialog();
                    window.Owner = System.Windows.Application.Current.MainWindow;
                    window.Title = displayStringService.GetString("SCN_SCANNING_WINDOWTITLE");
                    window.MessageText.Text = displayStringService.GetString("SCN_2IN1_SCANNING_MESSAGE");
                    window.Button1.Content = displayStringService.GetString("CPY_CONTINUE_FUNCTION");
                    // Each button records the choice before it closes the window, so the value is
                    // in place by the time ShowDialog returns and UIReturn is set.
                    window.Button1.Command = new ContinueCommand(o =>
                    {
                        UIReturnResult = true;
                        window.Close();
                    });
                    window.Button2.Content = displayStringService.GetString("APP_FINISH_FUNCTION");
                    window.Button2.Command = new FinishCommand(o =>
                    {
                        UIReturnResult = false;
                        window.Close();
                    });
                    // ShowDialog returns when either button closes the window, or when it is
                    // closed another way. In that last case UIReturnResult stays false, as it
                    // is cleared before the dialog is shown.
                    UIReturnResult = false;
                    window.ShowDialog();
                    UIReturn.Set();
                }));

                // dialogアクションは非同期で処理されるので、同期処理させる
            }
            catch (Exception)
            {
                //なにもしない
            }

            UIReturn.WaitOne();

            return UIReturnResult;
        }

        public bool ShowError(ElravoCoreErrorCode elravoCoreErrorCode, DeviceInfoCapability deviceInfo)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The wait below ends only when the callback handed to ShowError runs and sets
                    // ErrorUIReturn.
                    errorDialogManager.ShowError(
                        errorMessageService.GetScanErrorInfo(elravoCoreErrorCode, deviceInfo),
                        delegate { ErrorUIReturn.Set(); });
                }));
            }
            catch (Exception)
            {
                //なにもしない
            }
            ErrorUIReturn.WaitOne();

            // Returns true once the callback has fired, whatever was done in the dialog.
            return true;
        }
        /// <summary>
        /// Execute passes the command itself to the action, not the parameter, and the actions here
        /// ignore their argument. CanExecute is always true and CanExecuteChanged discards every
        /// handler, so a bound button stays enabled.
        /// </summary>
        private class ContinueCommand : ICommand
        {
            private readonly Action<object> action;

            public ContinueCommand(Action<object> _action)
            {
                action = _action;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                action?.Invoke(this);
            }
        }

        /// <summary>
        /// Has the same shape as ContinueCommand; only the action handed in differs.
        /// </summary>
        private class FinishCommand : ICommand
        {
            private readonly Action<object> action;

            public FinishCommand(Action<object> _action)
            {
                action = _action;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                action?.Invoke(this);
            }
        }
    }
}
