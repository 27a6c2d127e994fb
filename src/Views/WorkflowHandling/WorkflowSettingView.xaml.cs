/*
 * Window code-behind without logic; its content and bindings come from the XAML loaded by
 * InitializeComponent.
 */
using MahApps.Metro.Controls;

namespace Elravo.UI.Wpf.Views.WorkflowHandling
{
    /// <summary>
    /// ワークフロー設定のダイアログ (WorkflowSettingDialogService が開く)
    /// </summary>
    public partial class WorkflowSettingView : MetroWindow
    {
        public WorkflowSettingView()
        {
            InitializeComponent();
        }
    }
}
