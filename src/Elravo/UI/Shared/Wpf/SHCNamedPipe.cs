/*
 * Sends SHCNamedPipeDataObject messages one way between processes over a named pipe. Each message
 * is framed as a 4-byte length followed by UTF-8 JSON. The client connects, writes one message and
 * disconnects. The static server loop accepts one connection at a time, reads one message and
 * raises DataReceived on a background thread. Starting the server cancels any earlier loop through
 * the shared CancellationTokenSource.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Elravo.UI.Shared.Wpf
{
    /// <summary>
    /// パイプで送った結果
    /// </summary>
    public enum SHCNamedPipeResult
    {
        OK,
        Timeout,
        Error,
    }

    /// <summary>
    /// パイプの中身: 長さ(4 バイト)と UTF-8 の JSON
    /// </summary>
    internal static class SHCNamedPipeMessage
    {
        public static async Task WriteAsync(Stream stream, string text)
        {
            var body = Encoding.UTF8.GetBytes(text);
            // The length prefix comes from BitConverter, so it uses the machine's byte order,
            // matching how ReadAsync decodes it. A 10-byte body is sent as 4 length bytes followed
            // by the 10 body bytes.
            await stream.WriteAsync(BitConverter.GetBytes(body.Length), 0, 4).ConfigureAwait(false);
            await stream.WriteAsync(body, 0, body.Length).ConfigureAwait(false);
            await stream.FlushAsync().ConfigureAwait(false);
        }

        public static async Task<string> ReadAsync(Stream stream)
        {
            // The first 4 bytes give the body length; a stream that ends before the frame is
            // complete raises EndOfStreamException from ReadExactlyAsync.
            var length = BitConverter.ToInt32(await ReadExactlyAsync(stream, 4).ConfigureAwait(false), 0);
            return Encoding.UTF8.GetString(await ReadExactlyAsync(stream, length).ConfigureAwait(false));
        }

        private static async Task<byte[]> ReadExactlyAsync(Stream stream, int count)
        {
            var buffer = new byte[count];
            // ReadAsync may return fewer bytes than requested, so this loops until count bytes are
            // in; a return of zero means the writer closed early.
            for (var read = 0; read < count;)
            {
                var n = await stream.ReadAsync(buffer, read, count - read).ConfigureAwait(false);
                if (n == 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return buffer;
        }
    }

    /// <summary>
    /// パイプでものを受け取り、受け取るたびに DataReceived で知らせる(アプリでひとつ)
    /// </summary>
    public static class SHCNamedPipeServer
    {
        /// <summary>
        /// 受け取ったもの
        /// </summary>
        public class DataReceivedEventArgs : EventArgs
        {
            public DataReceivedEventArgs(SHCNamedPipeDataObject receivedData)
            {
                ReceivedData = receivedData;
            }

            public SHCNamedPipeDataObject ReceivedData { get; }
        }

        private static CancellationTokenSource cancellation;

        public static event EventHandler<DataReceivedEventArgs> DataReceived;

        /// <summary> パイプで待ち始める(待っていれば止めてから) </summary>
        public static void InitializeServer(string pipeName)
        {
            // Cancels any running loop first, so calling this again restarts listening with a
            // fresh token.
            TerminateServer();
            cancellation = new CancellationTokenSource();
            var token = cancellation.Token;
            Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    // Each pass creates a new server instance and disposes it after one message,
                    // so messages are handled one after another.
                    using (var pipe = new NamedPipeServerStream(pipeName, PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                    {
                        try
                        {
                            await pipe.WaitForConnectionAsync(token).ConfigureAwait(false);
                            var dataObject = SHCNamedPipeDataObject.Deserialize(await SHCNamedPipeMessage.ReadAsync(pipe).ConfigureAwait(false));
                            // Handlers run on the background loop thread with a null sender. An
                            // exception thrown by a handler is not caught here and ends the loop.
                            DataReceived?.Invoke(null, new DataReceivedEventArgs(dataObject));
                        }
                        catch (OperationCanceledException)
                        {
                            // Cancellation while waiting for a client ends the loop; this is how
                            // TerminateServer stops it.
                            return;
                        }
                        catch (Exception e) when (e is IOException || e is Newtonsoft.Json.JsonException)
                        {
                            // 途中で切れたものや読めないものは捨てて次を待つ
                        }
                    }
                }
            });
        }

        /// <summary> 待つのをやめる </summary>
        public static void TerminateServer()
        {
            // Cancel only signals the token. A loop already reading a message finishes and
            // dispatches it before it sees the token at the loop test.
            cancellation?.Cancel();
            cancellation = null;
        }
    }

    /// <summary>
    /// パイプでものを送る
    /// </summary>
    public class SHCNamedPipeClient
    {
        private readonly string pipeName;
        private readonly string serverName;
        private readonly int timeout;

        /// <param name="timeout">つながるのを待つミリ秒</param>
        public SHCNamedPipeClient(string pipeName, string serverName, int timeout)
        {
            this.pipeName = pipeName;
            this.serverName = serverName;
            this.timeout = timeout;
        }

        public async Task<SHCNamedPipeResult> SendDataObjectAsync(SHCNamedPipeDataObject dataObject)
        {
            try
            {
                using (var pipe = new NamedPipeClientStream(serverName, pipeName, PipeDirection.Out, PipeOptions.Asynchronous))
                {
                    // ConnectAsync throws TimeoutException when no server becomes available within
                    // the timeout, and that becomes the Timeout result.
                    await pipe.ConnectAsync(timeout).ConfigureAwait(false);
                    await SHCNamedPipeMessage.WriteAsync(pipe, SHCNamedPipeDataObject.Serialize(dataObject)).ConfigureAwait(false);
                    return SHCNamedPipeResult.OK;
                }
            }
            catch (TimeoutException)
            {
                return SHCNamedPipeResult.Timeout;
            }
            catch (IOException)
            {
                // Pipe I/O failures map to Error; other exception types, such as serialization
                // errors, still propagate to the caller.
                return SHCNamedPipeResult.Error;
            }
        }
    }
}
