/*
 * Picks the setting items to show on a settings screen from a capability. There is one overload
 * each for print (which also takes the print source), scan display and copy.
 */
using Elravo.UI.Core.ValueObjects;
using System.Collections.Generic;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 設定画面に出す設定項目
    /// </summary>
    public interface ISettingTypeFilteringService
    {
        IEnumerable<SettingType> Filtering(UIPrintCapability capability, PrintSource printSource);
        IEnumerable<SettingType> Filtering(UIScanDisplayCapability capability);
        IEnumerable<SettingType> Filtering(UICopyCapability capability);
    }
}
