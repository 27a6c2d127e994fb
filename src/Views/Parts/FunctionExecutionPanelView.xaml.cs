/*
 * Code-behind for a panel whose execution buttons accept clicks only once hit testing is turned
 * on, 600 ms after each one loads.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// FunctionExecutionPanelView.xaml の相互作用ロジック
    /// </summary>
    public partial class FunctionExecutionPanelView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FunctionExecutionPanelView()
        {
            InitializeComponent();
        }

        private void ExecutionButtonLoaded(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button == null)
            {
                return;
            }
            // The continuation runs on a thread-pool thread, so the change is sent through the
            // application dispatcher, because the button can be changed only on the UI thread.
            // Senders that are not Buttons are ignored.
            Task.Delay(600).ContinueWith(_ =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                        {
                            button.IsHitTestVisible = true;
                        });
                });
        }
    }
}
