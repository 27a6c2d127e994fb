/*
 * Declares the network search option dialog, which is shown with a listener that can be read back;
 * the listener interface has no members.
 */
using System;
using System.Linq;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ネットワーク検索のオプション設定ダイアログ
    /// </summary>
    public interface INetworkSearchOptionSettingDialogService
    {
        /// <summary>
        /// The listener given here is the one GetListener returns.
        /// </summary>
        void Show(INetworkSearchOptionSettingDialogListener listener);
        INetworkSearchOptionSettingDialogListener GetListener();
        /// <summary>
        /// Closes the dialog.
        /// </summary>
        void Dismiss();
    }

    /// <summary>
    /// ネットワーク検索のオプション設定ダイアログを出した側
    /// </summary>
    public interface INetworkSearchOptionSettingDialogListener
    {
    }
}
