// Stand-in for the status monitor's settings conversion (Elravo.Notifier.Services.AppSetting): the
// program's monitor settings as the local service's gRPC message.
using Elravo.Common.Descriptor.Application;

namespace Elravo.Notifier.Services.AppSetting
{
    public static class AppSettingsService
    {
        public static Elravo.UI.Grpc.PB.AppSettings ConvertAppSettings(TzAppSettings settings)
        {
            return new Elravo.UI.Grpc.PB.AppSettings
            {
                Pollinginterval = settings.Pollinginterval,
                OpenMenuTrigger = settings.OpenMenuTrigger,
            };
        }
    }
}
