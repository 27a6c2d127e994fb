/*
 * Declares how users are led from notices or bookmarks to the subscription service, including
 * offering lookups, a completion callback and InduceParam persistence.
 */
using System;
using System.Collections.Generic;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// お知らせやブックマークからサービスに誘導する
    /// </summary>
    public interface IInduceService
    {
        /// <summary>
        /// One variant takes a single device and the other a list of devices.
        /// </summary>
        void MoveToSubscriptionService(DeviceContext devContext, InduceParam induceParam);
        void MoveToSubscriptionServiceWithDevices(List<DeviceContext> deviceContexts, InduceParam induceParam);
        /// <summary>
        /// Returns null when no offering is found for the id.
        /// </summary>
        CheckedOffering? GetOfferingByid(string id);
        void UpdateOfferingById(string offeringId, bool success, InduceError errortype, String intentId);
        bool CanMoveToSubscriptionService();
        /// <summary>
        /// The callback receives a string when the induction completes.
        /// </summary>
        void SetOnInduceCompletedAction(Action<string> action);
        void SetInduceParam(InduceParam induceParam);
        /// <summary>
        /// Reads back what WriteInduceParamToFile stored.
        /// </summary>
        InduceParam GetInduceParamFromFile();
        void WriteInduceParamToFile(InduceParam induceParam);
    }
}
