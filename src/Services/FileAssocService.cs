/*
 * Builds the list of programs registered to open a file extension by reading the Windows registry.
 * It has two sources: OpenWithList, whose entries are application names under HKCR\Applications,
 * and OpenWithProgids, whose entries are ProgIDs keyed directly under HKCR. Each source is read
 * both from the per-user Explorer FileExts key and from HKCR. For each candidate key, the shell
 * edit, open and read command strings are read. ParseShellString splits each one into an
 * executable path and an argument template, with %1 replaced by {0}. Results are de-duplicated
 * with AssociatedFileInfo.Equals, and commands pointing at LaunchWinApp.exe are dropped. The
 * registry helpers open a fresh key on every call and return null or an empty array when the key
 * is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Service to access Registry and get association related informtaion
    /// </summary>
    public class FileAssocService : IFileAssocService
    {
        /// <summary>
        /// Root of registry key
        /// </summary>
        private enum RootKey
        {
            /// <summary>
            /// HKCR (For system wide information, e.g. extension name  - class id relation)
            /// GPO relative
            /// </summary>
            HKCR,

            /// <summary>
            /// HKCU (For current user information, such as class id - command relation)
            /// </summary>
            HKCU
        }

        /// <summary>
        /// Registry key for application associating information. Recommended by Microsoft.
        /// </summary>
        private const string fileExtsRegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts";

        /// <summary>
        /// Application registry key name under HKEY_CLASSES_ROOT
        /// </summary>
        private const string applicationsRegKey = "Applications";

        /// <summary>
        /// SupportedTypes registry key name under application key
        /// This key records file types that the application supports.
        /// </summary>
        private const string supportedTypesRegKeyName = "SupportedTypes";

        /// <summary>
        /// OpenWithList registry key name
        /// </summary>
        private const string openWithList = "OpenWithList";

        /// <summary>
        /// OpenWithProgids registry key name
        /// </summary>
        private const string openWithProgids = "OpenWithProgids";

        /// <summary>
        /// WinDesktop側でファイルを罫線で開くために登録したパスを設定する
        /// </summary>
        private const string launchWinAppPath = @"C:\Windows\system32\LaunchWinApp.exe";

        /// <summary>
        /// Command template of evaluated registry key
        /// </summary>
        private static readonly List<string> shellRegKeyFormatList = new List<string>()
            {
                @"{0}\shell\edit\command",
                @"{0}\shell\open\command",
                @"{0}\shell\read\command",
            };

        /// <inheritdoc />
        public IEnumerable<AssociatedFileInfo> GetAssociatedFiles(string extName)
        {
            // Rejects null or empty input before any registry access.
            if (string.IsNullOrEmpty(extName))
            {
                throw new ArgumentException("extName must not be null or empty.");
            }
            var infoList = new List<AssociatedFileInfo>();

            /* Get customized OpenWithList */
            foreach (var info in GetOpenWithListFileInfo(extName))
            {
                // Matches the LaunchWinApp path ignoring case, so entries differing only in letter
                // case are also skipped.
                if (info.Path.Equals(launchWinAppPath, StringComparison.OrdinalIgnoreCase) == true)
                {
                    continue;
                }
                // OpenWithList results are added first, so an identical entry found later through
                // OpenWithProgids is not added a second time and the first order is kept.
                if (!infoList.Any((e) => e.Equals(info)))
                {
                    infoList.Add(info);
                }
            }

            /* Get customized OpenWithProgids */
            foreach (var info in GetOpenWithProgidsFileInfo(extName))
            {
                if (info.Path.Equals(launchWinAppPath, StringComparison.OrdinalIgnoreCase) == true)
                {
                    continue;
                }
                if (!infoList.Any((e) => e.Equals(info)))
                {
                    infoList.Add(info);
                }
            }
            return infoList;
        }
        private IEnumerable<AssociatedFileInfo> GetOpenWithListFileInfo(string extName)
        {
            var infoList = new List<AssociatedFileInfo>();

            // The case-insensitive set merges both sources, so an application listed as "App.exe"
            // and as "app.exe" is looked up once.
            var appKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            appKeys.UnionWith(GetCustomizedOpenWithListAppKeys(extName));
            appKeys.UnionWith(GetBasicOpenWithListAppKeys(extName));

            foreach (var appKey in appKeys)
            {
                foreach (var format in shellRegKeyFormatList)
                {
                    // For appKey "a.exe" and the first format, this reads the default value (name
                    // null) of "Applications\a.exe\shell\edit\command" under HKCR.
                    var shellString = GetValue(string.Format(format, applicationsRegKey + @"\" + appKey), null, RootKey.HKCR) as string;
                    if (string.IsNullOrEmpty(shellString))
                    {
                        continue;
                    }
                    var entityInfo = ParseShellString(shellString);
                    // An entry is kept when it has a path but no argument template; the ProgID
                    // path below requires both.
                    if (string.IsNullOrEmpty(entityInfo.Item1))
                    {
                        continue;
                    }
                    var openedFileInfo = new AssociatedFileInfo(entityInfo.Item1, entityInfo.Item2);
                    if (!infoList.Any((e) => e.Equals(openedFileInfo)))
                    {
                        infoList.Add(openedFileInfo);
                    }
                }
            }
            return infoList;
        }

        private IEnumerable<AssociatedFileInfo> GetOpenWithProgidsFileInfo(string extName)
        {
            var infoList = new List<AssociatedFileInfo>();

            // Unlike OpenWithList, this path has no filtering step and no shared set across
            // sources; GetCustomizedOpenWithProgidsAppKeys already returns a de-duplicated set.
            var appKeys = new List<string>();

            appKeys.AddRange(GetCustomizedOpenWithProgidsAppKeys(extName));

            foreach (var appKey in appKeys)
            {
                foreach (var format in shellRegKeyFormatList)
                {
                    // The ProgID itself is the key under HKCR, so "X.Y" and the open format give
                    // "X.Y\shell\open\command".
                    var shellString = GetValue(string.Format(format, @"" + appKey), null, RootKey.HKCR) as string;
                    if (string.IsNullOrEmpty(shellString))
                    {
                        continue;
                    }
                    var entityInfo = ParseShellString(shellString);
                    // Commands without any text after the executable are skipped here.
                    if (string.IsNullOrEmpty(entityInfo.Item1) || string.IsNullOrEmpty(entityInfo.Item2))
                    {
                        continue;
                    }

                    var openedFileInfo = new AssociatedFileInfo(entityInfo.Item1, entityInfo.Item2);
                    if (!infoList.Any((e) => e.Equals(openedFileInfo)))
                    {
                        infoList.Add(openedFileInfo);
                    }
                }
            }

            return infoList;
        }

        /// <summary>
        /// Collects application names for one extension from two places and keeps only those that
        /// pass IsSupporedCustomizedKey.
        /// </summary>
        private IEnumerable<string> GetCustomizedOpenWithListAppKeys(string extName)
        {
            var appKeyList = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            RootKey rootKey = RootKey.HKCU;
            // extName is inserted into the key path exactly as given, so it must match the
            // registry's own spelling of the extension key.
            string key = fileExtsRegKey + @"\" + extName + @"\" + openWithList;
            // Under HKCU it is the data of each value that names the application; the value names
            // themselves are not used.
            foreach (var name in GetValueNames(key, rootKey))
            {
                string appKey = GetValue(key, name, rootKey) as string;
                if (appKey != null)
                {
                    appKeyList.Add(appKey);
                }
            }

            rootKey = RootKey.HKCR;
            key = extName + @"\" + openWithList;
            // Under HKCR the subkey names are the application names.
            foreach (var appKey in GetSubKeyNames(key, rootKey))
            {
                appKeyList.Add(appKey);
            }

            // Where is lazy, so the SupportedTypes checks query the registry only when the caller
            // enumerates the result.
            return appKeyList.Where((e) => IsSupporedCustomizedKey(e, extName));
        }

        private IEnumerable<string> GetBasicOpenWithListAppKeys(string extName)
        {
            var appKeyList = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            RootKey rootKey = RootKey.HKCR;
            // "*\OpenWithList" holds applications offered for every extension, which is why
            // IsSupportedBasicKey applies a stricter test.
            foreach (var appKey in GetSubKeyNames("*" + @"\" + openWithList, rootKey))
            {
                appKeyList.Add(appKey);
            }

            return appKeyList.Where((e) => IsSupportedBasicKey(e, extName));
        }

        private bool IsSupporedCustomizedKey(string appKey, string extName)
        {
            RootKey rootKey = RootKey.HKCR;
            string key = applicationsRegKey + @"\" + appKey;
            if (KeyExists(key, rootKey))
            {
                key += @"\" + supportedTypesRegKeyName;
                // The application must exist under Applications; with no SupportedTypes key it is
                // accepted, otherwise SupportedTypes must hold a value named extName, compared
                // ignoring case.
                return !KeyExists(key, rootKey) || GetValueNames(key, rootKey).Any((e) => string.Equals(e, extName, StringComparison.OrdinalIgnoreCase));
            }
            return false;
        }

        private bool IsSupportedBasicKey(string appKey, string extName)
        {
            RootKey rootKey = RootKey.HKCR;
            string key = applicationsRegKey + @"\" + appKey;
            if (KeyExists(key, rootKey))
            {
                key += @"\" + supportedTypesRegKeyName;
                // An explicit listing is required: a missing SupportedTypes key gives an empty
                // name array, so the result is false.
                return (GetValueNames(key, rootKey).Any((e) => string.Equals(e, extName, StringComparison.OrdinalIgnoreCase)));
            }
            return false;
        }

        private IEnumerable<string> GetCustomizedOpenWithProgidsAppKeys(string extName)
        {
            var appKeyList = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            RootKey rootKey = RootKey.HKCU;
            string key = fileExtsRegKey + @"\" + extName + "\\" + openWithProgids;
            // As with OpenWithList, the HKCU entries carry the ProgID in each value's data.
            foreach (var name in GetValueNames(key, rootKey))
            {
                string appKey = GetValue(key, name, rootKey) as string;
                if (appKey != null)
                {
                    appKeyList.Add(appKey);
                }
            }

            rootKey = RootKey.HKCR;
            key = extName + "\\" + openWithProgids;
            // Under HKCR the value names themselves are the ProgIDs, and their data is not read.
            foreach (var name in GetValueNames(key, rootKey))
            {
                appKeyList.Add(name);
            }
            return appKeyList;
        }

        /// <summary>
        /// A quoted string like "C:\A\a.exe" /e "%1" yields path C:\A\a.exe and template /e "{0}";
        /// an unquoted "a.exe %1" splits at the first space into a.exe and {0}.
        /// </summary>
        private Tuple<string, string> ParseShellString(string shellString)
        {
            // Every parsed command is logged, and the call blocks until the log write completes.
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "ShellString = " + shellString).Wait();
            string dquot = "\"";
            string space = " ";
            string comment = "%1";
            string filePath = string.Empty;
            string subCommand = string.Empty;

            try
            {
                if (shellString.StartsWith(dquot))
                {
                    int endIndex = shellString.IndexOf(dquot, 1);
                    filePath = shellString.Substring(1, endIndex - 1);
                    // Assumes one separator character follows the closing quote; the template
                    // starts one character after it.
                    int spaceIndex = endIndex + 1;
                    // A template is taken only when text remains after that separator; a string
                    // ending at the closing quote gives an empty template.
                    if (spaceIndex < shellString.Count() - 1)
                    {
                        subCommand = shellString.Substring(spaceIndex + 1).Replace(comment, "{0}");
                    }
                }
                else
                {
                    int spaceIndex = shellString.IndexOf(space);
                    if (spaceIndex < 0)
                    {
                        filePath = shellString;
                    }
                    else
                    {
                        filePath = shellString.Substring(0, spaceIndex);
                        // Every %1 in the remainder becomes {0}, turning it into a string.Format
                        // template for the file path.
                        subCommand = shellString.Substring(spaceIndex + 1).Replace(comment, "{0}");
                    }
                }
            }
            catch (Exception e)
            {
                // On any parse exception, the error is logged and whatever was assigned so far is
                // returned, which is empty strings if nothing was set.
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Error, "{0}", 8, null, LogOutput.ObjectContainer(e)).Wait();
            }
            return new Tuple<string, string>(filePath, subCommand);
        }

        /// <inheritdoc />
        public bool IsRundll32Exe(string filePath)
        {
            // Both conditions are required: the file must exist, and its upper-cased path must
            // contain RUNDLL32.EXE.
            if (File.Exists(filePath) == false || filePath.ToUpper().Contains("RUNDLL32.EXE") == false)
            {
                return false;
            }
            return true;
        }

        /// <inheritdoc />
        public string GetRundll32EntityFilePath(string value)
        {
            // Returns only the executable part of the command; the argument template is discarded.
            return ParseShellString(value).Item1;
        }

        /// <summary>
        /// Get Value of specific key
        /// </summary>
        /// <param name="key">Key path</param>
        /// <param name="name">Name of value</param>
        /// <param name="rootKey">Key for accessing registry</param>
        /// <returns>key value</returns>
        private static object GetValue(string key, string name, RootKey rootKey)
        {
            // Each helper opens and disposes its own subkey; OpenSubKey gives null for a missing
            // key, which becomes a null result here.
            using (var regKey = GetRootRegistryKey(rootKey).OpenSubKey(key))
            {
                if (regKey != null)
                {
                    return regKey.GetValue(name);
                }
                return null;
            }
        }

        /// <summary>
        /// Get sub-keys of specified key
        /// </summary>
        /// <param name="key">Key path</param>
        /// <param name="rootKey">Key for accessing registry</param>
        /// <returns>Sub-key names</returns>
        private static string[] GetSubKeyNames(string key, RootKey rootKey)
        {
            using (var regKey = GetRootRegistryKey(rootKey).OpenSubKey(key))
            {
                if (regKey != null)
                {
                    return regKey.GetSubKeyNames();
                }
                // An empty array lets callers iterate without a null check when the key is absent.
                return new string[]
                {
                };
            }
        }

        /// <summary>
        /// Get value names under specific key
        /// </summary>
        /// <param name="key">Key path</param>
        /// <param name="rootKey">Key for accessing registry</param>
        /// <returns>Value names</returns>
        private static string[] GetValueNames(string key, RootKey rootKey)
        {
            using (var regKey = GetRootRegistryKey(rootKey).OpenSubKey(key))
            {
                if (regKey != null)
                {
                    return regKey.GetValueNames();
                }
                return new string[]
                {
                };
            }
        }

        private static bool KeyExists(string key, RootKey rootKey)
        {
            using (var regKey = GetRootRegistryKey(rootKey).OpenSubKey(key))
            {
                // Only opens the key to test for its existence, and disposes it right away.
                return regKey != null;
            }
        }

        /// <summary>
        /// Get root registry key
        /// </summary>
        /// <param name="rootKey">Key for accessing registry</param>
        /// <returns>Root registry key</returns>
        private static RegistryKey GetRootRegistryKey(RootKey rootKey)
        {
            // HKCR maps to Registry.ClassesRoot and HKCU to Registry.CurrentUser; any other value
            // throws.
            switch (rootKey)
            {
                case RootKey.HKCR:
                    return Registry.ClassesRoot;
                case RootKey.HKCU:
                    return Registry.CurrentUser;
                default:
                    throw new ArgumentException("Invalid rootKey type.");
            }
        }
    }
}
