using System.Windows;
using MvvmCross.Wpf.Views;
using Elravo.Common.Log;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// InformationView
    /// </summary>
    public partial class InformationView : MvxWpfView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public InformationView()
        {
            this.InitializeComponent();
        }

        #region イベントハンドラ
        /// <summary>
        /// Do when window load
        /// </summary>
        /// <parameter>
        /// sender = object sender
        /// e = RoutedEventArgs
        /// </parameter>
        /// <description>Set information category group and display it</description>
        private async void MvxWpfView_Loaded(object sender, RoutedEventArgs e)
        {
            // The trace entry is written before the grouping is added, so it is logged even if the
            // cast below fails.
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.ENTERING, "TraceView", 1u, null, null, "", "", "", 0, 0);

            // DataContext must already be an InformationViewModel when the view loads; otherwise
            // the cast throws.
            var vm = (Elravo.UI.Core.ViewModels.InformationViewModel)this.DataContext;
            // Each Loaded event adds one more group description, so loading the view again nests a
            // second level of grouping.
            vm.InformationCategoryDisplayObjectCollectionViewSource.GroupDescriptions.Add(new InformationCategoryGroupDescription() { PropertyName = "InformationCategoryGroup" });
        }
        #endregion
    }


    #region Common
    /// <summary>
    /// Information Categories Group Description
    /// </summary>
    /// <description>Group Description (Data projection)</description>
    class InformationCategoryGroupDescription : System.Windows.Data.PropertyGroupDescription
    {
        /// <summary>
        /// Get Group Name From Item
        /// </summary>
        /// <parameter>
        /// item = Display object
        /// level = Display level
        /// culture = Country culture
        /// </parameter>
        public override object GroupNameFromItem(object item, int level, System.Globalization.CultureInfo culture)
        {
            // Every item in the grouped view must be an InformationCategoryDisplayObject, or this
            // cast throws.
            switch (((InformationCategoryDisplayObject)item).InformationCategoryGroup)
            {
                case InformationCategoryGroups.APPLICATION_INFORMATION:
                    // Group headers come from localized resources, so their text follows the UI
                    // culture rather than the enum name.
                    return Properties.Resources.INF_APPINF_TITLE;
                case InformationCategoryGroups.DEVICE_INFORMATION:
                    return Properties.Resources.INF_DEVICE_TITLE;
                // Categories other than the two listed all share the null group.
                default:
                    return null;
            }
        }
    }

    #endregion
}
