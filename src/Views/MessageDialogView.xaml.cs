using System.Linq;
using System.Windows;
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// This is MessageDialogView class.
    /// </summary>
    public partial class MessageDialogView : MetroWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageDialogView"/> class.
        /// </summary>
        public MessageDialogView()
        {
            this.InitializeComponent();
            // Trace logging is handled in MetroWindow_Loaded, so this handler only switches off
            // the content transition.
            this.Loaded += (s, e) =>
            {
                var mccs = this.Descendants().OfType<MetroContentControl>().FirstOrDefault();
                if (mccs != null)
                {
                    mccs.TransitionsEnabled = false;
                }
            };
        }
        #region イベント
        /// <summary>
        /// メインウィンドウロード時の挙動
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント</param>
        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // async void means Loaded does not wait for this log write to complete.
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.ENTERING, "TraceView", 1u, null, null, "", "", "", 0, 0);
        }

        /// <summary>
        /// ウィンドウが閉じた: ダイアログを出した側の閉じたときの処理を行う
        /// </summary>
        private void MetroWindow_Closed(object sender, System.EventArgs e)
        {
            (this.DataContext as Elravo.UI.Core.ViewModels.MessageDialogViewModel)?.ClosedCommand.Execute(null);
        }
        #endregion
    }
}
