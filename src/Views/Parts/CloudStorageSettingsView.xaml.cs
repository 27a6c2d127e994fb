/*
 * Builds this control from its XAML markup and adds nothing else.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    public partial class CloudStorageSettingsView : UserControl
    {
        public CloudStorageSettingsView()
        {
            InitializeComponent();
        }
    }
}
