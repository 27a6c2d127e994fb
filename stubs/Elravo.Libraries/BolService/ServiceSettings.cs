// Stand-in for the settings of the maker's cloud account and offering clients (BolService,
// OfferingService): the User-Agent their requests carry. There is no such server here; the
// clients that would send it answer "not available".
namespace BolService
{
    public static class BolServiceSettings
    {
        public static string UserAgent { get; set; }
    }
}

namespace OfferingService
{
    public static class OfferingServiceSettings
    {
        public static string UserAgent { get; set; }
    }
}
