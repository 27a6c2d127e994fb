/*
 * Implements a numeric up/down control over a float Value bounded by Minimum and Maximum. The up
 * and down button handlers step Value by Interval and clamp the result to the bounds. Every write
 * to Value then goes through a coerce callback that snaps values lying just beside a bound onto
 * the bound. A text-box validation error restores the text from the current Value, formatted with
 * StringFormat.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.UserControls
{
    public partial class CustomNumericUpDown : UserControl
    {
        /// <summary>
        /// Tolerance used by the coerce callback to treat a float as equal to a bound, absorbing
        /// rounding left by repeated float additions.
        /// </summary>
        private const float floatCalcMargin = 0.001F;

        public CustomNumericUpDown()
        {
            InitializeComponent();
        }

        #region Dependency Propertys

        public string StringFormat
        {
            get { return (string)GetValue(CustomNumericUpDown.StringFormatProperty); }
            set { SetValue(CustomNumericUpDown.StringFormatProperty, value); }
        }
        /// <summary>
        /// The default "0.0" renders one decimal place, so 2.25 is shown as "2.3" under standard
        /// rounding.
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty =
            DependencyProperty.Register(nameof(StringFormat), typeof(string), typeof(CustomNumericUpDown), new PropertyMetadata("0.0"));

        public float Interval
        {
            get { return (float)GetValue(CustomNumericUpDown.IntervalProperty); }
            set { SetValue(CustomNumericUpDown.IntervalProperty, value); }
        }
        /// <summary>
        /// Defaults to 0, so the buttons leave Value unchanged until an Interval is set.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty =
            DependencyProperty.Register(nameof(Interval), typeof(float), typeof(CustomNumericUpDown), new PropertyMetadata(0.0f));

        public float Maximum
        {
            get { return (float)GetValue(CustomNumericUpDown.MaximumProperty); }
            set { SetValue(CustomNumericUpDown.MaximumProperty, value); }
        }
        /// <summary>
        /// Minimum and Maximum both default to 0, so with no bounds set each button click clamps
        /// Value to 0.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(float), typeof(CustomNumericUpDown), new FrameworkPropertyMetadata(0.0f));

        public float Minimum
        {
            get { return (float)GetValue(CustomNumericUpDown.MinimumProperty); }
            set { SetValue(CustomNumericUpDown.MinimumProperty, value); }
        }
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(float), typeof(CustomNumericUpDown), new FrameworkPropertyMetadata(0.0f));

        public string Unit
        {
            get { return (string)GetValue(CustomNumericUpDown.UnitProperty); }
            set { SetValue(CustomNumericUpDown.UnitProperty, value); }
        }
        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register(nameof(Unit), typeof(string), typeof(CustomNumericUpDown), new PropertyMetadata(""));

        public float Value
        {
            get { return (float)GetValue(CustomNumericUpDown.ValueProperty); }
            set { SetValue(CustomNumericUpDown.ValueProperty, value); }
        }
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(float), typeof(CustomNumericUpDown), new PropertyMetadata(0.0f, null, ValueCoerceCallback));

        /// <summary>
        /// Snaps only and does not clamp. With Maximum 10, 9.9995 becomes exactly 10, but 10.5
        /// passes through unchanged. The upper bound is tested first, so it wins when both bounds
        /// lie within the margin of the value.
        /// </summary>
        private static object ValueCoerceCallback(DependencyObject d, object baseValue)
        {
            float givenValue = (float)baseValue;
            CustomNumericUpDown ctrl = d as CustomNumericUpDown;
            float operandValueUpper = ctrl.Maximum;
            float operandValueLower = ctrl.Minimum;

            if (Math.Abs(givenValue - operandValueUpper) < floatCalcMargin)
            {
                return operandValueUpper;
            }
            if (Math.Abs(givenValue - operandValueLower) < floatCalcMargin)
            {
                return operandValueLower;
            }
            return givenValue;
        }

        public double TextBoxWidth
        {
            get { return (double)GetValue(CustomNumericUpDown.TextBoxWidthProperty); }
            set { SetValue(CustomNumericUpDown.TextBoxWidthProperty, value); }
        }
        /// <summary>
        /// Defaults to double.NaN, the value WPF reads as automatic size when assigned to a Width.
        /// </summary>
        public static readonly DependencyProperty TextBoxWidthProperty =
            DependencyProperty.Register(nameof(TextBoxWidth), typeof(double), typeof(CustomNumericUpDown), new PropertyMetadata(double.NaN));

        #endregion Dependency Propertys

        #region UI Events

        /// <summary>
        /// Value 9.5 with Interval 1 and Maximum 10 gives Math.Min(10.5, 10) = 10, so Value never
        /// steps past the bound.
        /// </summary>
        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            Value = Math.Min(Value + Interval, Maximum);
        }

        /// <summary>
        /// Mirrors the up handler. Value 0.5 with Interval 1 and Minimum 0 gives Math.Max(-0.5, 0)
        /// = 0.
        /// </summary>
        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            Value = Math.Max(Value - Interval, Minimum);
        }

        /// <summary>
        /// Discards the rejected input by rewriting the sending text box with the last accepted
        /// Value in the current StringFormat.
        /// </summary>
        private void Value_Error(object sender, ValidationErrorEventArgs e)
        {
            ((TextBox)sender).Text = Value.ToString(StringFormat);
        }

        private void CustomNumericUpDown_Loaded(object sender, RoutedEventArgs e)
        {
            numericTextBox.Value = numericTextBox.Value;
        }

        #endregion UI Events
    }
}
