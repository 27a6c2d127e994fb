/*
 * When the view loads, it turns off transitions on the first MetroContentControl among its
 * descendants and then lets FileActionDialogHeightUtils size the window for the current monitor.
 * Both steps wait for Loaded, when the descendant tree and the host window exist.
 */
using Elravo.UI.Wpf.Utils;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog
{
    /// <summary>
    /// IndexDataSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class IndexDataSettingView
    {
        public IndexDataSettingView()
        {
            InitializeComponent();

            Loaded += (s, e) =>
            {
                // [GH-566]MetroContentControlのアニメーションが高負荷のため、1秒程画面描画のロックが発生してしまう。
                // MetroContentControl.TransitionsEnabled を false にすれば、表示が軽くなることなどから無効化する設定を追加
                var contentControl = DependencyObjectExtensions.Descendants<MahApps.Metro.Controls.MetroContentControl>(this)
                    .FirstOrDefault();
                // Without a MetroContentControl nothing is switched off, but the height adjustment
                // still runs.
                if (contentControl != null)
                {
                    contentControl.TransitionsEnabled = false;
                }

                //画面の高さをモニター画面サイズによって調整する
                FileActionDialogHeightUtils.SetWindowHeight(this);
            };
        }
    }
}
