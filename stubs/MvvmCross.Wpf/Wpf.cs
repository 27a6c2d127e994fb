// Stand-in for MvvmCross.Wpf 5: the WPF setup, views, view presenter and UI-thread dispatcher.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Threading;
using MvvmCross.Core.Platform;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Wpf.Views;

namespace MvvmCross.Wpf.Views
{
    /// <summary>A view of a view model; the view model is its DataContext.</summary>
    public class MvxWpfView : UserControl
    {
        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }
    }

    public interface IMvxWpfViewPresenter
    {
        void Show(MvxViewModelRequest request);
    }

    /// <summary>
    /// Shows a view model by building the view named like it (XViewModel to XView) among the
    /// program's types and putting it into one content control.
    /// </summary>
    public class MvxSimpleWpfViewPresenter : IMvxWpfViewPresenter
    {
        private readonly ContentControl contentControl;

        public MvxSimpleWpfViewPresenter(ContentControl contentControl)
        {
            this.contentControl = contentControl;
        }

        /// <summary>
        /// MvvmCross finds a view type through the views container it fills at setup. This method
        /// instead scans every loaded non-dynamic assembly on each call. It takes the first
        /// MvxWpfView named after the view model without its ViewModel suffix, whatever the
        /// namespace, and throws InvalidOperationException when there is none.
        /// </summary>
        public virtual void Show(MvxViewModelRequest request)
        {
            var viewName = ViewName(request.ViewModelType.Name) + "View";
            var viewType = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(SafeTypes)
                .FirstOrDefault(t => t.Name == viewName && typeof(MvxWpfView).IsAssignableFrom(t))
                ?? throw new InvalidOperationException($"No view found for {request.ViewModelType.FullName}");
            var view = (MvxWpfView)Activator.CreateInstance(viewType);
            view.ViewModel = MvxViewModelLoader.LoadViewModel(request);
            contentControl.Content = view;
        }

        private static string ViewName(string viewModelName)
            => viewModelName.EndsWith("ViewModel") ? viewModelName.Substring(0, viewModelName.Length - "ViewModel".Length) : viewModelName;

        private static Type[] SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}

namespace MvvmCross.Wpf.Platform
{
    /// <summary>Runs actions on the WPF dispatcher's thread and hands view model requests to the presenter there.</summary>
    public class MvxWpfViewDispatcher : IMvxViewDispatcher
    {
        private readonly Dispatcher dispatcher;
        private readonly IMvxWpfViewPresenter presenter;

        public MvxWpfViewDispatcher(Dispatcher dispatcher, IMvxWpfViewPresenter presenter)
        {
            this.dispatcher = dispatcher;
            this.presenter = presenter;
        }

        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            try
            {
                if (dispatcher.CheckAccess())
                {
                    action();
                }
                else
                {
                    dispatcher.Invoke(action);
                }
            }
            catch (Exception) when (maskExceptions)
            {
                return false;
            }
            return true;
        }

        public bool ShowViewModel(MvxViewModelRequest request)
            => RequestMainThreadAction(() => presenter.Show(request), false);
    }

    /// <summary>MvvmCross setup for WPF: registers the dispatcher and the presenter.</summary>
    public abstract class MvxWpfSetup : MvxSetup
    {
        private readonly Dispatcher uiDispatcher;
        private readonly IMvxWpfViewPresenter presenter;

        protected MvxWpfSetup(Dispatcher uiDispatcher, IMvxWpfViewPresenter presenter)
        {
            this.uiDispatcher = uiDispatcher;
            this.presenter = presenter;
        }

        protected override void InitializePlatformServices()
        {
            var viewDispatcher = new MvxWpfViewDispatcher(uiDispatcher, presenter);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(viewDispatcher);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(viewDispatcher);
            Mvx.RegisterSingleton(presenter);
        }
    }
}
