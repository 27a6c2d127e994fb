/*
 * Reads per-model entries under a BrMfInfo key in HKLM to tell whether a device with a given
 * serial number is registered and to fetch its stored IP address or USB device ID. Every lookup
 * first lists the model subkeys, using the WOW6432Node path in a 64-bit process, then reopens each
 * model key and compares its SerialNO value exactly and case-sensitively.
 */
using Microsoft.Win32;
using Elravo.UI.Core.Services;
using System;

namespace Elravo.UI.Wpf.Services
{
    public class IntegrationInstalledCheckService : IIntegrationInstalledCheckService
    {
        /// <summary>
        /// Model subkeys live under this key; the 64-bit variant reaches the 32-bit registry view
        /// through the WOW6432Node path.
        /// </summary>
        private const string brMfInfoRegistryKey32 = @"SOFTWARE\Rendatix\Rendatix MFL-Pro\BrMfInfo";
        private const string brMfInfoRegistryKey64 = @"SOFTWARE\WOW6432Node\Rendatix\Rendatix MFL-Pro\BrMfInfo";
        private const string serialNoKeyName = "SerialNO";
        private const string ipAddressKeyName = "IpAddress";
        private const string usbPIDKeyName = "USBPID";

        /// <summary>
        /// Markers for parsing a USBPID value such as "USB\Vid_1A2B&amp;Pid_3C4D\5": the value must
        /// contain "USB", and fields starting with "Vid_" or "Pid_" (case-sensitive) hold the IDs.
        /// </summary>
        private const string matchingDeviceIdUsb = "USB";
        private const string matchingDeviceIdVid = "Vid_";
        private const string matchingDeviceIdPid = "Pid_";

        public bool CheckIntegrationInstalled(string serialNumber)
        {
            foreach (string modelName in GetBrMfInfoSubKeyNames())
            {
                // A model without SerialNO yields null, which equals only a null serialNumber; the
                // first equal serial returns true.
                string registredSerialNo = GetSerialNOValue(modelName);

                if (serialNumber == registredSerialNo)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// シリアル番号から接続情報（USB/Network）を取得する
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="viaNetwork"></param>
        /// <returns></returns>
        public (string vid, string pid, string? ipAddress) GetConnectionInformation(string serialNumber, bool viaNetwork)
        {
            var vid = string.Empty;
            var pid = string.Empty;
            var ipAddress = string.Empty;

            // Gets the first model with this serial whose IP (network) or USB device ID (USB) is
            // set, or null.
            var deviceInfo = GetTargetModelConnectionInfo(GetBrMfInfoSubKeyNames(), serialNumber, viaNetwork);

            // In network mode ipAddress becomes that value or null and vid and pid stay empty; in
            // USB mode ipAddress stays empty, and vid and pid stay empty when nothing was found.
            if (viaNetwork)
            {
                ipAddress = deviceInfo;
            }
            else if (deviceInfo != null)
            {
                // Splitting on '&' and '\' isolates each ID field; e.g. "USB\Vid_1A2B&Pid_3C4D\5"
                // gives "USB", "Vid_1A2B", "Pid_3C4D", "5", so vid is "1A2B" and pid is "3C4D". A
                // later field with the same prefix overwrites an earlier one.
                var macthingDeviceIdFields = deviceInfo.Split(new[] { '&', '\\' });
                foreach (var field in macthingDeviceIdFields)
                {
                    if (field.StartsWith(matchingDeviceIdVid))
                    {
                        vid = GetID(field, '_');
                    }
                    else if (field.StartsWith(matchingDeviceIdPid))
                    {
                        pid = GetID(field, '_');
                    }
                }
            }

            return (vid, pid, ipAddress);
        }

        private static string GetID(string param, char separator)
        {
            // Returns the text between the first and any second separator, e.g. "Vid_1A2B" gives
            // "1A2B"; null input or no separator gives an empty string.
            var fields = param?.Split(separator);
            if (fields == null || fields.Length < 2) return string.Empty;
            return fields[1];
        }

        /// <summary>
        /// BrMfInfo 配下の SubKeyNames を配列で取得する
        /// HKLM\SOFTWARE\(WOW6432Node)\Brother\Rendatix MFL-Pro\BrMfInfo
        /// </summary>
        /// <returns></returns>
        private static string[] GetBrMfInfoSubKeyNames()
        {
            // An absent BrMfInfo key gives an empty array, so callers simply loop zero times.
            string key = System.Environment.Is64BitProcess ? brMfInfoRegistryKey64 : brMfInfoRegistryKey32;
            using (RegistryKey lmKey = Registry.LocalMachine)
            {
                string[] modelList = new string[0];
                RegistryKey? bmfInfoRegistryKey = lmKey.OpenSubKey(key);
                if (bmfInfoRegistryKey != null)
                {
                    modelList = bmfInfoRegistryKey.GetSubKeyNames();
                    bmfInfoRegistryKey.Close();
                }
                return modelList;
            }
        }

        /// <summary>
        /// BrMfInfo\<modelName>\SerialNoキーの値を取得する
        /// HKLM\SOFTWARE\(WOW6432Node)\Brother\Rendatix MFL-Pro\BrMfInfo\<modelName>
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        private static string GetSerialNOValue(string modelName)
        {
            string? serialNO = null;

            string key = System.Environment.Is64BitProcess ? brMfInfoRegistryKey64 : brMfInfoRegistryKey32;
            using (RegistryKey lmKey = Registry.LocalMachine)
            {
                RegistryKey? bmfInfoRegistryKey = lmKey.OpenSubKey(key + @"\" + modelName);
                if (bmfInfoRegistryKey != null)
                {
                    // A missing model key or SerialNO value leaves null, which the caller compares
                    // directly.
                    serialNO = (string?)bmfInfoRegistryKey.GetValue(serialNoKeyName);
                    bmfInfoRegistryKey.Close();
                }
                return serialNO;
            }
        }

        /// <summary>
        /// 指定したモデル名配列のうちSerialNO配下の値が同じ場合接続情報を返す
        /// </summary>
        /// <param name="modelList">対象のモデル名配列</param>
        /// <param name="targetSerialNumber">対象のSerialNO</param>
        /// <param name="viaNetwork">ネットワーク経由の場合true</param>
        /// <returns></returns>
        private static string? GetTargetModelConnectionInfo(string[] modelList, string targetSerialNumber, bool viaNetwork)
        {
            string key = System.Environment.Is64BitProcess ? brMfInfoRegistryKey64 : brMfInfoRegistryKey32;
            using (RegistryKey lmKey = Registry.LocalMachine)
            {
                foreach (var modelName in modelList)
                {
                    using (RegistryKey? bmfInfoRegistryKey = lmKey.OpenSubKey(key + @"\" + modelName))
                    {
                        if (bmfInfoRegistryKey != null)
                        {
                            // Models whose SerialNO is not this serial or not a string are
                            // skipped, as are matching models lacking a non-empty IpAddress or a
                            // USBPID string containing "USB", so a later model with the same
                            // serial can still supply the data.
                            if (bmfInfoRegistryKey.GetValue(serialNoKeyName) as string != targetSerialNumber) continue;

                            if (viaNetwork)
                            {
                                var ipAddress = bmfInfoRegistryKey.GetValue(ipAddressKeyName) as string;
                                if (string.IsNullOrEmpty(ipAddress)) continue;
                                return ipAddress;
                            }
                            else
                            {
                                if (!(bmfInfoRegistryKey.GetValue(usbPIDKeyName) is string usbPid) || !usbPid.Contains(matchingDeviceIdUsb)) continue;
                                return usbPid;
                            }
                        }
                    }
                }
            }

            return null;
        }


    }
}
