/*
 * Supplies fixed client settings for the three supported cloud storage services. Each lookup is a
 * switch over CloudServiceType. GoogleDrive, OneDrive and Dropbox map to constant strings, and any
 * other enum value throws NotImplementedException naming that value, so callers must pass one of
 * those three.
 */
using System;
using Elravo.Common.Descriptor.Element;
using Elravo.Libraries.Common.Cloud;

namespace Elravo.UI.Wpf.Services.Cloud
{
    public class CloudParameterHandler : ICloudParameterHandler
    {
        public string GetClientId(CloudServiceType type)
        {
            // The empty initial value is never returned, because every case either assigns a
            // constant or throws.
            string result = "";
            switch (type)
            {
                case CloudServiceType.GoogleDrive:
                    result = "YOUR_GOOGLE_DRIVE_CLIENT_ID";
                    break;
                case CloudServiceType.OneDrive:
                    result = "YOUR_ONEDRIVE_CLIENT_ID";
                    break;
                case CloudServiceType.Dropbox:
                    result = "YOUR_DROPBOX_CLIENT_ID";
                    break;
                default:
                    // An unlisted service type fails here rather than yielding an empty id, and
                    // the same rule holds for the secret and redirect lookups below.
                    throw new NotImplementedException($"not implemented for: {type}");
            }

            return result;
        }

        public string GetClientSecret(CloudServiceType type)
        {
            string result = "";
            switch (type)
            {
                case CloudServiceType.GoogleDrive:
                    result = "YOUR_GOOGLE_DRIVE_CLIENT_SECRET";
                    break;
                case CloudServiceType.OneDrive:
                    result = "YOUR_ONEDRIVE_CLIENT_SECRET";
                    break;
                case CloudServiceType.Dropbox:
                    result = "YOUR_DROPBOX_CLIENT_SECRET";
                    break;
                default:
                    throw new NotImplementedException($"not implemented for: {type}");
            }

            return result;
        }

        public string GetRedirectUrl(CloudServiceType type)
        {
            string result = "";
            switch (type)
            {
                case CloudServiceType.GoogleDrive:
                    // All three services return the same local redirect address and port, so
                    // changing it for one service means editing each case.
                    result = "http://localhost:55750/";
                    break;
                case CloudServiceType.OneDrive:
                    result = "http://localhost:55750/";
                    break;
                case CloudServiceType.Dropbox:
                    result = "http://localhost:55750/";
                    break;
                default:
                    throw new NotImplementedException($"not implemented for: {type}");
            }
            return result;
        }
    }
}
