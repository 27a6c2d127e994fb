/*
 * Manages the administrator restriction: the password and two restriction flags stored in the
 * shared application settings. Changing a flag goes through ChangeRestriction, which requires the
 * password whenever one exists and saves on success. The password commands call the password
 * service and reload the shared settings when it reports a change. CanModify is static so other
 * settings screens can use the same check before saving restricted settings.
 */
using System;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.Information
{
    /// <summary>
    /// 設定画面の管理者の制限の項目: 制限のパスワードの設定、変更、削除と、ワークフローとメール送信の設定の変更の制限
    /// </summary>
    public class AdministratorSettingViewModel : MvxViewModel
    {
        private readonly ApplicationSettingService settingService;

        /// <param name="settingService">設定画面の項目が共有する設定</param>
        public AdministratorSettingViewModel(ApplicationSettingService settingService)
        {
            this.settingService = settingService;
        }

        /// <summary>
        /// Read through the service each time, so after Reload it sees the newly loaded object.
        /// </summary>
        private AdministratorSetting Setting => settingService.AppSetting.AdministratorSetting;

        /// <summary> パスワードが設定されている </summary>
        public bool HasPassword => Setting.EncryptedPassword != null;

        /// <summary>
        /// Setter goes through ChangeRestriction, which also notifies under this property's name.
        /// </summary>
        public bool IsRestrictWorkflowModify
        {
            get => Setting.IsRestrictWorkflowModify;
            set => ChangeRestriction(() => Setting.IsRestrictWorkflowModify = value);
        }

        public bool IsRestrictMailSendSettingsModify
        {
            get => Setting.IsRestrictMailSendSettingsModify;
            set => ChangeRestriction(() => Setting.IsRestrictMailSendSettingsModify = value);
        }

        /// <summary> パスワードを設定する (まだないときだけ。あれば変更か削除) </summary>
        public IMvxCommand SetPasswordCommand => new MvxCommand(() => Reload(Mvx.Resolve<IRestrictionPasswordService>().Set()), () => !HasPassword);

        /// <summary>
        /// Enabled only when a password exists. Each read of the command property builds a new
        /// MvxCommand with this condition.
        /// </summary>
        public IMvxCommand ChangePasswordCommand => new MvxCommand(() => Reload(Mvx.Resolve<IRestrictionPasswordService>().Change()), () => HasPassword);

        public IMvxCommand DeletePasswordCommand => new MvxCommand(() => Reload(Mvx.Resolve<IRestrictionPasswordService>().Delete()), () => HasPassword);

        /// <summary>
        /// 制限された設定を変えてよいか: 制限されていなければよい、されていればパスワードを尋ねて合っていればよい
        /// </summary>
        public static bool CanModify(Func<AdministratorSetting, bool> isRestricted)
        {
            // Builds a new ApplicationSettingService over the store service instead of using a
            // shared one, then checks that instance's administrator setting.
            var setting = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>()).AppSetting.AdministratorSetting;
            // Short-circuits: with no password, or when the setting is not restricted, it returns
            // true without prompting, and only otherwise asks the password service to confirm.
            return setting.EncryptedPassword == null || !isRestricted(setting) || Mvx.Resolve<IRestrictionPasswordService>().Confirm();
        }

        /// <summary> 制限を変えて保存する (パスワードがあれば、制限を変えるのにもパスワードを確かめる) </summary>
        private void ChangeRestriction(Action change, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The lambda always returns true, so any existing password must be confirmed before a
            // restriction flag can change.
            if (CanModify(setting => true))
            {
                change();
                settingService.Save();
            }
            // Raised even when the change was refused, so a bound checkbox rereads the unchanged
            // value and reverts.
            RaisePropertyChanged(propertyName);
        }

        /// <summary> パスワードのダイアログで変えたら、保存された設定を共有する設定に読み直す </summary>
        private void Reload(bool isChanged)
        {
            if (isChanged)
            {
                settingService.Reload();
                // An empty property name refreshes every property, including HasPassword, which
                // the password commands depend on.
                RaisePropertyChanged(string.Empty);
            }
        }
    }
}
