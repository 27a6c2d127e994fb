using System.Collections.ObjectModel;
using Elravo.UI.Core.DisplayObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog
{
    /// <summary>
    /// 詳細スキャン設定: 基本設定
    /// </summary>
    public class ScanBasicSettingViewModel : MvxViewModel
    {
        /// <summary> 設定項目の一覧 </summary>
        public ObservableCollection<SettingDisplayObject> SettingDisplayObjectCollection { get; } = new ObservableCollection<SettingDisplayObject>();
    }
}
