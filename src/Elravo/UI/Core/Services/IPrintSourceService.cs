/*
 * Lists the kinds of source that can be printed, as a sequence of PrintSource values.
 */
using System.Collections.Generic;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 印刷できるものの種類
    /// </summary>
    public interface IPrintSourceService
    {
        IEnumerable<PrintSource> GetPrintSources();
    }
}
