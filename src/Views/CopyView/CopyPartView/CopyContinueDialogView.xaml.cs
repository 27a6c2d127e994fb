/*
 * Code-behind for a MahApps dialog window that disables content transition animation once loaded
 * and writes a trace log entry from MetroWindow_Loaded.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Elravo.UI.Wpf.Views.CopyView.CopyPartView
{
    /// <summary>
    /// CopyContinueDialogViewクラス
    /// </summary>
    public partial class CopyContinueDialogView : MetroWindow, IComponentConnector
    {
        /// <summary>
        /// CopyContinueDialogViewクラスのコンストラクター
        /// </summary>
        public CopyContinueDialogView()
        {
            InitializeComponent();
            // This waits for Loaded because the MetroContentControl comes from the window template
            // and cannot be found before the visual tree is built.
            Loaded += (s, e) =>
            {
                // WindowのContentを取得
                var metroContentControl = this.Descendants<MetroContentControl>().FirstOrDefault();

                // MetroContentControlのプロパティを設定
                if (metroContentControl != null)
                {
                    metroContentControl.TransitionsEnabled = false;
                }
            };
        }

        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The awaited write finishes without holding up the UI thread.
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace);
        }
    }
}
