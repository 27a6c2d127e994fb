/*
 * Defines the reasons an induction from a notice can fail and the parameter set used to induce the
 * user to a service. Serialize and Deserialize round-trip that parameter set through UTF-8 JSON
 * with DataContractJsonSerializer, so Deserialize expects text shaped like Serialize's output.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Elravo.Functions.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// お知らせから誘導できなかった理由(同じ理由の別の書き方は同じ値にする)
    /// </summary>
    public enum InduceError
    {
        None,
        /// <summary>
        /// NoError is an alias of None, so both names give the same value.
        /// </summary>
        NoError = None,
        Darkmode,
        Usb,
        Offline,
        NetworkError,
        /// <summary>
        /// The two names below share NetworkError's value, so a switch may list only one of the
        /// three.
        /// </summary>
        NoNetwork = NetworkError,
        NotConnectToNetwork = NetworkError,
    }

    /// <summary>
    /// お知らせやブックマークからサービスに誘導するときの指定(JSON でファイルに置ける)
    /// </summary>
    public class InduceParam
    {
        /// <summary> 誘導の仕方(BehaviorWhenInduce の番号) </summary>
        public int Behavior { get; set; }

        /// <summary> 誘導したお知らせ(ブックマークからなら空) </summary>
        public string OfferingId { get; set; }

        public string IntentId { get; set; }

        /// <summary> どこから開いたか(ログに書く) </summary>
        public string OpenFrom { get; set; }

        /// <summary> 誘導するデバイスの状態 </summary>
        public DeviceStatus DeviceStatus { get; set; }

        public static string Serialize(InduceParam induceParam)
        {
            using (var stream = new MemoryStream())
            {
                // The JSON serializer writes UTF-8 by default, which is why the buffer is decoded
                // with Encoding.UTF8.
                new DataContractJsonSerializer(typeof(InduceParam)).WriteObject(stream, induceParam);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static InduceParam Deserialize(string json)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                // ReadObject throws on malformed JSON, and a null json throws earlier inside
                // GetBytes.
                return (InduceParam)new DataContractJsonSerializer(typeof(InduceParam)).ReadObject(stream);
            }
        }
    }
}
