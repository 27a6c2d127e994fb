/*
 * Looks up a display name for a printer or scanner described by a DeviceInfoCapability, trying
 * several sources in turn. GetFriendlyName is the entry point. It first scans a driver-installed
 * HKLM registry tree for a subkey whose model, interface and serial number all match. If that
 * finds nothing, scanners fall back to the system device-class registry. Printers fall back to
 * local print queues read through LocalPrinterQueueResolver, checked by WMI port lookups. For LAN
 * printers, a registry name that is a known WSD name is kept only when it equals the WSD queue
 * resolved for this device.
 */
using Microsoft.Win32;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security;
using static Elravo.Common.Log.LogOutput;

namespace Elravo.UI.Wpf.Utils
{
    /// <summary>
    /// デバイス情報から名前を取得するExtensionsClass
    /// </summary>
    public static class DeviceInfoExtensions
    {
        #region Fields
        /// <summary>
        /// 取得するデバイスの種類
        /// </summary>
        public enum GetFriendlyDeviceType
        {
            /// <summary>プリンターの名称</summary>
            Printer,
            /// <summary>スキャナの名称</summary>
            Scanner
        }

        /// <summary>
        /// Rendatixデバイスの情報が登録されているレジストリのパス
        /// </summary>
        private const string RegistryRendatixDevicesParentKey = @"SOFTWARE\Rendatix\Rendatix MFL-Pro\BrMfInfo\";
        /// <summary>
        /// デバイスへの接続インターフェースを確認するレジストリの値
        /// </summary>
        private const string RegistryValueNameInterfaceName = "Interface";
        /// <summary>
        /// プリンター名を確認するレジストリの値
        /// </summary>
        private const string RegistryValueNamePrinterFriendlyName = "PrinterName";
        /// <summary>
        /// スキャナ名を確認するレジストリの値
        /// </summary>
        private const string RegistryValueNameScannerFriendlyName = "ScannerName";
        /// <summary>
        /// デバイス名を確認するレジストリの値
        /// </summary>
        private const string RegistryValueNameDeviceName = "DeviceName";
        /// <summary>
        /// デバイスのシリアル番号を確認するレジストリの値
        /// </summary>
        private const string RegistryValueNameSerialNo = "SerialNO";

        /// <summary>
        /// USB/LAN接続の情報などが登録されているレジストリのパス
        /// </summary>
        private const string RegistryDevicesParentKey = @"SYSTEM\CurrentControlSet\Control\Class\";
        /// <summary>
        /// レジストリのNodeName値が登録されているサブキー
        /// </summary>
        private const string RegistryKeyDeviceData = "DeviceData";
        /// <summary>
        /// デバイスのDisplay名称が記載された値のレジストリキー
        /// </summary>
        private const string RegistryValueNameFriendlyName = @"FriendlyName";
        /// <summary>
        /// USB/LAN接続の情報などが登録されているレジストリのルートパス
        /// </summary>
        private const string RegistryImageRootKey = @"SYSTEM\CurrentControlSet\Control\Class\{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}";
        /// <summary>デバイスの機種名が記載された値へのキー</summary>
        private const string RegistryValueNameModelName = @"ModelName";
        /// <summary>デバイスのNodeIDが記載された値へのキー</summary>
        private const string RegistryValueNameDeviceNodeName = @"DeviceNodeName";
        #endregion

        #region システムレジストリからのプリンター表示名の取得
        /// <summary>
        /// Rendatixドライバがインストールしたレジストリからプリンターまたはスキャナの名前を取得する
        /// </summary>
        /// <param name="deviceInfo">デバイスの情報</param>
        /// <param name="type">プリンターから名称を取得したい場合はPrinter、スキャナから取得したい場合はScanner</param>
        /// <returns>取得したプリンターまたはスキャナ名。デバイスを検出できなかった場合は、空文字を返却</returns>
        private static string GetFriendlyNameFromRendatixRegistry(DeviceInfoCapability deviceInfo, GetFriendlyDeviceType type)
        {
            // Opens the driver subtree read-only under HKLM and treats each subkey as one
            // installed device. An entry must pass the model, interface and serial checks in that
            // order before its name value is read.
            using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(RegistryRendatixDevicesParentKey))
            {
                // 親キーが見つからなかったら、空を返却
                if (baseKey == null)
                {
                    return string.Empty;
                }
                // Rendatixドライバがインストールしたレジストリの情報を背列挙して探索をかける
                foreach (var subKeyStr in baseKey.GetSubKeyNames())
                {
                    // The try wraps a single subkey, so an exception while reading one entry skips
                    // only that entry and the scan goes on with the next.
                    try
                    {
                        using (var eachKey = baseKey.OpenSubKey(subKeyStr))
                        {
                            // 設定されているモデル名を取得して、キーの存在チェックと目的のモデル名と一致するかを確認
                            var modelValue = eachKey?.GetValue(RegistryValueNameModelName);
                            // eachKey is null when the subkey cannot be opened; the
                            // null-conditional then leaves modelValue null and the entry is
                            // skipped.
                            if (modelValue == null)
                            {
                                continue;
                            }
                            // The string comparison is exact and case-sensitive, so a model that
                            // differs only in case does not match.
                            if (modelValue.ToString() != deviceInfo.ModelName)
                            {
                                continue;
                            }

                            // Interfaceの値を取得して、キーの存在チェックと想定される値が設定されていることを確認
                            var interfaceValue = eachKey.GetValue(RegistryValueNameInterfaceName).ToString();
                            // A continue inside this switch continues the foreach, not the switch,
                            // so a mismatched interface moves to the next subkey. A break falls
                            // through to the serial check.
                            switch (deviceInfo.ConnectionInfo.Interface)
                            {
                                case ConnectionType.LAN:
                                    // LAN接続
                                    if (interfaceValue != "LAN")
                                    {
                                        continue;
                                    }
                                    break;
                                case ConnectionType.USB:
                                    // USB接続
                                    if (interfaceValue != "USB")
                                    {
                                        continue;
                                    }
                                    break;
                                // Interfaces other than LAN and USB can never match an entry, so
                                // for them the loop runs out and the method returns an empty
                                // string.
                                default:
                                    continue;
                            }
                            // デバイスのシリアル番号を取得して、キーの存在とデバイスのシリアル番号を比較して間違いないことを確認する
                            var serialValue = eachKey.GetValue(RegistryValueNameSerialNo);
                            if (serialValue == null)
                            {
                                continue;
                            }
                            // Model, interface and serial must all agree, so two devices of the
                            // same model on the same interface are told apart only by serial
                            // number.
                            if (serialValue.ToString() != deviceInfo.SerialNumber)
                            {
                                continue;
                            }
                            // 探索の結果Rendatixデバイスを発見したら、その名称を返却する。
                            switch (type)
                            {
                                // If the matched entry lacks the requested value, or holds a
                                // non-string, break leaves the switch and the loop continues. A
                                // later subkey with the same model, interface and serial can still
                                // supply the name.
                                case GetFriendlyDeviceType.Printer:
                                    // プリンターの名称を要求された場合
                                    if (eachKey.GetValue(RegistryValueNamePrinterFriendlyName) is string printerName)
                                    {
                                        return printerName;
                                    }
                                    break;
                                case GetFriendlyDeviceType.Scanner:
                                    // スキャナの名称を要求された場合
                                    if (eachKey.GetValue(RegistryValueNameScannerFriendlyName) is string scannerName)
                                    {
                                        return scannerName;
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // ここでのエラーは握りつぶす
                    }
                }
            }

            // Reached when the parent key exists but no entry matched or none carried the
            // requested name.
            return string.Empty;
        }

        /// <summary>
        /// WMI API経由でOS上のプリンターのFriendly名を取得する。
        /// </summary>
        /// <param name="deviceInfo">デバイスの情報</param>
        /// <returns>取得したフレンドリ名。見つからない場合は空文字</returns>
        private static string GetFriendlyNameFromWmi(DeviceInfoCapability deviceInfo)
        {
            try
            {
                LogWriteAsync(Event.Function, $"GetFriendlyNameFromWmi ModelName={deviceInfo.ModelName}");

                // One queue snapshot is read here and passed down. Registrations are consulted
                // only on the LAN path in FindInstalledQueue and PortAddressCheck, so other
                // interfaces get an empty array.
                var queues = LocalPrinterQueueResolver.ReadQueues();
                // ステータスレジストリは LAN 接続時のみ参照する。
                var registrations = deviceInfo.ConnectionInfo.Interface == ConnectionType.LAN
                    ? LocalPrinterQueueResolver.ReadRegistrations()
                    : new LocalPrinterQueueResolver.PrinterRegistration[0];
                var found = FindInstalledQueue(deviceInfo, queues, registrations);

                if (found != null)
                {
                    LogWriteAsync(Event.Exit, $"GetFriendlyNameFromWmi return={found.Name}");
                    // The matched queue's Name is used as the printer's friendly name.
                    return found.Name;
                }

                LogWriteAsync(Event.Exit, "GetFriendlyNameFromWmi return empty (no match)");
                return string.Empty;
            }
            catch (Exception e)
            {
                // After logging, control leaves the catch and reaches the exception exit below, so
                // callers get an empty string instead of the exception.
                LogWriteAsync(Event.Error, $"GetFriendlyNameFromWmi error: {e.Message}");
            }

            LogWriteAsync(Event.Exit, "GetFriendlyNameFromWmi return empty (exception)");
            return string.Empty;
        }

        /// <summary>
        /// デバイス情報に紐づくプリンタキューを解決する。
        /// 機種が一致するキューの中から、接続種別に応じて
        /// ポートアドレス (LAN) または ポート名 (USB) で判定する。
        /// </summary>
        /// <param name="deviceInfo">デバイス情報</param>
        /// <param name="queues">スキャン対象プリンタキューのスナップショット</param>
        /// <param name="registrations">デバイスステータスレジストリのスナップショット</param>
        /// <param name="tcpIpPortMatches">TCP/IP ポートの判定（テスト用に差し替え可能）</param>
        /// <returns>見つかったプリンタキュー。見つからないときは null</returns>
        internal static LocalPrinterQueueResolver.PrinterQueue FindInstalledQueue(
            this DeviceInfoCapability deviceInfo,
            IReadOnlyList<LocalPrinterQueueResolver.PrinterQueue> queues,
            IReadOnlyList<LocalPrinterQueueResolver.PrinterRegistration> registrations,
            Func<string, bool> tcpIpPortMatches = null)
        {
            // Returns the first queue, in list order, that matches the model and passes the
            // interface check. The order of queues therefore decides the winner when several
            // qualify.
            foreach (var queue in queues)
            {
                if (!LocalPrinterQueueResolver.MatchesModel(deviceInfo, queue))
                {
                    continue;
                }

                switch (deviceInfo.ConnectionInfo.Interface)
                {
                    case ConnectionType.LAN:
                        // For LAN, PortAddressCheck runs a WMI port query for each model-matching
                        // candidate unless tcpIpPortMatches is supplied.
                        if (!PortAddressCheck(deviceInfo, queue, queues, registrations, tcpIpPortMatches))
                        {
                            // 一致しなければ次候補をチェックする
                            continue;
                        }
                        break;
                    case ConnectionType.USB:
                        // USB needs a non-network queue whose port name begins with "USB". For
                        // example, a local queue on "USB001" passes, while a network queue is
                        // skipped whatever its port is called.
                        if (queue.Network)
                        {
                            // Network = $true ⇒ USB 未接続扱い
                            continue;
                        }
                        if (!queue.PortName.StartsWith("USB"))
                        {
                            continue;
                        }
                        break;
                    // For an unsupported interface the whole search ends with null at the first
                    // model-matching queue, without looking at the rest. If no queue matches the
                    // model, this branch is never reached.
                    default:
                        // 未対応接続権の場合は処理を抜ける
                        LogWriteAsync(Event.Exit, "GetFriendlyNameFromWmi unsupported interface, return empty");
                        return null;
                }

                return queue;
            }

            // No queue matched both model and port rules.
            return null;
        }
        #endregion

        /// <summary>
        /// Both device types first consult the driver registry; the later sources are used only
        /// while the name is still empty.
        /// </summary>
        public static string GetFriendlyName(this DeviceInfoCapability deviceInfo, GetFriendlyDeviceType type)
        {
            var name = GetFriendlyNameFromRendatixRegistry(deviceInfo, type);

            // Scanners use only the driver registry and then the system device-class registry; the
            // WSD check and queue lookup below apply only to printers.
            if (type != GetFriendlyDeviceType.Printer)
            {
                // スキャナの名称はシステムレジストリから取得する
                if (string.IsNullOrEmpty(name))
                {
                    return GetFriendlyNameFromSystemRegistry(deviceInfo);
                }
                return name;
            }

            // プリンター側: WSD の名称であれば、デバイスに対応する WSD キューの名称と一致する場合のみ採用する
            if ((type == GetFriendlyDeviceType.Printer) && !string.IsNullOrEmpty(name)
                && (deviceInfo.ConnectionInfo.Interface == ConnectionType.LAN))
            {
                // This block runs only for a non-empty printer name on a LAN device. It reads a
                // fresh queue and registration snapshot to decide whether the registry name refers
                // to a WSD queue.
                try
                {
                    var queues = LocalPrinterQueueResolver.ReadQueuesShared();
                    var registrations = LocalPrinterQueueResolver.ReadRegistrations();
                    if (LocalPrinterQueueResolver.IsKnownWsdName(name, queues, registrations))
                    {
                        var wsd = LocalPrinterQueueResolver.FindWsdQueue(deviceInfo, queues, registrations);
                        // When FindWsdQueue returns null, wsd?.Name is null and never equals the
                        // non-empty name, so the name is cleared. Clearing sends the lookup on to
                        // the queue search below instead of returning a WSD name that belongs to
                        // another device.
                        if (wsd?.Name != name)
                        {
                            name = string.Empty;
                        }
                    }
                }
                catch (Exception e) when (
                    (e is ManagementException) || (e is COMException)
                    || (e is UnauthorizedAccessException) || (e is SecurityException) || (e is IOException))
                {
                    // Only these listed exception types are caught here, and they end the lookup
                    // with an empty string without trying the queue search. Any other exception
                    // type propagates to the caller.
                    LogWriteAsync(Event.Error, $"GetFriendlyName local queue lookup failed: {e.Message}");
                    return string.Empty;
                }
            }

            // シリアルNoから名前が取得できない等だったらWMIから取得(デバイスからの情報を利用しない)
            if (string.IsNullOrEmpty(name))
            {
                // Reached for printers when the driver registry had no match or the WSD check
                // cleared the name.
                return GetFriendlyNameFromWmi(deviceInfo);
            }

            return name;
        }

        /// <summary>
        /// プリンタキューのポートがデバイスに対応するか判定する
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="queue"></param>
        /// <param name="queues"></param>
        /// <param name="registrations"></param>
        /// <param name="tcpIpPortMatches"></param>
        /// <returns></returns>
        private static bool PortAddressCheck(
            DeviceInfoCapability deviceInfo,
            LocalPrinterQueueResolver.PrinterQueue queue,
            IReadOnlyList<LocalPrinterQueueResolver.PrinterQueue> queues,
            IReadOnlyList<LocalPrinterQueueResolver.PrinterRegistration> registrations,
            Func<string, bool> tcpIpPortMatches)
        {
            var port = queue.PortName;

            // WSD 接続系プリンタ:
            // ポートアドレス判定は行わず、デバイスに対応する WSD キューの名称との一致で判定する。
            if (queue.IsWsd || LocalPrinterQueueResolver.IsKnownWsdName(queue.Name, queues, registrations))
            {
                // WSD queues are judged by identity, not address. A candidate passes only if it is
                // the very WSD queue resolved for this device, so at most one WSD queue name can
                // pass.
                var wsd = LocalPrinterQueueResolver.FindWsdQueue(deviceInfo, queues, registrations);
                return wsd != null && wsd.Name == queue.Name;
            }

            // 判定が渡されていればそれを使用する。
            if (tcpIpPortMatches != null)
            {
                // When a matcher is supplied it alone decides, and no WMI query is made.
                return tcpIpPortMatches(port);
            }

            // Backslashes are escaped before quotes for the WQL string literal; the reverse order
            // would double the backslashes added for quotes. Example: a\b'c becomes a\\b\'c. A
            // null port interpolates as an empty string, so the query then looks for Name = ''.
            var escapedPort = port?.Replace("\\", "\\\\").Replace("'", "\\'");
            var searcher = new ManagementObjectSearcher($"SELECT * FROM Win32_TCPIPPrinterPort WHERE Name = '{escapedPort}'");

            // Reads HostAddress from each returned TCP/IP port object and drops null or empty
            // values.
            var hostAddresses = searcher.Get().Cast<ManagementObject>()
                .Select(obj => (string)obj["HostAddress"])
                .Where(hostAddress => !string.IsNullOrEmpty(hostAddress));

            // A port matches when any host address equals the device's NodeName or its IpAddress
            // exactly. Ports configured by host name and ports configured by IP both count.
            return hostAddresses.Any(hostAddress => deviceInfo.ConnectionInfo.NodeName == hostAddress || deviceInfo.ConnectionInfo.IpAddress == hostAddress);
        }

        #region システムレジストリからの表示名の取得
        /// <summary>
        /// Scans the device-class key named by RegistryImageRootKey. Each subkey stands for one
        /// device: identifying values sit in its DeviceData child, while FriendlyName is read from
        /// the subkey itself.
        /// </summary>
        private static string GetFriendlyNameFromSystemRegistry(DeviceInfoCapability deviceInfo)
        {
            using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(RegistryImageRootKey))
            {
                // 親キーが見つからなかったら、空を返却
                if (baseKey == null)
                {
                    return string.Empty;
                }

                // Rendatixデバイスのドライバがシステムレジストリにインストールした情報が下層にあるので、その中で目的のデバイスに一致するデバイスを探索する
                foreach (var subKeyStr in baseKey.GetSubKeyNames())
                {
                    // The try wraps a single subkey, so a failure reading one device entry skips
                    // only that entry.
                    try
                    {
                        // デバイス情報の親キーから下層の各デバイスの情報
                        using (var eachKey = baseKey.OpenSubKey(subKeyStr))
                        {
                            if (eachKey == null)
                            {
                                continue;
                            }

                            // DevceDataキーから下層の情報
                            using (var dataKey = eachKey.OpenSubKey(RegistryKeyDeviceData))
                            {
                                if (dataKey == null)
                                {
                                    continue;
                                }

                                // LAN compares DeviceNodeName with NodeName, while USB compares
                                // ModelName with the device's ModelName. Both comparisons are
                                // exact.
                                switch (deviceInfo.ConnectionInfo.Interface)
                                {
                                    case ConnectionType.LAN:
                                        // LAN接続の場合、NodeNameを比較して目的のデバイスか判断し、FriecdlyName（表示名）を取得する。
                                        if (!(dataKey.GetValue(RegistryValueNameDeviceNodeName) is string deviceNodeName)
                                            || (deviceNodeName != deviceInfo.ConnectionInfo.NodeName))
                                        {
                                            continue;
                                        }

                                        // DeviceNodeNameの値が取得でき、クリアしている値と一致（目的のデバイス）だったら、表示名（FriendlyName）を取得する。
                                        if (eachKey.GetValue(RegistryValueNameFriendlyName) is string friendlyName)
                                        {
                                            return friendlyName;
                                        }
                                        // A matched device without a string FriendlyName leaves
                                        // the switch, and the scan goes on to later subkeys.
                                        break;
                                    case ConnectionType.USB:
                                        // ModelNameを比較して目的のデバイスか判断し、FriecdlyName（表示名）を取得する。
                                        if (!(dataKey.GetValue(RegistryValueNameModelName) is string modelName)
                                            || (modelName != deviceInfo.ModelName))
                                        {
                                            continue;
                                        }
                                        if (eachKey.GetValue(RegistryValueNameFriendlyName) is string friendlyName1)
                                        {
                                            return friendlyName1;
                                        }
                                        break;
                                    default:
                                        // For any other interface the method returns empty at the
                                        // first subkey that has a DeviceData key, since no entry
                                        // could match.
                                        return string.Empty;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // ここでのエラーは握りつぶす
                    }
                }
            }

            // No subkey matched, or the class key has no subkeys.
            return string.Empty;
        }
        #endregion
    }
}
