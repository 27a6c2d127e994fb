/*
 * Lazily attaches an activator service to the running App instance and reports whether this call
 * created it.
 */
namespace Elravo.UI.Wpf.Services
{
    using System;
    using System.Windows;
    using Elravo.Common.Log;
    using Elravo.Notifier.Wpf.Service;
    using Elravo.UI.Core.Services;

    public class AppInstanceInjectorService : IAppInstanceInjectorService
    {
        public bool ByYNSvcServiceInjector()
        {
            try
            {
                var app = Application.Current as App;
                // True comes back only from the call that creates the service; a service that
                // already exists, or any exception caught and logged below, gives false.
                if (app?.brYnSvcActivatorService == null)
                {
                    app.brYnSvcActivatorService = new BrYNSvcActivatorService(5000);

                    return true;
                }
            }
            catch (Exception excpetion)
            {
                LogOutput.LogWriteAsync(
                    LogOutput.Event.Error,
                    excpetion.Message ?? string.Empty,
                    8,
                    ex: excpetion);
            }

            return false;
        }
    }
}
