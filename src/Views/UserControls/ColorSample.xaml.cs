/*
 * Supplies a user control with two bindable values, a brush in Color and a number in Brightness.
 * The code-behind only registers these dependency properties and loads the XAML, so anything drawn
 * from them is set up in markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elravo.UI.Wpf.Views.UserControls
{
    public partial class ColorSample : UserControl
    {
        public ColorSample()
        {
            InitializeComponent();
        }

        #region Dependency Propertys

        /// <summary>
        /// Backed by ColorProperty, which defaults to the shared Brushes.White when no value is
        /// set.
        /// </summary>
        public Brush Color
        {
            get { return (Brush)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register(nameof(Color), typeof(Brush), typeof(ColorSample), new PropertyMetadata(Brushes.White));

        /// <summary>
        /// Defaults to 1.0, and the value is stored without any range check or coercion.
        /// </summary>
        public double Brightness
        {
            get { return (double)GetValue(BrightnessProperty); }
            set { SetValue(BrightnessProperty, value); }
        }
        public static readonly DependencyProperty BrightnessProperty =
            DependencyProperty.Register(nameof(Brightness), typeof(double), typeof(ColorSample), new PropertyMetadata(1.0));

        #endregion Dependency Propertys
    }
}
