// Stand-in for MvvmCross 5 (MvvmCross.Platform): the static IoC container the program
// registers its services in and resolves them from.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.Platform
{
    /// <summary>The application's IoC container.</summary>
    public static class Mvx
    {
        private static readonly object sync = new object();
        private static Dictionary<Type, Func<object>> registrations = new Dictionary<Type, Func<object>>();

        /// <summary>Starts an empty container; MvxSetup calls this once at start.</summary>
        public static void Initialize()
        {
            lock (sync)
            {
                registrations = new Dictionary<Type, Func<object>>();
            }
        }

        /// <summary>Each Resolve builds a new TType; the last registration for TInterface wins.</summary>
        public static void RegisterType<TInterface, TType>() where TType : class, TInterface
            => RegisterType(typeof(TInterface), typeof(TType));

        public static void RegisterType(Type interfaceType, Type type)
            => Register(interfaceType, () => IocConstruct(type));

        public static void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class
            => Register(typeof(TInterface), () => constructor());

        /// <summary>Every Resolve returns the same instance.</summary>
        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
            => Register(typeof(TInterface), () => instance);

        /// <summary>The instance is built at the first Resolve and kept.</summary>
        public static void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            var lazy = new Lazy<TInterface>(constructor, true);
            Register(typeof(TInterface), () => lazy.Value);
        }

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton<TInterface>(() => (TInterface)IocConstruct(typeof(TType)));

        public static bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public static bool CanResolve(Type type)
        {
            lock (sync)
            {
                return registrations.ContainsKey(type);
            }
        }

        /// <summary>Throws when nothing is registered for T.</summary>
        public static T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public static object Resolve(Type type)
        {
            if (!TryResolve(type, out var result))
            {
                throw new InvalidOperationException($"Failed to resolve type {type.FullName}");
            }
            return result;
        }

        public static bool TryResolve<T>(out T resolved) where T : class
        {
            var found = TryResolve(typeof(T), out var result);
            resolved = result as T;
            return found;
        }

        public static bool TryResolve(Type type, out object resolved)
        {
            Func<object> factory;
            lock (sync)
            {
                registrations.TryGetValue(type, out factory);
            }
            resolved = factory?.Invoke();
            return factory != null;
        }

        /// <summary>
        /// Builds a type through its public constructor with the most parameters that can all be
        /// filled: each from the container, or its default value when it is optional.
        /// </summary>
        public static object IocConstruct(Type type)
        {
            foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = constructor.GetParameters();
                var arguments = new object[parameters.Length];
                var complete = true;
                for (int i = 0; i < parameters.Length && complete; i++)
                {
                    if (TryResolve(parameters[i].ParameterType, out var argument))
                    {
                        arguments[i] = argument;
                    }
                    else if (parameters[i].IsOptional)
                    {
                        arguments[i] = parameters[i].DefaultValue;
                    }
                    else
                    {
                        complete = false;
                    }
                }
                if (complete)
                {
                    try
                    {
                        return constructor.Invoke(arguments);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw e.InnerException ?? e;
                    }
                }
            }
            throw new InvalidOperationException($"Failed to construct {type.FullName}: no constructor whose parameters can be resolved");
        }

        public static T IocConstruct<T>() => (T)IocConstruct(typeof(T));

        private static void Register(Type type, Func<object> factory)
        {
            lock (sync)
            {
                registrations[type] = factory;
            }
        }
    }
}
