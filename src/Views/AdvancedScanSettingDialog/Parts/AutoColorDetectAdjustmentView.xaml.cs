/*
 * Code-behind for a user control whose layout and bindings live in its XAML. The constructor only
 * builds that component tree.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.Parts
{
    /// <summary>
    /// AutoColorDetectAdjustmentView.xaml の相互作用ロジック
    /// </summary>
    public partial class AutoColorDetectAdjustmentView : UserControl
    {
        public AutoColorDetectAdjustmentView()
        {
            // Named elements and bindings declared in the markup exist only after this call.
            this.InitializeComponent();
        }
    }
}
