// Stand-in for the maker's account web page listeners (BolService.BOL.WebCallback): an account page
// (sign-in, account, plan and benefit pages) is opened with a URL that reports back what the user
// chose. There is no account server here: no page can be made, so starting to listen fails with
// the reason, and nothing is ever reported.
using System;
using System.Threading.Tasks;
using BolService.BOL;
using BolService.Data;

namespace BolService.BOL.WebCallback
{
    public class BolWebCallbackService
    {
        public enum ListenState
        {
            Started,
            Listening,
            Successful,
            Failed,
        }

        /// <summary>Whether listening started, the page to open, and why it did not start.</summary>
        public class StartListeningResult
        {
            public ListenState State { get; set; } = ListenState.Failed;

            public string Url { get; set; }

            public Exception Error { get; set; }
        }
    }

    public class BaseWebPageListenService : BolWebCallbackService
    {
    }

    /// <summary>Listens for what the user does on one account page.</summary>
    public abstract class WebPageListenService<TState> : BaseWebPageListenService
    {
        private Action<TState> onState;

        protected WebPageListenService(string baseUrl = null)
        {
            BaseUrl = baseUrl;
        }

        protected string BaseUrl { get; }

        public void Initialize(Action<TState> onState) => this.onState = onState;

        public void CancelListening() => onState = null;

        protected StartListeningResult NotAvailable(string pageUrl)
        {
            return new StartListeningResult { Url = pageUrl, Error = new InvalidOperationException("There is no account server for " + (pageUrl ?? BaseUrl) + ".") };
        }
    }

    public enum LoginState
    {
        TokenPublished,
        Canceled,
        Failed,
    }

    public class BolLoginPageListenService : WebPageListenService<LoginState>
    {
        public StartListeningResult CreateUrlAndStartListening(string loginUrl, string requestFrom, string serialNumber, string modelName, string country, string language, UtmParamInfo utmParamInfo)
            => NotAvailable(loginUrl);
    }

    public enum AccountPageState
    {
        ProfileEditCompleted,
        TransferToLoginPage,
        NotSynchronizedLogout,
        Failed,
    }

    public class AccountPageListenService : WebPageListenService<AccountPageState>
    {
        public AccountPageListenService(string baseUrl) : base(baseUrl) { }

        public Task<StartListeningResult> CreateUrlAndStartListening(string accountUrl, string requestFrom, string country, string language, UtmParamInfo utmParamInfo)
            => Task.FromResult(NotAvailable(accountUrl));
    }

    public enum BenefitSelectionState
    {
        GoToSupplyPortal,
        SetAmazonDashOrSuppliesNotification,
        NextTime,
    }

    public class SupplyBenefitPageListenService : WebPageListenService<BenefitSelectionState>
    {
        public SupplyBenefitPageListenService(string baseUrl) : base(baseUrl) { }

        public Task<StartListeningResult> CreateUrlAndStartListening(string pageUrl, string requestFrom, string serialNumber, string modelName, string country, string language, string isEnrolled, UtmParamInfo utmParamInfo)
            => Task.FromResult(NotAvailable(pageUrl));
    }

    public enum SubscriptionBenefitState
    {
        DidSelection,
        NeedAuthorize,
        Canceled,
    }

    public class SubscriptionBenefitPageListenService : WebPageListenService<SubscriptionBenefitState>
    {
        public SubscriptionBenefitPageListenService(string baseUrl) : base(baseUrl) { }

        public Task<StartListeningResult> CreateUrlAndStartListening(string pageUrl, string requestFrom, string serialNumber, string modelName, string country, string language, string isEnrolled, string isEcoPro, UtmParamInfo utmParamInfo)
            => Task.FromResult(NotAvailable(pageUrl));
    }

    public enum OneBenefitState
    {
        Skip,
        NoThanks,
        LockedNoRightGavail,
        LockedNoRightUps,
    }

    public class OneBenefitPageListenService : WebPageListenService<OneBenefitState>
    {
        public OneBenefitPageListenService(string baseUrl) : base(baseUrl) { }

        public Task<StartListeningResult> CreateUrlAndStartListening(string pageUrl, string requestFrom, string serialNumber, string modelName, string country, string language, string isEcoProRental, ReplaceCountInfo replaceCountInfo, UtmParamInfo utmParamInfo)
            => Task.FromResult(NotAvailable(pageUrl));
    }

    public enum BplusEnrollState
    {
        AGREE_BPLUSBENEFIT,
        AGREE_BOCLINK_BPLUSBENEFIT,
        AGREE_DONT_SHOW_BPLUSBENEFIT_AGAIN,
        NO_BPLUSBENEFIT,
    }

    public class BpulsEnrollPageService : WebPageListenService<BplusEnrollState>
    {
        public BpulsEnrollPageService(string baseUrl) : base(baseUrl) { }

        public Task<StartListeningResult> CreateUrlAndStartListening(string pageUrl, string requestFrom, string serialNumber, string modelName, string country, string language, ReplaceCountInfo replaceCountInfo, UtmParamInfo utmParamInfo)
            => Task.FromResult(NotAvailable(pageUrl));
    }

    public enum BpssApiState
    {
        AGREE_BPSS_API,
        NO_BPSS_API,
    }

    public class CallingBpssApiPageListenService : WebPageListenService<BpssApiState>
    {
        public CallingBpssApiPageListenService(string baseUrl) : base(baseUrl) { }

        public Task<StartListeningResult> CreateUrlAndStartListening(string pageUrl, string requestFrom, string serialNumber, string country, string language, UtmParamInfo utmParamInfo)
            => Task.FromResult(NotAvailable(pageUrl));
    }
}
