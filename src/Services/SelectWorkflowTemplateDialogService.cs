/*
 * Opens a modal workflow-template selection dialog owned by and centered on the main window,
 * storing the caller's listener so the view model, which receives this service, can fetch it
 * through GetListener and close the dialog through Dismiss.
 */
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
	public class SelectWorkflowTemplateDialogService : ISelectWorkflowTemplateDialogService
	{
		private ISelectWorkflowTemplateDialogListener listener;
		private Window dialog;

		public void Show(ISelectWorkflowTemplateDialogListener listener)
		{
			this.listener = listener;

			dialog = CreateWindow();
			dialog.DataContext = new SelectWorkflowTemplateDialogViewModel(this);
			// Blocks until the dialog is closed, for example through Dismiss.
			dialog.ShowDialog();
		}

		/// <summary>
		///     windowを生成して返却。
		/// </summary>
		/// <returns></returns>
		private Window CreateWindow()
		{
			return new SelectWorkflowTemplateDialogView()
			{
				Owner = Application.Current.MainWindow,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				ShowInTaskbar = false
			};
		}


		public ISelectWorkflowTemplateDialogListener GetListener()
		{
			return listener;
		}

		public void Dismiss()
		{
			if (dialog != null)
			{
				dialog.Close();
			}
		}
	}
}
