/*
 * Names the application information items: version, license, privacy policy and offering
 * permission text.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// アプリケーション情報の項目
    /// </summary>
    public enum InformationType
    {
        Version,
        License,
        PrivacyPolicy,
        OfferingPermissionDescription,
    }
}
