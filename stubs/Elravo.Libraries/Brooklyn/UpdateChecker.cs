// Stand-in for the maker's application update check kit (Brooklyn.AppDevKit.UpdateCheck). There
// is no update server here: every application asked about gets the answer "no update", and no
// device firmware has an update tool. A device's firmware is described with the device kit's
// FirmwareInformation (Elravo.ADK.Devices).
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Brooklyn.AppDevKit.UpdateCheck.Communication;
using Brooklyn.AppDevKit.UpdateCheck.Enviroment;
using Brooklyn.AppDevKit.UpdateCheck.Models;
using Brooklyn.AppDevKit.UpdateCheck.Models.Applications;
using Brooklyn.AppDevKit.UpdateCheck.Models.Devices;
using Elravo.ADK.Devices;

namespace Brooklyn.AppDevKit.UpdateCheck
{
    public class UpdateChecker
    {
        /// <summary>Answers, for each application of the request, that no update exists.</summary>
        public Task<ApplicationsUpdateInformation> CheckUpdatesForUpdateFileAsnyc(ApplicationsInformation applications, OSEnviroment enviroment,
            IWebProxy proxy, InspectMode mode, CancellationToken? cancellationToken, string userAgent)
        {
            var result = new ApplicationsUpdateInformation();
            result.UpdateCheckResults.AddRange(applications.Versions.Select(v =>
                new KeyValuePair<string, UpdateInformation>(v.ApplicationId, new UpdateInformation { Result = UpdateCheckResultType.NoUpdate })));
            return Task.FromResult(result);
        }

        /// <summary>Answers that no firmware of the devices has an update tool: the result lists none.</summary>
        public Task<FirmwareUpdateInformation> CheckUpdatesForUpdateToolAsnyc(IEnumerable<FirmwareInformation> firmwares, string userAgent, OSEnviroment enviroment,
            IWebProxy proxy, InspectMode mode, CancellationToken? cancellationToken)
        {
            return Task.FromResult(new FirmwareUpdateInformation());
        }
    }
}

namespace Brooklyn.AppDevKit.UpdateCheck.Communication
{
    /// <summary>How the update server is asked (Confirm: the inspection server).</summary>
    public enum InspectMode
    {
        None,
        Confirm,
        IgnoreDownloadable,
    }
}

namespace Brooklyn.AppDevKit.UpdateCheck.Communication.Proxy
{
    public static class WebProxyCreater
    {
        /// <summary>The system's proxy setting.</summary>
        public static IWebProxy CreateDefault() => WebRequest.DefaultWebProxy;
    }
}

namespace Brooklyn.AppDevKit.UpdateCheck.Enviroment
{
    /// <summary>The operating system the check is made from.</summary>
    public class OSEnviroment
    {
        public string Version { get; } = System.Environment.OSVersion.VersionString;
    }
}

namespace Brooklyn.AppDevKit.UpdateCheck.Models
{
    public enum UpdateCheckResultType
    {
        NoUpdate,
        UpdateExists,
        Error,
    }

    /// <summary>The answer for one application: whether an update exists and where it is.</summary>
    public class UpdateInformation
    {
        public UpdateCheckResultType Result { get; set; }
        public string URL { get; set; }
    }

    /// <summary>The answers, by application ID.</summary>
    public class ApplicationsUpdateInformation
    {
        public List<KeyValuePair<string, UpdateInformation>> UpdateCheckResults { get; } = new List<KeyValuePair<string, UpdateInformation>>();
    }
}

namespace Brooklyn.AppDevKit.UpdateCheck.Models.Applications
{
    public class ApplicationVersion
    {
        public ApplicationVersion(string applicationId, string version)
        {
            ApplicationId = applicationId;
            Version = version;
        }

        public string ApplicationId { get; }
        public string Version { get; }
    }

    /// <summary>What is asked about: the model, the language and the applications' versions.</summary>
    public class ApplicationsInformation
    {
        public ApplicationsInformation(string modelId, string serialNumber, string language, params ApplicationVersion[] versions)
        {
            ModelId = modelId;
            SerialNumber = serialNumber;
            Language = language;
            Versions = versions;
        }

        public string ModelId { get; }
        public string SerialNumber { get; }
        public string Language { get; }
        public IReadOnlyList<ApplicationVersion> Versions { get; }
    }
}

namespace Brooklyn.AppDevKit.UpdateCheck.Models.Devices
{
    /// <summary>One firmware part of a device and its version.</summary>
    public class FirmwareVersion
    {
        public FirmwareVersion(string firmId, string version)
        {
            FirmId = firmId;
            Version = version;
        }

        public string FirmId { get; }
        public string Version { get; }
    }

    /// <summary>The answer for one device: the update tool for each of its firmware parts.</summary>
    public class FirmwareUpdateResult
    {
        public List<KeyValuePair<string, UpdateInformation>> UpdateCheckResults { get; } = new List<KeyValuePair<string, UpdateInformation>>();
    }

    public class FirmwareUpdateInformation
    {
        public List<FirmwareUpdateResult> FirmwareUpdateResultList { get; } = new List<FirmwareUpdateResult>();
    }
}

namespace Elravo.ADK.Devices
{
    using Brooklyn.AppDevKit.UpdateCheck.Models.Devices;

    /// <summary>A device's firmware, as the update server is asked about it.</summary>
    public class FirmwareInformation
    {
        public FirmwareInformation(string modelName, string region, string serial, string spec, List<FirmwareVersion> versions)
        {
            ModelName = modelName;
            Region = region;
            Serial = serial;
            Spec = spec;
            Versions = versions;
        }

        public string ModelName { get; }
        public string Region { get; }
        public string Serial { get; }
        public string Spec { get; }
        public List<FirmwareVersion> Versions { get; }
    }
}
