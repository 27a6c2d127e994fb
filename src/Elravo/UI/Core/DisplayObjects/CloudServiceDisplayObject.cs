/*
 * Carries one cloud service's name, sign-in state and account name for display.
 */
namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// クラウドサービスの表示情報
    /// </summary>
    public class CloudServiceDisplayObject
    {
        public string ServiceName { get; set; }

        public bool IsLoggedIn { get; set; }

        public string AccountName { get; set; }
    }
}
