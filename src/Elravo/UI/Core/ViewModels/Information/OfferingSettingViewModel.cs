/*
 * Edits whether offering notices are received, per kind, in the shared notification settings. The
 * two kind flags save immediately when set, but raise no change notification. Consent itself is
 * read-only here and is changed only through the consent dialog. After the dialog the settings are
 * reloaded and every property is refreshed, so the consent flag and kinds show the stored values.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.Information
{
    /// <summary>
    /// 設定画面のお知らせの項目: お知らせを受け取る同意と、受け取るお知らせの種類
    /// </summary>
    public class OfferingSettingViewModel : MvxViewModel
    {
        private readonly ApplicationSettingService settingService;

        /// <param name="settingService">設定画面の項目が共有する設定</param>
        public OfferingSettingViewModel(ApplicationSettingService settingService)
        {
            this.settingService = settingService;
        }

        /// <summary>
        /// Read through the shared service each time, so it sees the object loaded by Reload.
        /// </summary>
        private NotificationSetting Setting => settingService.AppSetting.NotificationSetting;

        /// <summary> お知らせを受け取ることに同意している </summary>
        public bool IsAgreeReceiveOfferings => Setting.IsAgreeReceiveOfferings;

        public bool IsReceiveSupplyInformation
        {
            get => Setting.IsReceiveSupplyInformation;
            set
            {
                Setting.IsReceiveSupplyInformation = value;
                // Saves right after setting the flag. The save result is not checked and no change
                // notification is raised.
                settingService.Save();
            }
        }

        public bool IsReceiveServiceInformation
        {
            get => Setting.IsReceiveServiceInformation;
            set
            {
                Setting.IsReceiveServiceInformation = value;
                settingService.Save();
            }
        }

        /// <summary> 同意を変えるダイアログ (閉じたら読み直す) </summary>
        public IMvxCommand ChangeOfferingConsentCommand => new MvxCommand(() =>
        {
            // Called without awaiting anything, so the reload below runs when ShowDialog returns.
            Mvx.Resolve<IOfferingPrepareDialogService>().ShowDialog(false);
            settingService.Reload();
            // An empty name refreshes all bindings, including IsAgreeReceiveOfferings after the
            // reload.
            RaisePropertyChanged(string.Empty);
        });

        /// <summary> お知らせで使う情報の説明 </summary>
        public IMvxCommand ShowOfferingPermissionCommand => new MvxCommand(() => Mvx.Resolve<IInformationDialogService>().Show(InformationType.OfferingPermissionDescription));
    }
}
