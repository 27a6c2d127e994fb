// Stand-in for the maker's cloud account client (BolService.BOL, BolService.BOL.API,
// BolService.BOL.Exceptions, BolService.BOL.OAuth, BolService.BOL.Setup, BolService.Data,
// BolService.Service). There is no cloud account server here and no account is ever signed in: no
// account is stored, every request answers "not signed in" (no value, with the reason as its
// exception), the sign-in page is refused and linking a device to an account fails. The stand-in
// device answers no MIB queries and reports no replacement counts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BolService.BOL
{
    /// <summary>An error the device reported to the account server.</summary>
    public enum DeviceErrorCode
    {
        Unknown,
    }

    /// <summary>What the account server is told about a device's supplies to decide its plans.</summary>
    public class ReplaceCountInfo
    {
        public enum DeviceCategory
        {
            Undetermined,
            Inkjet,
            Laser,
            EuEligibleEll,
            NotEligible,
            IsolationMark,
        }

        public enum ColorType
        {
            Undetermined,
            Color,
            Mono,
        }

        public ReplaceCountInfo(DeviceCategory category, ColorType colorType, int black, int cyan, int magenta, int yellow)
        {
            Category = category;
            Color = colorType;
            BlackReplaceCount = black;
            CyanReplaceCount = cyan;
            MagentaReplaceCount = magenta;
            YellowReplaceCount = yellow;
        }

        public DeviceCategory Category { get; }
        public ColorType Color { get; }

        /// <summary>How often each ink or toner was replaced; -1 when unknown.</summary>
        public int BlackReplaceCount { get; }
        public int CyanReplaceCount { get; }
        public int MagentaReplaceCount { get; }
        public int YellowReplaceCount { get; }
    }

    /// <summary>Signs the user in to the account in the browser.</summary>
    public interface IBolLoginService
    {
        void Initialize(Action<OAuth.OAuthState> onStateChanged);

        void OpenBolLoginPage(string loginUrl, string serialNumber, string redirectHtml, string country, string language, Data.UtmParamInfo utmParamInfo);

        void CancelLogin();
    }

    public class BolLoginService : IBolLoginService
    {
        private Action<OAuth.OAuthState> onStateChanged;

        public void Initialize(Action<OAuth.OAuthState> onStateChanged) => this.onStateChanged = onStateChanged;

        /// <summary>There is no sign-in server: the sign-in is refused at once.</summary>
        public void OpenBolLoginPage(string loginUrl, string serialNumber, string redirectHtml, string country, string language, Data.UtmParamInfo utmParamInfo)
        {
            onStateChanged?.Invoke(OAuth.OAuthState.Denied);
        }

        public void CancelLogin() => onStateChanged?.Invoke(OAuth.OAuthState.Canceled);
    }
}

namespace BolService.BOL.OAuth
{
    public enum OAuthState
    {
        Approved,
        Denied,
        Canceled,
    }
}

namespace BolService.Data
{
    /// <summary>The campaign parameters added to the account pages' URLs.</summary>
    public class UtmParamInfo
    {
        public UtmParamInfo(string source, string medium, string campaign, string content)
        {
            Source = source;
            Medium = medium;
            Campaign = campaign;
            Content = content;
        }

        public string Source { get; }
        public string Medium { get; }
        public string Campaign { get; }
        public string Content { get; }

        /// <summary>The parameters as a URL query (utm_source=...&amp;utm_medium=...), empty ones left out.</summary>
        public string GetUtmQuery()
        {
            var pairs = new[] { ("utm_source", Source), ("utm_medium", Medium), ("utm_campaign", Campaign), ("utm_content", Content) };
            return string.Join("&", pairs.Where(p => !string.IsNullOrEmpty(p.Item2)).Select(p => p.Item1 + "=" + p.Item2));
        }
    }
}

namespace BolService.BOL.Setup
{
    using BolService.BOL.API;

    /// <summary>How far linking a device to the account has come.</summary>
    public enum RegisterServiceState
    {
        PotosApiStart,
        EulaApiSuccess,
        EulaApiFailed,
        BocRegistered,
        BocRegisterFailed,
        BolRegistered,
        BolRegisterFailed,
        HasError,
    }

    /// <summary>Links a device to the signed-in account.</summary>
    public interface ISetupService
    {
        /// <summary>Reports each step to the callback; ends with the step that failed and why.</summary>
        Task RegisterService(Func<RegisterServiceState, Exception, Task> onStateChanged, object options);

        Task AbortRegisterService();
    }

    public class SetupService : ISetupService
    {
        private readonly IBolApiService bolApiService;

        public SetupService(string ipAddress, IBolApiService bolApiService, object deviceAccess)
        {
            this.bolApiService = bolApiService;
        }

        /// <summary>Nobody is signed in, so the account refuses the link at its first step.</summary>
        public async Task RegisterService(Func<RegisterServiceState, Exception, Task> onStateChanged, object options)
        {
            var token = await bolApiService.GetLoginTokenWithoutDevice().ConfigureAwait(false);
            await onStateChanged(RegisterServiceState.EulaApiFailed, token.Exception).ConfigureAwait(false);
        }

        public Task AbortRegisterService() => Task.CompletedTask;
    }
}

namespace BolService.BOL.Exceptions
{
    /// <summary>The device refused the request.</summary>
    public class DeviceException : Exception
    {
        public BolService.BOL.DeviceErrorCode ErrorCode { get; set; }
    }

    /// <summary>The device's online settings stopped the request; the cause is its initialization error.</summary>
    public class OnlineConfigException : Exception
    {
        public OnlineConfigException(Exception initialization)
            : base(initialization?.Message, initialization)
        {
        }

        public Exception ToInitialization() => InnerException;
    }

    /// <summary>The account's sign-in is missing or has expired.</summary>
    public class ServiceUnauthorizedException : Exception
    {
        public ServiceUnauthorizedException(string message)
            : base(message)
        {
        }
    }
}

namespace BolService.Service
{
    /// <summary>The signed-in account.</summary>
    public class BolAccountInfo
    {
        public string AccessToken { get; set; }
    }

    public class BolAccountService
    {
        /// <summary>The stored account; null, since no account is signed in.</summary>
        public Task<BolAccountInfo> LoadBolAccountInfo() => Task.FromResult<BolAccountInfo>(null);
    }
}

namespace BolService.BOL.API
{
    /// <summary>Whether and by whom a device is linked to an account.</summary>
    public class DeviceLinkStatusResponse
    {
        public enum DeviceLinkStatus
        {
            NotRegistered,
            SelfLinkRegistered,
            Registered,
        }

        public enum LinkUser
        {
            None,
            This,
            Other,
        }

        public DeviceLinkStatus Status { get; set; }

        public LinkUser User { get; set; }

        public DeviceLinkStatus GetStatus() => Status;

        public LinkUser GetLinkUser() => User;
    }

    /// <summary>The answer to a request: its value, or the exception that kept it from one.</summary>
    public class ApiResult<T>
    {
        public T Value { get; set; }

        public Exception Exception { get; set; }
    }

    /// <summary>The connection to the account server at a base URL.</summary>
    public class ApiCommandService
    {
        public ApiCommandService(string baseUrl, string userAgent = null)
        {
            BaseUrl = baseUrl;
        }

        public string BaseUrl { get; }

        internal Task<ApiResult<T>> NotSignedIn<T>()
        {
            return Task.FromResult(new ApiResult<T> { Exception = new Exceptions.ServiceUnauthorizedException("Not signed in to the account server at " + BaseUrl + ".") });
        }
    }

    public interface IBolApiService
    {
        /// <summary>A sign-in token for the device with this serial number.</summary>
        Task<ApiResult<string>> GetLoginToken(string serialNumber);

        /// <summary>A sign-in token for the account alone.</summary>
        Task<ApiResult<string>> GetLoginTokenWithoutDevice();

        /// <summary>Whether the device at this address can report its registration over the MIB.</summary>
        bool IsBocRegisteredViaMib(string ipAddress);

        Task<ApiResult<DeviceLinkStatusResponse>> GetLinkStatus(string serialNumber);

        /// <summary>The names of the services the account uses with the device.</summary>
        Task<ApiResult<List<string>>> GetServiceStatus(string serialNumber);

        /// <summary>The account's portal page of a service, for the device.</summary>
        Task<ApiResult<string>> GetSupplyServicePortalUrl(string redirectUrl, string serialNumber, string requestFrom, string country, string language, string countryCode, Data.UtmParamInfo utmParamInfo);
    }

    public class BolApiService : IBolApiService
    {
        private readonly ApiCommandService commandService;

        public BolApiService(ApiCommandService commandService, object deviceAccess = null)
        {
            this.commandService = commandService;
        }

        public Task<ApiResult<string>> GetLoginToken(string serialNumber) => commandService.NotSignedIn<string>();

        public Task<ApiResult<string>> GetLoginTokenWithoutDevice() => commandService.NotSignedIn<string>();

        public bool IsBocRegisteredViaMib(string ipAddress) => false;

        public Task<ApiResult<DeviceLinkStatusResponse>> GetLinkStatus(string serialNumber) => commandService.NotSignedIn<DeviceLinkStatusResponse>();

        public Task<ApiResult<List<string>>> GetServiceStatus(string serialNumber) => commandService.NotSignedIn<List<string>>();

        public Task<ApiResult<string>> GetSupplyServicePortalUrl(string redirectUrl, string serialNumber, string requestFrom, string country, string language, string countryCode, Data.UtmParamInfo utmParamInfo)
            => commandService.NotSignedIn<string>();
    }
}
