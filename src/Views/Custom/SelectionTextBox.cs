/*
 * Exposes the text box selection as the bindable TextSelectionStart and TextSelectionLength
 * properties and copies values in both directions. The isChangedFromUI flag stops selection
 * changes made by the user from being written back into SelectionStart and SelectionLength by the
 * property callbacks. Text that changes while the box is unfocused is selected in full.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Custom
{
    /// <summary>
    /// ドラッグ選択範囲を指定できるTextBox
    /// </summary>
    public class SelectionTextBox : TextBox
    {
        public static readonly DependencyProperty TextSelectionStartProperty =
        DependencyProperty.Register("TextSelectionStart", typeof(int), typeof(SelectionTextBox), new PropertyMetadata(0, new PropertyChangedCallback(OnSelectionStartChanged)));
        public static readonly DependencyProperty TextSelectionLengthProperty =
            DependencyProperty.Register("TextSelectionLength", typeof(int), typeof(SelectionTextBox), new PropertyMetadata(0, new PropertyChangedCallback(OnSelectionLengthChanged)));
        /// <summary>
        /// Set while OnSelectionChanged copies the selection out, so the property callbacks skip
        /// writing it back.
        /// </summary>
        bool isChangedFromUI = false;

        /// <summary>
        /// Marks the first SelectionChanged; that call returns with isChangedFromUI still set, so
        /// bound values pushed before the next selection change do not move the selection.
        /// </summary>
        private bool isFirstUpdate = true;

        public SelectionTextBox()
        {
            SelectionChanged += OnSelectionChanged;
            TextChanged += OnTextChanged;
        }

        public int TextSelectionStart
        {
            get => (int)GetValue(TextSelectionStartProperty);
            set => SetValue(TextSelectionStartProperty, value);
        }
        public int TextSelectionLength
        {
            get => (int)GetValue(TextSelectionLengthProperty);
            set => SetValue(TextSelectionLengthProperty, value);
        }

        private static void OnSelectionStartChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var textBox = sender as SelectionTextBox;
            if (!textBox.isChangedFromUI)
            {
                // A bound value is applied to the real selection only when it did not come from
                // the UI.
                textBox.SelectionStart = (int)e.NewValue;
            }
        }
        private static void OnSelectionLengthChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var textBox = sender as SelectionTextBox;
            if (!textBox.isChangedFromUI)
            {
                textBox.SelectionLength = (int)e.NewValue;
            }
        }

        private void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            isChangedFromUI = true;
            TextSelectionStart = SelectionStart;
            TextSelectionLength = SelectionLength;
            if (isFirstUpdate)
            {
                isFirstUpdate = false;
                return;
            }
            isChangedFromUI = false;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.IsFocused)
            {
                // Text replaced from outside, such as by binding, is fully selected; typing in the
                // focused box leaves the selection alone.
                this.SelectAll();
            }
        }
    }
}
