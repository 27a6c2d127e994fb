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
    }
}
