/*
 * Shows the modal dialog that edits the settings of one workflow file action. Show stores the
 * listener, builds a file-type-filtered settings view model for the action type, and wraps it in
 * the dialog view model. It then blocks in ShowDialog. While the dialog is open, the view model
 * can call back through GetListener and Dismiss, which use the stored listener and window.
 */
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
using Elravo.UI.Wpf.Views;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Services
{
    public class WorkflowFileActionSettingDialogService : IWorkflowFileActionSettingDialogService
    {
        private WorkflowFileActionSettingDialogView window;
        private IWorkflowFileActionSettingDialogListener listener;

        public void Dismiss()
        {
            window?.Close();
        }

        public void Show(IWorkflowFileActionSettingDialogListener listener, FileActionSettingContainer settingContainer,
            ScanCapability capability, Core.DisplayObjects.WorkflowMode mode, ScanMode scanMode = ScanMode.SCAN_TYPE_SCAN)
        {
            this.listener = listener;
            // Metadata is passed as null here, so every action view model built from this dialog
            // starts without a metadata setting.
            var fisViewModel = new WorkflowFileActionSettingDialogViewModel(this, this.CreateFileActionSettingViewModel(settingContainer, capability, null, scanMode), mode);

            window = new WorkflowFileActionSettingDialogView
            {
                DataContext = fisViewModel,
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false
            };

            window.ShowDialog();
        }

        public IWorkflowFileActionSettingDialogListener GetListener()
        {
            return listener;
        }

        /// <summary>
        /// Chooses the settings view model by FileActionType, after narrowing the scan file types
        /// to those this setting can output. An action type without a case returns null, and that
        /// null reaches the dialog view model.
        /// </summary>
        private FileActionSettingViewModelBase CreateFileActionSettingViewModel(
            FileActionSettingContainer settingContainer, ScanCapability capability,
            MetadataSetting metaDataSetting = null, ScanMode mode = ScanMode.SCAN_TYPE_SCAN)
        {
            var scanFileType = MvvmCross.Platform.Mvx.Resolve<IScanFileTypeService>().GetScanFileTypeList();
            // DOCX is offered only when the scanner capability includes WATERMARK_EMBED. Remove
            // changes the list returned by the service.
            if(scanFileType.Contains(Core.ValueObjects.FileType.DOCX ) && !capability.AdvancedFunctionsList.Contains(ScanAdvancedFunction.WATERMARK_EMBED))
            {
                scanFileType.Remove(Core.ValueObjects.FileType.DOCX);
            }
            // Keeps a type only if its converted form appears in the image converter's supported
            // outputs. For example, [PDF, DOCX, JPEG] without the watermark capability, with
            // outputs of PDF only, gives [PDF]. The query is deferred and is re-evaluated each
            // time it is enumerated.
            var supportedFileTypes = scanFileType
                        .Where(e => settingContainer.ImageConverterCapability.supportedFileTypes.Output.Contains(FileTypeManager.ConvertFileType(e)));

            switch (settingContainer.FileActionSetting.FileActionType)
            {
                case FileActionSetting.Types.FileActionType.SAVE:
                    return new SaveActionSettingViewModel(settingContainer, supportedFileTypes, metaDataSetting, mode);

                case FileActionSetting.Types.FileActionType.REVIEW_IMAGE:
                    // The review-image model receives no metadata setting.
                    return new OpenByAppActionSettingViewModel(settingContainer, supportedFileTypes, mode);

                case FileActionSetting.Types.FileActionType.SEND:
                    return new EmailActionSettingViewModel(settingContainer, supportedFileTypes, metaDataSetting, mode);

                case FileActionSetting.Types.FileActionType.SAVE_CLOUD:
                    // The cloud, SharePoint, email-send, FTP and SharePoint Online models receive
                    // no scan mode.
                    return new SaveCloudActionSettingViewModel(settingContainer, supportedFileTypes, metaDataSetting);

                case FileActionSetting.Types.FileActionType.SAVE_SHAREPOINT:
                    return new SaveSharePointActionSettingViewModel(settingContainer,
                                supportedFileTypes, metaDataSetting);

                case FileActionSetting.Types.FileActionType.SEND_BY_EMAIL:
                    return new SendByEmailActionSettingViewModel(settingContainer,
                                supportedFileTypes, metaDataSetting);

                case FileActionSetting.Types.FileActionType.SAVE_FTP:
                    return new SaveFTPActionSettingViewModel(settingContainer, supportedFileTypes, metaDataSetting);

                case FileActionSetting.Types.FileActionType.SAVE_SHAREPOINT_ONLINE:
                    return new SaveSharePointOnlineActionViewModel(settingContainer, supportedFileTypes, metaDataSetting);

                default:
                    return null;
            }
        }
    }
}
