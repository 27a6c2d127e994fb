/*
 * Holds the print setting values a device offers, one list per setting, each starting empty.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Element;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// デバイスが選ばせる印刷設定の値
    /// </summary>
    public class UIPrintCapability
    {
        public IList<PrintMediaType> MediaTypeList { get; set; } = new List<PrintMediaType>();

        public IList<MediaSize> MediaSizeList { get; set; } = new List<MediaSize>();

        public IList<bool> BorderlessList { get; set; } = new List<bool>();

        public IList<PrintColor> PrintColorTypeList { get; set; } = new List<PrintColor>();

        public IList<LayoutType> LayoutTypeList { get; set; } = new List<LayoutType>();

        public IList<Duplex> DuplexList { get; set; } = new List<Duplex>();

        /// <summary> デバイスが印刷できる値の一覧から </summary>
        public static UIPrintCapability CreateUIPrintCapability(Elravo.Functions.BaseFunc.DevicePrintCapability capability)
        {
            // The factory copies all six device sequences into new lists with ToList, so later
            // edits to these lists do not change the device capability object. BorderlessList
            // holds which of true and false the device allows.
            return new UIPrintCapability
            {
                MediaTypeList = capability.MediaTypes.ToList(),
                MediaSizeList = capability.MediaSizes.ToList(),
                BorderlessList = capability.Borderless.ToList(),
                PrintColorTypeList = capability.PrintColors.ToList(),
                LayoutTypeList = capability.Layouts.ToList(),
                DuplexList = capability.Duplexes.ToList(),
            };
        }
    }
}
