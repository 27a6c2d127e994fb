/*
 * Declares registry searches for an application registered to handle a device's scan key, with the
 * device found by IP or by USB IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 画像の種類に関連付けられたアプリケーションの検索
    /// </summary>
    public interface IImageClassRegistrySearchService
    {
        /// <summary>
        /// The logger takes an int, a format string and its arguments.
        /// </summary>
        void SetLogger(Action<int, string, object[]> logger);
        /// <summary>
        /// Both searches look for needle, by IP address or by vendor and product ID.
        /// </summary>
        bool SearchScanKeyHandlerAppByIP(string ipAddress, string needle);
        bool SearchScanKeyHandlerAppByVidPid(int vendorId, int productId, string needle);
    }
}
