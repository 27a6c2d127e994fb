/*
 * Turns error values into ErrorInfo pairs of message and title text, or into
 * ConfirmDialogErrorInfo for unsaved-workflow prompts, mostly by reading strings from
 * Properties.Resources. There are two layers. The GetErrorInfo overloads each map one UI-level
 * enum (ScanError, PrintError, DocumentError and others) to resource text. The methods that take
 * an ElravoCoreErrorCode and a DeviceInfoCapability first call
 * ErrorLogInformation.UploadErrorLogIfNeeded, then either pick resources directly or translate the
 * code into a UI enum and delegate to the matching overload. Setup-service errors arrive as
 * strings, are matched against a static read-only table of resource key names with prefix and
 * naming-convention fallbacks, and are resolved through an IDisplayStringService the caller passes
 * in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Error;
using Elravo.UI.Core;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.OptionSettingDialog;
using Elravo.UI.Wpf.Properties;

using MvvmCross.Platform;
using System.Globalization;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Error message service.
    /// </summary>
    public class ErrorMessageService : IErrorMessageService
    {
        #region Print Preview

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="PrintPreviewError"/>.
        /// </summary>
        /// <param name="printPreviewError">The PrintPreviewError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(PrintPreviewError printPreviewError)
        {
            // Both strings start empty, so any PrintPreviewError other than
            // GenericPrintPreviewError yields an ErrorInfo whose message and title are empty
            // strings rather than null.
            string message = string.Empty;
            string title = string.Empty;

            if (printPreviewError == PrintPreviewError.GenericPrintPreviewError)
            {
                title = Properties.Resources.PRT_GENERIC_PRINT_PREVIEW_ERROR_TITLE;
                message = Properties.Resources.PRT_GENERIC_PRINT_PREVIEW_ERROR_MESSAGE;
            }

            // The ErrorInfo constructor takes the message first and the title second, and the
            // calls in this class pass them in that order. A new branch that swapped the arguments
            // would put title text in the message slot.
            return new ErrorInfo(message, title);
        }
        #endregion

        #region Print

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="PrintError"/>.
        /// </summary>
        /// <param name="printError">The PrintError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(PrintError printError)
        {
            // GetPrintErrorInfo and GetPrintCapabilityErrorInfo both reach this overload after
            // translating a core error code into a PrintError. The cases here therefore define the
            // text shown on both of those paths.
            string message = string.Empty;
            string title = string.Empty;

            // Each case assigns one message resource and one title resource. None of them combine
            // several resources, unlike some of the scan cases.
            switch (printError)
            {
                case PrintError.PrintPaperJamError:
                    message = Properties.Resources.PRT_PAPER_JAM_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_PAPER_JAM_ERROR_TITLE;
                    break;

                case PrintError.MemoryFullError:
                    message = Properties.Resources.PRT_MEMORY_FULL_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_MEMORY_FULL_ERROR_TITLE;
                    break;

                case PrintError.JobCanceledError:
                    message = Properties.Resources.PRT_JOB_CANCELED_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_JOB_CANCELED_ERROR_TITLE;
                    break;

                case PrintError.ConnectionFailureError:
                    message = Properties.Resources.PRT_CONNECTION_FAILURE_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_CONNECTION_FAILURE_ERROR_TITLE;
                    break;

                case PrintError.NetworkUnavailableError:
                    message = Properties.Resources.PRT_NETWORK_UNAVAILABLE_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_NETWORK_UNAVAILABLE_ERROR_TITLE;
                    break;

                case PrintError.USBDeviceUnreachableError:
                    message = Properties.Resources.PRT_USB_DEVICE_UNREACHABLE_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_USB_DEVICE_UNREACHABLE_ERROR_TITLE;
                    break;

                case PrintError.NetworkDeviceUnreachableError:
                    message = Properties.Resources.PRT_NETWORK_DEVICE_UNREACHABLE_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_NETWORK_DEVICE_UNREACHABLE_ERROR_TITLE;
                    break;

                // AppCapabilityGenericError uses the same APP_ capability resources as the
                // ScanError overload. Print and scan capability failures therefore show identical
                // text.
                case PrintError.AppCapabilityGenericError:
                    message = Properties.Resources.APP_CAPABILITY_GENERIC_ERROR_MESSAGE;
                    title = Properties.Resources.APP_CAPABILITY_GENERIC_ERROR_TITLE;
                    break;

                // The default covers GenericPrintError, which GetPrintErrorInfo returns for
                // unmapped codes, and any other PrintError value not listed above.
                default:
                    message = Properties.Resources.PRT_GENERIC_PRINT_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_GENERIC_PRINT_ERROR_TITLE;
                    break;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region Scan

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="ScanError"/>.
        /// </summary>
        /// <param name="scanError">The ScanError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(ScanError scanError)
        {
            // This overload is where GetScanErrorInfo and GetScanCapabilityErrorInfo end up. Each
            // case picks one message and one title resource, and a few build the message from two
            // resources placed on separate lines.
            string message = string.Empty;
            string title = string.Empty;

            // Several distinct ScanError values share a title resource here while keeping their
            // own messages. Changing a shared title resource changes the heading for all of them.
            switch (scanError)
            {
                case ScanError.ScanPaperJamError:
                    message = Properties.Resources.SCN_SCAN_PAPER_JAM_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_SCAN_PAPER_JAM_ERROR_TITLE;
                    break;
                // Bus-power jam shows the plain paper-jam message, then a bus-power line after
                // Environment.NewLine (CR LF on Windows), under the ordinary paper-jam title.
                case ScanError.ScanPaperJamBusPowerError:
                    message = Properties.Resources.SCN_SCAN_PAPER_JAM_ERROR_MESSAGE + Environment.NewLine + Properties.Resources.SCN_SCAN_PAPER_USING_BUSPOWER_MESSAGE;
                    title = Properties.Resources.SCN_SCAN_PAPER_JAM_ERROR_TITLE;
                    break;
                // GetScanErrorInfo chooses this case for paper-jam codes when the device table
                // says the model should show the embossed-card note. The note is appended after
                // the jam message, and the title is the same one used for a plain paper jam.
                case ScanError.ScanEmbossedCardError:
                    message = Properties.Resources.SCN_SCAN_PAPER_JAM_ERROR_MESSAGE + Environment.NewLine + Properties.Resources.SCN_SCAN_EMBOSSED_CARD_MESSAGE;
                    title = Properties.Resources.SCN_SCAN_PAPER_JAM_ERROR_TITLE;
                    break;
                case ScanError.ScanCardJamError:
                    message = Properties.Resources.SCN_SCAN_CARD_JAM_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_SCAN_CARD_JAM_ERROR_TITLE;
                    break;
                // This is the card-jam version of the bus-power case: the card-jam message, a line
                // break, then the card bus-power line, under the card-jam title.
                case ScanError.ScanCardJamBusPowerError:
                    message = Properties.Resources.SCN_SCAN_CARD_JAM_ERROR_MESSAGE + Environment.NewLine + Properties.Resources.SCN_SCAN_CARD_USING_BUSPOWER_MESSAGE;
                    title = Properties.Resources.SCN_SCAN_CARD_JAM_ERROR_TITLE;
                    break;
                // The scan cancel, connection and unreachable cases use SCN_ resources that
                // parallel the PRT_ ones in the PrintError overload. The two sets are separate, so
                // editing one does not change the other.
                case ScanError.JobCanceledError:
                    message = Properties.Resources.SCN_JOB_CANCELED_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_JOB_CANCELED_ERROR_TITLE;
                    break;
                case ScanError.ConnectionFailureError:
                    message = Properties.Resources.SCN_CONNECTION_FAILURE_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_CONNECTION_FAILURE_ERROR_TITLE;
                    break;
                case ScanError.NetworkUnavailableError:
                    message = Properties.Resources.SCN_NETWORK_UNAVAILABLE_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_NETWORK_UNAVAILABLE_ERROR_TITLE;
                    break;
                case ScanError.USBDeviceUnreachableError:
                    message = Properties.Resources.SCN_USB_DEVICE_UNREACHABLE_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_USB_DEVICE_UNREACHABLE_ERROR_TITLE;
                    break;
                case ScanError.NetworkDeviceUnreachableError:
                    message = Properties.Resources.SCN_NETWORK_DEVICE_UNREACHABLE_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_NETWORK_DEVICE_UNREACHABLE_ERROR_TITLE;
                    break;
                case ScanError.NoPaperError:
                    message = Properties.Resources.SCN_NO_PAPER_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_NO_PAPER_ERROR_TITLE;
                    break;
                case ScanError.TimeoutError:
                    message = Properties.Resources.SCN_TIMEOUT_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_TIMEOUT_ERROR_TITLE;
                    break;
                // This is the shared capability text, the same pair the PrintError overload uses
                // for its AppCapabilityGenericError.
                case ScanError.AppCapabilityGenericError:
                    message = Properties.Resources.APP_CAPABILITY_GENERIC_ERROR_MESSAGE;
                    title = Properties.Resources.APP_CAPABILITY_GENERIC_ERROR_TITLE;
                    break;
                case ScanError.ScanAllBlankError:
                    message = Properties.Resources.SCN_ALLBLANK_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_ALLBLANK_ERROR_TITLE;
                    break;
                // PageSizeExceedMaximumError and BufferFullError share the memory-full title but
                // use different messages. GetScanErrorInfo chooses between them by model when it
                // receives DeviceCareScanBufferFullError.
                case ScanError.PageSizeExceedMaximumError:
                    message = Properties.Resources.SCN_MEMORY_FULL_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_MEMORY_FULL_ERROR_TITLE;
                    break;
                case ScanError.BufferFullError:
                    message = Properties.Resources.SCN_MEMORY_FULL_ERROR_MESSAGE2;
                    title = Properties.Resources.SCN_MEMORY_FULL_ERROR_TITLE;
                    break;
                // From here on, several cases pair a specific message with the generic scan title
                // instead of a dedicated title resource.
                case ScanError.CannotScanLongPaper:
                    message = Properties.Resources.SCN_CANNOT_SCAN_LONGPAPER;
                    title = Properties.Resources.SCN_SCAN_GENERIC_ERROR_TITLE;
                    break;
                case ScanError.WrongSwitch:
                    message = Properties.Resources.SCN_WRONG_SWITCH_ERROR;
                    title = Properties.Resources.SCN_SCAN_GENERIC_ERROR_TITLE;
                    break;
                case ScanError.SetInBothError:
                    message = Properties.Resources.SCN_SET_IN_BOTH_ERROR;
                    title = Properties.Resources.SCN_SCAN_GENERIC_ERROR_TITLE;
                    break;
                case ScanError.NoCardError:
                    message = Properties.Resources.SCN_NO_CARD_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_NO_CARD_ERROR_TITLE;
                    break;
                case ScanError.SetAutoscanError:
                    message = Properties.Resources.SCN_SET_AUTOSCAN_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_SCAN_GENERIC_ERROR_TITLE;
                    break;
                // GetScanErrorInfo reaches this case from DevicePaperJamOrToolong. It also reaches
                // it from the plain paper-jam codes when the model does not want the embossed-card
                // note.
                case ScanError.PaperJamOrToolong:
                    message = Properties.Resources.SCN_SCAN_PAPER_JAM_OR_TOOLONG_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_SCAN_PAPER_JAM_OR_TOOLONG_ERROR_TITLE;
                    break;
                case ScanError.TooLargeDocumentForDuplex:
                    message = Properties.Resources.SCN_TOOLARGEDOCUMENT_FOR_DUPLEX_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_TOOLARGEDOCUMENT_FOR_DUPLEX_ERROR_TITLE;
                    break;
                case ScanError.CardTrayClosed:
                    message = Properties.Resources.SCN_CARDTRAY_CLOSE_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_CARDTRAY_CLOSE_ERROR_TITLE;
                    break;
                case ScanError.CardTrayOpen:
                    message = Properties.Resources.SCN_CARDTRAY_OPEN_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_CARDTRAY_OPEN_ERROR_TITLE;
                    break;
                case ScanError.CoverOpened:
                    message = Properties.Resources.SCN_COVER_OPEN_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_COVER_OPEN_ERROR_TITLE;
                    break;
                case ScanError.BatteryInsufficientCurrent:
                    message = Properties.Resources.SCN_BATTERY_INSUFFICIENT_CURRENT_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_BATTERY_INSUFFICIENT_CURRENT_ERROR_TITLE;
                    break;
                case ScanError.TooMuchDocInYoudouTray:
                    message = Properties.Resources.SCN_TOOMUCHDOC_IN_YOUDOU_TRAY_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_SCAN_GENERIC_ERROR_TITLE;
                    break;
                case ScanError.MessageSecureScanAccountLockError:
                    message = Properties.Resources.SCN_SECURESCAN_ACCOUNTLOCK_ERROR;
                    title = Properties.Resources.SCN_SCAN_GENERIC_ERROR_TITLE;
                    break;
                case ScanError.MessageSecureScanOSError:
                    message = Properties.Resources.SCN_SECURESCAN_OS_ERROR;
                    title = Properties.Resources.SCN_SCAN_GENERIC_ERROR_TITLE;
                    break;

                // The default supplies the generic scan pair. GetScanErrorInfo sends
                // GenericScanError and every core code it does not map explicitly to this case.
                default:
                    message = Properties.Resources.SCN_SCAN_GENERIC_ERROR_MESSAGE;
                    title = Properties.Resources.SCN_SCAN_GENERIC_ERROR_TITLE;
                    break;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region Document

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="DocumentError"/>.
        /// </summary>
        /// <param name="documentError">The DocumentError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(DocumentError documentError)
        {
            // title and message are declared without initial values. The compiler therefore
            // requires every branch, including default, to assign both, and a new case that
            // forgets one will not build.
            string title, message;

            switch (documentError)
            {
                case DocumentError.RestrictedDocumentPrintingNotAllowed:
                    message = Properties.Resources.PRT_PRINT_RESTRICTED_DOCUMENT_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_PRINT_RESTRICTED_DOCUMENT_ERROR_TITLE;
                    break;
                // Both protected-document cases fall through to one shared pair. A wrong password
                // and an unsupported protected PDF type show identical text.
                case DocumentError.DocumentProtectedPasswordIncorrect:
                case DocumentError.DocumentProtectedPdfTypeNotSupported:
                    message = Properties.Resources.PRT_DOCUMENT_PROTECTED_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_DOCUMENT_PROTECTED_ERROR_TITLE;
                    break;
                // Any other DocumentError, including general open failures, gets the document-open
                // pair.
                default:
                    message = Properties.Resources.PRT_DOCUMENT_OPEN_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_DOCUMENT_OPEN_ERROR_TITLE;
                    break;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region Drive

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="DriveError"/>.
        /// </summary>
        /// <param name="driveError">The DriveError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(DriveError driveError)
        {
            // The title is fixed before the check. A value other than DriveNotReady still gets the
            // drive-not-ready title, paired with an empty message.
            string title = Properties.Resources.APP_DRIVE_NOT_READY_ERROR_TITLE;
            string message;

            if (driveError == DriveError.DriveNotReady)
            {
                message = Properties.Resources.APP_DRIVE_NOT_READY_ERROR_MESSAGE;
            }
            else
            {
                message = string.Empty;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region File name validation

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="FileNameError"/>.
        /// </summary>
        /// <param name="fileNameError">The FileNameError.</param>
        /// <param name="additionalInvalidChar">Additional invalid char.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(FileNameError fileNameError, Func<char[]> additionalInvalidChar)
        {
            // Title stays empty for every FileNameError; only the message varies by case.
            string title = string.Empty;
            string message;

            switch (fileNameError)
            {
                case FileNameError.EmptyFileName:
                    message = Properties.Resources.SCN_GUIDE_INPUT_FILE_MESSAGE;
                    break;

                case FileNameError.FileNameTooLong:
                    message = Properties.Resources.SCN_FILE_NAME_LENGTH_LIMIT_MESSAGE;
                    break;
                
                // For UnusableCharacter the message is the guide text, a bare \n line feed, then
                // the forbidden characters. The Windows list from resources comes first, and the
                // caller's extra characters are added after it.
                case FileNameError.UnusableCharacter:
                    message = Properties.Resources.SCN_GUIDE_UNUSABLE_CHARACTER_MESSAGE + "\n";
                    var invalidChars = new List<char>();
                    invalidChars.AddRange(Properties.Resources.APP_UNUSABLE_CHARACTER_WIN.ToCharArray());

                    // additionalInvalidChar may be null, in which case only the resource list is
                    // shown. Otherwise the delegate is invoked once, here, when this message is
                    // built.
                    if (additionalInvalidChar != null)
                    {
                        invalidChars.AddRange(additionalInvalidChar());
                    }

                    // Distinct drops repeats, so a character present in both lists appears only
                    // once. For example, a resource list "ab" plus extra characters {'b','c'}
                    // gives the three characters a, b and c after the guide line.
                    message += new string(invalidChars.Distinct().ToArray());
                    break;

                // Any other FileNameError gets an empty message, on top of the empty title.
                default:
                    message = string.Empty;
                    break;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region Device search

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="DeviceSearchError"/>.
        /// </summary>
        /// <param name="connectionType">Connection type.</param>
        /// <param name="deviceSearchError">The DeviceSearchError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(ConnectionType connectionType, DeviceSearchError deviceSearchError)
        {
            // Only the connection type selects the text here. Network and Usb each have their own
            // device-not-found pair, and any other ConnectionType leaves both strings empty.
            string title = string.Empty;
            string message = string.Empty;

            if (connectionType == ConnectionType.Network)
            {
                title = Properties.Resources.DEV_NETWORK_DEVICE_NOT_FOUND_ERROR_TITLE;
                message = Properties.Resources.DEV_NETWORK_DEVICE_NOT_FOUND_ERROR_MESSAGE;
            }
            else if (connectionType == ConnectionType.Usb)
            {
                title = Properties.Resources.DEV_USB_DEVICE_NOT_FOUND_ERROR_TITLE;
                message = Properties.Resources.DEV_USB_DEVICE_NOT_FOUND_ERROR_MESSAGE;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region Workflow

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="WorkflowNameError"/>.
        /// </summary>
        /// <param name="workflowNameError">The WorkflowNameError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(WorkflowNameError workflowNameError)
        {
            string title = string.Empty;
            string message;

            // Only UnusableCharacter produces text. The title is empty in both branches.
            if (workflowNameError == WorkflowNameError.UnusableCharacter)
            {
                // Unlike the file-name case, this message joins the guide text and the Windows
                // character list with a single space instead of a line feed. It also takes no
                // extra characters.
                message = Properties.Resources.WFL_GUIDE_UNUSABLE_CHARACTER_MESSAGE + " " + Properties.Resources.APP_UNUSABLE_CHARACTER_WIN;
            }
            else
            {
                message = string.Empty;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region Workflow

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="WorkflowError"/>.
        /// </summary>
        /// <param name="workflowError">The WorkflowError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(WorkflowError workflowError)
        {
            // Read, Save and Delete each have a dedicated pair. With no default branch, any other
            // WorkflowError returns the initial empty strings.
            string title = string.Empty;
            string message = string.Empty;

            switch (workflowError)
            {
                case WorkflowError.Read:
                    title = Properties.Resources.WFL_READ_WORKFLOW_ERROR_TITLE;
                    message = Properties.Resources.WFL_READ_WORKFLOW_ERROR_MESSAGE;
                    break;
                case WorkflowError.Save:
                    title = Properties.Resources.WFL_SAVE_WORKFLOW_ERROR_TITLE;
                    message = Properties.Resources.WFL_SAVE_WORKFLOW_ERROR_MESSAGE;
                    break;
                case WorkflowError.Delete:
                    title = Properties.Resources.WFL_DELETE_WORKFLOW_ERROR_TITLE;
                    message = Properties.Resources.WFL_DELETE_WORKFLOW_ERROR_MESSAGE;
                    break;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region Setup Device

        /// <summary>
        /// Gets the ErrorInfo of the <see cref="SetupError"/>.
        /// </summary>
        /// <param name="setupError">The SetupError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(SetupError setupError)
        {
            // Unreachable device, cancelled UAC prompt and device confirmation have their own
            // pairs. Everything else gets the generic device pair.
            string title = string.Empty;
            string message = string.Empty;

            switch (setupError)
            {
                case SetupError.DeviceUnreachable:
                    title = Properties.Resources.DEV_SETUP_DEVICE_UNREACHABLE_ERROR_TITLE;
                    message = Properties.Resources.DEV_SETUP_DEVICE_UNREACHABLE_ERROR_MESSAGE;
                    break;
                case SetupError.CancelUAC:
                    title = Properties.Resources.DEV_CANCEL_UAC_ERROR_TITLE;
                    message = Properties.Resources.DEV_CANCEL_UAC_ERROR_MESSAGE;
                    break;
                case SetupError.DeviceConfirmation:
                    title = Properties.Resources.DEV_SETUP_DEVICE_CONFIRMATION_TITLE;
                    message = Properties.Resources.DEV_SETUP_DEVICE_CONFIRMATION_MESSAGE;
                    break;
                // GenericError shares the default branch, so it and any unlisted SetupError both
                // get the DEV_GENERIC pair.
                case SetupError.GenericError:
                default:
                    title = Properties.Resources.DEV_GENERIC_ERROR_TITLE;
                    message = Properties.Resources.DEV_GENERIC_ERROR_MESSAGE;
                    break;
            }

            return new ErrorInfo(message, title);
        }

        #endregion

        #region Copy

        /// <summary>
        /// Gets the copy error info.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="deviceInfo">Device info.</param>
        /// <returns>Copy error info.</returns>
        public ErrorInfo GetCopyErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // Copy codes are mapped straight to resources without passing through a UI enum. Paper
            // jam and memory full reuse the print (PRT_) pairs rather than copy-specific ones.
            string message = string.Empty;
            string title = string.Empty;

            // The upload call runs before the switch, so it happens for every code passed in,
            // whichever branch is then taken.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            switch (errorCode)
            {
                case ElravoCoreErrorCode.DeviceCopyPaperJamError:
                    message = Properties.Resources.PRT_PAPER_JAM_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_PAPER_JAM_ERROR_TITLE;
                    break;
                case ElravoCoreErrorCode.DeviceCopyNoPaperError:
                    message = Properties.Resources.CPY_NO_PAPER_ERROR_MESSAGE;
                    title = Properties.Resources.CPY_NO_PAPER_ERROR_TITLE;
                    break;
                case ElravoCoreErrorCode.DeviceCopyMemoryFullError:
                    message = Properties.Resources.PRT_MEMORY_FULL_ERROR_MESSAGE;
                    title = Properties.Resources.PRT_MEMORY_FULL_ERROR_TITLE;
                    break;
                case ElravoCoreErrorCode.DeviceCopyWrongPaperSizeError:
                    message = Properties.Resources.CPY_WRONG_PAPER_SIZE_ERROR_MESSAGE;
                    title = Properties.Resources.CPY_WRONG_PAPER_SIZE_ERROR_TITLE;
                    break;
                // The no-cartridge, unknown-cartridge and unknown-status cases set only a title;
                // their message is the empty string.
                case ElravoCoreErrorCode.DeviceCopyNoCartridgeError:
                    message = string.Empty;
                    title = Properties.Resources.CPY_NO_INK_ERROR_TITLE;
                    break;
                // The cartridge-replacement case is the only ink-related one here with both a
                // message and a title.
                case ElravoCoreErrorCode.DeviceCopyCannotReplaceCartridgeError:
                    message = Properties.Resources.CPY_REPLACE_INK_ERROR_MESSAGE;
                    title = Properties.Resources.CPY_REPLACE_INK_ERROR_TITLE;
                    break;
                case ElravoCoreErrorCode.DeviceCopyCartridgeUnknownError:
                    message = string.Empty;
                    title = Properties.Resources.CPY_CANTDETECT_CARTRIDGE_ERROR_TITLE;
                    break;
                case ElravoCoreErrorCode.DeviceCopyCoverOpen:
                    message = Properties.Resources.CPY_COVEROPEN_ERROR_MESSAGE;
                    title = Properties.Resources.CPY_COVEROPEN_ERROR_TITLE;
                    break;
                case ElravoCoreErrorCode.DeviceCopyBlackOnly:
                    message = Properties.Resources.CPY_BLACKONLY_ERROR_MESSAGE;
                    title = Properties.Resources.CPY_BLACKONLY_ERROR_TITLE;
                    break;
                case ElravoCoreErrorCode.DeviceCopyStatusUnknown:
                    message = string.Empty;
                    title = Properties.Resources.CPY_CANTDETECT_INK_ERROR_TITLE;
                    break;

                // Any copy code not listed, including non-copy codes, gets the cannot-copy pair.
                default:
                    message = Properties.Resources.CPY_CANNOT_COPY_MESSAGE;
                    title = Properties.Resources.CPY_CANNOT_COPY_TITLE;
                    break;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region Scan
        /// <summary>
        /// Gets the scan error info.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="deviceInfo">Device info.</param>
        /// <returns>Scan error info.</returns>
        public ErrorInfo GetScanErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // Translates a core error code into a ScanError, or for one code a PushScanError, and
            // delegates to the matching GetErrorInfo overload, where the text lives. The upload
            // runs once here, and the delegated overloads do not call it again.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            switch (errorCode)
            {
                // Both paper-jam codes consult the device table. Models flagged for the
                // embossed-card note get ScanEmbossedCardError, and all others get
                // PaperJamOrToolong.
                case ElravoCoreErrorCode.DevicePaperJamError:
                case ElravoCoreErrorCode.DeviceCarePaperJamError:
                    {
                        // IDeviceTableService is resolved from the MvvmCross container inside the
                        // case, so it is looked up only when one of these codes arrives.
                        // deviceInfo.ModelName is read here, so deviceInfo must be non-null for
                        // these codes.
                        var deviceTableService = Mvx.Resolve<IDeviceTableService>();
                        return GetErrorInfo(deviceTableService.ShouldDisplayEmbossedCardMessage(deviceInfo.ModelName) ? ScanError.ScanEmbossedCardError : ScanError.PaperJamOrToolong);
                    }

                // With bus power, a model without the embossed-card flag gets
                // ScanPaperJamBusPowerError instead of PaperJamOrToolong.
                case ElravoCoreErrorCode.DevicePaperJamWithBusPowerError:
                    {
                        var deviceTableService = Mvx.Resolve<IDeviceTableService>();
                        return GetErrorInfo(deviceTableService.ShouldDisplayEmbossedCardMessage(deviceInfo.ModelName) ? ScanError.ScanEmbossedCardError : ScanError.ScanPaperJamBusPowerError);
                    }

                // The embossed-card jam codes map straight to the card-jam ScanErrors, with no
                // device-table lookup.
                case ElravoCoreErrorCode.DeviceEmbossedCardJamError:
                    return GetErrorInfo(ScanError.ScanCardJamError);

                case ElravoCoreErrorCode.DeviceEmbossedCardJamBusPowerError:
                    return GetErrorInfo(ScanError.ScanCardJamBusPowerError);

                case ElravoCoreErrorCode.DeviceCoverOpen:
                    return GetErrorInfo(ScanError.CoverOpened);

                case ElravoCoreErrorCode.DeviceEmbossedCardTrayOpen:
                    return GetErrorInfo(ScanError.CardTrayOpen);

                case ElravoCoreErrorCode.DeviceEmbossedCardTrayClosed:
                    return GetErrorInfo(ScanError.CardTrayClosed);

                case ElravoCoreErrorCode.DevicePaperJamTooMuchDocInYoudouTray:
                    return GetErrorInfo(ScanError.TooMuchDocInYoudouTray);

                case ElravoCoreErrorCode.DevicePaperJamBatteryUnacceptableCurrent:
                    return GetErrorInfo(ScanError.BatteryInsufficientCurrent);

                case ElravoCoreErrorCode.DeviceScanStoppedWhileSeparation:
                    return GetErrorInfo(ScanError.JobCanceledError);

                // DeviceUsbUnreachableError and, further down, DeviceUsbConnectionFailedError both
                // end in ConnectionFailureError, so the two codes show the same text.
                case ElravoCoreErrorCode.DeviceUsbUnreachableError:
                    return GetErrorInfo(ScanError.ConnectionFailureError);

                // The network-unreachable code is split by the device's actual interface. A
                // USB-connected device gets the USB-unreachable text, and any other interface gets
                // the network-device text. This reads deviceInfo.ConnectionInfo, so neither may be
                // null.
                case ElravoCoreErrorCode.DeviceNetworkUnreachableError:
                    if (deviceInfo.ConnectionInfo.Interface == ConnectionType.Usb)
                    {
                        return GetErrorInfo(ScanError.USBDeviceUnreachableError);
                    }
                    else
                    {
                        return GetErrorInfo(ScanError.NetworkDeviceUnreachableError);
                    }

                case ElravoCoreErrorCode.DeviceUsbConnectionFailedError:
                    return GetErrorInfo(ScanError.ConnectionFailureError);

                case ElravoCoreErrorCode.DeviceNoWifiUnavailableError:
                    return GetErrorInfo(ScanError.NetworkUnavailableError);

                case ElravoCoreErrorCode.DeviceNoPaperError:
                    return GetErrorInfo(ScanError.NoPaperError);

                case ElravoCoreErrorCode.DeviceIsDemoModeError:
                    return GetErrorInfo(ScanError.TimeoutError);

                case ElravoCoreErrorCode.DeviceAllblankError:
                    return GetErrorInfo(ScanError.ScanAllBlankError);

                // This code is answered by the PushScanError overload, not the ScanError one. It
                // yields the unsupported-parameter pair.
                case ElravoCoreErrorCode.DeviceUnsupportedParameterPassed:
                    return GetErrorInfo(PushScanError.UnSupportedParameterPassed);

                // Models for which IDeviceTableService.IsADS4 returns true get BufferFullError,
                // and other models get PageSizeExceedMaximumError. Both end with the memory-full
                // title but different messages.
                case ElravoCoreErrorCode.DeviceCareScanBufferFullError:
                    {
                        var deviceTableService = Mvx.Resolve<IDeviceTableService>();
                        return GetErrorInfo(deviceTableService.IsADS4(deviceInfo.ModelName) ? ScanError.BufferFullError : ScanError.PageSizeExceedMaximumError);
                    }

                case ElravoCoreErrorCode.DeviceNotSupportedLongPaper:
                    return GetErrorInfo(ScanError.CannotScanLongPaper);

                case ElravoCoreErrorCode.DeviceScanBusError:
                    return GetErrorInfo(ScanError.WrongSwitch);

                case ElravoCoreErrorCode.DeviceConflictBusScanError:
                    return GetErrorInfo(ScanError.SetInBothError);

                case ElravoCoreErrorCode.DeviceNoCardError:
                    return GetErrorInfo(ScanError.NoCardError);

                case ElravoCoreErrorCode.DeviceScanBusjobError:
                    return GetErrorInfo(ScanError.SetAutoscanError);

                case ElravoCoreErrorCode.DevicePaperJamOrToolong:
                    return GetErrorInfo(ScanError.PaperJamOrToolong);

                case ElravoCoreErrorCode.DeviceTooLargeDocumentForDuplex:
                    return GetErrorInfo(ScanError.TooLargeDocumentForDuplex);

                case ElravoCoreErrorCode.DeviceSecureScanAccountLockError:
                    return GetErrorInfo(ScanError.MessageSecureScanAccountLockError);

                case ElravoCoreErrorCode.DeviceSecureScanOSNotSupportedError:
                    return GetErrorInfo(ScanError.MessageSecureScanOSError);

                // Unmapped codes become GenericScanError, which the ScanError overload's default
                // renders as the generic scan pair.
                default:
                    return GetErrorInfo(ScanError.GenericScanError);
            }
        }

        /// <summary>
        /// Gets the scan capability error info.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="deviceInfo">Device info.</param>
        /// <returns>Scan capability error info.</returns>
        public ErrorInfo GetScanCapabilityErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // This is a narrower mapping for capability queries. Only connection-related codes get
            // specific text, and anything else becomes AppCapabilityGenericError rather than the
            // generic scan error that GetScanErrorInfo uses.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            switch (errorCode)
            {
                // The same interface rule as in GetScanErrorInfo applies. A USB interface gives
                // the USB text, any other interface gives the network-device text, and
                // deviceInfo.ConnectionInfo must be non-null.
                case ElravoCoreErrorCode.DeviceNetworkUnreachableError:
                    if (deviceInfo.ConnectionInfo.Interface == ConnectionType.Usb)
                    {
                        return GetErrorInfo(ScanError.USBDeviceUnreachableError);
                    }
                    else
                    {
                        return GetErrorInfo(ScanError.NetworkDeviceUnreachableError);
                    }

                case ElravoCoreErrorCode.DeviceUsbUnreachableError:
                    return GetErrorInfo(ScanError.ConnectionFailureError);

                case ElravoCoreErrorCode.DeviceUsbConnectionFailedError:
                    return GetErrorInfo(ScanError.ConnectionFailureError);

                case ElravoCoreErrorCode.DeviceNoWifiUnavailableError:
                    return GetErrorInfo(ScanError.NetworkUnavailableError);

                default:
                    return GetErrorInfo(ScanError.AppCapabilityGenericError);
            }
        }
        #endregion

        #region Print
        /// <summary>
        /// Gets the print error info.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="deviceInfo">Device info.</param>
        /// <returns>Print error info.</returns>
        public ErrorInfo GetPrintErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // Translates print core codes into PrintError and delegates to the PrintError
            // overload. Unmapped codes become GenericPrintError, which that overload's default
            // renders.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            switch (errorCode)
            {
                case ElravoCoreErrorCode.DevicePrintPaperJamError:
                    return GetErrorInfo(PrintError.PrintPaperJamError);

                case ElravoCoreErrorCode.DevicePrintMemoryFullError:
                    return GetErrorInfo(PrintError.MemoryFullError);

                case ElravoCoreErrorCode.DevicePrintJobCanceledError:
                    return GetErrorInfo(PrintError.JobCanceledError);

                case ElravoCoreErrorCode.DevicePrintUsbConnectionFailedError:
                    return GetErrorInfo(PrintError.ConnectionFailureError);

                case ElravoCoreErrorCode.DevicePrintNoWifiUnavailableError:
                    return GetErrorInfo(PrintError.NetworkUnavailableError);

                // A USB interface selects the USB-unreachable text, and any other interface
                // selects the network-device text. deviceInfo and its ConnectionInfo must be
                // non-null on this branch.
                case ElravoCoreErrorCode.DevicePrintNetworkUnreachableError:
                    if (deviceInfo.ConnectionInfo.Interface == ConnectionType.Usb)
                    {
                        return GetErrorInfo(PrintError.USBDeviceUnreachableError);
                    }
                    else
                    {
                        return GetErrorInfo(PrintError.NetworkDeviceUnreachableError);
                    }

                default:
                    return GetErrorInfo(PrintError.GenericPrintError);
            }
        }

        /// <summary>
        /// Gets the print capability error info.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="deviceInfo">Device info.</param>
        /// <returns>Print capability error info.</returns>
        public ErrorInfo GetPrintCapabilityErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // This handles the same connection cases as GetPrintErrorInfo, but without paper jam,
            // memory full and cancel. Any other code becomes AppCapabilityGenericError.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            switch (errorCode)
            {
                case ElravoCoreErrorCode.DevicePrintNoWifiUnavailableError:
                    return GetErrorInfo(PrintError.NetworkUnavailableError);

                case ElravoCoreErrorCode.DevicePrintUsbConnectionFailedError:
                    return GetErrorInfo(PrintError.ConnectionFailureError);

                case ElravoCoreErrorCode.DevicePrintNetworkUnreachableError:
                    if (deviceInfo.ConnectionInfo.Interface == ConnectionType.Usb)
                    {
                        return GetErrorInfo(PrintError.USBDeviceUnreachableError);
                    }
                    else
                    {
                        return GetErrorInfo(PrintError.NetworkDeviceUnreachableError);
                    }

                default:
                    return GetErrorInfo(PrintError.AppCapabilityGenericError);
            }
        }
        #endregion

        #region File save
        /// <summary>
        /// Gets the save file to local error info.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="deviceInfo">Device info.</param>
        /// <returns>Save file to local error info.</returns>
        public ErrorInfo GetSaveFileToLocalErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // File-save core codes are mapped directly to resources. The upload call runs before
            // the switch, regardless of the code.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            string title = string.Empty;
            string message = string.Empty;

            switch (errorCode)
            {
                case ElravoCoreErrorCode.AppSaveUnauthorizedAccessError:
                    title = Properties.Resources.APP_ACCESS_UNAUTHORIZED_WRITE_ERROR_TITLE;
                    message = Properties.Resources.APP_ACCESS_UNAUTHORIZED_WRITE_ERROR_MESSAGE;
                    break;

                case ElravoCoreErrorCode.AppSavePathTooLongError:
                    title = Properties.Resources.APP_PATH_TOO_LONG_WRITE_ERROR_TITLE;
                    message = Properties.Resources.APP_PATH_TOO_LONG_WRITE_ERROR_MESSAGE;
                    break;

                case ElravoCoreErrorCode.AppSaveDirectoryNotFoundError:
                    title = Properties.Resources.APP_DIRECTORY_NOT_FOUND_ERROR_TITLE;
                    message = Properties.Resources.APP_DIRECTORY_NOT_FOUND_ERROR_MESSAGE;
                    break;

                // The page-sketch failure shows the separation-condition message and its retry
                // sentence, joined with an explicit \r\n, under the separation-condition title.
                case ElravoCoreErrorCode.AppSaveDevicePageSketchFailureError:
                    title = Properties.Resources.SCN_SEPARATION_CONDITION_ERROR_TITLE;
                    message = Properties.Resources.SCN_SEPARATION_CONDITION_ERROR_MESSAGE + "\r\n" + Properties.Resources.SCN_SEPARATION_CONDITION_ERROR_RETRY_MESSAGE;
                    break;

                case ElravoCoreErrorCode.AppSaveIndexWriteFailureError:
                    title = Properties.Resources.APP_INDEX_WRITE_ERROR_TITLE;
                    message = Properties.Resources.APP_SCAN_DATA_AND_INDEX_WRITE_ERROR_MESSAGE;
                    break;

                case ElravoCoreErrorCode.AppSaveScanDataAndIndexWriteFailureError:
                    title = Properties.Resources.APP_SCAN_DATA_AND_INDEX_WRITE_ERROR_TITLE;
                    message = Properties.Resources.APP_SCAN_DATA_AND_INDEX_WRITE_ERROR_MESSAGE;
                    break;

                // CapabilityScanUnsupportedImageSizeError shows the same pair as
                // FileSystemError.CapabilityError in the FileSystemError overload below.
                case ElravoCoreErrorCode.CapabilityScanUnsupportedImageSizeError:
                    title = Properties.Resources.SCN_UNSUPPORTED_IMAGE_SIZE_ERROR_TITLE;
                    message = Properties.Resources.SCN_UNSUPPORTED_IMAGE_SIZE_ERROR_MESSAGE;
                    break;

                // Unlisted codes get the scan-data write title with the scan-data-and-index
                // message.
                default:
                    title = Properties.Resources.APP_SCAN_DATA_WRITE_ERROR_TITLE;
                    message = Properties.Resources.APP_SCAN_DATA_AND_INDEX_WRITE_ERROR_MESSAGE;
                    break;
            }

            return new ErrorInfo(message, title);
        }

        /// <summary>
        /// Gets the save file to cloud error info.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="deviceInfo">Device info.</param>
        /// <returns>Save file to cloud error info.</returns>
        public ErrorInfo GetSaveFileToCloudErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // Cloud-save codes are mapped directly to resources, and unmapped codes fall to the
            // application-internal pair. The upload runs before the switch.
            string title = string.Empty;
            string message = string.Empty;

            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            switch (errorCode)
            {
                case ElravoCoreErrorCode.AppAuthCancelError:
                    title = Properties.Resources.APP_AUTH_CANCEL_TITLE;
                    message = Properties.Resources.APP_AUTH_CANCEL_MESSAGE;
                    break;

                case ElravoCoreErrorCode.AppNotEnoughCapacityError:
                    title = Properties.Resources.APP_NOT_ENOUGH_CAPACITY_ERROR_TITLE;
                    message = Properties.Resources.APP_NOT_ENOUGH_CAPACITY_ERROR_MESSAGE;
                    break;

                case ElravoCoreErrorCode.AppAuthenticationError:
                    title = Properties.Resources.APP_AUTHENTICATION_ERROR_TITLE;
                    message = Properties.Resources.APP_AUTHENTICATION_ERROR_MESSAGE;
                    break;

                case ElravoCoreErrorCode.AppCommunicationError:
                    title = Properties.Resources.APP_COMMUNICATION_ERROR_TITLE;
                    message = Properties.Resources.APP_COMMUNICATION_ERROR_MESSAGE;
                    break;

                // Proxy authentication failures and proxy connection failures share one pair, so
                // the user sees the same text for both.
                case ElravoCoreErrorCode.AppProxyAuthenticationError:
                case ElravoCoreErrorCode.AppProxyConnectionError:
                    title = Properties.Resources.APP_PROXY_AUTHENTICATION_ERROR_TITLE;
                    message = Properties.Resources.APP_PROXY_AUTHENTICATION_ERROR_MESSAGE;
                    break;

                // The server-access message is two resources joined by Environment.NewLine under
                // one title.
                case ElravoCoreErrorCode.AppServerAccessError:
                    title = Properties.Resources.APP_SERVER_ACCESS_ERROR_TITLE;
                    message = Properties.Resources.APP_SERVER_ACCESS_ERROR_MESSAGE + Environment.NewLine + Properties.Resources.APP_SERVER_ACCESS_ERROR_MESSAGE_2;
                    break;

                // An expired token shows exactly the same title and message as a failed
                // authentication.
                case ElravoCoreErrorCode.AppAuthTokenExpireError:
                    title = Properties.Resources.APP_AUTHENTICATION_ERROR_TITLE;
                    message = Properties.Resources.APP_AUTHENTICATION_ERROR_MESSAGE;
                    break;

                // The file-size-limit pair is shared with the SharePoint mapping further down.
                case ElravoCoreErrorCode.AppUploadFileSizeLimitExceedError:
                    title = Properties.Resources.APP_FILE_SIZE_TOOLARGE_ERROR_TITLE;
                    message = Properties.Resources.APP_FILE_SIZE_TOOLARGE_ERROR_MESSAGE;
                    break;

                default:
                    title = Properties.Resources.APP_APPLICATION_INTERNAL_ERROR_TITLE;
                    message = Properties.Resources.APP_APPLICATION_INTERNAL_ERROR_MESSAGE;
                    break;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region OpenByApplication
        /// <summary>
        /// Gets open by application error info.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="deviceInfo">Device info.</param>
        /// <returns>Open by application error info.</returns>
        public ErrorInfo GetOpenByApplicationErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            string title = string.Empty;
            string message = string.Empty;

            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            // Only the application-not-exists code gets its own pair. Every other code gets the
            // launch-other-app pair, and the upload has already run.
            if (errorCode == ElravoCoreErrorCode.AppOpenApplicationNotExistsError)
            {
                title = Properties.Resources.APP_APPLICATION_NOT_EXISTS_ERROR_TITLE;
                message = Properties.Resources.APP_APPLICATION_NOT_EXISTS_ERROR_MESSAGE;
            }
            else
            {
                title = Properties.Resources.APP_LAUNCH_OTHER_APP_TITLE;
                message = Properties.Resources.APP_LAUNCH_OTHER_APP_MESSAGE;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region Send Email

        /// <summary>
        /// Gets the send eamil error information.
        /// </summary>
        /// <param name="errorCode">Error code of send email.</param>
        /// <param name="deviceInfo">Device information.</param>
        /// <returns>Send email error information.</returns>
        public ErrorInfo GetSendEmailErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // The error code is used only for the upload call. Whatever code arrives, the result
            // is the launch-mailer message and title.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            string title = string.Empty;
            string message = string.Empty;

            title = Properties.Resources.APP_LAUNCH_MAILER_ERROR_TITLE;
            return new ErrorInfo(Properties.Resources.APP_LAUNCH_MAILER_ERROR_MESSAGE, title);
        }

        /// <summary>
        /// Gets the send eamil generic error information.
        /// </summary>        
        /// <returns>Send email error information.</returns>
        public ErrorInfo GetSendEmailGenericErrorInfo()
        {
            // Returns the same launch-mailer pair as GetSendEmailErrorInfo, but makes no upload
            // call and needs no code or device info.
            string title = string.Empty;
            string message = string.Empty;

            title = Properties.Resources.APP_LAUNCH_MAILER_ERROR_TITLE;
            return new ErrorInfo(Properties.Resources.APP_LAUNCH_MAILER_ERROR_MESSAGE, title);
        }
        #endregion

        #region Workflow

        /// <summary>
        /// Gets the <see cref="ConfirmDialogErrorInfo"/> for <see cref="WorkflowMode"/>.
        /// </summary>
        /// <param name="workflowMode">Workflow mode.</param>
        /// <param name="displayStringService">Display String Service.</param>
        /// <returns> The <see cref="ConfirmDialogErrorInfo"/>.</returns>
        public ConfirmDialogErrorInfo GetWorkflowConfirmDialogErrorInfo(WorkflowMode workflowMode, IDisplayStringService displayStringService)
        {
            // Unlike the ErrorInfo methods, these strings come from the caller's
            // IDisplayStringService by key name. Each mode passes four keys in a fixed order: a
            // title key, a message key and two _FUNCTION keys.
            switch (workflowMode)
            {
                // Create and Edit share the title key but use mode-specific message and function
                // keys.
                case WorkflowMode.Create:
                    return new ConfirmDialogErrorInfo(
                        displayStringService.GetString("WFL_USER_NOT_SAVED_ERROR_TITLE"),
                        displayStringService.GetString("WFL_CREATE_USER_NOT_SAVED_ERROR_MESSAGE"),
                        displayStringService.GetString("WFL_CREATE_EXIT_FUNCTION"),
                        displayStringService.GetString("WFL_CREATE_CANCEL_FUNCTION"));
                case WorkflowMode.Edit:
                    return new ConfirmDialogErrorInfo(
                        displayStringService.GetString("WFL_USER_NOT_SAVED_ERROR_TITLE"),
                        displayStringService.GetString("WFL_EDIT_USER_NOT_SAVED_ERROR_MESSAGE"),
                        displayStringService.GetString("WFL_EDIT_EXIT_FUNCTION"),
                        displayStringService.GetString("WFL_EDIT_CANCEL_FUNCTION"));
                // The custom notification setting uses BTNREG_ keys for title and message, with
                // the shared APP_DISCARD and APP_CANCEL function keys.
                case WorkflowMode.CustomNotificationSetting:
                    return new ConfirmDialogErrorInfo(
                        displayStringService.GetString("BTNREG_NOTSETTING_SAVED_ERROR_TITLE"),
                        displayStringService.GetString("BTNREG_NOTSETTING_ERROR_MESSAGE"),
                        displayStringService.GetString("APP_DISCARD_FUNCTION"),
                        displayStringService.GetString("APP_CANCEL_FUNCTION"));
                // Any other WorkflowMode yields four empty strings, and displayStringService is
                // not touched on this path.
                default:
                    return new ConfirmDialogErrorInfo(string.Empty, string.Empty, string.Empty, string.Empty);
            }
        }
        #endregion

        #region FileSystemError

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the save file to local.
        /// </summary>
        /// <param name="fileSystemError">The FileSystemError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetSaveFileToLocalErrorInfo(FileSystemError fileSystemError)
        {
            // This handles file-system failures for local saves. It makes no upload call and takes
            // no device info. Access-denied and path-too-long share resources with the error-code
            // overload above, while directory-not-found uses the _WRITE_ resource variants and
            // DiskFull appears only here.
            string title = string.Empty;
            string message = string.Empty;

            switch (fileSystemError)
            {
                case FileSystemError.AccessDenied:
                    title = Properties.Resources.APP_ACCESS_UNAUTHORIZED_WRITE_ERROR_TITLE;
                    message = Properties.Resources.APP_ACCESS_UNAUTHORIZED_WRITE_ERROR_MESSAGE;
                    break;
                case FileSystemError.PathTooLong:
                    title = Properties.Resources.APP_PATH_TOO_LONG_WRITE_ERROR_TITLE;
                    message = Properties.Resources.APP_PATH_TOO_LONG_WRITE_ERROR_MESSAGE;
                    break;
                case FileSystemError.DirectoryNotFound:
                    title = Properties.Resources.APP_DIRECTORY_NOT_FOUND_WRITE_ERROR_TITLE;
                    message = Properties.Resources.APP_DIRECTORY_NOT_FOUND_WRITE_ERROR_MESSAGE;
                    break;
                case FileSystemError.DiskFull:
                    title = Properties.Resources.APP_DISK_FULL_WRITE_ERROR_TITLE;
                    message = Properties.Resources.APP_DISK_FULL_WRITE_ERROR_MESSAGE;
                    break;
                // CapabilityError reuses the unsupported-image-size pair, the same one the
                // error-code overload shows for CapabilityScanUnsupportedImageSizeError.
                case FileSystemError.CapabilityError:
                    title = Properties.Resources.SCN_UNSUPPORTED_IMAGE_SIZE_ERROR_TITLE;
                    message = Properties.Resources.SCN_UNSUPPORTED_IMAGE_SIZE_ERROR_MESSAGE;
                    break;
                // Unlisted values get the generic write pair. ScanActionError.OutputFolderDisable
                // below shows the same pair.
                default:
                    title = Properties.Resources.APP_GENERIC_WRITE_ERROR_TITLE;
                    message = Properties.Resources.APP_GENERIC_WRITE_ERROR_MESSAGE;
                    break;
            }

            return new ErrorInfo(message, title);
        }

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the save profile settings file.
        /// </summary>
        /// <param name="fileSystemError">The FileSystemError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetSaveExportFileErrorInfo(FileSystemError fileSystemError)
        {
            // Every export failure shares the export-workflow title, and only the message is
            // chosen. DiskFull, CapabilityError and any other unlisted value get the generic
            // export message.
            string title = Properties.Resources.APP_EXPORT_WORKFLOW_ERROR_TITLE;
            string message;

            switch (fileSystemError)
            {
                case FileSystemError.AccessDenied:
                    message = Properties.Resources.APP_ACCESS_UNAUTHORIZED_EXPORT_ERROR_MESSAGE;
                    break;
                case FileSystemError.PathTooLong:
                    message = Properties.Resources.APP_PATH_TOO_LONG_EXPORT_ERROR_MESSAGE;
                    break;
                case FileSystemError.DirectoryNotFound:
                    message = Properties.Resources.APP_DIRECTORY_NOT_FOUND_EXPORT_ERROR_MESSAGE;
                    break;
                default:
                    message = Properties.Resources.APP_GENERIC_EXPORT_ERROR_MESSAGE;
                    break;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region Number of copies is zero.
        /// <summary>
        /// Get number of copies is zero error info.
        /// </summary>
        /// <returns>Number of copies is zero error info.</returns>
        public ErrorInfo GetNumberOfCopiesIsZeroErrorInfo()
        {
            // This is a fixed pair with no inputs and no upload call.
            return new ErrorInfo(Properties.Resources.PRT_EMPTY_COPIES_ERROR_MESSAGE, Properties.Resources.PRT_EMPTY_COPIES_ERROR_TITLE);
        }
        #endregion

        #region Print document does not selected.

        /// <summary>
        /// Get message of no document selected.
        /// </summary>
        /// <returns>Message of no document selected.</returns>
        public string GetNoDocumentSelectedMessage()
        {
            // Returns the bare message string, with no title and no ErrorInfo wrapper.
            return Properties.Resources.PRT_GUIDE_DOCUMENT_SELECTION_MESSAGE;
        }

        #endregion

        #region ScanAction

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="ScanActionError"/>.
        /// </summary>
        /// <param name="scanActionError">The ScanActionError.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(ScanActionError scanActionError)
        {
            string title = string.Empty;
            string message = string.Empty;

            // Only OutputFolderDisable has text, the generic write-error pair; other values give
            // empty strings.
            if (scanActionError == ScanActionError.OutputFolderDisable)
            {
                title = Properties.Resources.APP_GENERIC_WRITE_ERROR_TITLE;
                message = Properties.Resources.APP_GENERIC_WRITE_ERROR_MESSAGE;
            }

            return new ErrorInfo(message, title);
        }
        #endregion

        #region Push Scan

       /// <summary>
       /// Gets the <see cref="ErrorInfo"/> of the <see cref="PushScanError"/>.
       /// </summary>
       /// <param name="pushScanError">The PushScanError.</param>
       /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetErrorInfo(PushScanError pushScanError)
        {
            string title = string.Empty;
            string message = string.Empty;

            // Only UnSupportedParameterPassed has text; other values give empty strings.
            // GetScanErrorInfo reaches this branch from DeviceUnsupportedParameterPassed.
            if (pushScanError == PushScanError.UnSupportedParameterPassed)
            {
                title = Properties.Resources.SCN_PUSH_SCAN_UNSUPPORTED_PARAM_PASSED_TITLE;
                message = Properties.Resources.SCN_PUSH_SCAN_UNSUPPORTED_PARAM_PASSED_MESSAGE;
            }

            return new ErrorInfo(message, title);
        }

        /// <summary>
        /// Gets the setting error info of exclusive print setting.
        /// </summary>
        /// <param name="invalidSettingCombinationList">Invalid exclusive print setting combiantion list.</param>
        /// <returns>Setting error info of exclusive print setting.</returns>
        public ErrorInfo GetExclusivePrintSettingErrorInfo(IEnumerable<IEnumerable<KeyValuePair<string, string>>> invalidSettingCombinationList)
        {
            // The title is fixed, and the message comes from PRT_EXCLUSIVE_SETTING_ERROR_MESSAGE
            // used as a composite format string. string.Format throws FormatException if that
            // resource has a placeholder index above {0}, since only one argument is passed.
            string title = Properties.Resources.SCN_SETTING_VALIDATION_TITLE;

            // The list text is built by GetInvalidSettingCombinationListString below. An empty
            // outer list, or any empty inner list, makes its Aggregate call throw
            // InvalidOperationException, so callers must pass at least one combination with at
            // least one pair.
            string message = GetInvalidSettingCombinationListString(invalidSettingCombinationList);         
            
            return new ErrorInfo(string.Format(Properties.Resources.PRT_EXCLUSIVE_SETTING_ERROR_MESSAGE, message), title);
        }

        /// <summary>
        /// Gets the push scan setting error info.
        /// </summary>
        /// <returns>Push scan setting error info.</returns>
        public ErrorInfo GetPushScanSettingErrorInfo()
        {
            // This is a fixed push-scan setting pair with no inputs.
            return new ErrorInfo(Properties.Resources.SCN_PUSH_SCAN_SETTING_ERROR_MESSAGE, Properties.Resources.SCN_PUSH_SCAN_SETTING_ERROR_TITLE);
        }

        /// <summary>
        /// Gets the deny closing error info.
        /// </summary>
        /// <returns>Deny closing error info.</returns>
        public ErrorInfo GetPushScanSettingDenyClosingErrorInfo()
        {
            // This is a fixed pair with no inputs, separate from the push-scan setting pair above.
            return new ErrorInfo(Properties.Resources.SCN_DENY_CLOSING_ERROR_MESSAGE, Properties.Resources.SCN_DENY_CLOSING_ERROR_TITLE);
        }

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the application not exists error.
        /// </summary>        
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetAppNotExistsError()
        {
            // This is the same pair that GetOpenByApplicationErrorInfo shows for
            // AppOpenApplicationNotExistsError, but without an error code or upload call.
            return new ErrorInfo(Properties.Resources.APP_APPLICATION_NOT_EXISTS_ERROR_MESSAGE, Properties.Resources.APP_APPLICATION_NOT_EXISTS_ERROR_TITLE);
        }

        /// <summary>
        /// Returns the same pair as GetErrorInfo(PushScanError.UnSupportedParameterPassed) without
        /// needing the enum value.
        /// </summary>
        public ErrorInfo GetPushScanUnsupportedParameterPassed()
        {
            return new ErrorInfo(Properties.Resources.SCN_PUSH_SCAN_UNSUPPORTED_PARAM_PASSED_MESSAGE, Properties.Resources.SCN_PUSH_SCAN_UNSUPPORTED_PARAM_PASSED_TITLE);
        }
        #endregion

        #region OptionSetting
        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="OptionSettingViewModelBase.OptionSettingErrorType"/>.
        /// </summary>
        /// <param name="errorType">The OptionSetting Error Type.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetOptionSettingError(OptionSettingViewModelBase.OptionSettingErrorType errorType)
        {
            // PasswordEmpty and PasswordMismatch have their own pairs. PagesCountInvalid shares
            // the default branch, so any unlisted error type also gets the page-count pair.
            switch (errorType)
            {
                case OptionSettingViewModelBase.OptionSettingErrorType.PasswordEmpty:
                    return new ErrorInfo(Properties.Resources.APP_PASSWORD_EMPTY_ERROR_MESSAGE, Properties.Resources.APP_PASSWORD_EMPTY_ERROR_TITLE);
                case OptionSettingViewModelBase.OptionSettingErrorType.PasswordMismatch:
                    return new ErrorInfo(Properties.Resources.APP_PASSWORD_MISMATCH_ERROR_MESSAGE, Properties.Resources.APP_PASSWORD_MISMATCH_ERROR_TITLE);
                case OptionSettingViewModelBase.OptionSettingErrorType.PagesCountInvalid:
                default:
                    return new ErrorInfo(Properties.Resources.APP_PAGESCOUNT_INVALID_MESSAGE, Properties.Resources.APP_PAGESCOUNT_INVALID_TITLE);
            }
        }
        #endregion

        #region SetupService
        /// <summary>
        /// The table maps setup-service error codes to resource key names, not to text. It holds
        /// three kinds of key: full codes, prefixes ending in "-" that catch the rest of a family,
        /// and "Internal" as the final fallback. The BS0104 and BS0106 families point at identical
        /// key pairs, and the message strings here are later resolved through an
        /// IDisplayStringService.
        /// </summary>
        private static readonly Dictionary<string, (string MessageResourceKey, string TitleResourceKey)> SetupServiceErrorDic = new Dictionary<string, (string, string)>()
        {
            { "BS0102-00000001", ("error_bs0102_00000001_message", "error_bs0102_00000001_title") },
            { "BS0102-00000003", ("error_bs0102_00000003_message", "error_bs0102_00000003_title") },
            { "BS0102-" ,("error_bs0102_message", "error_bs0102_title") },
            { "BS0104-00000001", ("error_bs01_machine_proxy_message", "error_bs01_machine_title") },
            { "BS0104-00000003", ("error_bs01_machine_dns_message", "error_bs01_machine_title") },
            { "BS0104-00000004", ("error_bs01_machine_clock_message", "error_bs01_machine_title") },
            { "BS0104-", ("error_bs01_machine_other_message", "error_bs01_machine_title") },
            { "BS0106-00000001", ("error_bs01_machine_proxy_message", "error_bs01_machine_title") },
            { "BS0106-00000003", ("error_bs01_machine_dns_message", "error_bs01_machine_title") },
            { "BS0106-00000004", ("error_bs01_machine_clock_message", "error_bs01_machine_title") },
            { "BS0106-", ("error_bs01_machine_other_message", "error_bs01_machine_title") },
            { "BS0101-", ("error_bs0101_message", "error_bs0101_title") },
            { "BS0113-", ("error_bs0201_00000010_message", "error_bs0201_00000010_title") },
            { "Internal", ("error_bs0200_00000000_message", "error_bs0200_00000000_title") },
        };

        /// <summary>
        /// Gets the <see cref="ErrorInfo"/> of the <see cref="ISetupService"/>.
        /// </summary>
        /// <param name="errorCode">The Setup Service Error code.</param>
        /// <param name="isLedModel">Authentication panel type is LED or Line.</param>
        /// <param name="isELLELLeOneLineModel">Authentication panel type is Line.</param>
        /// <param name="displayStringService">Display String Service.</param>
        /// <param name="bolAuthPanelType">Bol Auth Panel Type.</param>
        /// <returns>The ErrorInfo.</returns>
        public ErrorInfo GetSetupServiceErrorInfo(string errorCode,
                                                  bool isLedModel,
                                                  IDisplayStringService displayStringService,
                                                  DeviceInfoCapability.Types.BolAuthPanelType bolAuthPanelType = DeviceInfoCapability.Types.BolAuthPanelType.DefaultPannel,
                                                  bool isELLELLeOneLineModel = false)
        {
            // The Internal entry is the starting result, so a null or empty errorCode skips the
            // lookup and shows the internal-error pair.
            var error = SetupServiceErrorDic["Internal"];
            var messageResourceKey = error.MessageResourceKey;
            var titleResourceKey = error.TitleResourceKey;
            if (!string.IsNullOrEmpty(errorCode))
            {
                // The helper returns resource key names rather than text, and both are resolved in
                // the return statement below.
                var errorMessage = FindSetupServiceErrorMessage(errorCode, isLedModel, bolAuthPanelType, isELLELLeOneLineModel);
                messageResourceKey = errorMessage.MessageResourceKey;
                titleResourceKey = errorMessage.TitleResourceKey;
            }

            // Both keys are resolved through the caller's IDisplayStringService. A key produced by
            // the helper's suffix or naming rules therefore has to be known to that service.
            return new ErrorInfo(displayStringService.GetString(messageResourceKey), displayStringService.GetString(titleResourceKey));
        }

        /// <summary>
        /// Find costom setup service error message.
        /// </summary>
        /// <param name="errorCode">The Setup Service Error code.</param>
        /// <param name="isLedModel">Authentication panel type is LED or Line.</param>
        /// <param name="isELLELLeOneLineModel">Authentication panel type is Line.</param>
        /// <param name="bolAuthPanelType">Bol Auth Panel Type.</param>
        /// <returns>Costom error message.</returns>
        private (string MessageResourceKey, string TitleResourceKey) FindSetupServiceErrorMessage(string errorCode, bool isLedModel, DeviceInfoCapability.Types.BolAuthPanelType bolAuthPanelType = DeviceInfoCapability.Types.BolAuthPanelType.DefaultPannel, bool isELLELLeOneLineModel = false)
        {
            // Lookup goes in three stages: an exact key, then the first key that errorCode starts
            // with, then keys built from errorCode itself. Internal is returned if all three fail.
            if (SetupServiceErrorDic.ContainsKey(errorCode))
            {
                // BS0102-00000003 is the only exact key whose message key gets a suffix based on
                // the panel. Its title key is returned unchanged in every branch.
                if (errorCode == "BS0102-00000003")
                {
                    var errorMessage = SetupServiceErrorDic[errorCode];
                    var messageResourceKey = errorMessage.MessageResourceKey;
                    var titleResourceKey = errorMessage.TitleResourceKey;

                    // The one-line flag takes precedence over the panel type. With it set, the
                    // message key becomes error_bs0102_00000003_message_line2 whatever
                    // bolAuthPanelType is.
                    if(isELLELLeOneLineModel)
                    {
                        messageResourceKey = messageResourceKey + "_line2";
                        return (messageResourceKey, titleResourceKey);
                    }

                    switch (bolAuthPanelType)
                    {
                        // DefaultPannel falls back to the isLedModel flag. True appends _led and
                        // false appends _lcd, so the default-panel call can produce only those two
                        // keys.
                        case DeviceInfoCapability.Types.BolAuthPanelType.DefaultPannel:
                            messageResourceKey = isLedModel? messageResourceKey + "_led" : messageResourceKey + "_lcd";
                            return (messageResourceKey, titleResourceKey);
                        // Explicit panel types append their own suffix. For example, Led2 turns
                        // error_bs0102_00000003_message into error_bs0102_00000003_message_led2.
                        case DeviceInfoCapability.Types.BolAuthPanelType.Lcd:
                            messageResourceKey = messageResourceKey + "_lcd";
                            break;
                        case DeviceInfoCapability.Types.BolAuthPanelType.Lcd2:
                            messageResourceKey = messageResourceKey + "_lcd2";
                            break;
                        case DeviceInfoCapability.Types.BolAuthPanelType.Line:
                            messageResourceKey = messageResourceKey + "_line";
                            break;
                        case DeviceInfoCapability.Types.BolAuthPanelType.Led:
                            messageResourceKey = messageResourceKey + "_led";
                            break;
                        case DeviceInfoCapability.Types.BolAuthPanelType.Led2:
                            messageResourceKey = messageResourceKey + "_led2";
                            break;
                        case DeviceInfoCapability.Types.BolAuthPanelType.Led3:
                            messageResourceKey = messageResourceKey + "_led3";
                            break;
                        // A panel type not listed throws NotImplementedException, which propagates
                        // out of GetSetupServiceErrorInfo to its caller.
                        default:
                            throw new NotImplementedException();
                    }

                    return (messageResourceKey, titleResourceKey);
                }
                // Every other exact key returns its stored pair unchanged.
                return SetupServiceErrorDic[errorCode];
            }

            // Prefix stage: keys are tested in the dictionary's enumeration order, and the first
            // one that errorCode starts with is used. For example, BS0104-00000002 has no exact
            // entry but starts with BS0104-, so it gets the machine_other message with the machine
            // title.
            var partialMatchErrorCode = SetupServiceErrorDic.Keys.FirstOrDefault(errorCode.StartsWith);
            // FirstOrDefault yields null when no key is a prefix, and the null check then moves on
            // to the naming-convention stage.
            if (!string.IsNullOrEmpty(partialMatchErrorCode) && SetupServiceErrorDic.ContainsKey(partialMatchErrorCode))
            {
                return SetupServiceErrorDic[partialMatchErrorCode];
            }

            // Convention stage: hyphens become underscores and the code is lower-cased with the
            // invariant culture, so the result does not depend on the current culture. For
            // example, XY01-0002 becomes error_xy01_0002_message and error_xy01_0002_title.
            var lowcaseErrorCode = errorCode.Replace("-", "_").ToLower(CultureInfo.InvariantCulture);
            string messageKey = "error_" + lowcaseErrorCode + "_message";
            string titleKey = "error_" + lowcaseErrorCode + "_title";
            // Existence is checked through this assembly's resource manager, and both keys must be
            // present. If either is missing, the Internal pair is returned instead.
            if (Properties.Resources.ResourceManager.GetObject(messageKey) != null
                && Properties.Resources.ResourceManager.GetObject(titleKey) != null)
            {
                return (messageKey, titleKey);
            }
            return SetupServiceErrorDic["Internal"];
        }
        #endregion

        #region Setting UI

        #region Setting Error
        /// <summary>
        /// Gets the setting error info of exclusive print setting.
        /// </summary>
        /// <param name="invalidSettingCombinationList">Invalid exclusive print setting combiantion list.</param>
        /// <returns>Setting error info of exclusive print setting.</returns>
        private string GetInvalidSettingCombinationListString(IEnumerable<IEnumerable<KeyValuePair<string, string>>> invalidSettingCombinationList)
        {
            // Each combination becomes one line prefixed with "- ", and lines are joined with
            // Environment.NewLine. For example, [[(Duplex, On), (Paper, Card)], [(Color, Auto)]]
            // gives "- Duplex: On, Paper: Card" and then "- Color: Auto" on the next line. A
            // single combination returns its line with no separator.
            return invalidSettingCombinationList.Select(e => string.Format("- {0}", GetInvalidSettingCombinationString(e))).Aggregate((now, next) => string.Format("{0}{1}{2}", now, Environment.NewLine, next));
        }

        /// <summary>
        /// Gets invalid setting combination string.
        /// </summary>
        /// <param name="kvList">Invalid exclusive print setting combiantion.</param>
        /// <returns>Invalid setting combination string.</returns>
        private string GetInvalidSettingCombinationString(IEnumerable<KeyValuePair<string, string>> kvList)
        {
            // Formats each pair as "Key: Value" and joins them with ", ". Aggregate without a seed
            // throws InvalidOperationException on an empty list, and a one-pair list returns that
            // pair's text alone.
            return kvList.Select(kv => string.Format("{0}: {1}", kv.Key, kv.Value)).Aggregate((now, next) => string.Format("{0}, {1}", now, next));
        }
        #endregion

        #endregion

        #region SharePoint
        #region SharePoint Error
        /// <summary>
        /// Gets the Send to SharePoint ErrorInfo of the <see cref="ElravoCoreErrorCode"/>.
        /// </summary>
        /// <param name="errorCode">Error Code.</param>
        /// <param name="isUpload">Is upload.</param>
        /// <param name="deviceInfo">Device Information.</param>
        /// <returns>The Sharepoint Error Info.</returns>
        public ErrorInfo GetSharePointError(ElravoCoreErrorCode errorCode, bool isUpload, DeviceInfoCapability deviceInfo)
        {
            string title = string.Empty;
            string message = string.Empty;

            // The upload runs before the switch. Only three codes have specific text, and the rest
            // share one message.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            switch (errorCode)
            {
                case ElravoCoreErrorCode.AppUploadDupicateFilenameError:
                    title = Properties.Resources.APP_UPLOAD_DUPLICATE_FILENAME_ERROR_TITLE;
                    message = Properties.Resources.APP_UPLOAD_DUPLICATE_FILENAME_ERROR_MESSGE;
                    break;

                // This uses the same file-size pair as the cloud-save mapping.
                case ElravoCoreErrorCode.AppUploadFileSizeLimitExceedError:
                    title = Properties.Resources.APP_FILE_SIZE_TOOLARGE_ERROR_TITLE;
                    message = Properties.Resources.APP_FILE_SIZE_TOOLARGE_ERROR_MESSAGE;
                    break;

                case ElravoCoreErrorCode.AppSharePointEmptyUrlError:
                    title = Properties.Resources.APP_SHAREPOINT_EMPTY_URL_ERROR_TITLE;
                    message = Properties.Resources.APP_SHAREPOINT_EMPTY_URL_ERROR_MESSAGE;
                    break;

                default:
                    // Unlisted codes get the generic SharePoint message, with the title chosen by
                    // isUpload: the upload-error title when true, the verify-connection title when
                    // false.
                    title = isUpload ? Properties.Resources.APP_SHAREPOINT_UPLOAD_ERROR_TITLE : Properties.Resources.APP_SHAREPOINT_VERIFYCONNECTION_ERROR_TITLE;
                    message = Properties.Resources.APP_SHAREPOINT_GENERIC_ERROR_MESSAGE;
                    break;
            }

            return new ErrorInfo(message, title);
        }
        #endregion
        #endregion

        #region BrilliaSoleus
        #region FirmwareUpdate
        /// <summary>
        /// Gets the firmware udpate error info
        /// </summary>
        /// <param name="errorCode">Error Code</param>
        /// <param name="deviceInfo">Device Information.</param>
        /// <returns>Firmware Update Error Info.</returns>
        public ErrorInfo FirmwareUpdateErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // Declared unassigned, so every branch must set both. Each branch uses the same
            // firmware-update title, only the message changes, and unlisted codes get an empty
            // message.
            string title;
            string message;

            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            switch (errorCode)
            {
                case ElravoCoreErrorCode.DeviceBadDeviceStatus:
                    title = Properties.Resources.INF_FIRMUPDATE_ERROR_TITLE;
                    message = Properties.Resources.INF_FIRMUPDATE_ERROR_BUSY;
                    break;
                case ElravoCoreErrorCode.DeviceErrorSnmpDisabled:
                    title = Properties.Resources.INF_FIRMUPDATE_ERROR_TITLE;
                    message = Properties.Resources.INF_FIRMUPDATE_ERROR_DISABLED;
                    break;
                case ElravoCoreErrorCode.DeviceErrorSnmpAccessFailed:
                    title = Properties.Resources.INF_FIRMUPDATE_ERROR_TITLE;
                    message = Properties.Resources.INF_FIRMUPDATE_ERROR_SNMP;
                    break;
                case ElravoCoreErrorCode.DeviceErrorDeviceAccessFailed:
                    title = Properties.Resources.INF_FIRMUPDATE_ERROR_TITLE;
                    message = Properties.Resources.INF_FIRMUPDATE_ERROR_DEVICE;
                    break;
                case ElravoCoreErrorCode.DeviceErrorServerAccessFailed:
                    title = Properties.Resources.INF_FIRMUPDATE_ERROR_TITLE;
                    message = Properties.Resources.INF_FIRMUPDATE_ERROR_SERVER;
                    break;
                case ElravoCoreErrorCode.DeviceBadDeviceModel:
                    title = Properties.Resources.INF_FIRMUPDATE_ERROR_TITLE;
                    message = Properties.Resources.INF_FIRMUPDATE_ERROR_SERIAL;
                    break;
                case ElravoCoreErrorCode.DeviceWrongPassword:
                    title = Properties.Resources.INF_FIRMUPDATE_ERROR_TITLE;
                    message = Properties.Resources.INF_FIRMUPDATE_ERROR_INVALIDPASSWORD;
                    break;
                case ElravoCoreErrorCode.DeviceChangeInitialPasswordError:
                    title = Properties.Resources.INF_FIRMUPDATE_ERROR_TITLE;
                    message = Properties.Resources.INF_FIRMUPDATE_ERROR_INITIALPASSWORD;
                    break;
                // The internal firmware-update failure reuses the application-internal message
                // under the firmware-update title.
                case ElravoCoreErrorCode.DeviceFirmwareUpdateInternalError:
                    title = Properties.Resources.INF_FIRMUPDATE_ERROR_TITLE;
                    message = Properties.Resources.APP_APPLICATION_INTERNAL_ERROR_MESSAGE;
                    break;
                default:
                    title = Properties.Resources.INF_FIRMUPDATE_ERROR_TITLE;
                    message = string.Empty;
                    break;
            }

            return new ErrorInfo(message, title);
        }
        #endregion
        #endregion

        #region SaveFileToFTPServer
        #region SaveFileToFTPServer Error
        /// <summary>
        /// Gets the Save to FTP ErrorInfo of the <see cref="ElravoCoreErrorCode"/>.
        /// </summary>
        /// <param name="errorCode">Error Code.</param>
        /// <param name="deviceInfo">Device Information.</param>
        /// <returns>The FTP Server Error Info.</returns>
        public ErrorInfo GetSaveFileToFTPServerErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {

            // The upload runs before any mapping.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            string title;
            string message;
            // The first three codes join a cause line and a retry line with \n under the
            // connect-error title. The server-connection code stacks four transmission lines under
            // the transmission title.
            switch (errorCode)
            {
                case ElravoCoreErrorCode.AppSaveInvaildFtpIpAddressError:
                    title = Properties.Resources.APP_CONNECT_ERROR_TITLE;
                    message = Properties.Resources.APP_FTP_CONNECT_ERROR_MESSAGE1 + "\n" + Properties.Resources.APP_FTP_CONNECT_ERROR_RETRY_MESSAGE1;
                    break;

                case ElravoCoreErrorCode.AppSaveInvaildLoginCredentialsError:
                    title = Properties.Resources.APP_CONNECT_ERROR_TITLE;
                    message = Properties.Resources.APP_FTP_CONNECT_ERROR_MESSAGE2 + "\n" + Properties.Resources.APP_FTP_CONNECT_ERROR_RETRY_MESSAGE2;
                    break;

                case ElravoCoreErrorCode.AppSaveProxyConnectionError:
                    title = Properties.Resources.APP_CONNECT_ERROR_TITLE;
                    message = Properties.Resources.APP_FTP_CONNECT_ERROR_MESSAGE3 + "\n" + Properties.Resources.APP_FTP_CONNECT_ERROR_RETRY_MESSAGE3;
                    break;

                // This message is four resources separated by \n.
                case ElravoCoreErrorCode.AppSaveFtpServerConnectionError:
                    title = Properties.Resources.SCN_SAVE_TRANSMISSION_ERROR_TITLE;
                    message = Properties.Resources.SCN_SAVE_TRANSMISSION_ERROR_MESSAGE + "\n" +
                              Properties.Resources.SCN_SAVE_TRANSMISSION_ERROR_MESSAGE1 + "\n" +
                              Properties.Resources.SCN_SAVE_TRANSMISSION_ERROR_MESSAGE2 + "\n" +
                              Properties.Resources.SCN_SAVE_TRANSMISSION_ERROR_MESSAGE3;
                    break;

                default:
                    return new ErrorInfo(Properties.Resources.APP_PAGESCOUNT_INVALID_MESSAGE, Properties.Resources.APP_PAGESCOUNT_INVALID_TITLE);
            }

            return new ErrorInfo(message, title);
        }
        #endregion
        #endregion

        #region MetadataAreaSpecifying

        /// <summary>
        /// Get skip Metadata Error
        /// </summary>
        /// <param name="errorCode">Error Code.</param>
        /// <param name="deviceInfo">Device Information</param>
        /// <returns>ErrorInfo</returns>
        public ErrorInfo GetMetadataAreaSpecifyingErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // Duplicate metadata, data capacity over and abandoned changes each map to their own
            // pair. The upload has already run before the switch.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            switch (errorCode)
            {
                case ElravoCoreErrorCode.DeviceDuplicateMetadataError:
                    return new ErrorInfo(Elravo.UI.Wpf.Properties.Resources.INF_METADATA_AREA_RESET_MESSAGE, Elravo.UI.Wpf.Properties.Resources.INF_METADATA_AREA_RESET_TITLE);

                case ElravoCoreErrorCode.DeviceDataCapacityOverError:
                    return new ErrorInfo(Elravo.UI.Wpf.Properties.Resources.INF_METADATA_TOOMANY_MESSAGE, Elravo.UI.Wpf.Properties.Resources.INF_METADATA_TOOMANY_TITLE);

                case ElravoCoreErrorCode.AbandonChangesII:
                    return new ErrorInfo(Elravo.UI.Wpf.Properties.Resources.INF_EXIT_WITHOUT_SAVE_MESSAGE, Elravo.UI.Wpf.Properties.Resources.INF_EXIT_WITHOUT_SAVE_TITLE);

                default:
                    return new ErrorInfo(Elravo.UI.Wpf.Properties.Resources.APP_PAGESCOUNT_INVALID_MESSAGE, Elravo.UI.Wpf.Properties.Resources.APP_PAGESCOUNT_INVALID_TITLE);
            }
        }

        #endregion

        #region Blank Separator Error

        public ErrorInfo GetSeparationSettingErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // The upload runs first, so it has already happened even when the switch then throws.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            switch (errorCode)
            {
                case ElravoCoreErrorCode.DeviceSkipBlankPageSettingError:
                    return new ErrorInfo(Elravo.UI.Wpf.Properties.Resources.SCN_REMOVE_BLANK_PAGE_INFO_MESSAGE, Elravo.UI.Wpf.Properties.Resources.SCN_REMOVE_BLANK_PAGE_INFO_TITLE);

                case ElravoCoreErrorCode.DeviceInsertBlankSheetError:
                    return new ErrorInfo(Elravo.UI.Wpf.Properties.Resources.INF_SEPARATOR_BY_BLANK_PAGE_MESSAGE, Elravo.UI.Wpf.Properties.Resources.INF_SEPARATOR_BY_BLANK_PAGE_TITLE);

                // Only the skip-blank-page and insert-blank-sheet codes are handled here. Any
                // other code throws NotImplementedException to the caller.
                default:
                    throw new NotImplementedException();
            }
        }

        #endregion
        #region SharePoint Online
        #region SaveFileToSharePointOnline
        #region SavetoSharePointOnline error
        /// <summary>
        /// Gets the Saveto SharePointOnline ErrorInfo of the <see cref="ElravoCoreErrorCode"/>.
        /// </summary>
        /// <param name="errorCode">Error Code.</param>
        /// <param name="deviceInfo">Device Information.</param>
        /// <returns>The SharePoint Online Error Info.</returns>
        public ErrorInfo GetSaveFileToSharePointOnlineErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // One code is mapped; any other code throws NotImplementedException after the upload
            // call has already run.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);

            string title;
            string message;
            switch (errorCode)
            {
                case ElravoCoreErrorCode.AppSaveSendsharepointonlineInternalServerError:
                    title = Properties.Resources.SCN_SAVE_TRANSMISSION_ERROR_TITLE;
                    // This message is four resources joined with \r\n under the shared
                    // transmission title.
                    message = Properties.Resources.SCN_SHAREPOINTONLINE_TRANSMISSION_ERROR_MESSAGE + "\r\n" +
                              Properties.Resources.SCN_SHAREPOINTONLINE_TRANSMISSION_ERROR_MESSAGE1 + "\r\n" +
                              Properties.Resources.SCN_SHAREPOINTONLINE_TRANSMISSION_ERROR_MESSAGE2 + "\r\n" +
                              Properties.Resources.SCN_SHAREPOINTONLINE_TRANSMISSION_ERROR_MESSAGE3;
                    break;

                default:
                    throw new NotImplementedException();
            }

            return new ErrorInfo(message, title);
        }
        #endregion
        #endregion
        #endregion

        #region Mail
        #region SendToEmail
        #region SendToEmail error
        /// <summary>
        /// Gets the Send to Email ErrorInfo of the <see cref="ElravoCoreErrorCode"/>.
        /// </summary>
        /// <param name="errorCode">Error Code.</param>
        /// <param name="deviceInfo">Device Information.</param>
        /// <returns>The Send to Email Error Info.</returns>
        public ErrorInfo GetSendToEmailErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            // Three codes are mapped; any other code throws NotImplementedException after this
            // upload call has run.
            ErrorLogInformation.UploadErrorLogIfNeeded(deviceInfo, errorCode);
            string title;
            string message;
            switch (errorCode)
            {
                // The connect-error cases start with the same base email message and end with the
                // same MESSAGE3 line. Only the two lines in the middle differ.
                case ElravoCoreErrorCode.AppEmailInvaildFtpaddressError:
                    title = Properties.Resources.APP_CONNECT_ERROR_TITLE;
                    message = Properties.Resources.APP_EMAIL_CONNECT_ERROR_MESSAGE + "\n" + Properties.Resources.APP_EMAIL_CONNECT_ERROR_MESSAGE1 + "\n" + Properties.Resources.APP_EMAIL_CONNECT_ERROR_MESSAGE2 + "\n" + Properties.Resources.APP_EMAIL_CONNECT_ERROR_MESSAGE3;
                    break;
                case ElravoCoreErrorCode.AppEmailInternetError:
                    title = Properties.Resources.APP_CONNECT_ERROR_TITLE;
                    message = Properties.Resources.APP_EMAIL_CONNECT_ERROR_MESSAGE + "\n" + Properties.Resources.APP_EMAIL_CONNECT_ERROR_MESSAGE4 + "\n" + Properties.Resources.APP_SHAREPOINTONLINE_CONNECT_ERROR_MESSAGE1 + "\n" + Properties.Resources.APP_EMAIL_CONNECT_ERROR_MESSAGE3;
                    break;
                // The internal-server case uses the transmission title and three send-email
                // transmission lines, followed by the same closing line as the connect-error
                // cases.
                case ElravoCoreErrorCode.AppSaveSendEmailInternalServerError:
                    title = Properties.Resources.SCN_SAVE_TRANSMISSION_ERROR_TITLE;
                    message = Properties.Resources.SCN_SEND_EMAIL_TRANSMISSION_ERROR_MESSAGE + "\n" + Properties.Resources.SCN_SEND_EMAIL_TRANSMISSION_ERROR_MESSAGE1 + "\n" + Properties.Resources.SCN_SEND_EMAIL_TRANSMISSION_ERROR_MESSAGE2 + "\n" + Properties.Resources.APP_EMAIL_CONNECT_ERROR_MESSAGE3;
                    break;
                default:
                    throw new NotImplementedException();
            }

            return new ErrorInfo(message, title);
        }
        #endregion
        #endregion
        #endregion
    }
}
