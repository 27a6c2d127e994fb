/*
 * Shows the scan key setting dialog and builds the button data it displays. Show creates the
 * window with a view model that is given this service and the device context, hooks Closed, and
 * then blocks in ShowDialog. When the window closes, the handler unhooks itself and raises
 * OnSettingFinished. Dismiss closes the current window from outside, which ends the same way. The
 * two Get methods turn the device's push-scan and function capabilities into display entries with
 * names and icon paths.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Views;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Properties;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Application;

namespace Elravo.UI.Wpf.Services
{
    public class ScanKeySettingDialogService : IScanKeySettingDialogService
    {
        /// <summary>
        /// Holds the last window that Show created. It is not cleared when the window closes, so
        /// Dismiss and the Closed handler both act on that window.
        /// </summary>
        private ScanKeySettingDialogView window;

        public void Show(DeviceContext context)
        {
            window = new ScanKeySettingDialogView();
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.DataContext = new ScanKeySettingDialogViewModel(this, context);
            window.ShowInTaskbar = false;
            window.Owner = Application.Current.MainWindow;
            // Hooked before ShowDialog, because ShowDialog does not return until the window has
            // closed.
            window.Closed += NotifyOnSettingFinished;
            window.ShowDialog();
        }

        /// <summary>
        /// Does nothing before the first Show, while window is still null.
        /// </summary>
        public void Dismiss()
        {
            if (window != null)
            {
                window.Close();
            }
        }

        /// <summary>
        /// Entries come out in a fixed order, PC then Vector then Image then Email, whatever order
        /// the capability list uses. Each kind appears at most once, because membership is tested
        /// with Contains. Capability values other than these four are not shown, and an empty
        /// capability list gives an empty result.
        /// </summary>
        private List<ScanKeySettingDisplayInfo> CreateScanKeySettingDisplayInfoList(DeviceContext context)
        {
            List<ScanKeySettingDisplayInfo> scanKeySettingDisplayInfoList = new List<ScanKeySettingDisplayInfo>();

            List<ScanSupportPushScan> scanKeyScanSupportList = new List<ScanSupportPushScan>();
            // canChangeToPc is true only when ToPc is the sole entry in the capability list. For
            // example, {ToPc} gives one entry with the PC label and the pushScan_pc icon. {ToPc,
            // ToEmail} gives the File label and the PushScan_File icon, followed by Email.
            bool canChangeToPc = false;
            if (context.ScanCapability.SupportPushScansList.Contains(ScanSupportPushScan.ToPc))
            {
                scanKeyScanSupportList.Add(ScanSupportPushScan.ToPc);
                if (context.ScanCapability.SupportPushScansList.Count == 1)
                {
                    canChangeToPc = true;
                }
            }
            if (context.ScanCapability.SupportPushScansList.Contains(ScanSupportPushScan.ToVector))
            {
                scanKeyScanSupportList.Add(ScanSupportPushScan.ToVector);
            }
            if (context.ScanCapability.SupportPushScansList.Contains(ScanSupportPushScan.ToImage))
            {
                scanKeyScanSupportList.Add(ScanSupportPushScan.ToImage);
            }
            if (context.ScanCapability.SupportPushScansList.Contains(ScanSupportPushScan.ToEmail))
            {
                scanKeyScanSupportList.Add(ScanSupportPushScan.ToEmail);
            }

            foreach (var item in scanKeyScanSupportList)
            {
                switch (item)
                {
                    case ScanSupportPushScan.ToImage:
                        // The normal and pressed icons use the same image, here and in every other
                        // entry, so a button looks the same when pressed.
                        scanKeySettingDisplayInfoList.Add(new ScanKeySettingDisplayInfo()
                        {
                            DisplayName = Resources.DEV_SCAN_KEY_SETTING_DIALOG_IMAGE_FUNCTION,
                            NormalIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/PushScan_Image.png",
                            PressedIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/PushScan_Image.png",
                            ScanKeyType = PushScanSettingInfo.Types.ScanKeyType.Picture
                        });
                        break;
                    case ScanSupportPushScan.ToVector:
                        scanKeySettingDisplayInfoList.Add(new ScanKeySettingDisplayInfo()
                        {
                            DisplayName = Resources.DEV_SCAN_KEY_SETTING_DIALOG_OCR_FUNCTION,
                            NormalIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/PushScan_OCR.png",
                            PressedIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/PushScan_OCR.png",
                            ScanKeyType = PushScanSettingInfo.Types.ScanKeyType.Ocr
                        });
                        break;
                    case ScanSupportPushScan.ToEmail:
                        scanKeySettingDisplayInfoList.Add(new ScanKeySettingDisplayInfo()
                        {
                            DisplayName = Resources.DEV_SCAN_KEY_SETTING_DIALOG_EMAIL_FUNCTION,
                            NormalIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/PushScan_E-Mail.png",
                            PressedIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/PushScan_E-Mail.png",
                            ScanKeyType = PushScanSettingInfo.Types.ScanKeyType.Email
                        });
                        break;
                    // Both branches map to ScanKeyType.File; only the label and the icon depend on
                    // canChangeToPc.
                    case ScanSupportPushScan.ToPc:
                        if (canChangeToPc)
                        {
                            scanKeySettingDisplayInfoList.Add(new ScanKeySettingDisplayInfo()
                            {
                                DisplayName = Resources.DEV_SCAN_KEY_SETTING_DIALOG_PC_FUNCTION,
                                NormalIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/pushScan_pc.png",
                                PressedIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/pushScan_pc.png",
                                ScanKeyType = PushScanSettingInfo.Types.ScanKeyType.File,
                            });
                        }
                        else
                        {
                            scanKeySettingDisplayInfoList.Add(new ScanKeySettingDisplayInfo()
                            {
                                DisplayName = Resources.DEV_SCAN_KEY_SETTING_DIALOG_FILE_FUNCTION,
                                NormalIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/PushScan_File.png",
                                PressedIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/PushScan_File.png",
                                ScanKeyType = PushScanSettingInfo.Types.ScanKeyType.File
                            });
                        }
                        break;
                    default:
                        break;
                }
            }

            return scanKeySettingDisplayInfoList;
        }

        public event EventHandler OnSettingFinished;

        public List<ScanKeySettingDisplayInfo> GetScanKeySettingDisplayInfoList(DeviceContext context)
        {
            return CreateScanKeySettingDisplayInfoList(context);
        }

        /// <summary>
        /// Unhooks from the window before raising OnSettingFinished, so the handler runs once per
        /// window. Listeners receive this service as the sender and an empty EventArgs.
        /// </summary>
        private void NotifyOnSettingFinished(object sender, EventArgs args)
        {
            window.Closed -= NotifyOnSettingFinished;
            OnSettingFinished?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Returns a filled entry only when the device lists PushWorkFlow among its supported
        /// functions. Otherwise it returns a default PushWorkflowDisplayInfo, never null.
        /// </summary>
        public PushWorkflowDisplayInfo GetPushWorkflowDisplayInfo(DeviceContext context)
        {
            if (context.DeviceInfoCapability.SupportedFunctionsList.
                Contains(DeviceInfoCapability.Types.SupportFunction.PushWorkFlow) == true)
            {
                return new PushWorkflowDisplayInfo()
                {
                    DisplayName = Resources.DEV_SCAN_KEY_SETTING_DIALOG_WORKFLOW_FUNCTION,
                    NormalIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/pushworkflow.png",
                    PressedIconPath = "pack://application:,,,/Resources/Image/22_DeviceSetting/png/pushworkflow.png"
                };
            }
            return new PushWorkflowDisplayInfo();
        }
    }
}
