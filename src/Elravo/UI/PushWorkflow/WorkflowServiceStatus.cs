using System.IO.Pipes;
namespace Elravo.UI.PushWorkflow
{
    /// <summary>
    /// Values are single bytes. Codes from 0x80 upward are failures, with the 0x80 and 0xC0 groups
    /// kept separate, so new codes should follow the same grouping.
    /// </summary>
    public enum WorkflowServiceStatus : byte
    {
        /// <summary>
        /// 正常終了
        /// </summary>
        Success = 0x00,
        /// <summary>
        /// 異常終了
        /// </summary>
        ErrorGeneral = 0x80,
        /// <summary>
        /// アイテムが見つからない
        /// </summary>
        ErrorNotFoundItem = 0x81,
        /// <summary>
        /// 実行前処理失敗
        /// </summary>
        ErrorPreexecution = 0x82,
        /// <summary>
        /// プロトコル不正
        /// </summary>
        ErrorInvalidProtocol = 0xC0,
        /// <summary>
        /// 接続失敗
        /// </summary>
        ErrorServiceNotFound = 0xC1,
        /// <summary>
        /// 接続失敗(機器の
        /// </summary>
        ErrorConnectionFailure = 0xC2,
    }
}
