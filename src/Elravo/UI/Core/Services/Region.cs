namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ILocalizeService.GetCurrentRegion が返す地域コード
    /// </summary>
    public static class Region
    {
        public const string US = "US";
        public const string Canada = "CA";
    }
}
