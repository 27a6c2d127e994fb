/*
 * Singleton that holds one stopwatch. WebViewDialogService restarts it each time a web view dialog
 * opens, so readers see the time elapsed since the last opening.
 */
using System.Diagnostics;

namespace Elravo.UI.Wpf.Services
{
    public class WebViewLoadTimer
    {
        public static WebViewLoadTimer instance;
        public static WebViewLoadTimer Instance
        {
            get
            {
                // Created lazily on first access, without locking.
                instance = instance ?? new WebViewLoadTimer();
                return instance;
            }
        }

        private WebViewLoadTimer()
        {
        }

        public Stopwatch WebviewLoadTime { get; } = new Stopwatch();
    }
}
