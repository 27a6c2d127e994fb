/*
 * Declares how a Function gets its display name, workflow category name, tooltip and icon names.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 機能の表示名とアイコン
    /// </summary>
    public interface IFunctionDisplayService
    {
        string GetDisplayName(Function f);
        string GetWorkflowCategoryDisplayName(Function f);
        string GetToolTipString(Function f);
        /// <summary>
        /// Normal and pressed icons are separate names, so a button needs both calls.
        /// </summary>
        string GetNormalIconName(Function f);
        string GetPressedIconName(Function f);
        string GetWorkflowCategoryIconName(Function f);
        string GetBasketinHighlightIconName();
    }
}
