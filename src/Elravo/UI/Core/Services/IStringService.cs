/*
 * Returns a string looked up by its ID.
 */
using Elravo.Libraries.Common.Util;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 文字列の処理
    /// </summary>
    public interface IStringService
    {
        string GetString(string id);
    }
}
