using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// FirmwareUpdateSetupDialogView
    /// </summary>
    public partial class FirmwareUpdateSetupDialogView : MetroWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FirmwareUpdateSetupDialogView()
        {
            this.InitializeComponent();
            // The handler runs on every Loaded event, so the transition switch and the trace entry
            // repeat if the window is loaded again.
            this.Loaded += async (s, e) =>
            {
                // Only the first MetroContentControl found in the visual tree is changed; any
                // others keep their transitions.
                var mccs = this.Descendants().OfType<MetroContentControl>().FirstOrDefault();
                if (mccs != null)
                {
                    mccs.TransitionsEnabled = false;
                }

                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.ENTERING, "TraceView", 1u, null, null, "", "", "", 0, 0);
            };
        }

        private void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            // The view model decides whether closing goes ahead: returning true cancels the close.
            // DataContext must be a FirmwareUpdateSetupDialogViewModel, or this line throws.
            e.Cancel = (this.DataContext as FirmwareUpdateSetupDialogViewModel).onClosing();
        }

        #region イベントハンドラ

        /// <summary>
        /// EnterキーのイベントをComboBoxに通知させるためのプレビュー・キーダウン・ハンドラ
        /// </summary>
        /// <parameter name="sender">Sender = object sender</parameter>
        /// <parameter name="e">e = Keydown event</parameter>
        /// <description>Gets the operation when you press the Enter key on the combo box itself or on an item in the combo box.</description>
        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only attach this handler to ComboBox controls; any other sender leaves comboBox null
            // and the next line throws.
            ComboBox comboBox = sender as ComboBox;

            // If drop down is open 
            if (comboBox.IsDropDownOpen == true)
            {
                // Enter is not marked handled, so the ComboBox still receives it after the
                // selection is set here.
                if (e.Key == Key.Return)
                {
                    //If enter key has pressed set item's data context to combobox
                    var item = Keyboard.FocusedElement as ListBoxItem;
                    if (item != null)
                    {
                        // The item's DataContext is the bound data object, so the selection
                        // matches the clicked item rather than its container.
                        comboBox.SelectedItem = item.DataContext;
                    }
                }
            }
        }

        #endregion
    }
}
