/*
 * Maps setting values, workflow parts, device states and cloud services to icons. Every method
 * except ExtractAssociatedIcon and GetExternalAppIcon returns a string; those two return an
 * untyped object. Get is overloaded by parameter type. Workflow backgrounds, frames, marks and
 * output job icons each come in a plain variant and a Managed variant.
 */
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ValueObjects.WorkflowHandling;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 設定値や画面の項目のアイコン
    /// </summary>
    public interface IDisplayIconService
    {
        string Get(PrintMediaType mediaType);
        string Get(MediaSize mediaSize);
        string GetBorderless(bool borderless);
        string Get(LayoutType layoutType);
        string Get(Duplex duplex);
        string GetCardSlotDuplexON();
        string Get(PrintColor printColorType);
        string Get(PrintQualityType printQualityType);
        string Get(PrintInputTray printInputTray);
        string Get(PrintOutputBin printOutputBin);
        string Get(ScanAction action);
        string Get(ScanActionMulti actionMulti);
        string Get(UIDocumentSize documentSize);
        string Get(ScanColorType scanColorType);
        string Get(Resolution resolution);
        string GetWorkflowBackground();
        string GetManagedWorkflowBackground();
        /// <summary>
        /// GetWorkflowAction and GetWorkflowActionIcon take the same WorkflowActionType, so these
        /// are two separate lookups for the same value.
        /// </summary>
        string GetWorkflowAction(WorkflowActionType action);
        /// <summary>
        /// Picks the output job icon by a job ID string rather than by an enum.
        /// </summary>
        string GetWorkflowOutputJobIcon(string jobId);
        string GetManagedWorkflowOutputJobIcon(string jobId);
        string GetWorkflowActionIcon(WorkflowActionType type);
        string GetWorkflowFrame(WorkflowIconFrameType type);
        string GetManagedWorkflowFrame(WorkflowIconFrameType type);
        string GetWorkflowMark(WorkflowIconMarkType type);
        string GetManagedWorkflowMark(WorkflowIconMarkType type);
        string Get(DeviceStatusType deviceStatusType);
        string GetCloudLargeIcon(CloudServiceType serviceType);
        string GetCloudManagedIcon(CloudServiceType serviceType);
        string GetCloudManagedSmallSymbolIcon(CloudServiceType serviceType);
        /// <summary>
        /// Takes a file path and returns an object, so the caller casts it to the image type it
        /// uses.
        /// </summary>
        object ExtractAssociatedIcon(string filePath);
        object GetExternalAppIcon(ExternalAppSetting setting);
        string GetColorIcon(string colorShortName);
        string GetStatusLargeIcon(DeviceStatusType type);
        /// <summary>
        /// Picks one icon from the layout and its orientation together.
        /// </summary>
        string Get(CopyLayout pagelayout, CopyLayoutOrientation layoutOrientation);
        string Get(CopyRemoveBackgroundMono removeBackgroundMono);
        string Get(CopyRemoveBackgroundColor removeBackgroundColor);
        string Get(CopySelection5 density);
        string Get(CopyQuality quality);
        string Get(CopyPaperType paperType);
        string Get(CopyPaperSize paperSize);
        string Get(WorkflowGuidanceDialogViewModel.WorkflowGuidancePage page);
        string Get(WorkflowGuidanceDialogViewModel.ContentType contentType);
        /// <summary>
        /// Takes the nested DeviceCategory of DeviceInfoCapability to choose the machine setting
        /// button icon.
        /// </summary>
        string GetMachineSettingButtonIcon(DeviceInfoCapability.Types.DeviceCategory category);
    }
}
