/*
 * Strips a leading company name from model names, so names with and without the prefix compare
 * equal.
 */
namespace Elravo.UI.Core.Util
{
    /// <summary>
    /// 機種名の会社名
    /// </summary>
    public static class CompanyUtil
    {
        private const string CompanyName = "Rendatix ";

        /// <summary>
        /// 機種名の前に会社名があれば取り除く
        /// </summary>
        public static string RemoveCompanyNameIfNeeded(this string modelName)
        {
            // Case-insensitive, and the prefix includes the trailing space. A null name is
            // returned as null.
            if (modelName != null && modelName.StartsWith(CompanyName, System.StringComparison.OrdinalIgnoreCase))
            {
                return modelName.Substring(CompanyName.Length);
            }
            return modelName;
        }
    }
}
