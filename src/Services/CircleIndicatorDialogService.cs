/*
 * Shows a modal busy-indicator window while work runs, and keeps a shared busy count in the nested
 * Checker. RunAsync starts the work on the thread pool, then calls Show, which blocks in
 * ShowDialog until the work's end posts Dismiss to the dispatcher. Closing the window runs
 * OnWindowClosed, which clears the window and view model and calls SetIdle to balance the SetBusy
 * made when the window was created. Each public member runs its body on the dispatcher thread
 * under windowLock, and does nothing beyond logging when there is no current Application.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// ウィンドウのサービスクラス
    /// </summary>
    public class CircleIndicatorDialogService : ICircleIndicatorDialogService
    {
        /// <summary>
        /// ウィンドウの同時呼び出しを防ぐためのロックオブジェクト。
        /// </summary>
        private readonly object windowLock = new object();

        /// <summary>
        /// The static Checker instance is shared by every instance of this service, so busy counts
        /// from all of them add up.
        /// </summary>
        private Checker checker = Checker.Instance;

        /// <summary>
        /// 描画対象のウィンドウ
        /// </summary>
        private CircleIndicatorDialogView window;

        /// <summary>
        /// 描画対象のVM
        /// </summary>
        private CircleIndicatorDialogViewModel vm;

        /// <summary>
        /// The work runs on a pool thread so the dispatcher stays free for the dialog's modal loop;
        /// the method returns the work's result or rethrows its exception.
        /// </summary>
        public async Task<T> RunAsync<T>(string message, Func<Task<T>> work)
        {
            // Captured before the work starts; it is null without a running Application, and then
            // no Dismiss is posted and the caller only waits for the work.
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            var workTask = Task.Run(async () =>
            {
                try
                {
                    return await work().ConfigureAwait(false);
                }
                finally
                {
                    // Runs whether the work succeeds or throws, and BeginInvoke queues Dismiss
                    // without waiting, so a failed work still closes the dialog and the pool
                    // thread never blocks on the UI.
                    dispatcher?.BeginInvoke((Action)(() => Dismiss()));
                }
            });

            try
            {
                // Stays here while the dialog is open; if one is already open, Show only replaces
                // its message and returns at once.
                Show(message);
            }
            catch (Exception showException)
            {
                // The work is still awaited so its outcome is observed; if it also failed, both
                // exceptions are thrown together, otherwise the bare throw rethrows the Show
                // exception.
                try { await workTask.ConfigureAwait(false); }
                catch (Exception e)
                {
                    throw new AggregateException(showException, e);
                }
                throw;
            }

            // Resumes on the caller's context, so a caller on the UI thread continues there.
            return await workTask.ConfigureAwait(true);
        }

        /// <summary>
        /// Wraps the work as one returning null so the same show, wait and dismiss path is used.
        /// </summary>
        public async Task RunAsync(string message, Func<Task> work)
        {
            await RunAsync<object>(message, async () =>
            {
                await work().ConfigureAwait(false);
                return null;
            }).ConfigureAwait(true);
        }

        /// <summary>
        /// メッセージ付きでウィンドウをモーダル表示する。
        /// 既に表示中の場合はメッセージのみ更新する。
        /// </summary>
        public void Show(
            string message,
            WindowStartupLocation pStartupLocationType = WindowStartupLocation.CenterOwner,
            [CallerFilePath] string callerFilePath = "",
            [CallerMemberName] string callerMethod = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            _ = LogOutput.LogWriteAsync(
                LogOutput.Event.DebugInformation,
                $"[CircleIndicatorDialogService] Show requested by {callerMethod} at {callerFilePath} l.{callerLineNumber}. : {message} ")
                .ConfigureAwait(false);
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {
                // The lock is held across ShowDialog; calls dispatched during the modal loop run
                // on this same thread, and Monitor locks are reentrant, so Dismiss and the update
                // methods can still enter it.
                lock (this.windowLock)
                {
                    // Either flag counts as shown, so a second Show reuses the open or loading
                    // window instead of nesting one, and adds nothing to the busy count.
                    if (this.window != null && (this.window.IsLoaded || this.window.IsVisible))
                    {
                        _ = LogOutput.LogWriteAsync(
                            LogOutput.Event.DebugInformation, "[CircleIndicatorDialogService] Window already shown - update message only.")
                            .ConfigureAwait(false);
                        if (this.vm != null)
                        {
                            this.vm.Message = message;
                        }

                        return; // 既に表示中なら更新だけ
                    }

                    _ = LogOutput.LogWriteAsync(
                        LogOutput.Event.DebugInformation, "[CircleIndicatorDialogService] Creating and showing window.")
                        .ConfigureAwait(false);
                    // Balanced by the SetIdle in OnWindowClosed, which runs when the window closes
                    // or when ShowDialog throws.
                    this.checker.SetBusy();
                    this.window = new CircleIndicatorDialogView();
                    this.vm = new CircleIndicatorDialogViewModel(message);
                    this.window.DataContext = this.vm;
                    this.window.Owner = System.Windows.Application.Current.Windows
                        .OfType<Window>()
                        .SingleOrDefault(w => w.IsActive);
                    this.window.ShowInTaskbar = false;
                    this.window.WindowStartupLocation = pStartupLocationType;
                    // Subscribed before ShowDialog so closing from any source, including the user,
                    // clears the fields and releases the busy count.
                    this.window.Closed += this.OnWindowClosed;
                    try
                    {
                        this.window.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        _ = LogOutput.LogWriteAsync(
                            LogOutput.Event.DebugInformation, $"[CircleIndicatorDialogService] ShowDialog exception: {ex}")
                            .ConfigureAwait(false);
                        // Runs the close handling directly so the busy count taken above is
                        // released and the fields are cleared before the exception reaches the
                        // caller.
                        this.OnWindowClosed(this.window, EventArgs.Empty);
                        throw;
                    }
                }
            });
        }

        /// <summary>
        /// メッセージのみ更新する。
        /// </summary>
        public void UpdateMessage(
            string message,
            [CallerFilePath] string callerFilePath = "",
            [CallerMemberName] string callerMethod = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            _ = LogOutput.LogWriteAsync(
                LogOutput.Event.DebugInformation,
                $"[CircleIndicatorDialogService] UpdateMessage is called by {callerMethod} at {callerFilePath} l.{callerLineNumber}: {message}")
                .ConfigureAwait(false);
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {
                lock (this.windowLock)
                {
                    // With no open dialog the message is dropped; no window is shown.
                    if (this.vm != null)
                    {
                        this.vm.Message = message;
                    }
                }
            });
        }

        /// <summary>
        /// 完了状態を設定。
        /// </summary>
        public void SetIsCompleted(
            bool isCompleted,
            [CallerFilePath] string callerFilePath = "",
            [CallerMemberName] string callerMethod = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            _ = LogOutput.LogWriteAsync(
                LogOutput.Event.DebugInformation,
                $"[CircleIndicatorDialogService] SetIsCompleted is called by {callerMethod} at {callerFilePath} l.{callerLineNumber} : {isCompleted}")
                .ConfigureAwait(false);
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {
                lock (this.windowLock)
                {
                    // The flag lives on the view model, so it is lost when the window closes and a
                    // later Show starts with a new view model.
                    if (this.vm != null)
                    {
                        this.vm.IsCompleted = isCompleted;
                    }
                }
            });
        }

        /// <summary>
        /// ウィンドウを閉じる
        /// </summary>
        public void Dismiss(
            [CallerFilePath] string callerFilePath = "",
            [CallerMemberName] string callerMethod = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            _ = LogOutput.LogWriteAsync(
                LogOutput.Event.DebugInformation,
                $"[CircleIndicatorDialogService] Dismiss requested by {callerMethod} at {callerFilePath} l.{callerLineNumber}.")
                .ConfigureAwait(false);
            System.Windows.Application.Current?.Dispatcher.Invoke(
                () =>
                {
                    lock (this.windowLock)
                    {
                        if (this.window != null)
                        {
                            _ = LogOutput.LogWriteAsync(
                                LogOutput.Event.DebugInformation, "[CircleIndicatorDialogService] Closing window.")
                                .ConfigureAwait(false);
                            // Close raises Closed, which runs OnWindowClosed; with no window,
                            // repeated Dismiss calls only log.
                            this.window.Close();
                        }
                    }
                });
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            _ = LogOutput.LogWriteAsync(
                LogOutput.Event.DebugInformation, "[CircleIndicatorDialogService] OnWindowClosed invoked.")
                .ConfigureAwait(false);
            lock (this.windowLock)
            {
                if (this.window != null)
                {
                    this.window.Closed -= this.OnWindowClosed;
                    this.window = null;
                }

                // Cleared even when window is already null, so later UpdateMessage and
                // SetIsCompleted calls are ignored.
                this.vm = null;
            }

            // Called outside windowLock, so BusyReleased callbacks run without that lock held.
            this.checker.SetIdle();
            _ = LogOutput.LogWriteAsync(
                LogOutput.Event.DebugInformation, "[CircleIndicatorDialogService] Busy released.")
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Counts busy periods: SetBusy increments, SetIdle decrements, and BusyReleased fires when
        /// the count returns to zero.
        /// </summary>
        public class Checker
        {
            private static Checker instance;
            private static readonly object instanceLock = new object();
            private readonly object busyLock = new object();
            private int isBusyCount = 0;
            private Checker()
            {
            }

            /// <summary>
            /// インスタンス(PCセッションで1つのみ)
            /// </summary>
            public static Checker Instance
            {
                // The outer test skips the lock once the instance exists; the inner one stops two
                // threads that both saw null from creating two instances.
                get
                {
                    if (instance == null)
                    {
                        lock (instanceLock)
                        {
                            if (instance == null)
                            {
                                instance = new Checker();
                            }
                        }
                    }

                    return instance;
                }
            }

            public void SetBusy()
            {
                lock (this.busyLock)
                {
                    this.isBusyCount++;
                    _ = LogOutput.LogWriteAsync(
                        LogOutput.Event.DebugInformation,
                        $"[CircleIndicatorDialogService.Checker] SetBusy -> count={this.isBusyCount}")
                        .ConfigureAwait(false);
                }
            }

            public void SetIdle()
            {
                lock (this.busyLock)
                {
                    // The count never goes below zero; an extra SetIdle while idle does nothing
                    // and raises no event.
                    if (this.isBusyCount > 0)
                    {
                        this.isBusyCount--;
                        _ = LogOutput.LogWriteAsync(
                            LogOutput.Event.DebugInformation,
                            $"[CircleIndicatorDialogService.Checker] SetIdle -> count={this.isBusyCount}")
                            .ConfigureAwait(false);
                        // Example: after two SetBusy calls the count is 2; the first SetIdle
                        // leaves 1 with no event, the second reaches 0 and raises BusyReleased
                        // inside busyLock.
                        if (this.isBusyCount == 0)
                        {
                            this.BusyReleased?.Invoke();
                        }
                    }
                }
            }

            /// <summary>
            /// Busy が解除されたときに呼ぶコールバックを
            /// 一度だけ差し込む。Busyでなければ false を返す。
            /// </summary>
            public bool AddBusyReleasedOnceIfBusy(Action action)
            {
                lock (this.busyLock)
                {
                    // False tells the caller no release will come, so it must act itself.
                    if (this.isBusyCount <= 0)
                    {
                        return false; // すでにIdle
                    }
                }

                Action handler = null;
                // The handler removes itself after running the action, so the action runs on the
                // next release only; it is declared first so the lambda can refer to itself.
                handler = () =>
                {
                    action();
                    this.BusyReleased -= handler;
                };
                this.BusyReleased += handler;
                return true; // Busy終了時に呼ばれる
            }

            private event Action BusyReleased;
        }
    }
}
