using BolService.BOL;

namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// デバイスがサーバーに知らせたエラーのコード
    /// </summary>
    public static class DeviceErrorCodeExtensions
    {
        /// <summary> ログとエラーメッセージで使うコードの文字列 </summary>
        public static string ConvertToString(this DeviceErrorCode errorCode) => errorCode.ToString();
    }
}
