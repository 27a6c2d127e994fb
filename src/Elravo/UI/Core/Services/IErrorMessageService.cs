/*
 * Declares the lookup that turns error values from printing, scanning, file handling, device
 * search, workflows, setup and cloud uploads into ErrorInfo objects for display. Most overloads of
 * GetErrorInfo take a single error enum. The operation-named methods that take an
 * ElravoCoreErrorCode also take the device's DeviceInfoCapability, so the same core code is looked
 * up once per operation with the device as a further input. A few methods take no arguments and
 * are named for one specific situation.
 */
using System;
using System.Collections.Generic;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Error;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.ViewModels.OptionSettingDialog;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// エラーに出すメッセージ
    /// </summary>
    public interface IErrorMessageService
    {
        /// <summary>
        /// Overloads are chosen at compile time by the static type of the error argument, so
        /// passing a variable of the wrong enum type selects a different mapping.
        /// </summary>
        ErrorInfo GetErrorInfo(PrintPreviewError printPreviewError);
        ErrorInfo GetErrorInfo(PrintError printError);
        ErrorInfo GetErrorInfo(ScanError scanError);
        ErrorInfo GetErrorInfo(DocumentError documentError);
        ErrorInfo GetErrorInfo(DriveError driveError);
        /// <summary>
        /// The extra invalid characters arrive as a Func, so the caller provides them when the
        /// lookup runs; this mirrors the additionalInvalidChars parameter of
        /// INameValidationService.ValidateFileName.
        /// </summary>
        ErrorInfo GetErrorInfo(FileNameError fileNameError, Func<char[]> additionalInvalidChar);
        /// <summary>
        /// The connection type is passed with the search error because it is an input to the lookup
        /// alongside the error itself.
        /// </summary>
        ErrorInfo GetErrorInfo(ConnectionType connectionType, DeviceSearchError deviceSearchError);
        ErrorInfo GetErrorInfo(WorkflowNameError workflowNameError);
        ErrorInfo GetErrorInfo(WorkflowError workflowError);
        ErrorInfo GetErrorInfo(SetupError setupError);
        /// <summary>
        /// This method and the ones that follow share the signature (ElravoCoreErrorCode,
        /// DeviceInfoCapability) and differ only by operation, so choose the method that matches
        /// the operation that failed.
        /// </summary>
        ErrorInfo GetCopyErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetScanErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetScanCapabilityErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetPrintErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetPrintCapabilityErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        /// <summary>
        /// An overload of this name that takes a FileSystemError appears further down; the two are
        /// told apart only by argument type.
        /// </summary>
        ErrorInfo GetSaveFileToLocalErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetSaveFileToCloudErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetOpenByApplicationErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetSendEmailErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetSendEmailGenericErrorInfo();
        /// <summary>
        /// Returns a ConfirmDialogErrorInfo rather than an ErrorInfo, and it takes the
        /// IDisplayStringService from the caller instead of obtaining one itself.
        /// </summary>
        ConfirmDialogErrorInfo GetWorkflowConfirmDialogErrorInfo(WorkflowMode workflowMode, IDisplayStringService displayStringService);
        ErrorInfo GetSaveFileToLocalErrorInfo(FileSystemError fileSystemError);
        ErrorInfo GetSaveExportFileErrorInfo(FileSystemError fileSystemError);
        ErrorInfo GetNumberOfCopiesIsZeroErrorInfo();
        /// <summary>
        /// Unlike its neighbours, this returns a bare string rather than an ErrorInfo.
        /// </summary>
        string GetNoDocumentSelectedMessage();
        ErrorInfo GetErrorInfo(ScanActionError scanActionError);
        ErrorInfo GetErrorInfo(PushScanError pushScanError);
        /// <summary>
        /// Each inner sequence is one conflicting combination of print settings, given as key/value
        /// pairs, and the outer sequence holds every such combination.
        /// </summary>
        ErrorInfo GetExclusivePrintSettingErrorInfo(IEnumerable<IEnumerable<KeyValuePair<string, string>>> invalidSettingCombinationList);
        ErrorInfo GetPushScanSettingErrorInfo();
        ErrorInfo GetPushScanSettingDenyClosingErrorInfo();
        ErrorInfo GetAppNotExistsError();
        ErrorInfo GetPushScanUnsupportedParameterPassed();
        /// <summary>
        /// The error kind is an enum nested inside OptionSettingViewModelBase.
        /// </summary>
        ErrorInfo GetOptionSettingError(OptionSettingViewModelBase.OptionSettingErrorType errorType);
        /// <summary>
        /// Here the error code is a string, not an ElravoCoreErrorCode. The panel type defaults to
        /// DefaultPannel and the one-line-model flag defaults to false when omitted.
        /// </summary>
        ErrorInfo GetSetupServiceErrorInfo(string errorCode, bool isLedModel, IDisplayStringService displayStringService, DeviceInfoCapability.Types.BolAuthPanelType bolAuthPanelType = DeviceInfoCapability.Types.BolAuthPanelType.DefaultPannel, bool isELLELLeOneLineModel = false);
        /// <summary>
        /// isUpload is part of the lookup, so the same core code can be reported differently for an
        /// upload than for other SharePoint calls.
        /// </summary>
        ErrorInfo GetSharePointError(ElravoCoreErrorCode errorCode, bool isUpload, DeviceInfoCapability deviceInfo);
        /// <summary>
        /// This method has no Get prefix but follows the same (code, device) pattern as the methods
        /// around it.
        /// </summary>
        ErrorInfo FirmwareUpdateErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetSaveFileToFTPServerErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetMetadataAreaSpecifyingErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetSeparationSettingErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetSaveFileToSharePointOnlineErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
        ErrorInfo GetSendToEmailErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo);
    }
}
