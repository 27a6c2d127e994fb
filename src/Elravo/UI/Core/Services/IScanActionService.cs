/*
 * Lists the available post-scan actions. GetScanActions and GetWFLScanActions each return their
 * own list, and each takes a flag for whether the model is high-end.
 */
using System.Collections.Generic;
using Elravo.Common.DI;
using Elravo.Libraries.Common.Cloud;
using Elravo.Libraries.Common.Email;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// スキャン後のアクションの一覧
    /// </summary>
    public interface IScanActionService
    {
        IEnumerable<ScanAction> GetScanActions(bool isHighEndModel);
        IEnumerable<ScanAction> GetWFLScanActions(bool isHighEndModel);
    }
}
