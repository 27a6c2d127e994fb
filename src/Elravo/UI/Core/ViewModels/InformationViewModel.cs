using System.Linq;
using System.Windows.Data;
using MvvmCross.Core.ViewModels;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 情報画面
    /// </summary>
    public class InformationViewModel : MvxViewModel
    {
        public InformationViewModel(IInformationCategoryService informationCategoryService)
        {
            InformationCategoryDisplayObjectCollectionViewSource = new CollectionViewSource
            {
                Source = informationCategoryService.GetInformationCategoryList()
                    .Select(category => new InformationCategoryDisplayObject(category))
                    .ToList()
            };
        }

        /// <summary>項目一覧 (まとまりの分け方は画面が設定する)</summary>
        public CollectionViewSource InformationCategoryDisplayObjectCollectionViewSource { get; }
    }
}
