/*
 * Decides whether a given scanner device is bound to a given event-handler application by
 * cross-checking two areas of the local-machine registry. Each public search method builds a
 * deferred device finder (by IP address or by USB VID/PID) and hands it, with a needle string, to
 * CheckByDeviceFinder. That method collects GUIDs from STIProxyEvent keys whose value data
 * contains the needle, then device key paths from the Image class tree, then DefaultHandler GUIDs
 * under each device's Events subkey. It returns true only if the two GUID sets intersect. An empty
 * stage ends the check with false, and errors are logged rather than thrown.
 */
using Elravo.UI.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Microsoft.Win32;

namespace Elravo.UI.Wpf.Services
{
    public class ImageClassRegistrySearchService : IImageClassRegistrySearchService
    {
        /// <summary>
        /// Level codes handed to the logger delegate: 0 for step-by-step trace messages, 1 for
        /// warnings and errors caught in exception handlers.
        /// </summary>
        private const int LogLevel_MethodTrace = 0;
        private const int LogLevel_Error = 1;

        /// <summary>
        /// Static, so a logger set through any instance is used by every instance and by the static
        /// helpers; until one is set, Log drops every message.
        /// </summary>
        private static Action<int, string, object[]> _logger;

        /// <summary>
        /// ロガーを登録する
        /// </summary>
        /// <param name="logger"></param>
        public void SetLogger(Action<int, string, object[]> logger)
        {
            // Replaces any earlier logger; passing null silences all logging.
            _logger = logger;
        }

        /// <summary>
        /// Forwards the level, the already-built message text and the extra arguments to the
        /// delegate; the args array travels separately and is not formatted into the message here.
        /// </summary>
        private static void Log(int level, string message, params object[] args)
        {
            _logger?.Invoke(level, message, args);
        }

        /// <summary>
        /// The needle is the text looked for in STIProxyEvent value data. With a null or empty
        /// ipAddress the finder reports no devices, so the result is false.
        /// </summary>
        public bool SearchScanKeyHandlerAppByIP(string ipAddress, string needle = "iPSMonitor.exe")
        {
            Log(LogLevel_MethodTrace, $"Start IP search: ipAddress={ipAddress}, needle={needle}");

            // The finder is only a deferred call; it runs inside CheckByDeviceFinder after the
            // STIProxyEvent GUIDs are found, and not at all if none are.
            Action<Action<string>> finder = onMatch => FindDevicesByIp(ipAddress, onMatch);
            return CheckByDeviceFinder(needle, finder);
        }

        public bool SearchScanKeyHandlerAppByVidPid(int vendorId, int productId, string needle = "iPSMonitor.exe")
        {
            Log(LogLevel_MethodTrace, $"Start USB search: VID={vendorId}, PID={productId}, needle={needle}");

            // Both IDs are formatted as upper-case hex padded to four digits to match registry
            // device IDs, e.g. vendorId 1234 becomes "04D2" and is later searched for as
            // "VID_04D2"; a value above 0xFFFF produces more than four digits.
            Action<Action<string>> finder = onMatch => FindDevicesByUsbVidPid(vendorId.ToString("X4"), productId.ToString("X4"), onMatch);
            return CheckByDeviceFinder(needle, finder);
        }

        /// <summary>
        /// Stages run in a fixed order, and each later stage needs the earlier result. Per-device
        /// errors in the third stage are logged at error level and that device is skipped, so one
        /// unreadable device does not end the search. Any exception escaping the stages is logged
        /// and gives false.
        /// </summary>
        private static bool CheckByDeviceFinder(string needle, Action<Action<string>> deviceMatchFinder)
        {
            try
            {
                Log(LogLevel_MethodTrace, "needle: " + needle, new object[] { needle });
                Log(LogLevel_MethodTrace, string.Empty);

                // Step 1: find GUIDs under STIProxyEvent
                var ipscanGuids = GetGuidsUnderSTIProxyEvent(needle);
                // Without a needle GUID there is nothing to compare against, so the device finder
                // is never run.
                if (ipscanGuids.Count == 0)
                {
                    Log(LogLevel_MethodTrace, $"{needle} GUID is not found", new object[] { needle });
                    return false;
                }

                Log(LogLevel_MethodTrace, needle + "'s GUID: [" + string.Join(", ", ipscanGuids) + "]", ipscanGuids.ToArray());

                // Step 2: find device registry paths via the provided finder (IP or VID/PID)
                var devicePaths = new List<string>();
                // The finder calls this back once per matching device key; a path reported twice
                // is added twice, which only repeats the work below.
                deviceMatchFinder(p =>
                {
                    devicePaths.Add(p);
                    Log(LogLevel_MethodTrace, "Device candidate found: " + p, new object[] { p });
                });

                // An empty list covers both no matching device and an empty ipAddress or ID, since
                // the finders return early on those.
                if (devicePaths.Count == 0)
                {
                    Log(LogLevel_MethodTrace, "No target devices found (searched under Image class).");
                    return false;
                }

                // Step3: device paths\Events\* を走査して DefaultHandler の GUID を収集する
                var defaultHandlerGuids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var devPath in devicePaths)
                {
                    try
                    {
                        // Paths arrive from the finders as "HKEY_LOCAL_MACHINE\..." strings, which
                        // OpenRegistryKeyByFullPath parses back into a hive and a subpath; null
                        // means the key is gone or the path form was not recognised.
                        using var devKey = OpenRegistryKeyByFullPath(devPath);
                        if (devKey == null)
                        {
                            Log(LogLevel_MethodTrace, "Warning: could not open device registry key: " + devPath, new object[] { devPath });
                            continue;
                        }

                        using var eventsKey = devKey.OpenSubKey("Events");
                        if (eventsKey == null)
                        {
                            Log(LogLevel_MethodTrace, "Info: no Events subkey for device: " + devPath, new object[] { devPath });
                            continue;
                        }

                        // Each event subkey that is not GUID-named may hold a DefaultHandler
                        // string; only the first brace-enclosed hex-and-dash group in it is kept,
                        // upper-cased, e.g. a value "{ab-12}" adds "AB-12".
                        foreach (var ev in eventsKey.GetSubKeyNames())
                        {
                            // skip event subkeys named like GUIDs (e.g. {GUID})
                            if (Regex.IsMatch(ev, @"^\{[0-9A-F\-]+\}$", RegexOptions.IgnoreCase))
                                continue;

                            using var guidEventKey = eventsKey.OpenSubKey(ev);
                            if (guidEventKey == null) continue;
                            // A DefaultHandler stored as a non-string type makes dh null, so that
                            // event is ignored.
                            var dh = guidEventKey.GetValue("DefaultHandler") as string;
                            if (dh != null)
                            {
                                Log(LogLevel_MethodTrace, $"Found DefaultHandler  ({devPath}\\Events\\{ev}): {dh}", new object[] { devPath, ev, dh });
                                var m = Regex.Match(dh, @"\{([0-9A-F\-]+)\}", RegexOptions.IgnoreCase);
                                if (m.Success)
                                {
                                    var g = m.Groups[1].Value.ToUpperInvariant();
                                    defaultHandlerGuids.Add(g);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log(LogLevel_Error, "Warning: error while processing " + devPath + ": " + ex.Message, new object[] { devPath, ex });
                    }
                }

                // Devices were found, but none had an event entry whose DefaultHandler contains a
                // braced GUID.
                if (defaultHandlerGuids.Count == 0)
                {
                    Log(LogLevel_MethodTrace, "No DefaultHandler GUID found.");
                    return false;
                }
                Log(LogLevel_MethodTrace, "DefaultHandler GUID: [" + string.Join(", ", defaultHandlerGuids) + "]", defaultHandlerGuids.ToArray());


                // Step 4: compare the STIProxyEvent GUIDs and the DefaultHandler GUIDs
                var matched = ipscanGuids.Any(sg => defaultHandlerGuids.Contains(sg));
                Log(LogLevel_MethodTrace, $"Match GUID: {matched}", new object[] { matched });
                return matched;
            }
            catch (Exception ex)
            {
                // fallback
                Log(LogLevel_Error, "ERROR: " + ex.Message, new object[] { ex });
                return false;
            }
        }


        // STIProxyEvent 配下を再帰的に走査して GUID を取得する
        private static List<string> GetGuidsUnderSTIProxyEvent(string needle)
        {
            // Collects, without duplicates, the GUIDs named in the paths of keys under
            // STIProxyEvent whose value data contains the needle. A missing STIProxyEvent key, or
            // an exception during the walk, returns whatever was gathered so far, possibly an
            // empty list.
            Log(LogLevel_MethodTrace, "Scanning STIProxyEvent for '" + needle + "'", new object[] { });
            var guids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            try
            {
                using var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                using var stiEventKey = hklm.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\StillImage\Events\STIProxyEvent");
                if (stiEventKey == null)
                {
                    Log(LogLevel_MethodTrace, @"Not found: HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\StillImage\Events\STIProxyEvent", new object[] { @"SYSTEM\CurrentControlSet\Control\StillImage\Events\STIProxyEvent" });
                    return guids.ToList();
                }

                // 再帰的にサブキーを走査し、値データに needle を含むキー名から GUID を収集
                SearchRegistryForValueData(stiEventKey, needle, keyFullName =>
                {
                    // keyFullName is the full path of the matching key and the STIProxyEvent part
                    // has no braces, so the first braced group comes from a subkey name, e.g.
                    // "...\STIProxyEvent\{1A-2B}\Sub" gives "1A-2B". The HashSet drops repeats,
                    // which arise when several values or several nested keys under one GUID key
                    // contain the needle.
                    var m = Regex.Match(keyFullName, @"\{([0-9A-F\-]+)\}", RegexOptions.IgnoreCase);
                    if (m.Success)
                    {
                        var g = m.Groups[1].Value.ToUpperInvariant();
                        if (guids.Add(g))
                            Log(LogLevel_MethodTrace, "Found : " + keyFullName + " -> GUID " + g, new object[] { keyFullName, g });
                    }
                });
            }
            catch (Exception ex)
            {
                Log(LogLevel_Error, "Warning: STIProxyEvent: " + ex.Message, new object[] { ex });
                // continue without throwing
            }

            return guids.ToList();
        }

        // レジストリツリーを再帰的に探索し、データ（値）に needle を含むキーの完全名を onMatch に渡す
        private static void SearchRegistryForValueData(RegistryKey? root, string needle, Action<string> onMatch)
        {
            // walk subkeys depth-first
            var stack = new Stack<(RegistryKey key, string path)>();
            // Iterative depth-first walk with an explicit stack, so deep trees do not grow the
            // call stack. Each entry carries a full path built from root.Name plus subkey names,
            // and that path is what onMatch receives. Children are pushed in enumeration order and
            // therefore popped in reverse.
            stack.Push((root, root.Name));

            while (stack.Count > 0)
            {
                var (key, path) = stack.Pop();
                try
                {
                    // check values of this key
                    var names = key.GetValueNames();
                    foreach (var vn in names)
                    {
                        try
                        {
                            var val = key.GetValue(vn);
                            if (val == null) continue;

                            // string or string[] handling
                            string? s = val as string;
                            // Values become text before the needle test: a string is used as is, a
                            // multi-string contributes only its first element, and any other type
                            // uses ToString, so a DWORD is tested as its decimal digits. An empty
                            // multi-string falls back to ToString of the array itself.
                            if (s == null)
                            {
                                if (val is string[] arr)
                                {
                                    s = arr.FirstOrDefault();
                                }
                                else
                                {
                                    s = val.ToString();
                                }
                                if (s == null)
                                {
                                    s = val.ToString();
                                }
                            }

                            // Case-insensitive substring test; onMatch fires once per matching
                            // value, so a key with two matching values is reported twice.
                            if (!string.IsNullOrEmpty(s) && s.IndexOf(needle, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                onMatch?.Invoke(path);
                            }
                        }
                        catch
                        {
                            // ignore problematic values
                        }
                    }

                    // push subkeys
                    var subkeys = key.GetSubKeyNames();
                    foreach (var sk in subkeys)
                    {
                        try
                        {
                            // A child opened here is owned by its stack entry and disposed in the
                            // finally block once that entry is popped and processed; a child that
                            // cannot be opened is dropped without affecting its siblings.
                            var subKey = key.OpenSubKey(sk);
                            if (subKey == null) continue;
                            stack.Push((subKey, path + "\\" + sk));
                        }
                        catch
                        {
                            // ignore
                        }
                    }
                }
                catch
                {
                    // ignore keys that can't be enumerated
                }
                finally
                {
                    // dispose non-root keys
                    if (!IsRootHiveName(key.Name))
                    {
                        try { key.Dispose(); } catch { }
                    }
                }
            }
        }

        // 指定した IP アドレスを DeviceData\DeviceIpAddr の値で探し、
        // 一致した場合に onMatch を呼び出して device path を渡す
        private static void FindDevicesByIp(string ipAddress, Action<string>? onMatch)
        {
            if (string.IsNullOrEmpty(ipAddress)) return;
            // Search only under the Image class.
            string searchRoot = @"SYSTEM\CurrentControlSet\Control\Class\{6bdd1fc6-810f-11d0-bec7-08002be2092f}";
            Log(LogLevel_MethodTrace, $"Scanning Image class tree for DeviceIpAddr={ipAddress} starting at {searchRoot}", new object[] { ipAddress, searchRoot });

            try
            {
                using var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                // The stack holds relative paths, not open keys; each path is reopened from hklm
                // and closed by its using at the end of its iteration.
                var stack = new Stack<string>();
                stack.Push(searchRoot);
                while (stack.Count > 0)
                {
                    var p = stack.Pop();
                    try
                    {
                        using var k = hklm.OpenSubKey(p);
                        if (k == null) continue;

                        // Reported paths carry the hive prefix so CheckByDeviceFinder can reopen
                        // them through OpenRegistryKeyByFullPath.
                        var fullToReport = "HKEY_LOCAL_MACHINE\\" + p;

                        // If this directly contains DeviceData\DeviceIpAddr
                        try
                        {
                            using var dd = k.OpenSubKey("DeviceData");
                            if (dd != null)
                            {
                                var val = dd.GetValue("DeviceIpAddr") as string;
                                if (val != null && string.Equals(val.Trim(), ipAddress.Trim(), StringComparison.OrdinalIgnoreCase))
                                {
                                    Log(LogLevel_MethodTrace, "Matched device path by IP: " + fullToReport + " (DeviceIpAddr=" + val + ")", new object[] { fullToReport, val });
                                    onMatch?.Invoke(fullToReport);
                                }
                            }
                        }
                        catch { }

                        // Push subkeys for traversal regardless to find nested device contexts
                        var subs = k.GetSubKeyNames();
                        // Children are pushed even after a match, so a nested key with its own
                        // DeviceData can also be reported; an error on one key skips only that
                        // key.
                        foreach (var sub in subs)
                        {
                            stack.Push(p + "\\" + sub);
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                Log(LogLevel_Error, "Warning: FindDevicesByIp error: " + ex.Message, new object[] { ex });
            }
        }

        // 指定した VID/PID を MatchingDeviceId の値で探し、
        // 一致した場合に onMatch を呼び出して device path を渡す
        private static void FindDevicesByUsbVidPid(string vendorId, string productId, Action<string>? onMatch)
        {
            // Empty IDs report nothing. IDs are trimmed and upper-cased, then searched as
            // "VID_xxxx" and "PID_xxxx" substrings of the upper-cased MatchingDeviceId, so case is
            // ignored; e.g. "usb\vid_04d2&pid_0001" matches IDs "04D2" and "0001".
            if (string.IsNullOrEmpty(vendorId) || string.IsNullOrEmpty(productId)) return;
            vendorId = vendorId.Trim().ToUpperInvariant();
            productId = productId.Trim().ToUpperInvariant();

            var matchVid = "VID_" + vendorId;
            var matchPid = "PID_" + productId;
            var searchRoot = @"SYSTEM\CurrentControlSet\Control\Class\{6bdd1fc6-810f-11d0-bec7-08002be2092f}";
            Log(LogLevel_MethodTrace, $"Scanning Image class tree for VID={vendorId}, PID={productId} starting at {searchRoot}", new object[] { vendorId, productId, searchRoot });

            try
            {
                using var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                var stack = new Stack<string>();
                stack.Push(searchRoot);
                while (stack.Count > 0)
                {
                    var p = stack.Pop();
                    try
                    {
                        using var k = hklm.OpenSubKey(p);
                        if (k == null) continue;

                        var fullToReport = "HKEY_LOCAL_MACHINE\\" + p;

                        try
                        {
                            object? matchingVal = null;
                            // A failure reading MatchingDeviceId counts as absent: the key is
                            // logged as skipped, but its subkeys are still walked.
                            try { matchingVal = k.GetValue("MatchingDeviceId"); } catch { matchingVal = null; }
                            if (matchingVal != null)
                            {
                                string matchingStr;
                                // A multi-string is joined with spaces, so the VID and PID may
                                // come from different entries; other types fall back to ToString.
                                if (matchingVal is string ms) matchingStr = ms.ToUpperInvariant();
                                else if (matchingVal is string[] ma) matchingStr = string.Join(" ", ma).ToUpperInvariant();
                                else matchingStr = matchingVal.ToString().ToUpperInvariant();

                                // Both substrings must appear in the same key's value; only keys
                                // that have MatchingDeviceId can match, yet all keys are still
                                // descended into.
                                if (matchingStr.Contains(matchVid) && matchingStr.Contains(matchPid))
                                {
                                    Log(LogLevel_MethodTrace, "Matched device path by VID/PID: " + fullToReport + " (MatchingDeviceId contains " + matchVid + " & " + matchPid + ")", new object[] { fullToReport, matchVid, matchPid });
                                    onMatch?.Invoke(fullToReport);
                                }
                            }
                            else
                            {
                                Log(LogLevel_MethodTrace, "Skipping " + fullToReport + ": no MatchingDeviceId value", new object[] { fullToReport });
                            }
                        }
                        catch { }

                        // Continue walking
                        var subs = k.GetSubKeyNames();
                        foreach (var sub in subs)
                        {
                            stack.Push(p + "\\" + sub);
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                Log(LogLevel_Error, "Warning: FindDevicesByUsbVidPid error: " + ex.Message, new object[] { ex });
            }
        }

        // "HKEY_LOCAL_MACHINE\SYSTEM\..." のようなフルパスから RegistryKey を開く（存在しなければ null）
        private static RegistryKey? OpenRegistryKeyByFullPath(string? fullPath)
        {
            // Accepts a path beginning with HKEY_LOCAL_MACHINE, HKEY_CURRENT_USER, HKLM or HKCU in
            // any letter case, and returns the opened subkey or null for empty input, another
            // hive, a missing key or a failed open. E.g. "hklm\SYSTEM\X" gives root "HKLM" and
            // rest "SYSTEM\X", opened under LocalMachine.
            if (string.IsNullOrEmpty(fullPath)) return null;
            // Example: HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\...
            var m = Regex.Match(fullPath, @"^(HKEY_LOCAL_MACHINE|HKEY_CURRENT_USER|HKLM|HKCU)\\?(.*)$", RegexOptions.IgnoreCase);
            if (!m.Success) return null;
            var root = m.Groups[1].Value.ToUpperInvariant();
            var rest = m.Groups[2].Value.TrimStart('\\');
            RegistryKey? baseKey = null;
            if (string.Equals(root, "HKEY_LOCAL_MACHINE", StringComparison.OrdinalIgnoreCase) || string.Equals(root, "HKLM", StringComparison.OrdinalIgnoreCase))
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
            else if (string.Equals(root, "HKEY_CURRENT_USER", StringComparison.OrdinalIgnoreCase) || string.Equals(root, "HKCU", StringComparison.OrdinalIgnoreCase))
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            else
                return null;

            // open opened key (guard against invalid rest)
            try
            {
                // The caller owns and disposes the returned key; if opening throws, the base key
                // is disposed and null is returned.
                return baseKey?.OpenSubKey(rest);
            }
            catch
            {
                // dispose baseKey if open failed
                try { baseKey?.Dispose(); } catch { }
                return null;
            }

            // NOTE: returned subkey will be disposed by caller; baseKey will be GC'ed
        }

        /// <summary>
        /// Compares against the Name of the static hive keys, which are the bare hive names;
        /// SearchRegistryForValueData uses it to decide which keys not to dispose.
        /// </summary>
        private static bool IsRootHiveName(string name)
        {
            return string.Equals(name, Microsoft.Win32.Registry.LocalMachine.Name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(name, Microsoft.Win32.Registry.CurrentUser.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
