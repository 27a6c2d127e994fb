/*
 * Builds the HTML page shown once login completes by reading a page template embedded in this
 * assembly and filling its placeholders with localized display strings.
 */
using MvvmCross.Platform;
using Elravo.UI.Core.Services;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Elravo.UI.Wpf.Services
{
    public class BolRedirectHtmlService : IBolRedirectHtmlService
    {
        private readonly IDisplayStringService displayStringService = Mvx.Resolve<IDisplayStringService>();
        public string GetRedirectHtml()
        {
            // Any failure returns null instead of HTML, for example a missing resource (the null
            // stream makes the StreamReader constructor throw) or a failed string lookup or
            // format.
            try {
                var manifestResourceName = "Elravo.UI.Wpf.Resources.Html.BolLogin.oauth.html";

                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(manifestResourceName)) {
                    using (StreamReader reader = new StreamReader(stream, Encoding.UTF8)) {
                        string content = reader.ReadToEnd();
                        reader.Close();

                        string html = content
                            .Replace("__TITLE_FOR_REPLACE__", displayStringService.GetString("APP_AUTH_COMPLETE_FUNCTION"))
                            .Replace("__MAIN_MESSAGE_FOR_REPLACE__", displayStringService.GetString("APP_BOL_AUTH_COMPLETE_TITLE"))
                            .Replace("__SUB_MESSAGE_FOR_REPLACE__", string.Format(displayStringService.GetString("APP_BOL_AUTH_COMPLETE_MESSAGE"), displayStringService.GetString("APP_APPLICATION_NAME")))
                            .Replace("__COPYRIGHT__", "(C) 2023 Example Imaging Ltd. All Rights Reserved.");

                        return html;
                    }
                }
            } 
            catch {
                return null;
            }
        }
    }
}
