/*
 * Drives push-scan handling end to end. Requests go straight into
 * RequestParser.CommandRequestEvent as if they came over the command pipe. The program's state
 * notices come back over the SHCNamedPipeServer notify pipe into OnNotified, which appends them to
 * the shared states list and pulses any waiters. The constructor registers services, saves a
 * device context whose one scan key saves JPEG files, writes registry entries that match the
 * /StiDevice option in every request, and starts the notify server; Dispose undoes this.
 * StatesUntilEnd blocks until a request ends and summarises its states, and Saved lists the
 * output, which each test checks alongside those states.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Libraries.Common.Util;
using Elravo.Libraries.Util;
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using ScanAction = Elravo.UI.Core.ValueObjects.ScanAction;
using Elravo.UI.Shared.Wpf;
using Elravo.UI.Wpf.PushScan;
using Elravo.UI.Wpf.Services;
using Microsoft.Win32;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    /// <summary>
    /// Requests as the pipe delivers them to RequestParser; the notifier's side of the pipe records
    /// the states the program sends. The scans run on the stand-in device.
    /// </summary>
    public class PushScanTests : IDisposable
    {
        /// <summary>
        /// Event GUID sent by default as /StiEvent; a test passes a different GUID to reach the
        /// Error path.
        /// </summary>
        private const string FileEvent = "{fc4767c1-c8b3-48a2-9cfa-2e90cb3d3590}";
        /// <summary>
        /// Imaging class key that the constructor creates and Dispose deletes; its DeviceID value
        /// is the one PushScan names in every request.
        /// </summary>
        private const string ImagingClass = @"SYSTEM\CurrentControlSet\Control\Class\{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}\0042";
        /// <summary>
        /// A fresh folder per test instance holds the device manager's data and the "out" folder,
        /// and Dispose deletes all of it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "elravo-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Shared by the pipe callback thread and the test thread: every access is under
        /// lock(states), and the same list is the Monitor object that waits and pulses use.
        /// </summary>
        private readonly List<PushScanState> states = new List<PushScanState>();
        private readonly DeviceInfoCapability device = DeviceInfoCapability.CreateBuilder().SetModelName("Stand-in Scanner").SetSerialNumber("SN42").SetUniqueId("U42")
            .SetConnectionInfo(new DeviceConnectionInfo.Builder { Interface = ConnectionType.Usb, VendorId = 0x04F9, ProductId = 0x0042 }.Build()).Build();
        /// <summary>
        /// Tells OnNotified when to shut the notify server down; by default it never does, and it
        /// resets itself after firing once.
        /// </summary>
        private Func<PushScanState, bool> stopNotifierAfter = s => false;

        public PushScanTests()
        {
            Mvx.Initialize();
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<ISettingStoreToXMLService, SettingStoreToXMLService>();
            Mvx.RegisterType<IApplicationInformationService, ApplicationInformationService>();
            Mvx.RegisterType<IDisplayStringService, DisplayStringService>();
            RDI.RegisterInstance<ICcCounterService>(new CcCounterService());
            // The device manager is rooted in the per-test folder, so the saved context is removed
            // with it.
            ApplicationService.Instance.DeviceManager = new DeviceManager(folder);
            var context = ApplicationService.Instance.DeviceManager.GetDeviceContext(device);
            // One scan key saving JPEG files into folder/out. The context is saved and made
            // current before any request arrives.
            context.PushScanSettingInfo = PushScanSettingInfo.CreateBuilder().SetIsSetPushScan(true)
                .AddScanKeySettings(PushScanSettingInfo.Types.ScanKeySetting.CreateBuilder().SetFileActionSetting(SaveAs(FileType.JPEG)).Build()).Build();
            ApplicationService.Instance.DeviceManager.SaveDeviceContextAsync(context).Wait();
            ApplicationService.Instance.DeviceManager.CurrentDevice = context;
            // DeviceID equals the /StiDevice option of PushScan. MatchingDeviceId repeats the
            // device's VendorId 0x04F9 and ProductId 0x0042 in lower-case hex, so the entry lines
            // up with the device built above.
            using (var key = Registry.LocalMachine.CreateSubKey(ImagingClass))
            {
                key.SetValue("DeviceID", @"ROOT\IMAGE\0042");
                key.SetValue("MatchingDeviceId", @"usb\vid_04f9&pid_0042");
            }
            // This only makes sure the usbflags key exists; the handle is closed at once, and
            // Dispose leaves the key in place.
            Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Control\usbflags").Dispose();
            // The handler is subscribed before the server starts, so a notice sent right after
            // start is not missed.
            SHCNamedPipeServer.DataReceived += OnNotified;
            SHCNamedPipeServer.InitializeServer(SHCPipeName.NotifyEvent);
        }

        public void Dispose()
        {
            // The server is stopped before the handler is removed, so no callback runs while the
            // test is being torn down.
            SHCNamedPipeServer.TerminateServer();
            SHCNamedPipeServer.DataReceived -= OnNotified;
            Registry.LocalMachine.DeleteSubKeyTree(ImagingClass, false);
            ApplicationService.Instance.DeviceManager = null;
            Directory.Delete(folder, true);
        }

        private void OnNotified(object sender, SHCNamedPipeServer.DataReceivedEventArgs e)
        {
            // Runs on the pipe server's thread. The state is added and waiters are woken under the
            // lock, while the stop check runs outside it.
            var state = PushScanState.Deserialize(e.ReceivedData.Data);
            lock (states)
            {
                states.Add(state);
                // PulseAll wakes both StatesUntilEnd and the wait loop in the cancel test, since
                // both wait on this list.
                Monitor.PulseAll(states);
            }
            if (stopNotifierAfter(state))
            {
                // Reset before terminating, so that once the server is restarted, later notices do
                // not stop it again.
                stopNotifierAfter = s => false;
                SHCNamedPipeServer.TerminateServer();
            }
        }

        private FileActionSetting SaveAs(FileType fileType)
        {
            // A file action of the given type with a single parameter set whose save setting
            // writes into folder/out, the folder Saved reads.
            return FileActionSetting.CreateBuilder().SetCurrentFileType(fileType)
                .AddParamsByFileType(FileActionParam.CreateBuilder().SetFileSaveSetting(FileSaveSetting.CreateBuilder()
                    .SetFileTypeOption(fileType).SetOutputDirectory(Path.Combine(folder, "out")).Build()).Build()).Build();
        }

        private static void Deliver(SHCNamedPipeDataObject.DataTypeEnum dataType, string data)
        {
            // Calls the parser's handler directly with a null sender, so the request skips the
            // pipe transport but goes through the same parsing.
            RequestParser.CommandRequestEvent(null, new SHCNamedPipeServer.DataReceivedEventArgs(new SHCNamedPipeDataObject { DataType = dataType, Data = data }));
        }

        private static string PushScan(string id, PushScanCommand.CommandType command, string eventGuid = FileEvent)
        {
            // The option names the registry DeviceID and an event GUID, which defaults to
            // FileEvent.
            return PushScanCommand.Serialize(new PushScanCommand { ID = id, Command = command, Option = $@"/StiDevice:ROOT\IMAGE\0042 /StiEvent:{eventGuid}" });
        }

        /// <summary> The states sent for a request until it ends (Completed or Error), in the order of the states. </summary>
        private string StatesUntilEnd(string id)
        {
            // Waits up to 30 seconds in all; the 200 ms slices let the deadline be rechecked even
            // if no pulse comes.
            var deadline = DateTime.Now.AddSeconds(30);
            lock (states)
            {
                while (!states.Any(s => s.ID == id && (s.State == PushScanState.StateType.Completed || s.State == PushScanState.StateType.Error)) && DateTime.Now < deadline)
                {
                    Monitor.Wait(states, TimeSpan.FromMilliseconds(200));
                }
                // Named pipes under Mono may deliver two notices out of order: a late one is waited for, and the states are listed in their own order.
                Monitor.Wait(states, TimeSpan.FromMilliseconds(300));
                // Distinct then OrderBy gives the states in the enum's own order, once each. For
                // example, notices InProgress, Wait, InProgress, Completed arriving in that order
                // produce "Wait InProgress Completed".
                return string.Join(" ", states.Where(s => s.ID == id).Select(s => s.State).Distinct().OrderBy(s => s));
            }
        }

        /// <summary>
        /// Returns an empty array while out does not exist, so the "nothing saved" checks hold even
        /// when the folder was never made.
        /// </summary>
        private string[] Saved() => Directory.Exists(Path.Combine(folder, "out")) ? Directory.GetFiles(Path.Combine(folder, "out")) : new string[0];

        [Fact]
        public void APushScanFromTheDeviceButtonScansAndSavesTheFiles()
        {
            // The constructor's scan key saves JPEG, so exactly one .jpg file is expected.
            Deliver(SHCNamedPipeDataObject.DataTypeEnum.PushScanCommand, PushScan("scan-1", PushScanCommand.CommandType.StartScan));

            var sent = StatesUntilEnd("scan-1");
            Assert.Equal("Wait InProgress Completed", sent);
            Assert.Equal(".jpg", Path.GetExtension(Assert.Single(Saved())));
        }

        [Fact]
        public void AnUnknownScanKeyEventEndsInAnError()
        {
            // Passes an event GUID other than FileEvent.
            Deliver(SHCNamedPipeDataObject.DataTypeEnum.PushScanCommand, PushScan("scan-2", PushScanCommand.CommandType.StartScan, "{00000000-0000-0000-0000-000000000000}"));

            Assert.Equal("Error", StatesUntilEnd("scan-2"));
            Assert.Empty(Saved());
        }

        [Fact]
        public void ARunningScanIsCancelledByTheIdOfItsRequest()
        {
            // The notifier stops listening at the first progress, so the scan waits to send the next
            // one until it listens again; the cancel comes in between.
            stopNotifierAfter = s => s.ID == "scan-3" && s.State == PushScanState.StateType.InProgress;
            Deliver(SHCNamedPipeDataObject.DataTypeEnum.PushScanCommand, PushScan("scan-3", PushScanCommand.CommandType.StartScan));
            lock (states)
            {
                // Assert.True fails the test if 30 seconds pass with no pulse while waiting for
                // the first InProgress.
                while (!states.Any(s => s.State == PushScanState.StateType.InProgress))
                {
                    Assert.True(Monitor.Wait(states, TimeSpan.FromSeconds(30)));
                }
            }
            // The cancel carries the same ID as the start; that ID is what the running scan is
            // matched by.
            Deliver(SHCNamedPipeDataObject.DataTypeEnum.PushScanCommand, PushScan("scan-3", PushScanCommand.CommandType.CancelScan));
            // The pause gives the cancel time to land before the notify server listens again and
            // lets the scan's blocked notice through.
            Thread.Sleep(500);
            // The server is restarted so the remaining notices, ending in Error, can be delivered.
            SHCNamedPipeServer.InitializeServer(SHCPipeName.NotifyEvent);

            Assert.Equal("Wait InProgress Error", StatesUntilEnd("scan-3"));
            Assert.Empty(Saved());
        }

        /// <summary> A workflow that scans on the stand-in and saves PNG files in the output folder (made when missing, if asked). </summary>
        private Workflow ScanToPng(bool autoCreateDirectory)
        {
            // With autoCreateDirectory false, a missing out folder is not made; the folder-error
            // test relies on this.
            var saveJob = SaveFileToLocalJobParam.CreateBuilder().SetFileActionSetting(SaveAs(FileType.PNG)).SetAutoCreateDirectory(autoCreateDirectory).Build();
            // The workflow has one scan input job carrying the device and one save output job,
            // under uuid wf-1.
            return Workflow.CreateBuilder().SetUuid("wf-1").SetDescription(WorkflowDescription.CreateBuilder().SetName("To PNG").Build())
                .AddInputJobs(SerializedJob.CreateBuilder().SetJobId(WorkflowJobHelper.ScanJobId).SetJobData(ScanJobParam.CreateBuilder().SetDeviceInfo(device).Build().ToByteString()).Build())
                .AddOutputJobs(SerializedJob.CreateBuilder().SetJobId(WorkflowJobHelper.GetJobId(ScanAction.SaveFileToLocal)).SetJobData(saveJob.ToByteString()).Build()).Build();
        }

        /// <summary> Registers the workflow on the device's button 2 and presses it. </summary>
        private void PressButtonWithWorkflow(string id, Workflow workflow)
        {
            var context = ApplicationService.Instance.DeviceManager.GetDeviceContext(device);
            // Button 2 is the only registration, and the request below names the same button
            // number, model name and serial.
            context.ButtonRegistrationSettingInfo = ButtonRegistrationSettingInfo.CreateBuilder().SetIsSetButtonRegistration(true)
                .AddButtonRegistrationSettings(ButtonRegistrationSettingInfo.Types.ButtonRegistrationSetting.CreateBuilder().SetButtonNumber(2).SetButtonRegistrationParam(workflow).Build()).Build();
            Deliver(SHCNamedPipeDataObject.DataTypeEnum.ButtonWorkflowCommand, RequestCommand<ButtonWorkflowParam>.Serialize(new RequestCommand<ButtonWorkflowParam>
            {
                ID = id,
                Command = RequestCommand<ButtonWorkflowParam>.CommandType.Start,
                Param = new ButtonWorkflowParam { ButtonNumber = 2, Device = device.ModelName, SerialNumber = "SN42", ViaNetwork = false },
            }));
        }

        [Fact]
        public void AWorkflowFileAndADeviceButtonWorkflowRunTheirJobs()
        {
            // With true, the first run creates the out folder itself.
            var workflow = ScanToPng(true);
            var path = Path.Combine(folder, "wf-1.wf");
            // The workflow is written as a .wf file whose path becomes the request's Param.
            File.WriteAllBytes(path, workflow.ToByteArray());
            Deliver(SHCNamedPipeDataObject.DataTypeEnum.WorkflowCommand, RequestCommand<string>.Serialize(new RequestCommand<string> { ID = "wf-1", Command = RequestCommand<string>.CommandType.Start, Param = path }));

            Assert.Equal("Wait InProgress Completed", StatesUntilEnd("wf-1"));
            Assert.Equal(".png", Path.GetExtension(Assert.Single(Saved())));

            PressButtonWithWorkflow("button-2", workflow);

            Assert.Equal("Wait InProgress Completed", StatesUntilEnd("button-2"));
            // The button run writes into the same out folder, adding a second file.
            Assert.Equal(2, Saved().Length);
        }

        [Fact]
        public void ADeviceButtonWorkflowWhoseFolderIsMissingReportsTheFolderError()
        {
            // With false, out does not exist, so the save job meets a missing folder.
            PressButtonWithWorkflow("button-3", ScanToPng(false));

            // EndsWith allows other states to come before the final Error.
            Assert.EndsWith("Error", StatesUntilEnd("button-3"));
            var display = Mvx.Resolve<IDisplayStringService>();
            lock (states)
            {
                // The last notice for the request must carry the title and message display strings
                // joined by ": ".
                Assert.Equal(display.GetString("APP_DIRECTORY_NOT_FOUND_ERROR_TITLE") + ": " + display.GetString("WFL_PUSHWORKFLOW_FOLDER_NOT_FOUND_ERROR_MESSAGE"),
                    states.Last(s => s.ID == "button-3").MessageBody);
            }
            Assert.Empty(Saved());
        }

        /// <summary> The push scan setting dialog's window: its view model only. </summary>
        private class ScanKeyDialog : IPushScanSettingDialogService
        {
            /// <summary>
            /// Show and Dismiss do nothing, so the view model runs without any window.
            /// </summary>
            public void Show(DeviceContext context, PushScanSettingInfo.Types.ScanKeyType scanKeyType) { }
            public void Dismiss() { }
        }

        [Fact]
        public void AScanKeySettingSavedInItsDialogIsTheOneTheKeyUses()
        {
            // These registrations are made only for this test, which builds the dialog view model.
            Mvx.RegisterType<ILocalizeService, LocalizeService>();
            Mvx.RegisterType<IChangeDefaultService, ChangeDefaultService>();
            Mvx.RegisterType<IDefaultSettingService, DefaultSettingService>();
            Mvx.RegisterType<IDefaultDirectoryService, DefaultDirectoryService>();
            Mvx.RegisterType<IScanFileTypeService, ScanFileTypeService>();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<INameValidationService, NameValidationService>();
            RDI.RegisterType<IFeatureCustomizeSettingService, FeatureCustomizeSettingService>();
            var context = ApplicationService.Instance.DeviceManager.GetDeviceContext(device);
            // The dialog edits the File scan key of the same device context the constructor saved.
            var dialog = new PushScanSettingDialogViewModel(new ScanKeyDialog(), context, PushScanSettingInfo.Types.ScanKeyType.File);
            dialog.SettingViewModel.SelectedFileType = Core.ValueObjects.FileType.PNG;
            dialog.SettingViewModel.OutputDirectory = Path.Combine(folder, "keyed");
            // The assertions below show that the saved setting replaced the constructor's JPEG
            // one: the scan writes one PNG into keyed and nothing into out.
            dialog.SaveCommand.Execute();

            Deliver(SHCNamedPipeDataObject.DataTypeEnum.PushScanCommand, PushScan("scan-4", PushScanCommand.CommandType.StartScan));

            Assert.Equal("Wait InProgress Completed", StatesUntilEnd("scan-4"));
            Assert.Equal(".png", Path.GetExtension(Assert.Single(Directory.GetFiles(Path.Combine(folder, "keyed")))));
            Assert.Empty(Saved());
        }
    }
}
