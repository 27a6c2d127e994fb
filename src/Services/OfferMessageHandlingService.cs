/*
 * Keeps one shared, observable list of offer messages for the WPF UI. Update rebuilds the list
 * from the offerings for watched devices of supported models, then Optimize drops entries whose
 * ids parse to the same number. Add and Delete edit the list directly. The rebuild runs on the
 * application dispatcher thread, because the collection raises change notifications. All callers
 * share the one instance returned by GetInstance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Elravo.Common.Log;
using Elravo.Notifier.Services.DeviceManagement;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.Services
{
    public class OfferMessageHandlingService : IOfferMessageHandlingService
    {
        public ObservableCollection<OfferMessage> OfferMessageList;

        /// <summary>
        /// Private, so the static Instance field holds the only instance.
        /// </summary>
        private OfferMessageHandlingService()
        {
            OfferMessageList = new ObservableCollection<OfferMessage>();
        }

        public static OfferMessageHandlingService GetInstance()
        {
            return Instance;
        }

        public ObservableCollection<OfferMessage> GetList()
        {
            return Instance.OfferMessageList;
        }

        /// <summary>
        /// Returns 0 both for an empty list and for any exception. When the refresh returns early
        /// because there are no watched or supported devices, the list is not cleared, and the
        /// previous messages are counted.
        /// </summary>
        public int Update()
        {
            try
            {
                RefreshOfferMessageFromOfferingDatFile();
                Optimize();
                return OfferMessageList.Count;
            }
            catch
            {
                return 0;
            }
        }

        public bool Add(OfferMessage offerMessage)
        {
            try
            {
                OfferMessageList?.Add(offerMessage);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool Delete(string iD)
        {
            try
            {
                // Only messages whose id equals iD are removed. The matches are copied first
                // because removing while enumerating the collection would throw.
                foreach (var offerMessage in OfferMessageList.Where(o => o.Id == iD).ToList())
                {
                    OfferMessageList.Remove(offerMessage);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public int Optimize()
        {
            // Distinct keeps the first message for each parsed id, in list order; for example, ids
            // "7", "07", "3" leave "7" and "3".
            var optimizedOfferMessageList = OfferMessageList.Distinct(new OfferMessageComparer()).ToList();
            // The list is rebuilt only when something was dropped, because Clear and each Add
            // raise change notifications to bound views.
            if (OfferMessageList.Count != optimizedOfferMessageList.Count())
            {
                OfferMessageList.Clear();

                foreach (var item in optimizedOfferMessageList)
                {
                    OfferMessageList.Add(item);
                }
            }
            return OfferMessageList?.Count ?? 0;
        }

        private void RefreshOfferMessageFromOfferingDatFile()
        {
            var offeringCapability = new OfferingCapability();
            var offeringList = new List<CheckedOffering>();

            var deviceManagementService = new DeviceManagementService();

            // Only devices flagged as watching are considered.
            var containers = deviceManagementService.GetAll().Where(d => d.IsWatching).ToList();
            if (!containers.Any())
            {
                LogOutput.LogWriteAsync(LogOutput.Event.None, "Popup Offering No Device", LogOutput.Level.Info);
                return;
            }
            var watchingDevice = containers.Select(d => d.DeviceInfo).ToList();
            var supportDevice = watchingDevice.Where(d => offeringCapability.IsSupportedModel(d.ModelName)).ToList();
            if (!supportDevice.Any())
            {
                LogOutput.LogWriteAsync(LogOutput.Event.None, "Popup Offering Device Not Support", LogOutput.Level.Info);
                return;
            }
            LogOutput.LogWriteAsync(LogOutput.Event.None, $"Support device:{string.Join(",", supportDevice.Select(device => device.ModelName))}",
                LogOutput.Level.Info);
            // offeringList is passed in empty and read afterwards, so this call is what supplies
            // the offerings.
            offeringCapability.GetDisplayOffering(supportDevice, offeringList);

            // Invoke blocks until the update finishes, so the Optimize call in Update always sees
            // the rebuilt list.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                UpdateOfferMessageList(offeringList);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UpdateOfferMessageList(offeringList);
                });
            }
        }

        private void UpdateOfferMessageList(List<CheckedOffering> offeringList)
        {
            // The stationed flag is read from the stored settings on each refresh.
            var appSettingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
            var isStationed = appSettingService.AppSetting.NotificationSetting.IsStationed;
            // The list is cleared only after a supported device was found.
            OfferMessageList.Clear();

            foreach (var offering in offeringList)
            {
                // Only offerings with no MessageId that are not merged become messages. When the
                // stationed setting is on, pop-up offerings are skipped as well.
                if (string.IsNullOrEmpty(offering.MessageId) && !offering.IsMerged)
                {
                    if (isStationed && offering.PopUp) continue;
                    OfferMessageList.Add(new OfferMessage(offering));
                }
            }
        }

        internal class OfferMessageComparer : IEqualityComparer<OfferMessage>
        {
            public bool Equals(OfferMessage x, OfferMessage y)
            {
                try
                {
                    // A null or non-numeric id throws and yields false, even against an identical
                    // string, so such messages are never removed as duplicates.
                    return int.Parse(x.Id) == int.Parse(y.Id);
                }
                catch
                {
                    return false;
                }
            }

            public int GetHashCode(OfferMessage obj)
            {
                // TryParse leaves 0 on failure, so every non-numeric id hashes to 0. This stays
                // consistent with Equals, because ids that compare equal parse to the same number.
                int.TryParse(obj.Id, out int hashCode);
                return hashCode;
            }
        }

        /// <summary>
        /// Created during type initialization, which the runtime performs once, before first use.
        /// </summary>
        private static readonly OfferMessageHandlingService Instance = new OfferMessageHandlingService();
    }
}
