/*
 * Checks a scan display setting against what the device can do and produces a corrected setting.
 * Each optional feature that is on but unsupported is switched off, and ShouldForceUpdate is set.
 * When the feature has a display name, that name is recorded for the user. The letter/legal mix
 * check uses the model table instead of the capability object.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 詳細スキャン設定の確認の結果
    /// </summary>
    public class AdvancedScanSettingValidity
    {
        /// <summary> 直した設定で置き換えなければならないか </summary>
        public bool ShouldForceUpdate { get; set; }

        /// <summary> 使える機能だけにした設定 </summary>
        public UIScanDisplaySetting ValidSetting { get; set; }

        /// <summary> 止めた機能の表示名(表示名のある項目のみ) </summary>
        public IList<string> InvalidSettingNames { get; } = new List<string>();
    }

    /// <summary>
    /// 詳細スキャン設定を、デバイスが持つ機能だけにする
    /// </summary>
    public static class AdvancedScanSettingValidator
    {
        /// <summary>
        /// デバイスが持たない機能が入っていれば切り、ShouldForceUpdate を立てる。レター/リーガル混載は機種表で止められた機種では切る
        /// </summary>
        public static AdvancedScanSettingValidity CheckValidity(UIScanDisplayCapability capability, UIScanDisplaySetting setting,
            DeviceInfoCapability deviceInfo, IDisplayNameService displayNameService)
        {
            var result = new AdvancedScanSettingValidity();
            // All changes go to this new instance built from setting. ValidSetting is set to it
            // even when nothing was turned off.
            var valid = new UIScanDisplaySetting(setting);

            // Acts only when a feature is on and unavailable. A feature that is already off is
            // never touched, whatever the device supports.
            void TurnOff(bool isOn, bool isAvailable, System.Action off, SettingType? settingType)
            {
                if (isOn && !isAvailable)
                {
                    off();
                    result.ShouldForceUpdate = true;
                    // A feature passed with a null type is turned off without adding a name. For
                    // example, multi-feed detection only sets ShouldForceUpdate.
                    if (settingType.HasValue)
                    {
                        result.InvalidSettingNames.Add(displayNameService.Get(settingType.Value));
                    }
                }
            }

            TurnOff(valid.ShouldMultiFeedDetection, capability.CanMultiFeedDetection, () => valid.ShouldMultiFeedDetection = false, null);
            TurnOff(valid.ShouldCarrieSheet, capability.CanCarrieSheet, () => valid.ShouldCarrieSheet = false, SettingType.InsertAndEject);
            // Plastic card stays allowed if either the ADF or the card slot supports it.
            TurnOff(valid.ShouldPlasticCard, capability.CanADFPlasticCard || capability.CanCardSlotPlasticCard, () => valid.ShouldPlasticCard = false, SettingType.Thickness);
            TurnOff(valid.ShouldContinuousScan, capability.CanContinuousScan, () => valid.ShouldContinuousScan = false, null);
            TurnOff(valid.ShouldNoiseReduction, capability.CanNoiseReduction, () => valid.ShouldNoiseReduction = false, null);
            TurnOff(valid.ShouldRuledLineRemoval, capability.CanRuledLineRemoval, () => valid.ShouldRuledLineRemoval = false, null);
            TurnOff(valid.ShouldThickText, capability.CanThickText, () => valid.ShouldThickText = false, null);
            TurnOff(valid.ShouldDotTextCombine, capability.CanDotTextCombine, () => valid.ShouldDotTextCombine = false, null);
            // Availability is the negation of the model table's disable flag. A null deviceInfo
            // passes a null model name to that table.
            TurnOff(valid.ShouldLetterLegalMix, !new DeviceTableService().ShouldDisableLetterLegalMixMode(deviceInfo?.ModelName), () => valid.ShouldLetterLegalMix = false, SettingType.LetterLegalMix);

            result.ValidSetting = valid;
            return result;
        }
    }
}
