// Stand-in for the maker's descriptor element messages (Elravo.Common.Descriptor.Element): the parts that scan, print and save settings are built from.
using System.Collections.Generic;

namespace Elravo.Common.Descriptor.Element
{
    public enum FileType
    {
        Unknown,
        PNG,
        Png = PNG,
        JPEG,
        Jpeg = JPEG,
        TIFF,
        Tiff = TIFF,
        BMP,
        Bmp = BMP,
        PDF,
        Pdf = PDF,
        PDFA,
        Pdfa = PDFA,
        TXT,
        Txt = TXT,
        XPS,
        EXCEL,
        POWERPOINT,
        OFFICEDOCUMENT,
        ZIP,
    }

    public enum ScanColorType
    {
        BlackWhiteSettings,
        Mono = BlackWhiteSettings,
        Binary = BlackWhiteSettings,
        GrayScaleSettings,
        Gray = GrayScaleSettings,
        PseudoGrayScale = GrayScaleSettings,
        ColorSettings,
        Color = ColorSettings,
        FullColor = ColorSettings,
        NatureColorSettings,
        ColorAutoSettings,
        Auto = ColorAutoSettings,
        TrueGray,
        Grayscale = TrueGray,
    }

    public enum Duplex
    {
        SimplexTypeUnknown,
        OFF = SimplexTypeUnknown,
        Off = SimplexTypeUnknown,
        LongSide,
        LONG_EDGE = LongSide,
        LongEdge = LongSide,
        ShortSide,
        SHORT_EDGE = ShortSide,
        ShortEdge = ShortSide,
    }

    public enum DocumentSize
    {
        A4,
        A5,
        A6,
        B5,
        B4,
        B6,
        A3,
        Letter,
        HalfLetter,
        Legal,
        Ledger,
        Executive,
        Folio,
        MEXICO_LEGAL,
        INDIA_LEGAL,
        Postcard,
        Postcard2Above_Sano,
        Hagaki,
        BusinessCard,
        BusinessCard_90_60,
        IndexCard_Inch,
        LongPaper_narrowWidth,
        LongPaper_normalWidth,
        Photo4x6,
        Photo101x152,
        Photo5x7,
        Photo8x10,
        PhotoL,
        Photo2L,
        User1,
        User2,
        User3,
        User8,
        User9,
        User10,
        User11,
        User21,
        User22,
        User23,
        User31,
        UserInfo1,
    }

    public enum MediaSize
    {
        A4,
        A3,
        A5,
        B4,
        B5,
        Letter,
        HalfLetter,
        Legal,
        Ledger,
        Executive,
        MEXICO_LEGAL,
        INDIA_LEGAL,
        Photo4x6,
        _4x6 = Photo4x6,
        Photo101x152,
        PhotoL,
        PHOTOL = PhotoL,
        PHOTO2L,
        PhotoHagaki,
        HAGAKI = PhotoHagaki,
        User1,
        User2,
        UserInfo1,
    }

    public enum PrintQualityType
    {
        Standard,
        Normal = Standard,
        Draft,
        Highest,
        FastestDraft,
        Fastest,
        Auto,
        Photo,
        HqPhoto,
        Eco,
        Fine,
    }

    public enum PrintColor
    {
        Color,
        Monochrome,
        Mono = Monochrome,
        MonoChrome = Monochrome,
        Auto,
        AutoChrome = Auto,
    }

    public enum PrintInputTray
    {
        Auto,
        Tray1,
        Tray2,
        Tray3,
        Tray4,
        ManualFeed,
    }

    public enum PrintOutputBin
    {
        CenterTray,
        RightTray,
        E,
        MFinisher,
        Cover,
        Offset,
    }

    public enum PrintMediaType
    {
        Unknown,
        NORMAL,
        Plain = NORMAL,
        INKJET,
        InkJet = INKJET,
        GlossyPhotoPaper,
        GLOSSY = GlossyPhotoPaper,
        Glossy = GlossyPhotoPaper,
        FilmPhotoPaper,
    }

    public enum LayoutType
    {
        NoLayout,
        Off = NoLayout,
        Layout1In1 = NoLayout,
        SideLayout,
        SideLayoutAlt,
        ID1,
        Poster3,
        Layout2In1,
        Layout4In1,
    }

    public enum TiffCompressionType
    {
        TiffcompNone,
        TiffcompCcitt4,
        G4 = TiffcompCcitt4,
        TiffcompCcitt3,
        G3 = TiffcompCcitt3,
        TiffcompLzw,
        Lzw = TiffcompLzw,
    }

    public enum PDFCompatibility
    {
        Pdf_1a,
        Pdf_1b,
        Pdf_3a,
    }

    public enum CloudServiceType
    {
        OneDrive,
        Dropbox,
        GoogleDrive,
        Evernote,
        OutlookCom,
        Outlook = OutlookCom,
        MicrosoftExchangeEmail,
        SharePointOnline,
    }

    public enum SeparationType
    {
        BlankPage,
        PageNumber,
        Barcode,
        ZonalOcr,
    }

    public enum ScanSupportPushScan
    {
        ToPc,
        ToImage,
        ToVector,
        ToEmail,
    }

    public enum CopyColorMode
    {
        COLOR,
        MONOCHROME,
    }

    public enum CopyLayoutOrientation
    {
        PORTRAIT,
        Portrait = PORTRAIT,
        LANDSCAPE,
        Landscape = LANDSCAPE,
    }

    public enum CopyLayout
    {
        OFF,
        Layout1In1 = OFF,
        TWO_IN_ONE_PORTRAIT,
        Layout2In1 = TWO_IN_ONE_PORTRAIT,
        TWO_IN_ONE_ID_PORTRAIT,
        Layout2In1ID = TWO_IN_ONE_ID_PORTRAIT,
        TWO_IN_ONE_ID_LANDSCAPE,
        Layout2In1ID4Pages,
        FOUR_IN_ONE_PORTRAIT,
        Layout4In1 = FOUR_IN_ONE_PORTRAIT,
        POSTER_3X3_PORTRAIT,
        Poster3x3 = POSTER_3X3_PORTRAIT,
    }

    public enum CopyEnlargeReduceType
    {
        CUSTOM_MAGNIFICATION,
        FIT_TO_PAGE,
    }

    public enum CopyRemoveBackgroundMono
    {
        OFF,
        Off = OFF,
        AUTO,
        Auto = AUTO,
        LOW,
        Low = LOW,
        MEDIUM,
        Medium = MEDIUM,
        HIGH,
        High = HIGH,
    }

    public enum CopyRemoveBackgroundColor
    {
        OFF,
        Off = OFF,
        LOW,
        Low = LOW,
        MEDIUM,
        Medium = MEDIUM,
        HIGH,
        High = HIGH,
    }

    public enum CopyPaperSizeScale
    {
        AB200,
        LETTER200,
        A141,
        A97,
        A93,
        A69,
        A47,
        A46,
        L_A4,
        HAGAKI_A4,
        A4_A3,
        LETTER_LEDGER,
        A4_B4,
        A5_B5,
        B4_A3,
        B5_A4,
        EXECUTIVE_LETTER,
        A3_B4,
        A4_B5,
        LETTER_EXECUTIVE,
        LEGAL_A4,
        B4_A4,
        B5_A5,
        LEGAL_LETTER,
        A4_NARROW,
        A3_A4,
        B4_B5,
        LEDGER_LETTER,
        A4_HAGAKI,
        HAGAKI_L,
        L_HAGAKI,
        A93_IN,
    }

    public enum CopySelection5
    {
        DEFAULT,
        Standard = DEFAULT,
        PLUS_2,
        Plus2 = PLUS_2,
        PLUS_1,
        Plus1 = PLUS_1,
        MINUS_1,
        Minus1 = MINUS_1,
        MINUS_2,
        Minus2 = MINUS_2,
    }

    public enum CopyQuality
    {
        QUALITY_NORMAL,
        Normal = QUALITY_NORMAL,
        QUALITY_BEST,
        Best = QUALITY_BEST,
    }

    public enum CopyPaperType
    {
        PLAIN,
        Plain = PLAIN,
        INKJET_BEST,
        InkJet = INKJET_BEST,
        BP71,
        BF71 = BP71,
        OTHER_GLOSSY,
        Photo = OTHER_GLOSSY,
    }

    public enum CopyPaperSize
    {
        A4,
        A5,
        _4x6_INCH,
        LETTER,
        A3,
        A5_LONG_EDGE,
        A6,
        B4,
        B5,
        B6,
        LEGAL,
        EXECUTIVE,
        NARROW_4x6,
        _5x7_INCH,
        _5x8_INCH,
        HAGAKI,
        LEDGER,
        FOLIO,
        MEXICO_LEGAL,
        INDIA_LEGAL,
    }

    public sealed class Resolution : DescriptorMessage<Resolution, Resolution.Builder>
    {
        public int Xdpi => Get<int>();
        public int Ydpi => Get<int>();

        public sealed class Builder : BuilderBase
        {
            public int Xdpi => Get<int>();
            public Builder SetXdpi(int value) => Set(value);
            public int Ydpi => Get<int>();
            public Builder SetYdpi(int value) => Set(value);
        }
    }

    public sealed class ScanDocument : DescriptorMessage<ScanDocument, ScanDocument.Builder>
    {
        public DocumentSize DocumentSize => Get<DocumentSize>();

        public sealed class Builder : BuilderBase
        {
            public DocumentSize DocumentSize => Get<DocumentSize>();
            public Builder SetDocumentSize(DocumentSize value) => Set(value);
        }
    }

    public sealed class DropOutCustomColor : DescriptorMessage<DropOutCustomColor, DropOutCustomColor.Builder>
    {
        public int Red => Get<int>();
        public int Green => Get<int>();
        public int Blue => Get<int>();
        public int Level => Get<int>();
        public bool KeepDarkColor => Get<bool>();

        public sealed class Builder : BuilderBase
        {
            public int Red => Get<int>();
            public Builder SetRed(int value) => Set(value);
            public int Green => Get<int>();
            public Builder SetGreen(int value) => Set(value);
            public int Blue => Get<int>();
            public Builder SetBlue(int value) => Set(value);
            public int Level => Get<int>();
            public Builder SetLevel(int value) => Set(value);
            public bool KeepDarkColor => Get<bool>();
            public Builder SetKeepDarkColor(bool value) => Set(value);
        }
    }

    public sealed class EdgeRectSize : DescriptorMessage<EdgeRectSize, EdgeRectSize.Builder>
    {
        public static class Types
        {
            public enum Unit
            {
                UnitTypeUnknown,
                Mm,
                Inch,
            }
        }

        public float Left => Get<float>();
        public float Top => Get<float>();
        public float Right => Get<float>();
        public float Bottom => Get<float>();
        public Types.Unit Unit => Get<Types.Unit>();

        public sealed class Builder : BuilderBase
        {
            public float Left => Get<float>();
            public Builder SetLeft(float value) => Set(value);
            public float Top => Get<float>();
            public Builder SetTop(float value) => Set(value);
            public float Right => Get<float>();
            public Builder SetRight(float value) => Set(value);
            public float Bottom => Get<float>();
            public Builder SetBottom(float value) => Set(value);
            public Types.Unit Unit => Get<Types.Unit>();
            public Builder SetUnit(Types.Unit value) => Set(value);
        }
    }

    public sealed class ScanAdvancedOption : DescriptorMessage<ScanAdvancedOption, ScanAdvancedOption.Builder>
    {
        public static class Types
        {
            public enum SmoothingType
            {
                Blur,
                Color,
            }
            public enum FillColor
            {
                White,
                Black,
            }
            public enum DropColor
            {
                NoDropOut,
                Red,
                Green,
                Blue,
                White,
                Custom,
            }
            public enum ScanDoubleFeedDetection
            {
                ScanDoubleFeedDetectionOff,
                ScanDoubleFeedDetectionLow,
                ScanDoubleFeedDetectionNormal,
            }
            public enum CharacterCorrectionTypeEnum
            {
                BlurredCharacterCorrection,
                BoldfaceFormatting,
            }
            public enum RotateDegree
            {
                RotateOff,
                RotateClockwise90,
                RotateClockwise180,
                RotateClockwise270,
            }
        }

        public bool AutoSizeDetection => Get<bool>();
        public bool AutoDiscardBlank => Get<bool>();
        public bool ShowDiscardedBlankPagesCount => Get<bool>();
        public int AutoDiscardBlankLevel => Get<int>();
        public bool AutoDeskew => Get<bool>();
        public bool AutoRotate => Get<bool>();
        public IList<string> AutoRotateLanguagesList => GetList<string>();
        public int AutoRotateLanguagesCount => AutoRotateLanguagesList.Count;
        public bool DetectPageEnd => Get<bool>();
        public bool SmoothingFlag => Get<bool>();
        public Types.SmoothingType SmoothingType => Get<Types.SmoothingType>();
        public int SmoothingLevel => Get<int>();
        public bool EdgeFillFlag => Get<bool>();
        public EdgeRectSize EdgeFillRect => Get<EdgeRectSize>();
        public Types.FillColor EdgeFillColor => Get<Types.FillColor>();
        public Types.DropColor ScanDropColor => Get<Types.DropColor>();
        public DropOutCustomColor DropOutCustomColor => Get<DropOutCustomColor>();
        public bool EdgeEnhanceFlag => Get<bool>();
        public int EdgeEnhanceLevel => Get<int>();
        public bool DotTextCombine => Get<bool>();
        public bool ThickTextFlag => Get<bool>();
        public int ThickTextLevel => Get<int>();
        public Types.ScanDoubleFeedDetection ScanDoubleFeedDetection => Get<Types.ScanDoubleFeedDetection>();

        public sealed class Builder : BuilderBase
        {
            public bool AutoSizeDetection => Get<bool>();
            public Builder SetAutoSizeDetection(bool value) => Set(value);
            public bool AutoDiscardBlank => Get<bool>();
            public Builder SetAutoDiscardBlank(bool value) => Set(value);
            public bool ShowDiscardedBlankPagesCount => Get<bool>();
            public Builder SetShowDiscardedBlankPagesCount(bool value) => Set(value);
            public int AutoDiscardBlankLevel => Get<int>();
            public Builder SetAutoDiscardBlankLevel(int value) => Set(value);
            public bool AutoDeskew => Get<bool>();
            public Builder SetAutoDeskew(bool value) => Set(value);
            public bool AutoRotate => Get<bool>();
            public Builder SetAutoRotate(bool value) => Set(value);
            public IList<string> AutoRotateLanguagesList => GetList<string>();
            public int AutoRotateLanguagesCount => AutoRotateLanguagesList.Count;
            public Builder AddAutoRotateLanguages(string value) => Add(value);
            public Builder AddRangeAutoRotateLanguages(IEnumerable<string> values) => AddRange(values);
            public Builder SetAutoRotateLanguages(int index, string value) => SetAt(index, value);
            public Builder ClearAutoRotateLanguages() => Clear();
            public bool DetectPageEnd => Get<bool>();
            public Builder SetDetectPageEnd(bool value) => Set(value);
            public bool SmoothingFlag => Get<bool>();
            public Builder SetSmoothingFlag(bool value) => Set(value);
            public Types.SmoothingType SmoothingType => Get<Types.SmoothingType>();
            public Builder SetSmoothingType(Types.SmoothingType value) => Set(value);
            public int SmoothingLevel => Get<int>();
            public Builder SetSmoothingLevel(int value) => Set(value);
            public bool EdgeFillFlag => Get<bool>();
            public Builder SetEdgeFillFlag(bool value) => Set(value);
            public EdgeRectSize EdgeFillRect => Get<EdgeRectSize>();
            public Builder SetEdgeFillRect(EdgeRectSize value) => Set(value);
            public Types.FillColor EdgeFillColor => Get<Types.FillColor>();
            public Builder SetEdgeFillColor(Types.FillColor value) => Set(value);
            public Types.DropColor ScanDropColor => Get<Types.DropColor>();
            public Builder SetScanDropColor(Types.DropColor value) => Set(value);
            public DropOutCustomColor DropOutCustomColor => Get<DropOutCustomColor>();
            public Builder SetDropOutCustomColor(DropOutCustomColor value) => Set(value);
            public bool EdgeEnhanceFlag => Get<bool>();
            public Builder SetEdgeEnhanceFlag(bool value) => Set(value);
            public int EdgeEnhanceLevel => Get<int>();
            public Builder SetEdgeEnhanceLevel(int value) => Set(value);
            public bool DotTextCombine => Get<bool>();
            public Builder SetDotTextCombine(bool value) => Set(value);
            public bool ThickTextFlag => Get<bool>();
            public Builder SetThickTextFlag(bool value) => Set(value);
            public int ThickTextLevel => Get<int>();
            public Builder SetThickTextLevel(int value) => Set(value);
            public Types.ScanDoubleFeedDetection ScanDoubleFeedDetection => Get<Types.ScanDoubleFeedDetection>();
            public Builder SetScanDoubleFeedDetection(Types.ScanDoubleFeedDetection value) => Set(value);
        }
    }

    public sealed class ScanImageQualityOption : DescriptorMessage<ScanImageQualityOption, ScanImageQualityOption.Builder>
    {
        public bool AutoColorTone => Get<bool>();
        public int Brightness => Get<int>();
        public int Contrast => Get<int>();
        public int Shadow => Get<int>();
        public int Highlight => Get<int>();
        public float Gamma => Get<float>();
        public int ErrorDiffusionBrightness => Get<int>();
        public int ErrorDiffusionContrast => Get<int>();
        public uint BwThreshold => Get<uint>();

        public sealed class Builder : BuilderBase
        {
            public bool AutoColorTone => Get<bool>();
            public Builder SetAutoColorTone(bool value) => Set(value);
            public int Brightness => Get<int>();
            public Builder SetBrightness(int value) => Set(value);
            public int Contrast => Get<int>();
            public Builder SetContrast(int value) => Set(value);
            public int Shadow => Get<int>();
            public Builder SetShadow(int value) => Set(value);
            public int Highlight => Get<int>();
            public Builder SetHighlight(int value) => Set(value);
            public float Gamma => Get<float>();
            public Builder SetGamma(float value) => Set(value);
            public int ErrorDiffusionBrightness => Get<int>();
            public Builder SetErrorDiffusionBrightness(int value) => Set(value);
            public int ErrorDiffusionContrast => Get<int>();
            public Builder SetErrorDiffusionContrast(int value) => Set(value);
            public uint BwThreshold => Get<uint>();
            public Builder SetBwThreshold(uint value) => Set(value);
        }
    }

    public sealed class NameBlock : DescriptorMessage<NameBlock, NameBlock.Builder>
    {
        public static class Types
        {
            public enum NamingTypeEnum
            {
                Text,
                JobNumber,
                Macro,
                Date,
            }
        }

        public Types.NamingTypeEnum NamingType => Get<Types.NamingTypeEnum>();
        public string Body => Get<string>();

        public sealed class Builder : BuilderBase
        {
            public Types.NamingTypeEnum NamingType => Get<Types.NamingTypeEnum>();
            public Builder SetNamingType(Types.NamingTypeEnum value) => Set(value);
            public string Body => Get<string>();
            public Builder SetBody(string value) => Set(value);
        }
    }

    public sealed class FileNameRule : DescriptorMessage<FileNameRule, FileNameRule.Builder>
    {
        public IList<NameBlock> NameBlockList => GetList<NameBlock>();
        public int NameBlockCount => NameBlockList.Count;
        public bool IncludesInvariantDateTime => Get<bool>();

        public sealed class Builder : BuilderBase
        {
            public IList<NameBlock> NameBlockList => GetList<NameBlock>();
            public int NameBlockCount => NameBlockList.Count;
            public Builder AddNameBlock(NameBlock value) => Add(value);
            public Builder AddNameBlock(NameBlock.Builder builder) => Add(builder.Build());
            public Builder AddRangeNameBlock(IEnumerable<NameBlock> values) => AddRange(values);
            public Builder SetNameBlock(int index, NameBlock value) => SetAt(index, value);
            public Builder ClearNameBlock() => Clear();
            public bool IncludesInvariantDateTime => Get<bool>();
            public Builder SetIncludesInvariantDateTime(bool value) => Set(value);
        }
    }

    public sealed class FileSaveSplit : DescriptorMessage<FileSaveSplit, FileSaveSplit.Builder>
    {
        public static class Types
        {
            public enum SplitType
            {
                SplitByPageCount,
                Page = SplitByPageCount,
                SplitByDocCount,
                Document = SplitByDocCount,
            }
        }

        public bool Enabled => Get<bool>();
        public Types.SplitType Type => Get<Types.SplitType>();
        public int PagesCount => Get<int>();
        public int DocumentsCount => Get<int>();

        public sealed class Builder : BuilderBase
        {
            public bool Enabled => Get<bool>();
            public Builder SetEnabled(bool value) => Set(value);
            public Types.SplitType Type => Get<Types.SplitType>();
            public Builder SetType(Types.SplitType value) => Set(value);
            public int PagesCount => Get<int>();
            public Builder SetPagesCount(int value) => Set(value);
            public int DocumentsCount => Get<int>();
            public Builder SetDocumentsCount(int value) => Set(value);
        }
    }

    public sealed class IndexFileSetting : DescriptorMessage<IndexFileSetting, IndexFileSetting.Builder>
    {

        public sealed class Builder : BuilderBase
        {
        }
    }

    public sealed class MetadataSetting : DescriptorMessage<MetadataSetting, MetadataSetting.Builder>
    {

        public sealed class Builder : BuilderBase
        {
        }
    }

    public sealed class SeparationSetting : DescriptorMessage<SeparationSetting, SeparationSetting.Builder>
    {

        public sealed class Builder : BuilderBase
        {
        }
    }

    public sealed class SpecialFolderInfo : DescriptorMessage<SpecialFolderInfo, SpecialFolderInfo.Builder>
    {
        public static class Types
        {
            public enum SpecialFolderType
            {
                Other,
                CommonDesktop,
                CommonDocument,
                CommonPicture,
                Desktop,
                Document,
                Picture,
            }
        }

        public Types.SpecialFolderType SpecialFolderType => Get<Types.SpecialFolderType>();
        public string PathBelowSpecialFolder => Get<string>();

        public sealed class Builder : BuilderBase
        {
            public Types.SpecialFolderType SpecialFolderType => Get<Types.SpecialFolderType>();
            public Builder SetSpecialFolderType(Types.SpecialFolderType value) => Set(value);
            public string PathBelowSpecialFolder => Get<string>();
            public Builder SetPathBelowSpecialFolder(string value) => Set(value);
        }
    }

    public sealed class FileSaveSetting : DescriptorMessage<FileSaveSetting, FileSaveSetting.Builder>
    {
        public FileType FileTypeOption => Get<FileType>();
        public int CompressionLevel => Get<int>();
        public FileNameRule FileNameRule => Get<FileNameRule>();
        public string OutputDirectory => Get<string>();
        public TiffCompressionType TiffCompressionType => Get<TiffCompressionType>();
        public FileSaveSplit SplitOption => Get<FileSaveSplit>();
        public SpecialFolderInfo SpecialFolderInfo => Get<SpecialFolderInfo>();

        public sealed class Builder : BuilderBase
        {
            public FileType FileTypeOption => Get<FileType>();
            public Builder SetFileTypeOption(FileType value) => Set(value);
            public int CompressionLevel => Get<int>();
            public Builder SetCompressionLevel(int value) => Set(value);
            public FileNameRule FileNameRule => Get<FileNameRule>();
            public Builder SetFileNameRule(FileNameRule value) => Set(value);
            public string OutputDirectory => Get<string>();
            public Builder SetOutputDirectory(string value) => Set(value);
            public TiffCompressionType TiffCompressionType => Get<TiffCompressionType>();
            public Builder SetTiffCompressionType(TiffCompressionType value) => Set(value);
            public FileSaveSplit SplitOption => Get<FileSaveSplit>();
            public Builder SetSplitOption(FileSaveSplit value) => Set(value);
            public SpecialFolderInfo SpecialFolderInfo => Get<SpecialFolderInfo>();
            public Builder SetSpecialFolderInfo(SpecialFolderInfo value) => Set(value);
        }
    }
}
