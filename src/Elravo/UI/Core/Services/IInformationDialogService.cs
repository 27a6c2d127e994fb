/*
 * Declares a dialog that shows one kind of application information.
 */
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// アプリケーションの情報のダイアログ
    /// </summary>
    public interface IInformationDialogService
    {
        /// <summary>
        /// informationType decides which information the dialog shows.
        /// </summary>
        void Show(InformationType informationType);
        void Dismiss();
    }
}
