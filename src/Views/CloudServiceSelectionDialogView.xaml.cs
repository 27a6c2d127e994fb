/*
 * Code-behind whose only logic runs once the window has loaded: it finds the first
 * MetroContentControl in the window and turns its transition off, so the dialog appears without
 * animation.
 */
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// フォルダー読み込み(一時バッファリングサーバーを使用)用クラウドサービス選択ダイアログ通常ビュー
    /// </summary>
    public partial class CloudServiceSelectionDialogView : MetroWindow
    {
        /// <summary>
        /// クラウドサービス選択用ダイアログビューコンストラクタ
        /// </summary>
        public CloudServiceSelectionDialogView()
        {
            InitializeComponent();

            // スイッチダイアログ表示アニメーションをOFF
            Loaded += delegate
            {
                // The search runs in the Loaded handler, after InitializeComponent has built the
                // window's content.
                var metroContentControl =
                    this.Descendants<MetroContentControl>().FirstOrDefault();
                // When no control is found, the window keeps its default transition.
                if (metroContentControl != null)
                {
                    // 以下イベントを登録しないとTransitionsEnabledが効かない
                    // System.ArgumentNullException:
                    // Value cannot be null.Parameter name: value
                    // 参考：https://stackoverflow.com/questions/13151880/
                    // mahapps-metro-how-do-i-disable-animation-transition-on-metrowindow
                    metroContentControl.TransitionsEnabled = false;
                }
            };
        }
    }
}
