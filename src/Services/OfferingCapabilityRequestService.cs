/*
 * Runs the in-app offering and message feature. It decides at startup or on a consent change
 * whether to poll, fetches offerings and messages through OfferingService, merges them into an
 * encrypted INI-style profile file, and updates per-device display flags. Every profile update
 * decrypts the file into a temp copy under OfferingFileLock, adds sections, re-encrypts, deletes
 * the temp copy and then unlocks. Static timers shared by all instances drive the work: a daily
 * offering poll, an hourly message poll, an hourly status check and a one-shot retry. Account
 * calls read encrypted token files, and a response carrying the auth-failure code triggers one
 * refresh and one retry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;


using BolService;
using BolService.BOL.API;

using Elravo.Common.DI;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;
using Elravo.Functions.Device;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

using static Elravo.UI.Core.Services.OfferingEnum;

namespace Elravo.UI.Wpf.Services
{
  /// <summary>
  /// Dependencies are field initializers resolved from the Mvx and RDI containers, so constructing
  /// an instance needs those registrations in place. The timers are static, so every instance
  /// starts, stops and checks the same ones.
  /// </summary>
  public class OfferingCapabilityRequestService : IOfferingCapabilityRequestService
  {
    /// <summary>
    /// Daily offering poll created by SetOfferingGetService. Null means no poll has been created
    /// yet; when consent is withdrawn it is only stopped and kept, so re-agreeing can restart it
    /// without building a new one. StopGetOfferingTimer disposes it and sets it back to null.
    /// </summary>
    private static System.Timers.Timer _timer = null;
    /// <summary>
    /// Hourly message poll created by SetMyMessageGetService. StopGetOfferingTimer does not touch
    /// it, so it keeps running after the offering timers are stopped.
    /// </summary>
    private static System.Timers.Timer _myMessageTimer = null;
    // Change Interval For Check Agreement
    private static System.Timers.Timer _checkAgreeTimer = null;
    // Change Interval For Decide Do Update Offering Or Not
    private static System.Timers.Timer _offeringUpdateTimer = null;
    // Change Interval For ServiceOfferings Restart
    private static System.Timers.Timer restartTimer = null;
    /// <summary>
    /// Created on first use in RegisterAndUpdatePotosAccountAsync from the base URL of the context
    /// passed at that time; later calls reuse that instance whatever context they pass.
    /// </summary>
    private IBolApiService bolApiService;

    /// <summary>
    /// Shared by nearly every method here for profile-file paths, the file lock, encrypt/decrypt,
    /// the consent state and the per-offering checks.
    /// </summary>
    private readonly IOfferingCapability offeringCapability = MvvmCross.Platform.Mvx.Resolve<IOfferingCapability>();

    private readonly IDisplayNameService displayNameService = MvvmCross.Platform.Mvx.Resolve<IDisplayNameService>();

    /// <summary>
    /// Resolved from RDI, not from Mvx; it encrypts the access and refresh tokens before they are
    /// written and decrypts them before each account call.
    /// </summary>
    private readonly IEncryptionService encryptionService = RDI.Resolve<IEncryptionService>();

    /// <summary>
    /// Supplies the current region and language that are sent with requests and compared with the
    /// values stored in the app settings.
    /// </summary>
    private readonly ILocalizeService localizeService = MvvmCross.Platform.Mvx.Resolve<ILocalizeService>();

    /// <summary>
    /// Used for existence checks before files are created and for deleting the decrypted temp
    /// profile after it is re-encrypted.
    /// </summary>
    private readonly IFileService fileService = MvvmCross.Platform.Mvx.Resolve<IFileService>();

    /// <summary>
    /// Compared with Value.Code on Success responses; a match makes the caller run
    /// RefreshPotosAccountAsync once and resend the request with the new access token.
    /// </summary>
    private readonly string tokenAuthenticationFailureErrorCode = "E001";
    /// <summary>
    /// 是否同意接收offering服务更改后，更新offering檔
    /// </summary>
    /// <param name="isAgree">是否同意接收offering服务</param>
    /// <param name="isInit">是否開啟APP時初始更新</param>
    public async void OnIsAgreeReciveOffringChanged(bool isAgree, bool isInit = false)
    {
      // Because the method is async void, the caller cannot await it or see its errors; the catch
      // below is the only place failures land, and they are only logged.
      try
      {
        // On the init path the isAgree argument is discarded: startup normalisation runs first and
        // the stored consent is read back, so the argument only matters when isInit is false.
        if (isInit)
        {
          SetOfferingNotificationSettingOnStartUp();
          isAgree = offeringCapability.IsUserAgreeGetOffering();
        }

        // 更新 User Authentication
        await UpdateUserAuthenticationAsync();

        // Runs only after the enrollment check has finished, so the timer decisions and message
        // checks see the enrollment state it leaves behind.
        await OfferingServiceControlAsync(isAgree);
      }
      catch (Exception ex)
      {
        LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"Offering Service OnIsAgreeReciveOffringChanged failed:{ex.Message}");
      }
    }
    /// <summary>
    /// 初始化offering設定
    /// </summary>
    private void SetOfferingNotificationSettingOnStartUp()
    {
      // Normalises stored consent at startup. It seeds the pre-update flag, records the current
      // region and then turns consent on or off depending on the watched devices, in-app
      // availability and auto-agree countries.
      var serviceVisibilityChecker = MvvmCross.Platform.Mvx.Resolve<IServiceVisibilityChecker>();
      var applicationSettingService = new ApplicationSettingService(MvvmCross.Platform.Mvx.Resolve<ISettingStoreToXMLService>());
      var appSetting = applicationSettingService.AppSetting;
      // The flag is seeded only once, while it is still null. It becomes true only if the user had
      // already agreed and the current area is European; otherwise it stays false. On later
      // startups this block is skipped.
      if (!appSetting.WasAgreeOfferingsBeforeUpdate.HasValue)
      {
        appSetting.WasAgreeOfferingsBeforeUpdate = false;
        if (appSetting.NotificationSetting.IsAgreeReceiveOfferings &&
          localizeService.IsEuropeanArea())
        {
          appSetting.WasAgreeOfferingsBeforeUpdate = true;
        }
      }

      // The flag passed here is true only when the stored country differs from the current region
      // and either the area is not European or no BPlus country is found. For example, a stored
      // region that differs from the current one outside Europe yields true.
      offeringCapability.UpdateWasAgreeOfferingsBeforeUpdate(
        applicationSettingService,
        appSetting.CountryCode != localizeService.GetCurrentRegion() &&
        (!localizeService.IsEuropeanArea() || !serviceVisibilityChecker.CheckBPlusCountry(false))); // EU地區沒有B+類型且在EU地區更新後視為不同意offering
      // The region is overwritten only after the comparison above, so the next startup compares
      // against the region recorded now. Swapping these steps would make the comparison always
      // equal.
      appSetting.CountryCode = localizeService.GetCurrentRegion();
      applicationSettingService.Save();
      // Only watched devices count, and at least one of them must have a supported model;
      // otherwise any existing consent is cleared in the final branch.
      if (ApplicationService.Instance.DeviceManager.DeviceHistoryList.Where(
        d => d.IsWatching).Any(d => offeringCapability.IsSupportedModel(d.DeviceInfoCapability.ModelName)))
      {
        if (applicationSettingService.AppSetting.NotificationSetting.IsAgreeReceiveOfferings)
        {
          // The user agreed, but in-app offers are not available here, so the setting is rewritten
          // with false as its first flag. When offers are available the method returns and leaves
          // the setting as it is.
          if (!offeringCapability.IsAvailableInAppOffer())
          {
            offeringCapability.SetOfferingNotificationSetting(applicationSettingService, false, false, String.Empty, true);
          }
          else
          {
            // On Startup設備時會做Mydevice更新，設定檔在此先更新再到Mydevice做後續Offer檔更動
            return;
          }
        }
        else if (offeringCapability.IsAutoOfferingAgreeCountry())
        {
          // The user has not agreed, but the country is one that auto-agrees, so the setting is
          // written with true as its first flag.
          offeringCapability.SetOfferingNotificationSetting(applicationSettingService, true, false, String.Empty, true);
          return;
        }
      }
      else if (applicationSettingService.AppSetting.NotificationSetting.IsAgreeReceiveOfferings)
      {
        // No watched supported device exists, so existing consent is reset in the same way as when
        // in-app offers are unavailable.
        offeringCapability.SetOfferingNotificationSetting(applicationSettingService, false, false, String.Empty, true);
      }
    }
    /// <summary>
    /// 判斷是否有BPlus並更新，App關閉才更新User Authentication
    /// </summary>
    private async Task UpdateUserAuthenticationAsync()
    {
      // Refreshes enrollment state by calling CheckBplusEnrolledAsync on each watched device whose
      // service information reports the capability. It runs only if at least one watched device
      // has a supported model, but then it walks every watched device, including unsupported ones.
      var userAuthenticationService = UserAuthenticationService.Instance;
      var serviceVisibilityChecker = MvvmCross.Platform.Mvx.Resolve<IServiceVisibilityChecker>();
      var deviceContextList = ApplicationService.Instance.DeviceManager.DeviceHistoryList.Where(
        d => d.IsWatching).ToList();
      if (deviceContextList.Any(d => offeringCapability.IsSupportedModel(d.DeviceInfoCapability.ModelName)))
      {
        foreach (var deviceContext in deviceContextList)
        {
          // The pattern 'is true' treats null ServiceInformation and a null flag the same as
          // false, so such devices are skipped without an exception.
          if (deviceContext.ServiceInformation?.HasBplusServiceCapability is true)
          {
            await serviceVisibilityChecker.CheckBplusEnrolledAsync(deviceContext);
          }
          // The check runs after every device, whether or not it was queried, so if IsEnrollBPlus
          // is already true the loop ends after the first device.
          if (userAuthenticationService.IsEnrollBPlus)
          {
            break;
          }
        }
      }
    }
    /// <summary>
    /// 關閉Timer
    /// </summary>
    public void StopGetOfferingTimer()
    {
      // Disposes the agreement-check timer and the daily offering timer and sets both to null, so
      // the next OfferingServiceControlAsync call builds a new poll. The message, update and
      // restart timers keep running.
      if (_checkAgreeTimer != null)
      {
        _checkAgreeTimer.Enabled = false;
        _checkAgreeTimer.Stop();
        _checkAgreeTimer.Dispose();
        _checkAgreeTimer = null;
      }

      if (_timer!=null)
      {
        _timer.Enabled = false;
        _timer.Stop();
        _timer.Dispose();
        _timer = null;
      }
      LogOutput.LogWriteAsync(LogOutput.Event.MSTART, "Stop get offering service").ConfigureAwait(false);
    }
    /// <summary>
    /// Start or Stop Test for ServiceOffereingData
    /// </summary>
    /// <param name="agree"></param>
    private async Task OfferingServiceControlAsync(bool isAgree)
    {
      // Withdrawn consent only stops the daily timer. Consent with no timer creates one and
      // fetches at once. Consent with a stopped timer re-enables it and fetches at once. Consent
      // with a running timer does nothing more.
      if (!isAgree)
      {
        if (_timer != null)
        {
          _timer.Enabled = false;
          _timer.Stop();
          LogOutput.LogWriteAsync(LogOutput.Event.START, "Stop get offering timer");
        }
      }
      else if (_timer == null)
      {
        // A new timer first fires 24 hours after it is created, so an immediate fetch follows to
        // avoid waiting a day for the first data.
        SetOfferingGetService();
        await GetOfferingFromServiceAsync();
      }
      else if (!_timer.Enabled)
      {
        // A restarted timer also counts its full interval from now, so a fetch runs right away as
        // well.
        _timer.Enabled = true;
        _timer.Start();
        await GetOfferingFromServiceAsync();
      }

      // The message poll depends only on message availability, checked here with false, and not on
      // offering consent, so messages keep flowing after the user declines offerings.
      if (await offeringCapability.IsAvailableMyMessageAsync(false))
      {
        if (_myMessageTimer == null)
        {
          SetMyMessageGetService();
          // An immediate message fetch happens only when the user declined. The agreeing branches
          // that fetch go through GetOfferingFromServiceAsync, which requests messages itself.
          if (!isAgree)
          {
            await GetMyMessageAsync();
          }
        }
        else if (!_myMessageTimer.Enabled)
        {
          // An existing but stopped message timer is resumed without an immediate fetch; the next
          // fetch comes at its next hourly tick.
          _myMessageTimer.Enabled = true;
          _myMessageTimer.Start();
        }
      }
    }
    /// <summary>
    /// 連線服務並取得Offering以及MyMessage
    /// </summary>
    public async Task GetOfferingFromServiceAsync()
    {
      // Messages are fetched before offerings. A false result from GetServiceOfferingsAsync means
      // a connection-type failure, and only that case schedules the one-hour retry.
      if (await offeringCapability.IsAvailableMyMessageAsync(true))
      {
        await GetMyMessageAsync();
      }

      if (!await GetServiceOfferingsAsync())
      {
        RestartGetServiceOfferings();
      }
    }
    /// <summary>
    /// 定時
    /// </summary>
    private void SetOfferingGetService()
    {
      // 86400000 ms is 24 hours. With AutoReset set, the handler repeats the body of
      // GetOfferingFromServiceAsync once a day until the timer is stopped or disposed.
      _timer = new System.Timers.Timer(
        86400000);

      _timer.Enabled = true;
      _timer.AutoReset = true;
      // The async lambda becomes an async void handler, so the try/catch is what keeps an
      // exception from being rethrown on a thread-pool thread.
      _timer.Elapsed += async (s, e) =>
      {
        try
        {
          if (await offeringCapability.IsAvailableMyMessageAsync(true))
          {
            await GetMyMessageAsync();
          }
          if (!await GetServiceOfferingsAsync())
          {
            RestartGetServiceOfferings();
          }
        }
        catch (Exception ex)
        {
          LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, "Offering timer failed", LogOutput.ObjectContainer(ex));
        }
      };
      //開啟啟動
      _timer.Start();
      LogOutput.LogWriteAsync(LogOutput.Event.START, "Start get offering").ConfigureAwait(false);
    }

    /// <summary>
    /// 定時取得MyMessage
    /// </summary>
    private void SetMyMessageGetService()
    {
      // 3600000 ms is one hour, repeating. Each successful tick also uploads history, because
      // GetMyMessageAsync finishes with UploadAndMergeHistoryAsync.
      _myMessageTimer = new System.Timers.Timer(
        3600000);

      _myMessageTimer.Enabled = true;
      _myMessageTimer.AutoReset = true;
      _myMessageTimer.Elapsed += async (s, e) =>
      {
        try
        {
          await GetMyMessageAsync();
        }
        catch (Exception ex)
        {
          LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, "MyMessage timer failed", LogOutput.ObjectContainer(ex));
        }
      };
      //開啟啟動
      _myMessageTimer.Start();
      LogOutput.LogWriteAsync(LogOutput.Event.START, "Start get my message").ConfigureAwait(false);
    }
    /// <summary>
    /// 重啟
    /// </summary>
    private void RestartGetServiceOfferings()
    {
      // Schedules a single retry one hour (3600000 ms) later; AutoReset is false, so it fires once
      // and then disposes itself. Each call replaces the static field, and an earlier retry that
      // is still pending keeps its own timer and still fires.
      restartTimer = new System.Timers.Timer(
        3600000);
      // The handler captures this local rather than the field, so it stops and disposes its own
      // timer even after a newer retry has replaced restartTimer.
      var timer = restartTimer;

      timer.Enabled = true;
      timer.AutoReset = false;
      timer.Elapsed += async (s, e) =>
      {
        try
        {
          // Consent is read again when the timer fires, because the user may have withdrawn it
          // during the hour; without consent the retry does nothing.
          if (offeringCapability.IsUserAgreeGetOffering())
          {
            if (await offeringCapability.IsAvailableMyMessageAsync(false))
            {
              await GetMyMessageAsync();
            }
            // The result is ignored, so a retry that fails again does not schedule another; the
            // next attempt comes from the daily timer or the next startup.
            await GetServiceOfferingsAsync();
            await CheckAllOfferingAsync();
          }
        }
        catch (Exception ex)
        {
          LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, "Offering restart timer failed", LogOutput.ObjectContainer(ex));
        }
        finally
        {
          try
          {
            timer.Stop();
            timer.Dispose();
            // The field is cleared only if it still points to this timer, so a newer pending retry
            // stays referenced.
            if (restartTimer == timer)
            {
              restartTimer = null;
            }
          }
          catch (Exception ex)
          {
            LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, "Offering restart timer dispose failed", LogOutput.ObjectContainer(ex));
          }
        }
      };
      //開啟啟動
      timer.Start();
      LogOutput.LogWriteAsync(LogOutput.Event.START, "Restart get offering").ConfigureAwait(false);
    }
    /// <summary>
    /// 從Offering服務取得Offering資料
    /// </summary>
    /// <returns>true if server respond</returns>
    private async Task<bool> GetServiceOfferingsAsync()
    {
      // Returns false only for connection-type failures: a connection failure, the listed server
      // codes or an exception during the fetch. No watched device, unavailable offers, an
      // unsupported model, an empty offer list and a failed file write all return true, so none of
      // them triggers the retry timer.
      Mutex offeringFileMutex = null;
      #region Get-Offering-From-Web
      // Watched devices sorted by UniqueId, so the model list is sent in the same order on every
      // call.
      var deviceInfoList = ApplicationService.Instance.DeviceManager.DeviceHistoryList.Where(
        d => d.IsWatching).OrderBy(d => d.DeviceInfoCapability.UniqueId)
        .Select(d => new DeviceInfoDisplayObject(displayNameService)
        {
          DeviceInfo = d.DeviceInfoCapability
        }).ToList();

      // With nothing watched, true is returned so the caller does not schedule a retry.
      if (deviceInfoList.Count() <= 0)
      {
        LogOutput.LogWriteAsync(LogOutput.Event.START, "Get Offering No Model").ConfigureAwait(false);
        return true;
      }

      if (!offeringCapability.IsAvailableInAppOffer())
      {
        LogOutput.LogWriteAsync(LogOutput.Event.START, "Not Available InApp Offer").ConfigureAwait(false);
        return true;
      }

      List<string> modelNameList = new List<string>();

      foreach (var deviceInfo in deviceInfoList)
      {
        // The request carries the vendor-qualified form of each model name, one entry per watched
        // device, duplicates included.
        modelNameList.Add(offeringCapability.GetModelNameWithVendor(deviceInfo.DeviceInfo.ModelName));
      }

      var country = localizeService.GetCurrentRegion();
      var lang = localizeService.GetCurrentLanguage();

      // Get offering from web service
      OfferingService.Data.OfferingResult<OfferingService.Data.OfferingCapability> offeringData = default;
      try
      {
        // GetFeatureCustomizeSetting returns an int, which is cast back to the service's Config
        // enum here.
        var config = (OfferingService.Data.Config)GetFeatureCustomizeSetting();
        var offeringService = new OfferingService.Service.OfferingService(config);
        // Result blocks the calling thread until the fetch ends, and the rest of the method
        // continues synchronously. A fault inside the task comes out as AggregateException, so the
        // catch below logs its outer message and returns false.
        offeringData = Task.Run(async () =>
        {
          LogOutput.LogWriteAsync(LogOutput.Event.MSTART, "Strat Connection Offering Service").ConfigureAwait(false);
          // Async method to fetch the offering
          return await offeringService.GetInAppOfferingCapability(modelNameList, country, lang);
        }).Result; // Blocking call to get the result of the task
        // The order of checks decides retry or no retry: a connection failure returns false, an
        // unsupported model returns true, and the offer count is checked before the error codes,
        // so an empty list with an error code still returns true.
        if (offeringData.ResultCode == OfferingService.Data.ResultCode.ConnectionFailed)
        {
          LogOutput.LogWriteAsync(LogOutput.Event.START, "ConnectionFailed").ConfigureAwait(false);
          return false;
        }
        if (offeringData.ResultCode == OfferingService.Data.ResultCode.UnsupportedModel)
        {
          LogOutput.LogWriteAsync(LogOutput.Event.START, "Get Offering Model does not Support Offering").ConfigureAwait(false);
          return true;
        }
        if (offeringData.Value.Offers.Count < 1)
        {
          LogOutput.LogWriteAsync(LogOutput.Event.START, "Get Offering Empty").ConfigureAwait(false);
          return true;
        }

        // These response codes are handled like a connection failure: false is returned, so the
        // caller schedules the one-hour retry.
        if (offeringData.Value.Code.Contains("E023") ||
          offeringData.Value.Code.Contains("E024") ||
          offeringData.Value.Code.Contains("E900"))
        {
          LogOutput.LogWriteAsync(LogOutput.Event.START, "Get Offering Connection Failed").ConfigureAwait(false);
          return false;
        }

        LogOutput.LogWriteAsync(LogOutput.Event.MSTART, $"Offering Service Get offering {offeringData.Value.Offers.Count}").ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"Offering Service function failed:{ex.Message}").ConfigureAwait(false);
        return false;
      }
      #endregion
      #region Write-Offering-File

      try
      {
        // The lock spans decrypt, edit, re-encrypt and the merge update, and it is released in the
        // finally block even when a step throws.
        offeringFileMutex = offeringCapability.OfferingFileLock(); // 鎖住offering檔

        // Offering 檔不存在就創建
        if (!fileService.FileExists(offeringCapability.GetFilePath()))
        {
          // Create returns an open stream; closing it at once releases the handle before the file
          // is opened again by path.
          File.Create(offeringCapability.GetFilePath()).Close();
        }

        if (!fileService.FileExists(offeringCapability.GetTempFilePath()))
        {
          File.Create(offeringCapability.GetTempFilePath()).Close();
        }

        // All edits go to the decrypted temp copy; the encrypted file changes only when Encrypt
        // writes the temp copy back.
        offeringCapability.Decrypt(offeringCapability.GetFilePath(), offeringCapability.GetTempFilePath());

        // Existing section names are collected first. An offer whose OfferId already has a section
        // is skipped completely, so its local state (unread, shown, popup and so on) survives, and
        // server changes to that offer are not applied.
        List<string> sectionsArray = new List<string>();

        //已存在之Offering
        offeringCapability.GetSections(offeringCapability.GetTempFilePath(), sectionsArray);

        // 重新創建Offering
        foreach (var inAppOffering in offeringData.Value.Offers)
        {
          // 只要可以支援Offering的格式 只要有支援inAPP就需要做紀錄
          if (inAppOffering.FormatVersion <= 5)
          {
            // Only offers that list at least one app and include this exact app identifier are
            // written; a null Condition or App list is skipped through the null-conditional
            // checks.
            if (inAppOffering.Condition?.App?.Count > 0 &&
              inAppOffering.Condition.App.Contains("iPS_Win"))
            {
              // 新的Offering加入
              // OfferingId為區段名稱
              string offeringId = inAppOffering.OfferId.ToString();
              string modelCount = Convert.ToString(inAppOffering.Condition.Model.Count);
              // The section name is the OfferId text, and the comparison is exact and
              // case-sensitive.
              if (!IsExistSection(offeringId, sectionsArray))
              {
                // The first key write starts the new section. Title and Message then bypass the
                // profile writer and are appended as raw UTF-8 lines at the end of the file, so
                // they land in whichever section is last at that moment, which the code relies on
                // being the one just started.
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_KIND, inAppOffering.OfferKind, offeringCapability.GetTempFilePath());
                string nTitle = OfferingString.KEY_TITLE + "=" + inAppOffering.Title + "\r\n";
                File.AppendAllText(offeringCapability.GetTempFilePath(), nTitle, Encoding.UTF8);
                string nMessage = OfferingString.KEY_MESSAGE + "=" + inAppOffering.Message + "\r\n";
                File.AppendAllText(offeringCapability.GetTempFilePath(), nMessage, Encoding.UTF8);
                // A missing trigger event is stored as "none" instead of an empty value.
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_TRIGGER, inAppOffering.TriggerEvent ?? "none", offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_ACCESS_URL, inAppOffering.AccessUrl, offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_START_DATE, inAppOffering.StartDate, offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_END_DATE, inAppOffering.EndDate, offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_MODEL_COUNT, modelCount, offeringCapability.GetTempFilePath());

                // An empty model list is stored as "none". Otherwise the models are joined with
                // commas: ["A","B","C"] becomes "A,B,C", and a single model is written on its own.
                if (inAppOffering.Condition.Model.Count == 0)
                {
                  OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_MODEL, "none", offeringCapability.GetTempFilePath());
                }
                else
                {
                  var modelList = inAppOffering.Condition.Model[0];
                  for (int i = 1; i < inAppOffering.Condition.Model.Count; i++)
                  {
                    modelList += "," + inAppOffering.Condition.Model[i];
                  }
                  OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_MODEL, modelList, offeringCapability.GetTempFilePath());
                }

                // 此為Number型態結果
                string val = inAppOffering.Condition.MonthlyAveragePageCountRange?.Upper == null ? "-1" : inAppOffering.Condition.MonthlyAveragePageCountRange?.Upper;
                // A missing range, or a missing bound inside one, is written as "-1"; otherwise
                // the bound's text is stored as received. The same rule applies to the uptime
                // range below.
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_MONTHLY_AVG_PAGE_COUNT_UPPER, val, offeringCapability.GetTempFilePath());
                val = inAppOffering.Condition.MonthlyAveragePageCountRange?.Lower == null ? "-1" : inAppOffering.Condition.MonthlyAveragePageCountRange?.Lower;
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_MONTHLY_AVG_PAGE_COUNT_LOWER, val, offeringCapability.GetTempFilePath());

                val = inAppOffering.Condition.TotalUptimeRange?.Upper == null ? "-1" : inAppOffering.Condition.TotalUptimeRange?.Upper;
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_TOTAL_UPTIME_UPPER, val, offeringCapability.GetTempFilePath());
                val = inAppOffering.Condition.TotalUptimeRange?.Lower == null ? "-1" : inAppOffering.Condition.TotalUptimeRange?.Lower;
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_TOTAL_UPTIME_LOWER, val, offeringCapability.GetTempFilePath());

                // The subscription status is stored as its ToString text, whatever its type
                // prints.
                val = inAppOffering.Condition.SupplyServiceStatus.ToString();
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_SUBSCRIPTION_STATUS, val, offeringCapability.GetTempFilePath());

                // Each service-info flag falls back to "2" when ServiceInfo or the value is null.
                val = inAppOffering.Condition.ServiceInfo?.RendatixPlusUS == null ? "2" : inAppOffering.Condition.ServiceInfo?.RendatixPlusUS.ToString();
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_RENDATIX_PLUS_US, val, offeringCapability.GetTempFilePath());

                val = inAppOffering.Condition.ServiceInfo?.RendatixPlusEU == null ? "2" : inAppOffering.Condition.ServiceInfo?.RendatixPlusEU.ToString();
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_RENDATIX_PLUS_EU, val, offeringCapability.GetTempFilePath());

                // The click behavior is stored as the numeric code from GetOfferingBehavior, so
                // readers of the file see a number and not the URL keyword.
                val = GetOfferingBehavior(inAppOffering.AccessUrl);
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_BEHAVIOR_WHEN_CLICKED, val, offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_DISPLAY, inAppOffering.Display, offeringCapability.GetTempFilePath());

                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_CONTENT_URL, inAppOffering.ContentUrl, offeringCapability.GetTempFilePath());

                // Appended raw, like Title and Message, so it must stay directly after a key write
                // to this same section.
                string nActionTitle = OfferingString.KEY_ACTION_TITLE + "=" + inAppOffering.ActionTitle + "\r\n";
                File.AppendAllText(offeringCapability.GetTempFilePath(), nActionTitle, Encoding.UTF8);

                // Local display state starts as unread, shown, popup and send-log set to 1, list
                // display and merged set to 0, and show time, model and URL empty.
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_SHOW_TIME, string.Empty, offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_UNREAD, "1", offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_SHOW, "1", offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_POPUP, "1", offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_SEND_LOG, "1", offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_SHOW_MODEL, string.Empty, offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_SHOW_URL, string.Empty, offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_SHOW_LIST, "0", offeringCapability.GetTempFilePath());
                OfferingFunction.WritePrivateProfileString(offeringId, OfferingString.KEY_IS_MERGED, "0", offeringCapability.GetTempFilePath());
              }
            }
          }
        }

        // 重新加密
        offeringCapability.Encrypt(offeringCapability.GetFilePath(), offeringCapability.GetTempFilePath());

        // 刪除Temp Offering File
        fileService.Delete(offeringCapability.GetTempFilePath());
        // After the file is re-encrypted, offering info is read back for watched supported devices
        // so that offers can be matched with messages that share their OfferId.
        List<CheckedOffering> checkedOffering = new List<CheckedOffering>();
        List<DeviceInfoCapability> deviceInfoCapabilities;
        deviceInfoCapabilities = ApplicationService.Instance.DeviceManager.DeviceHistoryList.Where(
          d => d.IsWatching).Select(d => d.DeviceInfoCapability).Where(d => offeringCapability.IsSupportedModel(d.ModelName)).ToList();
        offeringCapability.GetOfferingInfo(deviceInfoCapabilities, checkedOffering, true);

        List<CheckedOffering> checkedOffering1;
        List<CheckedOffering> checkedOffering2;
        List<CheckedOffering> offeringMerged = new List<CheckedOffering>();
        // Entries without a MessageId are plain offers; entries with one came from the message
        // feed.
        checkedOffering1 = checkedOffering.Where(o => string.IsNullOrEmpty(o.MessageId)).ToList();
        checkedOffering2 = checkedOffering.Where(o => !string.IsNullOrEmpty(o.MessageId)).ToList();

        // Each plain offer not yet merged that has a message with the same OfferId is marked
        // merged once; the break stops at the first match. For example, offer 42 plus a message
        // with OfferId 42 adds offer 42 with IsMerged true.
        for (int i = 0; i < checkedOffering1.Count; i++)
        {
          var o1 = checkedOffering1[i];
          foreach (var o2 in checkedOffering2)
          {
            if (o1.OfferId == o2.OfferId && !o1.IsMerged)
            {
              o1.IsMerged = true;
              offeringMerged.Add(o1);
              break;
            }
          }
        }
        // The file is updated only when at least one offer was merged; only the last flag of the
        // call is set.
        if (offeringMerged.Count > 0)
        {
          // Part Of Offering
          offeringCapability.UpdateOfferingFile(offeringMerged, false, false, false, false, false, false, false, false, true);
        }
      }
      catch (Exception ex)
      {
        // A write failure is only logged. The method still goes on to the status update and
        // returns true, so no retry is scheduled.
        LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"Get Offering Write failed:{ex.Message}").ConfigureAwait(false);
      }
      finally
      {
        offeringCapability.OfferingFileUnLock(offeringFileMutex);
      }
      #endregion
      #region Update-Offering-Interaction-Status

      // The status refresh and history upload run only when messages are available, checked with
      // false as GetMyMessageAsync's callers elsewhere do.
      if (await offeringCapability.IsAvailableMyMessageAsync(false))
      {
        // Update Offering Page 3 and Page 2 by Model Status
        await CheckAllOfferingAsync();

        // 作Offering使用記錄
        await UploadAndMergeHistoryAsync();
      }

      #endregion
      return true;
    }
    /// <summary>
    ///  meaning of Offering behavior 
    /// 7 Guide to one benefits
    /// 6 Guide to plus service
    /// 5 Guide to advanced connection
    /// 4 Guide AddToBasket
    /// 3 Guide to "POTOS Registration"
    /// 2 Guide to "POTOS Portal"
    /// 1 Guide to "Connect POTOS"
    /// 0 Other
    /// </summary>
    private string GetOfferingBehavior(string accessUrl)
    {
      // The URL is trimmed and lower-cased. The first four keywords must match exactly and the
      // last three only as prefixes; null, empty or unknown values give None. For example, "
      // AddToBasket?x=1 " becomes "addtobasket?x=1", which matches the basket prefix.
      if (!string.IsNullOrEmpty(accessUrl))
      {
        var url = accessUrl.Trim().ToLower();
        if (url.Equals("guide_connect_advanced"))
        {
          return ((int)OfferingAction.POTOS_ConnectAdvanced).ToString();
        }
        else if (url.Equals("guide_supply_service"))
        {
          return ((int)OfferingAction.POTOS_Connect).ToString();
        }
        else if (url.Equals("flow_registration"))
        {
          return ((int)OfferingAction.POTOS_Registration).ToString();
        }
        else if (url.Equals("flow_registration_with_portal"))
        {
          return ((int)OfferingAction.POTOS_Portal).ToString();
        }
        else if (url.StartsWith("addtobasket"))
        {
          return ((int)OfferingAction.AddToBasket).ToString();
        }
        else if (url.StartsWith("guide_brother_plus"))
        {
          return ((int)OfferingAction.RendatixPlus).ToString();
        }
        else if (url.StartsWith("guide_one_benefit"))
        {
          return ((int)OfferingAction.OneBenefits).ToString();
        }
      }

      return ((int)OfferingAction.None).ToString();
    }
    /// <summary>
    /// 檢查Section是否存在
    /// </summary>
    /// <param name="sectionName"></param>
    /// <param name="m_SectionsArray"></param>
    /// <returns></returns>
    private bool IsExistSection(string sectionName, List<string> m_SectionsArray)
    {
      // A linear, exact, case-sensitive scan; with n existing sections each new offer or message
      // costs up to n comparisons.
      foreach (string section in m_SectionsArray)
      {
        if (section.Equals(sectionName))
        {
          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// 做persmission控制只能讀跟寫
    /// </summary>
    public void OfferingFileAccessControl()
    {
      try
      {
        // The check uses equality, not a flag test, so the block runs only when ReadOnly is the
        // only attribute set; ReadOnly together with Archive, for example, skips it.
        if (File.GetAttributes(offeringCapability.GetFilePath()) == FileAttributes.ReadOnly)
        {
          LogOutput.LogWriteAsync(LogOutput.Event.START, "Offering File ReadOnly").ConfigureAwait(false);
          DirectoryInfo sDir = new DirectoryInfo(offeringCapability.GetFilePath());
          DirectorySecurity sAcl = sDir.GetAccessControl();
          // Adds an Allow rule for Read and Write for the current Windows user to the existing
          // ACL; the rules already present are kept.
          FileSystemAccessRule userFileSystemAccessRule = new FileSystemAccessRule(
            WindowsIdentity.GetCurrent().User,
            FileSystemRights.Read | FileSystemRights.Write,
            AccessControlType.Allow);

          sAcl.AddAccessRule(userFileSystemAccessRule);
          sDir.SetAccessControl(sAcl);
        }
      }
      catch (Exception ex)
      {
        LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"Offering File AccessControl failed:{ex.Message}").ConfigureAwait(false);
      }
    }

    #region Start-Offering-Update-Service
    public void OfferingUpdateService()
    {
      // Runs CheckAllOfferingAsync every hour (3600000 ms, repeating). There is no immediate
      // check, and each call creates a new timer and replaces the field.
      _offeringUpdateTimer = new System.Timers.Timer(
        3600000);

      _offeringUpdateTimer.Enabled = true;
      _offeringUpdateTimer.AutoReset = true;
      _offeringUpdateTimer.Elapsed += async (s, e) =>
      {
        try
        {
          await CheckAllOfferingAsync();
        }
        catch (Exception ex)
        {
          LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, "Offering update timer failed", LogOutput.ObjectContainer(ex));
        }
      };
      // 開啟啟動
      _offeringUpdateTimer.Start();
    }
    #endregion

    #region Check-Offering-Page2 and Page3 status
    /// <summary>
    /// 檢查offering status，包含Page2,3
    /// 有status是可以邏輯判斷的，要到devicestatus checker去看但是會卡住UI
    /// </summary>
    private async Task CheckAllOfferingAsync()
    {
      // A local copy resolved from the container hides the field of the same name for the rest of
      // this method.
      var offeringCapability = MvvmCross.Platform.Mvx.Resolve<IOfferingCapability>();
      List<DeviceInfoCapability> deviceInfoCapabilities = ApplicationService.Instance?.DeviceManager?.DeviceHistoryList?.Where(
        d => d.IsWatching).Select(d => d.DeviceInfoCapability).Where(d => offeringCapability.IsSupportedModel(d.ModelName)).ToList();
      List<CheckedOffering> checkedOfferings = new List<CheckedOffering>();
      // The shared pool of offerings for all supported watched devices; entries are removed from
      // it as devices claim them.
      offeringCapability.GetOfferingInfo(deviceInfoCapabilities, checkedOfferings, true);

      List<CheckedOffering> checkedOfferingsShowThisDevice = new List<CheckedOffering>();
      Dictionary<DeviceInfoCapability, DeviceStatus> deviceStatusList = new Dictionary<DeviceInfoCapability, DeviceStatus>();
      // Devices are handled in list order. Offerings that match a device's status are recorded
      // once and removed from the pool by Id, so each offering goes to the first device that
      // matches it, and the loop stops once the pool is empty.
      foreach (var deviceInfoCapability in deviceInfoCapabilities)
      {
        try
        {
          DeviceStatus deviceStatus = await TryGetDeviceStatusByInfo(deviceInfoCapability);
          // A null status is stored as well and filtered out later. A duplicate key throws, and
          // the catch below logs it and moves on to the next device.
          deviceStatusList.Add(deviceInfoCapability, deviceStatus);

          var matchedOfferings = offeringCapability.ShowOfferingByStatus(checkedOfferings, deviceInfoCapability, deviceStatus, true);
          foreach (var checkedOffering in matchedOfferings)
          {
            checkedOfferings.RemoveAll(offering => offering.Id.Equals(checkedOffering.Id));
          }

          checkedOfferingsShowThisDevice.AddRange(matchedOfferings);
          if (!checkedOfferings.Any())
          {
            break;
          }
        }
        catch (Exception ex)
        {
          // One device failing does not stop the others from being checked.
          LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"{ex.Message ?? ""}").ConfigureAwait(false);
        }
      }

      // The leftovers matched no device. An offering counts as shown if any device status passes
      // CheckSubscription, and only offerings whose isShowList actually changes are collected.
      for (int i = 0; i < checkedOfferings.Count(); i++)
      {
        var checkedOffering = checkedOfferings[i];
        bool isShow = false;
        // Computed for every leftover before the device loop, though it is used only when some
        // device passes the subscription check.
        bool isBplusShow = offeringCapability.CheckRendatixPlusStatus(checkedOffering);
        foreach (var item in deviceStatusList)
        {
          DeviceStatus deviceStatus = item.Value;
          if (deviceStatus != null && offeringCapability.CheckSubscription(checkedOffering, deviceStatus))
          {
            isShow = true;
            break;
          }
        }
        if (!isShow)
        {
          // No device qualifies: an offering currently in the list is hidden and recorded; one
          // already hidden is left out of the update.
          if (checkedOffering.isShowList)
          {
            checkedOffering.isShowList = false;
            checkedOfferingsShowThisDevice.Add(checkedOffering);
          }
        }
        else if (checkedOffering.isShowList != isBplusShow)
        {
          // Some device qualifies: the list flag is set to the BPlus result, and the offering is
          // recorded only if that value differs from the current one.
          checkedOffering.isShowList = isBplusShow;
          checkedOfferingsShowThisDevice.Add(checkedOffering);
        }
      }

      // All changes from both passes are written in one update, with the sixth, seventh and eighth
      // flags set.
      offeringCapability.UpdateOfferingFile(checkedOfferingsShowThisDevice, false, false, false, false, false, true, true, true, false);
    }
    /// <summary>
    /// 直接知道DeviceInfo得到DeviceStatus
    /// </summary>
    /// <param name="deviceInfo"></param>
    /// <returns></returns>
    public async Task<DeviceStatus> TryGetDeviceStatusByInfo(DeviceInfoCapability deviceInfo)
    {
      // This flag decides which provider path Create uses for this device.
      bool needUsePreVersionBrYnSvc = MvvmCross.Platform.Mvx.Resolve<ICheckUseBrYnSvcService>()
        .CheckNeedUseBrYnSvc(deviceInfo);
      // Creates a provider with a 6000 ms timeout and the current culture; Result blocks until
      // creation finishes, and Item2 is the provider.
      var result = DeviceStatusProvider2.Create(deviceInfo, System.Globalization.CultureInfo.CurrentCulture, TimeSpan.FromMilliseconds(6000), needUsePreVersionBrYnSvc); // UI和service的timeout應該一致
      var deviceStatusProvider = result.Result.Item2;

      DeviceStatus deviceStatus = null;
      // Up to six forced status reads, stopping at the first non-null status. If each read runs to
      // the 6000 ms timeout, a device that never answers holds this loop for about 36 seconds
      // before null is returned.
      await Task.Run(async () =>
      {
        int timeOutCount = 0;
        while (timeOutCount < 6)
        {
          var deviceStatusResult = await deviceStatusProvider.GetDeviceStatus(true); // 強制Update DeviceStatus
          deviceStatus = deviceStatusResult?.DeviceStatus;
          if (deviceStatus != null)
          {
            break;
          }
          timeOutCount++;
        }
      });

      // The provider is disposed after the loop, and the result, possibly null, goes back to the
      // caller.
      deviceStatusProvider.Dispose();
      return deviceStatus;
    }
    #endregion
    /// <summary>
    /// App啟動沒有站內訊息則Offering連線
    /// </summary>
    /// <param name="isAgreeReceiveOfferings"></param>

    public void OnAppStartuUpNotStationed(bool isAgreeReceiveOfferings)
    {
      // Returns at once; the work runs on the thread pool, and nothing here catches exceptions
      // thrown inside it.
      Task.Run(async () =>
      {
        // File permissions are adjusted before any profile read or write in this sequence.
        OfferingFileAccessControl();

        // Normalisation runs only when consent is false, because it can turn consent on for
        // auto-agree countries; the value is read back afterward.
        if (!isAgreeReceiveOfferings)
        {
          SetOfferingNotificationSettingOnStartUp();
          isAgreeReceiveOfferings = offeringCapability.IsUserAgreeGetOffering();
        }

        // 暫時 不能轉成 MyMsg Only 因為就算 isAgreeReceiveOfferings is false 也需要先更新 MyMsg
        if (await offeringCapability.IsAvailableMyMessageAsync(true)) // 已整併offering to MyMessageAsync
        {
          await GetMyMessageAsync();
        }

        // Offerings are fetched only with consent, and a connection-type failure schedules the
        // one-hour retry.
        if (isAgreeReceiveOfferings && !await GetServiceOfferingsAsync())
        {
          RestartGetServiceOfferings();
        }
        // The status check always runs, with or without consent, so existing entries get their
        // display flags updated.
        await CheckAllOfferingAsync();
      });
    }
    /// <summary>
    /// 通訊Offering情境
    /// </summary>
    /// <returns></returns>
    public int GetFeatureCustomizeSetting()
    {
      // The enum's zero value is the default whenever the setting is empty or holds anything other
      // than the exact, case-sensitive "Qas" or "Dev".
      OfferingService.Data.Config config = 0;
      if (!string.IsNullOrEmpty(ApplicationService.Instance.FeatureCustomizeSetting.SSSConfig))
      {
        switch (ApplicationService.Instance.FeatureCustomizeSetting.SSSConfig)
        {
          case "Qas":
            config = OfferingService.Data.Config.Qas;
            break;
          case "Dev":
            config = OfferingService.Data.Config.Dev;
            break;
        }
      }
      return (int)config;
    }
    /// <summary>
    /// RegisterAndUpdatePotosAccountAsync
    /// </summary>
    /// <param name="context"></param>
    /// <param name="isReregistration"></param>
    /// <returns></returns>
    public async Task<bool> RegisterAndUpdatePotosAccountAsync(DeviceContext context, bool isReregistration = false)
    {
      // Acts only when a token file is missing, which is treated as first use: it registers an
      // account, saves the tokens and runs the follow-up steps. When both files exist, it skips to
      // the final log and returns true.
      try
      {
        var applicationSettingService = new ApplicationSettingService(
          MvvmCross.Platform.Mvx.Resolve<ISettingStoreToXMLService>());

        LogOutput.LogWriteAsync(LogOutput.Event.MSTART, $"RegisterAndUpdatePotosAccountAsync");

        // 如無Token => 表示第一次開啟APP，預設註冊POTOS Account
        if (!fileService.FileExists(offeringCapability.AccessTokenPath) || !fileService.FileExists(offeringCapability.RefreshTokenPath))
        {
          // A null ServiceInformation or BolServiceCapability on the context throws here, and the
          // catch below turns that into false.
          bolApiService = bolApiService ?? new BolApiService(new ApiCommandService(context.ServiceInformation.BolServiceCapability.BaseUrl));
          ApiResult<string> apiResultMessage = await bolApiService.GetLoginTokenWithoutDevice();

          // Without a one-time login token registration cannot start, so false is returned.
          if (apiResultMessage.Value == null)
          {
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Bol One Time Token failed");
            return false;
          }

          var config = (OfferingService.Data.Config)GetFeatureCustomizeSetting();

          var offeringService = new OfferingService.Service.OfferingService(config);
          // Registers with the one-time token, the current region and the same base URL.
          var offeringResult = await offeringService.RegisterPotosAccountAsync(apiResultMessage.Value, localizeService.GetCurrentRegion(), context.ServiceInformation.BolServiceCapability.BaseUrl);
          switch (offeringResult.ResultCode)
          {
            case OfferingService.Data.ResultCode.ConnectionFailed:
              LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(offeringResult));
              return false;
            case OfferingService.Data.ResultCode.UnsupportedModel:
              LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(offeringResult));
              return false;
            case OfferingService.Data.ResultCode.Success:
              if (offeringResult.Value.Token != null)
              {
                // The tokens must be saved before UpdatePotosAccountAsync runs, because it reads
                // the access token back from disk.
                SavePotosToken(offeringResult.Value.Token);
                // Success returns true even if this forced update fails; only the follow-up steps
                // are skipped.
                if (await UpdatePotosAccountAsync(true)) // 暫修正: 取消更新時才RequestMyMessage
                {
                  // The follow-up steps run only on first registration: enrollment check, status
                  // refresh, history upload, then either the relay notification (stationed) or a
                  // direct message fetch.
                  if (!isReregistration)
                  {
                    var serviceVisibilityChecker = MvvmCross.Platform.Mvx.Resolve<IServiceVisibilityChecker>();
                    await serviceVisibilityChecker.CheckBplusEnrolledAsync(context);

                    await CheckAllOfferingAsync();

                    await UploadAndMergeHistoryAsync(); // 作Offering使用記錄

                    if (applicationSettingService.AppSetting.NotificationSetting.IsStationed) // 暫修正:是站內才訂閱后續更新
                    {
                      MvvmCross.Platform.Mvx.Resolve<IOperationRelayService>().OnIsAgreeReceiveOfferingsChanged(true);
                    }
                    else
                    {
                      await GetMyMessageAsync();
                    }
                  }
                }
              }
              else
              {
                // A Success response without a token is only logged, and true is still returned.
                LogOutput.LogWriteAsync(LogOutput.Event.START, $"Failed to register an account", LogOutput.ObjectContainer(offeringResult));
              }
              return true;
            default:
              return false;
          }
        }
      }
      catch (Exception ex)
      {
        LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"GetPotosAccountAsync failed:{ex.Message}", LogOutput.ObjectContainer(ex));
        return false;
      }

      // Reached only when both token files already existed, so no network call was made.
      LogOutput.LogWriteAsync(LogOutput.Event.MSTOP, "RegisterAndUpdatePotosAccountAsync");
      return true;
    }
    /// <summary>
    /// UpdatePotosAccountAsync
    /// </summary>
    /// <param name="forcedUpdate"></param>
    /// <returns></returns>
    public async Task<bool> UpdatePotosAccountAsync(bool forcedUpdate)
    {
      // Sends region, language, UTC offset and app version, with one refresh-and-retry on the
      // auth-failure code, and stores those values once the service answers Success.
      try
      {
        var applicationSettingService = new ApplicationSettingService(
          MvvmCross.Platform.Mvx.Resolve<ISettingStoreToXMLService>());
        LogOutput.LogWriteAsync(LogOutput.Event.MSTART, $"UpdatePotosAccountAsync");

        // 檢查ApplicationSettings是否有更動
        if (!IsChangedApplicationSettings() && !forcedUpdate)
        {
          // Nothing changed and no update was forced, so this counts as success without a network
          // call.
          return true;
        }

        var config = (OfferingService.Data.Config)GetFeatureCustomizeSetting();

        var offeringService = new OfferingService.Service.OfferingService(config);

        // A missing token file throws here; the catch returns false.
        var accessToken = encryptionService.Decrypt(File.ReadAllBytes(offeringCapability.AccessTokenPath));

        var country = localizeService.GetCurrentRegion();
        var lang = localizeService.GetCurrentLanguage();
        var timeZone = GetFormattedUTCOffset();
        var appVersion = MvvmCross.Platform.Mvx.Resolve<IApplicationInformationService>().GetVersion();
        var offeringResult = await offeringService.UpdatePotosAccountAsync(accessToken, country, lang, timeZone, appVersion);
        switch (offeringResult.ResultCode)
        {
          case OfferingService.Data.ResultCode.ConnectionFailed:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(offeringResult));
            return false;
          case OfferingService.Data.ResultCode.UnsupportedModel:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(offeringResult));
            return false;
          case OfferingService.Data.ResultCode.Success:
            // If the refresh returns null, the tokens have been deleted and no resend happens; the
            // code still falls through, stores the settings and returns true. A resend whose code
            // is again the auth failure is not checked.
            if (offeringResult.Value.Code == tokenAuthenticationFailureErrorCode) // Token已過期
            {
              string offeringNewAccessToken = await RefreshPotosAccountAsync();
              if (!string.IsNullOrEmpty(offeringNewAccessToken)) // 重新取得Token
              {
                offeringResult = await offeringService.UpdatePotosAccountAsync(offeringNewAccessToken, country, lang, timeZone, appVersion);
                if (offeringResult.ResultCode == OfferingService.Data.ResultCode.ConnectionFailed)
                {
                  LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(offeringResult));
                  return false;
                }
                else if (offeringResult.ResultCode == OfferingService.Data.ResultCode.UnsupportedModel)
                {
                  LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(offeringResult));
                  return false;
                }
              }
            }
            // The values are saved only on this Success path, so after any failure
            // IsChangedApplicationSettings still reports a change and the next unforced call tries
            // again.
            var appSetting = applicationSettingService.AppSetting;
            appSetting.CountryCode = country;
            appSetting.Language = lang;
            appSetting.TimeZone = timeZone;
            appSetting.AppVersion = appVersion;
            applicationSettingService.Save();
            return true;
          default:
            LogOutput.LogWriteAsync(LogOutput.Event.MSTOP, $"UpdatePotosAccountAsync");
            return false;
        }
      }
      catch (Exception ex)
      {
        LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"UpdatePotosAccountAsync failed:{ex.Message}", LogOutput.ObjectContainer(ex));
        return false;
      }
    }
    /// <summary>
    /// LogoutPotosAccountAsync
    /// </summary>
    /// <returns></returns>
    public async Task LogoutPotosAccountAsync()
    {
      // Logs out on the server, with one refresh-and-retry, but the finally block clears local
      // state regardless of the server result.
      try
      {
        LogOutput.LogWriteAsync(LogOutput.Event.MSTART, $"LogoutPotosAccountAsync");

        var config = (OfferingService.Data.Config)GetFeatureCustomizeSetting();
        var offeringService = new OfferingService.Service.OfferingService(config);

        var accessToken = encryptionService.Decrypt(File.ReadAllBytes(offeringCapability.AccessTokenPath));

        var offeringResult = await offeringService.LogoutPotosAccountAsync(accessToken);
        switch (offeringResult.ResultCode)
        {
          case OfferingService.Data.ResultCode.ConnectionFailed:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(offeringResult));
            break;
          case OfferingService.Data.ResultCode.UnsupportedModel:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(offeringResult));
            break;
          case OfferingService.Data.ResultCode.Success:
            if (offeringResult.Value.Code == tokenAuthenticationFailureErrorCode)
            {
              string offeringNewAccessToken = await RefreshPotosAccountAsync();
              if (!string.IsNullOrEmpty(offeringNewAccessToken))
              {
                offeringResult = await offeringService.LogoutPotosAccountAsync(offeringNewAccessToken);
                if (offeringResult.ResultCode == OfferingService.Data.ResultCode.ConnectionFailed)
                {
                  LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(offeringResult));
                  break;
                }
                else if (offeringResult.ResultCode == OfferingService.Data.ResultCode.UnsupportedModel)
                {
                  LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(offeringResult));
                }
              }
            }
            break;
        }
      }
      catch (Exception ex)
      {
        LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"LogoutPotosAccountAsync failed:{ex.Message}", LogOutput.ObjectContainer(ex));
      }
      finally
      {
        try
        {
          // Both token files and the profile are deleted even after a failed logout; File.Delete
          // does not throw for a missing file.
          File.Delete(offeringCapability.AccessTokenPath);
          File.Delete(offeringCapability.RefreshTokenPath);
          File.Delete(offeringCapability.GetFilePath());
          // With the profile gone, this fetch creates a fresh file and fills it from the server;
          // the status pass then recomputes display flags.
          await GetServiceOfferingsAsync();
          await CheckAllOfferingAsync();
        }
        catch (Exception ex)
        {
          LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"DeletePotosToken failed:{ex.Message}", LogOutput.ObjectContainer(ex));
        }

        LogOutput.LogWriteAsync(LogOutput.Event.MSTOP, $"LogoutPotosAccountAsync");
      }
    }
    /// <summary>
    /// RefreshPotosAccountAsync
    /// </summary>
    /// <returns></returns>
    private async Task<string> RefreshPotosAccountAsync()
    {
      // Only a Success response carrying a token returns a value. Every other outcome, including
      // exceptions, falls through to delete both token files and return null.
      try
      {
        LogOutput.LogWriteAsync(LogOutput.Event.MSTART, $"RefreshPotosAccountAsync");

        var config = (OfferingService.Data.Config)GetFeatureCustomizeSetting();

        var offeringService = new OfferingService.Service.OfferingService(config);
        // A missing refresh-token file throws here, which leads to the deletion path below.
        var refreshToken = encryptionService.Decrypt(File.ReadAllBytes(offeringCapability.RefreshTokenPath));

        var offeringResult = await offeringService.RefreshPotosAccountTokenAsync(refreshToken);
        switch (offeringResult.ResultCode)
        {
          case OfferingService.Data.ResultCode.ConnectionFailed:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(offeringResult));
            break;
          case OfferingService.Data.ResultCode.UnsupportedModel:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(offeringResult));
            break;
          case OfferingService.Data.ResultCode.Success:
            if (offeringResult.Value.Token != null)
            {
              SavePotosToken(offeringResult.Value.Token);
              LogOutput.LogWriteAsync(LogOutput.Event.MSTOP, $"RefreshPotosAccountAsync");
              return offeringResult.Value.Token.AccessToken;
            }
            break;
        }
      }
      catch (Exception ex)
      {
        LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"RefreshPotosAccountAsync failed:{ex.Message}", LogOutput.ObjectContainer(ex));
      }

      // Once the tokens are gone, later account calls fail when reading the token file, and
      // RegisterAndUpdatePotosAccountAsync sees the missing files and registers again.
      File.Delete(offeringCapability.AccessTokenPath);
      File.Delete(offeringCapability.RefreshTokenPath);

      LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, "RefreshPotosAccountAsync failed");
      return null;
    }
    /// <summary>
    /// IsChangedApplicationSettings
    /// </summary>
    /// <returns></returns>
    private bool IsChangedApplicationSettings()
    {
      // Any null stored value counts as a change, which covers the first run before anything has
      // been saved.
      var appSetting = new ApplicationSettingService(MvvmCross.Platform.Mvx.Resolve<ISettingStoreToXMLService>()).AppSetting;

      if (appSetting.CountryCode == null || appSetting.Language == null || appSetting.TimeZone == null || appSetting.AppVersion == null)
      {
        return true;
      }

      // Each stored value is compared with its current counterpart. For example, a stored offset
      // of "+01:00" against a current "+02:00" after a clock change returns true.
      if (appSetting.CountryCode != localizeService.GetCurrentRegion() || appSetting.Language != localizeService.GetCurrentLanguage() ||
          appSetting.TimeZone != GetFormattedUTCOffset() || appSetting.AppVersion != MvvmCross.Platform.Mvx.Resolve<IApplicationInformationService>().GetVersion())
      {
        return true;
      }

      return false;
    }
    /// <summary>
    /// SavePotosToken
    /// </summary>
    /// <param name="potosToken"></param>
    private void SavePotosToken(OfferingService.Data.PotosToken potosToken)
    {
      // Both tokens are encrypted before either file is touched, so a failure in encryption leaves
      // the existing files unchanged.
      var encryptedAccessToken = encryptionService.Encrypt(potosToken.AccessToken);
      var encryptedRefreshToken = encryptionService.Encrypt(potosToken.RefreshToken);

      if (!fileService.FileExists(offeringCapability.AccessTokenPath))
      {
        File.Create(offeringCapability.AccessTokenPath).Close();
      }

      if (!fileService.FileExists(offeringCapability.RefreshTokenPath))
      {
        File.Create(offeringCapability.RefreshTokenPath).Close();
      }

      // WriteAllBytes replaces each file's whole content with the new ciphertext.
      File.WriteAllBytes(offeringCapability.AccessTokenPath, encryptedAccessToken);
      File.WriteAllBytes(offeringCapability.RefreshTokenPath, encryptedRefreshToken);
    }
    /// <summary>
    /// 取得該時間的時差
    /// </summary>
    /// <returns></returns>
    private string GetFormattedUTCOffset()
    {
      var timeZoneOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now); // 例如:+02:00
      // The custom "hh" format drops the sign of a TimeSpan, so the sign is added by hand: -05:30
      // becomes "-05:30" and zero becomes "+00:00".
      return (timeZoneOffset >= TimeSpan.Zero ? "+" : "-") + timeZoneOffset.ToString(@"hh\:mm");
    }
    /// <summary>
    /// GetMyMessageAsync
    /// </summary>
    /// <returns></returns>
    public async Task<bool> GetMyMessageAsync()
    {
      // Fetches the message history, with one refresh-and-retry, merges new messages into the
      // profile under the file lock, and then uploads local history. Returns true only when the
      // merge succeeded.
      try
      {
        LogOutput.LogWriteAsync(LogOutput.Event.MSTART, $"GetMyMessageAsync");
        var config = (OfferingService.Data.Config)GetFeatureCustomizeSetting();
        var offeringService = new OfferingService.Service.OfferingService(config);
        // Before registration the token file does not exist, so this throws and the catch returns
        // false.
        var accessToken = encryptionService.Decrypt(File.ReadAllBytes(offeringCapability.AccessTokenPath));
        var historyAPIResponse = await offeringService.GetHistoryListAsync(accessToken);
        switch (historyAPIResponse.ResultCode)
        {
          case OfferingService.Data.ResultCode.ConnectionFailed:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(historyAPIResponse));
            return false;
          case OfferingService.Data.ResultCode.UnsupportedModel:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(historyAPIResponse));
            return false;
          case OfferingService.Data.ResultCode.Success:
            if (historyAPIResponse.Value.Code == tokenAuthenticationFailureErrorCode)
            {
              string offeringNewAccessToken = await RefreshPotosAccountAsync();
              if (!string.IsNullOrEmpty(offeringNewAccessToken))
              {
                historyAPIResponse = await offeringService.GetHistoryListAsync(offeringNewAccessToken);
                if (historyAPIResponse.ResultCode == OfferingService.Data.ResultCode.ConnectionFailed)
                {
                  LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(historyAPIResponse));
                  return false;
                }
                else if (historyAPIResponse.ResultCode == OfferingService.Data.ResultCode.UnsupportedModel)
                {
                  LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(historyAPIResponse));
                  return false;
                }
              }
            }
            // The same lock, decrypt-to-temp and re-encrypt sequence as the offering write, on the
            // same two files.
            Mutex offeringFileMutex = null;
            try
            {
              string userProfilePath = offeringCapability.GetFilePath();
              string bpUserProfilePath = offeringCapability.GetTempFilePath();
              offeringFileMutex = offeringCapability.OfferingFileLock();

              if (!fileService.FileExists(userProfilePath))
              {
                File.Create(userProfilePath).Close();
              }

              if (!fileService.FileExists(bpUserProfilePath))
              {
                File.Create(bpUserProfilePath).Close();
              }

              offeringCapability.Decrypt(userProfilePath, bpUserProfilePath);
              var m_SectionsArray = new List<string>();
              offeringCapability.GetSections(bpUserProfilePath, m_SectionsArray);

              foreach (var myMessage in historyAPIResponse.Value.MyMessages)
              {
                var messageId = myMessage.MessageId.ToString();

                // For an existing message only one change is allowed: a local unread flag is
                // cleared when the server reports it read. Local read state is never turned back
                // to unread, and no other key is rewritten.
                if (IsExistSection(messageId, m_SectionsArray))
                {
                  if (OfferingFunction.GetPrivateProfileInt(messageId, OfferingString.KEY_UNREAD, 0, bpUserProfilePath) != 0)
                  {
                    if (myMessage.IsRead)
                    {
                      // The expression always yields "0" here, because this branch runs only when
                      // IsRead is true.
                      OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_UNREAD, (myMessage.IsRead ? 0 : 1).ToString(), bpUserProfilePath);
                    }
                  }
                  continue;
                }

                // A new section is keyed by MessageId. It stores the offer and intent ids so that
                // offers and messages can be matched by OfferId later.
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_MESSAGE_ID, myMessage.MessageId, bpUserProfilePath);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_INTENT_ID, myMessage.IntentID, bpUserProfilePath);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_OFFER_ID, myMessage.OfferID, bpUserProfilePath);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_KIND, myMessage.OfferKind, bpUserProfilePath);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_HASHED_SERIAL_NO, myMessage.HashedSNofTargetDevice, bpUserProfilePath);

                // Title, Message and ActionTitle are appended raw at the end of the file, as in
                // the offering writer, so they stay in this last-written section.
                string nTitle = OfferingString.KEY_TITLE + "=" + myMessage.Title + "\r\n";
                File.AppendAllText(bpUserProfilePath, nTitle, Encoding.UTF8);

                string nMessage = OfferingString.KEY_MESSAGE + "=" + myMessage.Message + "\r\n";
                File.AppendAllText(bpUserProfilePath, nMessage, Encoding.UTF8);

                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_ACCESS_URL, myMessage.AccessURL, bpUserProfilePath);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_SEND_DATE, myMessage.SendDate, bpUserProfilePath);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_START_DATE, myMessage.StartDate, bpUserProfilePath);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_END_DATE, myMessage.EndDate, bpUserProfilePath);
                var val = GetOfferingBehavior(myMessage.AccessURL);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_BEHAVIOR_WHEN_CLICKED, val, bpUserProfilePath);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_DISPLAY, myMessage.Display, bpUserProfilePath);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_CONTENT_URL, myMessage.ContentURL, bpUserProfilePath);
                string nActionTitle = OfferingString.KEY_ACTION_TITLE + "=" + myMessage.ActionTitle + "\r\n";
                File.AppendAllText(bpUserProfilePath, nActionTitle, Encoding.UTF8);
                // The unread and read keys are always written as opposites: a read message stores
                // unread 0 and read 1.
                OfferingFunction.WritePrivateProfileString(
                  messageId,
                  OfferingString.KEY_UNREAD,
                  (myMessage.IsRead ? 0 : 1).ToString(),
                  bpUserProfilePath);  // Mark read done;
                OfferingFunction.WritePrivateProfileString(
                  messageId,
                  OfferingString.KEY_IS_READ,
                  (myMessage.IsRead ? 1 : 0).ToString(),
                  bpUserProfilePath);

                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_SHOW, "1", bpUserProfilePath);
                // A popup is requested only for messages the server has not marked as shown;
                // unlike offerings, messages are shown in the list from the start.
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_POPUP, (!myMessage.IsShown ? 1 : 0).ToString(), bpUserProfilePath);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_SHOW_LIST, "1", bpUserProfilePath);
                OfferingFunction.WritePrivateProfileString(messageId, OfferingString.KEY_SEND_LOG, "1", bpUserProfilePath);
              }

              offeringCapability.Encrypt(userProfilePath, bpUserProfilePath);
              fileService.Delete(bpUserProfilePath);
            }
            catch (Exception ex)
            {
              LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"Get Offering Write failed:{ex.Message}").ConfigureAwait(false);
              // Unlike the offering writer, a failed write returns false here, so the history
              // upload below is skipped.
              return false;
            }
            finally
            {
              offeringCapability.OfferingFileUnLock(offeringFileMutex);
            }
            // Leaving the switch only after a successful merge leads on to the history upload.
            break;
          default:
            return false;
        }
      }
      catch (Exception ex)
      {
        LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"GetMyMessageAsync failed:{ex.Message}", LogOutput.ObjectContainer(ex));
        return false;
      }

      // Upload runs only after a successful merge; every earlier failure returns first.
      await UploadAndMergeHistoryAsync(); // 作Offering使用記錄

      LogOutput.LogWriteAsync(LogOutput.Event.MSTOP, $"GetMyMessageAsync");
      return true;
    }
    /// <summary>
    /// OpenMessageAsync
    /// </summary>
    /// <param name="messageId"></param>
    /// <returns></returns>
    public async Task<bool> OpenMessageAsync(string messageId)
    {
      // Reports a message as opened on the server only; the local profile is not changed. Success
      // returns true even when a needed refresh fails and the resend is skipped.
      try
      {
        LogOutput.LogWriteAsync(LogOutput.Event.MSTART, $"OpenMessageAsync");

        var config = (OfferingService.Data.Config)GetFeatureCustomizeSetting();
        var offeringService = new OfferingService.Service.OfferingService(config);
        var accessToken = encryptionService.Decrypt(File.ReadAllBytes(offeringCapability.AccessTokenPath));
        var offeringResult = await offeringService.OpenMessageAsync(accessToken, messageId);
        switch (offeringResult.ResultCode)
        {
          case OfferingService.Data.ResultCode.ConnectionFailed:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(offeringResult));
            return false;
          case OfferingService.Data.ResultCode.UnsupportedModel:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(offeringResult));
            return false;
          case OfferingService.Data.ResultCode.Success:
            if (offeringResult.Value.Code == tokenAuthenticationFailureErrorCode)
            {
              string offeringNewAccessToken = await RefreshPotosAccountAsync();
              if (!string.IsNullOrEmpty(offeringNewAccessToken))
              {
                offeringResult = await offeringService.OpenMessageAsync(offeringNewAccessToken, messageId);
                if (offeringResult.ResultCode == OfferingService.Data.ResultCode.ConnectionFailed)
                {
                  LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(offeringResult));
                  return false;
                }
                else if (offeringResult.ResultCode == OfferingService.Data.ResultCode.UnsupportedModel)
                {
                  LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(offeringResult));
                  return false;
                }
              }
            }
            break;
          default:
            return false;
        }
      }
      catch (Exception ex)
      {
        LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"OpenMessageAsync failed:{ex.Message}", LogOutput.ObjectContainer(ex));
        return false;
      }

      LogOutput.LogWriteAsync(LogOutput.Event.MSTOP, $"OpenMessageAsync");
      return true;
    }
    /// <summary>
    /// 取得使用紀錄並整合
    /// </summary>
    /// <returns></returns>
    public async Task UploadAndMergeHistoryAsync()
    {
      // Builds a history entry for each offer message that fits a watched, linked device, uploads
      // the list, and marks as merged the messages the server confirms.
      try
      {
        LogOutput.LogWriteAsync(LogOutput.Event.MSTART, $"UploadAndMergeHistoryAsync");

        var config = (OfferingService.Data.Config)GetFeatureCustomizeSetting();
        var offeringService = new OfferingService.Service.OfferingService(config);
        var country = localizeService.GetCurrentRegion();
        var lang = localizeService.GetCurrentLanguage();
        var accessToken = encryptionService.Decrypt(File.ReadAllBytes(offeringCapability.AccessTokenPath));
        var historyList = new List<OfferingService.Data.LocalHistory>();
        var offerMessageHandler = RDI.Resolve<IOfferMessageHandlingService>();
        // Returning here also skips the closing log below.
        if (offerMessageHandler.Update() == 0) // 0開啟設備 1關閉設備
        {
          return;
        }

        // Only watched devices that are linked are included, sorted by UniqueId.
        var deviceContextList = ApplicationService.Instance.DeviceManager.DeviceHistoryList.Where(
          d => d.IsWatching && d.IsBocBolLinked).OrderBy(d => d.DeviceInfoCapability.UniqueId).ToList();

        var offerMessageList = offerMessageHandler.GetList();

        foreach (var deviceContext in deviceContextList)
        {
          var serialNo = deviceContext.DeviceInfoCapability.SerialNumber;
          // MergeID is the message's index in offerMessageList; the server echoes it back, which
          // is how confirmations are mapped to messages below.
          for (int i = 0; i < offerMessageList.Count; i++)
          {
            OfferMessage offerMessage = offerMessageList[i];
            if (offeringCapability.IsModeSupportedInOffering(offerMessage.Model, deviceContext.DeviceInfoCapability.ModelName))
            {
              // One entry per offer and hashed serial. A second message with the same OfferId for
              // the same device is skipped, while the same index can appear once for each device
              // it fits.
              if (!historyList.Any(h => h.OfferID == offerMessage.OfferId &&
              h.HashedSNofTargetDevice == offeringCapability.GetHashedSerialNumber(serialNo)))
              {
                var item = new OfferingService.Data.LocalHistory()
                {
                  MergeID = i.ToString(),
                  OfferID = offerMessage.OfferId,
                  HashedSNofTargetDevice = offeringCapability.GetHashedSerialNumber(serialNo),
                  IsOpen = offerMessage.IsAlreadyRead,
                  SendDate = offerMessage.SendDate + GetFormattedUTCOffset(),
                };
                historyList.Add(item);
              }
            }
          }
        }
        var offeringResult = await offeringService.UploadAndMergeHistoryAsync(country, lang, accessToken, historyList);
        switch (offeringResult.ResultCode)
        {
          case OfferingService.Data.ResultCode.ConnectionFailed:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(offeringResult));
            break;
          case OfferingService.Data.ResultCode.UnsupportedModel:
            LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(offeringResult));
            break;
          case OfferingService.Data.ResultCode.Success:
            // The same literal as the field used by the other account calls, triggering the same
            // single refresh and resend.
            if (offeringResult.Value.Code == "E001")
            {
              string offeringNewAccessToken = await RefreshPotosAccountAsync();
              if (!string.IsNullOrEmpty(offeringNewAccessToken))
              {
                offeringResult = await offeringService.UploadAndMergeHistoryAsync(country, lang, offeringNewAccessToken, historyList);
                if (offeringResult.ResultCode == OfferingService.Data.ResultCode.ConnectionFailed)
                {
                  LogOutput.LogWriteAsync(LogOutput.Event.START, $"ConnectionFailed", LogOutput.ObjectContainer(offeringResult));
                  break;
                }
                else if (offeringResult.ResultCode == OfferingService.Data.ResultCode.UnsupportedModel)
                {
                  LogOutput.LogWriteAsync(LogOutput.Event.START, $"Get Offering Model does not Support Offering", LogOutput.ObjectContainer(offeringResult));
                  break;
                }
              }
            }
            List<CheckedOffering> offeringMerged = new List<CheckedOffering>();
            // Each successful result is parsed as an index and matched against list positions. A
            // non-numeric MergeID throws and ends up in the catch below.
            foreach (var mergeResult in offeringResult.Value.MergeResults)
            {
              if (mergeResult.Success)
              {
                for (int i = 0; i < offerMessageList.Count; i++)
                {
                  var offer = offerMessageList[i];
                  if (i == int.Parse(mergeResult.MergeID))
                  {
                    offer.IsMerged = true;
                    var mergedOffering = default(CheckedOffering);
                    mergedOffering.OfferId = offer.OfferId;
                    mergedOffering.IsMerged = true;
                    offeringMerged.Add(mergedOffering);
                  }
                }
              }
            }
            // Called even when nothing merged; only the last flag is set, the same form the
            // offering writer uses.
            offeringCapability.UpdateOfferingFile(offeringMerged, false, false, false, false, false, false, false, false, true);
            break;
        }
      }
      catch (Exception ex)
      {
        LogOutput.LogWriteAsync(LogOutput.Event.EXCEPTION, $"UploadAndMergeHistoryAsync failed:{ex.Message}", LogOutput.ObjectContainer(ex));
      }

      // Reached after both success and handled failure, but not after the early return above.
      LogOutput.LogWriteAsync(LogOutput.Event.MSTOP, $"UploadAndMergeHistoryAsync");
    }
  }
}
