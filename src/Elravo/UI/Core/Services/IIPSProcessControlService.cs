/*
 * Declares how the desktop and monitor processes locate, start, stop and detect each other.
 */
using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 本体(デスクトップ)とモニターのプロセスの制御
    /// </summary>
    public interface IIPSProcessControlService
    {
        string GetDesktopPathFromMonitor();
        string GetMonitorPathFromDesktop();
        /// <summary>
        /// args is optional, and the Task yields an int.
        /// </summary>
        Task<int> StartMonitorFromDesktop(string args = null);
        void KillMonitorFromDesktop();
        bool IsMonitorExist();
    }
}
