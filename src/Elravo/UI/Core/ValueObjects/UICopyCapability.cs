/*
 * Holds the copy setting values a device offers, one list per setting, each starting empty.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Element;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// デバイスが選ばせるコピー設定の値
    /// </summary>
    public class UICopyCapability
    {
        public IList<CopyColorMode> ColorModeList { get; set; } = new List<CopyColorMode>();

        public IList<CopyPaperSizeScale> PaperSizeScaleList { get; set; } = new List<CopyPaperSizeScale>();

        public IList<CopySelection5> DensityList { get; set; } = new List<CopySelection5>();

        public IList<CopyPaperSize> PaperSizeList { get; set; } = new List<CopyPaperSize>();

        public IList<CopyLayout> LayoutList { get; set; } = new List<CopyLayout>();

        public IList<CopyQuality> QualityList { get; set; } = new List<CopyQuality>();

        public IList<CopyPaperType> PaperTypeList { get; set; } = new List<CopyPaperType>();

        public IList<CopyRemoveBackgroundColor> RemoveBackgroundColorList { get; set; } = new List<CopyRemoveBackgroundColor>();

        public IList<CopyRemoveBackgroundMono> RemoveBackgroundMonoList { get; set; } = new List<CopyRemoveBackgroundMono>();

        /// <summary> デバイスがコピーできる値の一覧から </summary>
        public static UICopyCapability CreateUICopyCapability(Elravo.Functions.BaseFunc.DeviceCopyCapability capability)
        {
            // The factory fills only ColorModeList and PaperSizeList, copying the device's
            // sequences into new lists with ToList; the other seven lists keep their empty
            // defaults. Callers that need paper size scale, density, layout, quality, paper type
            // or background removal choices get empty lists from this factory.
            return new UICopyCapability
            {
                ColorModeList = capability.ColorModes.ToList(),
                PaperSizeList = capability.PaperSizes.ToList(),
            };
        }
    }
}
