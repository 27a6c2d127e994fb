// Stand-in for the maker's cloud account client (BolService.BOL, BolService.BOL.API,
// BolService.BOL.Exceptions, BolService.Service). There is no cloud account server here and no
// account is ever signed in: no account is stored, and every request answers "not signed in" (no
// value, with the reason as its exception). The stand-in device answers no MIB queries.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BolService.BOL
{
    /// <summary>An error the device reported to the account server.</summary>
    public enum DeviceErrorCode
    {
        Unknown,
    }

    public static class DeviceErrorCodeExtensions
    {
        /// <summary>The code as the error log writes it.</summary>
        public static string ConvertToString(this DeviceErrorCode errorCode) => errorCode.ToString();
    }
}

namespace BolService.BOL.Exceptions
{
    /// <summary>The device refused the request.</summary>
    public class DeviceException : Exception
    {
        public BolService.BOL.DeviceErrorCode ErrorCode { get; set; }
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
    }
}
