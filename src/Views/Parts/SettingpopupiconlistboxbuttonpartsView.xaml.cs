/*
 * Code-behind for the icon list box button part of the setting popup: it loads its XAML and
 * registers a ParameterSelectedCommand dependency property, defaulting to null, for bindings to
 * carry a command into the part; this class never executes it itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views.Parts
{
	/// <summary>
	/// SettingpopupiconlistboxbuttonpartsView.xaml の相互作用ロジック
	/// </summary>
	public partial class SettingPopupIconListBoxButtonPartsView : System.Windows.Controls.UserControl
    {
        public ICommand ParameterSelectedCommand { get { return (ICommand)this.GetValue(ParameterSelectedCommandProperty); } set { SetValue(ParameterSelectedCommandProperty, value); } }
        public static readonly DependencyProperty ParameterSelectedCommandProperty = DependencyProperty.Register("ParameterSelectedCommand", typeof(ICommand), typeof(SettingPopupIconListBoxButtonPartsView), new UIPropertyMetadata(null));

		public SettingPopupIconListBoxButtonPartsView()
        {
            this.InitializeComponent();
        }
    }
}
