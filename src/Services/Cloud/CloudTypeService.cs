/*
 * Lists the cloud services a save action may target and runs a modal dialog for choosing one.
 * ShowCloudServiceSelectionDialog stores its window in a field. The dialog's view model, which
 * receives this service, calls OnCloudServiceSelected to set a true result and close the window.
 * After that, the chosen service is copied back to the caller's view model.
 */
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services.Cloud;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Elravo.UI.Wpf.Views;
using Elravo.UI.Core.ViewModels;
using FileActionSettingViewModel = Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

namespace Elravo.UI.Wpf.Services.Cloud
{
    public class CloudTypeService : ICloudTypeService
    {
        private Window _window;

        public IEnumerable<CloudServiceType> GetSupportedCloudTypes(bool isOutlookService = false)
        {
            // The default list has three entries. The Outlook variant appends Exchange email and
            // Outlook after them.
            if (!isOutlookService)
            {
                return new List<CloudServiceType>
                {
                    CloudServiceType.GoogleDrive,
                    CloudServiceType.OneDrive,
                    CloudServiceType.Evernote
                };
            }
            else
            {
                return new List<CloudServiceType>
                {
                    CloudServiceType.GoogleDrive,
                    CloudServiceType.OneDrive,
                    CloudServiceType.Evernote,
                    CloudServiceType.MicrosoftExchangeEmail,
                    CloudServiceType.Outlook
                };
            }
        }
        
        public bool ShowCloudServiceSelectionDialog(FileActionSettingViewModel.SaveCloudActionSettingViewModel org_vm)
        {
            var vm = new CloudServiceSelectionDialogViewModel(this, org_vm);
            _window = new CloudServiceSelectionDialogView
            {
                DataContext = vm,
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive)
            };
            var n_dlgResult = _window.ShowDialog();
            // ShowDialog returns a nullable bool, so closing the dialog without a result counts as
            // false.
            if (n_dlgResult == true)
            {
                org_vm.LoadCloudServiceInfos();
                org_vm.SelectedService = vm.SelectedService;
            }
            return n_dlgResult == true;
        }

        public void OnCloudServiceSelected()
        {
            // Works only after a dialog has been shown; before that, _window is null.
            _window.DialogResult = true;
            _window.Close();
        }
    }
}
