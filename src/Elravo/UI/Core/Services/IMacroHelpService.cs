namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ファイル名のマクロの説明 (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface IMacroHelpService
    {
    }
}
