using Newtonsoft.Json;

namespace Elravo.UI.Shared.Wpf
{
    /// <summary>
    /// ワークフローの実行や取り消しの要求
    /// </summary>
    public class RequestCommand<T>
    {
        public enum CommandType
        {
            Start,
            Cancel,
        }

        /// <summary> 要求の ID(取り消しにも使う) </summary>
        public string ID { get; set; }

        public CommandType Command { get; set; }

        /// <summary> 要求の中身(ワークフローのファイルのパス、ボタンのワークフロー、...) </summary>
        public T Param { get; set; }

        public static string Serialize(RequestCommand<T> command) => JsonConvert.SerializeObject(command);

        public static RequestCommand<T> Deserialize(string json) => JsonConvert.DeserializeObject<RequestCommand<T>>(json);
    }

    /// <summary>
    /// デバイスのボタンに登録したワークフローの実行の中身
    /// </summary>
    public class ButtonWorkflowParam
    {
        /// <summary> 押されたボタン </summary>
        public int ButtonNumber { get; set; }

        /// <summary> デバイス(機種名) </summary>
        public string Device { get; set; }

        public string SerialNumber { get; set; }

        /// <summary> ネットワークでつながっている </summary>
        public bool ViaNetwork { get; set; }
    }
}
