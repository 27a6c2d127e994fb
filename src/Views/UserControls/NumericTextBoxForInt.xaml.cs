/*
 * Wraps a text box in a control that holds a whole number as a string, kept inside an integer
 * range. Every set of Value passes through ValueCoerceCallback. The callback parses with the
 * invariant culture, clamps to MinValue and MaxValue and formats with StringFormat, and unparsable
 * text keeps the current value. A change of MaxValue re-runs that coercion. A validation error on
 * the inner text box restores the stored Value. The control reuses NumericTextBoxAutomationPeer so
 * automation treats it as an edit field.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.UserControls
{
    // 表示専用のコントロール（直接文字列を入れるし、出てくるのも文字列）
    public partial class NumericTextBoxForInt : UserControl
    {
        #region StyleProperty
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
            nameof(Unit), typeof(string), typeof(NumericTextBoxForInt), new PropertyMetadata(""));

        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.RegisterAttached(
            nameof(MaxLength), typeof(int), typeof(NumericTextBoxForInt), new PropertyMetadata(3));

        // バインディングすることができるため、MetadataはFrameworkPropertyMetadataを使用する必要がある
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.RegisterAttached(
            "MaxValue", typeof(int), typeof(NumericTextBoxForInt), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.None, MaxValueChangedCallback));

        /// <summary>
        /// CoerceValue starts again from the last value that was set, not the clamped one. A stored
        /// "8" becomes "5" when MaxValue drops to 5, and returns to "8" when MaxValue goes back to
        /// 10.
        /// </summary>
        private static void MaxValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        // バインディングすることができるため、MetadataはFrameworkPropertyMetadataを使用する必要がある
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.RegisterAttached(
            "MinValue", typeof(int), typeof(NumericTextBoxForInt), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Passed to int.ToString during coercion. The default "0" prints a plain whole number with
        /// no separators.
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty = DependencyProperty.RegisterAttached(
            "StringFormat", typeof(string), typeof(NumericTextBoxForInt), new PropertyMetadata("0"));

        /// <summary>
        /// Only a coerce callback is given, so every set value is clamped and reformatted before it
        /// is stored.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
            nameof(Value), typeof(string), typeof(NumericTextBoxForInt), new PropertyMetadata("0", null, ValueCoerceCallback));

        public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register(
            nameof(BorderThickness), typeof(Thickness), typeof(NumericTextBoxForInt), new PropertyMetadata(new Thickness(1)));
        #endregion

        /// <summary>
        /// Reuses the float control's peer, which reports this control as an edit field.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new NumericTextBoxAutomationPeer(this);
        }

        public NumericTextBoxForInt()
        {
            // Must run first, because it creates the Content that receives the DataContext below.
            InitializeComponent();
            // Points bindings in this control's XAML at its own properties. It is set on the root
            // content only, so a parent's binding on this control without an explicit source
            // still resolves against the inherited DataContext.
            if (this.Content is FrameworkElement root)
            {
                root.DataContext = this;
            }
        }

        #region StyleProperty Methods
        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public static int GetMaxLength(DependencyObject obj)
        {
            return (int)obj.GetValue(MaxLengthProperty);
        }

        public static void SetMaxLength(DependencyObject obj, int value)
        {
            obj.SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// Read by ValueCoerceCallback against the control being coerced. MaxValue and MinValue
        /// both default to 0, so until a range is set every parsed number is stored as "0".
        /// </summary>
        public static int GetMaxValue(DependencyObject obj)
        {
            return (int)obj.GetValue(MaxValueProperty);
        }

        public static void SetMaxValue(DependencyObject obj, int value)
        {
            obj.SetValue(MaxValueProperty, value);
        }

        public static int GetMinValue(DependencyObject obj)
        {
            return (int)obj.GetValue(MinValueProperty);
        }

        public static void SetMinValue(DependencyObject obj, int value)
        {
            obj.SetValue(MinValueProperty, value);
        }

        public static string GetStringFormat(DependencyObject obj)
        {
            return (string)obj.GetValue(StringFormatProperty);
        }

        public static void SetStringFormat(DependencyObject obj, string value)
        {
            obj.SetValue(StringFormatProperty, value);
        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// The one-argument static overload lives beside the inherited
        /// GetValue(DependencyProperty). Calls that pass a property still resolve to the inherited
        /// method.
        /// </summary>
        public static string GetValue(DependencyObject obj)
        {
            return (string)obj.GetValue(ValueProperty);
        }

        public static void SetValue(DependencyObject obj, string value)
        {
            obj.SetValue(ValueProperty, value);
        }

        /// <summary>
        /// NumberStyles.Number allows thousands separators and a decimal point, so "1,000" parses
        /// as 1000 and "12.0" as 12. With MinValue 0 and MaxValue 50, "75" is stored as "50".
        /// </summary>
        private static object ValueCoerceCallback(DependencyObject d, object baseValue)
        {
            if (int.TryParse((string)baseValue, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out int value))
            {
                if (value > GetMaxValue(d))
                {
                    value = GetMaxValue(d);
                }
                else if (value < GetMinValue(d))
                {
                    value = GetMinValue(d);
                }
                return value.ToString(GetStringFormat(d));
            }
            else
            {
                // Null or non-numeric text returns the current stored Value, which leaves the
                // property unchanged.
                return ((NumericTextBoxForInt)d).Value;
            }
        }

        // 入力文字が数値でなくなった時に、入力前の値を復元する
        private void TextBox_Error(object sender, ValidationErrorEventArgs e)
        {
            ((TextBox)sender).Text = Value;
        }

        /// <summary>
        /// Hides the inherited BorderThickness, so access through this type goes to
        /// BorderThicknessProperty, default 1 on each side.
        /// </summary>
        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }
        #endregion
    }
}
