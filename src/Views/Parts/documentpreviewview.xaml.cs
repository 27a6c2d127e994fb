/*
 * Code-behind for the document preview part. The constructor only calls InitializeComponent, which
 * builds the element tree declared in the matching XAML, so the layout and its bindings are
 * defined there.
 */
using Elravo.UI.Core;
using Elravo.UI.Core.DisplayObjects;
using System.Windows;
using System.Windows.Threading;
using Elravo.UI.Wpf.ViewModels;
using System.Drawing.Printing;
using System.Windows.Controls;
using System.Security.Policy;
using System.Windows.Controls.Primitives;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// DocumentPreviewView.xaml の相互作用ロジック
    /// </summary>
    public partial class DocumentPreviewView : UserControl
    {
        /// <summary> コンストラクタ </summary>
        public DocumentPreviewView()
        {
            this.InitializeComponent();
        }
    }
}
