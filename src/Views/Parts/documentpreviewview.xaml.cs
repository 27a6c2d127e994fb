using Elravo.Functions.Common.IO.DriveInformation;
using Elravo.Mvvm.ViewModels;
using Elravo.Szltt.Common;
using Elravo.UI.Core;
using Elravo.UI.Core.Commands;
using Elravo.UI.Wpf.Common.Parts;
using Elravo.UI.Core.DisplayObjects;
using System.Windows;
using System.Windows.Threading;
using Elravo.UI.Services.Common;
using Elravo.UI.Applications.Common;
using Elravo.UI.Wpf.ViewModels;
using System.Drawing.Printing;
using System.Windows.Controls;
using Elravo.UI.Services.Resources.Localization;
using Elravo.UI.Wpf.Views.Utility;
using Elravo.FunctionMgmt;
using BolService.ReverseConnect;
using System.Security.Policy;
using XPSViewer.xps;
using XPSViewer.Common;
using System.Windows.Controls.Primitives;
using Elravo.UI.Core.DocumentPreviews;
using Elravo.UI.Services.Resources.Localization.Controller;
using Elravo.ADK.ApplicationControls.Platform.Java.File;
using Elravo.Functions.Common.IO.File;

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
            // Only loads the XAML. None of the many imported namespaces is used in this file, so
            // the preview behavior lives in the markup and its view model.
            this.InitializeComponent();
        }
    }
}
