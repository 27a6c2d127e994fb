/*
 * Code-behind for a MahApps dialog window that switches off its content transition animation after
 * it loads.
 */
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views.Bridge
{
    /// <summary>
    /// SkipInstallationBridgeDialogViewクラス
    /// </summary>
    public partial class SkipInstallationBridgeDialogView : MetroWindow
    {
        /// <summary>
        /// SkipInstallationBridgeDialogViewクラスのコンストラクター
        /// </summary>
        public SkipInstallationBridgeDialogView()
        {
            InitializeComponent();
            
            // This is deferred to Loaded because the template's MetroContentControl is not in the
            // visual tree before then. The first one found is used, and a missing one is skipped.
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
    }
}
