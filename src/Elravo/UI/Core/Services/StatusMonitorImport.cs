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

        /// <summary>
        /// まだ引き継いでいなければ、引き継ぐかを尋ねて、引き継ぐならデバイスを引き継ぐ(尋ねるのは一度だけ)
        /// </summary>
        public static void ImportStatusMonitor()
        {
            var service = RDI.Resolve<IStatusMonitorImportService>();
            if (!service.IsFirstStatusMonitorImport())
            {
                return;
            }
            if (service.ShowImportConfirmUI())
            {
                service.Import();
            }
            service.SetFirstStatusMonitorRegistry();
            service.DismissUI();
        }
    }
}
