/*
 * Declares storing a browser ID string and restoring it; Store also returns a string.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ブラウザーID(bid)の保存と復元
    /// </summary>
    public interface IBIDHandlerService
    {
        string Restore();
        string Store(string bid);
    }
}
