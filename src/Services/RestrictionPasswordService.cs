/*
 * Runs the administrator dialogs that set, change, confirm and delete the restriction password,
 * which is stored encrypted in the application settings. Each public method builds a view and view
 * model, shows the view modally, and on a true dialog result writes the new state to settings.
 * View models end a dialog through Dismiss, which sets the result on the window held in _window.
 * The registered password is decrypted again from settings whenever a view model needs it.
 */
using System.Linq;
using System.Windows;
using MvvmCross.Platform;
using Elravo.Common.DI;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels.RestrictionPassword;
using Elravo.UI.Wpf.Views.RestrictionPassword;
using Elravo.Libraries.Common.Util;

namespace Elravo.UI.Wpf.Services
{
    internal class RestrictionPasswordService : IRestrictionPasswordService
    {
        private readonly IMainThreadService _mainThreadService = Mvx.Resolve<IMainThreadService>();
        private readonly IEncryptionService _encryptionService = RDI.Resolve<IEncryptionService>();

        private Window _window;
        private ApplicationSettingService settingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());

        /// <summary>
        /// Decrypted on every read, using whichever settingService instance is current at the time.
        /// </summary>
        private string _registeredPassword =>
            _encryptionService.Decrypt(settingService.AppSetting.AdministratorSetting.EncryptedPassword);

        public bool Set()
        {
            @SetViewModel vM = new @SetViewModel(this);

            return Set(vM, new @SetView());
        }

        public bool Change()
        {
            // ChangeViewModel is passed where a SetViewModel is expected, so Change saves its
            // NewPassword through the same path as Set.
            return Set(new @ChangeViewModel(this, _registeredPassword), new @ChangeView());
        }

        private bool Set(@SetViewModel vm, Window window)
        {
            _window = window;
            _window.DataContext = vm;
            _window.Owner = Application.Current.MainWindow;
            if (_window.ShowDialog().GetValueOrDefault())
            {
                // A new settings service is created before writing. The password is saved through
                // that instance, and later reads of _registeredPassword use it as well.
                settingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
                settingService.AppSetting.AdministratorSetting.EncryptedPassword = _encryptionService.Encrypt(vm.NewPassword);
                settingService.Save();
                return true;
            }

            return false;
        }

        public bool Confirm()
        {
            ConfirmViewModel vm = new ConfirmViewModel(this, _registeredPassword);
            _window = new @ConfirmView
            {
                // The owner is chosen as the active window, else the last window that has a data
                // context, else the main window.
                DataContext = vm,
                Owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ??
                        Application.Current.Windows.OfType<Window>().LastOrDefault(w => w.DataContext != null) ??
                        Application.Current.MainWindow
            };
            return _window.ShowDialog().GetValueOrDefault();
        }

        public bool Delete()
        {
            DeleteViewModel vm = new DeleteViewModel(this, _registeredPassword);
            _window = new @DeleteView
            {
                DataContext = vm,
                Owner = Application.Current.MainWindow
            };
            if (_window.ShowDialog().GetValueOrDefault())
            {
                // Delete uses the current settingService without recreating it. Clearing the
                // password also lifts both modify restrictions.
                var administratorSetting = settingService.AppSetting.AdministratorSetting;
                administratorSetting.EncryptedPassword = null;
                administratorSetting.IsRestrictWorkflowModify = false;
                administratorSetting.IsRestrictMailSendSettingsModify = false;
                settingService.Save();
                return true;
            }

            return false;
        }

        public void Dismiss(bool? dialogResult)
        {
            // On a window shown with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return this value. The Close call that follows is sent through the
            // main-thread service.
            _window.DialogResult = dialogResult;
            _mainThreadService.InvokeOnMainThreadSynchronously(() => { _window?.Close(); });
        }
    }
}
