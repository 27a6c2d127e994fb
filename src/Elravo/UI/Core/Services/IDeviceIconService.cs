using System;
using Elravo.Common.Descriptor.Device;
using Elravo.Libraries.Common.Util;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスのアイコン
    /// </summary>
    public interface IDeviceIconService
    {
        /// <summary> アイコンの取得に使う通信(なければ既定のもの) </summary>
        IHttpService HttpService { set; get; }

        /// <summary> アイコンのファイルを探すか取ってきて、その場所を渡す(見つからなければ空文字) </summary>
        void GetDeviceIcon(DeviceInfoCapability device, IDirectory cacheDirectory, Action<string> onDownloadedAction, byte[] iconData = null);

        /// <summary> デバイスを選んでいない時のアイコン </summary>
        string GetNoSelectedDeviceIcon();
    }
}
