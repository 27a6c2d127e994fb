/*
 * MvvmCross view for SharePoint Online save settings: it builds its XAML content, writes a start
 * log entry when it loads, and forwards combo box key presses to the shared accessibility helper.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MvvmCross.Wpf.Views;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// Interaction logic for SaveSharePointOnlineActionSettingView.xaml
    /// </summary>
    public partial class SaveSharePointOnlineActionSettingView : MvxWpfView
    {
        public SaveSharePointOnlineActionSettingView()
        {
            InitializeComponent();
        }
        internal void MvxWpfView_Loaded(object sender, RoutedEventArgs e)
        {
             // The returned task is not awaited, so the handler returns without waiting for the
             // log write.
             LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "SaveSharePointOnlineView");
        }
        internal void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This handler is internal rather than private, unlike the one in the sibling views.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
