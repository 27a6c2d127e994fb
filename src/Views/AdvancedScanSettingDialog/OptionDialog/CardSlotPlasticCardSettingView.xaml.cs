/*
 * Code-behind for a user control that builds its XAML content and sends its combo boxes'
 * PreviewKeyDown events to the shared AccessibilityHandler.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// CardSlotPlasticCardSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class CardSlotPlasticCardSettingView : UserControl
    {
        /// <summary>
        /// Introduzione di CardSlotPlasticCardSettingView.
        /// </summary>
        public CardSlotPlasticCardSettingView()
        {
            InitializeComponent();
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Sender and e are passed unchanged, so any Handled flag the helper sets still applies
            // during the preview phase.
            Helper.AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
