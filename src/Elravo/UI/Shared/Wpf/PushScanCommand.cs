/*
 * Carries a device-button scan request: an ID, whether to start or cancel, and the event option
 * string, converted to and from JSON with Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace Elravo.UI.Shared.Wpf
{
    /// <summary>
    /// デバイスのボタンからのスキャンの要求
    /// </summary>
    public class PushScanCommand
    {
        /// <summary>
        /// With no enum converter, Newtonsoft writes these as numbers, so reordering the members
        /// changes what a sent message means.
        /// </summary>
        public enum CommandType
        {
            StartScan,
            CancelScan,
        }

        /// <summary> 要求の ID(取り消しにも使う) </summary>
        public string ID { get; set; }

        public CommandType Command { get; set; }

        /// <summary> スキャンのイベントのオプション("/StiDevice:... /StiEvent:...") </summary>
        public string Option { get; set; }

        public static string Serialize(PushScanCommand command) => JsonConvert.SerializeObject(command);

        public static PushScanCommand Deserialize(string json) => JsonConvert.DeserializeObject<PushScanCommand>(json);
    }
}
