/*
 * Lets code hand an action to the UI thread to run.
 */
using System;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// UI スレッドでの実行
    /// </summary>
    public interface IMainThreadService
    {
        void InvokeOnMainThreadSynchronously(Action action);
    }
}
