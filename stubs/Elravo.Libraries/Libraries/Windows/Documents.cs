// Stand-in for the maker's document and image libraries that the program only registers: the
// Office and PDF converters (Elravo.Libraries.Common.MSOffice/PDF, Windows.Aspose), the file format
// converters and the image merger (Common.Converter, Windows.Converter, Libraries.Converter), the
// push scan setup on the device (Common.Device, Windows.Device) and the external application
// service (Common.Util, WinDesktop.Util). No member of them is called by the program.
namespace Elravo.Libraries.Common.MSOffice
{
    public interface IMSWord { }
    public interface IMSExcel { }
    public interface IMSPowerPoint { }
}

namespace Elravo.Libraries.Common.PDF
{
    public interface IPDF { }
}

namespace Elravo.Libraries.Windows.Aspose
{
    using Elravo.Libraries.Common.MSOffice;
    using Elravo.Libraries.Common.PDF;

    public class AsposeWord : IMSWord { }
    public class AsposeExcel : IMSExcel { }
    public class AsposePowerPoint : IMSPowerPoint { }
    public class AsposePDF : IPDF { }
}

namespace Elravo.Libraries.Common.Converter
{
    public interface IFileFormatConverter { }
    public interface IFileConverter { }
    public interface IMergeImage { }
}

namespace Elravo.Libraries.Windows.Converter
{
    public class FileFormatConverter : Common.Converter.IFileFormatConverter { }
}

namespace Elravo.Libraries.Converter
{
    public class FileConverter : Common.Converter.IFileConverter { }
    public class MergeImage : Common.Converter.IMergeImage { }
}

namespace Elravo.Libraries.Common.Device
{
    public interface IPushScanSetup { }
}

namespace Elravo.Libraries.Windows.Device
{
    public class PushScanSetup : Common.Device.IPushScanSetup { }
}

namespace Elravo.Libraries.Common.Util
{
    public interface IExternalApplicationService { }
}

namespace Elravo.Libraries.WinDesktop.Util
{
    public class ExternalApplicationService : Common.Util.IExternalApplicationService { }
}
