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

    /// <summary>The mail that sends the files: to whom, its subject and its text.</summary>
    public sealed class EmailSetting : DescriptorMessage<EmailSetting, EmailSetting.Builder>
    {
        public string Receiver => Get<string>();
        public string Subject => Get<string>();
        public string MainMessage => Get<string>();

        public sealed class Builder : BuilderBase
        {
            public Builder SetReceiver(string value) => Set(value);
            public Builder SetSubject(string value) => Set(value);
            public Builder SetMainMessage(string value) => Set(value);
        }
    }

    public sealed class FileActionParam : DescriptorMessage<FileActionParam, FileActionParam.Builder>
    {
        public Element.FileSaveSetting FileSaveSetting => Get<Element.FileSaveSetting>();
        public Converter.CSDKParam FileConvertOption => Get<Converter.CSDKParam>();
        public ExternalAppSetting LaunchAppOption => Get<ExternalAppSetting>();
        public bool UseHighCompressionModeForPdf => Get<bool>();
        public EmailSetting EmailOption => Get<EmailSetting>();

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
            public EmailSetting EmailOption => Get<EmailSetting>();
            public Builder SetEmailOption(EmailSetting value) => Set(value);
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
                SpecificFolder = SAVE,
                LocalSave = SAVE,
                REVIEW_IMAGE,
                SaveToLocal = REVIEW_IMAGE,
                LaunchApp = REVIEW_IMAGE,
                ScanToApp = REVIEW_IMAGE,
                SEND,
                AttachToEmail = SEND,
                Email = SEND,
                SAVE_CLOUD,
                ScanToCloud = SAVE_CLOUD,
                SaveToCloud = SAVE_CLOUD,
                SAVE_SHAREPOINT,
                ScanToSharePoint = SAVE_SHAREPOINT,
                SessionSharePoint = SAVE_SHAREPOINT,
                SaveToShareSite = SAVE_SHAREPOINT,
                SEND_BY_EMAIL,
                ScanToEmail = SEND_BY_EMAIL,
                SendMail = SEND_BY_EMAIL,
                SendToEmail = SEND_BY_EMAIL,
                SAVE_FTP,
                ScanToFtpServer = SAVE_FTP,
                Ftp = SAVE_FTP,
                SaveToFTP = SAVE_FTP,
                SAVE_SHAREPOINT_ONLINE,
                ScanToSharepointCloud = SAVE_SHAREPOINT_ONLINE,
                SessionSharePointOnline = SAVE_SHAREPOINT_ONLINE,
                SaveToSharePointOnline = SAVE_SHAREPOINT_ONLINE,
            }
        }

        public Types.FileActionType FileActionType => Get<Types.FileActionType>();
        public Element.FileType CurrentFileType => Get<Element.FileType>();
        public IList<FileActionParam> ParamsByFileTypeList => GetList<FileActionParam>();
        public int ParamsByFileTypeCount => ParamsByFileTypeList.Count;
        public string SharepointUrl => Get<string>();
        public bool ShouldOpenSharepointPage => Get<bool>();
        public string SharepointOnlineServerUrl => Get<string>();
        public bool ShouldOpenSharepointOnlinePage => Get<bool>();
        public bool ShouldOpenDirectory => Get<bool>();
        public bool IsAdvancedMode => Get<bool>();
        /// <summary>The FTP server the files are uploaded to: host, port, user, password and folder.</summary>
        public string FtpHost => Get<string>();
        public int FtpPort => Get<int>();
        public string FtpUserName => Get<string>();
        public string FtpPassword => Get<string>();
        public string FtpDirectory => Get<string>();

        public sealed class Builder : BuilderBase
        {
            public Types.FileActionType FileActionType => Get<Types.FileActionType>();
            public Builder SetFileActionType(Types.FileActionType value) => Set(value);
            public Element.FileType CurrentFileType => Get<Element.FileType>();
            public Builder SetCurrentFileType(Element.FileType value) => Set(value);
            public IList<FileActionParam> ParamsByFileTypeList => GetList<FileActionParam>();
            public int ParamsByFileTypeCount => ParamsByFileTypeList.Count;
            public Builder AddParamsByFileType(FileActionParam value) => Add(value);
            public Builder AddParamsByFileType(FileActionParam.Builder builder) => Add(builder.Build());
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
            public Builder SetFtpHost(string value) => Set(value);
            public Builder SetFtpPort(int value) => Set(value);
            public Builder SetFtpUserName(string value) => Set(value);
            public Builder SetFtpPassword(string value) => Set(value);
            public Builder SetFtpDirectory(string value) => Set(value);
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
                Picture = ScanKeyImage,
                ScanKeyOcr,
                Ocr = ScanKeyOcr,
                OCR = ScanKeyOcr,
                ScanKeyMail,
                Email = ScanKeyMail,
                Protocol,
                Pdf,
            }

            public sealed class ScanKeySetting : DescriptorMessage<ScanKeySetting, ScanKeySetting.Builder>
            {
                public FileActionSetting FileActionSetting => Get<FileActionSetting>();
                public BaseFunc.ScanParam ScanParam => Get<BaseFunc.ScanParam>();

                public sealed class Builder : BuilderBase
                {
                    public FileActionSetting FileActionSetting => Get<FileActionSetting>();
                    public Builder SetFileActionSetting(FileActionSetting value) => Set(value);
                    public BaseFunc.ScanParam ScanParam => Get<BaseFunc.ScanParam>();
                    public Builder SetScanParam(BaseFunc.ScanParam value) => Set(value);
                }
            }
        }

        public bool IsSetPushScan => Get<bool>();
        public IList<Types.ScanKeySetting> ScanKeySettingsList => GetList<Types.ScanKeySetting>();
        public int ScanKeySettingsCount => ScanKeySettingsList.Count;
        public bool HasIsSetPushScan => Has("IsSetPushScan");

        public sealed class Builder : BuilderBase
        {
            public bool IsSetPushScan => Get<bool>();
            public Builder SetIsSetPushScan(bool value) => Set(value);
            public IList<Types.ScanKeySetting> ScanKeySettingsList => GetList<Types.ScanKeySetting>();
            public int ScanKeySettingsCount => ScanKeySettingsList.Count;
            public Builder AddScanKeySettings(Types.ScanKeySetting value) => Add(value);
            public Builder AddScanKeySettings(Types.ScanKeySetting.Builder builder) => Add(builder.Build());
            public Builder AddRangeScanKeySettings(IEnumerable<Types.ScanKeySetting> values) => AddRange(values);
            public Builder SetScanKeySettings(int index, Types.ScanKeySetting value) => SetAt(index, value);
            public Builder ClearScanKeySettings() => Clear();
        }
    }

    public sealed class SideMenuSetting : DescriptorMessage<SideMenuSetting, SideMenuSetting.Builder>
    {

        public sealed class Builder : BuilderBase
        {
        }
    }

    public sealed class ScanActionSetting : DescriptorMessage<ScanActionSetting, ScanActionSetting.Builder>
    {
        public IList<FileActionSetting> FileActionSettingsList => GetList<FileActionSetting>();
        public int FileActionSettingsCount => FileActionSettingsList.Count;

        public sealed class Builder : BuilderBase
        {
            public IList<FileActionSetting> FileActionSettingsList => GetList<FileActionSetting>();
            public int FileActionSettingsCount => FileActionSettingsList.Count;
            public Builder AddFileActionSettings(FileActionSetting value) => Add(value);
            public Builder AddFileActionSettings(FileActionSetting.Builder builder) => Add(builder.Build());
            public Builder AddRangeFileActionSettings(IEnumerable<FileActionSetting> values) => AddRange(values);
            public Builder SetFileActionSettings(int index, FileActionSetting value) => SetAt(index, value);
            public Builder ClearFileActionSettings() => Clear();
        }
    }

    public sealed class TzAppSettings : DescriptorMessage<TzAppSettings, TzAppSettings.Builder>
    {
        public int Pollinginterval => Get<int>();
        public int OpenMenuTrigger => Get<int>();

        public sealed class Builder : BuilderBase
        {
            public int Pollinginterval => Get<int>();
            public Builder SetPollinginterval(int value) => Set(value);
            public int OpenMenuTrigger => Get<int>();
            public Builder SetOpenMenuTrigger(int value) => Set(value);
        }
    }

    public sealed class ButtonRegistrationSettingInfo : DescriptorMessage<ButtonRegistrationSettingInfo, ButtonRegistrationSettingInfo.Builder>
    {
        public static class Types
        {
            public sealed class ButtonRegistrationSetting : DescriptorMessage<ButtonRegistrationSetting, ButtonRegistrationSetting.Builder>
            {
                public int ButtonNumber => Get<int>();
                public Workflow.Workflow ButtonRegistrationParam => Get<Workflow.Workflow>();

                public sealed class Builder : BuilderBase
                {
                    public int ButtonNumber => Get<int>();
                    public Builder SetButtonNumber(int value) => Set(value);
                    public Workflow.Workflow ButtonRegistrationParam => Get<Workflow.Workflow>();
                    public Builder SetButtonRegistrationParam(Workflow.Workflow value) => Set(value);
                }
            }
        }

        public bool IsSetButtonRegistration => Get<bool>();
        public IList<Types.ButtonRegistrationSetting> ButtonRegistrationSettingsList => GetList<Types.ButtonRegistrationSetting>();
        public int ButtonRegistrationSettingsCount => ButtonRegistrationSettingsList.Count;

        public sealed class Builder : BuilderBase
        {
            public bool IsSetButtonRegistration => Get<bool>();
            public Builder SetIsSetButtonRegistration(bool value) => Set(value);
            public IList<Types.ButtonRegistrationSetting> ButtonRegistrationSettingsList => GetList<Types.ButtonRegistrationSetting>();
            public int ButtonRegistrationSettingsCount => ButtonRegistrationSettingsList.Count;
            public Builder AddButtonRegistrationSettings(Types.ButtonRegistrationSetting value) => Add(value);
            public Builder AddButtonRegistrationSettings(Types.ButtonRegistrationSetting.Builder builder) => Add(builder.Build());
            public Builder AddRangeButtonRegistrationSettings(IEnumerable<Types.ButtonRegistrationSetting> values) => AddRange(values);
            public Builder SetButtonRegistrationSettings(int index, Types.ButtonRegistrationSetting value) => SetAt(index, value);
            public Builder ClearButtonRegistrationSettings() => Clear();
        }
    }
}
