// Stand-in for the maker's execution environment information (Elravo.Common.ExecutionEnvironment,
// with its Windows implementation): the running operating system's version, and the shared file access.
using System;
using Elravo.Common.ExecutionEnvironment;

namespace Elravo.Common.ExecutionEnvironment
{
    /// <summary>The operating system's version numbers, as text.</summary>
    public class PlatformInfo
    {
        public string MajorVersion { get; set; }
        public string MinorVersion { get; set; }
    }

    public interface IExecutionEnvironmentInfo
    {
        PlatformInfo GetPlatformInfo();
    }

    /// <summary>The file access the maker's libraries share; the program calls none of its members.</summary>
    public interface IFileIO
    {
    }
}

namespace Elravo.Libraries.Windows.ExecutionEnvironment
{
    public class ExecutionEnvironmentInfo : IExecutionEnvironmentInfo
    {
        public PlatformInfo GetPlatformInfo()
        {
            // Without a manifest that declares Windows 10, OSVersion says 6.2 there: the registry holds the real version.
            var version = Environment.OSVersion.Version;
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                var major = key?.GetValue("CurrentMajorVersionNumber");
                var minor = key?.GetValue("CurrentMinorVersionNumber");
                return new PlatformInfo { MajorVersion = (major ?? version.Major).ToString(), MinorVersion = (minor ?? version.Minor).ToString() };
            }
        }
    }

    public class FileIO : IFileIO
    {
    }
}
