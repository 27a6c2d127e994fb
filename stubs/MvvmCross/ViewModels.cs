// Stand-in for MvvmCross 5 view models, navigation and application start (MvvmCross.Core.ViewModels).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>A request to show a view model, with the values handed to its Init.</summary>
    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, object parameterValuesObject)
        {
            ViewModelType = viewModelType;
            ParameterValuesObject = parameterValuesObject;
        }

        public Type ViewModelType { get; }
        public object ParameterValuesObject { get; }
    }

    /// <summary>Shows view models; setup registers the platform's one.</summary>
    public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);
    }

    public interface IMvxViewModel
    {
        void Start();
    }

    /// <summary>
    /// Builds the view model of a request: through the container, then its public Init method
    /// (parameters filled by name from the request's object, or with the object itself when it
    /// fits), then Start.
    /// </summary>
    public static class MvxViewModelLoader
    {
        public static IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
            var init = request.ViewModelType.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == "Init");
            if (init != null)
            {
                var values = request.ParameterValuesObject;
                var arguments = init.GetParameters().Select(p =>
                {
                    if (values != null && p.ParameterType.IsInstanceOfType(values) && init.GetParameters().Length == 1)
                    {
                        return values;
                    }
                    var property = values?.GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (property != null)
                    {
                        return property.GetValue(values);
                    }
                    return p.IsOptional ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
                }).ToArray();
                init.Invoke(viewModel, arguments);
            }
            viewModel.Start();
            return viewModel;
        }
    }

    /// <summary>Base for objects that show view models.</summary>
    public abstract class MvxNavigatingObject : MvxMainThreadDispatchingObject
    {
        protected new IMvxViewDispatcher Dispatcher => Mvx.Resolve<IMvxViewDispatcher>();

        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null) where TViewModel : IMvxViewModel
            => ShowViewModel(typeof(TViewModel), parameterValuesObject);

        protected bool ShowViewModel(Type viewModelType, object parameterValuesObject = null)
            => Dispatcher.ShowViewModel(new MvxViewModelRequest(viewModelType, parameterValuesObject));
    }

    /// <summary>Base view model: property change notification and navigation.</summary>
    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void Start()
        {
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var member = (property.Body as MemberExpression) ?? ((property.Body as UnaryExpression)?.Operand as MemberExpression);
            RaisePropertyChanged(member?.Member.Name);
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Raises the event on the calling thread; MvvmCross by default marshals
            // PropertyChanged to the UI thread, so here a property set on a worker thread notifies
            // its bindings from that thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    /// <summary>What the application shows first.</summary>
    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    /// <summary>Starts by showing TViewModel.</summary>
    public class MvxAppStart<TViewModel> : MvxNavigatingObject, IMvxAppStart where TViewModel : IMvxViewModel
    {
        public void Start(object hint = null)
        {
            // Here the hint becomes the start view model's Init values; the default MvxAppStart in
            // MvvmCross ignores the hint and shows the view model without parameters.
            ShowViewModel<TViewModel>(hint);
        }
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    /// <summary>Base of the application object that setup creates.</summary>
    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
        }

        protected void RegisterAppStart(IMvxAppStart appStart)
        {
            Mvx.RegisterSingleton(appStart);
        }
    }
}

namespace MvvmCross.Core.Platform
{
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Platform.Platform;
    using MvvmCross.Platform.Plugins;

    /// <summary>
    /// Starts the application: a new container, first-chance registrations, trace, the
    /// bootstrap actions of the program's assembly, the platform's registrations, then the app.
    /// </summary>
    public abstract class MvxSetup
    {
        public virtual void Initialize()
        {
            Mvx.Initialize();
            InitializeFirstChance();
            Mvx.RegisterSingleton(CreateDebugTrace());
            RunBootstrapActions();
            InitializePlatformServices();
            var app = CreateApp();
            Mvx.RegisterSingleton(app);
            app.Initialize();
        }

        protected virtual void InitializeFirstChance()
        {
        }

        protected virtual void InitializePlatformServices()
        {
        }

        protected abstract IMvxApplication CreateApp();

        protected abstract IMvxTrace CreateDebugTrace();

        private void RunBootstrapActions()
        {
            var actions = GetType().Assembly.GetTypes()
                .Where(t => typeof(IMvxBootstrapAction).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
            foreach (var type in actions)
            {
                ((IMvxBootstrapAction)Activator.CreateInstance(type)).Run();
            }
        }
    }
}

namespace MvvmCross.Binding.ExtensionMethods
{
    using System.Collections;

    public static class MvxEnumerableExtensions
    {
        /// <summary>The index of item in the sequence, or -1 when it is not there.</summary>
        public static int GetPosition(this IEnumerable items, object item)
        {
            if (items == null) return -1;
            var index = 0;
            foreach (var candidate in items)
            {
                if (Equals(candidate, item)) return index;
                index++;
            }
            return -1;
        }
    }
}
