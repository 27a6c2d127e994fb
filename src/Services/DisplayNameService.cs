/*
 * Turns enum values and small settings objects into the text the WPF screens show. Most methods
 * switch on one value and return a string from the Resources class, so the text is looked up when
 * the call runs and follows the resource culture in effect then. Other methods return fixed
 * literals: automation IDs, file type names, PDF compatibility codes and native language names.
 * The class holds no state, and for sizes that have inch and metric wording it asks
 * ILocalizeService for the region. Values with no case fall back to an empty string, to null or to
 * a fixed text, depending on the method, so each caller must handle that method's own fallback.
 */
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ValueObjects.WorkflowHandling;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Properties;
using System;
using System.Collections.Generic;
using FileType = Elravo.UI.Core.ValueObjects.FileType;


namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Implements IDisplayNameService mostly through overloads of Get, GetAutomationID, GetTitle
    /// and GetMessage, so the compile-time type of the argument picks the table. For example,
    /// Get(Duplex.OFF) returns the localized PRT_DUPLEX_OFF label, while
    /// GetAutomationID(Duplex.OFF) returns the literal "ComboBox_Duplex_ComboBoxItem_Off". Many
    /// enums have both a label method and an ID method that list the same values, so a value added
    /// to an enum needs a case in both or one of them returns an empty string.
    /// </summary>
    public class DisplayNameService : IDisplayNameService
    {
        /// <summary>
        /// Only Print and Scan have labels. Photo and PrintPreview are listed but fall into the
        /// default branch, so they and any unlisted value return the initial empty string.
        /// </summary>
        public String Get(Function function)
        {
            // Starting from "" rather than null means a caller can append or bind the result
            // without a null check when no case matches.
            var name = "";
            switch (function)
            {
                case Function.Print:
                    name = Resources.PRT_START_PRINT_PROCESS_FUNCTION;
                    break;
                case Function.Scan:
                    name = Resources.SCN_START_SCAN_PROCESS_FUNCTION;
                    break;
                case Function.Photo:
                case Function.PrintPreview:
                default: break;
            }

            return name;
        }

        /// <summary>
        /// Three media types have labels. There is no default branch, so any other PrintMediaType
        /// value leaves name at "" and the method returns an empty string.
        /// </summary>
        public String Get(PrintMediaType mediaType)
        {
            var name = "";
            switch (mediaType)
            {
                case PrintMediaType.NORMAL:
                    name = Resources.PRT_MEDIA_TYPE_PLAIN; //setting
                    break;
                case PrintMediaType.INKJET:
                    name = Resources.PRT_MEDIA_TYPE_INKJET; //setting
                    break;
                case PrintMediaType.GLOSSY:
                    name = Resources.PRT_MEDIA_TYPE_GLOSSY; //setting
                    break;
            }

            return name;
        }

        /// <summary>
        /// Only _4x6, PHOTOL and PHOTO2L depend on the region. localizeService is read only in
        /// those three cases, so a null localizeService still works for A4 but throws
        /// NullReferenceException for PHOTOL. All other listed sizes map to one fixed resource, and
        /// unlisted sizes return "".
        /// </summary>
        public String Get(MediaSize mediaSize, ILocalizeService localizeService)
        {
            var name = "";
            switch (mediaSize)
            {
                case MediaSize._4x6:
                    localizeService.GetCurrentRegion();
                    // If GetCurrentRegion returns the value of Region.US or Region.Canada, the
                    // _INCH resource PRT_PAPER_SIZE_4x6_INCH is chosen. Any other region string
                    // gets PRT_PAPER_SIZE_4x6.
                    if (IsInchNotation(localizeService.GetCurrentRegion()))
                    {
                        name = Resources.PRT_PAPER_SIZE_4x6_INCH; //Setting
                    }
                    else
                    {
                        name = Resources.PRT_PAPER_SIZE_4x6; //Setting
                    }
                    break;
                case MediaSize.PHOTOL:
                    if (IsInchNotation(localizeService.GetCurrentRegion()))
                    {
                        name = Resources.PRT_PAPER_SIZE_PHOTO_L_INCH; //Setting
                    }
                    else
                    {
                        name = Resources.PRT_PAPER_SIZE_PHOTO_L; //Setting
                    }
                    break;
                case MediaSize.PHOTO2L:
                    if (IsInchNotation(localizeService.GetCurrentRegion()))
                    {
                        name = Resources.PRT_PAPER_SIZE_PHOTO_2L_INCH; //Setting
                    }
                    else
                    {
                        name = Resources.PRT_PAPER_SIZE_PHOTO_2L; //Setting
                    }
                    break;
                // From HAGAKI down, the label does not depend on the region, so no
                // ILocalizeService call is made for these sizes.
                case MediaSize.HAGAKI:
                    name = Resources.PRT_PAPER_SIZE_HAGAKI; //Setting
                    break;
                case MediaSize.A4:
                    name = Resources.PRT_PAPER_SIZE_A4; //Setting
                    break;
                case MediaSize.B5:
                    name = Resources.PRT_PAPER_SIZE_B5; //Setting
                    break;
                case MediaSize.Letter:
                    name = Resources.PRT_PAPER_SIZE_LETTER; //Setting
                    break;
                case MediaSize.Legal:
                    name = Resources.PRT_PAPER_SIZE_LEGAL; //Setting
                    break;
                case MediaSize.A3:
                    name = Resources.PRT_PAPER_SIZE_A3; //Setting
                    break;
                case MediaSize.B4:
                    name = Resources.PRT_PAPER_SIZE_B4; //Setting
                    break;
                case MediaSize.Ledger:
                    name = Resources.PRT_PAPER_SIZE_LEDGER; //Setting
                    break;
                case MediaSize.MEXICO_LEGAL:
                    name = Resources.PRT_PAPER_SIZE_MEXICO_LEGAL; //Setting
                    break;
                case MediaSize.INDIA_LEGAL:
                    name = Resources.PRT_PAPER_SIZE_INDIA_LEGAL; //Setting
                    break;
                case MediaSize.A5:
                    name = Resources.PRT_PAPER_SIZE_A5; //Setting
                    break;
                case MediaSize.HalfLetter:
                    name = Resources.PRT_PAPER_SIZE_HALF_LETTER; //setting
                    break;
            }

            return name;
        }

        /// <summary>
        /// Returns true only when region is equal, as a string, to Region.Canada or Region.US.
        /// String == is ordinal and case-sensitive, so a value that differs only in letter case
        /// does not match, and null returns false. The MediaSize and UIDocumentSize labels use this
        /// helper. The copy methods further down call localizeService.IsInchNotationArea() instead,
        /// so the two checks are separate code paths.
        /// </summary>
        private Boolean IsInchNotation(String region)
        {
            if (region == Region.Canada || region == Region.US)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives a visible text for both states, PRT_BORDERLESS_PRINT_ON or
        /// PRT_BORDERLESS_PRINT_OFF. GetWorkFlowBooleanParam, by contrast, shows nothing for false.
        /// </summary>
        public String GetBorderless(Boolean borderless)
        {
            string result = "";
            if (borderless == true)
            {
                result = Resources.PRT_BORDERLESS_PRINT_ON;
            }
            else
            {
                result = Resources.PRT_BORDERLESS_PRINT_OFF;
            }
            return result;
        }

        /// <summary>
        /// Returns WFL_SETTING_ON for true and an empty string for false, so a switched-off
        /// workflow flag shows no text at all instead of an "off" word.
        /// </summary>
        public String GetWorkFlowBooleanParam(Boolean param)
        {            
            return param ? Resources.WFL_SETTING_ON : "";
        }

        /// <summary>
        /// Only three LayoutType values have a label. Any other value keeps the initial "" and the
        /// method returns an empty string.
        /// </summary>
        public String Get(LayoutType layoutType)
        {
            var name = "";
            switch (layoutType)
            {
                case LayoutType.Off:
                    name = Resources.PRT_LAYOUT_1in1; //Setting
                    break;
                case LayoutType.ID1:
                    name = Resources.PRT_LAYOUT_2in1; //Setting
                    break;
                case LayoutType.Poster3:
                    name = Resources.PRT_LAYOUT_4in1; //Setting
                    break;
            }

            return name;
        }

        /// <summary>
        /// Handles the same three values as GetAutomationID(Duplex): OFF, LONG_EDGE and SHORT_EDGE.
        /// Any other value returns "".
        /// </summary>
        public String Get(Duplex duplex)
        {
            var name = "";
            switch (duplex)
            {
                case Duplex.OFF:
                    name = Resources.PRT_DUPLEX_OFF; //Setting
                    break;
                case Duplex.LONG_EDGE:
                    name = Resources.PRT_DUPLEX_LONG_EDGE; //Setting
                    break;
                case Duplex.SHORT_EDGE:
                    name = Resources.PRT_DUPLEX_SHORT_EDGE; //Setting
                    break;
            }

            return name;
        }

        /// <summary>
        /// Returns APP_ON with no input. This is the same resource GetElravoTwoinoneON returns, so
        /// changing APP_ON changes both texts.
        /// </summary>
        public String GetCardSlotDuplexON()
        {
            return Resources.APP_ON;
        }

        /// <summary>
        /// Auto and Mono share the mono label, so text built from this method cannot tell the two
        /// apart. Color gets the colour label, and unlisted values return "".
        /// </summary>
        public String Get(PrintColor printColorType)
        {
            var name = "";
            switch (printColorType)
            {
                case PrintColor.Auto:
                case PrintColor.Mono:
                    name = Resources.PRT_COLO_TYPE_MONO; //Setting
                    break;
                case PrintColor.Color:
                    name = Resources.PRT_COLO_TYPE_COLOR; //Setting
                    break;
            }

            return name;
        }

        /// <summary>
        /// Five quality levels map to five PRT_QUALITY_ resources. Any other value leaves name
        /// empty.
        /// </summary>
        public String Get(PrintQualityType printQualityType)
        {
            var name = "";
            switch (printQualityType)
            {
                case PrintQualityType.Fastest:
                    name = Resources.PRT_QUALITY_FAST;//Setting
                    break;
                case PrintQualityType.Standard:
                    name = Resources.PRT_QUALITY_NORMAL;//Setting
                    break;
                case PrintQualityType.Photo:
                    name = Resources.PRT_QUALITY_HIGH; //Setting
                    break;
                case PrintQualityType.HqPhoto:
                    name = Resources.PRT_QUALITY_PHOTO; //Setting
                    break;
                case PrintQualityType.Eco:
                    name = Resources.PRT_QUALITY_ECO; //Setting
                    break;

            }

            return name;
        }

        /// <summary>
        /// Returns the caption for a setting row, the name of the setting rather than its value.
        /// The cases cover print, scan and copy settings, and most copy captions come from CPY_
        /// resources. Each case returns directly, and an unlisted SettingType returns String.Empty.
        /// </summary>
        public String Get(SettingType settingType)
        {
            switch (settingType)
            {
                case SettingType.Borderless:
                    return Resources.PRT_BORDERLESS_PRINT; //Setting
                // ColoT here and ColoT_Copy further down both return PRT_COLO_TYPE, so the print
                // and copy colour settings share one caption.
                case SettingType.ColoT:
                    return Resources.PRT_COLO_TYPE; //Setting
                // Duplex and Duplex_Scan use different resources (PRT_DUPLEX and SCN_DUPLEX), so
                // print and scan duplex captions can differ per language.
                case SettingType.Duplex:
                    return Resources.PRT_DUPLEX; //Setting
                case SettingType.Layout:
                    return Resources.PRT_LAYOUT; //Setting
                case SettingType.MediaType:
                    return Resources.PRT_MEDIA_TYPE; //Setting
                case SettingType.PaperSize:
                    return Resources.PRT_PAPER_SIZE; //Setting
                case SettingType.Quality:
                    return Resources.PRT_QUALITY; //Setting
                case SettingType.DocumentSize:
                    return Resources.SCN_DOCUMENT_SIZE; //Setting
                case SettingType.ColorSetting:
                    return Resources.SCN_COLOR_SETTING; //Setting
                case SettingType.Duplex_Scan:
                    return Resources.SCN_DUPLEX;//Setting
                case SettingType.Resolution:
                    return Resources.SCN_RESOLUTION; //Setting
                case SettingType.FileName:
                    return Resources.SCN_FILE_NAME; //Setting
                case SettingType.SavePlace:
                    return Resources.SCN_SAVE_PLACE; //Setting
                case SettingType.FileType:
                    return Resources.SCN_FILE_TYPE; //Setting
                case SettingType.SearchablePDF:
                    return Resources.SCN_SEARCHABLE_PDF; //Setting
                case SettingType.HighCompressionPDF:
                    return Resources.SCN_HIGH_COMPRESSION_PDF; //Setting
                case SettingType.PasswordPDF:
                    return Resources.SCN_PASSWORD_PDF; //Setting
                case SettingType.CompressImage:
                    return Resources.SCN_COMPRESS_IMAGE; //Setting
                case SettingType.PageSplit:
                    return Resources.SCN_PAGE_SPLIT; //Setting
                case SettingType.CompressionType:
                    return Resources.SCN_COMPRESSION_TYPE;
                case SettingType.Thickness:
                    // The Thickness case returns the plastic-card mode caption, and InsertAndEject
                    // returns the carrier-sheet mode caption. The text comes from those resources,
                    // not from the case names.
                    return Resources.SCN_PLASTIC_CARD_MODE; //Setting
                case SettingType.InsertAndEject:
                    return Resources.SCN_CARRIER_SHEET_MODE; //Setting
                case SettingType.TwoinOne:
                    return Resources.SCN_TWO_IN_ONE; //Setting
                case SettingType.Complementary1To2:
                    return Resources.SCN_ONE_TO_TWO; //Setting
                case SettingType.LetterLegalMix:
                    return Resources.SCN_LETTER_LEGAL_MIX_FUNCTION; //Setting
                case SettingType.ColoT_Copy:
                    return Resources.PRT_COLO_TYPE; //Setting
                case SettingType.Copy:
                    return Resources.PRT_COPY; //Setting
                case SettingType.Layout_Copy:
                    return Resources.CPY_LAYOUT; //Setting
                case SettingType.EnlargeReduct:
                    return Resources.CPY_FIXED_MAGNIFICATION; //Setting
                case SettingType.RemoveBackground_Mono:
                    return Resources.CPY_REMOVE_BACKGROUND_MONO; //Setting
                case SettingType.RemoveBackground_Color:
                    return Resources.CPY_REMOVE_BACKGROUND_COLOR; //Setting
                case SettingType.Density_Copy:
                    return Resources.CPY_DENSITY; //Setting
                case SettingType.Quality_Copy:
                    return Resources.CPY_QUALITY;//Setting
                case SettingType.PaperType_Copy:
                    return Resources.CPY_PAPER_TYPE; //Setting
                case SettingType.PaperSize_Copy:
                    return Resources.CPY_PAPER_SIZE; //Setting
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Window titles per page. Copy returns CPY_START_COPY_PROCESS_FUNCTION, the only case here
        /// whose key does not end in WINDOWTITLE. Unlisted pages return String.Empty.
        /// </summary>
        public String Get(Pages page)
        {
            switch (page)
            {
                case Pages.Photo:
                    return Resources.PRT_PHOTO_PRINT_WINDOWTITLE;
                case Pages.Print:
                    return Resources.PRT_DOCUMENT_PRINT_WINDOWTITLE;
                case Pages.PrintPreview:
                    return Resources.PRT_PRINT_PREVIEW_WINDOWTITLE;
                case Pages.Scan:
                    return Resources.SCN_SCAN_WINDOWTITLE;
                case Pages.ScanPreview:
                    return Resources.SCN_SCAN_PREVIEW_WINDOWTITLE;
                case Pages.Settings:
                    return Resources.APP_SETTING_WINDOWTITLE;
                case Pages.Copy:
                    return Resources.CPY_START_COPY_PROCESS_FUNCTION;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Eight scan actions have labels, and GetAutomationID(ScanAction) lists the same eight.
        /// Get(WorkflowActionType) reuses the same resources for the matching actions. For example,
        /// ShowSaveToPC and WorkflowActionType.SaveToPC both show SCN_SAVE_TO_PC_FUNCTION. A new
        /// action therefore needs cases in all three methods.
        /// </summary>
        public String Get(ScanAction action)
        {
            switch (action)
            {
                case ScanAction.ShowSaveToPC:
                    return Resources.SCN_SAVE_TO_PC_FUNCTION; //Setting
                case ScanAction.SaveToApplication:
                    return Resources.SCN_OPEN_IN_APPLICATION_FUNCTION; //Setting
                case ScanAction.AttachToEmail:
                    return Resources.SCN_ATTACH_TO_EMAIL_AND_SEND; //Setting
                case ScanAction.SaveToCloud:
                    return Resources.SCN_SCAN_TO_CLOUD_FUNCTION; //Setting
                case ScanAction.SaveToSharePoint:
                    return Resources.SCN_SAVE_TO_SHAREPOINT_FUNCTION; //Setting
                case ScanAction.SendEmail:
                    return Resources.SCN_SEND_TO_EMAIL_FUNCTION; //Setting
                case ScanAction.SaveToFTP:
                    return Resources.SCN_SCAN_TO_FTP_FUNCTION; //Setting
                case ScanAction.SaveToSharePointOnline:
                    return Resources.SCN_SAVE_TO_SHAREPOINTONLINE_FUNCTION; //Setting
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// ScanAction型に対するAutomationIDのGet
        /// <seealso cref="ScanAction"/>
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public String GetAutomationID(ScanAction action)
        {
            // The IDs are string literals, not resources, so they stay the same whatever the UI
            // language. Renaming one changes the ID that callers receive for that button.
            switch (action)
            {
                case ScanAction.ShowSaveToPC:
                    return "ScanResult_Button_SaveToLocal";
                case ScanAction.SaveToApplication:
                    return "ScanResult_Button_OpenInApp";
                case ScanAction.AttachToEmail:
                    return "ScanResult_Button_AttachToEmail";
                case ScanAction.SaveToCloud:
                    return "ScanResult_Button_SaveToCloud";
                case ScanAction.SaveToSharePoint:
                    return "ScanResult_Button_SaveToSharePoint";
                case ScanAction.SendEmail:
                    return "ScanResult_Button_SendToEmail";
                case ScanAction.SaveToFTP:
                    return "ScanResult_Button_SaveToFTP";
                case ScanAction.SaveToSharePointOnline:
                    return "ScanResult_Button_SaveToSharePointOnline";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// ScanActionMulti型に対するAutomationIDのGet
        /// <seealso cref="ScanActionMulti"/>
        /// </summary>
        /// <param name="actionMulti"></param>
        /// <returns></returns>
        public String GetAutomationID(ScanActionMulti actionMulti)
        {
            // Only the two multi-destination actions have IDs. These use a "ScanResult_ComboBox_"
            // prefix, while the single actions use "ScanResult_Button_".
            switch (actionMulti)
            {
                case ScanActionMulti.SendEmailMulti:
                    return "ScanResult_ComboBox_SendEmailMulti";
                case ScanActionMulti.SaveToSharePointMulti:
                    return "ScanResult_ComboBox_SaveToSharePointMulti";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// SaveToSharePointMulti returns SCN_SAVE_TO_SHAREPOINT_FUNCTION, the same text as
        /// ScanAction.SaveToSharePoint. The single and multi variants therefore look the same in
        /// the UI, and only their automation IDs tell them apart.
        /// </summary>
        public String Get(ScanActionMulti actionMulti)
        {
            switch (actionMulti)
            {
                case ScanActionMulti.SendEmailMulti:
                    return Resources.SCN_SEND_OR_ATTACH_TO_EMAIL_FUNCTION; //Setting
                case ScanActionMulti.SaveToSharePointMulti:
                    return Resources.SCN_SAVE_TO_SHAREPOINT_FUNCTION; //Setting
                default:
                    return String.Empty;
            }
        }


        /// <summary>
        /// Eight file-name macro tokens map to SCN_SAVE_ADVANCE_MODE_MACRO_ resources. Any other
        /// MacroPreset value returns String.Empty.
        /// </summary>
        public String Get(MacroPreset macroPreset)
        {
            switch (macroPreset)
            {
                case MacroPreset.year:
                    return Resources.SCN_SAVE_ADVANCE_MODE_MACRO_YEAR; //Setting
                case MacroPreset.month:
                    return Resources.SCN_SAVE_ADVANCE_MODE_MACRO_MONTH; //Setting
                case MacroPreset.date:
                    return Resources.SCN_SAVE_ADVANCE_MODE_MACRO_DATE; //Setting
                case MacroPreset.hour:
                    return Resources.SCN_SAVE_ADVANCE_MODE_MACRO_HOUR; //Setting
                case MacroPreset.minute:
                    return Resources.SCN_SAVE_ADVANCE_MODE_MACRO_MINUTE; //Setting
                case MacroPreset.second:
                    return Resources.SCN_SAVE_ADVANCE_MODE_MACRO_SECOND; //Setting
                case MacroPreset.pagecount:
                    return Resources.SCN_SAVE_ADVANCE_MODE_MACRO_PAGE_COUNT;
                case MacroPreset.totalpagecount:
                    return Resources.SCN_SAVE_ADVANCE_MODE_MACRO_TOTAL_PAGE_COUNT;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// File type names are fixed literals, not resources, so they read the same in every UI
        /// language. PDFA is shown as "PDF/A", with a slash, while its automation ID uses "PDFA".
        /// Unlisted types return String.Empty.
        /// </summary>
        public String Get(FileType fileType)
        {
            switch (fileType)
            {
                case FileType.Bitmap:
                    return "Bitmap";
                case FileType.JPEG:
                    return "JPEG";
                case FileType.TIFF:
                    return "TIFF";
                case FileType.PNG:
                    return "PNG";
                case FileType.GIF:
                    return "GIF";
                case FileType.XPS:
                    return "XPS";
                case FileType.PDF:
                    return "PDF";
                case FileType.PDFA:
                    return "PDF/A";
                case FileType.MSWord:
                    return "MS Word";
                case FileType.MSExcel:
                    return "MS Excel";
                case FileType.MSPowerPoint:
                    return "MS PowerPoint";
                case FileType.Text:
                    return "Text";
                case FileType.RTF:
                    return "RTF";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// FileType型に対するAutomationIDのGet
        /// <seealso cref="FileType"/>
        /// </summary>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public String GetAutomationID(FileType fileType)
        {
            // Each ID is "ComboBox_FileType_ComboBoxItem_" plus a suffix for the type, and it
            // covers the same 13 FileType values as Get(FileType).
            switch (fileType)
            {
                case FileType.Bitmap:
                    return "ComboBox_FileType_ComboBoxItem_Bitmap";
                case FileType.JPEG:
                    return "ComboBox_FileType_ComboBoxItem_JPEG";
                case FileType.TIFF:
                    return "ComboBox_FileType_ComboBoxItem_TIFF";
                case FileType.PNG:
                    return "ComboBox_FileType_ComboBoxItem_PNG";
                case FileType.GIF:
                    return "ComboBox_FileType_ComboBoxItem_GIF";
                case FileType.XPS:
                    return "ComboBox_FileType_ComboBoxItem_XPS";
                case FileType.PDF:
                    return "ComboBox_FileType_ComboBoxItem_PDF";
                case FileType.PDFA:
                    return "ComboBox_FileType_ComboBoxItem_PDFA";
                case FileType.MSWord:
                    return "ComboBox_FileType_ComboBoxItem_MSWord";
                case FileType.MSExcel:
                    return "ComboBox_FileType_ComboBoxItem_MSExcel";
                case FileType.MSPowerPoint:
                    return "ComboBox_FileType_ComboBoxItem_MSPowerPoint";
                case FileType.Text:
                    return "ComboBox_FileType_ComboBoxItem_Text";
                case FileType.RTF:
                    return "ComboBox_FileType_ComboBoxItem_RTF";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// IsAutoDetection is checked before anything else. When it is true, DocumentSize is
        /// ignored, so an auto-detected size that also carries A4 still returns
        /// SCN_DOCUMENT_SIZE_AUTO.
        /// </summary>
        public String Get(UIDocumentSize documentSize, ILocalizeService localizeService)
        {
            if (documentSize.IsAutoDetection)
            {
                return Resources.SCN_DOCUMENT_SIZE_AUTO; //Setting
            }
            // Seven sizes depend on the region: Postcard, PhotoL, Photo2L, BusinessCard,
            // BusinessCard_90_60, IndexCard_Inch and Postcard2Above_Sano. localizeService is
            // called only for these, so the other 18 listed sizes and auto detection work without
            // it. Unlisted sizes return String.Empty.
            switch (documentSize.DocumentSize)
            {
                case DocumentSize.A4:
                    return Resources.SCN_DOCUMENT_SIZE_A4;
                case DocumentSize.B5:
                    return Resources.SCN_DOCUMENT_SIZE_B5;
                case DocumentSize.Letter:
                    return Resources.SCN_DOCUMENT_SIZE_LETTER;
                case DocumentSize.HalfLetter:
                    return Resources.SCN_DOCUMENT_SIZE_HALF_LETTER;
                case DocumentSize.Postcard:
                    // For an inch region (US or Canada, as IsInchNotation decides) the _INCH
                    // resource is returned. Otherwise the metric-worded
                    // SCN_DOCUMENT_SIZE_POST_CARD is returned.
                    if (IsInchNotation(localizeService.GetCurrentRegion()))
                    {
                        return Resources.SCN_DOCUMENT_SIZE_POST_CARD_INCH; //Setting
                    }
                    else
                    {
                        return Resources.SCN_DOCUMENT_SIZE_POST_CARD; //Setting
                    }
                case DocumentSize.PhotoL:
                    if (IsInchNotation(localizeService.GetCurrentRegion()))
                    {
                        return Resources.SCN_DOCUMENT_SIZE_PHOTO_L_INCH; //Setting
                    }
                    else
                    {
                        return Resources.SCN_DOCUMENT_SIZE_PHOTO_L; //Setting
                    }
                case DocumentSize.Photo2L:
                    if (IsInchNotation(localizeService.GetCurrentRegion()))
                    {
                        return Resources.SCN_DOCUMENT_SIZE_PHOTO_2L_INCH; //Setting
                    }
                    else
                    {
                        return Resources.SCN_DOCUMENT_SIZE_PHOTO_2L; //Setting
                    }
                case DocumentSize.BusinessCard:
                    if (IsInchNotation(localizeService.GetCurrentRegion()))
                    {
                        return Resources.SCN_DOCUMENT_SIZE_BUISINESS_CARD_INCH; //Setting
                    }
                    else
                    {
                        return Resources.SCN_DOCUMENT_SIZE_BUISINESS_CARD; //Setting
                    }
                case DocumentSize.BusinessCard_90_60:
                    if (IsInchNotation(localizeService.GetCurrentRegion()))
                    {
                        return Resources.SCN_DOCUMENT_SIZE_BUISINESS_CARD_90_60_INCH;
                    }
                    else
                    {
                        return Resources.SCN_DOCUMENT_SIZE_BUISINESS_CARD_90_60;
                    }
                // Hagaki through Executive use one resource each, whatever the region.
                case DocumentSize.Hagaki:
                    return Resources.SCN_DOCUMENT_SIZE_HAGAKI; //Setting
                case DocumentSize.Legal:
                    return Resources.SCN_DOCUMENT_SIZE_LEGAL; //Setting
                case DocumentSize.A3:
                    return Resources.SCN_DOCUMENT_SIZE_A3; //Setting
                case DocumentSize.B4:
                    return Resources.SCN_DOCUMENT_SIZE_B4; //Setting
                case DocumentSize.Ledger:
                    return Resources.SCN_DOCUMENT_SIZE_LEDGER; //Setting
                case DocumentSize.A5:
                    return Resources.SCN_DOCUMENT_SIZE_A5; //Setting
                case DocumentSize.B6:
                    return Resources.SCN_DOCUMENT_SIZE_B6;//Setting
                case DocumentSize.A6:
                    return Resources.SCN_DOCUMENT_SIZE_A6; //Setting
                case DocumentSize.Executive:
                    return Resources.SCN_DOCUMENT_SIZE_EXECUTIVE; //Setting
                // The enum name ends in _Inch, but the label still depends on the region: outside
                // US and Canada this case returns SCN_DOCUMENT_SIZE_INDEX_CARD.
                case DocumentSize.IndexCard_Inch:
                    if (IsInchNotation(localizeService.GetCurrentRegion()))
                    {
                        return Resources.SCN_DOCUMENT_SIZE_INDEX_CARD_INCH;
                    }
                    else
                    {
                        return Resources.SCN_DOCUMENT_SIZE_INDEX_CARD;
                    }
                case DocumentSize.Postcard2Above_Sano:
                    if (IsInchNotation(localizeService.GetCurrentRegion()))
                    {
                        return Resources.SCN_DOCUMENT_SIZE_POST_CARD_2_INCH;
                    }
                    else
                    {
                        return Resources.SCN_DOCUMENT_SIZE_POST_CARD_2;
                    }
                case DocumentSize.Folio:
                    return Resources.SCN_DOCUMENT_SIZE_FOLIO; //Setting
                case DocumentSize.MEXICO_LEGAL:
                    return Resources.SCN_DOCUMENT_SIZE_MEXICO_LEGAL; //Setting
                case DocumentSize.INDIA_LEGAL:
                    return Resources.SCN_DOCUMENT_SIZE_INDIA_LEGAL; //Setting
                case DocumentSize.LongPaper_narrowWidth:
                    return Resources.SCN_DOCUMENT_SIZE_LONG_PAPER_NARROW_WIDTH; //Setting
                case DocumentSize.LongPaper_normalWidth:
                    return Resources.SCN_DOCUMENT_SIZE_LONG_PAPER_NORMAL_WIDTH; //Setting
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// UIDocumentSize型に対するAutomationIDのGet
        /// <seealso cref="UIDocumentSize"/>
        /// <seealso cref="DocumentSize"/>
        /// </summary>
        /// <param name="documentSize"></param>
        /// <returns></returns>
        public String GetAutomationID(UIDocumentSize documentSize)
        {
            // Uses the same rule as Get(UIDocumentSize): auto detection wins first. There is no
            // region check, so inch and metric wording share one ID; Postcard gives
            // "ComboBox_DocumentSize_ComboBoxItem_PostCard" in any region. It covers the same 25
            // sizes as the label method, so both need a case for each new size.
            if (documentSize.IsAutoDetection)
            {
                return "ComboBox_DocumentSize_ComboBoxItem_Auto";
            }
            switch (documentSize.DocumentSize)
            {
                case DocumentSize.A4:
                    return "ComboBox_DocumentSize_ComboBoxItem_A4";
                case DocumentSize.B5:
                    return "ComboBox_DocumentSize_ComboBoxItem_B5";
                case DocumentSize.Letter:
                    return "ComboBox_DocumentSize_ComboBoxItem_Letter";
                case DocumentSize.HalfLetter:
                    return "ComboBox_DocumentSize_ComboBoxItem_HalfLetter";
                case DocumentSize.Postcard:
                    return "ComboBox_DocumentSize_ComboBoxItem_PostCard";
                case DocumentSize.PhotoL:
                    return "ComboBox_DocumentSize_ComboBoxItem_PhotoL";
                case DocumentSize.Photo2L:
                    return "ComboBox_DocumentSize_ComboBoxItem_Photo2L";
                case DocumentSize.BusinessCard:
                    return "ComboBox_DocumentSize_ComboBoxItem_BusinessCard";
                case DocumentSize.BusinessCard_90_60:
                    return "ComboBox_DocumentSize_ComboBoxItem_BusinessCard90x60";
                case DocumentSize.Hagaki:
                    return "ComboBox_DocumentSize_ComboBoxItem_Hagaki";
                case DocumentSize.Legal:
                    return "ComboBox_DocumentSize_ComboBoxItem_Legal";
                case DocumentSize.A3:
                    return "ComboBox_DocumentSize_ComboBoxItem_A3";
                case DocumentSize.B4:
                    return "ComboBox_DocumentSize_ComboBoxItem_B4";
                case DocumentSize.Ledger:
                    return "ComboBox_DocumentSize_ComboBoxItem_Ledger";
                case DocumentSize.A5:
                    return "ComboBox_DocumentSize_ComboBoxItem_A5";
                case DocumentSize.B6:
                    return "ComboBox_DocumentSize_ComboBoxItem_B6";
                case DocumentSize.A6:
                    return "ComboBox_DocumentSize_ComboBoxItem_A6";
                case DocumentSize.Executive:
                    return "ComboBox_DocumentSize_ComboBoxItem_Executive";
                case DocumentSize.IndexCard_Inch:
                    return "ComboBox_DocumentSize_ComboBoxItem_IndexCard";
                case DocumentSize.Postcard2Above_Sano:
                    return "ComboBox_DocumentSize_ComboBoxItem_PostCard2";
                case DocumentSize.Folio:
                    return "ComboBox_DocumentSize_ComboBoxItem_Folio";
                case DocumentSize.MEXICO_LEGAL:
                    return "ComboBox_DocumentSize_ComboBoxItem_MexicanLegal";
                case DocumentSize.INDIA_LEGAL:
                    return "ComboBox_DocumentSize_ComboBoxItem_IndiaLegal";
                case DocumentSize.LongPaper_narrowWidth:
                    return "ComboBox_DocumentSize_ComboBoxItem_LongPaperNarrowWidth";
                case DocumentSize.LongPaper_normalWidth:
                    return "ComboBox_DocumentSize_ComboBoxItem_LongPaperNormalWidth";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// ScanColorType型に対するAutomationIDのGet
        /// <seealso cref="ScanColorType"/>
        /// </summary>
        /// <param name="scanColorType"></param>
        /// <returns></returns>
        public String GetAutomationID(ScanColorType scanColorType)
        {
            // Five colour types map to literal IDs. These are the same five values
            // Get(ScanColorType) labels.
            switch (scanColorType)
            {
                case ScanColorType.Auto:
                    return "ComboBox_ColorType_ComboBoxItem_Auto";
                case ScanColorType.Mono:
                    return "ComboBox_ColorType_ComboBoxItem_Mono";
                case ScanColorType.Color:
                    return "ComboBox_ColorType_ComboBoxItem_Color";
                case ScanColorType.Gray:
                    return "ComboBox_ColorType_ComboBoxItem_Gray";
                case ScanColorType.TrueGray:
                    return "ComboBox_ColorType_ComboBoxItem_TrueGray";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Resolution型に対するAutomationIDのGet
        /// <seealso cref="Resolution"/>
        /// </summary>
        /// <param name="resolution"></param>
        /// <returns></returns>
        public String GetAutomationID(Resolution resolution)
        {
            // Only Xdpi is read, so the vertical resolution has no effect on the ID. For example,
            // Xdpi 300 gives "ComboBox_Resolution_ComboBoxItem_300". Any value outside the seven
            // listed, such as 75, returns String.Empty.
            switch (resolution.Xdpi)
            {
                case 100:
                    return "ComboBox_Resolution_ComboBoxItem_100";
                case 150:
                    return "ComboBox_Resolution_ComboBoxItem_150";
                case 200:
                    return "ComboBox_Resolution_ComboBoxItem_200";
                case 300:
                    return "ComboBox_Resolution_ComboBoxItem_300";
                case 400:
                    return "ComboBox_Resolution_ComboBoxItem_400";
                case 600:
                    return "ComboBox_Resolution_ComboBoxItem_600";
                case 1200:
                    return "ComboBox_Resolution_ComboBoxItem_1200";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Duplex型に対するAutomationIDのGet
        /// <seealso cref="Duplex"/>
        /// </summary>
        /// <param name="duplex"></param>
        /// <returns></returns>
        public String GetAutomationID(Duplex duplex)
        {
            // Three duplex modes map to literal IDs that match the Get(Duplex) labels. Any other
            // value returns String.Empty.
            switch (duplex)
            {
                case Duplex.OFF:
                    return "ComboBox_Duplex_ComboBoxItem_Off";
                case Duplex.LONG_EDGE:
                    return "ComboBox_Duplex_ComboBoxItem_LongEdge";
                case Duplex.SHORT_EDGE:
                    return "ComboBox_Duplex_ComboBoxItem_ShortEdge";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Auto uses SCN_COLORTONE_AUTO, while the other four use SCN_COLOR_SETTING_ resources.
        /// Unlisted values return String.Empty.
        /// </summary>
        public String Get(ScanColorType scanColorType)
        {
            switch (scanColorType)
            {
                case ScanColorType.Auto:
                    return Resources.SCN_COLORTONE_AUTO; //Setting
                case ScanColorType.Mono:
                    return Resources.SCN_COLOR_SETTING_BLACK_WHITE; //Setting
                case ScanColorType.Color:
                    return Resources.SCN_COLOR_SETTING_COLOR; //Setting
                case ScanColorType.Gray:
                    return Resources.SCN_COLOR_SETTING_GRAY; //Setting
                case ScanColorType.TrueGray:
                    return Resources.SCN_COLOR_SETTING_TRUE_GRAY; //Setting
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// As with the automation ID, the label is chosen from Xdpi alone. A Resolution with Xdpi
        /// 300 gets SCN_RESOLUTION_300x300 whatever its vertical value, and any dpi outside the
        /// seven listed returns String.Empty.
        /// </summary>
        public String Get(Resolution resolution)
        {
            switch (resolution.Xdpi)
            {
                case 100:
                    return Resources.SCN_RESOLUTION_100x100; //Setting
                case 150:
                    return Resources.SCN_RESOLUTION_150x150; //Setting
                case 200:
                    return Resources.SCN_RESOLUTION_200x200; //Setting
                case 300:
                    return Resources.SCN_RESOLUTION_300x300; //Setting
                case 400:
                    return Resources.SCN_RESOLUTION_400x400; //Setting
                case 600:
                    return Resources.SCN_RESOLUTION_600x600; //Setting
                case 1200:
                    return Resources.SCN_RESOLUTION_1200x1200; //Setting
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Only Usb has a label. None, Id and Ip are listed but fall into the default branch with
        /// any other value and return String.Empty.
        /// </summary>
        public String Get(DeviceSelectState deviceSelectState)
        {
            switch (deviceSelectState)
            {
                case DeviceSelectState.Usb:
                    return Resources.DEV_INTERFACE_USB; //Setting
                case DeviceSelectState.None:
                case DeviceSelectState.Id:
                case DeviceSelectState.Ip:
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Setting and MachineSetting share APP_ALLSETTING_WINDOWTITLE, so both dialogs show the
        /// same title. Unlisted dialog types return String.Empty.
        /// </summary>
        public String Get(DialogType dialogType)
        {
            switch (dialogType)
            {
                case DialogType.Setting:
                    return Resources.APP_ALLSETTING_WINDOWTITLE;
                case DialogType.MachineSetting:
                    return Resources.APP_ALLSETTING_WINDOWTITLE;
                case DialogType.Destination:
                    return Resources.SCN_SAVE_TO_PC_WINDOWTITLE;
                case DialogType.SaveAsMenu:
                    return Resources.APP_EXPORTSETTING_WINDOWTITLE;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Eleven information categories map to titles. Email and AdminRestriction take APP_
        /// resources, while the rest use INF_ resources. Unlisted categories return String.Empty.
        /// </summary>
        public String Get(InformationCategory informationCategory)
        {
            switch (informationCategory)
            {
                case InformationCategory.Guidance:
                    return Resources.INF_CATEGORY_GUIDANCE;
                case InformationCategory.MachineInformation:
                    return Resources.INF_GENERAL_TITLE;
                case InformationCategory.MachineNotification:
                    return Resources.INF_NOTIFICATION_TITLE;
                case InformationCategory.Account:
                    return Resources.INF_CATEGORY_ACCOUNT;
                case InformationCategory.Offering:
                    return Resources.INF_OFFERING_TITLE;
                case InformationCategory.Workflow:
                    return Resources.INF_WORKFLOW_TITILE;
                case InformationCategory.Email:
                    return Resources.APP_EMAIL_SETTING;
                case InformationCategory.Cloud:
                    return Resources.INF_CLOUD_TITLE;
                case InformationCategory.AdminRestriction:
                    return Resources.APP_ADMIN_RESTRICTION;
                case InformationCategory.ScanKeyService:
                    return Resources.INF_CATEGORY_SCANKEY;
                case InformationCategory.DevicesList:
                    return Resources.INF_DEVICESLIST_TITLE;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Only Version and License have window titles. Anything else returns String.Empty.
        /// </summary>
        public String Get(InformationType informationType)
        {
            switch (informationType)
            {
                case InformationType.Version:
                    return Resources.INF_VERSION_WINDOWTITLE;
                case InformationType.License:
                    return Resources.INF_LICENSE_WINDOWTITLE;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// IDを元に英語表記のOCR言語名を取得します。
        /// </summary>
        /// <param name="languageID">言語ID</param>
        /// <returns></returns>
        public String GetOCRLanguageFullNameOfEnglish(String languageID)
        {
            // The table is built as a local on each call. Its 31 keys match the cases of
            // GetOCRLanguage and GetTranslatedOCRLanguage, so a new OCR language needs an entry in
            // all three places.
            Dictionary<string, string> languages = new Dictionary<string, string>
            {
                {"ja","Japanese" },
                {"en","English" },
                {"fr","French" },
                {"de","German" },
                {"it","Italian" },
                {"es","Spanish" },
                {"pt","Portuguese" },
                {"nl","Dutch" },
                {"nb","Norwegian" },
                {"sv","Swedish" },
                {"da","Danish" },
                {"zh-cn","Simplified Chinese" },
                {"ru","Russian" },
                {"cs","Czech" },
                {"hu","Hungarian" },
                {"pl","Polish" },
                {"fi","Finnish" },
                {"zh-tw","Traditional Chinese" }, //台湾
                {"bg","Bulgarian" },
                {"ro","Romanian" },
                {"sk","Slovak" },
                {"ko","Korean" },
                {"tr","Turkish" },
                {"id","Indonesian" },
                {"th","Thai" },
                {"pt-BR","Portuguese Brazilian" },
                {"uk","Ukrainian" },
                {"sl","Slovenian" },
                {"sr","Serbian" },
                {"hr","Croatian" },
                {"vi","Vietnamese" }
            };
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so "pt-br" or "EN" is not found and falls back to "en". A null
            // languageID makes ContainsKey throw ArgumentNullException before the fallback runs.
            if (!languages.ContainsKey(languageID))
            {
                languageID = "en"; //IDより該当する言語が取得できなかった場合、仮に英語としておく
            }
            // After the fallback the indexer cannot miss, because "en" is always a key. For
            // example, "xx" returns "English".
            return languages[languageID];
        }

        /// <summary>
        /// IDを元に現在のUI言語のガイダンス表記を取得します。
        /// </summary>
        /// <param name="languageID"></param>
        /// <returns></returns>
        public String GetOCRLanguage(String languageID)
        {
            // Returns the language name localized into the current UI language through Resources.
            // Matching is case-sensitive. Unlike the English-name method, an unknown ID returns
            // null, and so does a null ID, because a string switch sends null to the default
            // branch.
            switch (languageID)
            {
                case "ja":
                    return Resources.SCN_OCR_LANGUAGE_JPN;
                case "en":
                    return Resources.SCN_OCR_LANGUAGE_ENG;
                case "fr":
                    return Resources.SCN_OCR_LANGUAGE_FRE;
                case "de":
                    return Resources.SCN_OCR_LANGUAGE_GER;
                case "it":
                    return Resources.SCN_OCR_LANGUAGE_ITA;
                case "es":
                    return Resources.SCN_OCR_LANGUAGE_SPA;
                case "pt":
                    return Resources.SCN_OCR_LANGUAGE_POR;
                case "nl":
                    return Resources.SCN_OCR_LANGUAGE_DUT;
                case "nb":
                    return Resources.SCN_OCR_LANGUAGE_NOR;
                case "sv":
                    return Resources.SCN_OCR_LANGUAGE_SWE;
                case "da":
                    return Resources.SCN_OCR_LANGUAGE_DAN;
                case "zh-cn":
                    return Resources.SCN_OCR_LANGUAGE_CHN;
                case "ru":
                    return Resources.SCN_OCR_LANGUAGE_RUS;
                case "cs":
                    return Resources.SCN_OCR_LANGUAGE_CZE;
                case "hu":
                    return Resources.SCN_OCR_LANGUAGE_HUN;
                case "pl":
                    return Resources.SCN_OCR_LANGUAGE_POL;
                case "fi":
                    return Resources.SCN_OCR_LANGUAGE_FIN;
                case "zh-tw":  //台湾（中国語）
                    return Resources.SCN_OCR_LANGUAGE_CHT;
                case "bg":
                    return Resources.SCN_OCR_LANGUAGE_BUL;
                case "ro":
                    return Resources.SCN_OCR_LANGUAGE_ROM;
                case "sk":
                    return Resources.SCN_OCR_LANGUAGE_SVK;
                case "ko":
                    return Resources.SCN_OCR_LANGUAGE_KOR;
                case "tr":
                    return Resources.SCN_OCR_LANGUAGE_TRK;
                case "id":
                    return Resources.SCN_OCR_LANGUAGE_IND;
                case "th":
                    return Resources.SCN_OCR_LANGUAGE_THA;
                case "pt-BR":
                    return Resources.SCN_OCR_LANGUAGE_PTB;
                case "uk":
                    return Resources.SCN_OCR_LANGUAGE_UKR;
                case "sl":
                    return Resources.SCN_OCR_LANGUAGE_SLV;
                case "sr":
                    return Resources.SCN_OCR_LANGUAGE_SRL;
                case "hr":
                    return Resources.SCN_OCR_LANGUAGE_HRV;
                case "vi":
                    return Resources.SCN_OCR_LANGUAGE_VIT;
                default:
                    return null;
            }
        }

        /// <summary>
        /// IDを元にUI言語（その言語の表記）に基づいたOCR言語の言語名を取得します。
        /// </summary>
        /// <param name="languageID"></param>
        /// <returns></returns>
        public String GetTranslatedOCRLanguage(String languageID)
        {
            // Returns each language's own name as a literal, independent of the UI language. For
            // example, "de" yields "Deutsch" even when the UI is Japanese. An unknown or null ID
            // returns null.
            switch (languageID)
            {
                case "ja":
                    return "日本語";
                case "en":
                    return "English";
                case "fr":
                    return "français";
                case "de":
                    return "Deutsch";
                case "it":
                    return "Italiano";
                case "es":
                    return "Español";
                case "pt":
                    return "Português";
                case "nl":
                    return "Nederlands";
                case "nb":
                    return "Norsk";
                case "sv":
                    return "Svenska";
                case "da":
                    return "Dansk";
                case "zh-cn":
                    return "简体中文";
                case "ru":
                    return "Русский";
                case "cs":
                    return "Český";
                case "hu":
                    return "magyar";
                case "pl":
                    return "Polski";
                case "fi":
                    return "Suomi";
                case "zh-tw":  //台湾
                    return "繁體中文";
                case "bg":
                    return "Български";
                case "ro":
                    return "Română";
                case "sk":
                    return "Slovenský";
                case "ko":
                    return "한국어";
                case "tr":
                    return "Türkçe";
                case "id":
                    return "Bahasa Indonesia";
                case "th":
                    return "ไทย";
                case "pt-BR":
                    return "Português (Brasil)";
                case "uk":
                    return "Українська";
                case "sl":
                    return "slovenščina";
                case "sr":
                    return "Srpski";
                case "hr":
                    return "Hrvatski";
                case "vi":
                    return "Tiếng Việt";
                default:
                    return null;
            }
        }


        /// <summary>
        /// BasicScan and BasicSettingType share SCN_CATEGOLY_BASIC_SETTING. Advanced, Separator,
        /// Index and MetadataExtractionType use WFL_ resources. Unlisted categories return
        /// String.Empty.
        /// </summary>
        public String Get(AdvancedScanSettingCategory advancedScanSettingCategory)
        {
            switch (advancedScanSettingCategory)
            {
                case AdvancedScanSettingCategory.Advanced:
                    return Resources.WFL_CATEGOLY_COMPREHENSIVE_SETTING;
                case AdvancedScanSettingCategory.BasicScan:
                    return Resources.SCN_CATEGOLY_BASIC_SETTING;
                case AdvancedScanSettingCategory.DocumentCorrection:
                    return Resources.SCN_CATEGOLY_DOCUMENT_CORRECTION;
                case AdvancedScanSettingCategory.ImageCorrection:
                    return Resources.SCN_CATEGOLY_IMAGE_CORRECTION;
                case AdvancedScanSettingCategory.TextCorrection:
                    return Resources.SCN_CATEGOLY_TEXT_CORRECTION;
                case AdvancedScanSettingCategory.FeedContrl:
                    return Resources.SCN_CATEGOLY_FEED_CONTROL;
                case AdvancedScanSettingCategory.BasicSettingType:
                    return Resources.SCN_CATEGOLY_BASIC_SETTING;
                case AdvancedScanSettingCategory.Separator:
                    return Resources.WFL_CATEGOLY_SEPARATOR;
                case AdvancedScanSettingCategory.Index:
                    return Resources.WFL_CATEGOLY_INDEX;
                case AdvancedScanSettingCategory.MetadataExtractionType:
                    return Resources.WFL_CATEGOLY_METADATA_EXTRACTION;
                default:
                    return String.Empty;
            }
        }

        public String GetAutomationID(AdvancedScanSettingCategory advancedScanSettingCategory)
        {
            // Only five categories have side-menu IDs. Advanced, BasicSettingType, Separator,
            // Index and MetadataExtractionType return String.Empty. The IDs do not follow the enum
            // names; for example, TextCorrection gives "AllScanSettings_SideMenu_BWImageQuality",
            // so search by the literal when tracing one.
            switch (advancedScanSettingCategory)
            {
                case AdvancedScanSettingCategory.BasicScan:
                    return "AllScanSettings_SideMenu_Basic";
                case AdvancedScanSettingCategory.DocumentCorrection:
                    return "AllScanSettings_SideMenu_DocumentCorrection";
                case AdvancedScanSettingCategory.ImageCorrection:
                    return "AllScanSettings_SideMenu_ImageQuality";
                case AdvancedScanSettingCategory.TextCorrection:
                    return "AllScanSettings_SideMenu_BWImageQuality";
                case AdvancedScanSettingCategory.FeedContrl:
                    return "AllScanSettings_SideMenu_FeedControl";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Inkjet maps to the ink cartridge label and PagePrinter to the toner label. Every other
        /// category returns null, including the three colour page-printer categories that
        /// GetMachineSettingButtonTitle lists.
        /// </summary>
        public String GetSupplyCartridgeLabel(DeviceInfoCapability.Types.DeviceCategory category)
        {
            switch (category)
            {
                case DeviceInfoCapability.Types.DeviceCategory.Inkjet:
                    return Resources.DEV_INK_CARTRIDGE_MODEL;
                case DeviceInfoCapability.Types.DeviceCategory.PagePrinter:
                    return Resources.DEV_TONER_CARTRIDGE_MODEL;
            }

            return null;
        }

        /// <summary>
        /// Returns the short codes "1A", "1B" and "3A" as literals, not resources. Any other
        /// compatibility value reaches the final return of string.Empty.
        /// </summary>
        public String Get(PDFCompatibility compatibility)
        {
            switch (compatibility)
            {
                case PDFCompatibility.Pdf_1a:
                    return "1A";

                case PDFCompatibility.Pdf_1b:
                    return "1B";

                case PDFCompatibility.Pdf_3a:
                    return "3A";
            }

            return string.Empty;
        }

        /// <summary>
        /// Three TIFF compression types have localized names. Any other value returns null rather
        /// than an empty string.
        /// </summary>
        public String Get(TiffCompressionType type)
        {
            switch (type)
            {
                case TiffCompressionType.Lzw:
                    return Resources.SCN_COMPRESSION_TYPE_LZW;
                case TiffCompressionType.G3:
                    return Resources.SCN_COMPRESSION_TYPE_G3;
                case TiffCompressionType.G4:
                    return Resources.SCN_COMPRESSION_TYPE_G4;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Local and Ftp share SCN_SAVE_SHARE_SETTING. Every other action type returns "".
        /// </summary>
        public String Get(FileActionSetting.Types.FileActionType type)
        {
            switch (type)
            {
                case FileActionSetting.Types.FileActionType.Local:
                case FileActionSetting.Types.FileActionType.Ftp:
                    return Resources.SCN_SAVE_SHARE_SETTING;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Builds a multi-line summary of fixed settings: each line is "caption: value", and lines
        /// are joined with Environment.NewLine. The values are constants in this method, not read
        /// from the device. The result has 8 lines, or 9 when canCompletion1To2 adds the one-to-two
        /// line.
        /// </summary>
        public string GetADFPlasticCardFixedSetting(Boolean canCompletion1To2)
        {
            var setting = $@"{Resources.SCN_DOCUMENT_SIZE}: {Resources.SCN_DOCUMENT_SIZE_AUTO}" + Environment.NewLine;
            setting += $@"{Resources.SCN_RESOLUTION}: {Resources.SCN_RESOLUTION_600x600}" + Environment.NewLine; ;
            setting += $@"{Resources.SCN_DUPLEX}: {Resources.SCN_DUPLEX_SHORT_EDGE}" + Environment.NewLine; ;
            setting += $@"{Resources.SCN_AUTO_DESKEW}: {Resources.APP_ON}" + Environment.NewLine;
            setting += $@"{Resources.SCN_AUTO_IMAGE_ROTATION}: {Resources.APP_OFF}" + Environment.NewLine;
            setting += $@"{Resources.SCN_LETTER_LEGAL_MIX_FUNCTION}: {Resources.APP_OFF}" + Environment.NewLine;
            setting += $@"{Resources.SCN_DOUBLE_FEED_DETECTION}: {Resources.APP_OFF}" + Environment.NewLine;
            // The two-in-one line has no trailing newline. The optional line puts its newline
            // first, so the text never ends in a line break whichever flag is set.
            setting += $@"{Resources.SCN_TWO_IN_ONE}: {Resources.APP_OFF}";
            if (canCompletion1To2)
            {
                setting += Environment.NewLine + $@"{Resources.SCN_ONE_TO_TWO}: {Resources.APP_OFF}";
            }
            return setting;
        }

        /// <summary>
        /// Unlike the ADF summary, this one has no resolution line and shows duplex as APP_ON
        /// instead of short edge. The double-feed line appears only when canMultiFeedDetection is
        /// true, so the result has 6 to 8 lines; with both flags false it is 6 lines ending at
        /// two-in-one.
        /// </summary>
        public string GetCardSlotPlasticCardFixedSetting(Boolean canMultiFeedDetection, Boolean canCompletion1To2)
        {
            var setting = $@"{Resources.SCN_DOCUMENT_SIZE}: {Resources.SCN_DOCUMENT_SIZE_AUTO}" + Environment.NewLine;
            setting += $@"{Resources.SCN_DUPLEX}: {Resources.APP_ON}" + Environment.NewLine; ;
            setting += $@"{Resources.SCN_AUTO_DESKEW}: {Resources.APP_ON}" + Environment.NewLine;
            setting += $@"{Resources.SCN_AUTO_IMAGE_ROTATION}: {Resources.APP_OFF}" + Environment.NewLine;
            setting += $@"{Resources.SCN_LETTER_LEGAL_MIX_FUNCTION}: {Resources.APP_OFF}" + Environment.NewLine;
            if(canMultiFeedDetection)
            {
                // This optional line carries its own trailing newline, so it fits in before the
                // two-in-one line without changing how the ending is built.
                setting += $@"{Resources.SCN_DOUBLE_FEED_DETECTION}: {Resources.APP_OFF}" + Environment.NewLine;
            }
            setting += $@"{Resources.SCN_TWO_IN_ONE}: {Resources.APP_OFF}";
            if (canCompletion1To2)
            {
                setting += Environment.NewLine + $@"{Resources.SCN_ONE_TO_TWO}: {Resources.APP_OFF}";
            }
            return setting;
        }


        /// <summary>
        /// Page splitting shows PagesCount and document splitting shows DocumentsCount, each
        /// between a prefix resource and a unit resource, with single spaces. For example, Page
        /// with PagesCount 5 gives "&lt;SCN_SPLIT_IMAGE&gt; 5 &lt;SCN_SPLIT_IMAGE_UNIT&gt;". The
        /// count is not checked, so 0 is shown as 0. Other split types return String.Empty.
        /// </summary>
        public string Get(FileSaveSplit split)
        {
            switch (split.Type)
            {
                case FileSaveSplit.Types.SplitType.Page:
                    return String.Format("{0} {1} {2}", Resources.SCN_SPLIT_IMAGE, split.PagesCount, Resources.SCN_SPLIT_IMAGE_UNIT);
                case FileSaveSplit.Types.SplitType.Document:
                    return String.Format("{0} {1} {2}", Resources.SCN_SPLIT_DOCUMENT, split.DocumentsCount, Resources.SCN_SPLIT_DOCUMENT_UNIT);
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Reuses the scan-action resources, so a workflow action and its matching ScanAction show
        /// the same text. Advanced uses SCN_START_SCAN_PROCESS_FUNCTION, the same text
        /// Get(Function.Scan) returns. Unlisted types return null.
        /// </summary>
        public string Get(WorkflowActionType type)
        {
            switch (type)
            {
                case WorkflowActionType.Advanced:
                    return Resources.SCN_START_SCAN_PROCESS_FUNCTION;
                case WorkflowActionType.SaveToPC:
                    return Resources.SCN_SAVE_TO_PC_FUNCTION;
                case WorkflowActionType.SaveToApp:
                    return Resources.SCN_OPEN_IN_APPLICATION_FUNCTION;
                case WorkflowActionType.SendMail:
                    return Resources.SCN_ATTACH_TO_EMAIL_AND_SEND;
                case WorkflowActionType.SaveToCloud:
                    return Resources.SCN_SCAN_TO_CLOUD_FUNCTION;
                case WorkflowActionType.SaveToSharePoint:
                    return Resources.SCN_SAVE_TO_SHAREPOINT_FUNCTION;
                case WorkflowActionType.SendToEmail:
                    return Resources.SCN_SEND_TO_EMAIL_FUNCTION;
                case WorkflowActionType.SaveToFTP:
                    return Resources.SCN_SCAN_TO_FTP_FUNCTION;
                case WorkflowActionType.SaveToSharePointOnline:
                    return Resources.SCN_SAVE_TO_SHAREPOINTONLINE_FUNCTION;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Covers the same nine types as Get(WorkflowActionType). Advanced and SaveToPC have their
        /// own button texts, and the other seven share APP_SETTING_FUNCTION. Unlisted types return
        /// null.
        /// </summary>
        public string GetWorkflowActionButtonName(WorkflowActionType type)
        {
            switch (type)
            {
                case WorkflowActionType.Advanced:
                    return Resources.WFL_SCAN_SETTING_FUNCTION;
                case WorkflowActionType.SaveToPC:
                    return Resources.WFL_SCAN_SAVE_TO_PC_SETTING_FUNCTION;
                case WorkflowActionType.SaveToApp:
                case WorkflowActionType.SendMail:
                case WorkflowActionType.SaveToCloud:
                case WorkflowActionType.SaveToSharePoint:
                case WorkflowActionType.SendToEmail:
                case WorkflowActionType.SaveToFTP:
                case WorkflowActionType.SaveToSharePointOnline:
                    return Resources.APP_SETTING_FUNCTION;
                default:
                    return null;
            }
        }


        /// <summary>
        /// OutlookCom returns a fixed literal rather than a resource, so that name is not
        /// translated. Every other listed service uses an APP_SERVICE_TYPE_ resource, and unlisted
        /// services return null.
        /// </summary>
        public String Get(CloudServiceType serviceType)
        {
            switch (serviceType)
            {
                case CloudServiceType.OneDrive:
                    return Resources.APP_SERVICE_TYPE_ONEDRIVE;
                case CloudServiceType.Dropbox:
                    return Resources.APP_SERVICE_TYPE_DROPBOX;
                case CloudServiceType.GoogleDrive:
                    return Resources.APP_SERVICE_TYPE_GOOGLEDRIVE;
                case CloudServiceType.OutlookCom:
                    return "Outlook";
                case CloudServiceType.SharePointOnline:
                    return Resources.APP_SERVICE_TYPE_SHAREPOINTONLINE;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Four rotation settings, from off to 270 degrees clockwise, map to SCN_ROTATE_IMAGE_
        /// resources. Any other value returns null.
        /// </summary>
        public string Get(ScanAdvancedOption.Types.RotateDegree degree)
        {
            switch (degree)
            {
                case ScanAdvancedOption.Types.RotateDegree.RotateOff:
                    return Resources.SCN_ROTATE_IMAGE_OFF;
                case ScanAdvancedOption.Types.RotateDegree.RotateClockwise90:
                    return Resources.SCN_ROTATE_IMAGE_CLOCKWISE_90;
                case ScanAdvancedOption.Types.RotateDegree.RotateClockwise180:
                    return Resources.SCN_ROTATE_IMAGE_CLOCKWISE_180;
                case ScanAdvancedOption.Types.RotateDegree.RotateClockwise270:
                    return Resources.SCN_ROTATE_IMAGE_CLOCKWISE_270;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Handles the same four guidance pages as GetMessage(WorkflowGuidancePage), so a title and
        /// message can be shown as a pair. An unlisted page reaches the return of String.Empty
        /// after the switch.
        /// </summary>
        public string GetTitle(WorkflowGuidanceDialogViewModel.WorkflowGuidancePage page)
        {
            switch (page)
            {
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.WorkflowFirst:
                    return Resources.INF_TRY_TO_CREATE_WORKFLOW;
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.GettingInformation:
                    return Resources.INF_RECOMMENDED_INFORMATION_TITLE;
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.LaunchNotifier:
                    return Resources.INF_RECOMMENDED_INFORMATION_TITLE2;
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.KeyCreation:
                    return Resources.SCN_SET_KEY_SETTING_FUNCTION;
            }

            return String.Empty;
        }

        /// <summary>
        /// KeyCreation returns BTNREG_GUIDANCE_MESSAGE. The other pages use INF_ resources.
        /// Unlisted pages return String.Empty.
        /// </summary>
        public string GetMessage(WorkflowGuidanceDialogViewModel.WorkflowGuidancePage page)
        {
            switch (page)
            {
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.WorkflowFirst:
                    return Resources.INF_STANDARD_WORKFLOW_MESSAGE;
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.GettingInformation:
                    return Resources.INF_RECOMMENDED_INFORMATION_MESSAGE;
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.LaunchNotifier:
                    return Resources.INF_RECOMMENDED_INFORMATION_MESSAGE2;
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.KeyCreation:
                    return Resources.BTNREG_GUIDANCE_MESSAGE;
            }

            return String.Empty;
        }

        /// <summary>
        /// The package name APP_FULLPACKAGE_NAME fills placeholder {0} of the message resource.
        /// String.Format throws FormatException if the resource refers to a higher placeholder
        /// index.
        /// </summary>
        public string GetAdditionalSoftwareMessage()
        {
            return string.Format(Resources.WFL_WIZ_NEED_ADDITIONAL_SOFT_MESSAGE, Resources.APP_FULLPACKAGE_NAME);
        }

        /// <summary>
        /// Follows the same pattern as GetAdditionalSoftwareMessage, with a different message
        /// resource taking the same package name as {0}.
        /// </summary>
        public string GetConfirmAdditionalSoftwareMessage()
        {
            return string.Format(Resources.DEV_SCAN_KEY_CONFIRMATION_SERVER_NOTINSTALLED_ERROR_MESSAGE2, Resources.APP_FULLPACKAGE_NAME);
        }

        /// <summary>
        /// The two copy colour modes reuse the print colour labels PRT_COLO_TYPE_COLOR and
        /// PRT_COLO_TYPE_MONO. Any other mode returns "".
        /// </summary>
        public String Get(CopyColorMode colorMode)
        {
            string mode = "";
            switch (colorMode)
            {
                case CopyColorMode.COLOR:
                    mode = Resources.PRT_COLO_TYPE_COLOR;
                    break;

                case CopyColorMode.MONOCHROME:
                    mode = Resources.PRT_COLO_TYPE_MONO;
                    break;
            }
            return mode;
        }

        /// <summary>
        /// The orientation is checked first and then the layout, because the same layout value can
        /// have a different label per orientation. Portrait knows six layouts. Landscape knows only
        /// TWO_IN_ONE_PORTRAIT and FOUR_IN_ONE_PORTRAIT, which it maps to the landscape resources.
        /// For example, (FOUR_IN_ONE_PORTRAIT, LANDSCAPE) gives CPY_LAYOUT_4IN1_LANDSCAPE, while
        /// (OFF, LANDSCAPE) and any unknown orientation give "".
        /// </summary>
        public String Get(CopyLayout pagelayout, CopyLayoutOrientation layoutOrientation)
        {
            string name = "";

            switch (layoutOrientation)
            {
                case CopyLayoutOrientation.PORTRAIT:
                    {
                        switch (pagelayout)
                        {
                            case CopyLayout.OFF:
                                name = Resources.CPY_LAYOUT_OFF;
                                break;

                            case CopyLayout.TWO_IN_ONE_PORTRAIT:
                                name = Resources.CPY_LAYOUT_2IN1_PORTRAIT;
                                break;

                            case CopyLayout.TWO_IN_ONE_ID_PORTRAIT:
                                name = Resources.CPY_LAYOUT_2IN1_ID_VERTICAL;
                                break;

                            case CopyLayout.TWO_IN_ONE_ID_LANDSCAPE:
                                name = Resources.CPY_LAYOUT_2IN1_ID_HORIZONTAL;
                                break;

                            case CopyLayout.FOUR_IN_ONE_PORTRAIT:
                                name = Resources.CPY_LAYOUT_4IN1_PORTRAIT;
                                break;

                            case CopyLayout.POSTER_3X3_PORTRAIT:
                                name = Resources.CPY_LAYOUT_POSTER_3x3;
                                break;
                        }
                    }
                    break;
                case CopyLayoutOrientation.LANDSCAPE:
                    // Any layout not listed in this inner switch leaves name at "". That includes
                    // OFF and the two ID layouts.
                    switch (pagelayout)
                    {
                        case CopyLayout.TWO_IN_ONE_PORTRAIT:
                            name = Resources.CPY_LAYOUT_2IN1_LANDSCAPE;
                            break;

                        case CopyLayout.FOUR_IN_ONE_PORTRAIT:
                            name = Resources.CPY_LAYOUT_4IN1_LANDSCAPE;
                            break;
                    }
                    break;
            }

            return name;
        }
        
        /// <summary>
        /// Only custom magnification and fit to page have labels here. Any other enlarge/reduce
        /// type returns "".
        /// </summary>
        public string Get(CopyEnlargeReduceType enlargeReduce)
        {
            string name = "";
            switch (enlargeReduce)
            {
                case CopyEnlargeReduceType.CUSTOM_MAGNIFICATION:
                    name = Resources.CPY_CUSTOM_MAGNIFICATION;
                    break;

                case CopyEnlargeReduceType.FIT_TO_PAGE:
                    name = Resources.CPY_FIT_TO_PAGE;
                    break;
            }
            return name;
        }

        /// <summary>
        /// The mono version has an AUTO level. The colour version below has none, so it maps only
        /// four values. Both draw on the same CPY_REMOVE_BACKGROUND_ resources, so changing one
        /// resource changes both lists.
        /// </summary>
        public String Get(CopyRemoveBackgroundMono removeBackgroundMono)
        {
            string name = "";
            switch (removeBackgroundMono)
            {
                case CopyRemoveBackgroundMono.OFF:
                    name = Resources.CPY_REMOVE_BACKGROUND_OFF;
                    break;
                case CopyRemoveBackgroundMono.AUTO:
                    name = Resources.CPY_REMOVE_BACKGROUND_AUTO;
                    break;
                case CopyRemoveBackgroundMono.LOW:
                    name = Resources.CPY_REMOVE_BACKGROUND_LOW;
                    break;
                case CopyRemoveBackgroundMono.MEDIUM:
                    name = Resources.CPY_REMOVE_BACKGROUND_MEDIUM;
                    break;
                case CopyRemoveBackgroundMono.HIGH:
                    name = Resources.CPY_REMOVE_BACKGROUND_HIGH;
                    break;

            }

            return name;
        }

        /// <summary>
        /// OFF, LOW, MEDIUM and HIGH share their text with the mono method. Any other
        /// CopyRemoveBackgroundColor value returns "".
        /// </summary>
        public String Get(CopyRemoveBackgroundColor removeBackgroundColor)
        {
            string name = "";
            switch (removeBackgroundColor)
            {
                case CopyRemoveBackgroundColor.OFF:
                    name = Resources.CPY_REMOVE_BACKGROUND_OFF;
                    break;
                case CopyRemoveBackgroundColor.LOW:
                    name = Resources.CPY_REMOVE_BACKGROUND_LOW;
                    break;
                case CopyRemoveBackgroundColor.MEDIUM:
                    name = Resources.CPY_REMOVE_BACKGROUND_MEDIUM;
                    break;
                case CopyRemoveBackgroundColor.HIGH:
                    name = Resources.CPY_REMOVE_BACKGROUND_HIGH;
                    break;

            }

            return name;
        }

        /// <summary>
        /// Builds one of three kinds of label. Some cases return fixed-percentage resources, a few
        /// of them with an _INCH variant. Pair cases format CPY_FIXED_MAGNIFICATION_TO with two
        /// paper-size names. Two cases format CPY_FIXED_MAGNIFICATION_SCALE with a literal number.
        /// The region check here is localizeService.IsInchNotationArea(), read only in the
        /// inch-dependent cases. Unlisted scales return "".
        /// </summary>
        public String Get(CopyPaperSizeScale paperSizeScale, ILocalizeService localizeService)
        {
            string setting = "";
            switch (paperSizeScale)
            {
                case CopyPaperSizeScale.AB200:
                    // When IsInchNotationArea() returns true, the _INCH resource is chosen.
                    // Otherwise the metric resource of the same scale is used.
                    setting = localizeService.IsInchNotationArea() ? Resources.CPY_FIXED_MAGNIFICATION_198_INCH : Resources.CPY_FIXED_MAGNIFICATION_198;
                    break;

                case CopyPaperSizeScale.LETTER200:
                    setting = localizeService.IsInchNotationArea() ? Resources.CPY_FIXED_MAGNIFICATION_186_INCH : Resources.CPY_FIXED_MAGNIFICATION_186;
                    break;

                case CopyPaperSizeScale.A141:
                    setting = Resources.CPY_FIXED_MAGNIFICATION_141;
                    break;

                case CopyPaperSizeScale.A97:
                    setting = Resources.CPY_FIXED_MAGNIFICATION_97;
                    break;

                case CopyPaperSizeScale.A93:
                    setting = Resources.CPY_FIXED_MAGNIFICATION_93;
                    break;

                case CopyPaperSizeScale.A69:
                    setting = Resources.CPY_FIXED_MAGNIFICATION_69;
                    break;

                case CopyPaperSizeScale.A47:
                    setting = localizeService.IsInchNotationArea() ? Resources.CPY_FIXED_MAGNIFICATION_47_INCH : Resources.CPY_FIXED_MAGNIFICATION_47;
                    break;

                case CopyPaperSizeScale.A46:
                    setting = localizeService.IsInchNotationArea() ? Resources.CPY_FIXED_MAGNIFICATION_46_INCH : Resources.CPY_FIXED_MAGNIFICATION_46;
                    break;

                case CopyPaperSizeScale.L_A4:
                    // Only the Photo L name depends on the region. It goes in as the first
                    // argument and A4 as the second, so the inch area gets the
                    // PRT_PAPER_SIZE_PHOTO_L_INCH wording before the A4 name.
                    setting = localizeService.IsInchNotationArea() ? String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_PHOTO_L_INCH, Resources.PRT_PAPER_SIZE_A4)
                        : String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_PHOTO_L, Resources.PRT_PAPER_SIZE_A4);
                    break;

                case CopyPaperSizeScale.HAGAKI_A4:
                    // From here on, the pair cases pass their sizes in the order the case name
                    // reads. A4_A3, for example, formats A4 first and A3 second into
                    // CPY_FIXED_MAGNIFICATION_TO.
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_HAGAKI, Resources.PRT_PAPER_SIZE_A4);
                    break;

                case CopyPaperSizeScale.A4_A3:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_A4, Resources.PRT_PAPER_SIZE_A3);
                    break;

                case CopyPaperSizeScale.LETTER_LEDGER:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_LETTER, Resources.PRT_PAPER_SIZE_LEDGER);
                    break;

                case CopyPaperSizeScale.A4_B4:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_A4, Resources.PRT_PAPER_SIZE_B4);
                    break;

                case CopyPaperSizeScale.A5_B5:
                    // A5 and, further down, Executive come from SCN_DOCUMENT_SIZE_ resources,
                    // because the print paper-size keys used here have no A5 or Executive entry.
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.SCN_DOCUMENT_SIZE_A5, Resources.PRT_PAPER_SIZE_B5);
                    break;

                case CopyPaperSizeScale.B4_A3:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_B4, Resources.PRT_PAPER_SIZE_A3);
                    break;

                case CopyPaperSizeScale.B5_A4:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_B5, Resources.PRT_PAPER_SIZE_A4);
                    break;

                case CopyPaperSizeScale.EXECUTIVE_LETTER:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.SCN_DOCUMENT_SIZE_EXECUTIVE, Resources.PRT_PAPER_SIZE_LETTER);
                    break;

                case CopyPaperSizeScale.A3_B4:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_A3, Resources.PRT_PAPER_SIZE_B4);
                    break;

                case CopyPaperSizeScale.A4_B5:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_A4, Resources.PRT_PAPER_SIZE_B5);
                    break;

                case CopyPaperSizeScale.LETTER_EXECUTIVE:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_LETTER, Resources.SCN_DOCUMENT_SIZE_EXECUTIVE);
                    break;

                case CopyPaperSizeScale.LEGAL_A4:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_LEGAL, Resources.PRT_PAPER_SIZE_A4);
                    break;

                case CopyPaperSizeScale.B4_A4:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_B4, Resources.PRT_PAPER_SIZE_A4);
                    break;

                case CopyPaperSizeScale.B5_A5:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_B5, Resources.SCN_DOCUMENT_SIZE_A5);
                    break;

                case CopyPaperSizeScale.LEGAL_LETTER:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_LEGAL, Resources.PRT_PAPER_SIZE_LETTER);
                    break;

                case CopyPaperSizeScale.A4_NARROW:
                    // The literal 78 goes into placeholder {0} of CPY_FIXED_MAGNIFICATION_SCALE.
                    // The number is written here and not looked up, so changing it changes the
                    // shown text directly.
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_SCALE, 78);
                    break;

                case CopyPaperSizeScale.A3_A4:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_A3, Resources.PRT_PAPER_SIZE_A4);
                    break;

                case CopyPaperSizeScale.B4_B5:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_B4, Resources.PRT_PAPER_SIZE_B5);
                    break;

                case CopyPaperSizeScale.LEDGER_LETTER:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_LEDGER, Resources.PRT_PAPER_SIZE_LETTER);
                    break;

                case CopyPaperSizeScale.A4_HAGAKI:
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_A4, Resources.PRT_PAPER_SIZE_HAGAKI);
                    break;

                // For HAGAKI_L, the source passed here is Hagaki.
                case CopyPaperSizeScale.HAGAKI_L:
                    setting = localizeService.IsInchNotationArea() ? String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_HAGAKI, Resources.PRT_PAPER_SIZE_PHOTO_L_INCH)
                        : String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_HAGAKI, Resources.PRT_PAPER_SIZE_PHOTO_L);
                    break;

                case CopyPaperSizeScale.L_HAGAKI:
                    setting = localizeService.IsInchNotationArea() ? String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_PHOTO_L_INCH, Resources.PRT_PAPER_SIZE_HAGAKI)
                        : String.Format(Resources.CPY_FIXED_MAGNIFICATION_TO, Resources.PRT_PAPER_SIZE_PHOTO_L, Resources.PRT_PAPER_SIZE_HAGAKI);
                    break;

                case CopyPaperSizeScale.A93_IN:
                    // Same pattern as A4_NARROW, with the literal 83. Neither literal depends on
                    // the region.
                    setting = String.Format(Resources.CPY_FIXED_MAGNIFICATION_SCALE, 83);
                    break;
            }

            return setting;
        }

        /// <summary>
        /// The five density steps map to signed literal strings, from "+2" down to "-2", with
        /// DEFAULT as "0". These are not localized, and any other value returns "".
        /// </summary>
        public String Get(CopySelection5 density)
        {
            string text = "";
            switch (density)
            {
                case CopySelection5.PLUS_2:
                    text = "+2";
                    break;
                case CopySelection5.PLUS_1:
                    text = "+1";
                    break;
                case CopySelection5.DEFAULT:
                    text = "0";
                    break;
                case CopySelection5.MINUS_1:
                    text = "-1";
                    break;
                case CopySelection5.MINUS_2:
                    text = "-2";
                    break;
            }

            return text;
        }

        /// <summary>
        /// Only normal and best quality have labels. Any other CopyQuality returns "".
        /// </summary>
        public String Get(CopyQuality quality)
        {
            string text = "";
            switch (quality)
            {
                case CopyQuality.QUALITY_NORMAL:
                    text = Resources.CPY_QUALITY_NORMAL;
                    break;
                case CopyQuality.QUALITY_BEST:
                    text = Resources.CPY_QUALITY_BEST;
                    break;
            }

            return text;
        }

        /// <summary>
        /// PLAIN and INKJET_BEST reuse the print media-type labels. BP71 and OTHER_GLOSSY have
        /// their own CPY_PAPER_TYPE_ resources, and unlisted types return "".
        /// </summary>
        public String Get(CopyPaperType paperType)
        {
            string text = "";
            switch (paperType)
            {
                case CopyPaperType.PLAIN:
                    text = Resources.PRT_MEDIA_TYPE_PLAIN;
                    break;
                case CopyPaperType.INKJET_BEST:
                    text = Resources.PRT_MEDIA_TYPE_INKJET;
                    break;
                case CopyPaperType.BP71:
                    text = Resources.CPY_PAPER_TYPE_BP71;
                    break;
                case CopyPaperType.OTHER_GLOSSY:
                    text = Resources.CPY_PAPER_TYPE_OTHER_GLOSY;
                    break;

            }

            return text;
        }

        /// <summary>
        /// Labels come from both PRT_PAPER_SIZE_ and SCN_DOCUMENT_SIZE_ resources. A5 and
        /// A5_LONG_EDGE share one label, and so do _4x6_INCH and NARROW_4x6. The inch-dependent
        /// sizes ask IsInchNotationArea(); for example, _5x7_INCH outside an inch area gets
        /// PRT_PAPER_SIZE_PHOTO_L. Unlisted sizes return "".
        /// </summary>
        public String Get(CopyPaperSize paperSize, ILocalizeService localizeService)
        {
            string text = "";
            switch (paperSize)
            {
                case CopyPaperSize.A4:
                    text = Resources.PRT_PAPER_SIZE_A4;
                    break;
                case CopyPaperSize.A5:
                    text = Resources.SCN_DOCUMENT_SIZE_A5;
                    break;
                case CopyPaperSize._4x6_INCH:
                    text = localizeService.IsInchNotationArea() ? Resources.PRT_PAPER_SIZE_4x6_INCH : Resources.PRT_PAPER_SIZE_4x6;
                    break;
                case CopyPaperSize.LETTER:
                    text = Resources.PRT_PAPER_SIZE_LETTER;
                    break;
                case CopyPaperSize.A3:
                    text = Resources.PRT_PAPER_SIZE_A3;
                    break;
                case CopyPaperSize.A5_LONG_EDGE:
                    text = Resources.SCN_DOCUMENT_SIZE_A5;
                    break;
                case CopyPaperSize.A6:
                    text = Resources.SCN_DOCUMENT_SIZE_A6;
                    break;
                case CopyPaperSize.B4:
                    text = Resources.SCN_DOCUMENT_SIZE_B4;
                    break;
                case CopyPaperSize.B5:
                    text = Resources.SCN_DOCUMENT_SIZE_B5;
                    break;
                case CopyPaperSize.B6:
                    text = Resources.SCN_DOCUMENT_SIZE_B6;
                    break;
                case CopyPaperSize.LEGAL:
                    text = Resources.PRT_PAPER_SIZE_LEGAL;
                    break;
                case CopyPaperSize.EXECUTIVE:
                    text = Resources.SCN_DOCUMENT_SIZE_EXECUTIVE;
                    break;
                case CopyPaperSize.NARROW_4x6:
                    text = localizeService.IsInchNotationArea() ? Resources.PRT_PAPER_SIZE_4x6_INCH : Resources.PRT_PAPER_SIZE_4x6;
                    break;
                case CopyPaperSize._5x7_INCH:
                    text = localizeService.IsInchNotationArea() ? Resources.PRT_PAPER_SIZE_PHOTO_L_INCH : Resources.PRT_PAPER_SIZE_PHOTO_L;
                    break;
                case CopyPaperSize._5x8_INCH:
                    text = localizeService.IsInchNotationArea() ? Resources.PRT_PAPER_SIZE_PHOTO_2L_INCH : Resources.PRT_PAPER_SIZE_PHOTO_2L;
                    break;
                case CopyPaperSize.HAGAKI:
                    text = Resources.PRT_PAPER_SIZE_HAGAKI;
                    break;
                case CopyPaperSize.LEDGER:
                    text = Resources.PRT_PAPER_SIZE_LEDGER;
                    break;
                case CopyPaperSize.FOLIO:
                    text = Resources.SCN_DOCUMENT_SIZE_FOLIO;
                    break;
                case CopyPaperSize.MEXICO_LEGAL:
                    text = Resources.SCN_DOCUMENT_SIZE_MEXICO_LEGAL;
                    break;
                case CopyPaperSize.INDIA_LEGAL:
                    text = Resources.SCN_DOCUMENT_SIZE_INDIA_LEGAL;
                    break;

            }

            return text;
        }

        /// <summary>
        /// Photo and Document presets have labels. None is listed but shares the default branch, so
        /// it returns String.Empty like any unknown preset.
        /// </summary>
        public string Get(PresetSettingType presetSettingType)
        {
            switch (presetSettingType)
            {
                case PresetSettingType.Photo:
                    return Resources.PRT_PRINT_PHOTO_FUNCTION;
                case PresetSettingType.Document:
                    return Resources.PRT_PRINT_DOCUMENT_FUNCTION;
                case PresetSettingType.None:
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Returns APP_ON with no input, the same resource as GetCardSlotDuplexON.
        /// </summary>
        public string GetElravoTwoinoneON()
        {
            return Resources.APP_ON;
        }

        /// <summary>
        /// Builds the fixed-setting summary in the same "caption: value" line format as the
        /// plastic-card methods. Three lines are always present: size auto, image rotation off and
        /// two-in-one off. Up to five optional lines are switched by the flags, so the result has 3
        /// to 8 lines.
        /// </summary>
        public string GetLetterLegalMixFixedSetting(
            bool unavailableEdgeCutAndAutoSize, bool canCarrieSheet, bool canPlasticCard, bool canDetectPageEnd, bool canCutEdge, bool canScan1to2)
        {
            var setting = $@"{Resources.SCN_DOCUMENT_SIZE}: {Resources.SCN_DOCUMENT_SIZE_AUTO}" + Environment.NewLine;
            setting += $@"{Resources.SCN_AUTO_IMAGE_ROTATION}: {Resources.APP_OFF}" + Environment.NewLine;
            if (canDetectPageEnd)
            {
                setting += $@"{Resources.SCN_DETECT_PAGE_END}: {Resources.APP_OFF}" + Environment.NewLine;
            }

            if (canCutEdge)
            {
                // The edge-cut line appears only when canCutEdge is true, and its value depends on
                // unavailableEdgeCutAndAutoSize. For example, canCutEdge true with unavailable
                // true gives "<edge cut>: <off>", and with unavailable false gives "<edge cut>:
                // <on>". With canCutEdge false the line is left out whatever the other flag says.
                if (unavailableEdgeCutAndAutoSize)
                {
                    setting += $@"{Resources.SCN_EDGE_CUT}: {Resources.APP_OFF}" + Environment.NewLine;
                }
                else
                {
                    setting += $@"{Resources.SCN_EDGE_CUT}: {Resources.APP_ON}" + Environment.NewLine;
                }
            }

            if (canCarrieSheet)
            {
                setting += $@"{Resources.SCN_CARRIER_SHEET_MODE}: {Resources.APP_OFF}" + Environment.NewLine;
            }

            if (canPlasticCard)
            { 
                setting += $@"{Resources.SCN_PLASTIC_CARD_MODE}: {Resources.APP_OFF}" + Environment.NewLine;
            }
            // The two-in-one line has no trailing newline, and the optional one-to-two line puts
            // its newline first, so the summary never ends in a line break.
            setting += $@"{Resources.SCN_TWO_IN_ONE}: {Resources.APP_OFF}";
            if (canScan1to2)
            {
                setting += Environment.NewLine + $@"{Resources.SCN_ONE_TO_TWO}: {Resources.APP_OFF}";
            }

            return setting;
        }

        /// <summary>
        /// Only Inkjet and PagePrinter get DEV_MACHINE_SETTING_TOOLTIP2. The three colour
        /// categories listed next and any category not listed all end at
        /// DEV_MACHINE_SETTING_TOOLTIP, through either the case or the final return.
        /// </summary>
        public string GetMachineSettingButtonTitle(DeviceInfoCapability.Types.DeviceCategory category)
        {
            switch (category)
            {
                case DeviceInfoCapability.Types.DeviceCategory.Inkjet:
                case DeviceInfoCapability.Types.DeviceCategory.PagePrinter:
                    return Resources.DEV_MACHINE_SETTING_TOOLTIP2;
                case DeviceInfoCapability.Types.DeviceCategory.PagePrinterColor:
                case DeviceInfoCapability.Types.DeviceCategory.PagePrinterCopyColor:
                case DeviceInfoCapability.Types.DeviceCategory.PagePrinterCopyColorScanner:
                    return Resources.DEV_MACHINE_SETTING_TOOLTIP;
            }

            return Resources.DEV_MACHINE_SETTING_TOOLTIP;
        }


        /// <summary>
        /// Blank-page and page-number separators use WFL_SEPARATOR_ resources, while Barcode and
        /// ZonalOcr use WFL_METADATA_AREA_ resources. Any other SeparationType returns APP_OFF, so
        /// an unset separator is shown as an off text rather than an empty string.
        /// </summary>
        public string GetSeparationTypeName(SeparationType type)
        {
            switch (type)
            {
                case SeparationType.BlankPage:
                    return Resources.WFL_SEPARATOR_BLANK_PAGE;
                case SeparationType.PageNumber:
                    return Resources.WFL_SEPARATOR_PAGE_NUMBER;
                case SeparationType.Barcode:
                    return Resources.WFL_METADATA_AREA_BARCODE;
                case SeparationType.ZonalOcr:
                    return Resources.WFL_METADATA_AREA_ZONALOCR;
                default:
                    return Resources.APP_OFF;
            }
        }

        /// <summary>
        /// Standard and HasSeparator share the standard workflow title. An unlisted content type
        /// also gets INF_CREATE_STANDARD_WORKFLOW rather than an empty string.
        /// </summary>
        public string GetTitle(WorkflowGuidanceDialogViewModel.ContentType contentType)
        {
            switch (contentType)
            {
                case WorkflowGuidanceDialogViewModel.ContentType.Standard:
                    return Resources.INF_CREATE_STANDARD_WORKFLOW;
                case WorkflowGuidanceDialogViewModel.ContentType.HasSeparator:
                    return Resources.INF_CREATE_STANDARD_WORKFLOW;
                case WorkflowGuidanceDialogViewModel.ContentType.Advanced:
                    return Resources.INF_CREATE_ADVANCED_WORKFLOW;
                case WorkflowGuidanceDialogViewModel.ContentType.MetadataExtraction:
                    return Resources.INF_METADATA_SETTING_TITLE;
                default:
                    return Resources.INF_CREATE_STANDARD_WORKFLOW;
            }
        }

        /// <summary>
        /// Standard and HasSeparator share INF_RECOMMENDED_INFORMATION_MESSAGE. An unlisted content
        /// type gets INF_CREATE_STANDARD_WORKFLOW, the same resource GetTitle falls back to,
        /// instead of a message resource or an empty string.
        /// </summary>
        public string GetMessage(WorkflowGuidanceDialogViewModel.ContentType contentType)
        {
            switch (contentType)
            {
                case WorkflowGuidanceDialogViewModel.ContentType.Standard:
                    return Resources.INF_RECOMMENDED_INFORMATION_MESSAGE;
                case WorkflowGuidanceDialogViewModel.ContentType.HasSeparator:
                    return Resources.INF_RECOMMENDED_INFORMATION_MESSAGE;
                case WorkflowGuidanceDialogViewModel.ContentType.Advanced:
                    return Resources.INF_ADVANCED_WORKFLOW_MESSAGE;
                case WorkflowGuidanceDialogViewModel.ContentType.MetadataExtraction:
                    return Resources.INF_METADATA_SETTING_MESSAGE;
                default:
                    return Resources.INF_CREATE_STANDARD_WORKFLOW;
            }
        }
    }
}
