/*
 * Holds every scan option the screens edit as flat public properties, and turns them into the
 * ScanParam that a scan is run with. The copy constructor uses reflection over all writable public
 * properties, so a property added here is copied with no extra code. GetScanParam builds three
 * objects with builders: advanced options, image quality options, and the top-level parameters.
 * The top-level parameters wrap the other two together with color type, duplex, resolution and the
 * document size. Several options are derived rather than copied. Examples are auto size detection,
 * smoothing, drop-out color, double-feed detection and the black-and-white threshold.
 */
using System.Linq;
using System.Reflection;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面で扱うスキャン設定
    /// </summary>
    public class UIScanSetting
    {
        public UIScanSetting()
        {
        }

        /// <summary>
        /// 別の設定の値をすべて写した設定
        /// </summary>
        public UIScanSetting(UIScanSetting setting)
        {
            // The property list comes from typeof(UIScanSetting), not from the runtime type, so a
            // derived class's own properties are not copied. Read-only properties are filtered out
            // because SetValue on them would throw. Reference-typed values are assigned, not
            // cloned. A null setting makes GetValue throw.
            foreach (var property in typeof(UIScanSetting).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
            {
                // Each property is read from the source and written to this instance in one pass,
                // so the order of properties does not matter.
                property.SetValue(this, property.GetValue(setting));
            }
        }

        /// <summary> 原稿サイズを自動で検知するか </summary>
        public bool IsAutoDetection { get; set; }

        /// <summary>
        /// GetScanParam always sends this size in ScanDocument, even when auto detection is on.
        /// </summary>
        public DocumentSize DocumentSize { get; set; }

        /// <summary> 文字を太くするか </summary>
        public bool ShouldThickText { get; set; }

        /// <summary>
        /// Sent as the thick text level even when ShouldThickText is false.
        /// </summary>
        public int ThickTextLevel { get; set; }

        /// <summary> ドットの文字をつなげるか </summary>
        public bool ShouldDotTextCombine { get; set; }

        public ScanColorType ScanColorType { get; set; }
        public Duplex Duplex { get; set; }
        public Resolution Resolution { get; set; }
        public bool ShouldDiscardBlankPage { get; set; }
        public int AutoDiscardBlankLevel { get; set; }
        public bool ShouldAdjustRotatedPage { get; set; }
        /// <summary>
        /// Starts empty rather than null. GetScanParam adds an auto-rotate language only when this
        /// is non-empty.
        /// </summary>
        public string ShouldAdjustRotatedPageLanguage { get; set; } = string.Empty;
        public bool ShouldAdjustSkewedPage { get; set; }
        public bool DetectPageEnd { get; set; }
        public bool EdgeFillFlag { get; set; }
        public ScanAdvancedOption.Types.FillColor EdgeFillColor { get; set; }
        public EdgeRectSize EdgeFillRect { get; set; }
        public bool EdgeCutFlag { get; set; }
        public EdgeRectSize EdgeCutRect { get; set; }
        public float EdgeFillRectBottom { get; set; }
        public float EdgeFillRectLeft { get; set; }
        public float EdgeFillRectRight { get; set; }
        public float EdgeFillRectTop { get; set; }
        public int Brightness { get; set; }
        public int Contrast { get; set; }
        /// <summary>
        /// Bleed-through removal and background removal share one smoothing setting in
        /// GetScanParam, and background removal wins when both are on.
        /// </summary>
        public bool ShouldBleedThroughRemoval { get; set; }
        public int BleedThroughRemovalLevel { get; set; }
        public bool ShouldBackgroundRemoval { get; set; }
        public int BackgroundRemovalLevel { get; set; }
        public bool ShouldColorToneAdjustment { get; set; }
        public bool AutoColorToneAdjustment { get; set; }
        public int Shadow { get; set; }
        public float Gamma { get; set; }
        public int Highlight { get; set; }
        public bool ShouldErrorDiffusionToneAdjustment { get; set; }
        public int ErrorDiffusionBrightness { get; set; }
        public int ErrorDiffusionContrast { get; set; }
        /// <summary>
        /// GetScanParam clamps negative values to 0 before casting to uint.
        /// </summary>
        public int BWThresholdAdjustmentLevel { get; set; }
        public bool ShouldDropOutColor { get; set; }
        /// <summary>
        /// Sent only while ShouldDropOutColor is true; otherwise NoDropOut is sent.
        /// </summary>
        public ScanAdvancedOption.Types.DropColor DropColor { get; set; }
        public DropOutCustomColor DropOutCustmColor { get; set; }
        public bool ShouldEdgeEnhancement { get; set; }
        public int EdgeEnhancementLevel { get; set; }
        public bool ShouldMoireRemoval { get; set; }
        public bool ShouldMoireFilter { get; set; }
        public int MoireFilterLevel { get; set; }
        public bool ShouldMultiFeedDetection { get; set; }
        public bool ShouldColorProfile { get; set; }
        public bool ShouldCarrieSheet { get; set; }
        public bool ShouldPlasticCard { get; set; }
        public int PlasticCardScan2in1Method { get; set; }
        public bool PlasticCardInvertBack { get; set; }
        public ScanAdvancedOption.Types.RotateDegree PlasticCardModeRotateDegree { get; set; }
        public bool ShouldContinuousScan { get; set; }
        public bool ShouldElravoTwoInOneScan { get; set; }
        public int ElravoScanTwoinoneMethod { get; set; }
        public bool ShouldLetterLegalMix { get; set; }
        public bool ShouldLowSpeed { get; set; }
        public int LowSpeedModeDelayTime { get; set; }
        public bool ShowDiscardedBlankPagesCount { get; set; }
        public ScanAdvancedOption.Types.RotateDegree ManualRotateDegree { get; set; }
        public bool ShouldPunchHoleRemoval { get; set; }
        public ScanAdvancedOption.Types.FillColor PunchHoleRemovalFillColor { get; set; }
        public int AutoColorDetectAdjustmentColorLevel { get; set; }
        public int AutoColorDetectAdjustmentMonoGrayLevel { get; set; }
        public bool ShouldImprinter { get; set; }
        public int ImprinterPrintPage { get; set; }
        public string ImprinterString { get; set; } = string.Empty;
        public bool ImprinterUseEnglishCalendar { get; set; }
        public bool ImprinterIsAdvancedRule { get; set; }
        public int ImprinterPosition { get; set; }
        public int ImprinterCustomPositionX { get; set; }
        public int ImprinterCustomPositionY { get; set; }
        public ScanAdvancedOption.Types.RotateDegree ImprinterRotateDegree { get; set; }
        public string ImprinterFont { get; set; } = string.Empty;
        public int ImprinterFontSize { get; set; }
        public int ImprinterStyle { get; set; }
        public int ImprinterBrightness { get; set; }
        public int ImprinterTransparency { get; set; }
        public bool ShouldBlackWhiteInversion { get; set; }
        public bool ShouldNoiseReduction { get; set; }
        public int NoiseReductionLevel { get; set; }
        public bool ShouldRuledLineRemoval { get; set; }
        public int RuledLineRemovalDirection { get; set; }
        public int RuledLineRemovalMinLength { get; set; }
        public int RuledLineRemovalDashLength { get; set; }
        public bool ContinuousScanResumeTimingIsAuto { get; set; }
        public int ContinuousScanTimeOut { get; set; }
        public int ContinuousScanFeedDelay { get; set; }
        public bool ShouldSingleScan { get; set; }
        public IndexFileSetting IndexFileSetting { get; set; }
        public bool ShouldScan1To2 { get; set; }
        public int Scan1To2Method { get; set; }
        public MetadataSetting MetadataSetting { get; set; }
        public SeparationSetting SeparationSetting { get; set; }
        /// <summary>
        /// スキャンの実行に使う形にする(どのプリセットでも同じ変換)
        /// </summary>
        public ScanParam GetScanParam(UIScanCapability capability, PresetSettingType presetSettingType)
        {
            // Auto size detection is requested only when both the user setting and the capability
            // allow it; IsAutoDetection true with CanAutoDetection false sends false. For
            // smoothing, both removals on gives type Color at BackgroundRemovalLevel. Only
            // bleed-through on gives Blur at BleedThroughRemovalLevel. Neither on sends flag
            // false, still with Blur and BleedThroughRemovalLevel. Double-feed detection maps true
            // to Normal and false to Off.
            var advanced = ScanAdvancedOption.CreateBuilder()
                .SetAutoSizeDetection(IsAutoDetection && capability.CanAutoDetection)
                .SetAutoDiscardBlank(ShouldDiscardBlankPage)
                .SetAutoDiscardBlankLevel(AutoDiscardBlankLevel)
                .SetAutoDeskew(ShouldAdjustSkewedPage)
                .SetAutoRotate(ShouldAdjustRotatedPage)
                .SetDetectPageEnd(DetectPageEnd)
                .SetSmoothingFlag(ShouldBleedThroughRemoval || ShouldBackgroundRemoval)
                .SetSmoothingType(ShouldBackgroundRemoval ? ScanAdvancedOption.Types.SmoothingType.Color : ScanAdvancedOption.Types.SmoothingType.Blur)
                .SetSmoothingLevel(ShouldBackgroundRemoval ? BackgroundRemovalLevel : BleedThroughRemovalLevel)
                .SetEdgeFillFlag(EdgeFillFlag)
                .SetEdgeFillRect(EdgeFillRect)
                .SetEdgeFillColor(EdgeFillColor)
                .SetScanDropColor(ShouldDropOutColor ? DropColor : ScanAdvancedOption.Types.DropColor.NoDropOut)
                .SetDropOutCustomColor(DropOutCustmColor)
                .SetEdgeEnhanceFlag(ShouldEdgeEnhancement)
                .SetEdgeEnhanceLevel(EdgeEnhancementLevel)
                .SetDotTextCombine(ShouldDotTextCombine)
                .SetThickTextFlag(ShouldThickText)
                .SetThickTextLevel(ThickTextLevel)
                .SetScanDoubleFeedDetection(ShouldMultiFeedDetection ? ScanAdvancedOption.Types.ScanDoubleFeedDetection.ScanDoubleFeedDetectionNormal : ScanAdvancedOption.Types.ScanDoubleFeedDetection.ScanDoubleFeedDetectionOff);
            // A null or empty language leaves the builder's language list untouched.
            if (!string.IsNullOrEmpty(ShouldAdjustRotatedPageLanguage))
            {
                advanced.AddAutoRotateLanguages(ShouldAdjustRotatedPageLanguage);
            }
            // Math.Max guards the uint cast. A level of -5 becomes 0 instead of wrapping to a
            // value near uint.MaxValue.
            var quality = ScanImageQualityOption.CreateBuilder()
                .SetAutoColorTone(AutoColorToneAdjustment)
                .SetBrightness(Brightness)
                .SetContrast(Contrast)
                .SetShadow(Shadow)
                .SetHighlight(Highlight)
                .SetGamma(Gamma)
                .SetErrorDiffusionBrightness(ErrorDiffusionBrightness)
                .SetErrorDiffusionContrast(ErrorDiffusionContrast)
                .SetBwThreshold((uint)System.Math.Max(0, BWThresholdAdjustmentLevel));
            // The nested builders are built here, so any step added to advanced or quality after
            // this point would not reach the result.
            return ScanParam.CreateBuilder()
                .SetScanColorType(ScanColorType)
                .SetDuplex(Duplex)
                .SetResolution(Resolution)
                .SetScanDocument(ScanDocument.CreateBuilder().SetDocumentSize(DocumentSize).Build())
                .SetScanAdvancedSettings(advanced.Build())
                .SetScanImageQualityOption(quality.Build())
                .Build();
        }
    }
}
