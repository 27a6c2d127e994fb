using Elravo.UI.Core.DisplayObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後のアクションの一覧
    /// </summary>
    public class ScanActionViewModel : MvxViewModel
    {
        private ScanActionDisplayObject selectedAction;

        public ScanActionViewModel()
        {
            ActionSelectedCommand = new MvxCommand<ScanActionDisplayObject>(action => SelectedAction = action);
        }

        /// <summary> 選ばれたアクション </summary>
        public ScanActionDisplayObject SelectedAction
        {
            get { return selectedAction; }
            private set { SetProperty(ref selectedAction, value); }
        }

        /// <summary> アクションを選ぶ </summary>
        public IMvxCommand ActionSelectedCommand { get; }
    }
}
