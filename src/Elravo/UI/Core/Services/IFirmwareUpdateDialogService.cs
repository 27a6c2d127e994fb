using System.Threading.Tasks;
using Elravo.UI.Core.DisplayObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスのファームウェアを更新するダイアログ
    /// </summary>
    public interface IFirmwareUpdateDialogService
    {
        /// <summary> ファームウェアを更新する(更新したら true) </summary>
        Task<bool> UpdateAsync(DeviceInfoDisplayObject obj, bool fromService = false);

        /// <summary> 新しいファームウェアがあれば、更新するかを尋ねる(断ってから間がなければ尋ねない) </summary>
        void NotifyIfNeed(DeviceInfoDisplayObject obj);
    }
}
