/*
 * Builds the feature customization settings by first reading a JSON file from the user application
 * data directory and then overlaying values found under a key in the local-machine registry.
 * LoadSetting drives this sequence. Deserialize never throws and falls back to a new default
 * object. UpdateSettings copies matching registry values onto that same object by property name,
 * using reflection. If the registry overlay fails, the object from the file is returned, still
 * holding any values applied before the failure. Serialize writes the object back as JSON to the
 * same path and swallows any error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using Microsoft.Win32;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class FeatureCustomizeSettingService : IFeatureCustomizeSettingService
    {
        /// <summary>
        /// File name, with no extension, that GetSettingFilePath joins to the user application data
        /// directory.
        /// </summary>
        private const string settingFileName = "FeatureCustomizeSetting";

        public FeatureCustomizeSetting LoadSetting(IDataStoreService service)
        {
            FeatureCustomizeSetting setting = Deserialize(service);
            // UpdateSettings returns null only after catching an exception. It edits the same
            // instance, so this fallback still carries any registry values applied before the
            // failure.
            return UpdateSettings(setting) ?? setting;
        }

        private static FeatureCustomizeSetting UpdateSettings(FeatureCustomizeSetting setting)
        {
            try
            {
                // Each registry value name is matched to a public property with exactly that name;
                // names with no such property are skipped. If the key does not exist, the loop
                // runs zero times and setting is returned unchanged.
                foreach ((string key, object value, RegistryValueKind kind) in EnumerateRegistry("SOFTWARE\\Rendatix\\IPS\\FeatureCustomizeSetting"))
                {
                    PropertyInfo propertyInfo = typeof(FeatureCustomizeSetting).GetProperty(key);
                    if (propertyInfo != null)
                    {
                        switch (Type.GetTypeCode(propertyInfo.PropertyType))
                        {
                            case TypeCode.Boolean:
                                // The cast expects a string registry value. A value of another
                                // kind, such as a DWORD, throws InvalidCastException here, and the
                                // outer catch turns that into a null result.
                                string strV = (string)value;
                                if (strV != null)
                                {
                                    // The check ignores letter case, so "true" and "True" both
                                    // give true, while text such as "1" or "yes" gives false.
                                    propertyInfo?.SetValue(setting, strV.ToUpper().Contains("TRUE") ? true : false);
                                }
                                break;
                            case TypeCode.String:
                                // The as cast yields null for a value that is not a string, so the
                                // property is cleared rather than throwing.
                                propertyInfo?.SetValue(setting, value as string);
                                break;
                            default:
                                // A property of any other type aborts the whole overlay. The catch
                                // below receives the exception, so registry values after this one
                                // are not applied either.
                                throw new ArgumentOutOfRangeException($"{key} - {value} - {kind} is not supported");
                        }
                    }
                }
                return setting;
            }
            catch (Exception exception)
            {
                // The log write is not awaited; null is returned at once so that LoadSetting falls
                // back to the deserialized object.
                LogOutput.LogWriteAsync(LogOutput.Event.SystemError, $"Fail to update from registry", 8u, null, new object[] { exception }).ConfigureAwait(false);
                return null;
            }
        }

        /// <summary>
        /// This is a lazy iterator. The key is opened read-only under HKEY_LOCAL_MACHINE on the
        /// first MoveNext, and it is disposed when enumeration ends or the caller leaves its loop,
        /// including by an exception.
        /// </summary>
        private static IEnumerable<(string name, object value, RegistryValueKind valueKind)> EnumerateRegistry(string keyPath)
        {
            using (var regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath))
            {
                if (regKey != null)
                {
                    var valueNames = regKey.GetValueNames();
                    foreach (string valueName in valueNames)
                    {
                        // The value and its kind are read separately for each name, so
                        // UpdateSettings can report the kind in its error message.
                        yield return (valueName, regKey.GetValue(valueName), regKey.GetValueKind(valueName));
                    }
                }
            }
        }

        private static FeatureCustomizeSetting Deserialize(IDataStoreService service)
        {
            try
            {
                string filePath = GetSettingFilePath(service);
                if (File.Exists(filePath))
                {
                    // Reads the whole file as UTF-8 text, then re-encodes it to bytes so the JSON
                    // serializer can read from memory.
                    using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(File.ReadAllText(filePath, Encoding.UTF8))))
                    {
                        // If the JSON fails to parse, the catch below swallows the error and
                        // execution falls through to a default object.
                        return new DataContractJsonSerializer(typeof(FeatureCustomizeSetting)).ReadObject(stream) as FeatureCustomizeSetting;
                    }
                }
            }
            catch
            {
                // ignored because the user is able to set the application settings from settings dialog
            }

            // Reached when the service is null (the null path makes File.Exists return false),
            // when the file is missing, or when reading failed.
            return new FeatureCustomizeSetting();
        }

        /// <summary>
        /// Serializes into memory first, then overwrites the file in one write. If the service is
        /// null, the null path makes the StreamWriter throw, and the catch swallows that.
        /// </summary>
        private static void Serialize(IDataStoreService service, FeatureCustomizeSetting setting)
        {
            try
            {
                string filePath = GetSettingFilePath(service);
                using (var stream = new MemoryStream())
                {
                    var serializer = new DataContractJsonSerializer(typeof(FeatureCustomizeSetting));
                    serializer.WriteObject(stream, setting);
                    var jsonData = Encoding.UTF8.GetString(stream.ToArray());

                    // Passing false overwrites any existing file instead of appending to it.
                    using (var file = new StreamWriter(filePath, false))
                    {
                        file.Write(jsonData);
                    }
                }
            }
            catch
            {
                // ignored because the user is able to set the application settings from settings dialog
            }
        }

        /// <summary>
        /// A null service gives a null path, which Deserialize treats as "no file".
        /// </summary>
        private static string GetSettingFilePath(IDataStoreService service)
        {
            if (service == null)
            {
                return null;
            }

            return Path.Combine(service.GetUserApplicationDataDirectory().Path, settingFileName);
        }
    }
}
