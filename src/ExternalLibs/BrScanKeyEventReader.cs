/*
 * Declares native entry points that take a device name plus either network identifiers or USB
 * vendor, product and serial identifiers, and return a boolean.
 */
namespace Elravo.UI.Wpf.ExternalLibs
{
    using System.Runtime.InteropServices;

    public class BrScanKeyEventReader
    {
        /// <summary>
        /// Each return value is marshalled as one byte; with no CharSet set, strings use the
        /// default ANSI marshalling.
        /// </summary>
        [DllImport("BrScanKeyEventReader.dll", EntryPoint = "IsInstalledStiSerivceDeviceForNetwork", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsInstalledStiSerivceDeviceForNetwork(string deviceName, string ipAddr, string nodeName);

        [DllImport("BrScanKeyEventReader.dll", EntryPoint = "IsInstalledStiSerivceDeviceForUsb", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool IsInstalledStiSerivceDeviceForUsb(string deviceName, int vendorID, int productID, string serialNumber);
    }
}
