namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// アプリケーション全体の状態
    /// </summary>
    public class ApplicationService
    {
        public static ApplicationService Instance { get; } = new ApplicationService();

        private ApplicationService()
        {
        }

        /// <summary>機能カスタマイズ設定</summary>
        public FeatureCustomizeSetting FeatureCustomizeSetting { get; set; } = new FeatureCustomizeSetting();
    }
}
