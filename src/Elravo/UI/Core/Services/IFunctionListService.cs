/*
 * Declares the functions offered on the home screen for a device, plus a separate list for
 * workflows.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ホーム画面に出す機能の一覧
    /// </summary>
    public interface IFunctionListService
    {
        /// <summary>
        /// serviceInformation is optional and defaults to null.
        /// </summary>
        IEnumerable<Function> GetFunctionList(DeviceInfoCapability deviceInfoCapability, ServiceInformation serviceInformation = null);
        IEnumerable<Function> GetWFLFunctionList(DeviceInfoCapability deviceInfoCapability);
    }
}
