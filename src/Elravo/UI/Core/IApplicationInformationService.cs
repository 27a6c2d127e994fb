namespace Elravo.UI.Core
{
    /// <summary>
    /// アプリケーションの情報(バージョン、著作権、製品名、会社名)
    /// </summary>
    public interface IApplicationInformationService
    {
        /// <summary>
        /// Each returns a plain string; callers format it for display.
        /// </summary>
        string GetVersion();
        string GetCopyright();
        string GetProductName();
        string GetCompanyName();
    }
}
