using Newtonsoft.Json;

namespace Elravo.UI.Shared.Wpf
{
    /// <summary>
    /// パイプで送るもの: 種類と、その種類の JSON
    /// </summary>
    public class SHCNamedPipeDataObject
    {
        /// <summary>
        /// 送るものの種類
        /// </summary>
        public enum DataTypeEnum
        {
            /// <summary> デバイスのボタンからのスキャン(PushScanCommand) </summary>
            PushScanCommand = 0,

            /// <summary> スキャンの状態の知らせ(PushScanState) </summary>
            PushScanState = 1,

            /// <summary> ワークフローのファイルの実行(RequestCommand&lt;string&gt;) </summary>
            WorkflowCommand = 2,

            /// <summary> プッシュワークフローの実行(RequestCommand&lt;string&gt;) </summary>
            PushWorkflowCommand = 3,

            /// <summary> デバイスのボタンに登録したワークフローの実行(RequestCommand&lt;ButtonWorkflowParam&gt;) </summary>
            ButtonWorkflowCommand = 4,
        }

        public DataTypeEnum DataType { get; set; }

        /// <summary> 種類ごとの JSON </summary>
        public string Data { get; set; }

        public static string Serialize(SHCNamedPipeDataObject dataObject) => JsonConvert.SerializeObject(dataObject);

        public static SHCNamedPipeDataObject Deserialize(string json) => JsonConvert.DeserializeObject<SHCNamedPipeDataObject>(json);
    }
}
