// Stand-in for the maker's application setting messages (Elravo.Common.Descriptor.Application): what is done with scanned files and how the device's scan keys are set.
using System.Collections.Generic;

namespace Elravo.Common.Descriptor.Application
{
    public sealed class ExternalAppSetting : DescriptorMessage<ExternalAppSetting, ExternalAppSetting.Builder>
    {
        public string ApplicationPath => Get<string>();
        public string CommandLine => Get<string>();

        public sealed class Builder : BuilderBase
        {
            public string ApplicationPath => Get<string>();
            public Builder SetApplicationPath(string value) => Set(value);
            public string CommandLine => Get<string>();
            public Builder SetCommandLine(string value) => Set(value);
        }
    }

    public sealed class FileActionParam : DescriptorMessage<FileActionParam, FileActionParam.Builder>
    {
        public Element.FileSaveSetting FileSaveSetting => Get<Element.FileSaveSetting>();
        public Converter.CSDKParam FileConvertOption => Get<Converter.CSDKParam>();
        public ExternalAppSetting LaunchAppOption => Get<ExternalAppSetting>();
        public bool UseHighCompressionModeForPdf => Get<bool>();

        public sealed class Builder : BuilderBase
        {
            public Element.FileSaveSetting FileSaveSetting => Get<Element.FileSaveSetting>();
            public Builder SetFileSaveSetting(Element.FileSaveSetting value) => Set(value);
            public Converter.CSDKParam FileConvertOption => Get<Converter.CSDKParam>();
            public Builder SetFileConvertOption(Converter.CSDKParam value) => Set(value);
            public ExternalAppSetting LaunchAppOption => Get<ExternalAppSetting>();
            public Builder SetLaunchAppOption(ExternalAppSetting value) => Set(value);
            public bool UseHighCompressionModeForPdf => Get<bool>();
            public Builder SetUseHighCompressionModeForPdf(bool value) => Set(value);
        }
    }

    public sealed class FileActionSetting : DescriptorMessage<FileActionSetting, FileActionSetting.Builder>
    {
        public static class Types
        {
            public enum FileActionType
            {
                SAVE,
                SavePc = SAVE,
                Local = SAVE,
                REVIEW_IMAGE,
                SaveToLocal = REVIEW_IMAGE,
                LaunchApp = REVIEW_IMAGE,
                SEND,
                AttachToEmail = SEND,
                Email = SEND,
                SAVE_CLOUD,
                ScanToCloud = SAVE_CLOUD,
                SAVE_SHAREPOINT,
                ScanToSharePoint = SAVE_SHAREPOINT,
                SessionSharePoint = SAVE_SHAREPOINT,
                SEND_BY_EMAIL,
                ScanToEmail = SEND_BY_EMAIL,
                SendMail = SEND_BY_EMAIL,
                SAVE_FTP,
                ScanToFtpServer = SAVE_FTP,
                Ftp = SAVE_FTP,
                SAVE_SHAREPOINT_ONLINE,
                ScanToSharepointCloud = SAVE_SHAREPOINT_ONLINE,
                SessionSharePointOnline = SAVE_SHAREPOINT_ONLINE,
            }
        }

        public Types.FileActionType FileActionType => Get<Types.FileActionType>();
        public Element.FileType CurrentFileType => Get<Element.FileType>();
        public IList<FileActionParam> ParamsByFileTypeList => GetList<FileActionParam>();
        public string SharepointUrl => Get<string>();
        public bool ShouldOpenSharepointPage => Get<bool>();
        public string SharepointOnlineServerUrl => Get<string>();
        public bool ShouldOpenSharepointOnlinePage => Get<bool>();
        public bool ShouldOpenDirectory => Get<bool>();
        public bool IsAdvancedMode => Get<bool>();

        public sealed class Builder : BuilderBase
        {
            public Types.FileActionType FileActionType => Get<Types.FileActionType>();
            public Builder SetFileActionType(Types.FileActionType value) => Set(value);
            public Element.FileType CurrentFileType => Get<Element.FileType>();
            public Builder SetCurrentFileType(Element.FileType value) => Set(value);
            public IList<FileActionParam> ParamsByFileTypeList => GetList<FileActionParam>();
            public Builder AddParamsByFileType(FileActionParam value) => Add(value);
            public Builder AddRangeParamsByFileType(IEnumerable<FileActionParam> values) => AddRange(values);
            public Builder SetParamsByFileType(int index, FileActionParam value) => SetAt(index, value);
            public Builder ClearParamsByFileType() => Clear();
            public string SharepointUrl => Get<string>();
            public Builder SetSharepointUrl(string value) => Set(value);
            public bool ShouldOpenSharepointPage => Get<bool>();
            public Builder SetShouldOpenSharepointPage(bool value) => Set(value);
            public string SharepointOnlineServerUrl => Get<string>();
            public Builder SetSharepointOnlineServerUrl(string value) => Set(value);
            public bool ShouldOpenSharepointOnlinePage => Get<bool>();
            public Builder SetShouldOpenSharepointOnlinePage(bool value) => Set(value);
            public bool ShouldOpenDirectory => Get<bool>();
            public Builder SetShouldOpenDirectory(bool value) => Set(value);
            public bool IsAdvancedMode => Get<bool>();
            public Builder SetIsAdvancedMode(bool value) => Set(value);
        }
    }

    public sealed class PushScanSettingInfo : DescriptorMessage<PushScanSettingInfo, PushScanSettingInfo.Builder>
    {
        public static class Types
        {
            public enum ScanKeyType
            {
                ScanKeyFile,
                File = ScanKeyFile,
                Scan = ScanKeyFile,
                ScanKeyImage,
                Image = ScanKeyImage,
                ScanKeyOcr,
                Ocr = ScanKeyOcr,
                OCR = ScanKeyOcr,
                ScanKeyMail,
                Email = ScanKeyMail,
                Protocol,
                Pdf,
            }
        }

        public bool IsSetPushScan => Get<bool>();
        public bool HasIsSetPushScan => Has("IsSetPushScan");

        public sealed class Builder : BuilderBase
        {
            public bool IsSetPushScan => Get<bool>();
            public Builder SetIsSetPushScan(bool value) => Set(value);
        }
    }
}
