/*
 * Hands an action to the MvvmCross main-thread dispatcher, which is resolved again on every call.
 */
using System;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class MainThreadService : IMainThreadService
    {
        public void InvokeOnMainThreadSynchronously(Action action)
        {
            Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(action);
        }
    }
}
