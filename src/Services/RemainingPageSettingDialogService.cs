/*
 * Shows the remaining page setting dialog modally, centred on the main window, and gives its view
 * model this service and the supplied RemainingPageURLService. Dismiss closes the window stored by
 * the last Show and ignores calls made before any Show.
 */
using System;
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
	public class RemainingPageSettingDialogService : IRemainingPageSettingDialogService
	{
		#region Action Methods

		public void Show(RemainingPageURLService remainingPageURLService)
		{
			window = CreateWindow();
			window.DataContext = new RemainingPageSettingDialogViewModel(this, remainingPageURLService);

			window.ShowDialog();
		}

		public void Dismiss()
		{
			window?.Close();
		}

		#endregion Action Methods

		#region Private Methods

		private static Window CreateWindow()
		{
			return new RemainingPageSettingDialogView
			{
				Owner = Application.Current.MainWindow,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				ShowInTaskbar = false
			};
		}
		#endregion Private Methods

		#region Private Fields

		private Window window;
		#endregion Private Fields
	}
}
