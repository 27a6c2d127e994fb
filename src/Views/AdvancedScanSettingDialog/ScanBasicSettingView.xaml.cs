/*
 * Code-behind for the basic scan settings list, which puts keyboard focus back on the last used
 * setting combo box when the list regains focus. A combo box key press records the position of its
 * row in the view model's SettingDisplayObjectCollection. When the list box later gets focus, the
 * view walks the visual tree to that row and focuses its combo box.
 */
using MahApps.Metro.Controls;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog;
using Elravo.UI.Wpf.Views.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog
{
    /// <summary>
    /// ScanBasicSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ScanBasicSettingView : UserControl
    {
        /// <summary>
        /// Position of the row whose combo box last got a key press; -1 means none, and then no
        /// refocusing happens.
        /// </summary>
        private int preFocusedIndex = -1;
        public ScanBasicSettingView()
        {
            InitializeComponent();
        }

        private void ComboBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // IndexOf gives -1 when the combo box's data item is not in the collection, so such a
            // press turns refocusing off.
            preFocusedIndex = (DataContext as ScanBasicSettingViewModel).SettingDisplayObjectCollection.IndexOf((sender as ComboBox).DataContext as Elravo.UI.Core.DisplayObjects.SettingDisplayObject);
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        private void ListBox_GotFocus(object sender, RoutedEventArgs e)
        {
            IInputElement focusedControl = Keyboard.FocusedElement;
            UIElement focusedElement = focusedControl as UIElement;
            if (focusedElement == null)
            {
                return;
            }
            if (focusedElement.DependencyObjectType.Name == "ListBox" && preFocusedIndex > -1)
            {
                // Deferred through the dispatcher so UpdateLayout and the tree search run after
                // the focus change; the stored index is used directly on the StackPanel children,
                // so rows must match collection order.
                Dispatcher.InvokeAsync(() =>
                {
                    ListBox listBox = focusedElement as ListBox;
                    listBox.UpdateLayout();
                    for (int i = 0; i < listBox.Items.Count; i++)
                    {
                        ItemsPresenter presenter = FindVisualChild<ItemsPresenter>(listBox);
                        if (presenter != null)
                        {
                            StackPanel stackPanel = FindVisualChild<StackPanel>(presenter);
                            if (stackPanel != null)
                            {
                                ListBoxItem focusedListBoxItem = stackPanel.Children[preFocusedIndex] as ListBoxItem;
                                if (focusedListBoxItem != null)
                                {
                                    ComboBox cmb = FindVisualChild<ComboBox>(focusedListBoxItem);
                                    cmb.Focus();
                                }
                            }

                        }
                    }
                });

            }


        }

        /// <summary>
        /// Depth-first search: each child is tested before its own children are searched, and the
        /// first match of type T is returned; it returns null for a null parent or when nothing
        /// matches.
        /// </summary>
        private T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    return (T)child;
                }
                else
                {
                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return null;
        }
    }
}
