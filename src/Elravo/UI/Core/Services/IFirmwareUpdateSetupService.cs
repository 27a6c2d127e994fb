/*
 * Declares access to a device's automatic firmware update settings. SetDevice chooses the device
 * first; then GetAsync reads the settings, Edit lets the user change them, Update writes them
 * back, and the log upload takes the resulting setup.
 */
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Device;
using Elravo.Functions.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 本体のファームウェア自動更新設定の読み込み・編集・書き込み
    /// </summary>
    public interface IFirmwareUpdateSetupService
    {
        /// <summary>
        /// Call this before the other members, since none of them take a device.
        /// </summary>
        void SetDevice(DeviceInfoCapability devInfo);

        Task<FirmwareUpdateSetup> GetAsync();

        /// <summary>設定ダイアログを表示し、閉じた後の設定を返す</summary>
        FirmwareUpdateSetup Edit();

        /// <summary>本体に書き込む (成功したら true)</summary>
        bool Update(FirmwareUpdateSetup setup);

        void Dismiss();

        /// <summary>
        /// Takes the same FirmwareUpdateSetup that Edit returned or Update wrote.
        /// </summary>
        void UploadFWAutoUpdateSettingLogIfNeeded(FirmwareUpdateSetup setup);
    }
}
