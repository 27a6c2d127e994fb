/*
 * Code-behind for a MahApps Metro window. Once loaded, it turns off content transitions and writes
 * a trace log entry. Combo box key presses go to a shared accessibility helper.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views
{
  /// <summary>
  /// PrintDetailSettingView.xaml の相互作用ロジック
  /// </summary>
  public partial class PrintDetailSettingView : MetroWindow
  {
    public PrintDetailSettingView()
    {
      InitializeComponent();

      // This runs on Loaded, after InitializeComponent, so the visual tree already exists when it
      // is searched. A window with no MetroContentControl is left unchanged.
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

    private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
    {
      await LogOutput.GetInstance().WriteAsync(LogOutput.Event.TraceMethod, "TraceView", 1);
    }

    // PrintDetailSettingView：ドラムの動作確認が表示を上下キー(矢印キー)の制御で不正
    private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // AccessibilityHandler holds all the arrow-key logic; this method only passes on the sender
      // and the event args.
      AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
    }
  }
}
