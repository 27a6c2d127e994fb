/*
 * Gives file operations one error code, plus a generic carrier that pairs that code with a value.
 * Each alias shares the number of the name it points to, so None, Success and the enum's default
 * are all 0, and Unknown, Other and UnexpectedError are all 12.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ファイル操作の結果 (同じ意味の別名は同じ値)
    /// </summary>
    public enum FileSystemError
    {
        None,
        Success = None,
        AccessDenied,
        UnauthorizedAccessException = AccessDenied,
        PermissionDenied = AccessDenied,
        DirectoryNotFound,
        DirectoryNotFoundException = DirectoryNotFound,
        FileNotFound,
        PathTooLong,
        PathTooLongException = PathTooLong,
        NotSupportedPath,
        NotSupported = NotSupportedPath,
        NotSupportedException = NotSupportedPath,
        ParameterNull,
        ArgumentNull = ParameterNull,
        InvalidCharacterInPath,
        ArgumentValue = InvalidCharacterInPath,
        IOException,
        IO = IOException,
        DiskFull,
        DiskOverflow = DiskFull,
        DeviceNotAvailable,
        CapabilityError,
        Unknown,
        UnKnown = Unknown,
        Other = Unknown,
        UnexpectedError = Unknown,
    }

    /// <summary>
    /// 値とファイル操作の結果
    /// </summary>
    public class FileSystemResult<T>
    {
        /// <summary>
        /// The error defaults to None, so new FileSystemResult&lt;bool&gt;(true) reports success.
        /// Value is stored even when an error is passed, so Error has to be checked before Value is
        /// used.
        /// </summary>
        public FileSystemResult(T value, FileSystemError error = FileSystemError.None)
        {
            Value = value;
            Error = error;
        }

        public T Value { get; }

        public FileSystemError Error { get; }
    }
}
