using Elravo.Libraries.Common.Cloud;
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using MvvmCross.Platform;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Elravo.UI.Wpf.Services.Cloud
{
    public class CloudRedirectHTMLHandler : ICloudRedirectHTMLHandler
    {
        private IDisplayStringService displayStringService = Mvx.Resolve<IDisplayStringService>();


        public string GetRedirectHTML(MessageType type)
        {
            try
            { 
                var resName = "Elravo.UI.Wpf.Resources.Html._06_PrintGeneral_WorkFlow_Cloud.html.oauth.html";
                // If the resource name is not found, the stream is null and the StreamReader
                // constructor throws. The catch below turns that into a null result.
                System.IO.StreamReader sr = new System.IO.StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(resName), Encoding.UTF8);
                string base_text = sr.ReadToEnd();
                sr.Close();

                string titleKey = "";
                string messageKey = "";
                switch (type)
                {
                    case MessageType.Completed:
                        titleKey = "APP_AUTH_COMPLETE_FUNCTION";
                        messageKey = "APP_AUTH_COMPLETE_MESSAGE";
                        break;
                    case MessageType.Error:
                    // Error, and any value not listed such as an undefined cast, both get the
                    // authentication error texts.
                    default:
                        titleKey = "APP_AUTHENTICATION_ERROR_TITLE";
                        messageKey = "APP_AUTHENTICATION_ERROR_MESSAGE";
                        break;
                    case MessageType.Cancel:
                        titleKey = "APP_AUTH_CANCEL_TITLE";
                        messageKey = "APP_AUTH_CANCEL_MESSAGE";
                        break;
                }

                // Replace swaps every occurrence of each placeholder, not just the first.
                base_text = base_text.Replace("__TITLE_FOR_REPLACE__", displayStringService.GetString(titleKey));
                base_text = base_text.Replace("__MESSAGE_FOR_REPLACE__", displayStringService.GetString(messageKey));

                IApplicationInformationService applicationInformationService = Mvx.Resolve<IApplicationInformationService>();
                base_text = base_text.Replace("__COPYRIGHT__", applicationInformationService.GetCopyright());

                return base_text;
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
