/*
 * Backs the information screen. It wraps each category from the category service in a display
 * object, exposes the list through a CollectionViewSource, and tracks the selected category. Each
 * settings page is a child view model in its own property. Four of them are built around one
 * ApplicationSettingService made in the constructor; the rest construct themselves. Commands open
 * the version and license dialogs, go home, and start the scan key and button registration flows
 * for the device the device manager marks as current. Init, called after construction, moves the
 * selection to a requested category.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Elravo.UI.Core.Services.PushFunctionSetting;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 情報画面: 項目の一覧と、選んだ項目の設定。バージョンとライセンスのダイアログ
    /// </summary>
    public class InformationViewModel : MvxViewModel
    {
        private readonly IInformationDialogService informationDialogService;
        /// <summary>
        /// Built once in the constructor and never reassigned. It is both the
        /// CollectionViewSource's source and the list Init searches, so Init selects the same
        /// instances the view lists.
        /// </summary>
        private readonly List<InformationCategoryDisplayObject> categories;
        private InformationCategoryDisplayObject selectedCategory;

        public InformationViewModel(IInformationCategoryService informationCategoryService, IDisplayNameService displayNameService, IInformationDialogService informationDialogService)
        {
            this.informationDialogService = informationDialogService;
            // Each category's display name is resolved once, here at construction.
            categories = informationCategoryService.GetInformationCategoryList()
                .Select(category => new InformationCategoryDisplayObject(category) { DisplayName = displayNameService.Get(category) })
                .ToList();
            InformationCategoryDisplayObjectCollectionViewSource = new CollectionViewSource { Source = categories };
            // With an empty category list nothing is selected, and SelectedCategory starts as
            // null.
            selectedCategory = categories.FirstOrDefault();
            VersionTitle = displayNameService.Get(InformationType.Version);
            LicenseTitle = displayNameService.Get(InformationType.License);
            // 項目が一つの設定を共有する (別々に読み込むと、保存した項目がほかの項目の変更を戻してしまう)
            var settingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
            // Only these four child view models receive the shared setting service; the others are
            // created by their property initializers with no arguments.
            Notification = new Information.NotificationSettingViewModel(settingService);
            Offering = new Information.OfferingSettingViewModel(settingService);
            MailServer = new Information.MailServerSettingViewModel(settingService);
            Administrator = new Information.AdministratorSettingViewModel(settingService);
        }

        /// <summary>項目一覧 (まとまりの分け方は画面が設定する)</summary>
        public CollectionViewSource InformationCategoryDisplayObjectCollectionViewSource { get; }

        /// <summary>ワークフローの一覧 (ワークフローの項目)</summary>
        public WorkflowManagementViewModel WorkflowManagement { get; } = new WorkflowManagementViewModel();

        /// <summary>本体の情報の項目</summary>
        public Information.MachineInformationViewModel MachineInformation { get; } = new Information.MachineInformationViewModel();

        /// <summary>通知の項目</summary>
        public Information.NotificationSettingViewModel Notification { get; }

        /// <summary>アカウントの項目</summary>
        public Information.AccountSettingViewModel Account { get; } = new Information.AccountSettingViewModel();

        /// <summary>お知らせの項目</summary>
        public Information.OfferingSettingViewModel Offering { get; }

        /// <summary>メールの項目</summary>
        public Information.MailServerSettingViewModel MailServer { get; }

        /// <summary>クラウドの項目</summary>
        public Information.CloudSettingViewModel Cloud { get; } = new Information.CloudSettingViewModel();

        /// <summary>管理者の制限の項目</summary>
        public Information.AdministratorSettingViewModel Administrator { get; }

        /// <summary>デバイスの一覧の項目</summary>
        public Information.DeviceListViewModel DeviceList { get; } = new Information.DeviceListViewModel();

        /// <summary>選んでいる項目 (その項目の設定を表示する)</summary>
        public InformationCategoryDisplayObject SelectedCategory
        {
            get => selectedCategory;
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set => SetProperty(ref selectedCategory, value);
        }

        /// <summary>バージョンのボタンの名前</summary>
        public string VersionTitle { get; }

        /// <summary>ライセンスのボタンの名前</summary>
        public string LicenseTitle { get; }

        /// <summary>ホーム画面に戻る</summary>
        public IMvxCommand HomeCommand => new MvxCommand(() => Mvx.Resolve<INavigationService>().MoveTo(Pages.HomePage));

        /// <summary>バージョンかライセンスのダイアログを開く</summary>
        public IMvxCommand ShowInformationCommand => new MvxCommand<InformationType>(type => informationDialogService.Show(type));

        /// <summary>スキャンキーの設定のボタンを出すか (管理者が隠していなければ)</summary>
        public bool ShouldShowScanKeySettingButton => !Mvx.Resolve<IChangeDefaultService>().ShouldHidePushScanSettingButton();

        /// <summary>
        /// スキャンキーの設定: 設定が済んでいればスキャンキーの設定のダイアログ、まだならプッシュ機能の案内から設定のウィザードへ
        /// </summary>
        public IMvxCommand ScanKeySettingCommand => new MvxCommand(() =>
        {
            // With no current device the command ends here and no dialog opens.
            var context = CurrentDeviceWithScanCapability();
            if (context == null)
            {
                return;
            }
            // A null PushScanSettingInfo counts as not set, so it takes the announce path.
            if (context.PushScanSettingInfo?.IsSetPushScan == true)
            {
                Mvx.Resolve<IScanKeySettingDialogService>().Show(context);
            }
            else if (Mvx.Resolve<IPushFunctionSettingAnnounceDialogService>().Show(context, true))
            {
                // The wizard opens only when the announce dialog service's Show returns true; any
                // other answer ends the command.
                Mvx.Resolve<IPushFunctionSettingWizardService>().Show(context);
            }
        });

        /// <summary>デバイスのボタンに登録するワークフローの設定</summary>
        public IMvxCommand ButtonRegistrationSettingCommand => new MvxCommand(() =>
        {
            // Unlike the guidance command, this path fills in the device's scan capability before
            // showing the dialog.
            var context = CurrentDeviceWithScanCapability();
            if (context != null)
            {
                Mvx.Resolve<IButtonRegistrationSettingDialogService>().Show(context);
            }
        });

        /// <summary>デバイスのボタンへの登録の案内</summary>
        public IMvxCommand ButtonRegistrationGuidanceCommand => new MvxCommand(() =>
        {
            // Reads the current device directly, skipping the scan capability fill that the other
            // two device commands perform.
            var context = ApplicationService.Instance.DeviceManager?.CurrentDevice;
            if (context != null)
            {
                Mvx.Resolve<IButtonRegistrationGuidanceDialogService>().Show(context);
            }
        });

        /// <summary>選択中のデバイスの記録 (スキャンの機能を知らなければデバイスに尋ねておく)</summary>
        private static DeviceContext CurrentDeviceWithScanCapability()
        {
            // A null DeviceManager or no current device yields null, and then no device is
            // queried.
            var context = ApplicationService.Instance.DeviceManager?.CurrentDevice;
            context?.FillScanCapabilityIfUnknown();
            return context;
        }

        /// <summary>開いたときに選ぶ項目</summary>
        public void Init(InformationCategory category)
        {
            // When no category matches, the current selection stays; right after construction that
            // is the first category, or null for an empty list.
            SelectedCategory = categories.FirstOrDefault(c => c.InformationCategory == category) ?? SelectedCategory;
        }
    }
}
