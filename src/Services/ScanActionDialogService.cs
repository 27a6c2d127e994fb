/*
 * Opens one modal WPF dialog for a chosen scan action, pairing each action with its own view and
 * view model. Show stores the listener and then dispatches to a per-action method. Each of those
 * methods looks up the current device's file-action setting of that type, or makes a default one,
 * and builds the view model with it and with this service. The dialog field keeps the most recent
 * window so Dismiss can close it. Failures are reported through an ErrorDialogManager that is
 * created on first use. Two static helpers write and read a protocol buffer SideMenuSetting
 * through the file service.
 */
using System.Linq;
using System.IO;
using Google.ProtocolBuffers;

using MvvmCross.Platform;

using Elravo.Common.DI;
using Elravo.Common.Descriptor.Application;
using Elravo.Libraries.Common.Email;
using Elravo.UI.Core.Services.Email;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using SideMenuSetting = Elravo.Common.Descriptor.Application.SideMenuSetting;

using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Every collaborator is resolved once, in the constructor, and then shared by all later Show
    /// calls on the same instance.
    /// </summary>
    public class ScanActionDialogService : IScanActionDialogService
    {
        /// <summary>
        /// Replaced by each Show call, so GetListener returns the listener of the most recent call
        /// even after its dialog has closed.
        /// </summary>
        private IScanActionDialogListener listener;
        /// <summary>
        /// Holds the last window that was created; the send-by-email and SharePoint Online paths
        /// set it back to null when they fail.
        /// </summary>
        private System.Windows.Window dialog;
        private ScanAction _scanAction;
        private IDataStoreService _dataStoreService;
        private IDisplayStringService _displayStringService;
        private IErrorMessageService _errorMessageService;
        /// <summary>
        /// Left null until the first error needs it, then reused for every later error.
        /// </summary>
        private ErrorDialogManager _errorDialogManager;
        private IFileService _fileService;
        private ISupportFileTypeFilterService _filterService;
        private IImageConverterService _imageConverterService;

        /// <summary>
        /// Most services come from the MvvmCross container, but the image converter is resolved
        /// through RDI instead.
        /// </summary>
        public ScanActionDialogService()
        {
            _dataStoreService = Mvx.Resolve<IDataStoreService>();
            _displayStringService = Mvx.Resolve<IDisplayStringService>();
            _errorMessageService = Mvx.Resolve<IErrorMessageService>();
            _fileService = Mvx.Resolve<IFileService>();
            _filterService = Mvx.Resolve<ISupportFileTypeFilterService>();
            _imageConverterService = RDI.Resolve<IImageConverterService>();
        }

        /// <summary>
        /// ShowDialog is modal, so this returns only after the chosen dialog closes; a ScanAction
        /// value with no case below opens nothing, yet the listener and the action are still
        /// stored.
        /// </summary>
        public void Show(IScanActionDialogListener listener, ScanAction scanAction, ScannedData scannedData)
        {
            this.listener = listener;
            _scanAction = scanAction;

            switch (_scanAction)
            {
                case ScanAction.LocalSave:
                    ShowLocalSaveDialog(scannedData);
                    break;
                case ScanAction.ScanToApp:
                    ShowScanToAppDialog(scannedData);
                    break;
                case ScanAction.AttachToEmail:
                    ShowAttachToEmailDialog(scannedData);
                    break;
                case ScanAction.SaveToCloud:
                    ShowSaveToCloudDialog(scannedData);
                    break;
                case ScanAction.SaveToShareSite:
                    ShowSaveToSharePointDialog(scannedData);
                    break;
                case ScanAction.SendToEmail:
                    ShowSendToEmailDialog(scannedData);
                    break;
                case ScanAction.SaveToFTP:
                    ShowSaveToFTPDialog(scannedData);
                    break;
                case ScanAction.SaveToSharePointOnline:
                    ShowSaveToSharePointOnlineDialog(scannedData);
                    break;
            }
        }

        public void Dismiss()
        {
            // The null-conditional call does nothing when no dialog has been created yet or after
            // a failed dialog cleared the field.
            dialog?.Close();
        }

        public IScanActionDialogListener GetListener()
        {
            return listener;
        }

        #region Dialog show
        private void ShowLocalSaveDialog(ScannedData scannedData)
        {
            // The ?. operators guard only ScanActionSetting and its list, so a device with neither
            // gets null here; if several entries share this type, FirstOrDefault takes the first.
            FileActionSetting localSaveAction = ApplicationService.Instance.DeviceManager.CurrentDevice.ScanActionSetting?.FileActionSettingsList?.FirstOrDefault(e => e.FileActionType == FileActionSetting.Types.FileActionType.LocalSave);
            // A stored setting is wrapped as it is, otherwise a default container for LocalSave is
            // made, so the view model always gets a container.
            var fileActionSettingContainer = localSaveAction != null ? new FileActionSettingContainer(localSaveAction) : FileActionSettingContainer.CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType.LocalSave);

            var viewModel = new ScanSaveDialogViewModel(this, scannedData, fileActionSettingContainer);
            // The owner is the main window; this dialog and the attach-to-email one set no
            // WindowStartupLocation, while the other actions centre on the owner.
            dialog = new Views.ScanSaveDialogView { DataContext = viewModel, Owner = System.Windows.Application.Current.MainWindow, ShowInTaskbar = false };
            dialog.ShowDialog();
        }

        private void ShowScanToAppDialog(ScannedData scannedData)
        {
            // Same lookup as local save, filtered on ScanToApp.
            FileActionSetting scanToAppAction = ApplicationService.Instance.DeviceManager.CurrentDevice.ScanActionSetting?.FileActionSettingsList?.FirstOrDefault(e => e.FileActionType == FileActionSetting.Types.FileActionType.ScanToApp);
            var fileActionSettingContainer = scanToAppAction != null ? new FileActionSettingContainer(scanToAppAction) : FileActionSettingContainer.CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType.ScanToApp);

            // The view model receives this service as well as the scanned data and the setting
            // container.
            var viewModel = new ScanToAppDialogViewModel(this, scannedData, fileActionSettingContainer);
            dialog = new Views.ScanToAppDialogView { DataContext = viewModel, Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner, ShowInTaskbar = false };
            dialog.ShowDialog();
        }

        private void ShowAttachToEmailDialog(ScannedData scannedData)
        {
            // AttachToEmail has its own setting entry, separate from the SendToEmail entry used by
            // the send-by-email dialog.
            FileActionSetting attachToEmailAction = ApplicationService.Instance.DeviceManager.CurrentDevice.ScanActionSetting?.FileActionSettingsList?.FirstOrDefault(e => e.FileActionType == FileActionSetting.Types.FileActionType.AttachToEmail);
            var fileActionSettingContainer = attachToEmailAction != null ? new FileActionSettingContainer(attachToEmailAction) : FileActionSettingContainer.CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType.AttachToEmail);

            // Attaching to e-mail uses ScanToEmailDialogViewModel, not the
            // SendByEmailDialogViewModel that sends mail.
            var viewModel = new ScanToEmailDialogViewModel(this, scannedData, fileActionSettingContainer);
            dialog = new ScanToEmailDialogView { DataContext = viewModel, Owner = System.Windows.Application.Current.MainWindow, ShowInTaskbar = false };
            dialog.ShowDialog();
        }

        private void ShowSaveToCloudDialog(ScannedData scannedData)
        {
            // Same lookup, filtered on SaveToCloud.
            FileActionSetting saveToCloudAction = ApplicationService.Instance.DeviceManager.CurrentDevice.ScanActionSetting?.FileActionSettingsList?.FirstOrDefault(e => e.FileActionType == FileActionSetting.Types.FileActionType.SaveToCloud);
            var fileActionSettingContainer = saveToCloudAction != null ? new FileActionSettingContainer(saveToCloudAction) : FileActionSettingContainer.CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType.SaveToCloud);

            var viewModel = new ScanToCloudDialogViewModel(this, scannedData, fileActionSettingContainer);
            dialog = new ScanToCloudDialogView { DataContext = viewModel, Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner, ShowInTaskbar = false };
            dialog.ShowDialog();
        }

        private void ShowSaveToSharePointDialog(ScannedData scannedData)
        {
            // The SaveToShareSite action type opens the SharePoint dialog.
            FileActionSetting saveToShareSiteAction = ApplicationService.Instance.DeviceManager.CurrentDevice.ScanActionSetting?.FileActionSettingsList?.FirstOrDefault(e => e.FileActionType == FileActionSetting.Types.FileActionType.SaveToShareSite);
            var fileActionSettingContainer = saveToShareSiteAction != null ? new FileActionSettingContainer(saveToShareSiteAction) : FileActionSettingContainer.CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType.SaveToShareSite);

            var viewModel = new ScanToSharePointDialogViewModel(this, scannedData, fileActionSettingContainer);
            dialog = new ScanToSharePointDialogView { DataContext = viewModel, Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner, ShowInTaskbar = false };
            dialog.ShowDialog();
        }

        private void ShowSendToEmailDialog(ScannedData scannedData)
        {
            // The setting lookup stays outside the try, so an exception thrown here is not caught
            // by the handler below.
            FileActionSetting scanToEmailAction = ApplicationService.Instance.DeviceManager.CurrentDevice.ScanActionSetting?.FileActionSettingsList?.FirstOrDefault(e => e.FileActionType == FileActionSetting.Types.FileActionType.SendToEmail);
            var fileActionSettingContainer = scanToEmailAction != null ? new FileActionSettingContainer(scanToEmailAction) : FileActionSettingContainer.CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType.SendToEmail);
            // Any exception while building the e-mail providers or view model, or while the dialog
            // is open, is shown through the error dialog, and the dialog field is cleared so it
            // does not refer to a window that never opened.
            try
            {
                // SMTP server information comes from ApplicationService, while the Outlook
                // information comes from EmailServerSettingService.
                var smtpEmailService = new SMTPEmailServiceProvider(ApplicationService.Instance.GetEmailServerInfo());
                var outlookEmailService = new OutlookEmailServiceProvider(EmailServerSettingService.LoadOutlookServerInfo());
                // Both providers are handed to the view model, which is constructed only after
                // both of them have been built.
                var viewModel = new SendByEmailDialogViewModel(this, scannedData, fileActionSettingContainer, outlookEmailService, smtpEmailService);

                dialog = new SendByEmailDialog() { DataContext = viewModel, Owner = System.Windows.Application.Current.MainWindow, ShowInTaskbar = false, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner };
                dialog.ShowDialog();
            }
            catch (System.Exception ex)
            {
                dialog = null;
                _errorDialogManager = _errorDialogManager ?? new ErrorDialogManager();
                // Only the exception message is shown, and null is passed as the second argument.
                _errorDialogManager.ShowError(ex.Message, null);
            }
        }

        private void ShowSaveToFTPDialog(ScannedData scannedData)
        {
            // Same lookup, filtered on SaveToFTP.
            FileActionSetting scanToFTPAction = ApplicationService.Instance.DeviceManager.CurrentDevice.ScanActionSetting?.FileActionSettingsList?.FirstOrDefault(e => e.FileActionType == FileActionSetting.Types.FileActionType.SaveToFTP);
            var fileActionSettingContainer = scanToFTPAction != null ? new FileActionSettingContainer(scanToFTPAction) : FileActionSettingContainer.CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType.SaveToFTP);

            // The FTP dialog gets no service beyond this one, the scanned data and the setting
            // container.
            var viewModel = new ScanToFTPDialogViewModel(this, scannedData, fileActionSettingContainer);
            dialog = new ScanToFTPDialogView { DataContext = viewModel, Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner, ShowInTaskbar = false };
            dialog.ShowDialog();
        }

        private void ShowSaveToSharePointOnlineDialog(ScannedData scannedData)
        {
            // As in send-by-email, this lookup sits outside the try block.
            FileActionSetting scanToSharePointOnlineAction = ApplicationService.Instance.DeviceManager.CurrentDevice.ScanActionSetting?.FileActionSettingsList?.FirstOrDefault(e => e.FileActionType == FileActionSetting.Types.FileActionType.SaveToSharePointOnline);
            var fileActionSettingContainer = scanToSharePointOnlineAction != null ? new FileActionSettingContainer(scanToSharePointOnlineAction) : FileActionSettingContainer.CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType.SaveToSharePointOnline);

            // As with send-by-email, any failure in this dialog is shown through the error dialog.
            try
            {
                // Unlike send-by-email, no e-mail providers are built here; only the view model
                // and its view are inside the try.
                var viewModel = new ScanToSharePointOnlineDialogViewModel(this, scannedData, fileActionSettingContainer);
                dialog = new ScanToSharePointOnlineDialogView { DataContext = viewModel, Owner = System.Windows.Application.Current.MainWindow, ShowInTaskbar = false, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner };
                dialog.ShowDialog();
            }
            catch (System.Exception ex)
            {
                dialog = null;
                // Shares the lazily created manager with every other error path in this class.
                _errorDialogManager = _errorDialogManager ?? new ErrorDialogManager();
                _errorDialogManager.ShowError(ex.Message, null);
            }
        }
        #endregion

        #region Error Dialog
        /// <summary>
        /// The error message service turns the FileSystemError into the content that the error
        /// dialog shows.
        /// </summary>
        private void ShowSaveFileToLocalError(FileSystemError error)
        {
            _errorDialogManager = _errorDialogManager ?? new ErrorDialogManager();
            var content = _errorMessageService.GetSaveFileToLocalErrorInfo(error);
            _errorDialogManager.ShowError(content, null);
        }

        private void ShowFailedToLaunchAppError()
        {
            _errorDialogManager = _errorDialogManager ?? new ErrorDialogManager();
            // Both strings are looked up by key from the display string service each time the
            // error is shown.
            string title = _displayStringService.GetString("SCN_LAUNCH_OTHER_APP_TITLE");
            string message = _displayStringService.GetString("SCN_LAUNCH_OTHER_APP_MESSAGE");
            // Shows the title and the message as two separate arguments, while the local-save
            // error passes them as one error information.
            _errorDialogManager.ShowError(title, message, null);
        }

        #endregion

        /// <summary>
        /// CreateOrOverwrite replaces any earlier file, so the stored bytes hold exactly one
        /// serialized setting; Flush runs before the using block disposes the stream.
        /// </summary>
        private static void SaveSideMenuSetting(string path, SideMenuSetting setting, IFileService fileService)
        {
            using (var stream = fileService.GetFileStream(path, FileOpenMode.CreateOrOverwrite))
            {
                setting.WriteTo(stream);
                stream.Flush();
            }
        }

        /// <summary>
        /// Returns null when the file does not exist; otherwise the whole file is copied into
        /// memory, merged into a fresh builder and built into a SideMenuSetting.
        /// </summary>
        private static SideMenuSetting LoadSideMenuSetting(string path, IFileService fileService)
        {
            if (fileService.FileExists(path))
            {
                // This line is reached only when the file exists, so OpenOrCreate opens the
                // existing file here.
                using (var fileStream = fileService.GetFileStream(path, FileOpenMode.OpenOrCreate))
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        fileStream.CopyTo(memoryStream);
                        var builder = SideMenuSetting.CreateBuilder();
                        builder.MergeFrom(memoryStream.ToArray());
                        return builder.Build();
                    }
                }
            }

            return null;
        }
    }
}
