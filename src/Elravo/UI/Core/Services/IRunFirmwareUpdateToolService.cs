using System.Threading;
using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスのファームウェアを更新するツールを取ってきて動かす
    /// </summary>
    public interface IRunFirmwareUpdateToolService
    {
        /// <summary> ツールを動かした(取ってこられなければ false) </summary>
        Task<bool> RunAsync(CancellationToken token);
    }
}
