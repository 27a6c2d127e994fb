/*
 * Returns the app window handle as an nint, which is pointer-sized on each platform, and the
 * driver package folder as a string.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイス設定の環境(親ウィンドウ、ドライバーの場所)
    /// </summary>
    public interface IDeviceSetupEnvironmentService
    {
        nint GetApplicationWindowHandle();
        string GetDriverPackageDirectory();
    }
}
