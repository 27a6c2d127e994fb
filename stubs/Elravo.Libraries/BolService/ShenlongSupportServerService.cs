// Stand-in for the maker's support server client (BolService.SSS): asks the support server which
// services and APIs a model has in a region. The server is not rebuilt: the client asks the server
// whose base URL the ELRAVO_SUPPORT_SERVER setting names (GET <base>/capabilities?model=&region=&language=,
// answered with the capability response as JSON); with no setting, or no answer, the result is
// ConnectionFailed ("not available").
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BolService.SSS
{
    /// <summary>The server environment to ask.</summary>
    public enum Config
    {
        Prod,
        Qas,
        Qa = Qas,
        Dev,
    }

    public enum ResultCode
    {
        Success,
        Succeeded = Success,
        ServiceNotFound,
        ConnectionFailed,
        Others,
    }

    /// <summary>The parameters of a service or an API, as the server lists them.</summary>
    public class Parameters
    {
        public string DefaultLanguage { get; set; }
        public Dictionary<string, string> ServiceTitles { get; set; }
        public Dictionary<string, string> ServiceDescriptions { get; set; }
        public Dictionary<string, string> ServiceDescriptionsEnroll { get; set; }
        public Dictionary<string, string> ServiceIntroductionTitles { get; set; }
        public Dictionary<string, string> ServiceIntroductionDescriptions { get; set; }
        public Dictionary<string, string> ServiceIntroductionIllustrations { get; set; }
        public Dictionary<string, string> ServiceBannerImage { get; set; }
        public Dictionary<string, string> Captions { get; set; }
        public Dictionary<string, string> CaptionsEnroll { get; set; }
        public Dictionary<string, string> Icons { get; set; }
        public Dictionary<string, string> Icons_Enroll { get; set; }

        /// <summary>The lowest application versions the service needs, by application.</summary>
        public Dictionary<string, string> Requirements { get; set; }

        public string RedirectPage { get; set; }
        public string BenefitPage { get; set; }
        public string SubscriptionBenefitPage { get; set; }
        public string OneBenefitPage { get; set; }
        public string EnrollPage { get; set; }
        public string LinkTo { get; set; }
        public string SquareIcon { get; set; }
        public string ServiceIntroductionIllustration { get; set; }
        public string BaseUrl { get; set; }
        public string LoginUrl { get; set; }
        public string AccountUrl { get; set; }
        public string Version { get; set; }
        public string[] ServiceAvailable { get; set; }
    }

    /// <summary>One service or API.</summary>
    public class Capability
    {
        public string ID { get; set; }

        public Parameters Parameters { get; set; }
    }

    public class Capabilities
    {
        public List<Capability> ServiceCapabilities { get; set; } = new List<Capability>();

        public List<Capability> ApiCapabilities { get; set; } = new List<Capability>();
    }

    public class ServiceCapabilityResponse
    {
        public Capabilities Capabilities { get; set; }

        public string CapabilitiesVersion { get; set; }

        public string SalesCompany { get; set; }
    }

    public class ServiceResult<T>
    {
        public ResultCode ResultCode { get; set; }

        public T Value { get; set; }

        public override string ToString() => ResultCode.ToString();
    }

    public class ShenlongSupportServerService
    {
        public const string ServerSetting = "ELRAVO_SUPPORT_SERVER";

        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private readonly Config config;

        public ShenlongSupportServerService(Config config)
        {
            this.config = config;
        }

        public ShenlongSupportServerService(int config)
            : this((Config)config)
        {
        }

        public async Task<ServiceResult<ServiceCapabilityResponse>> GetServiceCapabilityResponseAsync(string modelName, string region, string language)
        {
            var server = Environment.GetEnvironmentVariable(ServerSetting);
            if (string.IsNullOrEmpty(server))
            {
                return new ServiceResult<ServiceCapabilityResponse> { ResultCode = ResultCode.ConnectionFailed };
            }
            // The caller gives the model name escaped already.
            var url = server.TrimEnd('/') + "/capabilities?model=" + modelName + "&region=" + Uri.EscapeDataString(region ?? "")
                + "&language=" + Uri.EscapeDataString(language ?? "") + "&config=" + config;
            try
            {
                using (var response = await Client.GetAsync(url).ConfigureAwait(false))
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        return new ServiceResult<ServiceCapabilityResponse> { ResultCode = ResultCode.ServiceNotFound };
                    }
                    if (!response.IsSuccessStatusCode)
                    {
                        return new ServiceResult<ServiceCapabilityResponse> { ResultCode = ResultCode.Others };
                    }
                    var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return new ServiceResult<ServiceCapabilityResponse> { ResultCode = ResultCode.Success, Value = JsonConvert.DeserializeObject<ServiceCapabilityResponse>(json) };
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is JsonException)
            {
                return new ServiceResult<ServiceCapabilityResponse> { ResultCode = ResultCode.ConnectionFailed };
            }
        }
    }
}
