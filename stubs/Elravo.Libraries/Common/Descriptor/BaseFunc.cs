// Stand-in for the maker's base function parameter messages (Elravo.Common.Descriptor.BaseFunc): what a scan or a print job is run with.
using System.Collections.Generic;

namespace Elravo.Common.Descriptor.BaseFunc
{
    public sealed class ScanParam : DescriptorMessage<ScanParam, ScanParam.Builder>
    {
        public Element.ScanColorType ScanColorType => Get<Element.ScanColorType>();
        public Element.Resolution Resolution => Get<Element.Resolution>();
        public Element.ScanDocument ScanDocument => Get<Element.ScanDocument>();
        public Element.ScanAdvancedOption ScanAdvancedSettings => Get<Element.ScanAdvancedOption>();
        public Element.ScanImageQualityOption ScanImageQualityOption => Get<Element.ScanImageQualityOption>();
        public Element.Duplex Duplex => Get<Element.Duplex>();
        public bool IsPushScan => Get<bool>();

        public sealed class Builder : BuilderBase
        {
            public Element.ScanColorType ScanColorType => Get<Element.ScanColorType>();
            public Builder SetScanColorType(Element.ScanColorType value) => Set(value);
            public Element.Resolution Resolution => Get<Element.Resolution>();
            public Builder SetResolution(Element.Resolution value) => Set(value);
            public Element.ScanDocument ScanDocument => Get<Element.ScanDocument>();
            public Builder SetScanDocument(Element.ScanDocument value) => Set(value);
            public Element.ScanAdvancedOption ScanAdvancedSettings => Get<Element.ScanAdvancedOption>();
            public Builder SetScanAdvancedSettings(Element.ScanAdvancedOption value) => Set(value);
            public Element.ScanImageQualityOption ScanImageQualityOption => Get<Element.ScanImageQualityOption>();
            public Builder SetScanImageQualityOption(Element.ScanImageQualityOption value) => Set(value);
            public Element.Duplex Duplex => Get<Element.Duplex>();
            public Builder SetDuplex(Element.Duplex value) => Set(value);
            public bool IsPushScan => Get<bool>();
            public Builder SetIsPushScan(bool value) => Set(value);
        }
    }

    public sealed class PrintTicket : DescriptorMessage<PrintTicket, PrintTicket.Builder>
    {
        public Element.PrintQualityType Quality => Get<Element.PrintQualityType>();
        public Element.PrintColor Color => Get<Element.PrintColor>();
        public Element.MediaSize MediaSize => Get<Element.MediaSize>();
        public Element.PrintMediaType MediaType => Get<Element.PrintMediaType>();
        public bool BorderLess => Get<bool>();
        public Element.LayoutType LayoutType => Get<Element.LayoutType>();

        public sealed class Builder : BuilderBase
        {
            public Element.PrintQualityType Quality => Get<Element.PrintQualityType>();
            public Builder SetQuality(Element.PrintQualityType value) => Set(value);
            public Element.PrintColor Color => Get<Element.PrintColor>();
            public Builder SetColor(Element.PrintColor value) => Set(value);
            public Element.MediaSize MediaSize => Get<Element.MediaSize>();
            public Builder SetMediaSize(Element.MediaSize value) => Set(value);
            public Element.PrintMediaType MediaType => Get<Element.PrintMediaType>();
            public Builder SetMediaType(Element.PrintMediaType value) => Set(value);
            public bool BorderLess => Get<bool>();
            public Builder SetBorderLess(bool value) => Set(value);
            public Element.LayoutType LayoutType => Get<Element.LayoutType>();
            public Builder SetLayoutType(Element.LayoutType value) => Set(value);
        }
    }

    public sealed class PrintParam : DescriptorMessage<PrintParam, PrintParam.Builder>
    {
        public PrintTicket DefaultTicket => Get<PrintTicket>();
        public Element.Duplex Duplex => Get<Element.Duplex>();

        public sealed class Builder : BuilderBase
        {
            public PrintTicket DefaultTicket => Get<PrintTicket>();
            public Builder SetDefaultTicket(PrintTicket value) => Set(value);
            public Element.Duplex Duplex => Get<Element.Duplex>();
            public Builder SetDuplex(Element.Duplex value) => Set(value);
        }
    }

    public sealed class PrintProviderParam : DescriptorMessage<PrintProviderParam, PrintProviderParam.Builder>
    {
        public PrintParam PrintParam => Get<PrintParam>();

        public sealed class Builder : BuilderBase
        {
            public PrintParam PrintParam => Get<PrintParam>();
            public Builder SetPrintParam(PrintParam value) => Set(value);
        }
    }

    public enum ScanAdvancedFunction
    {
        WATERMARK_EMBED,
        Ppt,
    }

    public sealed class PrintCapability : DescriptorMessage<PrintCapability, PrintCapability.Builder>
    {
        public string QueueName => Get<string>();
        public int ColorsCount => Get<int>();

        public sealed class Builder : BuilderBase
        {
            public string QueueName => Get<string>();
            public Builder SetQueueName(string value) => Set(value);
            public int ColorsCount => Get<int>();
            public Builder SetColorsCount(int value) => Set(value);
        }
    }

    public sealed class ScanCapability : DescriptorMessage<ScanCapability, ScanCapability.Builder>
    {
        public IList<Element.ScanColorType> ScanColorTypesList => GetList<Element.ScanColorType>();
        public int ScanColorTypesCount => ScanColorTypesList.Count;
        public IList<Element.Resolution> ResolutionsList => GetList<Element.Resolution>();
        public int ResolutionsCount => ResolutionsList.Count;
        public IList<Element.Duplex> DuplexesList => GetList<Element.Duplex>();
        public int DuplexesCount => DuplexesList.Count;
        public IList<Element.DocumentSize> DocumentSizesList => GetList<Element.DocumentSize>();
        public int DocumentSizesCount => DocumentSizesList.Count;
        public bool CanAutoSizeDetection => Get<bool>();
        public IList<ScanAdvancedFunction> AdvancedFunctionsList => GetList<ScanAdvancedFunction>();
        public int AdvancedFunctionsCount => AdvancedFunctionsList.Count;
        public IList<Element.ScanSupportPushScan> SupportPushScansList => GetList<Element.ScanSupportPushScan>();
        public int SupportPushScansCount => SupportPushScansList.Count;
        public int ColorToneDefaultCount => Get<int>();

        public sealed class Builder : BuilderBase
        {
            public IList<Element.ScanColorType> ScanColorTypesList => GetList<Element.ScanColorType>();
            public int ScanColorTypesCount => ScanColorTypesList.Count;
            public Builder AddScanColorTypes(Element.ScanColorType value) => Add(value);
            public Builder AddRangeScanColorTypes(IEnumerable<Element.ScanColorType> values) => AddRange(values);
            public Builder SetScanColorTypes(int index, Element.ScanColorType value) => SetAt(index, value);
            public Builder ClearScanColorTypes() => Clear();
            public IList<Element.Resolution> ResolutionsList => GetList<Element.Resolution>();
            public int ResolutionsCount => ResolutionsList.Count;
            public Builder AddResolutions(Element.Resolution value) => Add(value);
            public Builder AddResolutions(Element.Resolution.Builder builder) => Add(builder.Build());
            public Builder AddRangeResolutions(IEnumerable<Element.Resolution> values) => AddRange(values);
            public Builder SetResolutions(int index, Element.Resolution value) => SetAt(index, value);
            public Builder ClearResolutions() => Clear();
            public IList<Element.Duplex> DuplexesList => GetList<Element.Duplex>();
            public int DuplexesCount => DuplexesList.Count;
            public Builder AddDuplexes(Element.Duplex value) => Add(value);
            public Builder AddRangeDuplexes(IEnumerable<Element.Duplex> values) => AddRange(values);
            public Builder SetDuplexes(int index, Element.Duplex value) => SetAt(index, value);
            public Builder ClearDuplexes() => Clear();
            public IList<Element.DocumentSize> DocumentSizesList => GetList<Element.DocumentSize>();
            public int DocumentSizesCount => DocumentSizesList.Count;
            public Builder AddDocumentSizes(Element.DocumentSize value) => Add(value);
            public Builder AddRangeDocumentSizes(IEnumerable<Element.DocumentSize> values) => AddRange(values);
            public Builder SetDocumentSizes(int index, Element.DocumentSize value) => SetAt(index, value);
            public Builder ClearDocumentSizes() => Clear();
            public bool CanAutoSizeDetection => Get<bool>();
            public Builder SetCanAutoSizeDetection(bool value) => Set(value);
            public IList<ScanAdvancedFunction> AdvancedFunctionsList => GetList<ScanAdvancedFunction>();
            public int AdvancedFunctionsCount => AdvancedFunctionsList.Count;
            public Builder AddAdvancedFunctions(ScanAdvancedFunction value) => Add(value);
            public Builder AddRangeAdvancedFunctions(IEnumerable<ScanAdvancedFunction> values) => AddRange(values);
            public Builder SetAdvancedFunctions(int index, ScanAdvancedFunction value) => SetAt(index, value);
            public Builder ClearAdvancedFunctions() => Clear();
            public IList<Element.ScanSupportPushScan> SupportPushScansList => GetList<Element.ScanSupportPushScan>();
            public int SupportPushScansCount => SupportPushScansList.Count;
            public Builder AddSupportPushScans(Element.ScanSupportPushScan value) => Add(value);
            public Builder AddRangeSupportPushScans(IEnumerable<Element.ScanSupportPushScan> values) => AddRange(values);
            public Builder SetSupportPushScans(int index, Element.ScanSupportPushScan value) => SetAt(index, value);
            public Builder ClearSupportPushScans() => Clear();
            public int ColorToneDefaultCount => Get<int>();
            public Builder SetColorToneDefaultCount(int value) => Set(value);
        }
    }
}
