/*
 * Lists the post-scan actions the user can pick from. The eight actions in Actions, in that order,
 * become display objects once in the constructor, with names and icons from the display services.
 * ActionSelectedCommand writes the picked item to SelectedAction, and observers react to that
 * property's change notification.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後のアクションの一覧
    /// </summary>
    public class ScanActionViewModel : MvxViewModel
    {
        /// <summary> スキャン後の動作のダイアログがあるアクション </summary>
        private static readonly ScanAction[] Actions =
        {
            ScanAction.ShowSaveToPC, ScanAction.SaveToApplication, ScanAction.AttachToEmail, ScanAction.SaveToCloud,
            ScanAction.SaveToSharePoint, ScanAction.SendEmail, ScanAction.SaveToFTP, ScanAction.SaveToSharePointOnline,
        };

        /// <summary>
        /// SetProperty raises a change only when the value differs, so picking the same item twice
        /// needs SelectedAction cleared in between, which ScanAfterViewModel does.
        /// </summary>
        private ScanActionDisplayObject selectedAction;

        public ScanActionViewModel()
        {
            ActionSelectedCommand = new MvxCommand<ScanActionDisplayObject>(action => SelectedAction = action);
            var displayNameService = Mvx.Resolve<IDisplayNameService>();
            var displayIconService = Mvx.Resolve<IDisplayIconService>();
            ScanActions = Actions.Select(action => new ScanActionDisplayObject(action, displayNameService.Get(action), displayIconService.Get(action), null, true, string.Empty)).ToList();
        }

        /// <summary> 選べるアクション </summary>
        public IList<ScanActionDisplayObject> ScanActions { get; }

        /// <summary> 選ばれたアクション </summary>
        public ScanActionDisplayObject SelectedAction
        {
            get { return selectedAction; }
            set { SetProperty(ref selectedAction, value); }
        }

        /// <summary> アクションを選ぶ </summary>
        public IMvxCommand ActionSelectedCommand { get; }
    }
}
