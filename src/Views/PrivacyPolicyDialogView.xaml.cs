/*
 * Code-behind for a MahApps Metro dialog window. On load it disables content transitions on its
 * first MetroContentControl and writes a trace log entry.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
  /// <summary>
  /// PrivacyPolicyDialogView.xaml の相互作用ロジック
  /// </summary>
  public partial class PrivacyPolicyDialogView : MetroWindow
  {
    public PrivacyPolicyDialogView()
    {
      InitializeComponent();

      // The search happens on Loaded because descendants are not yet in the tree inside the
      // constructor; a missing control is skipped.
      Loaded += (s, e) =>
      {
        // Metroによると、親コントロールにアニメーションを使用してますので、
        // 数字を入力した後モニターが閉じたら、入力済み数字ボタンが触らない、Nullは返す状況が発生する。
        // 無効するところが必要
        // Tips [2020-12-18] Metroバグ  
        var content = this.Descendants<MetroContentControl>().FirstOrDefault();
        if (content != null)
        {
          content.TransitionsEnabled = false;
        }
      };
    }

    /// <summary>
    /// Logs a TraceMethod event with the tag "TraceView" and value 1 using the LogOutput singleton.
    /// </summary>
    private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
    {
      await LogOutput.GetInstance().WriteAsync(LogOutput.Event.TraceMethod, "TraceView", 1);
    }
  }
}
