/*
 * Code-behind for a MahApps Metro dialog window. When loaded, it stops content transitions on its
 * first MetroContentControl and records a trace log event.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views
{
  /// <summary>
  /// PushWorkflowSettingDialogView.xaml の相互作用ロジック
  /// </summary>
  public partial class PushWorkflowSettingDialogView : MetroWindow
  {
    public PushWorkflowSettingDialogView()
    {
      InitializeComponent();

      // This is attached in the constructor and runs after layout is built, so the descendant
      // search can find the content control. If there is none, nothing changes.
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
    /// Writes a TraceMethod "TraceView" event with value 1; the await does not delay loading.
    /// </summary>
    private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
    {
      await LogOutput.GetInstance().WriteAsync(LogOutput.Event.TraceMethod, "TraceView", 1);
    }
  }
}
