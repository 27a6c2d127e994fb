// Stand-in for the maker's device service COM library (BrYNSvcLib): creating its device information
// object starts the device service. There is no device service here; the object starts nothing.
namespace BrYNSvcLib
{
    public class BrDeviceInfo
    {
    }
}
