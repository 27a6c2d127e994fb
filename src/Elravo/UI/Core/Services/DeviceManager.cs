/*
 * Keeps an in-memory list of device records and mirrors each record to its own binary file in one
 * folder. The constructor loads every .dev file in name order and drops unreadable ones. Devices
 * are matched by a key built from the unique ID, or from the model name plus the serial number. A
 * save replaces or appends the list entry under a lock, stamps the app version and serializes on
 * the caller's thread. The file is then written by a background task through a temporary file. The
 * lock guards only the list, not the files.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using MvvmCross.Platform;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 使ったことのあるデバイスの記録を、デバイスごとのファイルに保存して管理する
    /// </summary>
    public class DeviceManager
    {
        /// <summary>
        /// Temporary files get .tmp appended after this extension, so they end in .tmp and are not
        /// read at load.
        /// </summary>
        private const string Extension = ".dev";

        private readonly string directory;
        /// <summary>
        /// After construction, every access locks on this list itself, and the public getter hands
        /// out copies.
        /// </summary>
        private readonly List<DeviceContext> deviceHistoryList = new List<DeviceContext>();

        /// <summary>
        /// 保存先のフォルダから記録を読み込む(読めないファイルは飛ばす)
        /// </summary>
        public DeviceManager(string directory)
        {
            this.directory = directory;
            // Creates the folder if it is missing, so a first run starts with an empty list.
            Directory.CreateDirectory(directory);
            // Sorting the paths keeps the load order, and so the list order, the same from run to
            // run.
            foreach (var file in Directory.GetFiles(directory, "*" + Extension).OrderBy(f => f))
            {
                try
                {
                    // Any exception while reading or parsing skips that file but leaves it on
                    // disk, so it is read again at the next start.
                    deviceHistoryList.Add(Read(File.ReadAllBytes(file)));
                }
                catch (System.Exception)
                {
                    // 壊れた記録は使わない
                }
            }
        }

        /// <summary> 使ったことのあるデバイス </summary>
        public IReadOnlyList<DeviceContext> DeviceHistoryList
        {
            get
            {
                lock (deviceHistoryList)
                {
                    // Returns a snapshot, so callers can iterate over it while other threads save
                    // or remove records.
                    return deviceHistoryList.ToList();
                }
            }
        }

        /// <summary> 選択中のデバイス </summary>
        public DeviceContext CurrentDevice { get; set; }

        /// <summary>
        /// デバイスの記録を返す。記録がなければ新しい記録(まだ保存しない)
        /// </summary>
        public DeviceContext GetDeviceContext(DeviceInfoCapability deviceInfo)
        {
            lock (deviceHistoryList)
            {
                // A match returns the stored instance itself, so the caller's changes show in the
                // list even before they are saved.
                return deviceHistoryList.FirstOrDefault(c => IsSameDevice(c.DeviceInfoCapability, deviceInfo)) ?? new DeviceContext(deviceInfo);
            }
        }

        /// <summary>
        /// 記録を保存する。初めてのデバイスなら一覧に加える
        /// </summary>
        public Task SaveDeviceContextAsync(DeviceContext context)
        {
            // The update path already appends a record when no match is found, so saving and
            // updating are the same.
            return UpdateDeviceContextAsync(context);
        }

        /// <summary>
        /// 一覧の同じデバイスの記録をこの記録に置き換えて保存する
        /// </summary>
        public Task UpdateDeviceContextAsync(DeviceContext context)
        {
            lock (deviceHistoryList)
            {
                var index = deviceHistoryList.FindIndex(c => IsSameDevice(c.DeviceInfoCapability, context.DeviceInfoCapability));
                if (index < 0)
                {
                    deviceHistoryList.Add(context);
                }
                else
                {
                    // After this, later lookups return the saved object itself.
                    deviceHistoryList[index] = context;
                }
            }
            // TryResolve lets saving go ahead when no application information service is
            // registered; the stored version then stays as it was.
            if (Mvx.TryResolve<IApplicationInformationService>(out var applicationInformation))
            {
                context.AppVersion = applicationInformation.GetVersion();
            }
            // Serialized on the calling thread and before the version is stamped into the bytes,
            // so later changes to the context do not alter what the background task writes.
            var bytes = Write(context);
            return Task.Run(() =>
            {
                var path = GetFilePath(context.DeviceInfoCapability);
                // Writing to a temporary file first keeps the old .dev file whole if the write
                // fails. File.Move does not overwrite an existing file, which is why the old file
                // is deleted first.
                var temporary = path + ".tmp";
                File.WriteAllBytes(temporary, bytes);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                File.Move(temporary, path);
            });
        }

        /// <summary>
        /// 記録を一覧から除き、そのファイルを消す
        /// </summary>
        public void RemoveDeviceContext(DeviceContext context)
        {
            lock (deviceHistoryList)
            {
                deviceHistoryList.RemoveAll(c => IsSameDevice(c.DeviceInfoCapability, context.DeviceInfoCapability));
            }
            // The file is deleted even when no list entry matched; File.Delete does nothing when
            // the file does not exist.
            File.Delete(GetFilePath(context.DeviceInfoCapability));
        }

        /// <summary>
        /// 記録のすべてをファイルの形にする: 記述子はそれぞれの長さと内容(無ければ長さ -1)、続いてフラグ、日時、アプリのバージョン
        /// </summary>
        private static byte[] Write(DeviceContext context)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // This order is the file format. Read must consume the same seven messages, seven
                // flags, the date and the version in the same sequence. Changing it makes existing
                // files unreadable, and unreadable files are skipped at load.
                foreach (var message in new[] { context.DeviceInfoCapability?.ToByteArray(), context.ScanCapability?.ToByteArray(), context.PrintCapability?.ToByteArray(),
                    context.ServiceInformation?.ToByteArray(), context.ScanActionSetting?.ToByteArray(), context.ButtonRegistrationSettingInfo?.ToByteArray(), context.PushScanSettingInfo?.ToByteArray() })
                {
                    // Length -1 marks a null message, which differs from 0 for a present but empty
                    // one. For example, a null ScanCapability writes the four bytes of -1 and no
                    // payload.
                    writer.Write(message?.Length ?? -1);
                    writer.Write(message ?? new byte[0]);
                }
                foreach (var flag in new[] { context.IsSerialNumberNeverConnectedBefore, context.IsSerialNumberNeverConnectedViaNetworkBefore, context.IsServiceIntroductionShow,
                    context.IsFirmwareUpdate, context.IsJustImported, context.IsWatching, context.IsBocBolLinked })
                {
                    writer.Write(flag);
                }
                // ToBinary keeps the DateTimeKind, so FromBinary restores the same value; MinValue
                // means the update was never refused.
                writer.Write(context.FirmwareUpdateRejectedDate.ToBinary());
                // A null version is stored as an empty string, so it reads back as empty rather
                // than null.
                writer.Write(context.AppVersion ?? "");
                return stream.ToArray();
            }
        }

        /// <summary> Write で書いた記録を読む </summary>
        private static DeviceContext Read(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                // Reads one length-prefixed message; a negative length gives null without calling
                // the parser.
                T Message<T>(System.Func<byte[], T> parse) where T : class
                {
                    var length = reader.ReadInt32();
                    return length < 0 ? null : parse(reader.ReadBytes(length));
                }
                // Object-initializer assignments run in the order written, which matches Write;
                // the constructor argument, the device info, is read first.
                return new DeviceContext(Message(DeviceInfoCapability.ParseFrom))
                {
                    ScanCapability = Message(ScanCapability.ParseFrom),
                    PrintCapability = Message(PrintCapability.ParseFrom),
                    ServiceInformation = Message(ServiceInformation.ParseFrom),
                    ScanActionSetting = Message(ScanActionSetting.ParseFrom),
                    ButtonRegistrationSettingInfo = Message(ButtonRegistrationSettingInfo.ParseFrom),
                    PushScanSettingInfo = Message(PushScanSettingInfo.ParseFrom),
                    IsSerialNumberNeverConnectedBefore = reader.ReadBoolean(),
                    IsSerialNumberNeverConnectedViaNetworkBefore = reader.ReadBoolean(),
                    IsServiceIntroductionShow = reader.ReadBoolean(),
                    IsFirmwareUpdate = reader.ReadBoolean(),
                    IsJustImported = reader.ReadBoolean(),
                    IsWatching = reader.ReadBoolean(),
                    IsBocBolLinked = reader.ReadBoolean(),
                    FirmwareUpdateRejectedDate = System.DateTime.FromBinary(reader.ReadInt64()),
                    AppVersion = reader.ReadString(),
                };
            }
        }

        private static bool IsSameDevice(DeviceInfoCapability a, DeviceInfoCapability b)
        {
            // Both infos must be non-null, because GetKey reads their fields directly.
            return GetKey(a) == GetKey(b);
        }

        /// <summary> デバイスを見分けるキー(固有IDがなければ機種名とシリアル番号) </summary>
        private static string GetKey(DeviceInfoCapability deviceInfo)
        {
            // An empty or null unique ID falls back to a joined key; for example, model X1 with
            // serial S9 gives the key X1_S9.
            return string.IsNullOrEmpty(deviceInfo.UniqueId) ? deviceInfo.ModelName + "_" + deviceInfo.SerialNumber : deviceInfo.UniqueId;
        }

        private string GetFilePath(DeviceInfoCapability deviceInfo)
        {
            // Characters that are not allowed in file names become '_', so a file name can differ
            // from its key; for example, the key a/b is stored as a_b.dev.
            var name = string.Concat(GetKey(deviceInfo).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            return Path.Combine(directory, name + Extension);
        }
    }
}
