/*
 * Keeps one process-wide named-pipe server for workflow commands. Initialize builds a
 * WorkflowServicePlugin over the workflow data directory, registers it under the workflow plugin
 * number and starts the server. Terminate stops the server, unregisters the plugin and disposes
 * it. Both check _server, so repeated calls do nothing, and calling Initialize after Terminate
 * starts a fresh server and plugin.
 */
using MvvmCross.Platform;
using Elravo.UI.Core.Services;
using AppControl.InterService;
using static WorkflowCommand.Common.Definition;

namespace Elravo.UI.PushWorkflow
{
    public class PushWorkflowManager
    {
        private static PushWorkflowManager _instance;

        private AppControlNamedPipeServer _server = null;
        private WorkflowServicePlugin _servicePlugin = null;

        public static PushWorkflowManager Instance
        {
            get
            {
                // The single instance is created on first access. The constructor is private, so
                // this property is the only way to get an instance.
                _instance = _instance ?? new PushWorkflowManager();
                return _instance;
            }
        }

        private PushWorkflowManager()
        {
        }

        public void Initialize()
        {
            if (_server == null)
            {
                var dataStoreService = Mvx.Resolve<IDataStoreService>();
                _servicePlugin = new WorkflowServicePlugin(dataStoreService.GetWorkflowDataDirectory());
                _server = new AppControlNamedPipeServer(WorkflowPipeName, isClearPipes: true);
                _server.RegisterServicePlugin(WorkflowServicePluginNumber, _servicePlugin);
                _server.StartServer();
            }
        }

        public void Terminate()
        {
            if (_server != null)
            {
                _server.StopServer();
                _server.UnregisterServicePlugin(WorkflowServicePluginNumber);

                // Clearing _server is what lets a later Initialize build a new server.
                _server = null;
                if (_servicePlugin != null)
                {
                    _servicePlugin.Dispose();
                    _servicePlugin = null;
                }
            }
        }
    }
}
