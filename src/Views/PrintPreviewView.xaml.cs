/*
 * Code-behind for an MvvmCross WPF view that loads its XAML and writes a trace log entry when it
 * is loaded.
 */
using MvvmCross.Wpf.Views;
using Elravo.Common.Log;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
  /// <summary>
  /// PrintPreviewView.xaml の相互作用ロジック
  /// </summary>
  public partial class PrintPreviewView : MvxWpfView
  {
    public PrintPreviewView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Being async void, this handler does not hold up loading while the log write runs.
    /// </summary>
    private async void MvxWpfView_Loaded(object sender, RoutedEventArgs e)
    {
      await LogOutput.GetInstance().WriteAsync(LogOutput.Event.TraceMethod, "TraceView", 1);
    }
  }
}
