/*
 * Runs device discovery over the connection types given at construction and collects every device
 * it reports. Results arrive on the searcher's callback and are added to FoundDevicePool under the
 * lock. The screen calls SyncFoundDeviceInfoColection to copy the pool into
 * FoundDeviceInfoCollection, which raises one change notification with a fresh list. StopSearch
 * disposes the searcher that StartSearch created.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Functions.Device;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 1 つの接続方法 (ネットワーク / USB) の端末検索結果
    /// </summary>
    public class DeviceSearchResultViewModel : MvxViewModel
    {
        /// <summary>
        /// 全検索結果で共有するロック: 追加の通知から両方の一覧を同期しても互いを待たない
        /// </summary>
        private static readonly object poolLock = new object();

        private readonly ConnectionType[] interfaces;
        /// <summary>
        /// Null until StartSearch and again after StopSearch.
        /// </summary>
        private DeviceSearcher searcher;
        /// <summary>
        /// Starts as an empty list so the view can bind before the first sync.
        /// </summary>
        private IReadOnlyList<DeviceInfoCapability> foundDeviceInfoCollection = new List<DeviceInfoCapability>();

        public DeviceSearchResultViewModel(params ConnectionType[] interfaces)
        {
            // With no arguments the array is empty, and the discover condition gets no interface.
            this.interfaces = interfaces;
        }

        /// <summary>検索で見つかったデバイス (検索スレッドから追加される)</summary>
        public ObservableCollection<DeviceInfoCapability> FoundDevicePool { get; } = new ObservableCollection<DeviceInfoCapability>();

        /// <summary>画面に出すデバイス一覧 (SyncFoundDeviceInfoColection で FoundDevicePool から写す)</summary>
        public IReadOnlyList<DeviceInfoCapability> FoundDeviceInfoCollection
        {
            get => foundDeviceInfoCollection;
            private set => SetProperty(ref foundDeviceInfoCollection, value);
        }

        public void StartSearch()
        {
            var builder = DiscoverCondition.CreateBuilder();
            foreach (var connectionType in interfaces)
            {
                builder.AddInterface(connectionType);
            }
            searcher = new DeviceSearcher();
            // The status callback is ignored; only results are handled.
            searcher.Start(builder.Build(), status => { }, result =>
            {
                lock (poolLock)
                {
                    // Each reported result is appended as is; this code does not check whether the
                    // device is already present.
                    FoundDevicePool.Add(result.DeviceInfoCapability);
                }
            });
        }

        public void StopSearch()
        {
            // Null-conditional, so stopping before starting, or stopping twice, does nothing.
            searcher?.Dispose();
            searcher = null;
        }

        /// <summary>見つかったデバイスを画面の一覧に反映する</summary>
        public void SyncFoundDeviceInfoColection()
        {
            lock (poolLock)
            {
                // The copy is taken under the lock, so the list the view holds never changes while
                // callbacks add more; new devices appear only at the next sync.
                FoundDeviceInfoCollection = FoundDevicePool.ToList();
            }
        }
    }
}
