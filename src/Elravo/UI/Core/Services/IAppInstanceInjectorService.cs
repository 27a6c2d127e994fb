namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// アプリケーションのインスタンスにサービスを持たせる
    /// </summary>
    public interface IAppInstanceInjectorService
    {
        /// <summary> デバイスのサービスを起こすサービスがまだ無ければ作る (作ったら true) </summary>
        bool ByYNSvcServiceInjector();
    }
}
