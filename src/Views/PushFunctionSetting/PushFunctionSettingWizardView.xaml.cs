/*
 * Code-behind for the wizard window. It turns off the first MetroContentControl's transitions on
 * Loaded and asks the PushFunctionSettingWizardViewModel, through CanClose, whether a close
 * request may proceed.
 */
using System.Linq;
using System.ComponentModel;
using System.Windows;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views.Helper;
using Elravo.Common;


namespace Elravo.UI.Wpf.Views.PushFunctionSetting
{
    /// <summary>
    /// PushFunctionSettingWizardView
    /// </summary>
    public partial class PushFunctionSettingWizardView
    {
        /// <summary> コンストラクター </summary>
        public PushFunctionSettingWizardView()
        {
            this.InitializeComponent();

            this.Loaded += (s, e) =>
            {
                var firstContentControl = this.Descendants<MahApps.Metro.Controls.MetroContentControl>().FirstOrDefault();
                if (firstContentControl != null)
                {
                    firstContentControl.TransitionsEnabled = false;
                }
            };

        }

        private void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            // The cast result is used directly, so this handler relies on the DataContext being a
            // PushFunctionSettingWizardViewModel.
            var viewModel = this.DataContext as Elravo.UI.Core.ViewModels.PushFunctionSetting.PushFunctionSettingWizardViewModel;
            // CanClose returning false sets Cancel to true and keeps the wizard open.
            e.Cancel = !viewModel.CanClose();
        }
    }
}
