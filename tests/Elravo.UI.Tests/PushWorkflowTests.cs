/*
 * Exercises the workflow service plugin by building CommandRequests as the command pipe would and
 * passing them to ProcessCommandResponse directly. The constructor clears the workflow data
 * directory of .wf files, saves three workflows for one model and serial (two over LAN, one over
 * USB), and builds the plugin through reflection. Ask serialises a request to UTF-8 JSON and
 * returns the response status with the decoded reply. Dispose disposes the plugin and deletes the
 * three saved files.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using AppControl;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using Elravo.UI.PushWorkflow;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using WorkflowCommand.Message;
using Xunit;
using static WorkflowCommand.Common.Definition;

namespace Elravo.UI.Tests
{
    /// <summary> The push workflow service as a device's panel asks it through the command pipe. </summary>
    public class PushWorkflowTests : IDisposable
    {
        /// <summary> The monitor program the service starts a workflow with (here a program that does nothing). </summary>
        private class Monitor : IIPSProcessControlService
        {
            /// <summary>
            /// Fixed answers: StartMonitorFromDesktop completes at once with 0, so starting a
            /// workflow launches nothing.
            /// </summary>
            public string GetDesktopPathFromMonitor() => null;
            public string GetMonitorPathFromDesktop() => "/bin/true";
            public Task<int> StartMonitorFromDesktop(string args = null) => Task.FromResult(0);
            public void KillMonitorFromDesktop() { }
            public bool IsMonitorExist() => true;
        }

        private readonly WorkflowServicePlugin plugin;
        private readonly ISettingStoreService store;
        /// <summary>
        /// Three uuids, fresh for each test instance, in the same order as the Save calls below.
        /// </summary>
        private readonly string[] saved = { Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };

        public PushWorkflowTests()
        {
            Mvx.Initialize();
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<IFileVisitService, FileVisitService>();
            Mvx.RegisterType<ISettingStoreService, SettingStoreService>();
            Mvx.RegisterType<ISettingStoreToXMLService, SettingStoreToXMLService>();
            RDI.RegisterInstance<IIPSProcessControlService>(new Monitor());
            store = Mvx.Resolve<ISettingStoreService>();
            // Every .wf file is deleted first, so the only workflows that can be listed are the
            // three saved below.
            foreach (var file in Directory.GetFiles(Mvx.Resolve<IDataStoreService>().GetWorkflowDataDirectory().Path, "*.wf"))
            {
                File.Delete(file);
            }
            // With a page Count of 1, the list test expects saved[1] ("A to folder") as the single
            // entry, with a next page still to come.
            Save(saved[0], "B to folder", "ADS-2800W", "S1", ConnectionType.Lan);
            Save(saved[1], "A to folder", "ADS-2800W", "S1", ConnectionType.Lan);
            Save(saved[2], "By USB", "ADS-2800W", "S1", ConnectionType.Usb);
            plugin = Plugin(Mvx.Resolve<IDataStoreService>().GetWorkflowDataDirectory());
        }

        /// <summary>
        /// The service with the fields its constructor sets. The constructor also asks App (a WPF type,
        /// which Mono lacks) whether the program runs without a window; that part is left out here.
        /// </summary>
        private static WorkflowServicePlugin Plugin(IDirectory workflowDirectory)
        {
            // GetUninitializedObject runs no constructor, so every field that command handling
            // reads is set by hand below.
            var plugin = (WorkflowServicePlugin)FormatterServices.GetUninitializedObject(typeof(WorkflowServicePlugin));
            // Reads a private instance field from the type that declares it. logger is declared on
            // the base ServicePlugin, so the declaring type must be named rather than taken from
            // the object.
            void Set(Type type, string field, object value) => type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(plugin, value);
            Set(typeof(ServicePlugin), "logger", new PluginLogger());
            Set(typeof(WorkflowServicePlugin), "_workflowDirectory", workflowDirectory);
            Set(typeof(WorkflowServicePlugin), "_fileVisitService", Mvx.Resolve<IFileVisitService>());
            Set(typeof(WorkflowServicePlugin), "_settingStoreToXMLService", Mvx.Resolve<ISettingStoreToXMLService>());
            Set(typeof(WorkflowServicePlugin), "_settingStoreService", Mvx.Resolve<ISettingStoreService>());
            // A new lock object, since the uninitialized object has none.
            Set(typeof(WorkflowServicePlugin), "_lockObj", new object());
            return plugin;
        }

        public void Dispose()
        {
            plugin.Dispose();
            foreach (var uuid in saved)
            {
                File.Delete(Path.Combine(Mvx.Resolve<IDataStoreService>().GetWorkflowDataDirectory().Path, uuid + ".wf"));
            }
        }

        private void Save(string uuid, string name, string model, string serial, ConnectionType connection)
        {
            var device = DeviceInfoCapability.CreateBuilder().SetModelName(model).SetSerialNumber(serial)
                .SetConnectionInfo(DeviceConnectionInfo.CreateBuilder().SetInterface(connection).Build()).Build();
            // Each workflow holds only a scan input job whose device carries the model, serial and
            // connection interface; there is no output job.
            store.SaveWorkflow(uuid, Workflow.CreateBuilder().SetUuid(uuid).SetDescription(WorkflowDescription.CreateBuilder().SetName(name).Build())
                .AddInputJobs(SerializedJob.CreateBuilder().SetJobId(WorkflowJobHelper.ScanJobId).SetJobData(ScanJobParam.CreateBuilder().SetDeviceInfo(device).Build().ToByteString()).Build())
                .Build());
        }

        private (ResponseStatus, string) Ask(CommandKind kind, object content)
        {
            // Category and CommandKind select the plugin and its handler; the content is the
            // request object as JSON, encoded as UTF-8 bytes.
            var response = plugin.ProcessCommandResponse(new CommandRequest
            {
                Category = WorkflowServicePluginNumber,
                CommandKind = (int)kind,
                Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(content), CodePage.UTF8),
            });
            // The status is cast back to ResponseStatus, and the content is decoded from UTF-8 for
            // the caller to deserialise.
            return ((ResponseStatus)response.Status, CommonCommand.ConvertByteArrayToString(response.Content, CodePage.UTF8));
        }

        [Fact]
        public void ThePanelListsAndStartsTheWorkflowsOfItsDevice()
        {
            var (status, content) = Ask(CommandKind.ListWorkflows, new ListWorkflowsRequest { ModelName = "ADS-2800W", SerialNumber = "S1", Count = 1 });
            Assert.Equal(ResponseStatus.Complete, status);
            var list = CommonCommand.DeserializeFromJson<ListWorkflowsResponse>(content);
            Assert.Equal(saved[1], Assert.Single(list.Workflows).ID);
            Assert.True(list.NextPage);

            // A known ID completes and an unknown one gives NgWorkflow. An undefined kind, 99,
            // with empty content gives RequestParameterFormatError.
            Assert.Equal(ResponseStatus.Complete, Ask(CommandKind.ExecuteWorkflow, new ExecuteWorkflowRequest { ID = saved[0] }).Item1);
            Assert.Equal(ResponseStatus.NgWorkflow, Ask(CommandKind.ExecuteWorkflow, new ExecuteWorkflowRequest { ID = "unknown" }).Item1);
            Assert.Equal(ResponseStatus.RequestParameterFormatError, Ask((CommandKind)99, new object()).Item1);
        }
    }
}
