/*
 * Reads an INI-format custom settings file through the Windows GetPrivateProfileString API and
 * uses its values to override the default print, scan and save settings. The same file also
 * controls hidden home-screen functions and buttons, workflow admin mode and a preset device IP
 * address. Every public method first calls GetSettingFilePath, treats the empty string as "no
 * settings file", and then returns its input or a neutral result. Raw values are matched as exact
 * text against the static lookup dictionaries, or parsed by GetIntValue and GetFloatValue within
 * fixed ranges; a missing, unknown or out-of-range value leaves the existing setting in place.
 * Overrides go into builders created from the given defaults, and these are assembled into the
 * returned object at the end of each method.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using MvvmCross.Platform;
using Elravo.Common;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Converter;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using static Elravo.Common.Descriptor.Element.ScanAdvancedOption.Types;
using static Elravo.Common.Descriptor.Element.EdgeRectSize.Types;
using static Elravo.Common.Descriptor.Element.FileSaveSplit.Types;
using FileType = Elravo.Common.Descriptor.Element.FileType;
using FileNameRule = Elravo.UI.Core.ViewModels.FileNameRule;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 初期値変更サービスの実装クラス
    /// </summary>
    public class ChangeDefaultService : IChangeDefaultService
    {
        // カスタム設定ファイルのファイル名
        private static readonly string CustomSettingFile = "iPSDefault.mod";

        // 文字列サイズの最大値
        private static readonly int MaxByte = 520;

        /// <summary>
        /// 汎用Dictionary
        /// </summary>
        private static readonly Dictionary<string, bool> BoolDic = new Dictionary<string, bool>()
        {
            {1.ToString(), false},
            {2.ToString(), true}
        };

        /// <summary>
        /// HomeFunctionセクション
        /// </summary>
        private static readonly string HomeFunction = "HomeFunction";
        /// <summary>
        /// Keys in the HomeFunction section that GetHiddenFunctionList maps to functions. A
        /// function counts as hidden only when its key holds exactly the Hide value; any other
        /// value, including an absent key, keeps it shown.
        /// </summary>
        private static readonly string Print = "Print";
        private static readonly string Scan = "Scan";
        private static readonly string Copy = "Copy";
        private static readonly string ServiceFlow = "ServiceFlow";
        private static readonly string BplusFlow = "BplusFlow";
        /// <summary>
        /// Keys in the HomeFunction section for single home-screen buttons, checked through
        /// ShouldHideHomeButton with the same "0 means hidden" rule as the function keys above.
        /// </summary>
        private static readonly string CreateWorkflow = "CreateWorkflow";
        private static readonly string SelectDevice = "SelectDevice";
        private static readonly string PushScanSetting = "PushScanSetting";
        /// <summary>
        /// Only this exact text hides an entry. The HomeFunction section uses "0" for hiding, while
        /// on/off keys elsewhere go through BoolDic, where "2" is true and "1" is false.
        /// </summary>
        private static readonly string Hide = "0";

        /// <summary>
        /// 印刷Sectionの文字列
        /// </summary>
        private static readonly string PrintDefault = "PrintDefault";
        /// <summary>
        /// Keys in the PrintDefault section. PrintMediaSizePhoto, PrintMediaType and
        /// PrintBorderless are read only for photo printing, PrintMediaSizeDocument, PrintDuplex
        /// and PrintLayout only for document printing, and PrintQuality and PrintColor for both.
        /// </summary>
        private static readonly string PrintMediaSizePhoto = "PrintMediaSizePhoto";
        private static readonly string PrintMediaSizeDocument = "PrintMediaSizeDocument";
        private static readonly string PrintQuality = "PrintQuality";
        private static readonly string PrintColor = "PrintColor";
        private static readonly string PrintMediaType = "PrintMediaType";
        private static readonly string PrintBorderless = "PrintBorderless";
        private static readonly string PrintDuplex = "PrintDuplex";
        private static readonly string PrintLayout = "PrintLayout";

        /// <summary>
        /// 写真用紙サイズに関するDictionary
        /// </summary>
        private static readonly Dictionary<string, MediaSize> PrintMediaSizePhotoDic = new Dictionary<string, MediaSize>
        {
            {1.ToString(), MediaSize.PhotoL},
            {2.ToString(), MediaSize.PhotoHagaki},
            {3.ToString(), MediaSize.Photo4x6},
            {4.ToString(), MediaSize.Photo101x152},
            {5.ToString(), MediaSize.A4},
            {7.ToString(), MediaSize.User1}
        };

        /// <summary>
        /// 文書用紙サイズに関するDictionary
        /// </summary>
        private static readonly Dictionary<string, MediaSize> PrintMediaSizeDocumentDic = new Dictionary<string, MediaSize>
        {
            {5.ToString(), MediaSize.A4},
            {6.ToString(), MediaSize.Legal},
            {7.ToString(), MediaSize.User1},
            {8.ToString(), MediaSize.User2},
            {9.ToString(), MediaSize.Letter},
            {10.ToString(), MediaSize.Executive},
            {11.ToString(), MediaSize.UserInfo1}
        };

        /// <summary>
        /// 印刷品質に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, PrintQualityType> PrintQualityDic = new Dictionary<string, PrintQualityType>
        {
            {1.ToString(), PrintQualityType.Draft},
            {2.ToString(), PrintQualityType.Standard},
            {3.ToString(), PrintQualityType.Highest},
            {4.ToString(), PrintQualityType.FastestDraft},
            {5.ToString(), PrintQualityType.Auto}
        };

        /// <summary>
        /// 色に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, PrintColor> PrintColorDic = new Dictionary<string, PrintColor>
        {
            {1.ToString(), Elravo.Common.Descriptor.Element.PrintColor.Monochrome},
            {2.ToString(), Elravo.Common.Descriptor.Element.PrintColor.Color}
        };

        /// <summary>
        /// 印刷用紙に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, PrintMediaType> PrintMediaTypeDic = new Dictionary<string, PrintMediaType>
        {
            {1.ToString(), Elravo.Common.Descriptor.Element.PrintMediaType.GlossyPhotoPaper},
            {2.ToString(), Elravo.Common.Descriptor.Element.PrintMediaType.FilmPhotoPaper},
            {3.ToString(), Elravo.Common.Descriptor.Element.PrintMediaType.Unknown},
        };

        /// <summary>
        /// 両面に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, Duplex> PrintDuplexDic = new Dictionary<string, Duplex>
        {
            {1.ToString(), Duplex.LongSide},
            {2.ToString(), Duplex.ShortSide},
            {3.ToString(), Duplex.SimplexTypeUnknown},
        };

        /// <summary>
        /// 割り付けに関するDictionary
        /// </summary>
        private static readonly Dictionary<string, LayoutType> PrintLayoutDic = new Dictionary<string, LayoutType>
        {
            {1.ToString(), LayoutType.NoLayout},
            {2.ToString(), LayoutType.SideLayout},
            {3.ToString(), LayoutType.SideLayoutAlt},
        };

        /// <summary>
        /// スキャンSectionの文字列
        /// </summary>
        private static readonly string ScanDefault = "ScanDefault";
        /// <summary>
        /// ScanDefault is the section read for basic scans and SKeyScanDefault the one read for
        /// push scans. Both sections share the key names that follow, except ScanMethod, which is
        /// only read from ScanDefault.
        /// </summary>
        private static readonly string SKeyScanDefault = "SKeyScanDefault";
        private static readonly string ScanType = "ScanType";
        private static readonly string ScanReso = "ScanReso";
        private static readonly string ScanDocSize = "ScanDocSize";
        private static readonly string ScanMethod = "ScanMethod";
        private static readonly string SkipBlankPage = "SkipBlankPage";
        /// <summary>
        /// Detail keys such as SkipBlankPageLevel, AutoImageRotationLanguage, the EdgeFill sides
        /// and the ColorDrop custom values are read only when their on/off key holds "2" (true in
        /// BoolDic); with "1" or no value they are never consulted.
        /// </summary>
        private static readonly string SkipBlankPageLevel = "SkipBlankPageLevel";
        private static readonly string AutoDeskew = "AutoDeskew";
        private static readonly string AutoImageRotation = "AutoImageRotation";
        private static readonly string AutoImageRotationLanguage = "AutoImageRotationLanguage";
        private static readonly string DetectEndOfPage = "DetectEndOfPage";
        private static readonly string RemoveBleedThrough = "RemoveBleedThrough";
        private static readonly string RemoveBackgroundColor = "RemoveBackgroundColor";
        /// <summary>
        /// RemoveBackgroundColor and RemoveBackgroundColorLevel are read inside the
        /// RemoveBleedThrough block. The level becomes the smoothing level, and
        /// RemoveBackgroundColor switches the smoothing type from Blur to Color.
        /// </summary>
        private static readonly string RemoveBackgroundColorLevel = "RemoveBackgroundColorLevel";
        private static readonly string EdgeFill = "EdgeFill";
        private static readonly string EdgeFillColor = "EdgeFillColor";
        private static readonly string EdgeFillUnit = "EdgeFillUnit";
        private static readonly string EdgeFillTop = "EdgeFillTop";
        private static readonly string EdgeFillRight = "EdgeFillRight";
        private static readonly string EdgeFillBottom = "EdgeFillBottom";
        private static readonly string EdgeFillLeft = "EdgeFillLeft";
        private static readonly string ColorToneAdjustment = "ColorToneAdjustment";
        private static readonly string ColorToneAdjustmentAuto = "ColorToneAdjustmentAuto";
        private static readonly string ColorToneAdjustmentCustomBrightness = "ColorToneAdjustmentCustomBrightness";
        private static readonly string ColorToneAdjustmentCustomContrast = "ColorToneAdjustmentCustomContrast";
        private static readonly string ColorToneAdjustmentCustomShadow = "ColorToneAdjustmentCustomShadow";
        private static readonly string ColorToneAdjustmentCustomHighlight = "ColorToneAdjustmentCustomHighlight";
        private static readonly string ColorToneAdjustmentCustomGamma = "ColorToneAdjustmentCustomGamma";
        private static readonly string DiffusionAdjustmentGray = "DiffusionAdjustmentGray";
        private static readonly string DiffusionAdjustmentGrayBrightness = "DiffusionAdjustmentGrayBrightness";
        private static readonly string DiffusionAdjustmentGrayContrast = "DiffusionAdjustmentGrayContrast";
        /// <summary>
        /// Brightness and Contrast are standalone keys with no switch. They are read after the
        /// color tone block, so when present they replace any value set through
        /// ColorToneAdjustmentCustomBrightness or ColorToneAdjustmentCustomContrast.
        /// </summary>
        private static readonly string Brightness = "Brightness";
        private static readonly string Contrast = "Contrast";
        private static readonly string ColorDrop = "ColorDrop";
        private static readonly string ColorDropColorSelection = "ColorDropColorSelection";
        private static readonly string ColorDropCustomRed = "ColorDropCustomRed";
        private static readonly string ColorDropCustomGreen = "ColorDropCustomGreen";
        private static readonly string ColorDropCustomBlue = "ColorDropCustomBlue";
        private static readonly string ColorDropCustomLevel = "ColorDropCustomLevel";
        private static readonly string ColorDropCustomLeaveDarkerColor = "ColorDropCustomLeaveDarkerColor ";
        private static readonly string EdgeEmphasis = "EdgeEmphasis";
        private static readonly string EdgeEmphasisLevel = "EdgeEmphasisLevel";
        /// <summary>
        /// BWThresholdAdjustment has no on/off key; it is read on every scan-setting call and
        /// applied whenever it parses within 1 to 254.
        /// </summary>
        private static readonly string BWThresholdAdjustment = "BWThresholdAdjustment";
        private static readonly string CharacterCorrection = "CharacterCorrection";
        private static readonly string CharacterCorrectionType = "CharacterCorrectionType";
        private static readonly string CharacterCorrectionBoldfaceFormattingLevel = "CharacterCorrectionBoldfaceFormattingLevel";
        private static readonly string MultifeedDetection = "MultifeedDetection";

        /// <summary>
        /// 文字画像読み取りの種類に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, ScanColorType> ScanTypeDic = new Dictionary<string, ScanColorType>
        {
            {1.ToString(), ScanColorType.BlackWhiteSettings},
            {2.ToString(), ScanColorType.GrayScaleSettings},
            {3.ToString(), ScanColorType.ColorSettings},
            {4.ToString(), ScanColorType.NatureColorSettings},
            {5.ToString(), ScanColorType.ColorAutoSettings}
        };

        /// <summary>
        /// 解像度に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, (int, int)> ScanResoDic = new Dictionary<string, (int, int)>
        {
            {100.ToString(), (100, 100)},
            {150.ToString(), (150, 150)},
            {200.ToString(), (200, 200)},
            {300.ToString(), (300, 300)},
            {400.ToString(), (400, 400)},
            {600.ToString(), (600, 600)},
            {1200.ToString(), (1200, 1200)}
        };

        /// <summary>
        /// 原稿サイズに関するDictionary
        /// </summary>
        private static readonly Dictionary<string, DocumentSize> ScanDocSizeDic = new Dictionary<string, DocumentSize>
        {
            {8.ToString(), DocumentSize.B5},
            {9.ToString(), DocumentSize.Legal},
            {10.ToString(), DocumentSize.User3},
            {11.ToString(), DocumentSize.User1},
            {12.ToString(), DocumentSize.A4},
            {13.ToString(), DocumentSize.A5},
            {14.ToString(), DocumentSize.A6},
            {21.ToString(), DocumentSize.Executive},
            {22.ToString(), DocumentSize.UserInfo1},
            {23.ToString(), DocumentSize.Letter},
            {25.ToString(), DocumentSize.User2},
            {26.ToString(), DocumentSize.User31},
            {27.ToString(), DocumentSize.Photo5x7},
            {28.ToString(), DocumentSize.Photo101x152},
            {29.ToString(), DocumentSize.Photo8x10},
            {30.ToString(), DocumentSize.Photo4x6},
            {31.ToString(), DocumentSize.PhotoL},
            {32.ToString(), DocumentSize.User8},
            {33.ToString(), DocumentSize.User9},
            {34.ToString(), DocumentSize.User10},
            {35.ToString(), DocumentSize.User11},
            {36.ToString(), DocumentSize.User21},
            {37.ToString(), DocumentSize.User22},
            {38.ToString(), DocumentSize.User23}
        };

        /// <summary>
        /// 片面/両面に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, Duplex> ScanMethodDic = new Dictionary<string, Duplex>
        {
            {1.ToString(), Duplex.SimplexTypeUnknown},
            {2.ToString(), Duplex.LongSide},
            {3.ToString(), Duplex.ShortSide},
        };

        /// <summary>
        /// 画像の自動回転認識言語に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, string> AutoImageRotationLanguageDic = new Dictionary<string, string>
        {
            {1.ToString(), "ja"},
            {2.ToString(), "en"},
            {3.ToString(), "fr"},
            {4.ToString(), "de"},
            {5.ToString(), "it"},
            {6.ToString(), "es"},
            {7.ToString(), "pt"},
            {8.ToString(), "nl"},
            {9.ToString(), "nb"},
            {10.ToString(), "sv"},
            {11.ToString(), "da"},
            {12.ToString(), "zh-cn"},
            {13.ToString(), "ru"},
            {14.ToString(), "cs"},
            {15.ToString(), "hu"},
            {16.ToString(), "pl"},
            {17.ToString(), "fi"},
            {18.ToString(), "zh-tw"},
            {19.ToString(), "bg"},
            {20.ToString(), "ro"},
            {21.ToString(), "sk"},
            {22.ToString(), "ko"},
            {23.ToString(), "tr"},
            {24.ToString(), "id"},
            {25.ToString(), "pt-BR"},
            {26.ToString(), "uk"},
            {27.ToString(), "sl"},
            {28.ToString(), "sr"},
            {29.ToString(), "hr"}
        };

        /// <summary>
        /// 背景色に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, FillColor> EdgeFillColorDic = new Dictionary<string, FillColor>
        {
            {1.ToString(), FillColor.Black},
            {2.ToString(), FillColor.White}
        };

        /// <summary>
        /// 単位に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, Unit> EdgeFillUnitDic = new Dictionary<string, Unit>
        {
            {1.ToString(), Unit.Mm},
            {2.ToString(), Unit.Inch}
        };

        /// <summary>
        /// 色の落とし込みに関するDictionary
        /// </summary>
        private static readonly Dictionary<string, DropColor> ColorDropColorSelectionDic = new Dictionary<string, DropColor>
        {
            {1.ToString(), DropColor.Red},
            {2.ToString(), DropColor.Green},
            {3.ToString(), DropColor.Blue},
            {4.ToString(), DropColor.White},
            {5.ToString(), DropColor.Custom}
        };

        /// <summary>
        /// 文字補正の補正の種類に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, CharacterCorrectionTypeEnum> CharacterCorrectionTypeDic = new Dictionary<string, CharacterCorrectionTypeEnum>
        {
            {1.ToString(), CharacterCorrectionTypeEnum.BlurredCharacterCorrection},
            {2.ToString(), CharacterCorrectionTypeEnum.BoldfaceFormatting}
        };

        /// <summary>
        /// 重送検知の設定に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, ScanDoubleFeedDetection> MultifeedDetectionDic = new Dictionary<string, ScanDoubleFeedDetection>
        {
            {1.ToString(), ScanDoubleFeedDetection.ScanDoubleFeedDetectionLow},
            {2.ToString(), ScanDoubleFeedDetection.ScanDoubleFeedDetectionNormal},
        };

        /// <summary>
        /// 文字補正の種類に関するEnum
        /// </summary>
        private enum CharacterCorrectionTypeEnum
        {
            /// <summary>
            /// Private values used only as the targets of CharacterCorrectionTypeDic. The switch in
            /// GetChangedDefaultScanSetting turns them into the DotTextCombine or ThickText flags
            /// of the advanced scan options.
            /// </summary>
            BlurredCharacterCorrection,
            BoldfaceFormatting
        }

        /// <summary>
        ///  保存設定（Pull Scan）Sectionの文字列
        /// </summary>
        private static readonly string ScanSavePCDefault = "ScanSavePCDefault";
        /// <summary>
        /// Sections for basic (pull) scan save settings, one per file action type, chosen through
        /// PullScanSectionDic in GetSaveSettingSection.
        /// </summary>
        private static readonly string ScanSaveAppDefault = "ScanSaveAppDefault";
        private static readonly string ScanSaveMailDefault = "ScanSaveMailDefault";
        private static readonly string ScanSaveSharePointDefault = "ScanSaveSharePointDefault";
        private static readonly string ScanSaveToMailDefault = "ScanSaveToMailDefault";
        private static readonly string ScanSaveFTPDefault = "ScanSaveFTPDefault";
        private static readonly string ScanSaveSharePointOnlineDefault = "ScanSaveSharePointOnlineDefault";

        /// <summary>
        ///  保存設定（Push Scan）Sectionの文字列
        /// </summary>
        private static readonly string SKeyToImgDefault = "SKeyToImgDefault";
        /// <summary>
        /// Sections for push scan save settings, one per scan key type, chosen through
        /// PushScanSectionDic. SKeyToImgDefault and SKeyToOcrDefault also restrict which file types
        /// ValidFileType accepts.
        /// </summary>
        private static readonly string SKeyToOcrDefault = "SKeyToOcrDefault";
        private static readonly string SKeyToMailDefault = "SKeyToMailDefault";
        private static readonly string SKeyToFileDefault = "SKeyToFileDefault";

        /// <summary>
        /// 汎用
        /// </summary>
        private static readonly string ScanFileType = "ScanFileType";

        /// <summary>
        /// JPEG形式
        /// </summary>
        private static readonly string JpegCompRate = "JpegCompRate";

        /// <summary>
        /// PDF形式
        /// </summary>
        private static readonly string PDFCompRate = "PDFCompRate";
        /// <summary>
        /// PDF keys. PDFSearchableLanguage takes the same numeric codes as
        /// AutoImageRotationLanguageDic, which also serves as the OCR language table for PDF and
        /// text output.
        /// </summary>
        private static readonly string PDFSearchable = "PDFSearchable";
        private static readonly string PDFSearchableLanguage = "PDFSearchableLanguage";
        private static readonly string PDFHighCompression = "PDFHighCompression";
        /// <summary>
        /// The split keys of PDF, PDF/A and TIFF differ only in name. All three go through
        /// SetSplitOption, sharing PDFSplitTypeDic and the 1 to 99 count range.
        /// </summary>
        private static readonly string PDFSplit = "PDFSplit";
        private static readonly string PDFSplitType = "PDFSplitType";
        private static readonly string PDFSplitPage = "PDFSplitPage";

        /// <summary>
        /// PDF（アーカイブ）形式
        /// </summary>
        private static readonly string PDFACompRate = "PDFACompRate";
        /// <summary>
        /// PDF/A keys cover only the compression rate and file splitting; no searchable or
        /// high-compression key is read for PDF/A.
        /// </summary>
        private static readonly string PDFASplit = "PDFASplit";
        private static readonly string PDFASplitType = "PDFASplitType";
        private static readonly string PDFASplitPage = "PDFASplitPage";

        /// <summary>
        /// Text形式
        /// </summary>
        private static readonly string TextSearchableLanguage = "TextSearchableLanguage";

        /// <summary>
        /// TIFF形式 
        /// </summary>
        private static readonly string TiffCompression = "TiffCompression";
        /// <summary>
        /// TiffCompression is an on/off key that is turned into compression level 100 or 0;
        /// TiffCompressionType is read only when compression is on.
        /// </summary>
        private static readonly string TiffCompressionType = "TiffCompressionType";
        private static readonly string TiffSplit = "TiffSplit";
        private static readonly string TiffSplitType = "TiffSplitType";
        private static readonly string TiffSplitPage = "TiffSplitPage";

        /// <summary>
        /// 保存先
        /// </summary>
        private static readonly string ScanShowFolder = "ScanShowFolder";
        /// <summary>
        /// SharePointUrl and ScanShowSharePoint are read only from ScanSaveSharePointDefault, the
        /// online pair only from ScanSaveSharePointOnlineDefault, and ScanShowFolder and FolderPath
        /// only from the PC and push-file sections, as decided by the CanChange methods.
        /// </summary>
        private static readonly string SharePointUrl = "SharePointUrl";
        private static readonly string ScanShowSharePoint = "ScanShowSharePoint";
        private static readonly string SharePointOnlineUrl = "SharePointUrlOnlineUrl";
        private static readonly string ScanShowSharePointOnline = "ScanShowSharePointOnline";
        private static readonly string FolderPath = "FolderPath";

        /// <summary>
        /// アプリケーション
        /// </summary>
        private static readonly string ApplicationPath = "ApplicationPath";

        /// <summary>
        /// ファイル名
        /// </summary>
        private static readonly string FileName = "FileName";
        /// <summary>
        /// Folder macros that ReplaceMacroString swaps for shell folder paths inside a FolderPath
        /// value. For example "$Pic\Scans" becomes the user's pictures folder followed by \Scans.
        /// The "$C" forms map to the CSIDL_COMMON folders shared by all users.
        /// </summary>
        private static readonly string CommonDocumentFolderMacro = "$CDoc";
        private static readonly string CommonPictureFolderMacro = "$CPic";
        private static readonly string CommonDesktopFolderMacro = "$CDesk";
        private static readonly string DocumentFolderMacro = "$Doc";
        private static readonly string PictureFolderMacro = "$Pic";
        private static readonly string DesktopFolderMacro = "$Desk";
        /// <summary>
        /// UseFileNameMacro switches the file-name rule into advanced mode. UseInvariantCulture is
        /// read only when advanced mode is on, and its result is written to every file-name rule.
        /// </summary>
        private static readonly string UseFileNameMacro = "UseFileNameMacro";
        private static readonly string UseInvariantCulture = "UseInvariantCulture";

        /// <summary>
        /// Pull Scanのファイルアクション種別とセクション文字列のDictionary
        /// </summary>
        private static readonly Dictionary<FileActionSetting.Types.FileActionType, string> PullScanSectionDic = new Dictionary<FileActionSetting.Types.FileActionType, string>()
        {
            {FileActionSetting.Types.FileActionType.SavePc, ScanSavePCDefault},
            {FileActionSetting.Types.FileActionType.LaunchApp, ScanSaveAppDefault},
            {FileActionSetting.Types.FileActionType.Email, ScanSaveMailDefault},
            {FileActionSetting.Types.FileActionType.SessionSharePoint, ScanSaveSharePointDefault},
            {FileActionSetting.Types.FileActionType.SendMail, ScanSaveToMailDefault},
            {FileActionSetting.Types.FileActionType.Ftp, ScanSaveFTPDefault},
            {FileActionSetting.Types.FileActionType.SessionSharePointOnline, ScanSaveSharePointOnlineDefault}
        };

        /// <summary>
        /// Push Scanのスキャンキータイプとセクション文字列のDictionary
        /// </summary>
        [SuppressMessage("Style", "IDE0037:メンバー名を簡素化します。", Justification = "<保留中>")]
        private static readonly Dictionary<PushScanSettingInfo.Types.ScanKeyType?, string> PushScanSectionDic = new Dictionary<PushScanSettingInfo.Types.ScanKeyType?, string>()
        {
            {PushScanSettingInfo.Types.ScanKeyType.ScanKeyFile, SKeyToFileDefault},
            {PushScanSettingInfo.Types.ScanKeyType.ScanKeyImage, SKeyToImgDefault},
            {PushScanSettingInfo.Types.ScanKeyType.ScanKeyOcr, SKeyToOcrDefault},
            {PushScanSettingInfo.Types.ScanKeyType.ScanKeyMail, SKeyToMailDefault}
        };

        /// <summary>
        /// 保存タイプに関するDictionary
        /// </summary>
        private static readonly Dictionary<string, FileType> ScanFileTypeDic = new Dictionary<string, FileType>
        {
            {1.ToString(), FileType.Png},
            {2.ToString(), FileType.Jpeg},
            {3.ToString(), FileType.Tiff},
            {4.ToString(), FileType.Bmp},
            {5.ToString(), FileType.Pdf},
            {6.ToString(), FileType.Pdfa},
            {7.ToString(), FileType.Txt}
        };

        /// <summary>
        /// PDF分割の種類に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, FileSaveSplit.Types.SplitType> PDFSplitTypeDic = new Dictionary<string, FileSaveSplit.Types.SplitType>
        {
            {1.ToString(), FileSaveSplit.Types.SplitType.SplitByPageCount},
            {2.ToString(), FileSaveSplit.Types.SplitType.SplitByDocCount}
        };

        /// <summary>
        /// TIFFの圧縮方式に関するDictionary
        /// </summary>
        private static readonly Dictionary<string, TiffCompressionType> TiffCompressionTypeDic = new Dictionary<string, TiffCompressionType>
        {
            {1.ToString(), Elravo.Common.Descriptor.Element.TiffCompressionType.TiffcompCcitt4},
            {2.ToString(), Elravo.Common.Descriptor.Element.TiffCompressionType.TiffcompCcitt3},
            {3.ToString(), Elravo.Common.Descriptor.Element.TiffCompressionType.TiffcompLzw}
        };

        /// <summary>
        /// 管理者モードSectionの文字列 
        /// </summary>
        private static readonly string WorkflowAdmin = "WorkflowAdmin";

        /// <summary>
        /// 管理者モード
        /// </summary>
        private static readonly string Admin = "Admin";
        /// <summary>
        /// Value of the Admin key in the WorkflowAdmin section that turns admin mode on. This
        /// section uses "1" as yes, unlike BoolDic, where "1" means false.
        /// </summary>
        private static readonly string YES = "1";

        /// <summary>
        /// 機器選択モードSectionの文字列
        /// </summary>
        private static readonly string DeviceSelect = "DeviceSelect";

        /// <summary>
        /// IP アドレス
        /// </summary>
        private static readonly string IP = "IP";

        /// <summary>
        /// iPSDefault.modから非表示対象の機能の一覧を取得する
        /// </summary>
        /// <returns> 非表示対象の機能リスト </returns>
        public List<Function> GetHiddenFunctionList()
        {
            // The result starts empty and is filled in two passes: first from the HomeFunction
            // section of the settings file, then from the feature customization setting.
            var hiddenFunctionList = new List<Function>();
            // Maps each HomeFunction key to the Function it hides; only these five functions can
            // be hidden through the file.
            var dic = new Dictionary<string, Function>()
            {
                { Print, Function.Print },
                { Scan, Function.Scan },
                { Copy, Function.Copy },
                { ServiceFlow, Function.Service },
                { BplusFlow, Function.Bplus }
            };
            // With no settings file, the file pass is skipped but the feature customization pass
            // below still runs, so Service and Bplus can be hidden without any file.
            var customSettingPath = GetSettingFilePath();
            if (!(customSettingPath.Equals(string.Empty)))
            {
                foreach (var item in dic.Keys)
                {
                    // A function is hidden only when its value is exactly "0". A missing key reads
                    // as the empty string and keeps the function shown; for example Copy=0 adds
                    // Function.Copy, while Copy=1 does not.
                    if (GetIniValue(customSettingPath, HomeFunction, item).Equals(Hide))
                    {
                        hiddenFunctionList.Add(dic[item]);
                    }
                }
            }

            // The feature customization service is resolved from RDI and loads its setting through
            // the IDataStoreService registered in Mvx. This method depends on both registrations
            // being present.
            var setting = RDI.Resolve<IFeatureCustomizeSettingService>().LoadSetting(Mvx.Resolve<IDataStoreService>());
            // The Contains checks keep each function in the list at most once when both the file
            // and the customization setting hide it.
            if (setting.DisableServiceReferrals && !hiddenFunctionList.Contains(Function.Service))
            {
                hiddenFunctionList.Add(Function.Service);
            }

            if (setting.DisableBplusReferrals && !hiddenFunctionList.Contains(Function.Bplus))
            {
                hiddenFunctionList.Add(Function.Bplus);
            }

            return hiddenFunctionList;
        }

        /// <summary>
        /// 設定ファイルのファイルパスを取得する
        /// </summary>
        /// <returns>設定ファイルのファイルパス</returns>
        public string GetSettingFilePath()
        {
            // Any exception while probing the candidate locations is swallowed and ends in the
            // empty string, which every caller treats as "no settings file".
            try
            {
                // A registered IGetCustomSettingFilePath takes precedence, and its result is
                // returned as is, without the File.Exists check the other two locations get. When
                // it is registered, the user folder and the exe folder are not searched at all.
                if (Mvx.CanResolve<IGetCustomSettingFilePath>())
                {
                    return Mvx.Resolve<IGetCustomSettingFilePath>().GetCustomSettingFilePath();
                }

                //ユーザー設定フォルダ内のiPSDefault.modを優先的に確認する
                var fileManager = new DataStoreService();
                // The first location searched is the application data directory reported by
                // DataStoreService, joined with the file name held in CustomSettingFile.
                var userPath = Path.Combine(((IEntry)fileManager.GetUserApplicationDataDirectory()).Path, CustomSettingFile);

                if (File.Exists(userPath))
                {
                    return userPath;
                }

                // exeと同じフォルダ内のiPSDefault.modを確認する
                var exeDir = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
                // Fallback location: the folder of the executing assembly. A file found in the
                // user folder is returned first, so a per-user copy takes precedence over one
                // placed beside the executable.
                var exePath = Path.Combine(exeDir, CustomSettingFile);
                if (File.Exists(exePath))
                {
                    return exePath;
                }
            }
            catch
            {
            }
            // Reached when neither location holds the file or an exception occurred; the empty
            // string is the not-found value checked by all callers.
            return string.Empty;
        }

        /// <summary>
        /// 印刷設定Sectionの情報を読み取り、初期値を書き換える
        /// </summary>
        /// <param name="defaultParam"> 初期値 </param>
        /// <param name="printSource"> 印刷元 </param>
        /// <returns> 書き換わった初期値 </returns>
        public PrintProviderParam GetChangedDefaultPrintSetting(PrintProviderParam defaultParam, PrintSource printSource)
        {
            // Without a settings file, only an information entry is logged and the defaults are
            // returned unchanged.
            var customSettingPath = GetSettingFilePath();
            if (customSettingPath.Equals(string.Empty))
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Failure: Cannot Find {CustomSettingFile}", 2, null).Wait();
                return defaultParam;
            }

            // Three nested builders are created from the default: the provider parameter, the
            // print parameter and its default ticket. Most overrides go to the ticket builder, but
            // duplex goes to the print parameter builder.
            var paramBuilder = PrintProviderParam.CreateBuilder(defaultParam);
            var printParamBuilder = PrintParam.CreateBuilder(defaultParam.PrintParam);
            var printTicketBuilder = PrintTicket.CreateBuilder(defaultParam.PrintParam.DefaultTicket);

            //印刷品質を書き換える
            var quality = GetIniValue(customSettingPath, PrintDefault, PrintQuality);
            // This pattern repeats for every enumerated key. An empty value (key absent) or a
            // value not in the dictionary is ignored and the default survives. For example
            // PrintQuality=3 selects Highest, while PrintQuality=6 changes nothing.
            if (!quality.Equals(string.Empty) && PrintQualityDic.ContainsKey(quality))
            {
                printTicketBuilder.SetQuality(PrintQualityDic[quality]);
            }

            //色を書き換える
            var color = GetIniValue(customSettingPath, PrintDefault, PrintColor);
            if (!color.Equals(string.Empty) && PrintColorDic.ContainsKey(color))
            {
                printTicketBuilder.SetColor(PrintColorDic[color]);
            }

            // Photo and document printing read different keys. Any other PrintSource gets only the
            // quality and color overrides above.
            if (printSource == PrintSource.PrintPhoto)
            {
                //印刷サイズを書き換える(写真)
                var printPhotoSize = GetIniValue(customSettingPath, PrintDefault, PrintMediaSizePhoto);
                // PrintMediaSizePhotoDic has no code 6, and its codes 5 and 7 match the document
                // dictionary. The codes form one shared numbering, of which each print source
                // accepts a subset.
                if (!printPhotoSize.Equals(string.Empty) && PrintMediaSizePhotoDic.ContainsKey(printPhotoSize))
                {
                    printTicketBuilder.SetMediaSize(PrintMediaSizePhotoDic[printPhotoSize]);
                }

                //印刷用紙を書き換える
                var mediaType = GetIniValue(customSettingPath, PrintDefault, PrintMediaType);
                if (!mediaType.Equals(string.Empty) && PrintMediaTypeDic.ContainsKey(mediaType))
                {
                    printTicketBuilder.SetMediaType(PrintMediaTypeDic[mediaType]);
                }

                //フチなしを書き換える
                var borderLess = GetIniValue(customSettingPath, PrintDefault, PrintBorderless);
                // BoolDic maps "2" to true and "1" to false. PrintBorderless=2 turns borderless
                // printing on, PrintBorderless=1 turns it off, and any other value leaves the
                // default.
                if (!borderLess.Equals(string.Empty) && BoolDic.ContainsKey(borderLess))
                {
                    printTicketBuilder.SetBorderLess(BoolDic[borderLess]);
                }
            }

            if (printSource == PrintSource.PrintDocument)
            {
                //印刷サイズを書き換える(文書)
                var printDocumentSize = GetIniValue(customSettingPath, PrintDefault, PrintMediaSizeDocument);
                if (!printDocumentSize.Equals(string.Empty) && PrintMediaSizeDocumentDic.ContainsKey(printDocumentSize))
                {
                    printTicketBuilder.SetMediaSize(PrintMediaSizeDocumentDic[printDocumentSize]);
                }

                //両面を書き換える
                var duplex = GetIniValue(customSettingPath, PrintDefault, PrintDuplex);
                if (!duplex.Equals(string.Empty) && PrintDuplexDic.ContainsKey(duplex))
                {
                    // Duplex is set on PrintParam rather than on the ticket. PrintDuplexDic
                    // numbers long side as 1, whereas ScanMethodDic uses 1 for simplex, so the
                    // same code means different things in the print and scan sections.
                    printParamBuilder.SetDuplex(PrintDuplexDic[duplex]);
                }

                //割り付けを書き換える
                var layout = GetIniValue(customSettingPath, PrintDefault, PrintLayout);
                if (!layout.Equals(string.Empty) && PrintLayoutDic.ContainsKey(layout))
                {
                    printTicketBuilder.SetLayoutType(PrintLayoutDic[layout]);
                }
            }

            // The order is required: the ticket is built and stored in the print parameter builder
            // before that builder is built, and the print parameter before the provider parameter.
            // Building an outer level first would drop the inner changes.
            printParamBuilder.SetDefaultTicket(printTicketBuilder.Build());
            paramBuilder.SetPrintParam(printParamBuilder.BuildPartial());
            var changedParam = paramBuilder.BuildPartial();
            // The success entry carries the whole resulting parameter, so the applied overrides
            // can be inspected in the log.
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Success, Section: {PrintDefault}", 2, null, LogOutput.ObjectContainer(changedParam)).Wait();

            return changedParam;
        }

        /// <summary>
        /// スキャン設定Sectionの情報を読み取り、初期値を書き換える
        /// </summary>
        /// <param name="defaultParam"> 初期値 </param>
        /// <param name="scanMode"> スキャンモード </param>
        /// <returns> 書き換わった初期値 </returns>
        public ScanParam GetChangedDefaultScanSetting(ScanParam defaultParam, ScanMode scanMode)
        {
            // The requested mode is logged before any early return, so calls that change nothing
            // are still traceable.
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, $"ScanMode:{scanMode.ToString()}", 2, null).Wait();
            var section = string.Empty;
            // Basic scans read ScanDefault and push scans read SKeyScanDefault. NoCaptureScan and
            // any other mode return the default before the settings file is even looked up.
            switch (scanMode)
            {
                case ScanMode.BasicScan:
                    section = ScanDefault;
                    break;
                case ScanMode.PushScan:
                    section = SKeyScanDefault;
                    break;
                case ScanMode.NoCaptureScan:
                default:
                    return defaultParam;
            }

            var customSettingPath = GetSettingFilePath();
            if (customSettingPath.Equals(string.Empty))
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Failure: Cannot Find {CustomSettingFile}", 2, null).Wait();
                return defaultParam;
            }

            // Five builders, each started from the matching part of the default, collect the
            // overrides. They are assembled into scanParamBuilder only in the final chain, so
            // every change must go through one of them.
            var scanAdvancedSettingsBuilder = ScanAdvancedOption.CreateBuilder(defaultParam.ScanAdvancedSettings);
            var resolutionBuilder = Resolution.CreateBuilder(defaultParam.Resolution);
            var scanParamBuilder = ScanParam.CreateBuilder(defaultParam);
            var scanDocumentBuilder = ScanDocument.CreateBuilder(defaultParam.ScanDocument);
            var scanImageQualityBuilder = ScanImageQualityOption.CreateBuilder(defaultParam.ScanImageQualityOption);

            //文字/画像読み取りの種類を書き換える
            var scanType = GetIniValue(customSettingPath, section, ScanType);
            // ScanTypeDic codes run from 1 to 5. Keys are compared as exact text, so "03" or "3 "
            // does not count as 3.
            if (!scanType.Equals(string.Empty) && ScanTypeDic.ContainsKey(scanType))
            {
                scanParamBuilder.SetScanColorType(ScanTypeDic[scanType]);
            }

            //解像度を書き換える
            var reso = GetIniValue(customSettingPath, section, ScanReso);
            // ScanResoDic keys are the dpi values themselves. ScanReso=300 sets both Xdpi and Ydpi
            // to 300, while a value such as 250 is not a key and keeps the default resolution.
            if (!reso.Equals(string.Empty) && ScanResoDic.ContainsKey(reso))
            {
                resolutionBuilder.SetXdpi(ScanResoDic[reso].Item1);
                resolutionBuilder.SetYdpi(ScanResoDic[reso].Item2);
            }

            //原稿サイズを書き換える
            var docSize = GetIniValue(customSettingPath, section, ScanDocSize);
            // There are three outcomes. A listed code sets the document size and turns automatic
            // size detection off. The code "24", absent from ScanDocSizeDic, turns automatic
            // detection on and keeps the current size. Anything else changes neither.
            if (!docSize.Equals(string.Empty) && ScanDocSizeDic.ContainsKey(docSize))
            {
                scanDocumentBuilder.SetDocumentSize(ScanDocSizeDic[docSize]);
                scanAdvancedSettingsBuilder.SetAutoSizeDetection(false);
            }
            else if (docSize.Equals("24"))
            {
                scanAdvancedSettingsBuilder.SetAutoSizeDetection(true);
            }

            //片面/両面を書き換える (スキャン設定のみ)
            if (section.Equals(ScanDefault))
            {
                // Simplex/duplex is read only for basic scans, so push scans keep the default
                // duplex. Here 1 is simplex, 2 is long side and 3 is short side.
                var scanMethod = GetIniValue(customSettingPath, section, ScanMethod);
                if (!scanMethod.Equals(string.Empty) && ScanMethodDic.ContainsKey(scanMethod))
                {
                    scanParamBuilder.SetDuplex(ScanMethodDic[scanMethod]);
                }
            }

            var skipBlankPage = GetIniValue(customSettingPath, section, SkipBlankPage);
            // The skip level is read only when blank page skipping is turned on with "2". With
            // "1", skipping is switched off and the level key is ignored.
            if (!skipBlankPage.Equals(string.Empty) && BoolDic.ContainsKey(skipBlankPage))
            {
                scanAdvancedSettingsBuilder.SetAutoDiscardBlank(BoolDic[skipBlankPage]);
                if (BoolDic[skipBlankPage])
                {
                    //空白ページスキップのレベルを書き換える
                    (var result, int value) = GetIntValue(GetIniValue(customSettingPath, section, SkipBlankPageLevel), 10, 0);
                    // The level range is 0 to 10 inclusive. On failure, the builder's own current
                    // value is written back, so an invalid level is a no-op; for example
                    // SkipBlankPageLevel=11 keeps whatever level the default had.
                    scanAdvancedSettingsBuilder.SetAutoDiscardBlankLevel(result ? value : scanAdvancedSettingsBuilder.AutoDiscardBlankLevel);
                }
            }

            var autoDeskew = GetIniValue(customSettingPath, section, AutoDeskew);
            if (!autoDeskew.Equals(string.Empty) && BoolDic.ContainsKey(autoDeskew))
            {
                scanAdvancedSettingsBuilder.SetAutoDeskew(BoolDic[autoDeskew]);
            }

            //画像の自動回転をONにする際に、認識する言語を書き換える
            var autoRotation = GetIniValue(customSettingPath, section, AutoImageRotation);
            // When rotation is turned on, a valid language code replaces the language list with
            // that single language; for example code 2 leaves only "en". An unknown or missing
            // code keeps the default list.
            if (!autoRotation.Equals(string.Empty) && BoolDic.ContainsKey(autoRotation))
            {
                scanAdvancedSettingsBuilder.SetAutoRotate(BoolDic[autoRotation]);
                if (BoolDic[autoRotation])
                {
                    var autoImageRotationLanguage = GetIniValue(customSettingPath, section, AutoImageRotationLanguage);
                    if (!autoImageRotationLanguage.Equals(string.Empty) && AutoImageRotationLanguageDic.ContainsKey(autoImageRotationLanguage))
                    {
                        // Clearing first makes the chosen language replace the default languages
                        // rather than being appended to them.
                        scanAdvancedSettingsBuilder.ClearAutoRotateLanguages().AddAutoRotateLanguages(AutoImageRotationLanguageDic[autoImageRotationLanguage]);
                    }
                }
            }

            //原稿終了検知を書き換える
            var detectEnd = GetIniValue(customSettingPath, section, DetectEndOfPage);
            if (!detectEnd.Equals(string.Empty) && BoolDic.ContainsKey(detectEnd))
            {
                scanAdvancedSettingsBuilder.SetDetectPageEnd(BoolDic[detectEnd]);
            }

            var removeBleedthrough = GetIniValue(customSettingPath, section, RemoveBleedThrough);
            if (!removeBleedthrough.Equals(string.Empty) && BoolDic.ContainsKey(removeBleedthrough))
            {
                // Turning bleed-through removal on sets the smoothing type to Blur first.
                // RemoveBackgroundColor=2 below then sets it to Color, so the later write wins.
                scanAdvancedSettingsBuilder.SetSmoothingFlag(BoolDic[removeBleedthrough]);
                if (BoolDic[removeBleedthrough])
                {
                    scanAdvancedSettingsBuilder.SetSmoothingType(ScanAdvancedOption.Types.SmoothingType.Blur);
                    //裏写りの低減レベルを書き換える
                    (var result, int value) = GetIntValue(GetIniValue(customSettingPath, section, RemoveBackgroundColorLevel), 50, -50);
                    // The level must lie in -50 to 50 and be a multiple of 10. For example 30 and
                    // -40 pass, while 35 fails the modulo test and keeps the builder's current
                    // level.
                    scanAdvancedSettingsBuilder.SetSmoothingLevel(result && value % 10 == 0 ? value : scanAdvancedSettingsBuilder.SmoothingLevel);
                    var removebackgroundColor = GetIniValue(customSettingPath, section, RemoveBackgroundColor);
                    // Only an explicit "2" switches to Color; "1" or a missing key keeps Blur.
                    if (!removebackgroundColor.Equals(string.Empty) && BoolDic.ContainsKey(removebackgroundColor) && BoolDic[removebackgroundColor])
                    {
                        scanAdvancedSettingsBuilder.SetSmoothingType(ScanAdvancedOption.Types.SmoothingType.Color);
                    }
                }
            }

            var edgeFill = GetIniValue(customSettingPath, section, EdgeFill);
            if (!edgeFill.Equals(string.Empty) && BoolDic.ContainsKey(edgeFill))
            {
                // The fill sides are read only when the unit key is valid. Without a valid unit
                // the rectangle stays as it was, but the fill color below is still applied.
                scanAdvancedSettingsBuilder.SetEdgeFillFlag(BoolDic[edgeFill]);
                if (BoolDic[edgeFill])
                {
                    // The rectangle builder starts from the current rectangle, so a side that
                    // fails validation keeps its old value.
                    var builder = EdgeRectSize.CreateBuilder(scanAdvancedSettingsBuilder.EdgeFillRect);
                    var edgeFillUnit = GetIniValue(customSettingPath, section, EdgeFillUnit);
                    if (!edgeFillUnit.Equals(string.Empty) && EdgeFillUnitDic.ContainsKey(edgeFillUnit))
                    {
                        switch (EdgeFillUnitDic[edgeFillUnit])
                        {
                            case Unit.Inch:
                                {
                                    //エッジ消し範囲を書き換える (単位:Inch)
                                    (bool result, float value) left = GetFloatValue(GetIniValue(customSettingPath, section, EdgeFillLeft), 0.12f, 0f, 2);
                                    // Inch values allow 0 to 0.12 with at most two decimals and
                                    // are stored multiplied by 1000. EdgeFillLeft=0.05 becomes 50;
                                    // 0.125 is rejected by the digit check and 0.2 by the range
                                    // check.
                                    builder.SetLeft(left.result ? left.value * 1000 : scanAdvancedSettingsBuilder.EdgeFillRect.Left);
                                    (bool result, float value) top = GetFloatValue(GetIniValue(customSettingPath, section, EdgeFillTop), 0.12f, 0f, 2);
                                    builder.SetTop(top.result ? top.value * 1000 : scanAdvancedSettingsBuilder.EdgeFillRect.Top);
                                    (bool result, float value) right = GetFloatValue(GetIniValue(customSettingPath, section, EdgeFillRight), 0.12f, 0f, 2);
                                    builder.SetRight(right.result ? right.value * 1000 : scanAdvancedSettingsBuilder.EdgeFillRect.Right);
                                    (bool result, float value) bottom = GetFloatValue(GetIniValue(customSettingPath, section, EdgeFillBottom), 0.12f, 0f, 2);
                                    builder.SetBottom(bottom.result ? bottom.value * 1000 : scanAdvancedSettingsBuilder.EdgeFillRect.Bottom);
                                    // The unit is written together with the four sides, so the
                                    // numbers in this rectangle and its unit agree.
                                    builder.SetUnit(Unit.Inch);
                                    scanAdvancedSettingsBuilder.SetEdgeFillRect(builder.Build());
                                    break;
                                }
                            case Unit.Mm:
                                {
                                    //エッジ消し範囲を書き換える (単位:mm)
                                    (bool result, float value) left = GetFloatValue(GetIniValue(customSettingPath, section, EdgeFillLeft), 3f, 0f, 1);
                                    // Millimetre values allow 0 to 3 with at most one decimal and
                                    // are stored unscaled; for example 2.5 stays 2.5, while 2.55
                                    // and 3.5 are rejected.
                                    builder.SetLeft(left.result ? left.value : scanAdvancedSettingsBuilder.EdgeFillRect.Left);
                                    (bool result, float value) top = GetFloatValue(GetIniValue(customSettingPath, section, EdgeFillTop), 3f, 0f, 1);
                                    builder.SetTop(top.result ? top.value : scanAdvancedSettingsBuilder.EdgeFillRect.Top);
                                    (bool result, float value) right = GetFloatValue(GetIniValue(customSettingPath, section, EdgeFillRight), 3f, 0f, 1);
                                    builder.SetRight(right.result ? right.value : scanAdvancedSettingsBuilder.EdgeFillRect.Right);
                                    (bool result, float value) bottom = GetFloatValue(GetIniValue(customSettingPath, section, EdgeFillBottom), 3f, 0f, 1);
                                    builder.SetBottom(bottom.result ? bottom.value : scanAdvancedSettingsBuilder.EdgeFillRect.Bottom);
                                    builder.SetUnit(Unit.Mm);
                                    scanAdvancedSettingsBuilder.SetEdgeFillRect(builder.Build());
                                    break;
                                }
                            // EdgeFillUnitDic holds only Mm and Inch, so this case is not reached
                            // from the file; it leaves the rectangle untouched.
                            case Unit.UnitTypeUnknown:
                            default:
                                break;
                        }
                    }

                    //背景色を書き換える
                    var edgeFillColor = GetIniValue(customSettingPath, section, EdgeFillColor);
                    if (!edgeFillColor.Equals(string.Empty) && EdgeFillColorDic.ContainsKey(edgeFillColor))
                    {
                        // Fill color 1 is black and 2 is white; this applies whenever edge fill is
                        // on, regardless of the unit and sides.
                        scanAdvancedSettingsBuilder.SetEdgeFillColor(EdgeFillColorDic[edgeFillColor]);
                    }
                }
            }

            var colorTone = GetIniValue(customSettingPath, section, ColorToneAdjustment);
            // Color tone adjustment is applied only when switched on with "2". A "1" skips the
            // block rather than clearing tone values already in the default.
            if (!colorTone.Equals(string.Empty) && BoolDic.ContainsKey(colorTone) && BoolDic[colorTone])
            {
                //自動の場合はそのままにし、カスタムの場合は値を書き換える
                if (GetIniValue(customSettingPath, section, ColorToneAdjustmentAuto).Equals(1.ToString()))
                {
                    // ColorToneAdjustmentAuto is compared with "1" directly rather than through
                    // BoolDic. Here "1" means automatic, and any other value, including a missing
                    // key, selects the custom values below.
                    scanImageQualityBuilder.SetAutoColorTone(true);
                }
                else
                {
                    //明るさ、コントラスト、シャドウ、ハイライト、ガンマを書き換える
                    (bool result, int value) brightness = GetIntValue(GetIniValue(customSettingPath, section, ColorToneAdjustmentCustomBrightness), 50, -50);
                    // Brightness and contrast accept -50 to 50. An invalid value falls back to the
                    // value in defaultParam rather than the builder's current one.
                    scanImageQualityBuilder.SetBrightness(brightness.result ? brightness.value : defaultParam.ScanImageQualityOption.Brightness);
                    (bool result, int value) contrast = GetIntValue(GetIniValue(customSettingPath, section, ColorToneAdjustmentCustomContrast), 50, -50);
                    scanImageQualityBuilder.SetContrast(contrast.result ? contrast.value : defaultParam.ScanImageQualityOption.Contrast);
                    (bool resultShadow, int valueShadow) = GetIntValue(GetIniValue(customSettingPath, section, ColorToneAdjustmentCustomShadow), 254, 0);
                    (bool resultHighlight, int valueHighlight) = GetIntValue(GetIniValue(customSettingPath, section, ColorToneAdjustmentCustomHighlight), 255, 1);
                    // Shadow (0 to 254) and highlight (1 to 255) are applied only as a pair and
                    // only when shadow is below highlight. For example 10 and 200 are both set,
                    // while 200 and 10, or a valid shadow with an invalid highlight, leave both
                    // unchanged.
                    if (resultShadow && resultHighlight && valueShadow < valueHighlight)
                    {
                        scanImageQualityBuilder.SetShadow(valueShadow);
                        scanImageQualityBuilder.SetHighlight(valueHighlight);
                    }
                    (bool result, float value) gamma = GetFloatValue(GetIniValue(customSettingPath, section, ColorToneAdjustmentCustomGamma), 10, 0.1f, 1);
                    // Gamma accepts 0.1 to 10 with at most one decimal; 2.2 passes, while 2.25
                    // fails and falls back to the default gamma.
                    scanImageQualityBuilder.SetGamma(gamma.result ? gamma.value : defaultParam.ScanImageQualityOption.Gamma);
                }
            }

            var diffusionGrayCollback = GetIniValue(customSettingPath, section, DiffusionAdjustmentGray);
            // Error diffusion brightness and contrast for gray are read only when
            // DiffusionAdjustmentGray is "2". Each accepts -50 to 50 and falls back to the default
            // value.
            if (!diffusionGrayCollback.Equals(string.Empty) && BoolDic.ContainsKey(diffusionGrayCollback) && BoolDic[diffusionGrayCollback])
            {
                (bool result, int value) brightness = GetIntValue(GetIniValue(customSettingPath, section, DiffusionAdjustmentGrayBrightness), 50, -50);
                scanImageQualityBuilder.SetErrorDiffusionBrightness(brightness.result ? brightness.value : defaultParam.ScanImageQualityOption.ErrorDiffusionBrightness);
                (bool result, int value) contrast = GetIntValue(GetIniValue(customSettingPath, section, DiffusionAdjustmentGrayContrast), 50, -50);
                scanImageQualityBuilder.SetErrorDiffusionContrast(contrast.result ? contrast.value : defaultParam.ScanImageQualityOption.ErrorDiffusionContrast);
            }

            var brightnessValue = GetIniValue(customSettingPath, section, Brightness);
            // Unlike the blocks above, this key has no switch: any non-empty value is parsed.
            // Because it runs after the color tone block it overrides that brightness, and an
            // unparsable value resets brightness to the value in defaultParam.
            if (!brightnessValue.Equals(string.Empty))
            {
                (bool result, int value) brightness = GetIntValue(brightnessValue, 50, -50);
                scanImageQualityBuilder.SetBrightness(brightness.result ? brightness.value : defaultParam.ScanImageQualityOption.Brightness);
            }

            var contrastValue = GetIniValue(customSettingPath, section, Contrast);
            if (!contrastValue.Equals(string.Empty))
            {
                (bool result, int value) contrast = GetIntValue(contrastValue, 50, -50);
                // Same rule as Brightness: a non-empty Contrast value overrides the color tone
                // contrast, and an invalid one resets it to the default.
                scanImageQualityBuilder.SetContrast(contrast.result ? contrast.value : defaultParam.ScanImageQualityOption.Contrast);
            }

            //色の落とし設定を書き換える
            var colorDrop = GetIniValue(customSettingPath, section, ColorDrop);
            if (!colorDrop.Equals(string.Empty) && BoolDic.ContainsKey(colorDrop))
            {
                // "2" enables dropout with the selected color, and "1" explicitly sets NoDropOut.
                // When dropout is enabled but the selection is missing or unknown, the drop color
                // is left as it was.
                if (BoolDic[colorDrop])
                {
                    var colorDropColorSelection = GetIniValue(customSettingPath, section, ColorDropColorSelection);
                    if (!colorDropColorSelection.Equals(string.Empty) && ColorDropColorSelectionDic.ContainsKey(colorDropColorSelection))
                    {
                        scanAdvancedSettingsBuilder.SetScanDropColor(ColorDropColorSelectionDic[colorDropColorSelection]);
                        // Custom color values are read only when the selection is 5 (Custom); the
                        // other colors leave DropOutCustomColor unchanged.
                        if (ColorDropColorSelectionDic[colorDropColorSelection] == DropColor.Custom)
                        {
                            //カスタム色関連の設定を書き換える
                            var builder = DropOutCustomColor.CreateBuilder(defaultParam.ScanAdvancedSettings.DropOutCustomColor);
                            (bool result, int value) red = GetIntValue(GetIniValue(customSettingPath, section, ColorDropCustomRed), 255, 0);
                            // Each channel accepts 0 to 255 and keeps the builder's value, taken
                            // from the default, when invalid. The level below accepts 1 to 180
                            // with the same fallback.
                            builder.SetRed(red.result ? red.value : builder.Red);
                            (bool result, int value) green = GetIntValue(GetIniValue(customSettingPath, section, ColorDropCustomGreen), 255, 0);
                            builder.SetGreen(green.result ? green.value : builder.Green);
                            (bool result, int value) blue = GetIntValue(GetIniValue(customSettingPath, section, ColorDropCustomBlue), 255, 0);
                            builder.SetBlue(blue.result ? blue.value : builder.Blue);
                            (bool result, int value) level = GetIntValue(GetIniValue(customSettingPath, section, ColorDropCustomLevel), 180, 1);
                            builder.SetLevel(level.result ? level.value : builder.Level);
                            var colorDropCustomLeaveDarkerColor = GetIniValue(customSettingPath, section, ColorDropCustomLeaveDarkerColor);
                            if (!colorDropCustomLeaveDarkerColor.Equals(string.Empty) && BoolDic.ContainsKey(colorDropCustomLeaveDarkerColor))
                            {
                                // Keep-dark goes through BoolDic, so "2" keeps darker colors and
                                // "1" does not.
                                builder.SetKeepDarkColor(BoolDic[colorDropCustomLeaveDarkerColor]);
                            }

                            // The custom color is stored back into the advanced options builder;
                            // its builder is separate, so skipping this would lose the channel and
                            // level changes.
                            scanAdvancedSettingsBuilder.SetDropOutCustomColor(builder.Build());
                        }
                    }
                }
                else
                {
                    scanAdvancedSettingsBuilder.SetScanDropColor(DropColor.NoDropOut);
                }
            }

            var edgeEmphasisValue = GetIniValue(customSettingPath, section, EdgeEmphasis);
            if (!edgeEmphasisValue.Equals(string.Empty) && BoolDic.ContainsKey(edgeEmphasisValue))
            {
                scanAdvancedSettingsBuilder.SetEdgeEnhanceFlag(BoolDic[edgeEmphasisValue]);
                // The edge enhancement level (1 to 5) is read only when edge emphasis is switched
                // on with "2"; otherwise the current level stays.
                if (BoolDic[edgeEmphasisValue])
                {
                    //エッジ強調を書き換える
                    (bool result, int value) edgeEmphasisLevel = GetIntValue(GetIniValue(customSettingPath, section, EdgeEmphasisLevel), 5, 1);
                    scanAdvancedSettingsBuilder.SetEdgeEnhanceLevel(edgeEmphasisLevel.result ? edgeEmphasisLevel.value : scanAdvancedSettingsBuilder.EdgeEnhanceLevel);
                }
            }

            //BWしきい値調整を書き換える
            (bool result, int value) bwThresholdAdjustment = GetIntValue(GetIniValue(customSettingPath, section, BWThresholdAdjustment), 254, 1);
            // The parsed value is cast to uint for the builder, and the 1 to 254 range check keeps
            // it positive. A missing or invalid value writes back the current threshold.
            scanImageQualityBuilder.SetBwThreshold(bwThresholdAdjustment.result ? (uint)bwThresholdAdjustment.value : scanImageQualityBuilder.BwThreshold);
            var characterCorrectionValue = GetIniValue(customSettingPath, section, CharacterCorrection);
            // Character correction is applied only when switched on with "2". A "1" does not clear
            // correction flags already set in the default.
            if (!characterCorrectionValue.Equals(string.Empty) && BoolDic.ContainsKey(characterCorrectionValue) && BoolDic[characterCorrectionValue])
            {
                //文字補正の補正の種類を書き換える
                var characterCorrectionType = GetIniValue(customSettingPath, section, CharacterCorrectionType);
                if (!characterCorrectionType.Equals(string.Empty) && CharacterCorrectionTypeDic.ContainsKey(characterCorrectionType))
                {
                    switch (CharacterCorrectionTypeDic[characterCorrectionType])
                    {
                        case CharacterCorrectionTypeEnum.BlurredCharacterCorrection:
                            // Type 1 turns dot text combining on. It does not switch the thick
                            // text flag off, and type 2 does not switch dot text combining off.
                            scanAdvancedSettingsBuilder.SetDotTextCombine(true);
                            break;
                        case CharacterCorrectionTypeEnum.BoldfaceFormatting:
                            scanAdvancedSettingsBuilder.SetThickTextFlag(true);
                            //太字にするレベルを書き換える
                            (bool thickTextResult, int thickTextValue) = GetIntValue(GetIniValue(customSettingPath, section, CharacterCorrectionBoldfaceFormattingLevel), 5, 1);
                            // The thickness level accepts 1 to 5 and otherwise keeps the current
                            // level.
                            scanAdvancedSettingsBuilder.SetThickTextLevel(thickTextResult ? thickTextValue : scanAdvancedSettingsBuilder.ThickTextLevel);
                            break;
                        default:
                            break;
                    }
                }
            }

            //重送検知の設定を書き換える
            var multifeedDetection = GetIniValue(customSettingPath, section, MultifeedDetection);
            if (!multifeedDetection.Equals(string.Empty) && MultifeedDetectionDic.ContainsKey(multifeedDetection))
            {
                // Double feed detection code 1 is Low and 2 is Normal; other values keep the
                // default.
                scanAdvancedSettingsBuilder.SetScanDoubleFeedDetection(MultifeedDetectionDic[multifeedDetection]);
            }

            // All five sub-builders are built and set into the scan parameter in one chain; values
            // set on them earlier reach the result only through this step.
            var changedParam = scanParamBuilder.SetResolution(resolutionBuilder.Build())
                                             .SetScanAdvancedSettings(scanAdvancedSettingsBuilder.Build())
                                             .SetScanDocument(scanDocumentBuilder.Build())
                                             .SetScanImageQualityOption(scanImageQualityBuilder.Build()).BuildPartial();
            // The success entry includes the section name and the resulting parameter, so it shows
            // which of the two scan sections was applied.
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Success, Section: {section}", 2, null, LogOutput.ObjectContainer(changedParam)).Wait();

            return changedParam;
        }

        /// <summary>
        /// 小数に変換する
        /// <returns> 実際に変換を行ったかと変換後の値 </returns>
        /// </summary>
        private (bool Result, float value) GetFloatValue(string value, float max, float min, int digit)
        {
            // Format checks run before parsing: more than one dot, more fractional digits than
            // digit, or an empty integer part is rejected. With digit 2, "0.05" passes, while
            // "0.055" and ".5" fail; an empty string splits into one empty part and fails as well.
            var values = value.Split('.');
            if (values.Length > 2 || (values.Length == 2 && values[1].Length > digit) || (values.Length > 0 && values[0].Length == 0))
            {
                return (false, 0f);
            }

            try
            {
                // The range is inclusive at both ends; for example with max 0.12, "0.12" passes
                // and "-0.1" fails against min 0.
                if (float.TryParse(value, out var convertedValue) && convertedValue >= min && convertedValue <= max)
                {
                    return (true, convertedValue);
                }
            }
            catch
            {
            }

            // The 0 returned on failure is not used by callers, which check the flag first and
            // keep their current value.
            return (false, 0f);
        }

        /// <summary>
        /// 整数に変換する
        /// <returns> 実際に変換を行ったかと変換後の値 </returns>
        /// </summary>
        private (bool Result, int value) GetIntValue(string value, int max, int min)
        {
            try
            {
                // Inclusive range check. A missing key arrives as the empty string, fails TryParse
                // and returns (false, 0), so callers keep their current value.
                if (int.TryParse(value, out var convertedValue) && convertedValue >= min && convertedValue <= max)
                {
                    return (true, convertedValue);
                }
            }
            catch
            {
            }

            return (false, 0);
        }

        /// <summary>
        /// 保存設定Sectionの情報を読み取り、初期値を書き換える
        /// </summary>
        /// <param name="defaultSetting"> 初期値 </param>
        /// <param name="scanMode"> スキャンモード </param>
        /// <param name="fileActionType"> ファイルアクション種別 </param>
        /// <param name="scanKeyType"> スキャンキータイプ </param>
        /// <returns> 書き換わった初期値 </returns>
        public FileActionSetting GetChangedDefaultSaveSetting(FileActionSetting defaultSetting, ScanMode scanMode, FileActionSetting.Types.FileActionType fileActionType, PushScanSettingInfo.Types.ScanKeyType? scanKeyType = null)
        {
            // The debug entry records all three selectors, including a null scanKeyType, before
            // any early return.
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, $"ScanMode:{scanMode.ToString()}, FileActionType: {fileActionType.ToString()}, ScanKeyType: {scanKeyType.ToString()}", 2, null).Wait();
            var customSettingPath = GetSettingFilePath();
            if (customSettingPath.Equals(string.Empty))
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Failure: Cannot Find {CustomSettingFile}", 2, null).Wait();
                return defaultSetting;
            }

            // The section is chosen from scanMode and either fileActionType (basic scan) or
            // scanKeyType (push scan). An unsupported combination yields the empty string, and the
            // default is returned unchanged.
            var section = GetSaveSettingSection(scanMode, fileActionType, scanKeyType);
            if (section.Equals(string.Empty))
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Failure: Invalid Section", 2, null).Wait();
                return defaultSetting;
            }

            var builder = FileActionSetting.CreateBuilder(defaultSetting);

            //保存タイプを書き換える
            var scanFileType = GetIniValue(customSettingPath, section, ScanFileType);
            // currentFileType starts as the default's file type and is replaced only when
            // ScanFileType is valid. The file-name step below uses it to look up the parameter
            // list again.
            var currentFileType = defaultSetting.CurrentFileType;
            // All per-format settings (compression, OCR, splitting, application path) live inside
            // this block. When ScanFileType is absent or invalid none of them are read, not even
            // for the default file type.
            if (!scanFileType.Equals(string.Empty) && ScanFileTypeDic.ContainsKey(scanFileType))
            {
                var file = ScanFileTypeDic[scanFileType];
                // A file type the section does not allow ends the whole method with the unchanged
                // default, so that section's SharePoint, folder and file-name keys are ignored
                // too. Example: ScanFileType=7 (text) in SKeyToImgDefault.
                if (!ValidFileType(file, section))
                {
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Failure:  Invalid FileType or Section, FileType: {file.ToString()}Section:{section}", 2, null).Wait();
                    return defaultSetting;
                }

                builder.SetCurrentFileType(file);
                currentFileType = file;
                // The list holds one FileActionParam per file type, and the entry whose
                // FileTypeOption equals the new type is the one edited. Without such an entry the
                // default is returned unchanged.
                var paramsBuilder = defaultSetting.ParamsByFileTypeList.FirstOrDefault(e => e.FileSaveSetting.FileTypeOption == currentFileType);
                if (paramsBuilder == null)
                {
                    // A missing entry for the file type is logged as an installation problem, and
                    // the default is returned without any changes from the file.
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Failure: Please reinstall iPrint&Scan.", 2, null).Wait();
                    return defaultSetting;
                }

                // Three builders edit the chosen entry: the entry itself, its file save setting
                // and its conversion options. All three are rebuilt and put back into the list
                // further down.
                var paramBuilder = FileActionParam.CreateBuilder(paramsBuilder);
                var fileSaveSettingBuilder = FileSaveSetting.CreateBuilder(paramsBuilder.FileSaveSetting);
                var csdkBuilder = CSDKParam.CreateBuilder(paramsBuilder.FileConvertOption);

                //Jpegの圧縮率を書き換える
                if (currentFileType == FileType.Jpeg)
                {
                    // JpegCompRate 1 to 5 becomes compression level 60, 45, 30, 15 or 0, as
                    // computed in SetCompressionLevel.
                    SetCompressionLevel(fileSaveSettingBuilder, customSettingPath, section, JpegCompRate);
                }

                if (currentFileType == FileType.Pdf)
                {
                    //PDFの圧縮率を書き換える
                    SetCompressionLevel(fileSaveSettingBuilder, customSettingPath, section, PDFCompRate);

                    //検索可能PDFを書き換える
                    var isSearchable = GetIniValue(customSettingPath, section, PDFSearchable);
                    if (!isSearchable.Equals(string.Empty) && BoolDic.ContainsKey(isSearchable))
                    {
                        // Searchable PDF: "2" turns OCR on, and then a valid PDFSearchableLanguage
                        // replaces the OCR language list with that one language. "1" turns it off,
                        // and the language key is not read.
                        csdkBuilder.SetIsSearchable(BoolDic[isSearchable]);
                        if (BoolDic[isSearchable])
                        {
                            //認識対象の言語を書き換える
                            var ocrLanguage = GetIniValue(customSettingPath, section, PDFSearchableLanguage);
                            if (!ocrLanguage.Equals(string.Empty) && AutoImageRotationLanguageDic.ContainsKey(ocrLanguage))
                            {
                                csdkBuilder.ClearOCRLanguages().AddOCRLanguages(AutoImageRotationLanguageDic[ocrLanguage]);
                            }
                        }
                    }

                    //高圧縮モード（PDF）を書き換える
                    var highCompression = GetIniValue(customSettingPath, section, PDFHighCompression);
                    if (!highCompression.Equals(string.Empty) && BoolDic.ContainsKey(highCompression))
                    {
                        // High compression is a flag on the entry itself, not on its file save
                        // setting.
                        paramBuilder.SetUseHighCompressionModeForPdf(BoolDic[highCompression]);
                    }

                    //ファイル分割の設定を書き換える
                    SetSplitOption(fileSaveSettingBuilder, customSettingPath, section, PDFSplit, PDFSplitType, PDFSplitPage);
                }

                if (currentFileType == FileType.Pdfa)
                {
                    //PDFの圧縮率を書き換える
                    SetCompressionLevel(fileSaveSettingBuilder, customSettingPath, section, PDFACompRate);
                    //ファイル分割の設定を書き換える
                    SetSplitOption(fileSaveSettingBuilder, customSettingPath, section, PDFASplit, PDFASplitType, PDFASplitPage);
                }

                //検索可能テキスト（Office/Text）を書き換える
                if (currentFileType == FileType.Txt)
                {
                    var ocrLanguage = GetIniValue(customSettingPath, section, TextSearchableLanguage);
                    // Text output has no on/off key: a valid language code alone makes the output
                    // searchable and sets the OCR language. Without a valid code the conversion
                    // options stay as they were.
                    if (!ocrLanguage.Equals(string.Empty) && AutoImageRotationLanguageDic.ContainsKey(ocrLanguage))
                    {
                        csdkBuilder.SetIsSearchable(true);
                        csdkBuilder.ClearOCRLanguages().AddOCRLanguages(AutoImageRotationLanguageDic[ocrLanguage]);
                    }
                }

                if (currentFileType == FileType.Tiff)
                {
                    //圧縮タイプを書き換える
                    var isCompression = GetIniValue(customSettingPath, section, TiffCompression);
                    if (!isCompression.Equals(string.Empty) && BoolDic.ContainsKey(isCompression))
                    {
                        if (BoolDic[isCompression])
                        {
                            // TIFF compression on is stored as compression level 100 and off as 0.
                            // The compression type is read only when compression is on: 1 is
                            // CCITT4, 2 is CCITT3 and 3 is LZW.
                            fileSaveSettingBuilder.SetCompressionLevel(100);
                            var compressionType = GetIniValue(customSettingPath, section, TiffCompressionType);
                            if (!compressionType.Equals(string.Empty) && TiffCompressionTypeDic.ContainsKey(compressionType))
                            {
                                fileSaveSettingBuilder.SetTiffCompressionType(TiffCompressionTypeDic[compressionType]);
                            }
                        }
                        else
                        {
                            fileSaveSettingBuilder.SetCompressionLevel(0);
                        }
                    }

                    //ファイル分割の設定を書き換える
                    SetSplitOption(fileSaveSettingBuilder, customSettingPath, section, TiffSplit, TiffSplitType, TiffSplitPage);
                }

                //アプリケーションを書き換える
                if (CanChangeApplicationSetting(section))
                {
                    // The application path is taken as written, and the command line "{0}" is set
                    // alongside it. This happens only in the app, push image and push OCR
                    // sections.
                    var application = GetIniValue(customSettingPath, section, ApplicationPath);
                    if (!application.Equals(string.Empty))
                    {
                        var externalAppSettingBuilder = ExternalAppSetting.CreateBuilder();
                        externalAppSettingBuilder.SetApplicationPath(application);
                        externalAppSettingBuilder.SetCommandLine("{0}");
                        paramBuilder.SetLaunchAppOption(externalAppSettingBuilder.Build());
                    }
                }

                paramBuilder.SetFileConvertOption(csdkBuilder.Build());
                paramBuilder.SetFileSaveSetting(fileSaveSettingBuilder.Build());
                // The edited entry replaces the original by removing it at its index and appending
                // the rebuilt one. It therefore moves to the end of ParamsByFileTypeList, while
                // the other entries keep their relative order.
                var paramsList = new List<FileActionParam>(defaultSetting.ParamsByFileTypeList);
                paramsList.RemoveAt(defaultSetting.ParamsByFileTypeList.IndexOf(paramsBuilder));
                paramsList.Add(paramBuilder.Build());
                // The builder's list is cleared before the new list is added; adding without
                // clearing would keep both the old and the rebuilt entry.
                builder.ClearParamsByFileType();
                builder.AddRangeParamsByFileType(paramsList);
            }

            //SharePointを書き換える
            if (CanChangeSharePointSetting(section))
            {
                // The SharePoint URL is copied as written, and an empty value keeps the default
                // URL.
                var sharePointUrl = GetIniValue(customSettingPath, section, SharePointUrl);
                if (!sharePointUrl.Equals(string.Empty))
                {
                    builder.SetSharepointUrl(sharePointUrl);
                }

                var scanShowSharePoint = GetIniValue(customSettingPath, section, ScanShowSharePoint);
                if (!scanShowSharePoint.Equals(string.Empty) && BoolDic.ContainsKey(scanShowSharePoint))
                {
                    builder.SetShouldOpenSharepointPage(BoolDic[scanShowSharePoint]);
                }
            }

            //SharePointOnlineを書き換える
            if (CanChangeSharePointOnlineSetting(section))
            {
                // The SharePoint Online URL follows the same rule: copied as written, with an
                // empty value keeping the default.
                var sharePointOnlineUrl = GetIniValue(customSettingPath, section, SharePointOnlineUrl);
                if (!sharePointOnlineUrl.Equals(string.Empty))
                {
                    builder.SetSharepointOnlineServerUrl(sharePointOnlineUrl);
                }

                var scanShowSharePointOnline = GetIniValue(customSettingPath, section, ScanShowSharePointOnline);
                if (!scanShowSharePointOnline.Equals(string.Empty) && BoolDic.ContainsKey(scanShowSharePointOnline))
                {
                    builder.SetShouldOpenSharepointOnlinePage(BoolDic[scanShowSharePointOnline]);
                }
            }

            //保存先関する設定を書き換える
            if (CanChangeFolderSetting(section))
            {
                var scanShowFolder = GetIniValue(customSettingPath, section, ScanShowFolder);
                // ScanShowFolder goes through BoolDic, so "2" sets ShouldOpenDirectory to true and
                // "1" sets it to false.
                if (!scanShowFolder.Equals(string.Empty) && BoolDic.ContainsKey(scanShowFolder))
                {
                    builder.SetShouldOpenDirectory(BoolDic[scanShowFolder]);
                }

                var folderPath = GetIniValue(customSettingPath, section, FolderPath);
                if (!folderPath.Equals(string.Empty))
                {
                    // The folder is applied to every file-type entry, not only the current one. A
                    // value containing an invalid path character is replaced as a whole by the
                    // documents folder.
                    var validFolderPath = GetValidFolderPath(folderPath);
                    // builder.Build() gives a snapshot of the list that includes any entry rebuilt
                    // above. The indexes from that snapshot are used to overwrite each entry in
                    // place with SetParamsByFileType.
                    var list = builder.Build().ParamsByFileTypeList.Select((v, i) => new { v, i });
                    foreach (var item in list)
                    {
                        var fileSaveSettingBuilder = FileSaveSetting.CreateBuilder(item.v.FileSaveSetting);
                        fileSaveSettingBuilder.SetOutputDirectory(validFolderPath);
                        var v = FileActionParam.CreateBuilder(item.v);
                        v.SetFileSaveSetting(fileSaveSettingBuilder.Build());
                        builder.SetParamsByFileType(item.i, v.Build());
                    }
                }
            }

            //ファイル名に関する設定を書き換える
            if (CanChangeFileNameSetting(section))
            {
                var fileName = GetIniValue(customSettingPath, section, FileName);
                string baseName = string.Empty;
                if (!fileName.Equals(string.Empty))
                {
                    // Invalid file-name characters are stripped. If nothing is left,
                    // GetValidFileName substitutes the default basic scan file name, so baseName
                    // is empty only when the key itself is empty.
                    baseName = GetValidFileName(fileName);
                }

                // Both flags default to false and are applied on every pass through this block. In
                // these sections, a missing UseFileNameMacro key therefore turns advanced mode off
                // and clears IncludesInvariantDateTime on every entry.
                var isAdvancedMode = false;
                var includesInvariantDateTime = false;
                var useFileNameMacroValue = GetIniValue(customSettingPath, section, UseFileNameMacro);
                if (!useFileNameMacroValue.Equals(string.Empty) && BoolDic.ContainsKey(useFileNameMacroValue))
                {
                    isAdvancedMode = BoolDic[useFileNameMacroValue];
                }

                if (isAdvancedMode)
                {
                    var useInvariantCultureValue = GetIniValue(customSettingPath, section, UseInvariantCulture);
                    if (!useInvariantCultureValue.Equals(string.Empty) && BoolDic.ContainsKey(useInvariantCultureValue))
                    {
                        includesInvariantDateTime = BoolDic[useInvariantCultureValue];
                    }
                }

                // Same check as in the file-type block, but against defaultSetting with
                // currentFileType, which is either the default type or the newly chosen one.
                var paramsBuilder = defaultSetting.ParamsByFileTypeList.FirstOrDefault(e => e.FileSaveSetting.FileTypeOption == currentFileType);
                if (paramsBuilder == null)
                {
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Failure: Please reinstall iPrint&Scan.", 2, null).Wait();
                    return defaultSetting;
                }

                var list = builder.Build().ParamsByFileTypeList.Select((v, i) => new { v, i });
                foreach (var item in list)
                {
                    // Each entry's rule is rebuilt from its existing rule in the chosen mode. A
                    // given base name replaces the old one; in advanced mode without one the
                    // default basic scan name is used; otherwise the existing base name stays.
                    var fileNameRule = new FileNameRule(item.v.FileSaveSetting.FileNameRule, isAdvancedMode);
                    if (!baseName.Equals(string.Empty))
                    {
                        fileNameRule.BaseName = baseName;
                    }
                    else if (baseName.Equals(string.Empty) & isAdvancedMode)
                    {
                        fileNameRule.BaseName = FileSaveSettingViewModel.DefaultFileNameForBasicScanMode;
                    }

                    // Written for every entry regardless of mode; it is true only in advanced mode
                    // with UseInvariantCulture=2.
                    fileNameRule.IncludesInvariantDateTime = includesInvariantDateTime;
                    var fileSaveSettingBuilder = FileSaveSetting.CreateBuilder(item.v.FileSaveSetting);
                    fileSaveSettingBuilder.SetFileNameRule(fileNameRule.ConvertFileNameRule());
                    var v = FileActionParam.CreateBuilder(item.v);
                    v.SetFileSaveSetting(fileSaveSettingBuilder.Build());
                    builder.SetParamsByFileType(item.i, v.Build());
                }

                // Advanced mode is stored on the setting itself as well as in each rule.
                builder.SetIsAdvancedMode(isAdvancedMode);
            }

            // Final build after all section-specific steps; any step skipped by a section check
            // leaves its part as in the default.
            var changedSetting = builder.Build();
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Success, Section: {section}", 2, null, LogOutput.ObjectContainer(changedSetting)).Wait();

            return changedSetting;
        }

        /// <summary>
        /// 保存先設定が可能なセクションかチェックする
        /// </summary>
        /// <param name="section"> セクション </param>
        /// <returns> 可否 </returns>
        private bool CanChangeFolderSetting(string section)
        {
            // Folder keys apply only to saving to PC in basic scans and to the push file key
            // section.
            return section.Equals(ScanSavePCDefault) || section.Equals(SKeyToFileDefault);
        }

        /// <summary>
        /// SharePoint設定が可能なセクションかチェックする
        /// </summary>
        /// <param name="section"> セクション </param>
        /// <returns> 可否 </returns>
        private bool CanChangeSharePointSetting(string section)
        {
            // Only ScanSaveSharePointDefault takes the SharePoint keys; the online section has its
            // own check below.
            return section.Equals(ScanSaveSharePointDefault);
        }

        /// <summary>
        /// SharePointOnline設定が可能なセクションかチェックする
        /// </summary>
        /// <param name="section"> セクション </param>
        /// <returns> 可否 </returns>
        private bool CanChangeSharePointOnlineSetting(string section)
        {
            // Only ScanSaveSharePointOnlineDefault takes the SharePoint Online keys.
            return section.Equals(ScanSaveSharePointOnlineDefault);
        }

        /// <summary>
        /// アプリケーション設定が可能なセクションかチェックする
        /// </summary>
        /// <param name="section"> セクション </param>
        /// <returns> 可否 </returns>
        private bool CanChangeApplicationSetting(string section)
        {
            // Sections whose ApplicationPath is honored. GetChangedDefaultSaveApp reads the same
            // three sections.
            return section.Equals(ScanSaveAppDefault) || section.Equals(SKeyToImgDefault) || section.Equals(SKeyToOcrDefault);
        }

        /// <summary>
        /// ファイル名の設定が可能なセクションかチェックする
        /// </summary>
        /// <param name="section"> セクション </param>
        /// <returns> 可否 </returns>
        private bool CanChangeFileNameSetting(string section)
        {
            // File-name keys are honored in five sections. The app, send-mail, FTP and SharePoint
            // Online sections and the push image and OCR sections ignore them.
            return section.Equals(ScanSavePCDefault) || section.Equals(ScanSaveMailDefault) || section.Equals(ScanSaveSharePointDefault) || section.Equals(SKeyToFileDefault) || section.Equals(SKeyToMailDefault);
        }

        /// <summary>
        /// スキャン種別とファイルアクション種別に応じたSectionを取得する
        /// </summary>
        /// <param name="scanMode"> スキャンモード </param>
        /// <param name="fileActionType"> ファイルアクション種別 </param>
        /// <param name="scanKeyType"> スキャンキータイプ </param>
        /// <returns> 使用するSection </returns>
        private string GetSaveSettingSection(ScanMode scanMode, FileActionSetting.Types.FileActionType fileActionType, PushScanSettingInfo.Types.ScanKeyType? scanKeyType = null)
        {
            var section = string.Empty;
            // Basic scans map the file action type through PullScanSectionDic; an action type not
            // in it gives the empty string.
            if (scanMode == ScanMode.BasicScan && PullScanSectionDic.ContainsKey(fileActionType))
            {
                section = PullScanSectionDic[fileActionType];
            }
            else if (scanMode == ScanMode.PushScan && scanKeyType.HasValue && PushScanSectionDic.ContainsKey(scanKeyType))
            {
                // Push scans need a non-null scanKeyType that is found in PushScanSectionDic.
                // PushScan with a null scanKeyType returns the empty string, as does any ScanMode
                // other than BasicScan or PushScan.
                section = PushScanSectionDic[scanKeyType];
            }

            return section;
        }

        /// <summary>
        /// ファイル形式とセクションの組み合わせが妥当かチェックする
        /// </summary>
        /// <param name="changedCurrentFileType"> ファイル形式 </param>
        /// <param name="section"> セクション </param>
        /// <returns> 組み合わせの妥当性 </returns>
        private bool ValidFileType(FileType changedCurrentFileType, string section)
        {
            var valid = true;
            // Image formats and PDF/A are rejected only for the push OCR section, and text only
            // for the push image section. PDF is accepted everywhere, and any type outside these
            // seven is rejected.
            switch (changedCurrentFileType)
            {
                case FileType.Jpeg:
                case FileType.Png:
                case FileType.Tiff:
                case FileType.Bmp:
                case FileType.Pdfa:
                    if (section.Equals(SKeyToOcrDefault))
                    {
                        valid = false;
                    }

                    break;
                case FileType.Txt:
                    if (section.Equals(SKeyToImgDefault))
                    {
                        valid = false;
                    }

                    break;
                case FileType.Pdf:
                    break;
                default:
                    valid = false;
                    break;
            }

            return valid;
        }

        /// <summary>
        /// フォルダパスの妥当性を確認し、Macro文字列を置換する
        /// </summary>
        /// <param name="originPath"> フォルダパス </param>
        /// <returns> Macro置換後のフォルダパス </returns>
        private string GetValidFolderPath(string originPath)
        {
            char[] invalidPathChars = Path.GetInvalidPathChars();
            // A single invalid path character replaces the whole value with the personal documents
            // folder instead of removing the character, and macros are not expanded in that case.
            if (originPath.IndexOfAny(invalidPathChars) >= 0)
            {
                //不正なパスが含まれている場合はドキュメントフォルダに置き換える
                return SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_PERSONAL);
            }

            return ReplaceMacroString(originPath);
        }

        /// <summary>
        /// Macro文字列を置換する
        /// </summary>
        /// <param name="originPath"> フォルダパス </param>
        /// <returns> Macro置換後のフォルダパス </returns>
        private string ReplaceMacroString(string originPath)
        {
            // Each macro is replaced with String.Replace(string, string), which is ordinal and
            // case-sensitive, so "$doc" is not expanded. None of the six macros occurs inside
            // another; "$Doc" is not part of "$CDoc", for example.
            var replacedPath = string.Copy(originPath);
            var replaceTable = new List<(string Old, string New)>();
            replaceTable.Add((CommonDocumentFolderMacro, SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_DOCUMENTS)));
            replaceTable.Add((CommonPictureFolderMacro, SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_PICTURES)));
            replaceTable.Add((CommonDesktopFolderMacro, SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_DESKTOP)));

            replaceTable.Add((DocumentFolderMacro, SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_PERSONAL)));
            replaceTable.Add((PictureFolderMacro, SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_MYPICTURES)));
            replaceTable.Add((DesktopFolderMacro, SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_DESKTOP)));
            // Every occurrence of every macro is replaced, so "$Desk\$Doc" expands both parts.
            foreach (var item in replaceTable)
            {
                replacedPath = replacedPath.Replace(item.Old, item.New);
            }

            return replacedPath;
        }

        /// <summary>
        /// ファイル名を安全な文字列に置換する
        /// </summary>
        /// <param name="originFileName"> ファイル名 </param>
        /// <returns> 置換後のファイル名 </returns>
        private string GetValidFileName(string originFileName)
        {
            var validString = string.Copy(originFileName);
            var invalidChars = new List<char>();
            // Every character reported by Path.GetInvalidFileNameChars is removed rather than
            // replaced; for example "scan:1/2" becomes "scan12".
            invalidChars.AddRange(Path.GetInvalidFileNameChars());
            foreach (var invalidChar in invalidChars)
            {
                validString = validString.Replace(invalidChar.ToString(), string.Empty);
            }

            // A name made only of invalid characters, such as "???", ends up empty and is replaced
            // by the default basic scan file name.
            if (validString.Equals(string.Empty))
            {
                validString = FileSaveSettingViewModel.DefaultFileNameForBasicScanMode;
            }

            return validString;
        }

        /// <summary>
        /// 画像圧縮設定を変更する
        /// </summary>
        /// <param name="builder"> ビルダー </param>
        /// <param name="path"> iniパス </param>
        /// <param name="section"> セクション </param>
        /// <param name="rate"> レート </param>
        private void SetCompressionLevel(FileSaveSetting.Builder builder, string path, string section, string rate)
        {
            (bool result, int value) level = GetIntValue(GetIniValue(path, section, rate), 5, 1);
            // The file level 1 to 5 maps to compression level 100 - (40 + 15 × (level - 1)): 1
            // gives 60, 3 gives 30 and 5 gives 0. Outside 1 to 5 the builder is left untouched.
            if (level.result)
            {
                builder.SetCompressionLevel(100 - (40 + (15 * (level.value - 1))));
            }
        }

        /// <summary>
        /// ファイル分割を変更する
        /// </summary>
        /// <param name="builder"> ビルダー </param>
        /// <param name="path"> iniパス </param>
        /// <param name="section"> セクション </param>
        /// <param name="splitFlag"> 分割フラグ </param>
        /// <param name="splitType"> 分割種別 </param>
        /// <param name="splitPage"> 分割ページ数/文書数 </param>
        private void SetSplitOption(FileSaveSetting.Builder builder, string path, string section, string splitFlag, string splitType, string splitPage)
        {
            // Works on a copy of the builder's current split option and writes it back only when
            // the split flag key holds a valid BoolDic value.
            var fileSaveSplitBuilder = FileSaveSplit.CreateBuilder(builder.SplitOption);
            var split = GetIniValue(path, section, splitFlag);
            if (!split.Equals(string.Empty) && BoolDic.ContainsKey(split))
            {
                fileSaveSplitBuilder.SetEnabled(BoolDic[split]);
                // "1" only disables splitting and leaves the type and counts as they were; "2"
                // enables it and goes on to read the type.
                if (BoolDic[split])
                {
                    var type = GetIniValue(path, section, splitType);
                    if (!type.Equals(string.Empty) && PDFSplitTypeDic.ContainsKey(type))
                    {
                        // Type 1 splits by page count and 2 by document count. The count (1 to 99)
                        // is read only after a valid type and stored in that type's field, so
                        // SplitType=2 with SplitPage=5 sets DocumentsCount to 5. An invalid count
                        // keeps the type change but leaves the counts.
                        fileSaveSplitBuilder.SetType(PDFSplitTypeDic[type]);
                        (bool result, int value) num = GetIntValue(GetIniValue(path, section, splitPage), 99, 1);
                        if (num.result)
                        {
                            switch (PDFSplitTypeDic[type])
                            {
                                case SplitType.SplitByPageCount:
                                    fileSaveSplitBuilder.SetPagesCount(num.value);
                                    break;
                                case SplitType.SplitByDocCount:
                                    fileSaveSplitBuilder.SetDocumentsCount(num.value);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                builder.SetSplitOption(fileSaveSplitBuilder.Build());
            }
        }

        /// <summary>
        /// アプリケーションを起動するファイルタイプの一覧を取得する
        /// </summary>
        /// <returns> アプリケーションを起動するファイルタイプの一覧 </returns>
        public List<ExternalAppSetting> GetChangedDefaultSaveApp(FileType fileType)
        {
            // Collects at most one application setting from each of the three application
            // sections, in the order basic app, push image, push OCR, for sections whose
            // ScanFileType equals fileType. With no settings file the list is empty.
            var externalAppSettingList = new List<ExternalAppSetting>();
            var customSettingPath = GetSettingFilePath();
            if (customSettingPath.Equals(string.Empty))
            {
                return externalAppSettingList;
            }

            var scanSaveAppDefault = CreateExternalAppSetting(fileType, customSettingPath, ScanSaveAppDefault);
            if (scanSaveAppDefault != null)
            {
                externalAppSettingList.Add(scanSaveAppDefault);
            }

            var sKeyToImgDefault = CreateExternalAppSetting(fileType, customSettingPath, SKeyToImgDefault);
            if (sKeyToImgDefault != null)
            {
                externalAppSettingList.Add(sKeyToImgDefault);
            }

            var sKeyToOcrDefault = CreateExternalAppSetting(fileType, customSettingPath, SKeyToOcrDefault);
            if (sKeyToOcrDefault != null)
            {
                externalAppSettingList.Add(sKeyToOcrDefault);
            }
            return externalAppSettingList;
        }

        /// <summary>
        /// ファイルタイプと内容が一致したExternalAppSettingインスタンスを返却する
        /// </summary>
        /// <param name="fileType"> ファイルタイプ </param>
        /// <param name="path"> ファイルパス </param>
        /// <param name="section"> セクション </param>
        /// <returns> 一致したインスタンス </returns>
        private ExternalAppSetting CreateExternalAppSetting(FileType fileType, string path, string section)
        {
            var scanFileType = GetIniValue(path, section, ScanFileType);
            // Both conditions are needed: the section's ScanFileType must map to the requested
            // fileType, and ApplicationPath must be non-empty. Otherwise null is returned and the
            // caller skips the section.
            if (!scanFileType.Equals(string.Empty) && ScanFileTypeDic.ContainsKey(scanFileType) && ScanFileTypeDic[scanFileType] == fileType)
            {
                var application = GetIniValue(path, section, ApplicationPath);
                if (!application.Equals(string.Empty))
                {
                    var externalAppSettingBuilder = ExternalAppSetting.CreateBuilder();
                    externalAppSettingBuilder.SetApplicationPath(application);
                    // "{0}" is the same command line that GetChangedDefaultSaveSetting sets with
                    // an application path.
                    externalAppSettingBuilder.SetCommandLine("{0}");
                    return externalAppSettingBuilder.Build();
                }
            }

            return null;
        }

        /// <summary>
        /// ワークフロー作成ボタンを非表示にするべきかを判定する
        /// </summary>
        /// <returns> 判定 </returns>
        public bool ShouldHideCreateWorkflowButton()
        {
            return ShouldHideHomeButton(CreateWorkflow);
        }

        /// <summary>
        /// 機器選択ボタンを非表示にするべきかを判定する
        /// </summary>
        /// <returns> 判定 </returns>
        public bool ShouldHideSelectDeviceButton()
        {
            return ShouldHideHomeButton(SelectDevice);
        }

        /// <summary>
        /// プッシュスキャン登録ボタンを非表示にするべきかを判定する
        /// </summary>
        /// <returns> 判定 </returns>
        public bool ShouldHidePushScanSettingButton()
        {
            return ShouldHideHomeButton(PushScanSetting);
        }

        /// <summary>
        /// Shared by the three button checks. A button is hidden only when the settings file exists
        /// and its HomeFunction key is exactly "0"; without a file every button stays visible.
        /// </summary>
        private bool ShouldHideHomeButton(string key)
        {
            var customSettingPath = GetSettingFilePath();
            if (!customSettingPath.Equals(string.Empty) && GetIniValue(customSettingPath, HomeFunction, key).Equals(Hide))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// iniを読み取る
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(
            string lpApplicationName,
            string lpKeyName,
            string lpDefault,
            StringBuilder lpReturnedstring,
            int nSize,
            string lpFileName);

        /// <summary>
        /// iniの値を読み取る
        /// </summary>
        /// <param name="path"> iniパス </param>
        /// <param name="section"> セクション </param>
        /// <param name="key"> キー </param>
        /// <returns> 読み取り値 </returns>
        private string GetIniValue(string path, string section, string key)
        {
            var sb = new StringBuilder(MaxByte);
            // GetPrivateProfileString writes lpDefault, here the empty string, when the file,
            // section or key is missing, so a present but empty key looks the same as a missing
            // one. It copies at most MaxByte characters including the terminating null, so longer
            // values are cut to 519 characters. Its return value is not used.
            GetPrivateProfileString(section, key, string.Empty, sb, MaxByte, path);
            var result = sb.ToString();
            // Every lookup is logged at Verbose with section, key and value, so the contents read
            // from the file appear in the log.
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Verbose, $"Section: {section}, Key: {key}, Value: {result}", 2, null).Wait();
            return result;
        }

        /// <summary>
        /// 管理者モードかを判定する
        /// </summary>
        /// <returns> 判定 </returns>
        public bool IsWorkflowAdmin()
        {
            var customSettingPath = GetSettingFilePath();
            // Admin mode needs both the settings file and the exact value "1"; any other value
            // leaves it off.
            if (!customSettingPath.Equals(string.Empty) && GetIniValue(customSettingPath, WorkflowAdmin, Admin).Equals(YES))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// iPSDefault.modから入力した標準ファイル名を取得する
        /// </summary>
        /// <returns>標準ファイル名</returns>
        public (bool result, string fileName) GetChangedDefaultStandardFileNameForNormalScan(FileActionSetting.Types.FileActionType fileActionType)
        {
            var customSettingPath = GetSettingFilePath();
            if (customSettingPath.Equals(string.Empty))
            {
                return (false, string.Empty);
            }

            // Always resolves against the basic scan table, and sections that do not accept
            // file-name keys give (false, empty).
            var section = GetSaveSettingSection(ScanMode.BasicScan, fileActionType);
            if (section.Equals(string.Empty) || !CanChangeFileNameSetting(section))
            {
                return (false, string.Empty);
            }

            var isAdvancedMode = false;
            var useFileNameMacroValue = GetIniValue(customSettingPath, section, UseFileNameMacro);
            if (!useFileNameMacroValue.Equals(string.Empty) && BoolDic.ContainsKey(useFileNameMacroValue))
            {
                isAdvancedMode = BoolDic[useFileNameMacroValue];
            }

            // In advanced (macro) mode the plain file name is not reported, and the result is
            // (false, empty) even if a FileName key exists.
            if (isAdvancedMode)
            {
                return (false, string.Empty);
            }

            var fileName = GetIniValue(customSettingPath, section, FileName);
            if (!fileName.Equals(string.Empty))
            {
                // The name is sanitized with the same rule as in GetChangedDefaultSaveSetting, so
                // invalid characters never reach the caller.
                var validString = GetValidFileName(fileName);
                if (!validString.Equals(string.Empty))
                {
                    return (true, validString);
                }
            }
            return (false, string.Empty);
        }

        /// <summary>
        /// 機器選択モードのIPアドレスを取得する
        /// </summary>
        /// <returns> IPアドレス </returns>
        public (bool result, string ipAddress) GetDeviceIPAddress()
        {
            var customSettingPath = GetSettingFilePath();
            if (customSettingPath.Equals(string.Empty))
            {
                return (false, string.Empty);
            }

            // The IP key is read from the DeviceSelect section, and its value is returned only
            // after ValidIpAddress accepts and normalizes it.
            var ipAddress = GetIniValue(customSettingPath, DeviceSelect, IP);
            return ValidIpAddress(ipAddress);
        }

        /// <summary>
        /// IPアドレスの妥当性チェックをする
        /// </summary>
        /// <param name="ip"> IPアドレス </param>
        /// <returns> チェック結果と整形後のIPアドレス </returns>
        private (bool, string) ValidIpAddress(string ip)
        {
            // Exactly four dot-separated fields are required, each of one to three digits; for
            // example "192.168.1" and "10.0.0.a" fail. Fields that pass are then normalized by
            // RemoveFirstZero.
            var fields = ip.Split('.');
            if (fields.Length != 4)
            {
                return (false, string.Empty);
            }

            foreach (var field in fields)
            {
                if (field.Length > 3 || !Regex.IsMatch(field, "^[0-9]{1,3}$"))
                {
                    return (false, string.Empty);
                }
            }

            return (true, $"{RemoveFirstZero(fields[0])}.{RemoveFirstZero(fields[1])}.{RemoveFirstZero(fields[2])}.{RemoveFirstZero(fields[3])}");
        }

        private string RemoveFirstZero(string ip)
        {
            // The field is parsed and printed again, so "007" becomes "7" and "000" becomes "0".
            // The fallback that returns the input needs a failed parse, which the digit check in
            // ValidIpAddress rules out.
            if (int.TryParse(ip, out var num))
            {
                return num.ToString("D");
            }
            return ip;
        }

        /// <summary>
        /// iPSDefault.modから取得した値を検証し、スキャン設定へ反映する
        /// 機器の情報およびCapabilityによって異なる
        /// </summary>
        /// <param name="changedParam">更新したスキャン設定</param>
        /// <param name="scanCapability">スキャンケーパビリティ</param>
        /// <param name="presetSettingType">プリセット設定</param>
        /// <param name="deviceInfo">機器情報</param>
        /// <returns> 書き換わった初期値 </returns>
        public ScanParam ValidateChangedDefaultScanSetting(ScanParam changedParam, ScanCapability scanCapability, PresetSettingType presetSettingType, DeviceInfoCapability deviceInfo)
        {
            // Without a scan capability no validation is possible, and the parameter is returned
            // as given.
            if (scanCapability is null)
            {
                return changedParam;
            }

            var displayCapability = UIScanCapability.CreateUIScanCapability(scanCapability);
            var validator = new ScanSettingValidator();
            ScanParam validChangedParam;
            // First pass: the general validator corrects the parameter against the UI capability
            // derived from scanCapability, and the result is converted back to a ScanParam for the
            // preset type.
            var uiScanSetting = validator.Validate(changedParam, displayCapability); // 通常の設定の補正を適用
            validChangedParam = uiScanSetting.GetScanParam(displayCapability, presetSettingType);

            // Second pass: a display setting is generated from the validated UI setting and
            // checked by AdvancedScanSettingValidator against a display capability that also
            // depends on deviceInfo.
            var displaySettingService = new ScanDisplaySettingGenerateService();
            var uiScanDisplaySetting = displaySettingService.Generate(uiScanSetting);
            var uihiddenSetting = UIScanDisplayCapability.CreateUIScanDisplayCapability(scanCapability, deviceInfo, false);
            var settingValidityCheckBeforeComparison = AdvancedScanSettingValidator.CheckValidity(
                uihiddenSetting,
                uiScanDisplaySetting,
                deviceInfo,
                new DisplayNameService());

            // The corrected display setting is converted back and used only when the check demands
            // a forced update; otherwise the first-pass result is kept.
            if (settingValidityCheckBeforeComparison.ShouldForceUpdate)
            {
                validChangedParam = displaySettingService.GenerateBack(settingValidityCheckBeforeComparison.ValidSetting).GetScanParam(displayCapability, presetSettingType);
            }

            // The validated parameter is logged in full, so it can be compared with the
            // unvalidated one logged by GetChangedDefaultScanSetting.
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "Validated ScanSetting", 2, null, LogOutput.ObjectContainer(validChangedParam)).Wait();
            return validChangedParam;
        }
    }
}
