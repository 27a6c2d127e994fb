/*
 * Checks which print setting rows the filtering service returns for a capability and a print
 * source. With a colour choice, documents get paper size and then colour. A monochrome-only
 * capability gives just paper size. The paper type row appears for photos but not for documents,
 * even though the capability lists a media type.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class SettingTypeFilteringTests
    {
        [Fact]
        public void ColourRowShowsOnlyWhenThereIsAChoiceAndPhotosGetTheirOwnRows()
        {
            // A fresh container with the device table service registered before the filtering
            // service is created.
            Mvx.Initialize();
            Mvx.RegisterType<IDeviceTableService, DeviceTableService>();
            var filtering = new SettingTypeFilteringService();
            var colour = new UIPrintCapability
            {
                MediaSizeList = new List<MediaSize> { MediaSize.A4 },
                PrintColorTypeList = new List<PrintColor> { PrintColor.Color, PrintColor.Monochrome },
                MediaTypeList = new List<PrintMediaType> { PrintMediaType.Plain },
            };
            // MediaTypeList is left unset, and PrintColorTypeList has one entry, so there is no
            // colour choice.
            var mono = new UIPrintCapability
            {
                MediaSizeList = new List<MediaSize> { MediaSize.A4 },
                PrintColorTypeList = new List<PrintColor> { PrintColor.Monochrome },
            };

            var document = filtering.Filtering(colour, PrintSource.PrintDocument).ToList();
            // The comparison includes order, so the paper size row must come first.
            Assert.Equal(new[] { SettingType.PAPER_SIZE, SettingType.PRINT_COLOR_TYPE }, document.ToArray());
            Assert.Equal(new[] { SettingType.PAPER_SIZE }, filtering.Filtering(mono, PrintSource.PrintDocument).ToArray());
            Assert.Contains(SettingType.PAPER_TYPE, filtering.Filtering(colour, PrintSource.PrintPhoto));
            Assert.DoesNotContain(SettingType.PAPER_TYPE, document);
        }
    }
}
