/*
 * Produces the scan actions to offer, in a fixed order. PC, OCR and Folder always come first, and
 * None always comes last. Email appears only when at least one mailer is supported. Media and FTP
 * appear only for high-end models. SharePoint appears only when a SharePoint service wrapper is
 * registered with RDI.
 */
using System.Collections.Generic;
using Elravo.Common.DI;
using Elravo.Libraries.Common.Cloud;
using Elravo.Libraries.Common.Email;
using Elravo.UI.Core.ValueObjects;
using ElravoIScanActionService = Elravo.UI.Core.Services.IScanActionService;

namespace Elravo.UI.Wpf.Services
{
    public class ScanActionService : ElravoIScanActionService
    {
        private IMailerManager _mailerManager;

        public ScanActionService()
        {
            _mailerManager = RDI.Resolve<IMailerManager>();
        }

        /// <summary>
        /// As an iterator, the mailer count and the RDI registration are checked lazily on each
        /// enumeration, not when the method is called.
        /// </summary>
        public IEnumerable<ScanAction> GetScanActions(bool isHighEndModel)
        {
            yield return ScanAction.PC;
            yield return ScanAction.OCR;
            yield return ScanAction.Folder;
            if (_mailerManager.GetSupportedMailers().Count > 0)
            {
                yield return ScanAction.Email;
            }
            if (isHighEndModel)
            {
                yield return ScanAction.Media;
            }
            if (RDI.IsRegistered<ISharePointServiceWrapper>())
            {
                yield return ScanAction.SharePoint;
            }
            if (isHighEndModel)
            {
                yield return ScanAction.FTP;
            }
            yield return ScanAction.None;
        }

        /// <summary>
        /// Workflow callers get exactly the same sequence.
        /// </summary>
        public IEnumerable<ScanAction> GetWFLScanActions(bool isHighEndModel)
        {
            return GetScanActions(isHighEndModel);
        }
    }
}
