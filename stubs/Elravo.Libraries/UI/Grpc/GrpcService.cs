// Stand-in for the maker's gRPC channel helpers (Elravo.UI.Grpc): the channel to the local
// service process, on this machine, at the port the settings name.
using System;
using Grpc.Net.Client;

namespace Elravo.UI.Grpc
{
    public static class GrpcService
    {
        /// <summary>A channel to the local service at the port; it connects on the first call.</summary>
        public static GrpcChannel GetChannel(int port)
        {
            return GrpcChannel.ForAddress(new Uri("http://localhost:" + port));
        }
    }

    public static class PortUtils
    {
        private const int DefaultGrpcPort = 50051;

        /// <summary>The local service's port: ELRAVO_GRPC_PORT when set, else the default.</summary>
        public static int GetGrpcPort()
        {
            return int.TryParse(Environment.GetEnvironmentVariable("ELRAVO_GRPC_PORT"), out var port) ? port : DefaultGrpcPort;
        }
    }
}
