/*
 * Loads the view's XAML on construction. When the view is loaded, its async void handler awaits a
 * MethodEntry trace event tagged "TraceView" with value 1.
 */
using Elravo.Common.Log;
using System.Windows;
 
namespace Elravo.UI.Wpf.Views.WorkflowHandling
{
    public partial class EditWorkflow2View
    {

        public EditWorkflow2View()
        {
            InitializeComponent();
        }

        private async void MvxWpfView_Loaded(object sender, RoutedEventArgs e)
        {
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.MethodEntry, "TraceView", 1u);
        }
    }
}
