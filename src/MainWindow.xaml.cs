/*
 * Sets up the main shell window. Before the XAML loads, it builds the title from the application
 * information service. Once the window is loaded, it turns off content transitions on the first
 * MetroContentControl that Descendants returns. It also exposes the body content host, and it lets
 * the application service stop the window from closing.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MvvmCross.Wpf.Views;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf
{
    public partial class MainWindow
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainWindow()
        {
            UpdateWindowTitle();
            
            InitializeComponent();

            Loaded += (s, e) =>
                {
                    // This runs in Loaded so the visual tree exists to search. If no
                    // MetroContentControl is found, nothing changes.
                    var dialogContent = this.Descendants<MetroContentControl>().FirstOrDefault();
                    if (dialogContent != null)
                    {
                        dialogContent.TransitionsEnabled = false;
                    }
                };
        }
        public ContentControl Body => BodyContentControl;

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled whenever CanClose returns false, so the window stays open.
            e.Cancel = !ApplicationService.Instance.CanClose();
        }

        /// <summary>
        /// ウィンドウタイトルを変更します。
        /// </summary>
        private void UpdateWindowTitle()
        {
            var appInfo = new ApplicationInformationService();
            // The company and product names are joined by one space, e.g. "A" and "B" give "A B".
            Title = $"{appInfo.GetCompanyName()} {appInfo.GetProductName()}";

        }
    }
}
