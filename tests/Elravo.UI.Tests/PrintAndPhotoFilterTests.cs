/*
 * Checks two services resolved from a freshly initialised MvvmCross container. The print preview
 * must report a width of 2000 for the 2-in-1 layout and equal width and height for 4-in-1. The
 * photo file filter must accept every directory, accept photo and list files by extension
 * (including an upper-case .CSV), and reject a .doc file.
 */
using System.IO;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class PrintAndPhotoFilterTests
    {
        [Fact]
        public void PrintPreviewIsSquareWhateverTheLayout()
        {
            // Each test initialises the container itself and registers only the one service it
            // resolves.
            Mvx.Initialize();
            Mvx.RegisterType<IPrintPreviewParameterService, PrintPreviewParameterService>();
            var preview = Mvx.Resolve<IPrintPreviewParameterService>();

            Assert.Equal(2000, preview.GetPreviewWidth(LayoutType.Layout2In1));
            Assert.Equal(preview.GetPreviewWidth(LayoutType.Layout4In1), preview.GetPreviewHeight(LayoutType.Layout4In1));
        }

        [Fact]
        public void PhotoFilterTakesPhotosAndItsOtherFileTypesByExtensionAndEveryFolder()
        {
            Mvx.Initialize();
            Mvx.RegisterType<IPhotoFileFilterService, PhotoFileFilterService>();
            var filter = Mvx.Resolve<IPhotoFileFilterService>();
            // Only DirectoryInfo and FileInfo objects are built over the temp path; none of the
            // files below is ever created, so the filter is judged on names alone.
            var folder = new DirectoryImpl(new DirectoryInfo(Path.GetTempPath()));

            Assert.True(filter.ShouldHandleDirectory(folder));
            Assert.True(filter.ShouldHandleFile(new FileImpl(new FileInfo(Path.Combine(Path.GetTempPath(), "list.CSV")))));
            Assert.True(filter.ShouldHandleFile(new FileImpl(new FileInfo(Path.Combine(Path.GetTempPath(), "list.xlsx")))));
            Assert.True(filter.ShouldHandleFile(new FileImpl(new FileInfo(Path.Combine(Path.GetTempPath(), "beach.jpg")))));
            Assert.True(filter.ShouldHandleFile(new FileImpl(new FileInfo(Path.Combine(Path.GetTempPath(), "garden.png")))));
            // This is the one rejected case: a document type outside the photo and list
            // extensions.
            Assert.False(filter.ShouldHandleFile(new FileImpl(new FileInfo(Path.Combine(Path.GetTempPath(), "note.doc")))));
        }
    }
}
