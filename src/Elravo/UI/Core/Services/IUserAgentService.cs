/*
 * Returns the user agent string used in network requests.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 通信で名乗るユーザーエージェント
    /// </summary>
    public interface IUserAgentService
    {
        string Get();
    }
}
