// Stand-in for the maker's usage-statistics library (BfLogger, BfPlatformLib): its own small
// registry (BDI) and the uploader. There is no statistics server here: the uploader sends nothing.
using System;
using System.Collections.Generic;
using System.Net;

namespace BfLogger
{
    /// <summary>The library's registry: each Resolve builds a new object of the registered type.</summary>
    public static class BDI
    {
        private static readonly Dictionary<Type, Type> registrations = new Dictionary<Type, Type>();

        public static void RegisterType<TInterface, TType>() where TType : TInterface, new()
        {
            lock (registrations)
            {
                registrations[typeof(TInterface)] = typeof(TType);
            }
        }

        public static TInterface Resolve<TInterface>()
        {
            lock (registrations)
            {
                return (TInterface)Activator.CreateInstance(registrations[typeof(TInterface)]);
            }
        }
    }

    public interface IBfPlatformLib
    {
        void Initialize(string clientId, int storeCount, int storeHour, string appId, string appVersion,
            string logVersion, string serverAddress, string storeDirectory);

        void SetProxy(IWebProxy proxy);

        void SetPermission(bool permitted);
    }

    /// <summary>The statistics servers (none is reachable from here) and the record format.</summary>
    public static class BfConstParam
    {
        public const string BFIRST_SERVER_BASE_URL_FOR_RELEASE = "https://usage-statistics.invalid/";
        public const string BFIRST_SERVER_BASE_URL_FOR_QA = "https://qa.usage-statistics.invalid/";
        public const string BFIRST_SERVER_BASE_URL_FOR_DEVELOPMENT = "https://dev.usage-statistics.invalid/";
        public const string BFIRST_LOG_VERSION_100 = "1.00";
    }
}

namespace BfPlatformLib
{
    using BfLogger;

    /// <summary>With no statistics server, nothing is stored or sent.</summary>
    public class BfPlatformLibrary : IBfPlatformLib
    {
        public void Initialize(string clientId, int storeCount, int storeHour, string appId, string appVersion,
            string logVersion, string serverAddress, string storeDirectory)
        {
        }

        public void SetProxy(IWebProxy proxy)
        {
        }

        public void SetPermission(bool permitted)
        {
        }
    }
}
