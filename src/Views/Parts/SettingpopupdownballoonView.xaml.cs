/*
 * Code-behind for the downward balloon variant of the setting popup, which loads its XAML and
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
	/// SettingpopupdownballoonView.xaml の相互作用ロジック
	/// </summary>
	public partial class SettingPopupDownBalloonView : UserControl
    {
        public ICommand ParameterSelectedCommand { get { return (ICommand)this.GetValue(ParameterSelectedCommandProperty); } set { SetValue(ParameterSelectedCommandProperty, value); } }
        public static readonly DependencyProperty ParameterSelectedCommandProperty = DependencyProperty.Register("ParameterSelectedCommand", typeof(ICommand), typeof(SettingPopupDownBalloonView),new UIPropertyMetadata(null) );

        public SettingPopupDownBalloonView()
        {
            this.InitializeComponent();
        }
    }
}
