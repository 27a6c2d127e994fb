/*
 * Opens the localized HTML help page at a given section anchor with the system's default handler.
 * OpenHelpFile builds a file URL with a fragment for the help file that GetHelpFilePath picks. It
 * writes a small HTML page to the temp folder whose script navigates to that URL, then launches
 * that page through the shell. GetHelpFilePath picks the language folder from the current UI
 * culture and the localize service's language, falling back to English.
 */
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Elravo.UI.Wpf.Services
{
    public class HelpFileService : IHelpFileService
    {
        /// <summary>
        /// Invokes help file and goes to section specified by id.
        /// </summary>
        /// <param name="sectionID">Section ID.</param>
        public void OpenHelpFile(string sectionID)
        {
            var localPath = this.GetHelpFilePath();
            var link = "file:///" + localPath.Replace('\\', '/') + "#" + sectionID;
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.DebugInformation, link, 4);

            // Create Redirect File
            var tempPath = Path.Combine(Path.GetTempPath(), "brRedirect.html");
            // The temp file name is fixed, so each call overwrites the previous redirect page.
            var html = $@"
            <!DOCTYPE html>
            <html>
            <head>
                <script>
                    window.location.href = '{link}';
                </script>
            </head>
            <body></body>
            </html>";
            // This write sits outside the try, so an I/O failure here reaches the caller instead
            // of being logged.
            File.WriteAllText(tempPath, html);

            // Open the redirect file with the default handler
            try
            {
                var redirectUrl = "file:///" + tempPath.Replace('\\', '/');
                // UseShellExecute lets the shell pick the default handler for the URL; a launch
                // failure is only logged.
                System.Diagnostics.Process.Start(new ProcessStartInfo()
                {
                    FileName = redirectUrl,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.DebugInformation, "Open HelpFile Error.", 4, object1: ex);
            }
        }

        /// <summary>
        /// Gets the path of the help file.
        /// </summary>
        /// <returns>Help file's path</returns>
        private string GetHelpFilePath()
        {
            string basePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string htmlPath = @"Resources\Html\HelpFile";
            string helpFileName = "help.html";
            var cultureInfo = CultureInfo.CurrentUICulture;
            var uiLang = MvvmCross.Platform.Mvx.Resolve<ILocalizeService>().GetCurrentUILanguage();
            var filepath = string.Empty;

            // Language folders are tried only when either name is listed; e.g. culture "fr-CA"
            // with service language "fr" tries HelpFile\fr-CA\help.html, then
            // HelpFile\fr\help.html, each only if the file exists.
            if (supportLanguages.Contains(cultureInfo.Name)|| supportLanguages.Contains(uiLang))
            {
                filepath = Path.Combine(basePath, htmlPath, cultureInfo.Name, helpFileName);
                if (File.Exists(filepath))
                {
                    return filepath;
                }

                filepath = Path.Combine(basePath, htmlPath, uiLang, helpFileName);
                if (File.Exists(filepath))
                {
                    return filepath;
                }
            }
            // The English path is returned without checking that the file exists.
            var defaultFolder = "en";
            filepath = Path.Combine(basePath, htmlPath, defaultFolder, helpFileName);

            return filepath;
        }
        /// <summary>
        /// Contains on this array uses default string equality, so matches are exact and
        /// case-sensitive.
        /// </summary>
        private readonly string[] supportLanguages = { "ar-AE", "bg", "cs", "da", "de", "en", "en-GB", "es", "fi", "fr", "fr-CA", "hr", "hu", "id", "it", "ja-JP", "ko", "nl", "no", "pl", "pt", "pt-BR", "ro", "ru", "sk", "sl", "sr", "sv", "th", "tr", "uk", "vi", "zh", "zh-TW" };
    }
}
