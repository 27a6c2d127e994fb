/*
 * Document variant of the print selection screen: it passes the document file filter to the base
 * class and reports PrintMode.DOCUMENT, leaving all other behavior to PrintSelectViewModelBase.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 印刷する文書を選ぶ画面
    /// </summary>
    public class DocumentSelectViewModel : PrintSelectViewModelBase
    {
        public DocumentSelectViewModel(INavigationService navigationService, IDocumentFileFilterService documentFileFilterService)
            : base(navigationService, documentFileFilterService)
        {
        }

        protected override PrintMode PrintMode => PrintMode.DOCUMENT;
    }
}
