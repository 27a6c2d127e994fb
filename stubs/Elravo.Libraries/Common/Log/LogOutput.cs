// Stand-in for the maker's logging library (Elravo.Common.Log): a small logger that really
// writes each entry as one line to a log file under the user's local application data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Elravo.Common.Log
{
    /// <summary>Detail level of a log entry; larger values are more verbose.</summary>
    public enum LogLevel : uint
    {
        Error = 8,
        Information = 4,
        Debug = 2,
        VerboseDebug = 1,
    }

    /// <summary>The application's logger.</summary>
    public class LogOutput
    {
        /// <summary>What a log entry reports. Spellings that name the same thing share one value.</summary>
        public enum Event
        {
            Default = 0,
            None = Default,
            Info = 1, INFO = Info, Information = Info, EVT_INFO = Info, DebugInformation, TraceInformation, Important, Detail,
            Debug = 10, DEBUG = Debug, Verbose, VARIABLE_DUMP, RequiredValue,
            Error = 20, ERROR = Error, ERRO = Error, ERR = Error, EVT_ERROR = Error, CommonError, ApplicationError, SystemError,
            DEVICE_ERROR, ErrorStop, ProhibitError, Fail, FatalError, FATA = FatalError, Critical, LogCritical,
            Exception = 40, EXCEPTION = Exception, EXCEPTION_ERROR = Exception, ExceptionCritical, Unexpected, UNEXPECTED_ERR = Unexpected,
            Warning = 50, WARN = Warning, EVT_WARNING = Warning,
            Start = 60, START = Start, EVT_START = Start, MSTART = Start, METHOD_START = Start, StartExecute, StartProcess, Init, Initialize,
            End = 70, EVT_FINISH = End, MSTOP = End, FinishExecute, EndProcess, Exit, Complete, Success,
            Trace = 80, TraceMethod, TraceView, TraceCommand, ENTERING, MethodEntry, In, Out, Function,
            Operation = 90, UIOperation, UsageLog, Update, Connect, Communication, Receive, Ja, アプリケーション,
        }

        /// <summary>Where an entry goes.</summary>
        public const uint Console = 1;
        public const uint File = 2;
        public const uint FileWithoutSend = 4;

        public static class Level
        {
            public const uint Info = 4;
        }

        public static class KeywordFlag
        {
            public const uint Error = 8;
        }

        private static readonly LogOutput instance = new LogOutput();
        private static readonly object fileLock = new object();
        private static Func<string, string> appInfo = t => t;

        /// <summary>The file the entries are appended to.</summary>
        public static string LogFilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Elravo", "Log", "Elravo.UI.log");

        public static LogOutput GetInstance() => instance;

        /// <summary>Sets the function that turns a header text into the application information block.</summary>
        public static void AppInfoInjector(Func<string, string> injector)
        {
            appInfo = injector ?? (t => t);
            instance.WriteLine(appInfo("Application information"));
        }

        public static object[] ObjectContainer(params object[] objects) => objects;

        public static object[] oc(params object[] objects) => objects;

        public static Task<bool> LogWriteAsync(Event logEvent, string message = "", uint keyword = 1, object errorInformation = null, object[] logArgs = null,
            string s1 = "", string s2 = "", string s3 = "", int i1 = 0, int i2 = 0,
            System.Exception ex = null, object oc = null, object object1 = null, object object2 = null, object[] container = null,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMethod = "", [CallerLineNumber] int callerLineNumber = 0)
            => instance.WriteAsync(logEvent, message, keyword, errorInformation, logArgs, s1, s2, s3, i1, i2, ex, oc, object1, object2, container, callerFilePath, callerMethod, callerLineNumber);

        public static Task<bool> LogWriteAsync(Event logEvent, string message, params object[] logArgs)
            => instance.WriteAsync(logEvent, message, 1, null, logArgs);

        public static Task<bool> LogWriteAsync(LogLevel level, string message,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMethod = "", [CallerLineNumber] int callerLineNumber = 0)
            => instance.WriteAsync(Event.Default, message, (uint)level, callerFilePath: callerFilePath, callerMethod: callerMethod, callerLineNumber: callerLineNumber);

        /// <summary>Writes a usage record to the log.</summary>
        public static Task<bool> LogWriteAsync(IDictionary<string, string> record)
            => instance.WriteAsync(Event.UsageLog, string.Join(", ", record.Select(kv => kv.Key + "=" + kv.Value)));

        /// <summary>There is no log server here, so nothing is uploaded.</summary>
        public static Task<bool> LogForceUpload() => Task.FromResult(false);

        public Task<bool> WriteAsync(Event logEvent, string message, params object[] logArgs)
            => WriteAsync(logEvent, message, 1, null, logArgs);

        /// <summary>Writes one line: the event, the message and whatever objects come with it.</summary>
        public Task<bool> WriteAsync(Event logEvent, string message = "", uint keyword = 1, object errorInformation = null, object[] logArgs = null,
            string s1 = "", string s2 = "", string s3 = "", int i1 = 0, int i2 = 0,
            System.Exception ex = null, object oc = null, object object1 = null, object object2 = null, object[] container = null,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMethod = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            var objects = new[] { ex, oc, object1, object2 }.Where(o => o != null).Concat(container ?? new object[0]).ToArray();
            if (objects.Length > 0)
            {
                logArgs = (logArgs ?? new object[0]).Concat(objects).ToArray();
            }
            var text = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}\t{logEvent}\t{keyword}\t{Path.GetFileName(callerFilePath)}:{callerLineNumber} {callerMethod}\t{message}";
            if (errorInformation != null)
            {
                text += "\t" + errorInformation;
            }
            if (logArgs != null && logArgs.Length > 0)
            {
                text += "\t[" + string.Join(", ", logArgs.Select(o => o?.ToString() ?? "null")) + "]";
            }
            return Task.Run(() => WriteLine(text));
        }

        public void Write(Event logEvent, string message = "", object errorInformation = null,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMethod = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            WriteAsync(logEvent, message, 1, errorInformation, null, "", "", "", 0, 0, callerFilePath, callerMethod, callerLineNumber).Wait();
        }

        public void SetBFirstOperationLogUserInfo(string a, string b, string c)
        {
            WriteLine($"Operation log user: {a} {b} {c}");
        }

        private bool WriteLine(string text)
        {
            try
            {
                lock (fileLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    System.IO.File.AppendAllText(LogFilePath, text + Environment.NewLine);
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }

    /// <summary>The detail level a log line is filed under (the keyword of WriteAsync).</summary>
    public static class ElravoLogDetailClassification
    {
        public const uint LOG_L01 = 1;
        public const uint LOG_L04 = 4;
    }

    /// <summary>Short log calls: a message at a level, with objects written beside it.</summary>
    public static class Log
    {
        public static void Debug(string message, params object[] args) => LogOutput.LogWriteAsync(LogOutput.Event.Debug, message, args);

        public static void Information(string message, params object[] args) => LogOutput.LogWriteAsync(LogOutput.Event.Information, message, args);

        public static void Error(string message, params object[] args) => LogOutput.LogWriteAsync(LogOutput.Event.Error, message, args);
    }
}
