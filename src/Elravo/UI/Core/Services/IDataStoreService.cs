/*
 * Declares where app data lives. Each parameterless Get...Directory call returns one folder as an
 * IDirectory, and GetDirectory reaches a child folder by name, creating it when asked. Files are
 * addressed by a directory and a file name, and are written from a byte array or a stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// アプリケーションのデータ保存先
    /// </summary>
    public interface IDataStoreService
    {
        IDirectory GetUserApplicationDataDirectory();
        IDirectory GetWorkflowDataDirectory();
        IDirectory GetImportWorkflowDataDirectory();
        IDirectory GetDeviceMgrDirectory();
        IDirectory GetWarningNotificationDirectory();
        IDirectory GetScanToAppInfoDirectory();
        IDirectory GetDeviceDirectory();
        IDirectory GetBFirstDirectory();
        IDirectory GetScanToCloudSettingDirectory();
        IDirectory GetTempDirectory();
        IDirectory GetCacheDirectory();
        IDirectory GetOfferingDirectory();
        IDirectory GetPotosAccountDirectory();
        IDirectory GetAccessTokensDirectory();
        IDirectory GetRefreshTokenDirectory();
        IDirectory GetDirectory(IDirectory parent, string directoryName, bool createIfNotExists);
        bool DeleteDirectory(IDirectory directory);
        bool DeleteSandboxDirectory(IDirectory directory);
        FileSystemResult<bool> WriteToFile(IDirectory directory, string filename, byte[] bytes);
        /// <summary>
        /// Returns a plain byte array with no FileSystemError, unlike both WriteToFile overloads.
        /// </summary>
        byte[] ReadFromFile(IDirectory directory, string filename);
        /// <summary>
        /// The stream overload is the asynchronous one; the byte array overload returns its result
        /// directly.
        /// </summary>
        Task<FileSystemResult<bool>> WriteToFile(IDirectory directory, string filename, Stream stream);
    }
}
