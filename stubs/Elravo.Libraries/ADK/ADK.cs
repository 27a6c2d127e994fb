// Stand-in for the maker's device kit (ADK): the print, copy, scan, discovery, query and BOC
// interfaces the program registers, and the kit's logger and SNMP community-name hooks. There is
// no device kit here: print and copy are carried out by the stand-in device (it writes the pages
// in its output folder, Functions/Device/PrintCopy.cs); the other registered objects have no
// members the program calls; the logger hook and the community names are kept.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Error;
using Elravo.Functions.Device;

namespace Elravo.ADK
{
    /// <summary>The print settings of a job.</summary>
    public class PrintJobSetting
    {
        public PrintMediaType MediaType { get; set; }
        public MediaSize MediaSize { get; set; }
        public bool Borderless { get; set; }
        public PrintColor PrintColor { get; set; }
        public LayoutType Layout { get; set; }
        public Duplex Duplex { get; set; }
    }

    /// <summary>The copy settings of a job.</summary>
    public class CopyJobSetting
    {
        public CopyColorMode ColorMode { get; set; }
        public CopyPaperSize PaperSize { get; set; }
        public int Copies { get; set; }
    }

    public interface IADKPrint
    {
        /// <summary>Prints the files on the device: each file a page.</summary>
        ElravoCoreErrorCode Print(DeviceInfoCapability device, IList<string> files, PrintJobSetting setting);
    }

    public interface IADKCopy
    {
        /// <summary>Copies the page on the device's glass as many times as asked.</summary>
        ElravoCoreErrorCode Copy(DeviceInfoCapability device, CopyJobSetting setting);
    }
    public interface IADKScan { }
    public interface IADKDiscovery { }
    public interface IADKQuery2 { }
    public interface IADKBoc { }
    public interface IADKCommunityName { }
}

namespace Elravo.ADK.Windows
{
    public class ADKPrint : IADKPrint
    {
        /// <summary>The stand-in device puts out a page a file: a photo as its image, any other file as a page that names it.</summary>
        public ElravoCoreErrorCode Print(DeviceInfoCapability device, IList<string> files, PrintJobSetting setting)
        {
            if (!DeviceSearcher.IsStandIn(device))
            {
                return ElravoCoreErrorCode.DevicePrintNetworkUnreachableError;
            }
            foreach (var file in files)
            {
                Image image = null;
                try
                {
                    image = Image.FromFile(file);
                }
                catch (Exception e) when (e is OutOfMemoryException || e is ArgumentException || e is IOException)
                {
                    // not an image: printed as a page that names it
                }
                using (image)
                {
                    StandInDeviceOutput.PutOut(image, Path.GetFileName(file), setting.MediaSize != MediaSize.Letter, setting.PrintColor == PrintColor.Monochrome);
                }
            }
            return ElravoCoreErrorCode.Success;
        }
    }

    public class ADKCopy : IADKCopy
    {
        /// <summary>The stand-in device scans a page from its glass and puts it out as many times as asked.</summary>
        public ElravoCoreErrorCode Copy(DeviceInfoCapability device, CopyJobSetting setting)
        {
            if (!DeviceSearcher.IsStandIn(device))
            {
                return ElravoCoreErrorCode.DeviceCopyStatusUnknown;
            }
            for (var copy = 1; copy <= setting.Copies; copy++)
            {
                StandInDeviceOutput.PutOut(null, $"{device.ModelName} copy {copy}", setting.PaperSize != CopyPaperSize.LETTER, setting.ColorMode == CopyColorMode.MONOCHROME);
            }
            return ElravoCoreErrorCode.Success;
        }
    }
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
