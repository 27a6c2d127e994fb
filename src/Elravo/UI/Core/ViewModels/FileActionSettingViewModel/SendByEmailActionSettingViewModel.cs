/*
 * Edits the send-by-email file action. The constructor reads receiver, subject and body from the
 * per-file-type parameters matching the current file type, and CompleteParam writes them back into
 * an email option on the action parameter builder. The metadata setting is stored read-only as
 * given.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.ValueObjects;
using FileType = Elravo.UI.Core.ValueObjects.FileType;

namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: メールで送信
    /// </summary>
    public class SendByEmailActionSettingViewModel : FileActionSettingViewModelBase
    {
        public SendByEmailActionSettingViewModel(FileActionSettingContainer settingContainer, IEnumerable<FileType> supportedFileTypes, MetadataSetting metaDataSetting)
            : base(settingContainer, supportedFileTypes)
        {
            MetadataSetting = metaDataSetting;
            var setting = settingContainer.FileActionSetting;
            // Takes the first entry whose FileTypeOption equals CurrentFileType. A missing entry
            // or missing EmailOption leaves all three fields as empty strings, never null.
            var emailOption = setting.ParamsByFileTypeList.FirstOrDefault(p => p.FileSaveSetting.FileTypeOption == setting.CurrentFileType)?.EmailOption;
            Receiver = emailOption?.Receiver ?? string.Empty;
            Subject = emailOption?.Subject ?? string.Empty;
            MainMessage = emailOption?.MainMessage ?? string.Empty;
        }

        /// <summary> メタデータの設定(なければ null) </summary>
        public MetadataSetting MetadataSetting { get; }

        /// <summary> 宛先 </summary>
        public string Receiver { get; set; }

        /// <summary> 件名 </summary>
        public string Subject { get; set; }

        /// <summary> 本文 </summary>
        public string MainMessage { get; set; }

        /// <summary>
        /// Each null field becomes an empty string before building the EmailSetting, then the
        /// builder is returned for the base class to continue.
        /// </summary>
        protected override FileActionParam.Builder CompleteParam(FileActionParam.Builder param)
        {
            return param.SetEmailOption(EmailSetting.CreateBuilder().SetReceiver(Receiver ?? string.Empty).SetSubject(Subject ?? string.Empty).SetMainMessage(MainMessage ?? string.Empty).Build());
        }
    }
}
