using System;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 連携するアプリケーションが入っているかの確認
    /// </summary>
    public interface IIntegrationInstalledCheckService
    {
        bool CheckIntegrationInstalled(string serialNumber);
    }
}
