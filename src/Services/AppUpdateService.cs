/*
 * Asks an update server whether a newer version exists and launches an updater from a copy in the
 * cache directory. CheckUpdateExists contacts the server only when the NeedsUpdate registry value
 * is 1. It returns the download URL, or a null URL when there is no update or an error. Update
 * locates the updater, brings an already running cached copy to the front or else copies the
 * updater folder into the cache. It then starts the copy in the background, waits for it, and logs
 * the exit code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Brooklyn.AppDevKit.UpdateCheck;
using Brooklyn.AppDevKit.UpdateCheck.Communication;
using Brooklyn.AppDevKit.UpdateCheck.Communication.Proxy;
using Brooklyn.AppDevKit.UpdateCheck.Enviroment;
using Brooklyn.AppDevKit.UpdateCheck.Models;
using Brooklyn.AppDevKit.UpdateCheck.Models.Applications;
using Microsoft.Win32;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.DI;
using Elravo.Common.ExecutionEnvironment;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using MvvmCross.Platform;
using Elravo.UI.Core;
using Elravo.UI.Core.Log;

namespace Elravo.UI.Wpf.Services
{
	public class AppUpdateService : IAppUpdateService
	{
		#region const 

		/// <summary>
		/// Identifiers sent to the update server; the model ID is chosen by the OS major version.
		/// </summary>
		private const string serverAppID = "IPSW";
		private const string serverModelIDforBeforeWin10 = "IPSWV1";
		private const string serverModelIDforWin10orLater = "IPSWV2";

		/// <summary>
		/// A 64-bit process reads the 32-bit registry view by naming the WOW6432Node path directly.
		/// </summary>
		private const string ipsRegistryKey32 = @"SOFTWARE\Rendatix\iPrint&Scan";
		private const string ipsRegistryKey64 = @"SOFTWARE\WOW6432Node\Rendatix\iPrint&Scan";
		private const string updateRegistryName = "NeedsUpdate";
		private const string modeRegistryName = "InspectMode";

		private const string updaterDirName = "Updater";
		private const string updaterProcessName = "iPSUpdater";
		private const string updaterExeName = "iPSUpdater.exe";

		/// <summary>
		/// Raises an updater that is already running instead of starting another.
		/// </summary>
		[DllImport("user32.dll",CharSet=CharSet.Unicode)]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);

		#endregion

		#region private method 

		private static string GetAppVersion()
		{
			return Mvx.Resolve<IApplicationInformationService>().GetVersion();
		}

		/// <summary>
		/// True only when the key exists and NeedsUpdate holds 1; a missing key or value gives
		/// false.
		/// </summary>
		private static bool CheckUpdateSettingOfRegistry()
		{
			using (RegistryKey key = OpenIPSKey())
			{
				if (key != null)
				{
					object value = key.GetValue(updateRegistryName);
					if (value != null && (int)value == 1)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// InspectMode 1 maps to Confirm and anything else to None; the result is passed to the
		/// update checker.
		/// </summary>
		private static InspectMode GetAccessMode()
		{
			using (RegistryKey key = OpenIPSKey())
			{
				if (key != null)
				{
					object value = key.GetValue(modeRegistryName);
					if (value != null && (int)value == 1)
					{
						return InspectMode.Confirm;
					}
				}
			}

			return InspectMode.None;
		}

		/// <summary>
		/// Returns null when the subkey is missing; the caller disposes the returned key.
		/// </summary>
		private static RegistryKey OpenIPSKey()
		{
			string configKey = Environment.Is64BitProcess ? ipsRegistryKey64 : ipsRegistryKey32;
			using (RegistryKey key = Registry.LocalMachine)
			{
				return key.OpenSubKey(configKey);
			}
		}

		private static async Task<UpdateInformation> GetUpdateInformation()
		{
			ApplicationVersion appVer = new ApplicationVersion(serverAppID, GetAppVersion());
			// The LCID as four lowercase hex digits, for example 1033 becomes "0409".
			string language = CultureInfo.CurrentCulture.LCID.ToString("x4");
			PlatformInfo platform = RDI.Resolve<IExecutionEnvironmentInfo>().GetPlatformInfo();
			// An unparsable major version counts as 10. Example: "6" gives IPSWV1, while "10" or
			// garbage gives IPSWV2.
			if (!int.TryParse(platform.MajorVersion, out int majorVersion))
			{
				majorVersion = 10;
			}

			string serverModelID = majorVersion < 10 ? serverModelIDforBeforeWin10 : serverModelIDforWin10orLater;

			await LogOutput.LogWriteAsync(LogOutput.Event.DEBUG, string.Format("{0}.{1} - {2} - {3} ",
				platform.MajorVersion,
				platform.MinorVersion,
				majorVersion,
				serverModelID), 1, oc: platform).ConfigureAwait(false);

			ApplicationsInformation appsInfo = new ApplicationsInformation(serverModelID, "NotUsed", language, appVer);

			UpdateChecker checker = new UpdateChecker();
			ApplicationsUpdateInformation result = null;
			// The check runs on a pool thread. Any exception is logged and leaves result null, so
			// this method returns an empty UpdateInformation instead of throwing.
			await Task.Run(async () =>
			{
				try
				{
					string userAgent = RDI.Resolve<IUserAgentService>()?.Get();
					result = await checker.CheckUpdatesForUpdateFileAsnyc(appsInfo, new OSEnviroment(),
						WebProxyCreater.CreateDefault(), GetAccessMode(), new CancellationToken?(), userAgent).ConfigureAwait(false);
				}
				catch (Exception ex)
				{
					await LogOutput.GetInstance().WriteAsync(LogOutput.Event.ERRO, ex: ex);
					result = null;
				}
			});

			// Only the first result entry is used.
			if (result != null && result.UpdateCheckResults.Count > 0)
			{
				return result.UpdateCheckResults[0].Value;
			}

			return new UpdateInformation();
		}


		/// <summary>
		/// With bExeIps false, the base folder comes from the desktop path reported by the monitor
		/// service; otherwise it is this assembly's folder. The result is
		/// base\Updater\iPSUpdater.exe, or an empty string when no folder is found.
		/// </summary>
		private static string GetUpdaterExePath(bool bExeIps = true)
		{
			string baseFolderPath;

			if (bExeIps == false)
			{
				baseFolderPath = Path.GetDirectoryName(RDI.Resolve<IIPSProcessControlService>().GetDesktopPathFromMonitor());
			}
			else
			{
				baseFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			}

			if (string.IsNullOrEmpty(baseFolderPath)) return string.Empty;
			return Path.Combine(baseFolderPath, updaterDirName, updaterExeName);
		}

		/// <summary>
		/// Recursive copy that deletes the destination first, so files absent from the source do
		/// not survive.
		/// </summary>
		private static void DirectoryCopy(string sourcePath, string destinationPath)
		{
			// get source folder path.
			DirectoryInfo source = new DirectoryInfo(sourcePath);

			// get Local App Data destination path.
			DirectoryInfo dest = new DirectoryInfo(destinationPath);

			// delete destination Local App Data files.
			if (dest.Exists)
			{
				dest.Delete(true);
			}

			// create destination local app data folder.
			dest.Create();

			// Copies the directory's attributes as well as its contents.
			dest.Attributes = source.Attributes;

			// get all items of source directory.
			foreach (FileInfo file in source.GetFiles())
			{
				file.CopyTo(dest.FullName + @"\" + file.Name, true);
			}

			// get all subdirectory of sourceDir and call the function again
			foreach (DirectoryInfo subSource in source.GetDirectories())
			{
				DirectoryCopy(subSource.FullName, dest.FullName + @"\" + subSource.Name);
			}
		}

		#endregion

		#region public method 

		public async Task<CheckUpdateResult> CheckUpdateExists()
		{
			if (CheckUpdateSettingOfRegistry())
			{
				UpdateInformation updateInfo = await GetUpdateInformation().ConfigureAwait(false);

				if (updateInfo.Result == UpdateCheckResultType.UpdateExists)
				{
					return new CheckUpdateResult(updateInfo.URL);
				}
			}

			// When no update or error, set the update url to null
			return new CheckUpdateResult(null);
		}

		public void Update(string url, bool bExeIps = true)
		{
			string filePath;
			try
			{
				// An empty path makes FileInfo throw, which the catch below logs before returning.
				FileInfo fileInfo = new FileInfo(GetUpdaterExePath(bExeIps));
				if (!fileInfo.Exists)
					throw new Exception(fileInfo.FullName + " does not exist.");

				string localAppDataDir = Path.Combine(Mvx.Resolve<IDataStoreService>().GetCacheDirectory().Path, "iPSUpdate");
				filePath = Path.Combine(localAppDataDir, fileInfo.Name);
				// If an updater is already running from the cached copy, it is brought to the
				// front and nothing is copied or started, because the copy deletes that folder
				// first.
				Process process = Process.GetProcessesByName(updaterProcessName)
					.FirstOrDefault(p => p.Modules[0].FileName == filePath);
				if (process != null)
				{
					SetForegroundWindow(process.MainWindowHandle);
					return;
				}
				// Replaces cache\iPSUpdate with the whole Updater folder.
				DirectoryCopy(fileInfo.Directory.FullName, localAppDataDir);
			}
			catch (Exception ex)
			{
				// Blocks until the error is logged; any failure above ends Update without
				// launching anything.
				LogOutput.GetInstance().WriteAsync(LogOutput.Event.ERRO, ex: ex).Wait();
				return;
			}

			FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(filePath);
			// Logged as-is if the updater never reports an exit code, for example when starting it
			// throws.
			string returnCode = "0xFFFFFFFE";
			// Not awaited: Update returns at once while the updater runs.
			Task.Run(async () =>
			{
				if (File.Exists(filePath))
				{
					// The URL is quoted, with embedded double quotes turned into %22 so they
					// cannot end the argument; a"b becomes -u "a%22b" and null gives -u "".
					string arguments = $@"-u ""{url?.Replace("\"", "%22")}""";
					try
					{
						// execute iPSUpdater.exe.
						await LogOutput.GetInstance().WriteAsync(LogOutput.Event.DEBUG, "Update process Info. ", 1, oc: fileVersion).ConfigureAwait(false);

						using (Process process = Process.Start(filePath, arguments))
						{
							// wait……
							process?.WaitForExit(1800000);
							// Waits up to 1,800,000 ms (30 minutes). The exit code becomes eight
							// hex digits, so -1 gives 0xFFFFFFFF. If the updater is still running,
							// ExitCode throws and the catch logs the default code.
							returnCode = $"0x{process?.ExitCode:X8}";

							await LogOutput.GetInstance().WriteAsync(LogOutput.Event.DEBUG, "Update is done. ", 1, oc: process).ConfigureAwait(false);
						}
					}
					catch (Exception ex)
					{
						await LogOutput.GetInstance().WriteAsync(LogOutput.Event.ERRO, $@"{filePath} : {fileVersion} : {returnCode}", ex: ex).ConfigureAwait(false);
					}
				}
				else
				{
					await LogOutput.GetInstance().WriteAsync(LogOutput.Event.FATA, "iPSUpdate.exe not found.").ConfigureAwait(false);
				}
				await LogOutput.LogWriteAsync(BFirstUtil.CreateUpdateDictionary(filePath, !string.IsNullOrEmpty(fileVersion?.FileVersion) ? fileVersion.FileVersion : "0.0.0.0", returnCode))
				.ConfigureAwait(false);
			});
		}
		#endregion

	}
}
