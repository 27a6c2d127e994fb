using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using MvvmCross.Core.ViewModels;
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
        private readonly List<InformationCategoryDisplayObject> categories;
        private InformationCategoryDisplayObject selectedCategory;

        public InformationViewModel(IInformationCategoryService informationCategoryService, IDisplayNameService displayNameService, IInformationDialogService informationDialogService)
        {
            this.informationDialogService = informationDialogService;
            categories = informationCategoryService.GetInformationCategoryList()
                .Select(category => new InformationCategoryDisplayObject(category) { DisplayName = displayNameService.Get(category) })
                .ToList();
            InformationCategoryDisplayObjectCollectionViewSource = new CollectionViewSource { Source = categories };
            selectedCategory = categories.FirstOrDefault();
            VersionTitle = displayNameService.Get(InformationType.Version);
            LicenseTitle = displayNameService.Get(InformationType.License);
        }

        /// <summary>項目一覧 (まとまりの分け方は画面が設定する)</summary>
        public CollectionViewSource InformationCategoryDisplayObjectCollectionViewSource { get; }

        /// <summary>ワークフローの一覧 (ワークフローの項目)</summary>
        public WorkflowManagementViewModel WorkflowManagement { get; } = new WorkflowManagementViewModel();

        /// <summary>選んでいる項目 (その項目の設定を表示する)</summary>
        public InformationCategoryDisplayObject SelectedCategory
        {
            get => selectedCategory;
            set => SetProperty(ref selectedCategory, value);
        }

        /// <summary>バージョンのボタンの名前</summary>
        public string VersionTitle { get; }

        /// <summary>ライセンスのボタンの名前</summary>
        public string LicenseTitle { get; }

        /// <summary>バージョンかライセンスのダイアログを開く</summary>
        public IMvxCommand ShowInformationCommand => new MvxCommand<InformationType>(type => informationDialogService.Show(type));

        /// <summary>開いたときに選ぶ項目</summary>
        public void Init(InformationCategory category)
        {
            SelectedCategory = categories.FirstOrDefault(c => c.InformationCategory == category) ?? SelectedCategory;
        }
    }
}
