/*
 * Provides an integer spinner whose Value is clamped into Minimum..Maximum. Every set passes
 * through ValueCoerceCallback. A change to either bound re-runs that coercion through
 * RangeChangedCallback. The up and down buttons step by one and stop at the bounds. A validation
 * error on the text box rewrites it with the stored number. MaximumIsEnabled and MinimumIsEnabled
 * are plain bindable flags, both true by default.
 */
using Elravo.UI.Core.Services;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.UserControls
{
    public partial class NumericUpDownForInt : UserControl
    {
        private static LocalizeService localizeService = new LocalizeService();

        private static bool IsInchNotationArea
        {
            get { return localizeService.IsInchNotationArea(); }
        }

        public NumericUpDownForInt()
        {
            InitializeComponent();
        }

        #region StyleProperty
        public static readonly DependencyProperty MaximumIsEnabledProperty = DependencyProperty.Register(
            nameof(MaximumIsEnabled), typeof(bool), typeof(NumericUpDownForInt), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty MinimumIsEnabledProperty = DependencyProperty.Register(
            nameof(MinimumIsEnabled), typeof(bool), typeof(NumericUpDownForInt), new FrameworkPropertyMetadata(true));

        // バインディングすることができるため、MetadataはFrameworkPropertyMetadataを使用する必要がある
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(int), typeof(NumericUpDownForInt), new FrameworkPropertyMetadata(0, RangeChangedCallback));

        // バインディングすることができるため、MetadataはFrameworkPropertyMetadataを使用する必要がある
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(int), typeof(NumericUpDownForInt), new FrameworkPropertyMetadata(0, RangeChangedCallback));

        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
            nameof(Unit), typeof(string), typeof(NumericUpDownForInt), new PropertyMetadata(""));

        /// <summary>
        /// Only a coerce callback is given, so each set value is clamped before it is stored.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(int), typeof(NumericUpDownForInt), new PropertyMetadata(0, null, ValueCoerceCallback));

        /// <summary>
        /// NaN is the WPF value for automatic size when it is used as a Width.
        /// </summary>
        public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register(
            nameof(TextBoxWidth), typeof(double), typeof(NumericUpDownForInt), new PropertyMetadata(double.NaN));
        #endregion

        #region StyleProperty Methods
        public bool MaximumIsEnabled
        {
            get { return (bool)GetValue(MaximumIsEnabledProperty); }
            set { SetValue(MaximumIsEnabledProperty, value); }
        }

        public bool MinimumIsEnabled
        {
            get { return (bool)GetValue(MinimumIsEnabledProperty); }
            set { SetValue(MinimumIsEnabledProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        #endregion

        /// <summary>
        /// Takes Math.Min against Maximum first, then Math.Max against Minimum. With Minimum 1 and
        /// Maximum 10, 15 becomes 10 and -3 becomes 1. If Minimum is larger than Maximum, the
        /// result is Minimum.
        /// </summary>
        private static object ValueCoerceCallback(DependencyObject d, object baseValue)
        {
            int value = (int)baseValue;
            // If d is not this control type, the value passes through untouched.
            NumericUpDownForInt control = d as NumericUpDownForInt;
            if (control != null)
            {
                int valid = Math.Max(Math.Min(value, control.Maximum), control.Minimum);
                if (valid != value)
                {
                    return valid;
                }
            }

            return value;
        }

        /// <summary>
        /// Shared by Maximum and Minimum. Coercion starts again from the last value that was set,
        /// so narrowing the range to 0..5 turns a stored 8 into 5, and widening it back to 0..10
        /// restores 8.
        /// </summary>
        private static void RangeChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            // At Maximum the click sets the same number again, so Value stays where it is.
            this.Value = Math.Min(this.Value + 1, Maximum);
        }

        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            // At Minimum the click sets the same number again, so Value stays where it is.
            this.Value = Math.Max(this.Value - 1, Minimum);
        }

        /// <summary>
        /// Rewrites the text box from the stored integer when its input fails validation. The
        /// format "0" gives a plain number with no separators.
        /// </summary>
        private void Value_Error(object sender, ValidationErrorEventArgs e)
        {
            ((TextBox)sender).Text = Value.ToString("0");
        }

        /// <summary>
        /// NaN is the WPF value for automatic size when it is used as a Width.
        /// </summary>
        public double TextBoxWidth
        {
            get { return (double)GetValue(TextBoxWidthProperty); }
            set { SetValue(TextBoxWidthProperty, value); }
        }
    }
}
