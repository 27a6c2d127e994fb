/*
 * Lazily yields, in enum order, the advanced-setting categories to show for a device's display
 * capabilities and setting mode. Each enum value goes through one rule chain. Some values need a
 * workflow mode, some need that and a high-end model, three always appear, and Automatic and Image
 * depend on capability flags. Values matched by no branch are skipped.
 */
using System;
using System.Collections.Generic;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.Services
{
    public class AdvancedScanSettingCategoryService : IAdvancedScanSettingCategoryService
    {
        public IEnumerable<AdvancedScanSettingCategory> GetCategoryList(UIScanDisplayCapability capability, ScanParametersPanelViewModel.ScanSettingMode mode, DeviceInfoCapability deviceInfoCapability)
        {
            // Save-related tabs exist only in the two workflow-setting modes.
            var needs_save_tabs = mode == ScanParametersPanelViewModel.ScanSettingMode.AdvancedSetting_WorkflowSetting || mode == ScanParametersPanelViewModel.ScanSettingMode.AdvancedSetting_AnotherWorkflowSetting;

            // Enum.GetValues returns the values sorted by numeric value. Because this is an
            // iterator, the loop body runs only as the caller enumerates.
            foreach (Enum attribute in Enum.GetValues(typeof(AdvancedScanSettingCategory)))
            {
                var targetAttribute = (AdvancedScanSettingCategory)attribute;
                // deviceInfoCapability is read here only when needs_save_tabs is true, so a null
                // capability passes in non-workflow modes. SaveDestination and FileName need only
                // the workflow mode. The three size/format/resolution values always appear. Image
                // needs thick text together with dot-text combine, or noise reduction, or ruled
                // line removal.
                if (targetAttribute == AdvancedScanSettingCategory.Start || targetAttribute == AdvancedScanSettingCategory.SavedPreviewRecovery || targetAttribute == AdvancedScanSettingCategory.OpenWithApplication) { if (needs_save_tabs && deviceInfoCapability.IsHighEndModel) { yield return targetAttribute; } }
                else if (targetAttribute == AdvancedScanSettingCategory.SaveDestination || targetAttribute == AdvancedScanSettingCategory.FileName) { if (needs_save_tabs) { yield return targetAttribute; } }
                else if (targetAttribute == AdvancedScanSettingCategory.OriginalSize || targetAttribute == AdvancedScanSettingCategory.Format || targetAttribute == AdvancedScanSettingCategory.Resolution) { yield return targetAttribute; }
                else if (targetAttribute == AdvancedScanSettingCategory.Automatic)
                {
                    // Resolved for every Automatic value, even when the first capability check
                    // alone decides.
                    var deviceTableService = Mvx.Resolve<IDeviceTableService>();
                    // Any one of the six feature flags shows Automatic. Otherwise it hides only in
                    // preset or workflow-setting mode when the device table disables two-in-one
                    // scan for push scan. Example: AnotherWorkflowSetting mode with no flags is
                    // yielded without consulting the table.
                    if (capability.CanMultiFeedDetection || capability.CanCarrieSheet || capability.CanADFPlasticCard || capability.CanCardSlotPlasticCard || capability.CanContinuousScan || capability.CanADF600DPIPlasticCard) { yield return targetAttribute; }
                    else if (!(mode == ScanParametersPanelViewModel.ScanSettingMode.PresetMode || mode == ScanParametersPanelViewModel.ScanSettingMode.AdvancedSetting_WorkflowSetting) || !deviceTableService.ShouldDisableTwoinoneScanForPushScan(deviceInfoCapability)) { yield return targetAttribute; }
                }
                else if (targetAttribute == AdvancedScanSettingCategory.Image) { if ((capability.CanThickText && capability.CanDotTextCombine) || capability.CanNoiseReduction || capability.CanRuledLineRemoval) { yield return targetAttribute; } }
            }
        }
    }
}
