/*
 * Enumerations of the error kinds reported by each area: print preview, printing, scanning,
 * opening documents, drives, file names, devices search, workflow names, workflow storage, device
 * setup, scan actions and push scans. Members take implicit values counting from 0 in declared
 * order.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 印刷プレビューのエラー
    /// </summary>
    public enum PrintPreviewError
    {
        GenericPrintPreviewError,
    }

    /// <summary>
    /// 印刷のエラー
    /// </summary>
    public enum PrintError
    {
        GenericPrintError,
        PrintPaperJamError,
        MemoryFullError,
        /// <summary>
        /// This is a different type from ScanError's member of the same name, with its own value: 3
        /// here and 6 in ScanError.
        /// </summary>
        JobCanceledError,
        ConnectionFailureError,
        NetworkUnavailableError,
        USBDeviceUnreachableError,
        NetworkDeviceUnreachableError,
        AppCapabilityGenericError,
    }

    /// <summary>
    /// スキャンのエラー
    /// </summary>
    public enum ScanError
    {
        /// <summary>
        /// Values are implicit, so inserting a member shifts every later value; for example, a new
        /// entry after GenericScanError would make JobCanceledError 7.
        /// </summary>
        GenericScanError,
        ScanPaperJamError,
        ScanPaperJamBusPowerError,
        ScanEmbossedCardError,
        ScanCardJamError,
        ScanCardJamBusPowerError,
        JobCanceledError,
        ConnectionFailureError,
        NetworkUnavailableError,
        USBDeviceUnreachableError,
        NetworkDeviceUnreachableError,
        NoPaperError,
        TimeoutError,
        AppCapabilityGenericError,
        ScanAllBlankError,
        PageSizeExceedMaximumError,
        BufferFullError,
        CannotScanLongPaper,
        WrongSwitch,
        SetInBothError,
        NoCardError,
        SetAutoscanError,
        PaperJamOrToolong,
        TooLargeDocumentForDuplex,
        CardTrayClosed,
        CardTrayOpen,
        CoverOpened,
        BatteryInsufficientCurrent,
        TooMuchDocInYoudouTray,
        MessageSecureScanAccountLockError,
        MessageSecureScanOSError,
    }

    /// <summary>
    /// 文書を開く時のエラー
    /// </summary>
    public enum DocumentError
    {
        RestrictedDocumentPrintingNotAllowed,
        DocumentProtectedPasswordIncorrect,
        DocumentProtectedPdfTypeNotSupported,
    }

    /// <summary>
    /// ドライブのエラー
    /// </summary>
    public enum DriveError
    {
        DriveNotReady,
    }

    /// <summary>
    /// ファイル名のエラー
    /// </summary>
    public enum FileNameError
    {
        /// <summary>
        /// None is 0, so a default value means the file name has no error.
        /// </summary>
        None,
        EmptyFileName,
        FileNameTooLong,
        UnusableCharacter,
    }

    /// <summary>
    /// デバイス検索のエラー
    /// </summary>
    public enum DeviceSearchError
    {
        DeviceNotFound,
    }

    /// <summary>
    /// ワークフロー名のエラー
    /// </summary>
    public enum WorkflowNameError
    {
        /// <summary>
        /// None is 0, so a default value means the workflow name has no error.
        /// </summary>
        None,
        UnusableCharacter,
    }

    /// <summary>
    /// ワークフローの保存と読み込みのエラー
    /// </summary>
    public enum WorkflowError
    {
        Read,
        Save,
        Delete,
    }

    /// <summary>
    /// デバイスの設定のエラー
    /// </summary>
    public enum SetupError
    {
        GenericError,
        DeviceUnreachable,
        CancelUAC,
        DeviceConfirmation,
    }

    /// <summary>
    /// スキャン後のアクションのエラー
    /// </summary>
    public enum ScanActionError
    {
        OutputFolderDisable,
    }

    /// <summary>
    /// プッシュスキャンのエラー
    /// </summary>
    public enum PushScanError
    {
        UnSupportedParameterPassed,
    }
}
