/*
 * Turns a stored ScanParam into a UIScanSetting for the screen. It checks four values against a
 * UIScanCapability and copies the rest of the advanced and image quality options across. Color,
 * resolution, duplex and document size each go through Supported, which keeps a value the device
 * lists or else falls back to the device's first value.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Element;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// スキャン設定をデバイスが選ばせる値に直す
    /// </summary>
    public class ScanSettingValidator
    {
        /// <summary>
        /// 設定を画面の設定にする。デバイスが持たない色、解像度、両面、原稿サイズは、デバイスの最初の値にする
        /// (デバイスが値を示さない項目はそのまま)
        /// </summary>
        public UIScanSetting Validate(ScanParam param, UIScanCapability capability)
        {
            var advanced = param.ScanAdvancedSettings;
            var quality = param.ScanImageQualityOption;
            // Auto detection stays on only if the setting asks for it and the device can do it;
            // when it is on, the document size is kept without checking it against the device
            // list.
            var isAutoDetection = advanced.AutoSizeDetection && capability.CanAutoDetection;
            // Bleed-through removal and background removal share one flag and one level, and
            // SmoothingType chooses which one is on, so at most one is true and both levels equal
            // SmoothingLevel. Drop-out is on for any DropColor except NoDropOut, and multi-feed
            // detection for any mode except Off. The rotation language is the first one listed, or
            // an empty string, and BwThreshold is cast to int.
            return new UIScanSetting
            {
                ScanColorType = Supported(param.ScanColorType, capability.ScanColorTypeList),
                Resolution = Supported(param.Resolution, capability.ResolutionList),
                Duplex = Supported(param.Duplex, capability.DuplexList),
                IsAutoDetection = isAutoDetection,
                DocumentSize = isAutoDetection ? param.ScanDocument.DocumentSize : Supported(param.ScanDocument.DocumentSize, capability.DocumentSizeList),
                ShouldDiscardBlankPage = advanced.AutoDiscardBlank,
                AutoDiscardBlankLevel = advanced.AutoDiscardBlankLevel,
                ShouldAdjustSkewedPage = advanced.AutoDeskew,
                ShouldAdjustRotatedPage = advanced.AutoRotate,
                ShouldAdjustRotatedPageLanguage = advanced.AutoRotateLanguagesList.FirstOrDefault() ?? string.Empty,
                DetectPageEnd = advanced.DetectPageEnd,
                ShouldBleedThroughRemoval = advanced.SmoothingFlag && advanced.SmoothingType == ScanAdvancedOption.Types.SmoothingType.Blur,
                BleedThroughRemovalLevel = advanced.SmoothingLevel,
                ShouldBackgroundRemoval = advanced.SmoothingFlag && advanced.SmoothingType == ScanAdvancedOption.Types.SmoothingType.Color,
                BackgroundRemovalLevel = advanced.SmoothingLevel,
                EdgeFillFlag = advanced.EdgeFillFlag,
                EdgeFillRect = advanced.EdgeFillRect,
                EdgeFillRectLeft = advanced.EdgeFillRect.Left,
                EdgeFillRectTop = advanced.EdgeFillRect.Top,
                EdgeFillRectRight = advanced.EdgeFillRect.Right,
                EdgeFillRectBottom = advanced.EdgeFillRect.Bottom,
                EdgeFillColor = advanced.EdgeFillColor,
                ShouldDropOutColor = advanced.ScanDropColor != ScanAdvancedOption.Types.DropColor.NoDropOut,
                DropColor = advanced.ScanDropColor,
                DropOutCustmColor = advanced.DropOutCustomColor,
                ShouldEdgeEnhancement = advanced.EdgeEnhanceFlag,
                EdgeEnhancementLevel = advanced.EdgeEnhanceLevel,
                ShouldDotTextCombine = advanced.DotTextCombine,
                ShouldThickText = advanced.ThickTextFlag,
                ThickTextLevel = advanced.ThickTextLevel,
                ShouldMultiFeedDetection = advanced.ScanDoubleFeedDetection != ScanAdvancedOption.Types.ScanDoubleFeedDetection.ScanDoubleFeedDetectionOff,
                AutoColorToneAdjustment = quality.AutoColorTone,
                Brightness = quality.Brightness,
                Contrast = quality.Contrast,
                Shadow = quality.Shadow,
                Highlight = quality.Highlight,
                Gamma = quality.Gamma,
                ErrorDiffusionBrightness = quality.ErrorDiffusionBrightness,
                ErrorDiffusionContrast = quality.ErrorDiffusionContrast,
                BWThresholdAdjustmentLevel = (int)quality.BwThreshold,
            };
        }

        private static T Supported<T>(T value, IList<T> supported)
        {
            // An empty list means the device gives no choices, so the value passes through. With
            // the list 300, 600 and the value 200 the result is 300, while 600 stays 600.
            return supported.Count == 0 || supported.Contains(value) ? value : supported[0];
        }
    }
}
