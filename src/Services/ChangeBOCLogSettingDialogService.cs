/*
 * Asks the user to confirm a change to the log setting in a modal dialog. It keeps whether the yes
 * button was pressed, read from the dialog's view model once the window has closed.
 */
using MahApps.Metro.Controls;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using System.Windows;

namespace Elravo.UI.Wpf.Services
{
    public class ChangeBOCLogSettingDialogService : IChangeBOCLogSettingDialogService
    {
        private Window window;
        public bool yesButtonPressed = false;

        public void Show(string boclLogPrivacyPolicyURL, string bocLogSettingOnOffMessage, bool displayMessageAndPrivacyPolicy)
        {
            // Reset first so that, if showing the dialog throws, GetYesButtonPressed does not
            // report an earlier answer.
            yesButtonPressed = false;
            window = CreateWindow();
            window.DataContext = new ChangeBOCLogSettingDialogViewModel(this, boclLogPrivacyPolicyURL, bocLogSettingOnOffMessage, displayMessageAndPrivacyPolicy);
            window.ShowDialog();
            // Runs only after ShowDialog returns, when the view model holds the final choice.
            yesButtonPressed = ((ChangeBOCLogSettingDialogViewModel)window.DataContext).YesButtonPressed;
        }

        public void Dismiss()
        {
            window?.Close();
        }

        public bool GetYesButtonPressed()
        {
            // Reflects the most recent Show; it is false before any dialog has been answered with
            // yes.
            return yesButtonPressed;
        }

        private static Window CreateWindow()
        {
            return new ChangeBOCLogSettingDialogView
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false
            };
        }
    }
}
