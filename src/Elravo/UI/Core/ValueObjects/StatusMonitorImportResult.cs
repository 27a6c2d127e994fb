/*
 * Wraps an error value of any type, which the import can replace through the setter.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// ステータスモニターからの引き継ぎの結果(引き継ぎのあいだに書き換える)
    /// </summary>
    public class StatusMonitorImportResult<T>
    {
        public StatusMonitorImportResult(T error)
        {
            Error = error;
        }

        public T Error { get; set; }
    }
}
