/*
 * Declares where the administrator's custom settings file can be found.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 管理者の設定ファイルの場所(登録されていれば既定の場所より優先する)
    /// </summary>
    public interface IGetCustomSettingFilePath
    {
        string GetCustomSettingFilePath();
    }
}
