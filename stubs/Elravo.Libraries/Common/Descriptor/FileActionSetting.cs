// Stand-in for the maker's file action setting message (Elravo.Common.Descriptor.Application):
// what is done with scanned files.
namespace Elravo.Common.Descriptor.Application
{
    public sealed class FileActionSetting
    {
        public static class Types
        {
            /// <summary>What is done with the files. Spellings that name the same action share one value.</summary>
            public enum FileActionType
            {
                SAVE,
                REVIEW_IMAGE, SaveToLocal = REVIEW_IMAGE,
                SEND, AttachToEmail = SEND,
                SAVE_CLOUD, ScanToCloud = SAVE_CLOUD,
                SAVE_SHAREPOINT, ScanToSharePoint = SAVE_SHAREPOINT,
                SEND_BY_EMAIL, ScanToEmail = SEND_BY_EMAIL,
                SAVE_FTP, ScanToFtpServer = SAVE_FTP,
                SAVE_SHAREPOINT_ONLINE, ScanToSharepointCloud = SAVE_SHAREPOINT_ONLINE,
            }
        }
    }
}
