/*
 * Stops startup on old Windows: reads the major version from the registered environment info and
 * aborts only when it parses as a number below 10, logging the version.
 */
using Elravo.Common.DI;
using Elravo.Common.ExecutionEnvironment;
using Elravo.Common.Log;

namespace Elravo.UI.Shared.Wpf.Service
{
    /// <summary>
    /// 起動してよい環境かの確認
    /// </summary>
    public static class ExecuteCheckService
    {
        /// <summary> 動作する Windows の最も古い版 (Windows 10) </summary>
        private const int SupportedMajorVersion = 10;

        /// <summary>
        /// 起動をやめるか: Windows 10 より古い Windows では起動しない (版が読めなければ起動する)
        /// </summary>
        public static bool HaveToAbort()
        {
            var platform = RDI.Resolve<IExecutionEnvironmentInfo>().GetPlatformInfo();
            // A null platform or an unparseable version fails TryParse, so startup goes on; "6"
            // aborts, while "10" continues.
            if (int.TryParse(platform?.MajorVersion, out var major) && major < SupportedMajorVersion)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, $"Unsupported OS {platform.MajorVersion}.{platform.MinorVersion}");
                return true;
            }
            return false;
        }
    }
}
