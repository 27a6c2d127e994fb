/*
 * Exposes one Message text through a dependency property that defaults to null. Bindings and
 * styles in the control's XAML can therefore set the text and be notified when it changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// CircleIndicator.xaml の相互作用ロジック
    /// </summary>
    public partial class CircleIndicator : UserControl
    {
        /// <summary> 表示メッセージ </summary>
        public string? Message
        {
            get { return (string?)GetValue(MessageProperty); }
            // WPF bindings and styles write through SetValue directly and skip this setter, so
            // logic placed here would not always run.
            set { SetValue(MessageProperty, value); }
        }
        /// <summary> 表示メッセージ 用依存プロパティ定義</summary>
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(nameof(Message), typeof(string), typeof(CircleIndicator), new UIPropertyMetadata(null));

        /// <summary> コンストラクタ </summary>
        public CircleIndicator()
        {
            this.InitializeComponent();
        }
    }
}
