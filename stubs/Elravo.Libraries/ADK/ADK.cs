// Stand-in for the maker's device kit (ADK): the print, copy, scan, discovery, query and BOC
// interfaces the program registers, and the kit's logger and SNMP community-name hooks. There is
// no device kit here: the registered objects have no members the program calls; the logger hook
// and the community names are kept.
using System;

namespace Elravo.ADK
{
    public interface IADKPrint { }
    public interface IADKCopy { }
    public interface IADKScan { }
    public interface IADKDiscovery { }
    public interface IADKQuery2 { }
    public interface IADKBoc { }
    public interface IADKCommunityName { }
}

namespace Elravo.ADK.Windows
{
    public class ADKPrint : IADKPrint { }
    public class ADKCopy : IADKCopy { }
    public class ADKScan : IADKScan { }
    public class ADKDiscovery : IADKDiscovery { }
    public class ADKQuery2 : IADKQuery2 { }
    public class ADKBoc : IADKBoc { }
}

namespace Elravo.ADK.WinDesktop
{
    public class ADKCommunityName : IADKCommunityName { }
}

namespace Elravo.ADK.Utility
{
    /// <summary>The kit's log messages, handed to the program's logger.</summary>
    public static class ADKLoggerWrapper
    {
        private static Action<uint, int, string, object[], string, string, int> logger;

        public static void Injector(Action<uint, int, string, object[], string, string, int> action)
        {
            logger = action;
        }
    }

    /// <summary>The SNMP community names for reading (Get) and writing (Set); "public" unless set.</summary>
    public class CommunityNameInfo
    {
        public string GetCommunityName { get; private set; } = "public";

        public string SetCommunityName { get; private set; } = "public";

        public void UpdateCommunityName(string getCommunityName, string setCommunityName)
        {
            GetCommunityName = string.IsNullOrEmpty(getCommunityName) ? GetCommunityName : getCommunityName;
            SetCommunityName = string.IsNullOrEmpty(setCommunityName) ? SetCommunityName : setCommunityName;
        }
    }

    public static class ADKCommunityNameUtil
    {
        public static CommunityNameInfo CommunityNameInfo { get; private set; } = new CommunityNameInfo();

        public static void Inject(CommunityNameInfo info)
        {
            CommunityNameInfo = info ?? new CommunityNameInfo();
        }
    }
}

namespace Elravo.Functions.ADK
{
    public interface IADKScanServiceWrapper { }
    public interface IADKCopyServiceWrapper { }
    public interface IADKDiscoveryWrapper { }
    public interface IADKQueryServiceExWrapper { }
    public interface IADKBocUtilityWrapper { }
    public interface IADKQueryBOCServiceWrapper { }
    public class ADKScanServiceWrapper : IADKScanServiceWrapper { }
    public class ADKCopyServiceWrapper : IADKCopyServiceWrapper { }
    public class ADKDiscoveryWrapper : IADKDiscoveryWrapper { }
    public class ADKQueryServiceExWrapper : IADKQueryServiceExWrapper { }
    public class ADKBocUtilityWrapper : IADKBocUtilityWrapper { }
    public class ADKQueryBOCServiceWrapper : IADKQueryBOCServiceWrapper { }
}
