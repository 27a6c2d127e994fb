/*
 * Declares the dialog showing detailed device status, shown for a DeviceStatusDisplayObject and
 * closed by Dismiss.
 */
using Elravo.UI.Core.DisplayObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスの状態の詳しい情報のダイアログ
    /// </summary>
    public interface IStatusInformationDialogService
    {
        void Show(DeviceStatusDisplayObject deviceStatusDisplayObject);

        void Dismiss();
    }
}
