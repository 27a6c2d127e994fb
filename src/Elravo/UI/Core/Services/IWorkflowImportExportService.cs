/*
 * Handles workflow import and export. It decides whether a workflow should be imported for a
 * device, checks the stored settings to see whether it already was, updates an imported workflow
 * from a file, and updates a workflow for export.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ワークフローのインポートとエクスポート
    /// </summary>
    public interface IWorkflowImportExportService
    {
        bool ShouldImportWorkflow(DeviceInfoCapability deviceInfo, Workflow workflow);

        /// <summary>
        /// Takes both setting stores, the XML one and the plain one, to compare the workflow with
        /// what is already stored.
        /// </summary>
        bool IsAlreadyImported(DeviceInfoCapability deviceInfo, ISettingStoreToXMLService settingStoreToXMLService, ISettingStoreService settingStoreService, Workflow workflow);

        ImportWorkflowResult UpdateImportWorkflow(DeviceInfoCapability deviceInfo, Workflow workflow, IFile file);

        Workflow UpdateExportWorkflow(Workflow workflow, bool isPushWorkflow);
    }
}
