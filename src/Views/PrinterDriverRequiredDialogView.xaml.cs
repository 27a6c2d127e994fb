/*
 * Code-behind for a MahApps Metro dialog window. On load it turns off content transitions on its
 * first MetroContentControl and records a trace log event.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
  /// <summary>
  /// PrinterDriverRequiredDialogView.xaml の相互作用ロジック
  /// </summary>
  public partial class PrinterDriverRequiredDialogView : MetroWindow
  {
    public PrinterDriverRequiredDialogView()
    {
      InitializeComponent();

      // The handler is attached in the constructor but runs only after the visual tree is built,
      // which the descendant search needs.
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
    /// Async void handler: the window finishes loading without waiting for this write.
    /// </summary>
    private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
    {
      await LogOutput.GetInstance().WriteAsync(LogOutput.Event.TraceMethod, "TraceView", 1);
    }
  }
}
