/*
 * Turns a device capability into the ordered setting types the UI offers for print, scan and copy.
 * Each Filtering overload is a lazy iterator that yields settings in a fixed order. Some lists
 * need only one entry (Count > 0) and others at least two (Count > 1). Print filtering branches on
 * PrintSource: PHOTO uses the photo rules, DOCUMENT and WIFI_DOC share the document rules, and any
 * other source yields nothing. PRINT_COLOR_TYPE is also withheld when Is_BHS21_Mono returns true
 * for the current device's model name.
 */
namespace Elravo.UI.Wpf.Services
{
    using Elravo.UI.Core.Services;
    using Elravo.UI.Core.ValueObjects;
    using System.Collections.Generic;

    /// <summary>SettingTypeFilteringService class.</summary>
    public class SettingTypeFilteringService : ISettingTypeFilteringService
    {
        /// <summary>
        /// Resolved from the MvvmCross container when the service is constructed.
        /// </summary>
        private IDeviceTableService deviceTableService = MvvmCross.Platform.Mvx.Resolve<IDeviceTableService>();
        /// <summary>Filtering.</summary>
        /// <param name="capability">UIPrintCapability.</param>
        /// <param name="printSource">PrintSource.</param>
        /// <returns>IEnumerable.</returns>
        public IEnumerable<SettingType> Filtering(UIPrintCapability capability, PrintSource printSource)
        {
            // Iterator body: nothing here runs, capability access included, until the result is
            // enumerated.
            switch (printSource)
            {
                case PrintSource.PHOTO:
                    foreach (var setting in this.PhotoFiltering(capability))
                    {
                        yield return setting;
                    }

                    // Ends the sequence so that photo results are not followed by the document
                    // rules.
                    yield break;
                case PrintSource.DOCUMENT:
                case PrintSource.WIFI_DOC:
                    // Leaves the switch and continues to the document loop below.
                    break;
                default:
                    yield break;
            }

            foreach (var setting in this.DocumentFiltering(capability))
            {
                yield return setting;
            }
        }

        private IEnumerable<SettingType> PhotoFiltering(UIPrintCapability capability)
        {
            // Example: a MediaTypeList with one entry yields PAPER_TYPE, but a BorderlessList with
            // one entry yields no BORDERLESS.
            if (capability.MediaTypeList.Count > 0)
            {
                yield return SettingType.PAPER_TYPE;
            }

            if (capability.MediaSizeList.Count > 0)
            {
                yield return SettingType.PAPER_SIZE;
            }

            if (capability.BorderlessList.Count > 1)
            {
                yield return SettingType.BORDERLESS;
            }

            if (capability.PrintColorTypeList.Count > 1)
            {
                // CurrentDevice may be null, in which case a null model name is passed.
                if (!deviceTableService.Is_BHS21_Mono(ApplicationService.Instance.CurrentDevice?.ModelName))
                {
                    yield return SettingType.PRINT_COLOR_TYPE;
                }
            }
        }

        private IEnumerable<SettingType> DocumentFiltering(UIPrintCapability capability)
        {
            if (capability.MediaSizeList.Count > 0)
            {
                yield return SettingType.PAPER_SIZE;
            }

            if (capability.LayoutTypeList.Count > 0)
            {
                yield return SettingType.LAYOUT_TYPE;
            }

            if (capability.DuplexList.Count > 1)
            {
                yield return SettingType.DUPLEX;
            }

            if (capability.PrintColorTypeList.Count > 1)
            {
                // Same mono-model check as the photo rules.
                if (!deviceTableService.Is_BHS21_Mono(ApplicationService.Instance.CurrentDevice?.ModelName))
                {
                    yield return SettingType.PRINT_COLOR_TYPE;
                }
            }
        }

        /// <summary>Filtering.</summary>
        /// <param name="capability">UIScanDisplayCapability.</param>
        /// <returns>IEnumerable.</returns>
        public IEnumerable<SettingType> Filtering(UIScanDisplayCapability capability)
        {
            // Paper size needs one entry; the other scan settings need at least two.
            if (capability.UIDocumentSizeList.Count > 0)
            {
                yield return SettingType.SCAN_PAPER_SIZE;
            }

            if (capability.ScanColorTypeList.Count > 1)
            {
                yield return SettingType.SCAN_COLOR_TYPE;
            }

            if (capability.ResolutionList.Count > 1)
            {
                yield return SettingType.SCAN_RESOLUTION;
            }

            if (capability.DuplexList.Count > 1)
            {
                yield return SettingType.SCAN_DOUBLE_SIDE;
            }
        }

        /// <summary>Filtering.</summary>
        /// <param name="capability">UICopyCapability.</param>
        /// <returns>IEnumerable.</returns>
        public IEnumerable<SettingType> Filtering(UICopyCapability capability)
        {
            // Only color mode needs just one entry; for example, a ColorModeList and a DensityList
            // with one entry each yield COPY_COLOR_TYPE alone.
            if (capability.ColorModeList.Count > 0)
            {
                yield return SettingType.COPY_COLOR_TYPE;
            }

            if (capability.PaperSizeScaleList.Count > 1)
            {
                yield return SettingType.SCALE;
            }

            if (capability.DensityList.Count > 1)
            {
                yield return SettingType.COPY_DENSITY;
            }

            if (capability.PaperSizeList.Count > 1)
            {
                yield return SettingType.COPY_PAPER_SIZE;
            }

            if (capability.LayoutList.Count > 1)
            {
                yield return SettingType.COPY_LAYOUT_TYPE;
            }

            if (capability.QualityList.Count > 1)
            {
                yield return SettingType.COPY_QUALITY;
            }

            if (capability.PaperTypeList.Count > 1)
            {
                yield return SettingType.COPY_PAPER_TYPE;
            }

            if (capability.RemoveBackgroundColorList.Count > 1)
            {
                // RemoveBackgroundColorList controls BACKGROUND_REMOVAL_WHITE, and
                // RemoveBackgroundMonoList below controls BACKGROUND_REMOVAL_COLOR.
                yield return SettingType.BACKGROUND_REMOVAL_WHITE;
            }

            if (capability.RemoveBackgroundMonoList.Count > 1)
            {
                yield return SettingType.BACKGROUND_REMOVAL_COLOR;
            }
        }
    }
}
