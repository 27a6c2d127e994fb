using System;
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// 詳細スキャン設定のオプション: インプリンター
    /// </summary>
    public class ImprinterSettingViewModel : AdvancedScanOptionSettingViewModelBase
    {
        /// <summary> 現在のスキャン設定 </summary>
        public UIScanDisplaySetting CurrentUIScanDisplaySetting { get; set; } = new UIScanDisplaySetting();

        /// <summary> 印字の向き </summary>
        public IList<ScanAdvancedOption.Types.RotateDegree> RotateDegrees { get; } = Enum.GetValues(typeof(ScanAdvancedOption.Types.RotateDegree)).Cast<ScanAdvancedOption.Types.RotateDegree>().ToList();

        /// <summary> 印字文字列の編集 </summary>
        public NameRuleEditor PrintString { get; } = new NameRuleEditor();
    }
}
