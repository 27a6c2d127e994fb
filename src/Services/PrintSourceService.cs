/*
 * Lists the two print sources in a fixed order, photo before document.
 */
using System.Collections.Generic;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 印刷できるもの: 写真と文書
    /// </summary>
    public class PrintSourceService : IPrintSourceService
    {
        /// <summary>
        /// An iterator method: each enumeration yields both values again.
        /// </summary>
        public IEnumerable<PrintSource> GetPrintSources()
        {
            yield return PrintSource.PrintPhoto;
            yield return PrintSource.PrintDocument;
        }
    }
}
