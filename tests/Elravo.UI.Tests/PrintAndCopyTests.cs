/*
 * Runs printing and copying end to end from their view models on the device found by discovery,
 * with dialogs replaced by classes that act at once. ELRAVO_STANDIN_DEVICE_OUTPUT sends the
 * device's pages into an output subfolder of a per-test temp folder, where the tests count and
 * measure the PNG files. ShownPages records page requests and ShownMessages records message
 * dialogs as (title, message) pairs. The tests cover photos printed as pages, the paper chosen in
 * the detail dialog, an unreachable device raising its capability error while the page stays, and
 * a copy count of zero being refused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Elravo.ADK;
using Elravo.ADK.Windows;
using Elravo.Common.DI;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    /// <summary> Printing and copying from their pages on the stand-in device, with the services Setup registers (windows stand in). </summary>
    public class PrintAndCopyTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "elravo-tests-" + Guid.NewGuid().ToString("N"));
        private readonly ShownPages screens = new ShownPages();
        private readonly ShownMessages messages = new ShownMessages();

        /// <summary> The file choice dialog, where the user picks the given files. </summary>
        private class FilesPicked : IExternalFileOpenService
        {
            /// <summary>
            /// Static so each test can set the files before Mvx builds the dialog instance.
            /// </summary>
            public static List<IFile> Picked;
            public List<IFile> GetSelectFiles(List<FileType> fileTypeList, bool allowMultiSelection, PrintMode printMode) => Picked;
            /// <summary>
            /// The other members return null, since the tests only pick files.
            /// </summary>
            public FileSystemResult<IDirectory> GetSelectDirectory(string defaultDirectoryPath) => null;
            public List<string> GetSelectFileList(List<FileType> fileTypeList, bool allowMultiSelection, PrintMode printMode) => null;
            public string GetSelectedApplication() => null;
            public IDirectory GetDirectory(string path) => null;
            public IDirectory GetDirectory(IFile file) => null;
        }

        /// <summary> The user's special folders are read from Windows (shell32): none here. </summary>
        private class NoShortcuts : IShortcutListService
        {
            public List<ShortcutInfo> GetShortcutFolderList(PrintSource printSource) => new List<ShortcutInfo>();
            public List<ShortcutInfo> GetShortcutDriveList() => new List<ShortcutInfo>();
            public ShortcutInfo GetDocumentFolder() => null;
            public string GetDisplayDirectoryName(IDirectory directory) => null;
            public string GetDisplayDirectoryNameWithoutShortcutConvert(IDirectory directory) => null;
            public bool IsReady(ShortcutInfo shotrcutInfo) => false;
        }

        /// <summary> The print detail dialog's window: the user chooses Letter and presses OK. </summary>
        private class LetterChosen : IPrintDetailSettingDialogService
        {
            private IPrintDetailSettingDialogListener listener;
            public void Show(IPrintDetailSettingDialogListener listener, UIPrintCapability capabilities, UIPrintSetting currentSettings, UIPrintSetting defaultUISetting)
            {
                this.listener = listener;
                // Builds the real detail setting view model with this class as its dialog service,
                // sets Letter and runs OK, while GetListener hands back the listener stored above.
                var dialog = new Core.ViewModels.Options.PrintDetailSettingViewModel(this, capabilities, currentSettings, defaultUISetting);
                dialog.CurrentSettings.MediaSize = Elravo.Common.Descriptor.Element.MediaSize.Letter;
                dialog.OkCommand.Execute();
            }
            public IPrintDetailSettingDialogListener GetListener() => listener;
            public void Dismiss() { }
        }

        /// <summary> The windows' presenter: builds each page's view model as the program shows it. </summary>
        private class PagesLoaded : IMvxViewDispatcher
        {
            /// <summary>
            /// Unlike ShownPages, this dispatcher loads each requested view model, so the next
            /// page's loading runs.
            /// </summary>
            public bool ShowViewModel(MvxViewModelRequest request) { MvxViewModelLoader.LoadViewModel(request); return true; }
            public bool RequestMainThreadAction(Action action, bool maskExceptions = true) { action(); return true; }
        }

        public PrintAndCopyTests()
        {
            Directory.CreateDirectory(folder);
            // Set before discovery so the device writes its pages under the test folder; Dispose
            // clears it.
            Environment.SetEnvironmentVariable("ELRAVO_STANDIN_DEVICE_OUTPUT", Path.Combine(folder, "output"));
            Mvx.Initialize();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(screens);
            Mvx.RegisterSingleton<IMessageDialogService>(messages);
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<ILocalizeService, LocalizeService>();
            Mvx.RegisterType<IDisplayNameService, DisplayNameService>();
            Mvx.RegisterType<IDisplayStringService, DisplayStringService>();
            Mvx.RegisterType<IErrorMessageService, ErrorMessageService>();
            Mvx.RegisterType<IDeviceTableService, DeviceTableService>();
            Mvx.RegisterType<INavigationService, NavigationService>();
            Mvx.RegisterType<ISettingTypeFilteringService, SettingTypeFilteringService>();
            Mvx.RegisterType<IPrintPreviewParameterService, PrintPreviewParameterService>();
            Mvx.RegisterType<IShortcutListService, NoShortcuts>();
            Mvx.RegisterType<IFileVisitService, FileVisitService>();
            Mvx.RegisterType<IPhotoFileFilterService, PhotoFileFilterService>();
            Mvx.RegisterType<IExternalFileOpenService, FilesPicked>();
            Mvx.RegisterType<IPrintDetailSettingDialogService, LetterChosen>();
            // The print and copy implementations go into RDI alongside the Mvx registrations.
            RDI.RegisterType<IADKPrint, ADKPrint>();
            RDI.RegisterType<IADKCopy, ADKCopy>();
            // Discovery with no filters; the device found is current for every test unless a test
            // replaces it.
            var (_, device, _) = TopViewModel.SearchDeviceActually(TopViewModel.CreateDiscoverCondition(false, null, null), null);
            ApplicationService.Instance.CurrentDevice = device;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ELRAVO_STANDIN_DEVICE_OUTPUT", null);
            ApplicationService.Instance.CurrentDevice = null;
            Directory.Delete(folder, true);
        }

        private T Load<T>(object parameter) where T : IMvxViewModel
        {
            // Builds a view model through Mvx with the given start parameter, as the presenter
            // would.
            return (T)MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(T), parameter));
        }

        [Fact]
        public void TwoPhotosChosenAndPrintedComeOutAsTwoPages()
        {
            var photos = new[] { "one.jpg", "two.jpg" }.Select(name => Path.Combine(folder, name)).ToList();
            foreach (var photo in photos)
            {
                // A blank 40 by 30 JPEG per photo is enough to print.
                using (var image = new Bitmap(40, 30))
                {
                    image.Save(photo, ImageFormat.Jpeg);
                }
            }
            FilesPicked.Picked = photos.Select(photo => (IFile)new FileImpl(new FileInfo(photo))).ToList();
            var photoPage = Load<PhotoSelectViewModel>(PrintSource.PrintPhoto);
            // Browse takes the files from FilesPicked; Next then requests the preview page, whose
            // parameter is read from the last recorded request.
            photoPage.BrowseCommand.Execute();
            photoPage.NextCommand.Execute();
            var preview = Load<PrintPreviewViewModel>(screens.Shown.Last().Parameter);
            Assert.Equal(photos, preview.Pages);
            Assert.NotEmpty(preview.ParameterListItemsSource);

            preview.ExecuteCommand.Execute();

            Assert.Empty(messages.Shown);
            // Two photos give two PNG pages, and the home page is the last one shown after
            // printing.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(folder, "output"), "*.png").Length);
            Assert.Equal(nameof(TopViewModel), screens.Shown.Last().Name);
        }

        [Fact]
        public void ThePaperChosenInTheDetailDialogIsPrinted()
        {
            var document = Path.Combine(folder, "letter.txt");
            File.WriteAllText(document, "text");
            // An anonymous object with files and printSource serves as the preview's start
            // parameter.
            var preview = Load<PrintPreviewViewModel>(new { files = new List<string> { document }, printSource = PrintSource.PrintDocument });

            preview.DetailCommand.Execute();
            preview.ExecuteCommand.Execute();

            using (var page = Image.FromFile(Directory.GetFiles(Path.Combine(folder, "output"), "*.png").Single()))
            {
                // Letter is 8.5 by 11 inches, so height over width is 11/8.5, about 1.29, compared
                // to two decimals.
                Assert.Equal(11 / 8.5, (double)page.Height / page.Width, 2);
            }
        }

        [Fact]
        public void ADeviceThatCannotBeReachedGivesItsCapabilityErrorAndStays()
        {
            // A capability holding only a model name replaces the found device, and the test
            // expects it to be unreachable.
            ApplicationService.Instance.CurrentDevice = Elravo.Common.Descriptor.Device.DeviceInfoCapability.CreateBuilder().SetModelName("Gone Printer").Build();
            FilesPicked.Picked = new List<IFile> { new FileImpl(new FileInfo(Path.Combine(folder, "gone.jpg"))) };
            var photoPage = Load<PhotoSelectViewModel>(PrintSource.PrintPhoto);
            // Set by hand because Load bypasses NavigationService; the test later checks that it
            // is unchanged.
            ApplicationService.Instance.CurrentPage = Pages.PHOTO_SELECT;
            photoPage.BrowseCommand.Execute();

            // From here on requested pages are loaded, so Next runs the next page's loading.
            Mvx.RegisterSingleton<IMvxViewDispatcher>(new PagesLoaded());
            photoPage.NextCommand.Execute();

            var unreachable = Mvx.Resolve<IErrorMessageService>().GetPrintCapabilityErrorInfo(Elravo.Common.Error.ElravoCoreErrorCode.DevicePrintNetworkUnreachableError, ApplicationService.Instance.CurrentDevice);
            // Exactly one message must be shown, the unreachable-network capability error for this
            // device, and the page must stay on photo selection.
            Assert.Equal((unreachable.Title, unreachable.Message), messages.Shown.Single());
            Assert.Equal(Pages.PHOTO_SELECT, ApplicationService.Instance.CurrentPage);
        }

        [Fact]
        public void ACopyOfNoCopiesIsRefused()
        {
            var copy = Load<CopyViewModel>(null);
            // Zero copies must be refused before anything reaches the device.
            copy.Copies = 0;

            copy.ExecuteCommand.Execute();

            var zero = Mvx.Resolve<IErrorMessageService>().GetNumberOfCopiesIsZeroErrorInfo();
            Assert.Equal((zero.Title, zero.Message), messages.Shown.Single());
            // No output folder means nothing was sent to the device.
            Assert.False(Directory.Exists(Path.Combine(folder, "output")));
        }
    }
}
