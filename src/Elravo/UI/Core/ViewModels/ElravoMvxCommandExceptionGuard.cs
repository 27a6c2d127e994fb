/*
 * Turns an asynchronous body into an Action usable as a command handler, and writes any exception
 * from the body to the error log instead of letting it escape.
 */
using System;
using System.Threading.Tasks;
using Elravo.Common.Log;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 非同期の処理を、例外を外に出さない Action に包む
    /// </summary>
    public static class ElravoMvxCommandExceptionGuard
    {
        /// <summary>
        /// 処理中の例外はログに書き、呼び出し元(ディスパッチャーなど)には投げない
        /// </summary>
        public static Action Wrap(Func<Task> body)
        {
            // The lambda is async void because Action returns nothing, so the caller cannot await
            // it or see its exceptions; the try around the call keeps them inside.
            return async () =>
            {
                try
                {
                    await body();
                }
                catch (Exception ex)
                {
                    await LogOutput.LogWriteAsync(LogOutput.Event.Error, ex.Message, new object[] { ex });
                }
            };
        }
    }
}
