/*
 * Resolves the image converter from the RDI container. A nested handler supplies the licensing
 * values the converter library asks for: the company and product names from ApplicationService, a
 * fixed key, and a license file path.
 */
using System.IO;
using System.Reflection;
using Elravo.Common.DI;
using Elravo.Libraries.Common.Converter;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class ImageConverterService : IImageConverterService
    {
        public class CSDKLicenseHandler : ICSDKLicenseHandler
        {
            private static readonly string licenseFileName = "KofaxOmniPageCaptureSDK_22.0_Win.lcxz";
            private static readonly string licenseKey = "LICENSE_KEY_PLACEHOLDER";

            public string GetCompanyNameString() {
                return ApplicationService.CompanyName;
            }

            public string GetProductNameString() {
                return ApplicationService.ApplicationName;
            }

            public string GetKey() {
                return licenseKey;
            }

            public string GetLicenseFilePath()
            {
                var info = new FileInfo(Assembly.GetExecutingAssembly().Location);
                // The license file is looked up in Converter\lib\CSDK beneath the folder of the
                // executing assembly, independent of the working directory.
                return Path.Combine(info.Directory.FullName, @"Converter\lib\CSDK\", licenseFileName);
            }
        }

        public IImageConverter GetImageConverter() => RDI.Resolve<IImageConverter>();
    }
}
