using System;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 連携するアプリケーションが入っているかの確認
    /// </summary>
    public interface IIntegrationInstalledCheckService
    {
        bool CheckIntegrationInstalled(string serialNumber);

        /// <summary> シリアル番号のデバイスとの接続: USB ならベンダーIDとプロダクトID、ネットワークなら IP アドレス </summary>
        (string vid, string pid, string ipAddress) GetConnectionInformation(string serialNumber, bool viaNetwork);
    }
}
