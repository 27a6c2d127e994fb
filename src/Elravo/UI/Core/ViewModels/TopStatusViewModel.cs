using Elravo.UI.Core.DisplayObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// Top 画面のデバイスの状態
    /// </summary>
    public class TopStatusViewModel : MvxViewModel
    {
        /// <summary> 選択中のデバイスの状態(まだ受け取っていなければ null) </summary>
        public static DeviceStatusDisplayObject DeviceStatusDisplayObject { get; set; }
    }
}
