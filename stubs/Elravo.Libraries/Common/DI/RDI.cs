// Stand-in for the maker's DI container (Elravo.Common.DI.RDI): a static container that builds
// registered types through their constructors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Elravo.Common.DI
{
    public static class RDI
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<Type, Func<object>> registrations = new Dictionary<Type, Func<object>>();

        /// <summary>Each Resolve builds a new TType; a later registration replaces an earlier one.</summary>
        public static void RegisterType<TInterface, TType>() where TType : TInterface
        {
            Register(typeof(TInterface), () => Construct(typeof(TType)));
        }

        /// <summary>Every Resolve returns this instance.</summary>
        public static void RegisterInstance<TInterface>(TInterface instance)
        {
            Register(typeof(TInterface), () => instance);
        }

        public static bool IsRegistered<TInterface>()
        {
            lock (sync)
            {
                return registrations.ContainsKey(typeof(TInterface));
            }
        }

        /// <summary>Throws when nothing is registered for TInterface.</summary>
        public static TInterface Resolve<TInterface>()
        {
            return (TInterface)Resolve(typeof(TInterface));
        }

        private static object Resolve(Type type)
        {
            Func<object> factory;
            lock (sync)
            {
                registrations.TryGetValue(type, out factory);
            }
            if (factory == null)
            {
                throw new InvalidOperationException($"{type.FullName} is not registered");
            }
            return factory();
        }

        /// <summary>Uses the constructor with the most parameters that are all registered or optional.</summary>
        private static object Construct(Type type)
        {
            foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = constructor.GetParameters();
                if (parameters.All(p => p.IsOptional || IsRegistered(p.ParameterType)))
                {
                    var arguments = parameters.Select(p => IsRegistered(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue).ToArray();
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
            throw new InvalidOperationException($"{type.FullName} has no constructor whose parameters are registered");
        }

        private static bool IsRegistered(Type type)
        {
            lock (sync)
            {
                return registrations.ContainsKey(type);
            }
        }

        private static void Register(Type type, Func<object> factory)
        {
            lock (sync)
            {
                registrations[type] = factory;
            }
        }
    }
}
