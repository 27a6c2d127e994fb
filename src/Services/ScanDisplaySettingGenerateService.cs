/*
 * Converts a scan setting into the display setting object the UI shows, and back again. Generate
 * builds a new display setting field by field. The document size and the text enhancement are
 * derived, and every other value is assigned straight from the source property of the same name.
 * GenerateBack goes the other way: it casts the display setting and passes the result to a
 * UIScanSetting constructor. Both methods reject null input before touching any field, and the
 * class keeps no state between calls.
 */
using System;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// The class holds no fields, so one instance can serve any number of conversions.
    /// </summary>
    public class ScanDisplaySettingGenerateService : IScanDisplaySettingGenerateService
    {
        /// <summary>
        /// Returns a new UIScanDisplaySetting on each call, filled in from setting.
        /// </summary>
        public UIScanDisplaySetting Generate(UIScanSetting setting)
        {
            // A null setting throws ArgumentNullException, with no parameter name, before any
            // display object is created.
            if (setting == null)
            {
                throw new ArgumentNullException();
            }

            UIScanDisplaySetting uiScanDisplaySetting = new UIScanDisplaySetting();
            // Auto detection takes priority over the stored size. When IsAutoDetection is true,
            // DocumentSize is not read at all and the auto-detection size is used; only when it is
            // false does DocumentSize pick the standard size.
            uiScanDisplaySetting.UIDocumentSize = setting.IsAutoDetection
                                                  ? UIDocumentSize.CreateAutoDetectionSize()
                                                  : UIDocumentSize.CreateStandardSize(setting.DocumentSize);
            // Text enhancement is the one value built from the whole setting rather than copied
            // from a single property, so it is derived here from setting as passed in.
            uiScanDisplaySetting.UITextEnhancement = UITextEnhancement.CreateUITextEnhancement(setting);
            // From here on, each property is copied one to one by the same name. A property added
            // later needs its own line here, or the display setting keeps whatever value a new
            // UIScanDisplaySetting starts with.
            uiScanDisplaySetting.ScanColorType = setting.ScanColorType;
            uiScanDisplaySetting.Duplex = setting.Duplex;
            uiScanDisplaySetting.Resolution = setting.Resolution;
            uiScanDisplaySetting.ShouldDiscardBlankPage = setting.ShouldDiscardBlankPage;
            uiScanDisplaySetting.AutoDiscardBlankLevel = setting.AutoDiscardBlankLevel;
            uiScanDisplaySetting.ShouldAdjustRotatedPage = setting.ShouldAdjustRotatedPage;
            uiScanDisplaySetting.ShouldAdjustRotatedPageLanguage = setting.ShouldAdjustRotatedPageLanguage;
            uiScanDisplaySetting.ShouldAdjustSkewedPage = setting.ShouldAdjustSkewedPage;
            uiScanDisplaySetting.DetectPageEnd = setting.DetectPageEnd;
            uiScanDisplaySetting.EdgeFillFlag = setting.EdgeFillFlag;
            uiScanDisplaySetting.EdgeFillColor = setting.EdgeFillColor;
            // The edge fill is copied both as one rectangle and as four separate side values. Both
            // forms are passed through as they are, and this method does not check that they
            // agree.
            uiScanDisplaySetting.EdgeFillRect = setting.EdgeFillRect;
            uiScanDisplaySetting.EdgeCutFlag = setting.EdgeCutFlag;
            uiScanDisplaySetting.EdgeCutRect = setting.EdgeCutRect;
            uiScanDisplaySetting.EdgeFillRectBottom = setting.EdgeFillRectBottom;
            uiScanDisplaySetting.EdgeFillRectLeft = setting.EdgeFillRectLeft;
            uiScanDisplaySetting.EdgeFillRectRight = setting.EdgeFillRectRight;
            uiScanDisplaySetting.EdgeFillRectTop = setting.EdgeFillRectTop;
            uiScanDisplaySetting.Brightness = setting.Brightness;
            uiScanDisplaySetting.Contrast = setting.Contrast;
            uiScanDisplaySetting.ShouldBleedThroughRemoval = setting.ShouldBleedThroughRemoval;
            uiScanDisplaySetting.BleedThroughRemovalLevel = setting.BleedThroughRemovalLevel;
            uiScanDisplaySetting.ShouldBackgroundRemoval = setting.ShouldBackgroundRemoval;
            uiScanDisplaySetting.BackgroundRemovalLevel = setting.BackgroundRemovalLevel;
            uiScanDisplaySetting.ShouldColorToneAdjustment = setting.ShouldColorToneAdjustment;
            uiScanDisplaySetting.AutoColorToneAdjustment = setting.AutoColorToneAdjustment;
            uiScanDisplaySetting.Shadow = setting.Shadow;
            uiScanDisplaySetting.Gamma = setting.Gamma;
            uiScanDisplaySetting.Highlight = setting.Highlight;
            uiScanDisplaySetting.ShouldErrorDiffusionToneAdjustment = setting.ShouldErrorDiffusionToneAdjustment;
            uiScanDisplaySetting.ErrorDiffusionBrightness = setting.ErrorDiffusionBrightness;
            uiScanDisplaySetting.ErrorDiffusionContrast = setting.ErrorDiffusionContrast;
            uiScanDisplaySetting.BWThresholdAdjustmentLevel = setting.BWThresholdAdjustmentLevel;
            uiScanDisplaySetting.ShouldDropOutColor = setting.ShouldDropOutColor;
            uiScanDisplaySetting.DropColor = setting.DropColor;
            uiScanDisplaySetting.DropOutCustmColor = setting.DropOutCustmColor;
            uiScanDisplaySetting.ShouldEdgeEnhancement = setting.ShouldEdgeEnhancement;
            uiScanDisplaySetting.EdgeEnhancementLevel = setting.EdgeEnhancementLevel;
            uiScanDisplaySetting.ShouldMoireRemoval = setting.ShouldMoireRemoval;
            uiScanDisplaySetting.ShouldMoireFilter = setting.ShouldMoireFilter;
            uiScanDisplaySetting.MoireFilterLevel = setting.MoireFilterLevel;
            uiScanDisplaySetting.ShouldMultiFeedDetection = setting.ShouldMultiFeedDetection;
            uiScanDisplaySetting.ShouldColorProfile = setting.ShouldColorProfile;
            uiScanDisplaySetting.ShouldCarrieSheet = setting.ShouldCarrieSheet;
            uiScanDisplaySetting.ShouldPlasticCard = setting.ShouldPlasticCard;
            uiScanDisplaySetting.PlasticCardScan2in1Method = setting.PlasticCardScan2in1Method;
            uiScanDisplaySetting.PlasticCardInvertBack = setting.PlasticCardInvertBack;
            uiScanDisplaySetting.PlasticCardModeRotateDegree = setting.PlasticCardModeRotateDegree;
            uiScanDisplaySetting.ShouldContinuousScan = setting.ShouldContinuousScan;
            uiScanDisplaySetting.ShouldElravoTwoInOneScan = setting.ShouldElravoTwoInOneScan;
            uiScanDisplaySetting.ElravoScanTwoinoneMethod = setting.ElravoScanTwoinoneMethod;
            uiScanDisplaySetting.ShouldLetterLegalMix = setting.ShouldLetterLegalMix;
            uiScanDisplaySetting.ShouldLowSpeed = setting.ShouldLowSpeed;
            uiScanDisplaySetting.LowSpeedModeDelayTime = setting.LowSpeedModeDelayTime;
            uiScanDisplaySetting.ShowDiscardedBlankPagesCount = setting.ShowDiscardedBlankPagesCount;
            uiScanDisplaySetting.ManualRotateDegree = setting.ManualRotateDegree;
            uiScanDisplaySetting.ShouldPunchHoleRemoval = setting.ShouldPunchHoleRemoval;
            uiScanDisplaySetting.PunchHoleRemovalFillColor = setting.PunchHoleRemovalFillColor;
            uiScanDisplaySetting.AutoColorDetectAdjustmentColorLevel = setting.AutoColorDetectAdjustmentColorLevel;
            uiScanDisplaySetting.AutoColorDetectAdjustmentMonoGrayLevel = setting.AutoColorDetectAdjustmentMonoGrayLevel;
            uiScanDisplaySetting.ShouldImprinter = setting.ShouldImprinter;
            uiScanDisplaySetting.ImprinterPrintPage = setting.ImprinterPrintPage;
            uiScanDisplaySetting.ImprinterString = setting.ImprinterString;
            uiScanDisplaySetting.ImprinterUseEnglishCalendar = setting.ImprinterUseEnglishCalendar;
            uiScanDisplaySetting.ImprinterIsAdvancedRule = setting.ImprinterIsAdvancedRule;
            uiScanDisplaySetting.ImprinterPosition = setting.ImprinterPosition;
            uiScanDisplaySetting.ImprinterCustomPositionX = setting.ImprinterCustomPositionX;
            uiScanDisplaySetting.ImprinterCustomPositionY = setting.ImprinterCustomPositionY;
            uiScanDisplaySetting.ImprinterRotateDegree = setting.ImprinterRotateDegree;
            uiScanDisplaySetting.ImprinterFont = setting.ImprinterFont;
            uiScanDisplaySetting.ImprinterFontSize = setting.ImprinterFontSize;
            uiScanDisplaySetting.ImprinterStyle = setting.ImprinterStyle;
            uiScanDisplaySetting.ImprinterBrightness = setting.ImprinterBrightness;
            uiScanDisplaySetting.ImprinterTransparency = setting.ImprinterTransparency;
            uiScanDisplaySetting.ShouldBlackWhiteInversion = setting.ShouldBlackWhiteInversion;
            uiScanDisplaySetting.ShouldNoiseReduction = setting.ShouldNoiseReduction;
            uiScanDisplaySetting.NoiseReductionLevel = setting.NoiseReductionLevel;
            uiScanDisplaySetting.ShouldRuledLineRemoval = setting.ShouldRuledLineRemoval;
            uiScanDisplaySetting.RuledLineRemovalDirection = setting.RuledLineRemovalDirection;
            uiScanDisplaySetting.RuledLineRemovalMinLength = setting.RuledLineRemovalMinLength;
            uiScanDisplaySetting.RuledLineRemovalDashLength = setting.RuledLineRemovalDashLength;
            uiScanDisplaySetting.ShouldContinuousScan = setting.ShouldContinuousScan;
            // The continuous-scan resume timing, timeout and feed delay are copied without any
            // range check in this method.
            uiScanDisplaySetting.ContinuousScanResumeTimingIsAuto = setting.ContinuousScanResumeTimingIsAuto;
            uiScanDisplaySetting.ContinuousScanTimeOut = setting.ContinuousScanTimeOut;
            uiScanDisplaySetting.ContinuousScanFeedDelay = setting.ContinuousScanFeedDelay;
            uiScanDisplaySetting.ShouldSingleScan = setting.ShouldSingleScan;
            // IndexFileSetting, MetadataSetting and SeparationSetting are assigned as whole
            // values, not rebuilt. If they are reference types, the source and the display setting
            // then point at the same objects.
            uiScanDisplaySetting.IndexFileSetting = setting.IndexFileSetting;
            uiScanDisplaySetting.ShouldScan1To2 = setting.ShouldScan1To2;
            uiScanDisplaySetting.Scan1To2Method = setting.Scan1To2Method;
            uiScanDisplaySetting.MetadataSetting = setting.MetadataSetting;
            uiScanDisplaySetting.SeparationSetting = setting.SeparationSetting;
            return uiScanDisplaySetting;
        }

        /// <summary>
        /// Converts back by casting the display setting to UIScanSetting and passing the result to
        /// a UIScanSetting constructor, so the caller gets a newly created object rather than the
        /// display setting instance itself.
        /// </summary>
        public UIScanSetting GenerateBack(UIScanDisplaySetting displaySetting)
        {
            // Null input throws ArgumentNullException, as in Generate.
            if (displaySetting == null)
            {
                throw new ArgumentNullException();
            }

            // The cast runs before the constructor, and nothing here catches a failure in either,
            // so any exception reaches the caller.
            return new UIScanSetting((UIScanSetting)displaySetting);
        }
    }
}
