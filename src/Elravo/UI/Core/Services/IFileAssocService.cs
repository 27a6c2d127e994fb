/*
 * Pairs an executable path with its command line and declares the lookup of applications
 * associated with an extension, including handling of rundll32 entries.
 */
using System.Collections.Generic;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ファイルを開くアプリケーション(実行ファイルとコマンドライン)
    /// </summary>
    public class AssociatedFileInfo
    {
        public AssociatedFileInfo(string filePath, string commandLine)
        {
            Path = filePath;
            CommandLine = commandLine;
        }

        public string Path { get; }

        public string CommandLine { get; }

        /// <summary>
        /// The path is compared ignoring case but the command line exactly. For example, "C:\A.exe"
        /// and "c:\a.exe" with the same command line are equal, and a null Path equals another null
        /// Path.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is AssociatedFileInfo other && string.Equals(Path, other.Path, System.StringComparison.OrdinalIgnoreCase) && CommandLine == other.CommandLine;
        }

        public override int GetHashCode()
        {
            // Upper-casing the path keeps the hash in step with the case-insensitive path
            // comparison in Equals. Null parts hash as empty strings.
            return (Path ?? "").ToUpperInvariant().GetHashCode() ^ (CommandLine ?? "").GetHashCode();
        }
    }

    /// <summary>
    /// 拡張子に関連付けられたアプリケーション
    /// </summary>
    public interface IFileAssocService
    {
        IEnumerable<AssociatedFileInfo> GetAssociatedFiles(string extName);
        /// <summary>
        /// Used together with GetRundll32EntityFilePath to find the real file behind a rundll32
        /// launch.
        /// </summary>
        bool IsRundll32Exe(string filePath);
        string GetRundll32EntityFilePath(string value);
    }
}
