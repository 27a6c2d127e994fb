/*
 * Declares two dialog services around the extra app: one guides the user to install it, the other
 * is shown when the user goes on without installing it.
 */
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services.Bridge
{
    /// <summary>
    /// 追加のアプリを入れるよう案内するダイアログ
    /// </summary>
    public interface IInstallBridgeDialogService
    {
        /// <summary>
        /// Both interfaces pair Show, which takes the device's capability info, with Dismiss to
        /// close the dialog.
        /// </summary>
        void Show(DeviceInfoCapability deviceInfoCapability);

        void Dismiss();

        /// <summary> 案内の文 </summary>
        string GetGuidanceMessage();
    }

    /// <summary>
    /// 追加のアプリを入れずに進むときのダイアログ
    /// </summary>
    public interface ISkipInstallationBridgeDialogService
    {
        void Show(DeviceInfoCapability deviceInfoCapability);

        void Dismiss();

        /// <summary> ダイアログの題 </summary>
        string GetTitle();
    }
}
