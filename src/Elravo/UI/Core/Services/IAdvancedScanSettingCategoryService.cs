/*
 * Declares one query that picks the categories of the advanced scan settings from three inputs:
 * the display capability, the settings mode nested in ScanParametersPanelViewModel, and the device
 * capability.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 詳細スキャン設定で表示するカテゴリー
    /// </summary>
    public interface IAdvancedScanSettingCategoryService
    {
        IEnumerable<AdvancedScanSettingCategory> GetCategoryList(UIScanDisplayCapability capability, ScanParametersPanelViewModel.ScanSettingMode mode, DeviceInfoCapability deviceInfoCapability);
    }
}
