/*
 * Shows a modal message dialog and sets its type, title, text, buttons, support-site link and
 * close behaviour on its view model. It keeps the caller's listener so that code holding this
 * service can fetch it through GetListener. Show and Dismiss share the window field, and Show
 * blocks until the window closes.
 */
using System.Windows;
using Elravo.UI.Core.Services;
using System.Collections.Generic;
using Elravo.UI.Wpf.Views;
using System.Linq;
using Elravo.UI.Core.ViewModels;
using System;

namespace Elravo.UI.Wpf.Services
{
    public class CanContinueMessageDialogViewService : ICanContinueMessageDialogViewService
    {
        private ICanContinueMessageDialogListener listener = null;
        private Window messageBox = null;
        public void Show(ICanContinueMessageDialogListener listener, MessageDialogType type, string title, string message, List<MessageDialogButton> buttons, bool shouldShowSupportSiteButton = false, string url = "", bool canClose = false, Action formCloseAction = null)
        {
            // Each Show replaces the listener, and Dismiss leaves it in place, so GetListener
            // returns the last one given.
            this.listener = listener;

            messageBox = CreateWindow();
            messageBox.DataContext = new CanContinueMessageDialogViewModel(this) {
                MessageType = type,
                Title = title,
                Message = message,
                Buttons = buttons,
                ShouldShowSupportSiteButton = shouldShowSupportSiteButton,
                Url = url,
                CanClose = canClose,
                formCloseAction = formCloseAction
            };

            messageBox.ShowDialog();
        }

        private Window CreateWindow()
        {
            // Owned by the single active window: the owner is null if none is active, and an
            // exception is thrown if several are.
            return new CanContiueMessageDialogView {
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }

        public ICanContinueMessageDialogListener GetListener()
        {
            return this.listener;
        }

        public void Dismiss()
        {
            if (messageBox != null)
            {
                messageBox.Close();
                // Clearing the field makes later Dismiss calls do nothing.
                messageBox = null;
            }
        }
    }
}
