/*
 * Code-behind for the copy execution panel. Its only logic re-enables mouse hit testing on a
 * button a short time after that button loads.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Elravo.UI.Wpf.Views.CopyView.CopyPartView
{
    /// <summary>
    /// CopyFunctionExecutionPanelViewクラス
    /// </summary>
    public partial class CopyFunctionExecutionPanelView : UserControl, IComponentConnector
    {
        /// <summary>
        /// CopyFunctionExecutionPanelViewクラスのコンストラクター
        /// </summary>
        public CopyFunctionExecutionPanelView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 実行ボタン有効回制御
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutionButtonLoaded(object sender, RoutedEventArgs e)
        {
            // The handler does nothing when it is attached to anything other than a Button.
            var button = sender as Button;
            if (button == null)
            {
                return;
            }

            // The continuation runs on a thread-pool thread, so the property change is sent to the
            // UI dispatcher. The button becomes hit-testable 600 ms after Loaded.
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
