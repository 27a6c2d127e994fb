// Stand-in for the maker's bridge (Elravo.UI.Impl) from the inter-process command library's logger
// to the program's log.
using Elravo.Common.Log;

namespace Elravo.UI.Impl
{
    public class Logger : AppControl.Interface.ILogger
    {
        public void Write(string message)
        {
            LogOutput.LogWriteAsync(LogOutput.Event.Info, message);
        }
    }
}
