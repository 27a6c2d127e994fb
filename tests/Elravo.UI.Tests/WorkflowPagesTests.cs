/*
 * Drives the workflow screens end to end in one test with the real services registered in
 * MvvmCross. The view dispatcher, main-thread dispatcher and message dialog are replaced by the
 * ShownPages and ShownMessages instances, whose Shown lists the test reads back. View models are
 * loaded through the loader the way navigation would load them. The test creates a scan workflow,
 * takes the parameter of the last recorded screen to open the save page, and saves under a
 * rejected name and then an accepted one. It then finds the workflow in the management list and
 * runs it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Functions.WF;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
using Elravo.UI.Core.ViewModels.WorkflowHandling;
using Elravo.UI.Wpf.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Xunit;

namespace Elravo.UI.Tests
{
    /// <summary> Workflows made and run in the app, from the settings page's list, with the services Setup registers (windows stand in). </summary>
    public class WorkflowPagesTests : IDisposable
    {
        /// <summary>
        /// A GUID-named temp folder for each test instance, so runs don't share files; it is given
        /// to DeviceManager, used as the parent of the output folder, and deleted recursively in
        /// Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "elravo-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Registered as both the view dispatcher and the main-thread dispatcher; its Shown entries
        /// pair a view model name with a parameter, and the last entry is how the test reaches the
        /// next screen.
        /// </summary>
        private readonly ShownPages screens = new ShownPages();
        /// <summary>
        /// Registered as the message dialog service; its Shown entries are (title, message) pairs,
        /// compared against the error info for an unusable name.
        /// </summary>
        private readonly ShownMessages messages = new ShownMessages();

        /// <summary> The scan setting dialog (a window): its view model only. </summary>
        private class ScanSettingWindow : IWorkflowSettingDialogService
        {
            /// <summary>
            /// Set only by CreateWorkflowViewModel; because Show does nothing, no window opens.
            /// </summary>
            public WorkflowSettingViewModel WorkflowSettingViewModel { get; private set; }
            public void Show(bool isHighEndModel) { }
            /// <summary>
            /// Builds the view model with an empty action as its first argument and passes the
            /// caller's listener through.
            /// </summary>
            public void CreateWorkflowViewModel(bool isHighEndModel, ScanMode scanMode, WorkflowSettingViewModel.IWorkflowSettingViewModelListener listener)
                => WorkflowSettingViewModel = new WorkflowSettingViewModel(() => { }, isHighEndModel, scanMode, listener);
        }

        public WorkflowPagesTests()
        {
            Directory.CreateDirectory(folder);
            // Initialize must come before any registration. The dispatchers and message service
            // are singletons so every resolve sees the same recorded lists; the rest are plain
            // type mappings.
            Mvx.Initialize();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(screens);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(screens);
            Mvx.RegisterSingleton<IMessageDialogService>(messages);
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<ISettingStoreService, SettingStoreService>();
            Mvx.RegisterType<ISettingStoreToXMLService, SettingStoreToXMLService>();
            Mvx.RegisterType<IApplicationInformationService, ApplicationInformationService>();
            Mvx.RegisterType<ILocalizeService, LocalizeService>();
            Mvx.RegisterType<IChangeDefaultService, ChangeDefaultService>();
            Mvx.RegisterType<IDefaultSettingService, DefaultSettingService>();
            Mvx.RegisterType<IDefaultDirectoryService, DefaultDirectoryService>();
            Mvx.RegisterType<IDisplayStringService, DisplayStringService>();
            Mvx.RegisterType<IErrorMessageService, ErrorMessageService>();
            Mvx.RegisterType<IDeviceTableService, DeviceTableService>();
            Mvx.RegisterType<INavigationService, NavigationService>();
            Mvx.RegisterType<IMainThreadService, MainThreadService>();
            Mvx.RegisterType<IScanFileTypeService, ScanFileTypeService>();
            Mvx.RegisterType<INameValidationService, NameValidationService>();
            // Mapping the dialog service to the nested class keeps workflow creation from opening
            // a window.
            Mvx.RegisterType<IWorkflowSettingDialogService, ScanSettingWindow>();
            Mvx.RegisterType<IScanDisplaySettingGenerateService, ScanDisplaySettingGenerateService>();
            Mvx.RegisterType<ISettingTypeFilteringService, SettingTypeFilteringService>();
            Mvx.RegisterType<IDisplayNameService, DisplayNameService>();
            RDI.RegisterType<IFeatureCustomizeSettingService, FeatureCustomizeSettingService>();
            RDI.RegisterType<IMacroReplaceServiceWrapper, MacroReplaceServiceWrapper>();
            ApplicationService.Instance.DeviceManager = new DeviceManager(folder);
            var store = Mvx.Resolve<ISettingStoreService>();
            // Deletes each stored workflow's .wf file from the workflow data directory, so the
            // Empty and Single assertions below see only what this test saves.
            foreach (var workflow in store.LoadWorkflows())
            {
                File.Delete(Path.Combine(Mvx.Resolve<IDataStoreService>().GetWorkflowDataDirectory().Path, workflow.Uuid + ".wf"));
            }
        }

        public void Dispose()
        {
            // Clears the static ApplicationService state, so the device chosen in the test does
            // not carry over to later tests.
            ApplicationService.Instance.CurrentDevice = null;
            ApplicationService.Instance.DeviceManager = null;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds a request for T with the given parameter, loads it through MvxViewModelLoader and
        /// casts the result to T.
        /// </summary>
        private T Load<T>(object parameter) where T : IMvxViewModel
        {
            return (T)MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(T), parameter));
        }

        [Fact]
        public void AWorkflowMadeFromATemplateKeepsItsScanSettingIsListedAndRunsToASavedFile()
        {
            // Searches for a real device with a condition built from false and two nulls; only the
            // middle element of the result is kept.
            var (_, device, _) = TopViewModel.SearchDeviceActually(TopViewModel.CreateDiscoverCondition(false, null, null), null);
            ApplicationService.Instance.CurrentDevice = device;
            var create = Load<CreateWorkflowViewModel>(Function.Scan);
            // The save setting dialog's OK: the folder chosen there.
            var saveSetting = new SaveActionSettingViewModel(create.SettingContainer, new[] { Core.ValueObjects.FileType.PNG }, null, ScanMode.Workflow) { OutputDirectory = Path.Combine(folder, "out") };
            // The setting built from the dialog's view model is placed on the shared setting
            // container directly.
            create.SettingContainer.FileActionSetting = saveSetting.CreateFileActionSetting();
            // The scan setting dialog's OK: a resolution chosen there.
            var resolution = create.WorkflowSettingViewModel.ScanParametersPanel.ParameterListItemsSource.Single(row => row.SettingType == Core.ValueObjects.SettingType.SCAN_RESOLUTION);
            // Picks the last resolution offered; its Value is what the saved workflow's scan
            // parameter must equal later.
            resolution.SelectedParameter = resolution.SettingParameterDisplayObjectCollection.Last();
            create.WorkflowSettingViewModel.OkCommand.Execute();
            // Next records a navigation, and the parameter of that last screen is what the save
            // page is loaded with.
            create.NextCommand.Execute();
            var save = Load<SaveWorkflowViewModel>(screens.Shown.Last().Parameter);

            // A name containing a slash must produce exactly one UnusableCharacter message and
            // leave the stored list empty.
            save.Name = "To/PNG";
            save.SaveCommand.Execute();
            var unusable = Mvx.Resolve<IErrorMessageService>().GetErrorInfo(WorkflowNameError.UnusableCharacter);
            Assert.Equal((unusable.Title, unusable.Message), messages.Shown.Single());
            Assert.Empty(new WorkflowManagementViewModel().Workflows);

            // After a valid name, the last screen must be the information page with the Workflow
            // category.
            save.Name = "To PNG";
            save.SaveCommand.Execute();
            Assert.Equal((nameof(InformationViewModel), (object)InformationCategory.Workflow), screens.Shown.Last());
            var listed = new WorkflowManagementViewModel().Workflows.Single();
            Assert.Equal("To PNG", listed.Name);
            Assert.Equal(resolution.SelectedParameter.Value, WorkflowJobHelper.CreateScanParam(listed.Workflow.InputJobsList[0]).Resolution);

            // Loading with the listed item starts the run; SpinUntil polls for up to 30 seconds
            // for Completed, and the out folder must then hold at least one PNG.
            var run = Load<RunWorkflowViewModel>(listed);
            Assert.True(SpinWait.SpinUntil(() => run.State == WorkflowState.Completed, TimeSpan.FromSeconds(30)));
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(folder, "out"), "*.png"));
        }
    }
}
