/*
 * Shows a modal dialog asking whether the user agrees to receive offerings, and saves the answer
 * only if it differs from the stored setting. The answer goes to the offering capability with an
 * operation tag: Initial, Eula or Offeringlist. A registry marker separates the first answer from
 * the EULA view from later ones.
 */
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using Microsoft.Win32;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.Services
{
    public class OfferingPrepareDialogService :
        IOfferingPrepareDialogService
    {
        protected ILocalizeService localizeService = Mvx.Resolve<ILocalizeService>();

        public void ShowDialog(bool isEulaView)
        {
            var view = new OfferingPrepareDialogView();
            // The view model calls this with the user's choice while the dialog is open. Closing
            // the view at the end lets ShowDialog return.
            var vm = new OfferingPrepareDialogViewModel((isAgreeReceiveOfferings) =>
            {
                var settingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
                // If the answer matches the saved setting, nothing is saved and the dialog just
                // closes.
                if (settingService.AppSetting.NotificationSetting.IsAgreeReceiveOfferings != isAgreeReceiveOfferings)
                {
                    // From the EULA view with no marker this gives Initial and writes the marker,
                    // and later calls give Eula. The registry is only read when isEulaView is
                    // true.
                    var operation = isEulaView ?
                        (InitialSettingRegistry() ?
                            OfferingLogInformation.Initial : OfferingLogInformation.Eula) : OfferingLogInformation.Offeringlist;
                    Mvx.Resolve<IOfferingCapability>().SetOfferingNotificationSetting(
                        settingService, isAgreeReceiveOfferings, isEulaView, operation, false);
                }
                view.Close();
            });

            view.DataContext = vm;
            view.ShowDialog();
        }

        private const string REG_KEY_SETTINGS = @"SOFTWARE\Brother\Browny03\Brother\Settings";
        private const string REG_KEY_INITIAL  = "OfferingPrepareInitial";

        /// <summary>
        /// Returns true once, then false after the marker value exists.
        /// </summary>
        bool InitialSettingRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY_SETTINGS))
            {
                if (key != null && key.GetValue(REG_KEY_INITIAL) != null)
                {
                    key.Close();
                    return false;
                }
            }

            // CreateSubKey opens or creates the key. Only the value's presence is checked later,
            // not the 1.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY_SETTINGS))
            {
                key?.SetValue(REG_KEY_INITIAL, 1);
                key?.Close();
            }
            return true;

        }
    }
}
