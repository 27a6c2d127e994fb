using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.DI;
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog;
using Elravo.UI.Wpf.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Xunit;

namespace Elravo.UI.Tests
{
    /// <summary> The in-app scan from the scan page to the after-scan actions, with the services Setup registers (windows stand in). </summary>
    public class ScanPageTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format gives a unique folder name, so repeated runs never share files.
        /// Dispose deletes the folder recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "elravo-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One instance serves as both the view dispatcher and the main-thread dispatcher, so
        /// navigations are recorded and main-thread actions run on the calling thread.
        /// </summary>
        private readonly ShownPages screens = new ShownPages();
        /// <summary>
        /// Collects every title and message shown. The save test compares its last or only entry
        /// with the error service's text.
        /// </summary>
        private readonly ShownMessages messages = new ShownMessages();

        /// <summary> The after-scan action dialog's window: records that it was closed. </summary>
        private class ActionDialog : IScanActionDialogService
        {
            /// <summary>
            /// Stays false while the save refuses the name, and becomes true once the save succeeds
            /// and closes the dialog.
            /// </summary>
            public bool IsDismissed;
            public void Show(IScanActionDialogListener listener, ScanAction scanAction, ScannedData scannedData) { }
            public void Dismiss() => IsDismissed = true;
            public IScanActionDialogListener GetListener() => null;
        }

        /// <summary> The advanced scan setting dialog's window: the user sets the brightness and saves. </summary>
        private class BrightnessSaved : IAdvancedScanSettingDialogService
        {
            /// <summary>
            /// Runs the whole dialog synchronously inside Show: it builds the real view model from
            /// the panel's arguments, sets brightness to 25 and saves. The value is therefore back
            /// in the panel before AdvancedSettingCommand returns.
            /// </summary>
            public void Show(IAdvancedScanSettingDialogListener listener, UIScanDisplayCapability capabilities, UIScanDisplaySetting currentSettings,
                UIScanDisplaySetting defaultUISetting, ScanParametersPanelViewModel panel, PresetSettingType presetSettingType, AdvancedScanSettingCategory initCategory, ScanMode scanMode)
            {
                // The panel supplies its own device capability, so the dialog sees the same device
                // as the scan page.
                var dialog = new AdvancedScanSettingViewModel(this, capabilities, currentSettings, defaultUISetting, panel, panel.DeviceInfoCapability, initCategory);
                dialog.CurrentSettings.Brightness = 25;
                dialog.SaveCommand.Execute();
            }
            public IAdvancedScanSettingDialogListener GetListener() => null;
            public void Dismiss() { }
        }

        public ScanPageTests()
        {
            // xUnit creates a new instance for every test, so this constructor and Dispose run
            // around each test.
            Directory.CreateDirectory(folder);
            Mvx.Initialize();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(screens);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(screens);
            Mvx.RegisterSingleton<IMessageDialogService>(messages);
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<ILocalizeService, LocalizeService>();
            Mvx.RegisterType<IChangeDefaultService, ChangeDefaultService>();
            Mvx.RegisterType<IDefaultSettingService, DefaultSettingService>();
            Mvx.RegisterType<IDefaultDirectoryService, DefaultDirectoryService>();
            Mvx.RegisterType<IDisplayNameService, DisplayNameService>();
            Mvx.RegisterType<IDisplayStringService, DisplayStringService>();
            Mvx.RegisterType<IErrorMessageService, ErrorMessageService>();
            Mvx.RegisterType<INavigationService, NavigationService>();
            Mvx.RegisterType<IMainThreadService, MainThreadService>();
            Mvx.RegisterType<ISettingTypeFilteringService, SettingTypeFilteringService>();
            Mvx.RegisterType<IDeviceTableService, DeviceTableService>();
            Mvx.RegisterType<IScanDisplaySettingGenerateService, ScanDisplaySettingGenerateService>();
            Mvx.RegisterType<IScanFileTypeService, ScanFileTypeService>();
            Mvx.RegisterType<ISupportFileTypeFilterService, SupportFileTypeFilterService>();
            Mvx.RegisterType<INameValidationService, NameValidationService>();
            Mvx.RegisterType<IAdvancedScanSettingCategoryService, AdvancedScanSettingCategoryService>();
            // This registration makes the advanced setting command reach BrightnessSaved, which
            // the brightness test depends on.
            Mvx.RegisterType<IAdvancedScanSettingDialogService, BrightnessSaved>();
            // RDI is a container separate from Mvx, so services resolved through it need their own
            // registration.
            RDI.RegisterType<IFeatureCustomizeSettingService, FeatureCustomizeSettingService>();
            // The device manager keeps its data under the per-test folder.
            ApplicationService.Instance.DeviceManager = new DeviceManager(folder);
        }

        public void Dispose()
        {
            // ApplicationService is a shared singleton, so the current device and manager are
            // cleared to keep them from reaching later tests.
            ApplicationService.Instance.CurrentDevice = null;
            ApplicationService.Instance.DeviceManager = null;
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AScanFromTheScanPageReachesTheAfterScanPageWithItsPages()
        {
            // Default discovery with no name filter returns a found flag and the device. The third
            // value is not needed.
            var (found, device, _) = TopViewModel.SearchDeviceActually(TopViewModel.CreateDiscoverCondition(false, null, null), null);
            Assert.True(found);
            ApplicationService.Instance.CurrentDevice = device;
            // Loaded through MvxViewModelLoader rather than constructed directly, so it is set up
            // as the app would load it.
            var scanPage = (ScanBeforeViewModel)MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(ScanBeforeViewModel), null));
            // A non-empty parameter list shows the panel was filled from the current device.
            Assert.NotEmpty(scanPage.ScanParametersPanel.ParameterListItemsSource);

            // The scan completes asynchronously, so the test polls for the resulting navigation
            // instead of asserting straight away.
            scanPage.ExecuteCommand.Execute();

            // Polls for up to 30 seconds. It locks Shown, the same object ShownPages locks when it
            // records, because the navigation can arrive from another thread.
            Assert.True(SpinWait.SpinUntil(() => { lock (screens.Shown) { return screens.Shown.Any(s => s.Name == nameof(ScanAfterViewModel)); } }, TimeSpan.FromSeconds(30)));
            // Single requires exactly one navigation to the after-scan page, and its parameter is
            // the ScannedData handed on.
            var scanned = (ScannedData)screens.Shown.Single(s => s.Name == nameof(ScanAfterViewModel)).Parameter;
            Assert.NotEmpty(scanned.Pages);
            // Each page is a file path, and every one of them must exist on disk.
            Assert.All(scanned.Pages, page => Assert.True(File.Exists(page)));
        }

        [Fact]
        public void ABrightnessSavedInTheAdvancedDialogReachesTheScanJob()
        {
            // The found flag is dropped because the previous test already covers discovery.
            var (_, device, _) = TopViewModel.SearchDeviceActually(TopViewModel.CreateDiscoverCondition(false, null, null), null);
            ApplicationService.Instance.CurrentDevice = device;
            var scanPage = (ScanBeforeViewModel)MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(ScanBeforeViewModel), null));
            // The manager's current device context carries the scan capability used for the
            // defaults.
            var context = ApplicationService.Instance.DeviceManager.CurrentDevice;
            // Defaults for no preset in basic scan mode, which serve as the base that GetScanParam
            // turns into a scan job.
            var defaults = Mvx.Resolve<IDefaultSettingService>().GetDefaultScanSettings(device, Mvx.Resolve<ILocalizeService>(), context.ScanCapability, PresetSettingType.None, ScanMode.BasicScan);

            // Returns only after BrightnessSaved has saved 25, because that dialog runs
            // synchronously.
            scanPage.ScanParametersPanel.AdvancedSettingCommand.Execute();

            // The scan parameters built from the defaults carry the brightness saved in the
            // dialog.
            Assert.Equal(25, scanPage.ScanParametersPanel.GetScanParam(defaults).ScanImageQualityOption.Brightness);
        }

        [Fact]
        public void TheSaveActionWritesThePagesUnderTheChosenNameWithItsMacrosAndRefusesAnEmptyName()
        {
            // Two paths in the test folder: page1.png and page2.png.
            var pages = Enumerable.Range(1, 2).Select(n => Path.Combine(folder, $"page{n}.png")).ToList();
            foreach (var page in pages)
            {
                // Blank 20-by-30 bitmaps are enough to give the save action real image files. The
                // using block disposes each one after writing.
                using (var image = new Bitmap(20, 30))
                {
                    image.Save(page, ImageFormat.Png);
                }
            }
            var window = new ActionDialog();
            var dialog = new ScanSaveDialogViewModel(window, new ScannedData { Pages = pages },
                FileActionSettingContainer.CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType.LocalSave));
            // This folder does not exist yet, so its absence after the refused save shows nothing
            // was written.
            var output = Path.Combine(folder, "out");
            dialog.SettingViewModel.OutputDirectory = output;
            // JPEG output, so the saved files end in .jpg.
            dialog.SettingViewModel.SelectedFileType = FileType.JPEG;

            dialog.SettingViewModel.FileSaveSettingViewModel.BaseFileName = "";
            dialog.OkCommand.Execute();
            // The expected text comes from the same error service the dialog uses, so the test
            // does not depend on localized wording.
            var emptyName = Mvx.Resolve<IErrorMessageService>().GetErrorInfo(FileNameError.EmptyFileName, null);
            // Single requires that the empty name produced exactly one message.
            Assert.Equal((emptyName.Title, emptyName.Message), messages.Shown.Single());
            Assert.False(window.IsDismissed);
            Assert.False(Directory.Exists(output));

            // A macro of the name stays a macro: the file is named with the year
            dialog.SettingViewModel.FileSaveSettingViewModel.BaseFileName = "Receipt_$yyyy";
            // "$yyyy" is expanded to the current year, and the pages are numbered _1 and _2 after
            // the base name.
            dialog.OkCommand.Execute();
            Assert.True(window.IsDismissed);
            var year = DateTime.Now.Year;
            // Names are sorted because GetFiles does not guarantee order.
            Assert.Equal(new[] { $"Receipt_{year}_1.jpg", $"Receipt_{year}_2.jpg" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(n => n).ToArray());

            // A folder that cannot be made (under a plain file) is the save error, in the message dialog
            var underFile = new ScanSaveDialogViewModel(window, new ScannedData { Pages = pages },
                FileActionSettingContainer.CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType.LocalSave));
            // The output path lies under pages[0], which is a file, so the directory cannot be
            // created.
            underFile.SettingViewModel.OutputDirectory = Path.Combine(pages[0], "out");
            // Perform is called directly and reports the failure as false.
            Assert.False(underFile.Perform());
            var notMade = Mvx.Resolve<IErrorMessageService>().GetSaveFileToLocalErrorInfo(Elravo.Common.Error.ElravoCoreErrorCode.AppSaveDirectoryNotFoundError, null);
            // Last is used because messages still holds the earlier empty-name message.
            Assert.Equal((notMade.Title, notMade.Message), messages.Shown.Last());
        }
    }
}
