/*
 * Declares the selected device as a get-only property that is replaced through
 * UpdateCurrentDevice. It also declares a hook that registers an action to run when a file
 * changes.
 */
using System;
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 選択中のデバイス
    /// </summary>
    public interface ICurrentDeviceService
    {
        DeviceInfoCapability CurrentDevice { get; }

        void SetActionOnFileChanged(Action action);

        void UpdateCurrentDevice(DeviceInfoCapability value);
    }
}
