/*
 * Gives a Button a UI Automation name built from the cloud service entry bound to it. The name
 * combines the service, then the account or a not-registered notice, then the sign-in or sign-out
 * action, so assistive tools announce all three.
 */
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views
{
    public class CustomButton : Button
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new CustomButtonAutomationPeer(this);
        }
    }
    public class CustomButtonAutomationPeer : FrameworkElementAutomationPeer
    {
        public CustomButtonAutomationPeer(FrameworkElement owner) : base(owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Button;
        }

        protected override string GetNameCore()
        {
            // The owner must be a Button whose DataContext is a CloudServiceDisplayObject;
            // otherwise the cast or the later member reads throw.
            Button button = (Button)this.Owner;
            CloudServiceDisplayObject display = button.DataContext as CloudServiceDisplayObject;
            IDisplayStringService displayStringService = MvvmCross.Platform.Mvx.Resolve<IDisplayStringService>();

            // For example, with ServiceName "Drive" and logged in as "user1", the name is "Drive -
            // user1 - " followed by the APP_SIGN_OUT string. When logged out, the
            // APP_ACCOUNTISNOT_REGISTERED and APP_SIGN_IN strings take those places.
            return $"{display.ServiceName} - {(display.IsLoggedIn ? display.AccountName : displayStringService.GetString("APP_ACCOUNTISNOT_REGISTERED"))} - {(display.IsLoggedIn ? displayStringService.GetString("APP_SIGN_OUT") : displayStringService.GetString("APP_SIGN_IN"))}";

        }
    }
}
