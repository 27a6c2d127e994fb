/*
 * Reads and writes application settings through a gRPC AppSettingService client. Get and Set run
 * only while the monitor process reported by IIPSProcessControlService exists. They turn any
 * failure into null or false rather than throwing, so callers cannot tell an absent monitor from a
 * failed call.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Net.Client;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Error;
using Elravo.Notifier.Services.AppSetting;
using Elravo.UI.Core.Services;
using Elravo.UI.Grpc;
using Elravo.UI.Grpc.PB;
using static Elravo.UI.Grpc.PB.AppSettingService;
using Elravo.UI.Wpf.Services;
using AppSettings = Elravo.UI.Grpc.PB.AppSettings;

namespace Elravo.UI.Wpf.Services
{
    public class TzAppSettingService : ITzAppSettingService
    {
        internal readonly GrpcChannel channel;
        private AppSettingServiceClient appSettingServiceClient;

        public TzAppSettingService()
        {
            // The channel is opened once per instance on the port from PortUtils and shared by
            // every call this instance makes.
            channel = GrpcService.GetChannel(PortUtils.GetGrpcPort());
            appSettingServiceClient = appSettingServiceClient ?? new AppSettingServiceClient(channel);
        }

        public TzAppSettings Get()
        {
            // Without the monitor process no call is attempted, and null is returned straight
            // away.
            if (!MvvmCross.Platform.Mvx.Resolve<IIPSProcessControlService>().IsMonitorExist())
            {
                return null;
            }

            try
            {
                // This is a blocking unary call. An RPC error lands in the catch below and becomes
                // null.
                var response = appSettingServiceClient.Get(new Empty());

                if (response == null)
                {
                    return null;
                }

                // Only the polling interval and the open-menu trigger are copied from the
                // response. Any other field in it is dropped.
                var builder = TzAppSettings.CreateBuilder();
                builder.SetPollinginterval(response.Pollinginterval);
                builder.SetOpenMenuTrigger(response.OpenMenuTrigger);

                return builder.Build();
            }
            catch
            {
                return null;
            }
        }

        public bool Set(TzAppSettings tzAppSettings)
        {
            if (!MvvmCross.Platform.Mvx.Resolve<IIPSProcessControlService>().IsMonitorExist())
            {
                return false;
            }

            try
            {
                // The conversion runs inside the try, so a failure there also returns false.
                var appSettings = AppSettingsService.ConvertAppSettings(tzAppSettings);
                var setRes = appSettingServiceClient.Set(appSettings);
                // True only when the service reports that it accepted the settings.
                return setRes.Accepted;
            }
            catch
            {
                return false;
            }
        }
    }
}
