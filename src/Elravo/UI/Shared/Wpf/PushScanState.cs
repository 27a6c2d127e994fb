/*
 * Reports the status of a push scan or workflow run, keyed by request ID. It holds display text,
 * model, page count, output folder, progress state and scan kind, and round-trips as JSON through
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace Elravo.UI.Shared.Wpf
{
    /// <summary>
    /// スキャン(ワークフロー)の状態の知らせ
    /// </summary>
    public class PushScanState
    {
        /// <summary>
        /// Written to JSON as integers, so the member order is part of the message format shared by
        /// sender and receiver.
        /// </summary>
        public enum StateType
        {
            Wait,
            InProgress,
            Completed,
            Error,
        }

        /// <summary> 何のスキャンか </summary>
        public enum EventType
        {
            File,
            Image,
            Ocr,
            Email,
            WorkflowFile,
            WorkflowOther,
        }

        /// <summary> 知らせる要求の ID </summary>
        public string ID { get; set; }
        public string AppName { get; set; }
        public string MessageTitle { get; set; }
        public string MessageBody { get; set; }
        public string ModelName { get; set; }
        public int PageCount { get; set; }

        /// <summary> 保存したフォルダ </summary>
        public string OutputDirectoryPath { get; set; }

        public StateType State { get; set; }
        public EventType Event { get; set; }

        public static string Serialize(PushScanState state) => JsonConvert.SerializeObject(state);

        /// <summary>
        /// The JSON text null deserializes to null; properties missing from the JSON keep their
        /// defaults, such as State Wait and PageCount 0.
        /// </summary>
        public static PushScanState Deserialize(string json) => JsonConvert.DeserializeObject<PushScanState>(json);
    }
}
