/*
 * Checks the USB driver for a model name and returns a bool result.
 */
using Elravo.Common.Log;
using System;
using System.Management;
using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// USB ドライバーの確認
    /// </summary>
    public interface IUsbDriverCheckService
    {
        bool CheckUsbDriver(string modelName);
    }
}
