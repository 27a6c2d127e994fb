/*
 * Turns setting values, screen items and workflow parts into display text, and for some of them
 * into AutomationID strings. Get is overloaded by parameter type. GetAutomationID covers scan
 * actions, multi actions, file types, document sizes, color types, resolutions, duplex and
 * advanced setting categories. Every size lookup (media size, document size, copy paper size and
 * copy paper size scale) takes an ILocalizeService as a second argument.
 */
using System;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ValueObjects.WorkflowHandling;
using Elravo.UI.Core.ViewModels;
using FileType = Elravo.UI.Core.ValueObjects.FileType;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 設定値や画面の項目の表示名と AutomationID
    /// </summary>
    public interface IDisplayNameService
    {
        /// <summary>
        /// Receives the enum value, so Function aliases that share a number, such as Service and
        /// Subscription, get the same text.
        /// </summary>
        String Get(Function function);
        String Get(PrintMediaType mediaType);
        String Get(MediaSize mediaSize, ILocalizeService localizeService);
        String GetBorderless(Boolean borderless);
        /// <summary>
        /// Words a boolean parameter of a workflow; the borderless flag has its own GetBorderless
        /// above.
        /// </summary>
        String GetWorkFlowBooleanParam(Boolean param);
        String Get(LayoutType layoutType);
        String Get(Duplex duplex);
        String GetCardSlotDuplexON();
        String Get(PrintColor printColorType);
        String Get(PrintQualityType printQualityType);
        String Get(SettingType settingType);
        String Get(Pages page);
        String Get(ScanAction action);
        String GetAutomationID(ScanAction action);
        String GetAutomationID(ScanActionMulti actionMulti);
        String Get(ScanActionMulti actionMulti);
        String Get(MacroPreset macroPreset);
        /// <summary>
        /// In this file FileType means the ValueObjects type, set by the using alias at the top.
        /// </summary>
        String Get(FileType fileType);
        String GetAutomationID(FileType fileType);
        String Get(UIDocumentSize documentSize, ILocalizeService localizeService);
        String GetAutomationID(UIDocumentSize documentSize);
        String GetAutomationID(ScanColorType scanColorType);
        String GetAutomationID(Resolution resolution);
        String GetAutomationID(Duplex duplex);
        String Get(ScanColorType scanColorType);
        String Get(Resolution resolution);
        String Get(DeviceSelectState deviceSelectState);
        String Get(DialogType dialogType);
        String Get(InformationCategory informationCategory);
        String Get(InformationType informationType);
        /// <summary>
        /// The three OCR lookups take the same language ID string and give, in order, the English
        /// full name, a plain name and a translated name.
        /// </summary>
        String GetOCRLanguageFullNameOfEnglish(String languageID);
        String GetOCRLanguage(String languageID);
        String GetTranslatedOCRLanguage(String languageID);
        String Get(AdvancedScanSettingCategory advancedScanSettingCategory);
        String GetAutomationID(AdvancedScanSettingCategory advancedScanSettingCategory);
        /// <summary>
        /// Picks the supply cartridge label by the nested DeviceCategory of DeviceInfoCapability.
        /// </summary>
        String GetSupplyCartridgeLabel(DeviceInfoCapability.Types.DeviceCategory category);
        String Get(PDFCompatibility compatibility);
        String Get(TiffCompressionType type);
        String Get(FileActionSetting.Types.FileActionType type);
        /// <summary>
        /// For the ADF, the plastic card fixed setting text depends only on whether 1-to-2
        /// completion is available.
        /// </summary>
        string GetADFPlasticCardFixedSetting(Boolean canCompletion1To2);
        /// <summary>
        /// For the card slot, the text also depends on multi-feed detection, so it takes two flags.
        /// </summary>
        string GetCardSlotPlasticCardFixedSetting(Boolean canMultiFeedDetection, Boolean canCompletion1To2);
        string Get(FileSaveSplit split);
        string Get(WorkflowActionType type);
        string GetWorkflowActionButtonName(WorkflowActionType type);
        String Get(CloudServiceType serviceType);
        string Get(ScanAdvancedOption.Types.RotateDegree degree);
        string GetTitle(WorkflowGuidanceDialogViewModel.WorkflowGuidancePage page);
        string GetMessage(WorkflowGuidanceDialogViewModel.WorkflowGuidancePage page);
        string GetAdditionalSoftwareMessage();
        string GetConfirmAdditionalSoftwareMessage();
        String Get(CopyColorMode colorMode);
        /// <summary>
        /// Layout and orientation are passed together, matching the copy layout icon lookup.
        /// </summary>
        String Get(CopyLayout pagelayout, CopyLayoutOrientation layoutOrientation);
        string Get(CopyEnlargeReduceType enlargeReduce);
        String Get(CopyRemoveBackgroundMono removeBackgroundMono);
        String Get(CopyRemoveBackgroundColor removeBackgroundColor);
        String Get(CopyPaperSizeScale paperSizeScale, ILocalizeService localizeService);
        String Get(CopySelection5 density);
        String Get(CopyQuality quality);
        String Get(CopyPaperType paperType);
        String Get(CopyPaperSize paperSize, ILocalizeService localizeService);
        string Get(PresetSettingType presetSettingType);
        string GetElravoTwoinoneON();
        /// <summary>
        /// Builds the fixed setting text for mixed letter and legal sizes from six capability
        /// flags, so adding a capability changes this signature and every caller.
        /// </summary>
        string GetLetterLegalMixFixedSetting(
            bool unavailableEdgeCutAndAutoSize, bool canCarrieSheet, bool canPlasticCard, bool canDetectPageEnd, bool canCutEdge, bool canScan1to2);
        string GetMachineSettingButtonTitle(DeviceInfoCapability.Types.DeviceCategory category);
        string GetSeparationTypeName(SeparationType type);
        /// <summary>
        /// GetTitle and GetMessage are also overloaded for WorkflowGuidancePage above; this pair
        /// takes ContentType, and C# picks the overload from the argument's type.
        /// </summary>
        string GetTitle(WorkflowGuidanceDialogViewModel.ContentType contentType);
        string GetMessage(WorkflowGuidanceDialogViewModel.ContentType contentType);
    }
}
