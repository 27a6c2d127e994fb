// Stand-in for MvvmCross 5 main-thread dispatching (MvvmCross.Platform.Core).
using System;

namespace MvvmCross.Platform.Core
{
    /// <summary>Runs actions on the UI thread.</summary>
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }

    /// <summary>Base for objects that need to run code on the UI thread.</summary>
    public abstract class MvxMainThreadDispatchingObject
    {
        protected IMvxMainThreadDispatcher Dispatcher => Mvx.Resolve<IMvxMainThreadDispatcher>();

        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
        {
            Dispatcher.RequestMainThreadAction(action, maskExceptions);
        }
    }

    /// <summary>Helpers MvvmCross offers on any object.</summary>
    public static class MvxDisposableExtensions
    {
        /// <summary>Disposes the object when it is disposable.</summary>
        public static void DisposeIfDisposable(this object obj)
        {
            (obj as IDisposable)?.Dispose();
        }
    }
}
