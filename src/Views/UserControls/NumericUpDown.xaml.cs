/*
 * Provides a float spinner whose step and display precision follow LocalizeService's inch-notation
 * check. For inches the step is 0.01 and the format "0.00"; otherwise the step is 0.1 and the
 * format "0.0". The up and down buttons add or subtract one step through the Value setter.
 * ValueCoerceCallback snaps results within 0.001 of 0, or of a fixed top value (0.12 for inches,
 * 3.0 otherwise), to those exact numbers. A validation error on the text box rewrites it from the
 * stored Value in the current format.
 */
using Elravo.UI.Core.Services;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.UserControls
{
    public partial class NumericUpDown : UserControl
    {
        /// <summary>
        /// Repeated 0.1f or 0.01f steps build up float error. Any value closer than this to a snap
        /// point is treated as that point.
        /// </summary>
        private const float floatCalcMargin = 0.001f;

        /// <summary>
        /// One service instance is shared by every control. IsInchNotationArea calls it again on
        /// each read.
        /// </summary>
        private static LocalizeService localizeService = new LocalizeService();

        private static bool IsInchNotationArea
        {
            get { return localizeService.IsInchNotationArea(); }
        }


        public NumericUpDown()
        {
            InitializeComponent();
        }


        #region StyleProperty
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(float), typeof(NumericUpDown), new FrameworkPropertyMetadata(0.0f));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(float), typeof(NumericUpDown), new FrameworkPropertyMetadata(0.0f));

        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
            nameof(Unit), typeof(string), typeof(NumericUpDown), new PropertyMetadata(""));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(float), typeof(NumericUpDown), new PropertyMetadata(0.0f, null, ValueCoerceCallback));

        public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register(
            nameof(TextBoxWidth), typeof(double), typeof(NumericUpDown), new PropertyMetadata(double.NaN));
        #endregion

        #region StyleProperty Methods
        /// <summary>
        /// A plain property with no change notification. Its result follows the area check at the
        /// moment it is read.
        /// </summary>
        public string StringFormat
        {
            get {
                if (IsInchNotationArea)
                {
                    return "0.00";
                }
                else
                {
                    return "0.0";
                }
            }
        }

        public float Maximum
        {
            get { return (float)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public float Minimum
        {
            get { return (float)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        public float Value
        {
            get { return (float)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// In millimetres, stepping 2.9 up by 0.1 can give a float slightly off 3.0, and this
        /// returns exactly 3.0. Values away from both snap points, such as 1.55, pass through
        /// unchanged.
        /// </summary>
        private static object ValueCoerceCallback(DependencyObject d, object baseValue)
        {
            float value = (float)baseValue;

            // MAX値 (インチ: 0.12f, ミリ: 3.0f) は正規化しない
            float maxValue = IsInchNotationArea ? 0.12f : 3.0f;
            if (System.Math.Abs(value - maxValue) < floatCalcMargin)
            {
                return maxValue;
            }

            // MIN値 (0.0f) は正規化しない
            if (System.Math.Abs(value - 0.0f) < floatCalcMargin)
            {
                return 0.0f;
            }

            return value;
        }

        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            // 紙送り調整の上下ボタンを押した時の変化量は、インチ: 0.01f 、ミリ: 0.1f
            float increment_value = IsInchNotationArea ? 0.01f : 0.1f;
            // Assigning through Value's setter sends each step through ValueCoerceCallback before
            // it is stored.
            this.Value += increment_value;
        }

        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            // 紙送り調整の上下ボタンを押した時の変化量は、インチ: 0.01f 、ミリ: 0.1f
            float decrement_value = IsInchNotationArea ? 0.01f : 0.1f;
            // The same step size as the up button, so an up then a down returns to a snap point
            // exactly.
            this.Value -= decrement_value;
        }

        // 入力文字が数値でなくなった時に、入力前の値を復元する
        private void Value_Error(object sender, ValidationErrorEventArgs e)
        {
            ((TextBox)sender).Text = Value.ToString(StringFormat);
        }

        /// <summary>
        /// NaN is the WPF value for automatic size when it is used as a Width.
        /// </summary>
        public double TextBoxWidth
        {
            get { return (double)GetValue(TextBoxWidthProperty); }
            set { SetValue(TextBoxWidthProperty, value); }
        }
        #endregion
    }
}
