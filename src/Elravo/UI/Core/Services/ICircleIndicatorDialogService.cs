/*
 * Declares a busy indicator that can either wrap work through RunAsync or be driven by hand with
 * Show, UpdateMessage, SetIsCompleted and Dismiss. The manual calls carry CallerFilePath,
 * CallerMemberName and CallerLineNumber parameters. The compiler fills these with the calling site
 * when they are left out, so callers should not pass them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 処理中インジケータ
    /// </summary>
    public interface ICircleIndicatorDialogService
    {
        /// <summary>インジケータを出したまま処理を実行する</summary>
        Task<T> RunAsync<T>(string message, Func<Task<T>> work);

        /// <summary>
        /// Same as the generic RunAsync, for work that returns no value.
        /// </summary>
        Task RunAsync(string message, Func<Task> work);

        /// <summary>表示する (閉じるまで戻らない)</summary>
        void Show(string message, WindowStartupLocation pStartupLocationType = WindowStartupLocation.CenterOwner,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMethod = "", [CallerLineNumber] int callerLineNumber = 0);

        void UpdateMessage(string message,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMethod = "", [CallerLineNumber] int callerLineNumber = 0);

        void SetIsCompleted(bool isCompleted,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMethod = "", [CallerLineNumber] int callerLineNumber = 0);

        void Dismiss([CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMethod = "", [CallerLineNumber] int callerLineNumber = 0);
    }
}
