using System;
using System.Linq;
using System.Threading;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Functions.Device;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// Top 画面
    /// </summary>
    public class TopViewModel : MvxViewModel
    {
        /// <summary> ステータスモニターで見守れるデバイスの数 </summary>
        public const int MaxOfWatchingDevices = 5;

        /// <summary> デバイスを探すのを待つ時間 </summary>
        private static readonly TimeSpan SearchTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// デバイスを探す条件: ネットワークならそのアドレス(なければノード名)で、でなければ USB で
        /// </summary>
        public static DiscoverCondition CreateDiscoverCondition(bool isLan, string ipAddress, string nodeName)
        {
            var builder = DiscoverCondition.CreateBuilder().AddInterface(isLan ? ConnectionType.Lan : ConnectionType.Usb);
            var address = string.IsNullOrEmpty(ipAddress) ? nodeName : ipAddress;
            if (isLan && !string.IsNullOrEmpty(address))
            {
                builder.AddSearchAddresses(address);
            }
            return builder.Build();
        }

        /// <summary>
        /// デバイスを探して最初に見つかったものを返す(USB では機種名が同じもの)。
        /// 見つかったか、そのデバイス、プリンターのキュー(わからなければ空)
        /// </summary>
        public static (bool, DeviceInfoCapability, string) SearchDeviceActually(DiscoverCondition condition, string usbModelName)
        {
            DeviceInfoCapability found = null;
            using (var searcher = new DeviceSearcher())
            using (var finished = new ManualResetEventSlim(false))
            {
                searcher.Start(condition,
                    status =>
                    {
                        if (status == DeviceSearchStatus.Finished)
                        {
                            finished.Set();
                        }
                    },
                    result =>
                    {
                        if (string.IsNullOrEmpty(usbModelName) || result.DeviceInfoCapability.ModelName == usbModelName)
                        {
                            Interlocked.CompareExchange(ref found, result.DeviceInfoCapability, null);
                            finished.Set();
                        }
                    });
                finished.Wait(SearchTimeout);
                searcher.Stop();
            }
            return (found != null, found, string.Empty);
        }
    }
}
