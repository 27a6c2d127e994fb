/*
 * Code-behind for the combo-box part of the setting popup: it loads its XAML and exposes a
 * ParameterSelectedCommand dependency property, null by default, that markup can bind and pass
 * down. The class itself never runs the command and holds no other state or logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Elravo.UI.Wpf.Views.Helper;
using Elravo.UI.Wpf.Views.Parts;

namespace Elravo.UI.Wpf.Views.Parts
{
	/// <summary>
	/// SettingpopupcomboboxpartsView.xaml の相互作用ロジック
	/// </summary>
	public partial class SettingPopupComboBoxPartsView : System.Windows.Controls.UserControl
    {
        public ICommand ParameterSelectedCommand { get { return (ICommand)this.GetValue(ParameterSelectedCommandProperty); } set { SetValue(ParameterSelectedCommandProperty, value); } }
        public static readonly DependencyProperty ParameterSelectedCommandProperty = DependencyProperty.Register("ParameterSelectedCommand", typeof(ICommand), typeof(SettingPopupComboBoxPartsView),new UIPropertyMetadata(null) );
        
        public SettingPopupComboBoxPartsView()
        {
            this.InitializeComponent();
        }
    }
}
