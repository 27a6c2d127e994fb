/*
 * Code-behind for the upward balloon variant of the setting popup, which loads its XAML and
 * exposes a bindable ParameterSelectedCommand dependency property, null until set. The value is
 * only stored here; nothing in this class reads or executes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views.Parts
{
	/// <summary>
	/// SettingpopupupballoonView.xaml の相互作用ロジック
	/// </summary>
	public partial class SettingPopupUpBalloonView : System.Windows.Controls.UserControl
    {
        public ICommand ParameterSelectedCommand { get { return (ICommand)this.GetValue(ParameterSelectedCommandProperty); } set { SetValue(ParameterSelectedCommandProperty, value); } }
        public static readonly DependencyProperty ParameterSelectedCommandProperty = DependencyProperty.Register("ParameterSelectedCommand", typeof(ICommand), typeof(SettingPopupUpBalloonView),new UIPropertyMetadata(null) );

        public SettingPopupUpBalloonView()
        {
            this.InitializeComponent();
        }
    }
}
