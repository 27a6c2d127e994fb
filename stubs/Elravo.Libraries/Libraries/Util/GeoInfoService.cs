// Stand-in for the maker's location lookup (Elravo.Libraries.Common.Util.IGeoInfoService and its
// Windows implementation): the user's country from the system's region settings.
using System.Globalization;

namespace Elravo.Libraries.Common.Util
{
    public interface IGeoInfoService
    {
        /// <summary>The two-letter ISO country code of the user's location ("US", "CA", ...).</summary>
        string GetGeoInfoISO2();
    }
}

namespace Elravo.Libraries.WinDesktop.Util
{
    public class GeoInfoService : Elravo.Libraries.Common.Util.IGeoInfoService
    {
        public string GetGeoInfoISO2()
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }
    }
}
