// Stand-in for the maker's inter-process command library (AppControl, AppControl.InterService) and
// its command definitions (WorkflowCommand.Common): a client sends a command with its content to a
// named pipe; the server there hands it to the service plugin registered under the command's
// category and sends back the plugin's response. The pipe carries one request and one response,
// each as a length-prefixed JSON document.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace WorkflowCommand.Common
{
    public static class Definition
    {
        /// <summary>What a command asks for.</summary>
        public enum CommandKind
        {
            RegisterDevice = 1,
            UnregisterDevice = 2,
            ExecuteWorkflow = 10,
            ExecuteButtonWorkflow = 11,
            ExecuteButtonWorkflowWithDevice = 12,
            ListWorkflows = 13,
            ListWorkflowsU = 14,
            GetWorkflowDetail = 15,
        }

        /// <summary>How a command ended.</summary>
        public enum ResponseStatus : byte
        {
            Complete = 0x00,
            WrongParameter = 0x80,
            NgWorkflow = 0x81,
            RequestedCommandsIsNotfound = 0xC0,
            RequestParameterFormatError = 0xC1,
        }

        /// <summary>The device service that registers network devices.</summary>
        public const int DeviceServicePluginNumber = 1;
        public const string AppControlPipeName = "Elravo.AppControl";
        public const string AppControlPipeServiceName = "Elravo.AppControl.Service";

        /// <summary>The service that registers USB devices.</summary>
        public const int USBControlServicePluginNumber = 2;
        public const string USBControlPipeName = "Elravo.USBControl";
        public const string USBControlPipeServiceName = "Elravo.USBControl.Service";

        /// <summary>This program's push workflow service.</summary>
        public const int WorkflowServicePluginNumber = 3;
        public const string WorkflowPipeName = "Elravo.Workflow";
    }
}

namespace AppControl
{
    /// <summary>A command to a service plugin: its category (the plugin), kind and content.</summary>
    public class CommandRequest
    {
        public int Category { get; set; }
        public int CommandKind { get; set; }
        public int CharSet { get; set; } = (int)CodePage.UTF8;
        public byte[] Content { get; set; }
    }

    /// <summary>A service plugin's answer.</summary>
    public class CommandResponse
    {
        public int Category { get; set; }
        public int CommandKind { get; set; }
        public byte Status { get; set; }
        public byte[] Content { get; set; }
    }

    public enum CodePage
    {
        UTF8 = 65001,
        Unicode = 1200,
    }

    /// <summary>Handles the commands of one category.</summary>
    public abstract class ServicePlugin
    {
        /// <summary>Writes to the logger the program registered in the library's registry.</summary>
        protected readonly PluginLogger logger = new PluginLogger();

        public abstract CommandResponse ProcessCommandResponse(CommandRequest request);
    }

    public class PluginLogger
    {
        public void OutputLog(string message) => DIContainer.TryResolve<AppControl.Interface.ILogger>()?.Write(message);
    }

    /// <summary>The library's own registry: the implementations the program chooses for it (pipe stream factories, logger).</summary>
    public static class DIContainer
    {
        private static readonly ConcurrentDictionary<Type, Func<object>> registrations = new ConcurrentDictionary<Type, Func<object>>();

        public static void Register<TInterface, TImplementation>() where TImplementation : TInterface, new()
            => registrations[typeof(TInterface)] = () => new TImplementation();

        public static void RegisterInstance<TInterface>(TInterface instance) => registrations[typeof(TInterface)] = () => instance;

        /// <summary>The registered implementation, or null.</summary>
        public static TInterface TryResolve<TInterface>() where TInterface : class
            => registrations.TryGetValue(typeof(TInterface), out var create) ? (TInterface)create() : null;
    }

    /// <summary>The content conversions the commands use.</summary>
    public static class CommonCommand
    {
        public static string SerializeToJson<T>(T value) => JsonConvert.SerializeObject(value);

        public static T DeserializeFromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json ?? string.Empty);

        public static string ConvertByteArrayToString(byte[] data, CodePage codePage) => data == null ? null : Encoding.GetEncoding((int)codePage).GetString(data);

        public static byte[] ConvertStringToByteArray(string text, CodePage codePage) => Encoding.GetEncoding((int)codePage).GetBytes(text ?? string.Empty);
    }

    internal static class PipeMessage
    {
        public static void Write<T>(Stream stream, T message)
        {
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message));
            stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        public static T Read<T>(Stream stream)
        {
            var length = BitConverter.ToInt32(ReadExactly(stream, 4), 0);
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(ReadExactly(stream, length)));
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (var read = 0; read < count;)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return buffer;
        }
    }
}

namespace AppControl.InterService
{
    /// <summary>A USB device to register with the device services.</summary>
    public class USBConnectionInformation
    {
        public string ID { get; set; }
        public int VendorID { get; set; }
        public int ProductID { get; set; }
        public string SerialNumber { get; set; }
    }

    /// <summary>A network device to register with the device services.</summary>
    public class NetworkConnectionInformation
    {
        public string ID { get; set; }
        public string IPAddress { get; set; }
        public string DisplayPCName { get; set; }
    }

    /// <summary>Sends commands to the service plugin behind a named pipe.</summary>
    public class AppControlNamedPipeClient
    {
        private readonly int pluginNumber;
        private readonly string pipeName;
        private readonly int timeout;

        public AppControlNamedPipeClient(int pluginNumber, string pipeName, string serviceName, int timeout)
        {
            this.pluginNumber = pluginNumber;
            this.pipeName = pipeName;
            this.timeout = timeout;
        }

        /// <summary>Sends the command with its data as JSON; null when no server answers in time.</summary>
        public CommandResponse ProcessCommandRequest<T>(byte commandKind, T data)
        {
            var request = new CommandRequest
            {
                Category = pluginNumber,
                CommandKind = commandKind,
                Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(data), CodePage.UTF8),
            };
            try
            {
                var factory = DIContainer.TryResolve<Interface.INamedPipeClientStreamFactory>();
                using (var pipe = factory?.CreateClient(".", pipeName, PipeDirection.InOut) ?? new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
                {
                    pipe.Connect(timeout);
                    PipeMessage.Write(pipe, request);
                    return PipeMessage.Read<CommandResponse>(pipe);
                }
            }
            catch (Exception e) when (e is TimeoutException || e is IOException)
            {
                return null;
            }
        }
    }

    /// <summary>Receives commands on a named pipe and hands each to the plugin of its category.</summary>
    public class AppControlNamedPipeServer
    {
        private readonly string pipeName;
        private readonly ConcurrentDictionary<int, ServicePlugin> plugins = new ConcurrentDictionary<int, ServicePlugin>();
        private CancellationTokenSource cancellation;

        public AppControlNamedPipeServer(string pipeName, bool isClearPipes = false)
        {
            this.pipeName = pipeName;
        }

        public void RegisterServicePlugin(int pluginNumber, ServicePlugin plugin) => plugins[pluginNumber] = plugin;

        public void UnregisterServicePlugin(int pluginNumber) => plugins.TryRemove(pluginNumber, out _);

        public void StartServer()
        {
            cancellation = new CancellationTokenSource();
            var token = cancellation.Token;
            Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    var factory = DIContainer.TryResolve<Interface.INamedPipeServerStreamFactory>();
                    using (var server = factory != null
                        ? factory.CreateServer(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous)
                        : new WinDesktop.Impl.NamedPipeServerStreamAdaptor(new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous)))
                    {
                        var pipe = server.Stream;
                        try
                        {
                            await server.WaitForConnectionAsync(token).ConfigureAwait(false);
                            var request = PipeMessage.Read<CommandRequest>(pipe);
                            var response = plugins.TryGetValue(request.Category, out var plugin)
                                ? plugin.ProcessCommandResponse(request)
                                : new CommandResponse { Category = request.Category, CommandKind = request.CommandKind, Status = (byte)WorkflowCommand.Common.Definition.ResponseStatus.RequestedCommandsIsNotfound };
                            PipeMessage.Write(pipe, response);
                        }
                        catch (OperationCanceledException)
                        {
                            return;
                        }
                        catch (IOException e)
                        {
                            // 切れた接続は捨てて次を待つ
                            DIContainer.TryResolve<AppControl.Interface.ILogger>()?.Write($"{pipeName}: {e.Message}");
                        }
                    }
                }
            });
        }

        public void StopServer() => cancellation?.Cancel();
    }
}

namespace AppControl.InterService.Interface
{
    /// <summary>A pipe server stream as the command server uses it.</summary>
    public interface INamedPipeServerStreamAdaptor : IDisposable
    {
        Stream Stream { get; }

        Task WaitForConnectionAsync(CancellationToken cancellationToken);
    }

    /// <summary>Creates the command server's pipe streams (the program chooses who may connect).</summary>
    public interface INamedPipeServerStreamFactory
    {
        INamedPipeServerStreamAdaptor CreateServer(string pipeName, PipeDirection direction, int maxNumber, PipeTransmissionMode mode, PipeOptions option);
    }

    /// <summary>Creates the command client's pipe streams.</summary>
    public interface INamedPipeClientStreamFactory
    {
        NamedPipeClientStream CreateClient(string serverName, string pipeName, PipeDirection direction);
    }
}

namespace AppControl.Interface
{
    /// <summary>Where the library writes what goes wrong on its pipes.</summary>
    public interface ILogger
    {
        void Write(string message);
    }
}

namespace AppControl.WinDesktop.Impl
{
    using AppControl.InterService.Interface;

    /// <summary>A .NET named pipe server stream as the command server uses it.</summary>
    public class NamedPipeServerStreamAdaptor : INamedPipeServerStreamAdaptor
    {
        private readonly NamedPipeServerStream stream;

        public NamedPipeServerStreamAdaptor(NamedPipeServerStream stream)
        {
            this.stream = stream;
        }

        public Stream Stream => stream;

        public Task WaitForConnectionAsync(CancellationToken cancellationToken) => stream.WaitForConnectionAsync(cancellationToken);

        public void Dispose() => stream.Dispose();
    }

    /// <summary>A client pipe on which the server may act as the connecting user.</summary>
    public class NamedPipeClientFactoryWithImpersonationOnWindows : INamedPipeClientStreamFactory
    {
        public NamedPipeClientStream CreateClient(string serverName, string pipeName, PipeDirection direction)
            => new NamedPipeClientStream(serverName, pipeName, direction, PipeOptions.None, System.Security.Principal.TokenImpersonationLevel.Impersonation);
    }
}
