/*
 * Splits the old status monitor import across two startup steps. ImportStatusMonitor asks once and
 * keeps the answer in a static flag. ImportIfAccepted later imports only if that answer was yes.
 * Calling ImportIfAccepted first does nothing, because the flag starts false.
 */
using Elravo.Common.DI;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 古いステータスモニターからの引き継ぎ (起動時に行う)
    /// </summary>
    public static class StatusMonitorImport
    {
        /// <summary> 古いステータスモニターのドライバーを調べる </summary>
        public static void CheckStatusMonitiorDriver()
        {
            RDI.Resolve<IStatusMonitorImportService>().CheckStatusMonitorDriver();
        }

        /// <summary> 引き継ぐと答えた (引き継ぎは Setup の後) </summary>
        private static bool isImportAccepted;

        /// <summary>
        /// まだ引き継いでいなければ、引き継ぐかを尋ねる(尋ねるのは一度だけ)。引き継ぐなら ImportIfAccepted で引き継ぐ
        /// </summary>
        public static void ImportStatusMonitor()
        {
            var service = RDI.Resolve<IStatusMonitorImportService>();
            // Once the first-import mark has been written, the question is never asked again.
            if (!service.IsFirstStatusMonitorImport())
            {
                return;
            }
            // On acceptance the first-import mark is not written here. If the process ends before
            // ImportIfAccepted runs, the user is asked again at the next start.
            isImportAccepted = service.ShowImportConfirmUI();
            if (!isImportAccepted)
            {
                service.SetFirstStatusMonitorRegistry();
                service.DismissUI();
            }
        }

        /// <summary>
        /// 引き継ぐと答えていれば、デバイスを引き継ぐ (Setup がサービスとデバイスの記録を用意してから呼ぶ)
        /// </summary>
        public static void ImportIfAccepted()
        {
            if (!isImportAccepted)
            {
                return;
            }
            // The flag is cleared before importing, so a second call does not import again, even
            // if Import throws.
            isImportAccepted = false;
            var service = RDI.Resolve<IStatusMonitorImportService>();
            service.Import();
            service.SetFirstStatusMonitorRegistry();
            service.DismissUI();
        }
    }
}
