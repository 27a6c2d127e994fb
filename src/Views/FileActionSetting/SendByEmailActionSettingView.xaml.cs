/*
 * MvvmCross view for the send-by-e-mail settings, which builds its XAML content and writes a start
 * log entry when it loads.
 */
using MvvmCross.Wpf.Views;
using Elravo.Common.Log;
using System.Windows;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// SendByEmailActionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class SendByEmailActionSettingView : MvxWpfView
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SendByEmailActionSettingView()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handler

        private async void MvxWpfView_Loaded(object sender, RoutedEventArgs e)
        {

             // Because the handler is async void, the await returns control to the dispatcher
             // while the log write completes.
             await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "SendByEmailView");
        }

        #endregion
    }
}
