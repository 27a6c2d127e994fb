// Stand-in for the maker's error codes (Elravo.Common.Error): the codes the program names, and the
// function each belongs to (told by its name).
using System;
using System.Linq;

namespace Elravo.Common.Error
{
    public enum ElravoCoreErrorCode
    {
        ERROR_NONE = 0x28FFFF,
        Success = ERROR_NONE,
        AbandonChangesII,
        AppAuthCancelError,
        AppAuthTokenExpireError,
        AppAuthenticationError,
        AppCommunicationError,
        AppEmailInternetError,
        AppEmailInvaildFtpaddressError,
        AppNotEnoughCapacityError,
        AppOpenApplicationNotExistsError,
        AppProxyAuthenticationError,
        AppProxyConnectionError,
        AppSaveDevicePageSketchFailureError,
        AppSaveDirectoryNotFoundError,
        AppSaveFtpServerConnectionError,
        AppSaveIndexWriteFailureError,
        AppSaveInvaildFtpIpAddressError,
        AppSaveInvaildLoginCredentialsError,
        AppSavePathTooLongError,
        AppSaveProxyConnectionError,
        AppSaveScanDataAndIndexWriteFailureError,
        AppSaveSendEmailInternalServerError,
        AppSaveSendsharepointonlineInternalServerError,
        AppSaveUnauthorizedAccessError,
        AppServerAccessError,
        AppSharePointEmptyUrlError,
        AppUploadDupicateFilenameError,
        AppUploadFileSizeLimitExceedError,
        CapabilityScanUnsupportedImageSizeError,
        DeviceAllblankError,
        DeviceBadDeviceModel,
        DeviceBadDeviceStatus,
        DeviceCarePaperJamError,
        DeviceCareScanBufferFullError,
        DeviceChangeInitialPasswordError,
        DeviceConflictBusScanError,
        DeviceCopyBlackOnly,
        DeviceCopyCannotReplaceCartridgeError,
        DeviceCopyCartridgeUnknownError,
        DeviceCopyCoverOpen,
        DeviceCopyMemoryFullError,
        DeviceCopyNoCartridgeError,
        DeviceCopyNoPaperError,
        DeviceCopyPaperJamError,
        DeviceCopyStatusUnknown,
        DeviceCopyWrongPaperSizeError,
        DeviceCoverOpen,
        DeviceDataCapacityOverError,
        DeviceDuplicateMetadataError,
        DeviceEmbossedCardJamBusPowerError,
        DeviceEmbossedCardJamError,
        DeviceEmbossedCardTrayClosed,
        DeviceEmbossedCardTrayOpen,
        DeviceErrorDeviceAccessFailed,
        DeviceErrorServerAccessFailed,
        DeviceErrorSnmpAccessFailed,
        DeviceErrorSnmpDisabled,
        DeviceFirmwareUpdateInternalError,
        DeviceInsertBlankSheetError,
        DeviceIsDemoModeError,
        DeviceNetworkUnreachableError,
        DeviceNoCardError,
        DeviceNoPaperError,
        DeviceNoWifiUnavailableError,
        DeviceNotSupportedLongPaper,
        DevicePaperJamBatteryUnacceptableCurrent,
        DevicePaperJamError,
        DevicePaperJamOrToolong,
        DevicePaperJamTooMuchDocInYoudouTray,
        DevicePaperJamWithBusPowerError,
        DevicePrintJobCanceledError,
        DevicePrintMemoryFullError,
        DevicePrintNetworkUnreachableError,
        DevicePrintNoWifiUnavailableError,
        DevicePrintPaperJamError,
        DevicePrintUsbConnectionFailedError,
        DeviceScanBusError,
        DeviceScanBusjobError,
        DeviceScanStoppedWhileSeparation,
        DeviceSecureScanAccountLockError,
        DeviceSecureScanOSNotSupportedError,
        DeviceSkipBlankPageSettingError,
        DeviceTooLargeDocumentForDuplex,
        DeviceUnsupportedParameterPassed,
        DeviceUsbConnectionFailedError,
        DeviceUsbUnreachableError,
        DeviceWrongPassword,
        ERROR_DEVICE_NOT_FOUND,
        ERROR_DEV_FIRMUPDATE_OK,
        ERROR_DEV_NEED_UPDATE,
        ERROR_DEV_NO_NEED_UPDATE,
        ERROR_DEV_SETUP_BUSY,
        ERROR_DEV_SETUP_INITIALPASSWORD,
        ERROR_DEV_SETUP_INVALIDPASSWORD,
        ERROR_DEV_SETUP_SNMP,
        ERROR_DEV_SETUP_SUCCEED,
        ERROR_NOT_INIT,
        ElravoCoreErrorGWAccessCreateDirectoryFailed,
        UAI_FOLDER_ACCESSIBILITY_ERROR_DIR_USED = ElravoCoreErrorGWAccessCreateDirectoryFailed,
        ElravoCoreErrorGeneric,
        ElravoCoreErrorPSAuthentication,
        UAI_DF_ACCESSIBILITY_ERROR_WRITE = ElravoCoreErrorPSAuthentication,
        ElravoCoreErrorUIAppNotExists,
        UCA_PROFILEANALYZER_ERROR_APP_NOT_FOUND = ElravoCoreErrorUIAppNotExists,
        ElravoCoreErrorWFCancelResult,
        ACCEPT_JOB_CANCEL_BY_USER = ElravoCoreErrorWFCancelResult,
        OPEN_WARN_INDIVIDUAL,
        SAVEFORLOCAL_ERROR_OUTPUT_DEVICE_NOT_READY,
        SAVEFORLOCAL_ERROR_OUTPUT_FS_LIMIT,
        SAVEFORLOCAL_ERROR_OUTPUT_FS_UNKNOWN_DRIVE,
        SAVEFORLOCAL_ERROR_OUTPUT_UNKNOWN_DEVICE,
        SAVE_WARN_INDIVIDUAL,
        SCAN_WARN_INDIVIDUAL,
        SEND_WARN_INDIVIDUAL,
        UNEXPECTED_ERROR,
    }

    /// <summary>The function an error code belongs to.</summary>
    public enum FunctionCode
    {
        GeneralError,
        Scan,
        SaveFile,
        SendEmail,
        OpenByApp,
        Workflow,
        Acceptor = Workflow,
    }

    /// <summary>The functions under the names the program gives them.</summary>
    public static class ElravoFunctionCode
    {
        public const FunctionCode ElravoCoreFunctionWF = FunctionCode.Workflow;
        public const FunctionCode ACCEPTOR_WF = FunctionCode.Acceptor;
    }

    public static class ElravoCoreErrorCodeExtensions
    {
        /// <summary>
        /// The function of an error code, told by the names of its value (one of them names a
        /// function, whichever spelling the caller used); the local save's file system errors are general errors.
        /// </summary>
        public static FunctionCode GetFunctionCode(this ElravoCoreErrorCode errorCode)
        {
            return Enum.GetNames(typeof(ElravoCoreErrorCode)).Where(name => Enum.Parse(typeof(ElravoCoreErrorCode), name).Equals(errorCode))
                .Select(FunctionOf).FirstOrDefault(function => function != FunctionCode.GeneralError);
        }

        private static FunctionCode FunctionOf(string name)
        {
            bool Starts(params string[] prefixes) => prefixes.Any(p => name.StartsWith(p, StringComparison.Ordinal));
            if (Starts("SCAN_", "Device", "Capability")) return FunctionCode.Scan;
            if (Starts("SAVE_", "AppSave")) return FunctionCode.SaveFile;
            if (Starts("SEND_", "AppEmail")) return FunctionCode.SendEmail;
            if (Starts("OPEN_", "AppOpen", "UCA_")) return FunctionCode.OpenByApp;
            if (Starts("ElravoCoreErrorWF")) return FunctionCode.Workflow;
            if (Starts("ACCEPT_")) return FunctionCode.Acceptor;
            return FunctionCode.GeneralError;
        }
    }
}
