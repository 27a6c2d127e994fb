/*
 * Keeps the user's application authentication record as a serialized ApplicationAuthenticationInfo
 * in a file under the user application data directory, and shows the EULA dialog to collect the
 * user's agreement. ShowAuthenticationUI blocks on a modal window, then raises
 * ApplicationAuthenticated with the agreement flags read from its view model. DismissUI closes
 * whichever window ShowAuthenticationUI last stored in _window, so the two methods share that
 * field. GetAuthenticationInfo and SetAuthenticationInfo both do their file I/O on the thread
 * pool. MarkAsAuthenticated only forwards to SetAuthenticationInfo.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// アプリケーション認証サービス
    /// </summary>
    public class ApplicationAuthenticationService : IApplicationAuthenticationService
    {
        /// <summary>
        /// Bare file name with no extension; GetApplicationAuthenticationFile joins it to the user
        /// data directory, so reads and writes use the same path.
        /// </summary>
        private static readonly string ApplicationAuthenticationFile = "AppAuthenticated";
        // フィールド
        private EULADialogView _window;
        /// <inheritdoc />
        public event EventHandler<ApplicationAuthenticatedEventArgs> ApplicationAuthenticated;

        /// <inheritdoc />
        public async Task MarkAsAuthenticated(ApplicationAuthenticationInfo authInfo)
        {
            await SetAuthenticationInfo(authInfo).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public void ShowAuthenticationUI()
        {
            // The view model receives this service, so the dialog can call back into it while it
            // is open.
            var viewModel = new EULADialogViewModel(this);

            // ウインドウを作成する
            _window = new EULADialogView
            {
                DataContext = viewModel,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            // 開く
            _window.ShowDialog();

            // Closing the dialog in any way other than OK forces agreement to false, so a ticked
            // EULA box followed by cancel never counts as agreement.
            if (!viewModel.IsOkSelected)
            {
                // Only the EULA flag is reset; the improvement-program flag is passed to the event
                // as the user left it.
                viewModel.IsEULAAgreed = false;
            }

            // Raised only after ShowDialog has returned; handlers run synchronously on this
            // thread, and nothing is raised when there are no subscribers.
            ApplicationAuthenticated?.Invoke(this, new ApplicationAuthenticatedEventArgs
            {
                Authenticated = viewModel.IsEULAAgreed,
                ImprovementProgramAgreed = viewModel.IsApplicationImprovementProgramAgreed
            });
        }

        /// <inheritdoc />
        public void DismissUI()
        {
            // Does nothing if no dialog has been shown yet; closing the window lets ShowDialog in
            // ShowAuthenticationUI return, which then raises the event.
            _window?.Close();
        }

        /// <inheritdoc />
        public async Task<ApplicationAuthenticationInfo> GetAuthenticationInfo()
        {
            // Returns null in two cases, when the file does not exist and when any exception
            // occurs, so callers cannot tell those two cases apart.
            return await Task.Run(() =>
            {
                try
                {
                    // アクセスしやすいように、ユーザーディレクトリに置いておく
                    var info = GetApplicationAuthenticationFile();
                    if (!File.Exists(info.FullName))
                    {
                        return null;
                    }
                    // FileMode.Open reads the existing file, which the File.Exists check above has
                    // just confirmed.
                    using (var stream = info.Open(FileMode.Open))
                    {
                        var builder = ApplicationAuthenticationInfo.CreateBuilder();
                        builder.MergeFrom(stream);
                        return builder.Build();
                    }
                }
                catch (Exception ex)
                {
                    // Blocks this pool thread until the log write finishes, then falls through to
                    // return null.
                    LogOutput.LogWriteAsync(LogOutput.Event.Error, $"{ex}", 8, null, LogOutput.oc(ex)).Wait();
                    return null;
                }
            }).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task SetAuthenticationInfo(ApplicationAuthenticationInfo authInfo)
        {
            await Task.Run(() =>
            {
                // FileMode.Create truncates or creates the file, so each call fully replaces the
                // previous record; exceptions here are not caught and reach the awaiting caller.
                using (var stream = GetApplicationAuthenticationFile().Open(FileMode.Create))
                {
                    authInfo.WriteTo(stream);
                    stream.Flush();
                }
            }).ConfigureAwait(false);
        }

        private FileInfo GetApplicationAuthenticationFile()
        {
            // Creates the directory when it is missing, even on the read path when no file exists
            // yet.
            var dir = new DirectoryInfo(DataStoreService.UserApplicationDataPath);
            if (!dir.Exists)
            {
                dir.Create();
            }
            return new FileInfo(Path.Combine(dir.FullName, ApplicationAuthenticationFile));
        }
    }
}
