/*
 * Code-behind for a Metro dialog that ties a WebViewDialogViewModel to window behavior. On load it
 * disables transitions and runs the view model's load command. It may also block closing and hands
 * the view model a centering callback. Each DataContext change moves the PropertyChanged
 * subscription to the new view model and resizes the button row.
 */
using MahApps.Metro.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Microsoft.Web.WebView2.Wpf;
using Elravo.Common.Log;
using Elravo.UI.Wpf.ViewModels;
using Elravo.UI.Wpf.Views.Helper;
using Elravo.UI.Wpf.Services;
using Elravo.UI.Core.Services;
using Elravo.Common.DI;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.Views
{
  /// <summary>
  /// WebViewDialogView.xaml の相互作用ロジック
  /// </summary>
  public partial class WebViewDialogView : MetroWindow
  {
    public WebViewDialogView()
    {
      InitializeComponent();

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

        // Everything below is skipped if the DataContext is not a WebViewDialogViewModel when the
        // window loads.
        if (this.DataContext is WebViewDialogViewModel viewModel)
        {
          // IrrelevantQrScan で WebViewDialogWindow を出すと動かないから、
          // ここでコマンドを実行するには条件判定がいる。
          if (viewModel.ViewLoadedCommand.CanExecute(null))
          {
            viewModel.ViewLoadedCommand.Execute(null);
          }

          // The setting is read once per Loaded event, so later changes do not affect this open
          // dialog.
          var featureCustomizeSettingService = RDI.Resolve<IFeatureCustomizeSettingService>();
          var featureCustomizeSetting = featureCustomizeSettingService.LoadSetting(Mvx.Resolve<IDataStoreService>());

          // Closing is blocked only when both conditions hold; other dialog types are not touched
          // here.
          if (!featureCustomizeSetting.CanCloseWebViewDefaultDialog && viewModel.WebViewDialogType == WebViewDialogType.Default)
          {
            DialogCloseControlManager.Instance.DisableDialogClose(this);
          }

          viewModel.AdjustWebViewToCenterCommand = () =>
          {
            // For example, an owner with Left 100 and Width 1000 and a ContentAreaWidth of 600
            // gives Left = 100 + 200 = 300. Owner must be set when the callback runs.
            this.Left = this.Owner.Left + ((this.Owner.Width - viewModel.ContentAreaWidth) / 2);
            // For example, an owner with Top 50 and Height 800 and areas of 500 + 40 + 60 = 600
            // gives Top = 50 + 100 = 150.
            this.Top = this.Owner.Top + ((this.Owner.Height - (viewModel.ContentAreaHeight + viewModel.OfferingTitleHeight + viewModel.ButtonAreaHeight)) / 2);
          };
        }
      };

      DataContextChanged += WebViewDialogView_DataContextChanged;
    }

    private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
    {
      await LogOutput.GetInstance().WriteAsync(LogOutput.Event.TraceMethod, "TraceView", 1);
    }

    private void WebViewDialogView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (e.OldValue is WebViewDialogViewModel oldViewModel)
      {
        // Detaching the old view model stops a replaced one from still resizing this window's
        // rows.
        oldViewModel.PropertyChanged -= ViewModel_PropertyChanged;
      }

      if (e.NewValue is WebViewDialogViewModel newViewModel)
      {
        newViewModel.PropertyChanged += ViewModel_PropertyChanged;
        // Applies the layout at once, because no PropertyChanged event arrives for the current
        // value.
        UpdateRowDefinitions(newViewModel);
      }
    }

    private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(WebViewDialogViewModel.ShouldShowBackButton))
      {
        UpdateRowDefinitions((WebViewDialogViewModel)sender);
      }
    }

    private void UpdateRowDefinitions(WebViewDialogViewModel viewModel)
    {
      // The web view row always takes the remaining space; only the button row switches between 32
      // device-independent units and 0, which hides it.
      if (viewModel.ShouldShowBackButton)
      {
        WebViewRow.Height = new GridLength(1, GridUnitType.Star);
        ButtonRow.Height = new GridLength(32);
      }
      else
      {
        WebViewRow.Height = new GridLength(1, GridUnitType.Star);
        ButtonRow.Height = new GridLength(0);
      }
    }
  }
}
