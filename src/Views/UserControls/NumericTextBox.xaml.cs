/*
 * Wraps a text box in a control that holds its number as a string, kept inside a float range and a
 * display format. Every set of Value, from code or a binding, passes through ValueCoerceCallback.
 * The callback parses the text with the invariant culture, clamps it to MinValue and MaxValue and
 * reformats it with StringFormat. Text that cannot be parsed keeps the current value. A validation
 * error on the inner text box writes the stored Value back into it. The automation peer reports
 * the whole control as an edit field.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.UserControls
{
    // 表示専用のコントロール（直接文字列を入れるし、出てくるのも文字列）
    public partial class NumericTextBox : UserControl
    {
        #region StyleProperty
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
            nameof(Unit), typeof(string), typeof(NumericTextBox), new PropertyMetadata(""));

        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.RegisterAttached(
            nameof(MaxLength), typeof(int), typeof(NumericTextBox), new PropertyMetadata(3));

        /// <summary>
        /// The registered name "MaxValue" is what GetMaxValue and SetMaxValue pair with. The
        /// default upper clamp is 10.0.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.RegisterAttached(
            "MaxValue", typeof(float), typeof(NumericTextBox), new PropertyMetadata(10.0f));

        public static readonly DependencyProperty MinValueProperty = DependencyProperty.RegisterAttached(
            "MinValue", typeof(float), typeof(NumericTextBox), new PropertyMetadata(0.0f));

        /// <summary>
        /// Passed to float.ToString during coercion. The default "0.0" keeps one decimal place, so
        /// "3.14" is stored as "3.1".
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty = DependencyProperty.RegisterAttached(
            "StringFormat", typeof(string), typeof(NumericTextBox), new PropertyMetadata("0.0"));

        /// <summary>
        /// Only a coerce callback is given and no change callback, so each set value is normalized
        /// before it is stored.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
            nameof(Value), typeof(string), typeof(NumericTextBox), new PropertyMetadata("0.0", null, ValueCoerceCallback));

        public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register(
            nameof(BorderThickness), typeof(Thickness), typeof(NumericTextBox), new PropertyMetadata(new Thickness(1)));
        #endregion

        /// <summary>
        /// Replaces the default user-control peer, so UI automation sees an edit field rather than
        /// a generic custom control.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new NumericTextBoxAutomationPeer(this);
        }

        public NumericTextBox()
        {
            // Must run first, because it creates the Content that the next step gives a
            // DataContext.
            InitializeComponent();
            // Points bindings in this control's XAML at its own properties. It is set on the
            // content only, so a binding set on this control by a parent without an explicit
            // source still resolves against the inherited DataContext.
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
        /// Read by ValueCoerceCallback against the control being coerced.
        /// </summary>
        public static float GetMaxValue(DependencyObject obj)
        {
            return (float)obj.GetValue(MaxValueProperty);
        }

        public static void SetMaxValue(DependencyObject obj, float value)
        {
            obj.SetValue(MaxValueProperty, value);
        }

        public static float GetMinValue(DependencyObject obj)
        {
            return (float)obj.GetValue(MinValueProperty);
        }

        public static void SetMinValue(DependencyObject obj, float value)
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
        /// Calls such as GetValue(UnitProperty) inside this class still bind to the inherited
        /// instance method, because a DependencyProperty is not a DependencyObject.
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
        /// NumberStyles.Number accepts thousands separators but no exponent, so "1,234.5" parses
        /// and "1e3" does not. With the defaults, "12" is clamped to 10 and returns "10.0", and
        /// "-1" becomes 0 and returns "0.0".
        /// </summary>
        private static object ValueCoerceCallback(DependencyObject d, object baseValue)
        {
            if (float.TryParse((string)baseValue, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out float value))
            {
                if (value > GetMaxValue(d))
                {
                    value = GetMaxValue(d);
                }
                else if (value < GetMinValue(d))
                {
                    value = GetMinValue(d);
                }
                // Parsed input is stored in its formatted form, so "7" becomes "7.0".
                return value.ToString(GetStringFormat(d));
            }
            else
            {
                // Null or non-numeric text returns the current stored Value, so the property keeps
                // what it had.
                return ((NumericTextBox)d).Value;
            }
        }

        // 入力文字が数値でなくなった時に、入力前の値を復元する
        private void TextBox_Error(object sender, ValidationErrorEventArgs e)
        {
            ((TextBox)sender).Text = Value;
        }

        /// <summary>
        /// Hides the inherited BorderThickness, so access through this type goes to
        /// BorderThicknessProperty, whose default is 1 on each side.
        /// </summary>
        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }
        #endregion
    }

    /// <summary>
    /// Shared with NumericTextBoxForInt. It accepts any UserControl and changes only the reported
    /// control type.
    /// </summary>
    public class NumericTextBoxAutomationPeer : UserControlAutomationPeer
    {
        public NumericTextBoxAutomationPeer(UserControl owner)
            : base(owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Edit;
        }
    }
}
