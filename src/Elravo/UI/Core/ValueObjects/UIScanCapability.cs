/*
 * Holds the scan values a device offers; they are set only through the factory because the setters
 * are private.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Element;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// デバイスが選ばせるスキャン設定の値
    /// </summary>
    public class UIScanCapability
    {
        public IList<ScanColorType> ScanColorTypeList { get; private set; }

        public IList<Resolution> ResolutionList { get; private set; }

        public IList<Duplex> DuplexList { get; private set; }

        public IList<DocumentSize> DocumentSizeList { get; private set; }

        public bool CanAutoDetection { get; private set; }

        public static UIScanCapability CreateUIScanCapability(ScanCapability capability)
        {
            // The device lists are copied into new lists. ScanSettingValidator treats an empty
            // list as accepting any value, and otherwise uses the first entry as the fallback.
            // CanAutoDetection comes straight from CanAutoSizeDetection.
            return new UIScanCapability
            {
                ScanColorTypeList = capability.ScanColorTypesList.ToList(),
                ResolutionList = capability.ResolutionsList.ToList(),
                DuplexList = capability.DuplexesList.ToList(),
                DocumentSizeList = capability.DocumentSizesList.ToList(),
                CanAutoDetection = capability.CanAutoSizeDetection,
            };
        }
    }
}
