/*
 * Opens modal information dialogs, choosing a view from the InformationType and making the main
 * window its owner. The view models receive this service, giving them access to Dismiss, which
 * closes the window stored in the single informationDialog field. Show must therefore run before
 * Dismiss, and each Show replaces the stored window.
 */
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    public class InformationDialogService : IInformationDialogService
    {
        /// <summary>
        /// Holds only the most recently created dialog; Dismiss closes whichever window this field
        /// points to.
        /// </summary>
        private Window informationDialog;

        public void Show(InformationType informationType)
        {
            informationDialog = CreateWindow(informationType);
            informationDialog.Owner = Application.Current.MainWindow;
            informationDialog.ShowInTaskbar = false;
            informationDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Blocks until the dialog closes.
            informationDialog.ShowDialog();
        }

        private Window CreateWindow(InformationType informationType)
        {
            switch (informationType)
            {
                case InformationType.License:
                    return CreateLicenseWindow();
                case InformationType.PrivacyPolicy:
                    return CreatePrivacyPolicyWindow();
                case InformationType.OfferingPermissionDescription:
                    return new Elravo.UI.Wpf.Views.OfferingPermissionDescriptionDialogView();
                // Any value not listed above, including enum members added later, falls back to
                // the version dialog.
                default:
                    return CreateVersionWindow();
            }
        }

        private Window CreateLicenseWindow()
        {
            var window = new LicenseDialogView();
            var licenseDirectory = GetLicenseDirectory();
            // The license view model receives this service along with the directory it reads
            // license texts from.
            window.DataContext = new LicenseInformationViewModel(this, licenseDirectory);
            return window;
        }

        private Window CreateVersionWindow()
        {
            return new VersionDialogView() { DataContext = new VersionInformationViewModel(this), };
        }
        private Window CreatePrivacyPolicyWindow()
        {
            return new PrivacyPolicyDialogView() { DataContext = new PrivacyPolicyDialogViewModel(this), };
        }

        public void Dismiss()
        {
            informationDialog.Close();
        }

        private IDirectory GetLicenseDirectory()
        {
            // License texts come from Resources\License under the application base directory; for
            // example, a base of C:\App\ gives C:\App\Resources\License.
            return new DirectoryImpl(new System.IO.DirectoryInfo(GetLicenseDirectoryPath()));
        }

        private string GetLicenseDirectoryPath()
        {
            return System.IO.Path.Combine(GetResourcesDirectoryPath(), "License");
        }

        private string GetResourcesDirectoryPath()
        {
            return System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Resources");
        }
    }
}
