// Stand-in for the maker's offering client (OfferingService.Data, OfferingService.Service): offers
// for models and the message account. There is no offering server here: every request answers
// ConnectionFailed ("not available").
using System.Collections.Generic;
using System.Threading.Tasks;
using OfferingService.Data;

namespace OfferingService.Data
{
    /// <summary>The server environment to ask.</summary>
    public enum Config
    {
        Prod,
        Qas,
        Dev,
    }

    public enum ResultCode
    {
        Success,
        ConnectionFailed,
        UnsupportedModel,
    }

    public class OfferingResult<T>
    {
        public ResultCode ResultCode { get; set; }

        public T Value { get; set; }
    }

    /// <summary>The offers the server has for the models asked about.</summary>
    public class OfferingCapability
    {
        public string Code { get; set; }

        public List<InAppOffering> Offers { get; set; } = new List<InAppOffering>();
    }

    /// <summary>One offer: what it says, where it leads, and when and for what it is shown.</summary>
    public class InAppOffering
    {
        public int FormatVersion { get; set; }
        public string OfferId { get; set; }
        public string OfferKind { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string ActionTitle { get; set; }
        public string TriggerEvent { get; set; }
        public string AccessUrl { get; set; }
        public string ContentUrl { get; set; }
        public string Display { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public OfferCondition Condition { get; set; }
    }

    public class OfferCondition
    {
        /// <summary>The applications the offer is for.</summary>
        public List<string> App { get; set; } = new List<string>();

        public List<string> Model { get; set; } = new List<string>();

        public Range MonthlyAveragePageCountRange { get; set; }

        public Range TotalUptimeRange { get; set; }

        public int SupplyServiceStatus { get; set; }

        public ServiceInfo ServiceInfo { get; set; }
    }

    public class Range
    {
        public string Upper { get; set; }

        public string Lower { get; set; }
    }

    /// <summary>Membership of the plus service the offer asks for, by region (null: any).</summary>
    public class ServiceInfo
    {
        public int? RendatixPlusUS { get; set; }

        public int? RendatixPlusEU { get; set; }
    }

    /// <summary>A message kept for the account.</summary>
    public class MyMessage
    {
        public string MessageId { get; set; }
        public string IntentID { get; set; }
        public string OfferID { get; set; }
        public string OfferKind { get; set; }
        public string HashedSNofTargetDevice { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string ActionTitle { get; set; }
        public string AccessURL { get; set; }
        public string ContentURL { get; set; }
        public string Display { get; set; }
        public string SendDate { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public bool IsRead { get; set; }
        public bool IsShown { get; set; }
    }

    /// <summary>Whether one uploaded history entry was merged.</summary>
    public class MergeResult
    {
        public string MergeID { get; set; }

        public bool Success { get; set; }
    }

    /// <summary>The message account's tokens.</summary>
    public class PotosToken
    {
        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }
    }

    /// <summary>The answer to a message account request.</summary>
    public class PotosResponse
    {
        public string Code { get; set; }

        public PotosToken Token { get; set; }

        public List<MyMessage> MyMessages { get; set; } = new List<MyMessage>();

        public List<MergeResult> MergeResults { get; set; } = new List<MergeResult>();
    }

    /// <summary>One offer the user was shown, for the history the server keeps.</summary>
    public class LocalHistory
    {
        public string MergeID { get; set; }

        public string OfferID { get; set; }

        public string HashedSNofTargetDevice { get; set; }

        public bool IsOpen { get; set; }

        public string SendDate { get; set; }
    }
}

namespace OfferingService.Service
{
    public class OfferingService
    {
        private readonly Config config;

        public OfferingService(Config config)
        {
            this.config = config;
        }

        private static Task<OfferingResult<T>> NotAvailable<T>() => Task.FromResult(new OfferingResult<T> { ResultCode = ResultCode.ConnectionFailed });

        public Task<OfferingResult<OfferingCapability>> GetInAppOfferingCapability(List<string> modelNames, string country, string language) => NotAvailable<OfferingCapability>();

        public Task<OfferingResult<PotosResponse>> RegisterPotosAccountAsync(string loginToken, string country, string baseUrl) => NotAvailable<PotosResponse>();

        public Task<OfferingResult<PotosResponse>> UpdatePotosAccountAsync(string accessToken, string country, string language, string timeZone, string appVersion) => NotAvailable<PotosResponse>();

        public Task<OfferingResult<PotosResponse>> LogoutPotosAccountAsync(string accessToken) => NotAvailable<PotosResponse>();

        public Task<OfferingResult<PotosResponse>> RefreshPotosAccountTokenAsync(string refreshToken) => NotAvailable<PotosResponse>();

        public Task<OfferingResult<PotosResponse>> GetHistoryListAsync(string accessToken) => NotAvailable<PotosResponse>();

        public Task<OfferingResult<PotosResponse>> OpenMessageAsync(string accessToken, string messageId) => NotAvailable<PotosResponse>();

        public Task<OfferingResult<PotosResponse>> UploadAndMergeHistoryAsync(string country, string language, string accessToken, List<LocalHistory> histories) => NotAvailable<PotosResponse>();
    }
}
