using System.Windows;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// 参照：https://stackoverflow.com/questions/4788439/wpf-how-to-bind-to-data-in-a-different-datacontext
    /// </summary>
    public class BindingProxy : Freezable
    {

        /// <summary>
        /// Freezable requires this override for cloning; returning a fresh proxy is enough, because
        /// the property system copies Data.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        /// <summary>
        /// As a Freezable inside a resource dictionary it inherits the DataContext, so elements
        /// outside the visual tree, such as DataGrid columns, can bind through Data.
        /// </summary>
        public object Data
        {
            get { return (object)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
