namespace Elravo.UI.Wpf.Services
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using Elravo.UI.Core.Services;

    /// <summary>
    /// Open RemoteSetup service.
    /// </summary>
    /// <see cref="OpenRemoteSetupService"/>
    public class OpenRemoteSetupService : IOpenRemoteSetupService
    {
        /// <summary>
        /// Get the path of the RemoteSetup.exe.
        /// </summary>
        /// <param name="modelName">Model name.</param>
        /// <returns>
        /// Returns the local path of the RemoteSetup tool. Returns null if not found.
        /// </returns>
        public string GetRemoteSetupFilePath(string modelName)
        {
            // Searches each subfolder under Program Files (x86)\Brother\RemoteSetup for a
            // ModelInfo.dat file that has a line exactly equal to modelName, and returns that
            // folder's RemoteSetup.exe. Lines are matched whole and case-sensitive.
            string responePath = null;
            string modelNamePath = "ModelInfo.dat";
            string filePath = "Brother\\RemoteSetup";
            string remoteSetupFileName = "RemoteSetup.exe";
            // ProgramFilesX86 is used because the tool installs as 32-bit; on 32-bit Windows this
            // gives the normal Program Files folder.
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            string remoteSetupDir = Path.Combine(folderPath, filePath);

            if (Directory.Exists(remoteSetupDir))
            {
                foreach (string setupFolderDir in Directory.GetDirectories(remoteSetupDir))
                {
                    string modelInfoFile = Directory.GetFiles(setupFolderDir, modelNamePath).FirstOrDefault();
                    if (modelInfoFile != null)
                    {
                        using (var streamReader = new StreamReader(modelInfoFile))
                        {
                            while (streamReader.Peek() >= 0)
                            {
                                if (streamReader.ReadLine() == modelName)
                                {
                                    responePath = $@"{Path.Combine(setupFolderDir, remoteSetupFileName)}";

                                    if (!File.Exists(responePath))
                                    {
                                        // When a folder lists the model but has no exe, only this
                                        // file's scan stops and the next folder is still tried.
                                        break;
                                    }

                                    return responePath;
                                }
                            }
                        }
                    }
                }
            }

            // Null means no installed folder lists this model with an exe present.
            return null;
        }

        /// <summary>
        /// Open RemoteSetup tool.
        /// </summary>
        /// <param name="path">Path of the RemoteSetup tool.</param>
        /// <param name="modelName">Model name.</param>
        /// <param name="pageName">The target page name.</param>
        public void OpenRemoteSetup(string path, string modelName, string pageName = null)
        {
            string param = null;

            if (!string.IsNullOrEmpty(pageName))
            {
                // Example: model "X" and page "Y" give /ModelName="X" /Screen="Y". An empty
                // pageName leaves out /Screen.
                param = "/ModelName=\"" + SanitizeArgument(modelName) + "\" /Screen=\"" + SanitizeArgument(pageName) + "\"";
            }
            else
            {
                param = "/ModelName=\"" + SanitizeArgument(modelName) + "\"";
            }

            Process.Start(path, param);
        }

        /// <summary>
        /// Removes characters that could break out of a quoted command line argument.
        /// </summary>
        /// <param name="value">The argument value.</param>
        /// <returns>The value safe to put between quotes.</returns>
        private static string SanitizeArgument(string value)
        {
            // Quotes are removed so the value cannot close its surrounding quote. Trailing
            // backslashes are removed because `\"` would escape the closing quote. Example: `a"b\`
            // becomes `ab`. Null stays null and appears as an empty value.
            return value?.Replace("\"", string.Empty).TrimEnd('\\');
        }
    }
}
