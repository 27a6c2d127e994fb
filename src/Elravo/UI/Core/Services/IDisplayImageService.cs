namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 画像の表示 (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface IDisplayImageService
    {
    }
}
