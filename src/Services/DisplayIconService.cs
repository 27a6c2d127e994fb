/*
 * Maps UI setting values to pack URI strings of bundled PNG images, covering printing, copying,
 * scanning, workflows, device status, ink colours and cloud destinations, and also extracts shell
 * icons for files and external applications. No method keeps any state or depends on another
 * having been called first. Most pick a path with a switch on an enum, two compare a job id string
 * in turn, and a few ignore their argument and return one fixed path. Unmatched values fall back
 * in one of four ways, depending on the method: the no-image error picture, a generic image, null,
 * or string.Empty, so each caller must handle the form its own method uses. The icon methods use
 * the file system instead: GetExternalAppIcon finds the program file to show and passes it to
 * ExtractAssociatedIcon, which returns a WPF BitmapSource typed as object, or null.
 */
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ValueObjects.WorkflowHandling;
using Elravo.UI.Core.ViewModels;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 画像パスクラス
    /// </summary>
    public class DisplayIconService : IDisplayIconService
    {
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// メディアタイプの図を取得します
        /// </summary>
        /// <param name="mediaType">メディアタイプ</param>
        /// <returns>画像パス</returns>
        public string Get(PrintMediaType mediaType)
        {
            // The fallback held in text is the no-image error picture, not null. Plain, InkJet and
            // Glossy each get their own print preview image. Any other value gets that fallback,
            // including an integer cast to PrintMediaType that matches no member (C# enums can
            // hold any value of their underlying type), so for example (PrintMediaType)99 shows
            // the error picture.
            string text = "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
            switch (mediaType)
            {
                case PrintMediaType.Plain:
                    return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_type_plain.png";
                case PrintMediaType.InkJet:
                    return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_type_inkjet.png";
                case PrintMediaType.Glossy:
                    return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_type_glossy.png";
                default:
                    return text;
            }
        }

        /// <summary>
        /// 用紙サイズのアイコンを取得します
        /// </summary>
        /// <param name="mediaSize">用紙サイズの値</param>
        /// <returns>アイコンファイルパス</returns>
        public string Get(MediaSize mediaSize)
        {
            // The mediaSize argument is never read, so every paper size gets the same generic size
            // image. Returning a per-size picture would mean adding a switch here.
            return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_size.png";
        }

        /// <summary>
        /// フチなし印刷の図を取得します。
        /// </summary>
        /// <param name="borderless">フチなし印刷の値</param>
        /// <returns>画像パス</returns>
        public string GetBorderless(bool borderless)
        {
            string text = "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
            // true yields the borderless-on image and false the borderless-off image. Both
            // branches assign text, so the result is always one of these two paths.
            if (borderless)
            {
                text = "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_borderless_on.png";
            }
            else
            {
                text = "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_borderless_off.png";
            }

            return text;
        }

        /// <summary>
        /// レイアウトの図を取得します
        /// </summary>
        /// <param name="layoutType">レイアウトタイプ</param>
        /// <returns>画像パス</returns>
        public string Get(LayoutType layoutType)
        {
            // Only the 1-in-1, 2-in-1 and 4-in-1 print layouts have images here. They come from
            // the 10_PrintPreview folder and have no orientation variants, unlike the copy layout
            // images chosen by Get(CopyLayout, CopyLayoutOrientation). Any other LayoutType gets
            // the no-image picture.
            string text = "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
            switch (layoutType)
            {
                case LayoutType.Layout1In1:
                    return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_layout_1in1.png";
                case LayoutType.Layout2In1:
                    return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_layout_2in1.png";
                case LayoutType.Layout4In1:
                    return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_layout_4in1.png";
                default:
                    return text;
            }
        }

        /// <summary>
        /// 両面印刷の図を取得します。
        /// </summary>
        /// <param name="duplex">面印刷の値</param>
        /// <returns>画像パス</returns>
        public string Get(Duplex duplex)
        {
            string text = "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
            // Off, LongEdge and ShortEdge each map to their own two-sided image. Any other Duplex
            // value gets the no-image error picture held in text.
            switch (duplex)
            {
                case Duplex.Off:
                    return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_2sided_off.png";
                case Duplex.LongEdge:
                    return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_2sided_longedge.png";
                case Duplex.ShortEdge:
                    return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_2sided_shortedge.png";
                default:
                    return text;
            }
        }

        /// <summary>
        /// カード印刷の図を取得します。
        /// </summary>
        /// <returns>画像パス</returns>
        public string GetCardSlotDuplexON()
        {
            // Takes no argument and always returns the card scan image from the 11_Scan_General
            // folder.
            return "pack://application:,,,/Resources/Image/11_Scan_General/png/setting_cardscan.png";
        }

        /// <summary>
        /// メディアカラータイプの図を取得します。
        /// </summary>
        /// <param name="printColorType">カラータイプ</param>
        /// <returns>画像パス</returns>
        public string Get(PrintColor printColorType)
        {
            string text = "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
            // AutoChrome has no statement of its own and falls through to MonoChrome, so both show
            // the mono print image. Color shows the colour image, and any other value shows the
            // no-image picture.
            switch (printColorType)
            {
                case PrintColor.AutoChrome:
                case PrintColor.MonoChrome:
                    return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_monoprint.png";
                case PrintColor.Color:
                    return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_colorprint.png";
                default:
                    return text;
            }
        }

        /// <summary>
        /// 印刷品質の図を取得します
        /// </summary>
        /// <param name="printQualityType">印刷品質タイプ</param>
        /// <returns>画像パス</returns>
        public string Get(PrintQualityType printQualityType)
        {
            string text = "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
            // These two quality images sit directly under Resources/Image rather than in
            // 10_PrintPreview. Only Normal and Fine are mapped, and anything else gets the
            // no-image picture. Copy quality uses the separate Get(CopyQuality) overload, which
            // has Best instead of Fine.
            switch (printQualityType)
            {
                case PrintQualityType.Normal:
                    return "pack://application:,,,/Resources/Image/quality_normal.png";
                case PrintQualityType.Fine:
                    return "pack://application:,,,/Resources/Image/quality_fine.png";
                default:
                    return text;
            }
        }
        /// <summary>
        /// トレイの図を取得します
        /// </summary>
        /// <param name="printInputTray">給紙トレイタイプ</param>
        /// <returns>画像パス</returns>
        public string Get(PrintInputTray printInputTray)
        {
            string text = "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
            switch (printInputTray)
            {
                case PrintInputTray.Auto:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                case PrintInputTray.Tray1:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                case PrintInputTray.Tray2:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                case PrintInputTray.Tray3:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                case PrintInputTray.Tray4:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                case PrintInputTray.ManualFeed:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                default:
                    return text;
            }
        }
        /// <summary>
        /// 排紙トレイの図を取得します
        /// </summary>
        /// <param name="printOutputBin">排紙トレイタイプ</param>
        /// <returns>画像パス</returns>
        public string Get(PrintOutputBin printOutputBin)
        {
            string text = "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
            switch (printOutputBin)
            {
                case PrintOutputBin.CenterTray:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                case PrintOutputBin.RightTray:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                case PrintOutputBin.E:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                case PrintOutputBin.MFinisher:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                case PrintOutputBin.Cover:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                case PrintOutputBin.Offset:
                    return "pack://application:,,,/Resources/Image/error_print_photo_noimage.png";
                default:
                    return text;
            }
        }

        /// <summary>
        /// スキャンアクションに対応する画像パスを取得します。
        /// </summary>
        /// <param name="action">スキャンアクション</param>
        /// <returns>画像パス</returns>
        public string Get(ScanAction action)
        {
            // Each of the eight scan actions has its own image in the 06 folder. Mail maps to
            // scan_app.png, while ScanActionMulti.Mail maps to scan_mail.png, so the same word
            // gives different icons in the two overloads. Unmatched actions return null rather
            // than an error picture, and a WPF image bound to null shows nothing.
            switch (action)
            {
                case ScanAction.Computer:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_pc.png";
                case ScanAction.Cloud:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_cloud.png";
                case ScanAction.Mail:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_app.png";
                case ScanAction.AttachedMail:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_attached_email.png";
                case ScanAction.SharePoint:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_sharepoint.png";
                case ScanAction.ToMail:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_to_mail.png";
                case ScanAction.Ftp:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_ftp.png";
                case ScanAction.SharePointOnline:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_sharepoint_online.png";
                default:
                    return null;
            }
        }

        /// <summary>
        /// 連続スキャンアクションに対応する画像パスを取得します。
        /// </summary>
        /// <param name="actionMulti">スキャン連続モードのスキャンアクション</param>
        /// <returns>画像パス</returns>
        public string Get(ScanActionMulti actionMulti)
        {
            // Only Mail and SharePoint are mapped in multi-scan mode, and any other value returns
            // null. SharePoint uses the same file as ScanAction.SharePoint.
            switch (actionMulti)
            {
                case ScanActionMulti.Mail:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_mail.png";
                case ScanActionMulti.SharePoint:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_sharepoint.png";

                default:
                    return null;
            }
        }

        /// <summary>
        /// 原稿サイズアイコンを取得します
        /// </summary>
        /// <param name="documentSize">原稿サイズ</param>
        /// <returns>アイコンファイルパス</returns>
        public string Get(UIDocumentSize documentSize)
        {
            // The documentSize argument is never read. Every document size shares the generic size
            // image that Get(MediaSize) also returns.
            return "pack://application:,,,/Resources/Image/10_PrintPreview/png/setting_size.png";
        }

        /// <summary>
        /// スキャンカラーの図を取得します。
        /// </summary>
        /// <param name="scanColorType">スキャンカラータイプ</param>
        /// <returns>画像パス</returns>
        public string Get(ScanColorType scanColorType)
        {
            // Each of the five colour types has its own image. PseudoGrayScale gets the
            // error-diffusion variant of the mono scan image, and Binary gets the black-and-white
            // variant. Any other value returns null.
            switch (scanColorType)
            {
                case ScanColorType.Auto:
                    return "pack://application:,,,/Resources/Image/11_Scan_General/png/setting_autocolor.png";
                case ScanColorType.Binary:
                    return "pack://application:,,,/Resources/Image/11_Scan_General/png/setting_monoscan_bw.png";
                case ScanColorType.FullColor:
                    return "pack://application:,,,/Resources/Image/11_Scan_General/png/setting_colorscan.png";
                case ScanColorType.Grayscale:
                    return "pack://application:,,,/Resources/Image/11_Scan_General/png/setting_monoscan.png";
                case ScanColorType.PseudoGrayScale:
                    return "pack://application:,,,/Resources/Image/11_Scan_General/png/setting_monoscan_errordiffusion.png";

                default:
                    return null;
            }
        }

        /// <summary>
        /// 解像度の図を取得します。
        /// </summary>
        /// <param name="resolution">解像度タイプ</param>
        /// <returns>画像パス</returns>
        public string Get(Resolution resolution)
        {
            // Only Xdpi is read, so the icon depends on the horizontal resolution alone. For
            // example, 150 gives the 100/150/200 image, 400 gives the 300/400 image and 600 gives
            // its own. Any other value, such as 1200, 75 or 0, falls to the default and shows the
            // 1200 image, so the default is the catch-all rather than a 1200-only case.
            switch (resolution.Xdpi)
            {
                case 100:
                case 150:
                case 200:
                    return "pack://application:,,,/Resources/Image/11_Scan_General/png/setting_resolution_100150200.png";
                case 300:
                case 400:
                    return "pack://application:,,,/Resources/Image/11_Scan_General/png/setting_resolution_300400.png";
                case 600:
                    return "pack://application:,,,/Resources/Image/11_Scan_General/png/setting_resolution_600.png";
                default:
                    return "pack://application:,,,/Resources/Image/11_Scan_General/png/setting_resolution_1200.png";
            }
        }

        /// <summary>
        /// ダイアログワークフローアイコンの画像パスを取得します。
        /// </summary>
        /// <returns>画像パス</returns>
        public string GetWorkflowBackground()
        {
            // The images in this class come from two places. Paths with
            // "Elravo.UI.Wpf.Resources;component" come from that referenced assembly, and the
            // others come from the application's own resources. Moving an image means changing its
            // path form too.
            return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_workflow_base.png";
        }

        /// <summary>
        /// ダイアログ管理ワークフローアイコンの画像パスを取得します。
        /// </summary>
        /// <returns>画像パス</returns>
        public string GetManagedWorkflowBackground()
        {
            // This is the "Managed" counterpart of GetWorkflowBackground. Like the other Managed
            // methods below, it draws from the 20_Information images in the application's own
            // resources rather than the 05 folder.
            return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_base.png";
        }

        /// <summary>
        /// ワークフローアイコンの画像パスを取得します。
        /// </summary>
        /// <param name="action">ワークフロー実行アクション</param>
        /// <returns>画像パス</returns>
        public string GetWorkflowAction(WorkflowActionType action)
        {
            // Each action maps to the same file as the matching ScanAction in Get(ScanAction): Pc
            // to scan_pc, App to scan_app, Email to scan_attached_email, and so on.
            // WorkflowActionType.Scan has no case here and returns null, whereas
            // GetWorkflowActionIcon gives it scan.png.
            switch (action)
            {
                case WorkflowActionType.Pc:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_pc.png";
                case WorkflowActionType.App:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_app.png";
                case WorkflowActionType.Email:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_attached_email.png";
                case WorkflowActionType.Cloud:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_cloud.png";
                case WorkflowActionType.SharePoint:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_sharepoint.png";
                case WorkflowActionType.ToMail:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_to_mail.png";
                case WorkflowActionType.Ftp:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_ftp.png";
                case WorkflowActionType.SharePointOnline:
                    return "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan_sharepoint_online.png";
                default:
                    // WorkflowActionType.Nothingはアイコン表示しない。
                    return null;
            }
        }

        /// <summary>
        /// ワークフローアウトプットジョブアイコンの画像パスを取得します。
        /// </summary>
        /// <param name="jobId">ジョブID</param>
        /// <returns>画像パス</returns>
        public string GetWorkflowOutputJobIcon(string jobId)
        {
            // jobId is compared in turn against the id that WorkflowJobHelper.GetJobId produces
            // for each of eight ScanAction values, and the first match returns.
            // string.Equals(string) is an ordinal, case-sensitive comparison, so an id that
            // differs only in case matches nothing. A null jobId throws NullReferenceException at
            // this first call. If two actions ever yielded the same id, the earlier check in this
            // order would win.
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.Computer)))
            {
                return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_pc.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.Mail)))
            {
                return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_openapp.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.AttachedMail)))
            {
                return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_email.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.Cloud)))
            {
                return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_cloud.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.SharePoint)))
            {
                return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_sharepoint.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.ToMail)))
            {
                return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_to_email.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.Ftp)))
            {
                return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_ftp.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.SharePointOnline)))
            {
                return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_sharepoint_online.png";
            }
            // No known job id gives string.Empty rather than null, so callers testing only for
            // null will treat this result as a path.
            return string.Empty;
        }

        /// <summary>
        /// ワークフローアウトプットジョブアイコンの画像パスを取得します。
        /// </summary>
        /// <param name="jobId">ジョブID</param>
        /// <returns>画像パス</returns>
        public string GetManagedWorkflowOutputJobIcon(string jobId)
        {
            // Makes the same eight checks, in the same order, as GetWorkflowOutputJobIcon but
            // returns 20_Information images. The ToMail file here is named to_mail, while the
            // other method uses to_email. A new output action has to be added to both lists for
            // the two views to stay in step. A null jobId throws here too, and no match returns
            // string.Empty.
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.Computer)))
            {
                return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_output_pc.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.Mail)))
            {
                return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_output_openapp.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.AttachedMail)))
            {
                return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_output_email.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.Cloud)))
            {
                return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_output_cloud.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.SharePoint)))
            {
                return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_output_sharepoint.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.ToMail)))
            {
                return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_output_to_mail.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.Ftp)))
            {
                return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_output_ftp.png";
            }
            if (jobId.Equals(WorkflowJobHelper.GetJobId(ScanAction.SharePointOnline)))
            {
                return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_output_sharepoint_online.png";
            }
            return string.Empty;
        }

        /// <summary>
        /// ワークフローアクションのアイコン画像パスを取得します。
        /// </summary>
        /// <param name="type">ワークフローアクション種</param>
        /// <returns>画像パス</returns>
        public string GetWorkflowActionIcon(WorkflowActionType type)
        {
            // Each result is this prefix plus a file name. For example, Ftp gives the prefix
            // followed by "scan_ftp.png", which is the same full URI that GetWorkflowAction
            // returns for Ftp. Scan is mapped only in this method, and any other value returns
            // null.
            string imageUriBase = "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/";

            switch (type)
            {
                case WorkflowActionType.Scan:
                    return imageUriBase + "scan.png";
                case WorkflowActionType.Pc:
                    return imageUriBase + "scan_pc.png";
                case WorkflowActionType.App:
                    return imageUriBase + "scan_app.png";
                case WorkflowActionType.Email:
                    return imageUriBase + "scan_attached_email.png";
                case WorkflowActionType.Cloud:
                    return imageUriBase + "scan_cloud.png";
                case WorkflowActionType.SharePoint:
                    return imageUriBase + "scan_sharepoint.png";
                case WorkflowActionType.ToMail:
                    return imageUriBase + "scan_to_mail.png";
                case WorkflowActionType.Ftp:
                    return imageUriBase + "scan_ftp.png";
                case WorkflowActionType.SharePointOnline:
                    return imageUriBase + "scan_sharepoint_online.png";
                default:
                    return null;
            }
        }

        /// <summary>
        /// ワークフローアイコンフレームの画像パスを取得します。
        /// </summary>
        /// <param name="type">アイコンフレーム種</param>
        /// <returns>画像パス</returns>
        public string GetWorkflowFrame(WorkflowIconFrameType type)
        {
            // The Normal and Shortcut frames come from the referenced resource assembly's 05
            // folder. Any other frame type returns null, so no frame is drawn.
            switch (type)
            {
                case WorkflowIconFrameType.Normal:
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_workflow_normal.png";
                case WorkflowIconFrameType.Shortcut:
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_workflow_shortcut.png";
                default:
                    return null;
            }
        }

        /// <summary>
        /// ダイアログ管理ワークフローアイコンフレームの画像パスを取得します。
        /// </summary>
        /// <param name="type">アイコンフレーム種</param>
        /// <returns>画像パス</returns>
        public string GetManagedWorkflowFrame(WorkflowIconFrameType type)
        {
            // Uses the same two frame types as GetWorkflowFrame but returns the 20_Information
            // images. An unmatched type returns null.
            switch (type)
            {
                case WorkflowIconFrameType.Normal:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_normal.png";
                case WorkflowIconFrameType.Shortcut:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_shortcut.png";
                default:
                    return null;
            }
        }

        /// <summary>
        /// ワークフローアイコンマークの画像パスを取得します。
        /// </summary>
        /// <param name="type">アイコンマーク種</param>
        /// <returns>画像パス</returns>
        public string GetWorkflowMark(WorkflowIconMarkType type)
        {
            // Three mark types are mapped to images in the resource assembly: None, Pushworkflow
            // and PushworkflowUnsupported. Note that None still yields an image file. Other values
            // return null.
            switch (type)
            {
                case WorkflowIconMarkType.None:
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/workflow_mark_none.png";
                case WorkflowIconMarkType.Pushworkflow:
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/workflow_mark_pushworkflow.png";
                case WorkflowIconMarkType.PushworkflowUnsupported:
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/workflow_mark_pushworkflow_unsupported.png";
                default:
                    return null;
            }
        }

        /// <summary>
        /// ダイアログ管理ワークフローアイコンマークの画像パスを取得します。
        /// </summary>
        /// <param name="type">アイコンマーク種</param>
        /// <returns>画像パス</returns>
        public string GetManagedWorkflowMark(WorkflowIconMarkType type)
        {
            // Only None and Pushworkflow are mapped here. PushworkflowUnsupported has no case and
            // so returns null in this method, while GetWorkflowMark returns an image for it.
            switch (type)
            {
                case WorkflowIconMarkType.None:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_mark_none.png";
                case WorkflowIconMarkType.Pushworkflow:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_mark_pushworkflow.png";
                default:
                    return null;
            }
        }

        /// <summary>
        /// ステータスアイコンの画像パスを取得します。
        /// </summary>
        /// <param name="deviceStatusType">フッターアイコン種</param>
        /// <returns>画像パス</returns>
        public string Get(DeviceStatusType deviceStatusType)
        {
            // Offline, Online, Warning and Error each map to a top status image in the resource
            // assembly. Any other status returns string.Empty rather than null.
            switch (deviceStatusType)
            {
                case DeviceStatusType.Offline:
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_status_offline.png";
                case DeviceStatusType.Online:
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_status_online.png";
                case DeviceStatusType.Warning:
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_status_warning.png";
                case DeviceStatusType.Error:
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_status_error.png";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 送信先アイコン（大）の画像パスを取得します。
        /// </summary>
        /// <param name="serviceType">クラウドサービス</param>
        /// <returns>画像パス</returns>
        public string GetCloudLargeIcon(CloudServiceType serviceType)
        {
            // Dropbox, GoogleDrive and OneDrive get their own large images. Every other service,
            // including Outlook and SharePointOnline, gets the generic cloud image, which is the
            // same file GetWorkflowOutputJobIcon returns for the Cloud job id. This method never
            // returns null or an empty string.
            switch (serviceType)
            {
                case CloudServiceType.Dropbox:
                    return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_dorpbox.png";
                case CloudServiceType.GoogleDrive:
                    return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_googledrive.png";
                case CloudServiceType.OneDrive:
                    return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_onedrive.png";
                default:
                    return "pack://application:,,,/Resources/Image/14_WorkFlowLv2/png/workflow_output_cloud.png";
            }
        }

        /// <summary>
        /// 管理ワークフロー画面前面の送信先アイコンの画像パスを取得します。
        /// </summary>
        /// <param name="serviceType">クラウドサービス</param>
        /// <returns>画像パス</returns>
        public string GetCloudManagedIcon(CloudServiceType serviceType)
        {
            // Five services have their own front-face images here, two more than in the large and
            // small-symbol methods. Any other service gets the generic information_cloud image, so
            // the result is never empty.
            switch (serviceType)
            {
                case CloudServiceType.Dropbox:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_dropbox.png";
                case CloudServiceType.GoogleDrive:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_googledrive.png";
                case CloudServiceType.OneDrive:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_onedrive.png";
                case CloudServiceType.Outlook:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_outlook.png";
                case CloudServiceType.SharePointOnline:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_sharepointonline_btn.png";
                default:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_cloud.png";
            }
        }

        /// <summary>
        /// 管理ワークフロー画面背面の送信先シンボルアイコンの画像パスを取得します。
        /// </summary>
        /// <param name="serviceType">クラウドサービス</param>
        /// <returns>画像パス</returns>
        public string GetCloudManagedSmallSymbolIcon(CloudServiceType serviceType)
        {
            // Only the three storage services have output symbols. Outlook, SharePointOnline and
            // any other service fall back to information_cloud.png, the same file used as the
            // default of GetCloudManagedIcon.
            switch (serviceType)
            {
                case CloudServiceType.Dropbox:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_output_dropbox.png";
                case CloudServiceType.GoogleDrive:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_output_googledrive.png";
                case CloudServiceType.OneDrive:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_workflow_output_onedrive.png";
                default:
                    return "pack://application:,,,/Resources/Image/20_Information/png/information_cloud.png";
            }
        }

        /// <summary>
        /// ファイルパスより関連付けされているアイコンを抽出する。
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>アイコン</returns>
        public object ExtractAssociatedIcon(string filePath)
        {
            // File.Exists returns false, and does not throw, for a null, empty or invalid path and
            // for a file the caller cannot access. All of those cases return null here, so callers
            // must handle a null icon.
            if (!File.Exists(filePath))
            {
                return null;
            }

            BitmapSource icon;
            // System.Drawing.Icon.ExtractAssociatedIcon returns the shell icon for the file, which
            // for an executable is normally its own embedded icon. Int32Rect.Empty asks
            // CreateBitmapSourceFromHIcon for the whole icon, and FromEmptyOptions keeps its
            // native size. The using block disposes the System.Drawing.Icon once the WPF bitmap
            // has been built.
            using (System.Drawing.Icon sysicon = System.Drawing.Icon.ExtractAssociatedIcon(filePath))
            {
                IntPtr handle = sysicon.Handle;
                icon = Imaging.CreateBitmapSourceFromHIcon(handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

                DeleteObject(handle);
            }

            // The result is a WPF BitmapSource returned as object, so callers cast it or bind it
            // directly to an Image source.
            return icon;
        }

        /// <summary>
        /// 外部アプリケーションをマウントしている実体ファイルを取得し、そのアイコンを返します。
        /// </summary>
        /// <param name="setting">外部アプリケーション情報</param>
        /// <returns>アイコン</returns>
        public object GetExternalAppIcon(ExternalAppSetting setting)
        {
            // A null setting throws NullReferenceException here. ApplicationPath is the starting
            // point and stays the path used unless the rundll32 test below replaces it.
            string programPath = setting.ApplicationPath;
            // A new FileAssocService is created on each call and nothing from it is kept between
            // calls.
            var assocService = new FileAssocService();
            if (assocService.IsRundll32Exe(programPath))
            {
                // rundll32の場合は、実体ファイルのアイコンを取得する
                programPath = assocService.GetRundll32EntityFilePath(setting.CommandLine);
            }

            // The path that reaches this call may be the original ApplicationPath or the one found
            // from CommandLine. If that path is null, empty or missing on disk,
            // ExtractAssociatedIcon returns null, so the external app simply has no icon.
            return this.ExtractAssociatedIcon(programPath);
        }

        /// <summary>
        /// インクの色に合ったアイコン画像のパスを取得します。
        /// </summary>
        /// <param name="colorShortName">インク色名</param>
        /// <returns>画像パス</returns>
        public string GetColorIcon(string colorShortName)
        {
            // A switch on a string compares exact, case-sensitive values, so only "M", "Y", "C"
            // and "BK" match. Inputs such as "m", "K", " M" or null all go to default and return
            // string.Empty.
            switch (colorShortName)
            {
                case "M":
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/23_Status/png/ink_m_name.png";
                case "Y":
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/23_Status/png/ink_y_name.png";
                case "C":
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/23_Status/png/ink_c_name.png";
                case "BK":
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/23_Status/png/ink_bk_name.png";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// ステータスアイコン（大）を返します。
        /// </summary>
        /// <param name="type">デバイスステータスタイプ</param>
        /// <returns>画像パス</returns>
        public string GetStatusLargeIcon(DeviceStatusType type)
        {
            // The type argument is never read, and every call returns string.Empty.
            return string.Empty;
        }

        /// <summary>
        /// コピー画面の[レイアウト]ボタンに設定する画像を取得する。
        /// </summary> 
        /// <param name="pagelayout">ページレイアウト</param>
        /// <param name="layoutOrientation">レイアウト向き</param>
        /// <returns>画像パス</returns>
        public string Get(CopyLayout pagelayout, CopyLayoutOrientation layoutOrientation)
        {
            // imagePath starts empty and is set only by a matching case, so every unhandled
            // combination returns string.Empty. Portrait maps six layouts, but Landscape maps only
            // 2-in-1 and 4-in-1. For example, Layout1In1 with Landscape, Poster3x3 with Landscape,
            // or any orientation other than these two all return string.Empty.
            var imagePath = string.Empty;

            if (layoutOrientation == CopyLayoutOrientation.Portrait)
            {
                switch (pagelayout)
                {
                    case CopyLayout.Layout1In1:
                        imagePath = "pack://application:,,,/Resources/Image/13_copy/png/setting_layout_1in1.png";
                        break;
                    case CopyLayout.Layout2In1:
                        imagePath = "pack://application:,,,/Resources/Image/13_copy/png/setting_layout_2in1_p.png";
                        break;
                    // The two ID-copy layouts are listed only under Portrait. Layout2In1ID takes
                    // the vertical image and Layout2In1ID4Pages takes the horizon image, and both
                    // return string.Empty in Landscape.
                    case CopyLayout.Layout2In1ID:
                        imagePath = "pack://application:,,,/Resources/Image/13_copy/png/setting_2in1id_vertical.png";
                        break;
                    case CopyLayout.Layout2In1ID4Pages:
                        imagePath = "pack://application:,,,/Resources/Image/13_copy/png/setting_2in1id_horizon.png";
                        break;
                    case CopyLayout.Layout4In1:
                        imagePath = "pack://application:,,,/Resources/Image/13_copy/png/setting_layout_4in1_p.png";
                        break;
                    case CopyLayout.Poster3x3:
                        imagePath = "pack://application:,,,/Resources/Image/13_copy/png/setting_poster_3x3.png";
                        break;
                    default:
                        break;
                }
            }
            else if (layoutOrientation == CopyLayoutOrientation.Landscape)
            {
                switch (pagelayout)
                {
                    case CopyLayout.Layout2In1:
                        // The 2-in-1 and 4-in-1 layouts have separate _l files for landscape,
                        // matching the _p files used in the portrait table above.
                        imagePath = "pack://application:,,,/Resources/Image/13_copy/png/setting_layout_2in1_l.png";
                        break;
                    case CopyLayout.Layout4In1:
                        imagePath = "pack://application:,,,/Resources/Image/13_copy/png/setting_layout_4in1_l.png";
                        break;
                    default:
                        break;
                }
            }

            return imagePath;
        }

        /// <summary>
        /// コピー画面のモノクロ用[下地除去]ボタンに設定する画像を取得する。
        /// </summary>
        /// <param name="removeBackgroundMono">下地除去タイプ</param>
        /// <returns>画像パス</returns>
        public string Get(CopyRemoveBackgroundMono removeBackgroundMono)
        {
            // The mono scale has five steps, including Auto, and each maps to its own
            // remove-background image. Any other value returns string.Empty.
            switch (removeBackgroundMono)
            {
                case CopyRemoveBackgroundMono.Off:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_remove_bg_off.png";
                case CopyRemoveBackgroundMono.Auto:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_remove_bg_auto.png";
                case CopyRemoveBackgroundMono.Low:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_remove_bg_low.png";
                case CopyRemoveBackgroundMono.Medium:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_remove_bg_medium.png";
                case CopyRemoveBackgroundMono.High:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_remove_bg_high.png";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// コピー画面のカラー用[下地除去]ボタンに設定する画像を取得する。
        /// </summary>
        /// <param name="removeBackgroundColor">下地除去タイプ</param>
        /// <returns>画像パス</returns>
        public string Get(CopyRemoveBackgroundColor removeBackgroundColor)
        {
            // The colour scale has no Auto step, and its four values use the same four files as
            // the mono method. Any other value returns string.Empty.
            switch (removeBackgroundColor)
            {
                case CopyRemoveBackgroundColor.Off:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_remove_bg_off.png";
                case CopyRemoveBackgroundColor.Low:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_remove_bg_low.png";
                case CopyRemoveBackgroundColor.Medium:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_remove_bg_medium.png";
                case CopyRemoveBackgroundColor.High:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_remove_bg_high.png";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// コピー画面の[濃度]ボタンに設定する画像を取得する。
        /// </summary>
        /// <param name="density">濃度</param>
        /// <returns>画像パス</returns>
        public string Get(CopySelection5 density)
        {
            // Each of the five density steps maps to a file whose name carries the step's sign,
            // with Standard mapping to density_0. Any other value returns string.Empty.
            switch (density)
            {
                case CopySelection5.Plus2:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_density+2.png";
                case CopySelection5.Plus1:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_density+1.png";
                case CopySelection5.Standard:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_density_0.png";
                case CopySelection5.Minus1:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_density-1.png";
                case CopySelection5.Minus2:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_density-2.png";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// コピー画面の[画質]ボタンに設定する画像を取得する。
        /// </summary>
        /// <param name="quality">画質</param>
        /// <returns>画像パス</returns>
        public string Get(CopyQuality quality)
        {
            // Only Normal and Best are mapped, to the 13_copy quality images, and any other value
            // returns string.Empty.
            switch (quality)
            {
                case CopyQuality.Normal:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_quality_normal.png";
                case CopyQuality.Best:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_quality_best.png";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// コピー画面の[用紙の種類]ボタンに設定する画像を取得する。
        /// </summary>
        /// <param name="paperType">画質</param>
        /// <returns>画像パス</returns>
        public string Get(CopyPaperType paperType)
        {
            // Photo maps to the glossy image, and BF71 has its own file. Plain and InkJet use
            // 13_copy files with the same names as the print preview ones. Any other value returns
            // string.Empty.
            switch (paperType)
            {
                case CopyPaperType.Plain:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_type_plain.png";
                case CopyPaperType.InkJet:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_type_inkjet.png";
                case CopyPaperType.BF71:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_type_bf71.png";
                case CopyPaperType.Photo:
                    return "pack://application:,,,/Resources/Image/13_copy/png/setting_type_glossy.png";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// コピー画面の[用紙サイズ]ボタンに設定する画像を取得する。
        /// </summary>
        /// <param name="paperSize">用紙サイズ</param>
        /// <returns>画像パス</returns>
        public string Get(CopyPaperSize paperSize)
        {
            // The paperSize argument is never read, and every copy paper size gets the single
            // 13_copy size image.
            return "pack://application:,,,/Resources/Image/13_copy/png/setting_size.png";
        }

        /// <summary>
        /// ワークフローガイダンス画面案内用画像を取得する
        /// </summary>
        /// <param name="page">ダイアログ</param>
        /// <returns>画像パス</returns>
        public string Get(WorkflowGuidanceDialogViewModel.WorkflowGuidancePage page)
        {
            // Custom shares the highmodel image that Get(ContentType) returns for HighModel.
            // InputKey, Worflow and RefectWorkflowStart each get their own guidance image. Any
            // other page returns string.Empty.
            switch (page)
            {
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.Custom:
                    return "pack://application:,,,/Resources/Image/04_Guidance/png/guidance_infoimage_highmodel.png";
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.InputKey:
                    return "pack://application:,,,/Resources/Image/04_Guidance/png/guidance_infoimage.png";
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.Worflow:
                    return "pack://application:,,,/Resources/Image/04_Guidance/png/guidance_infoimage_wf.png";
                case WorkflowGuidanceDialogViewModel.WorkflowGuidancePage.RefectWorkflowStart:
                    return "pack://application:,,,/Resources/Image/04_Guidance/png/guidance_button_registration_01.png";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// ワークフローガイダンス画面案内用画像を取得する
        /// </summary>
        /// <param name="contentType">コンテンツ種別</param>
        /// <returns>画像パス</returns>
        public string Get(WorkflowGuidanceDialogViewModel.ContentType contentType)
        {
            // This switch has no default. A value not listed leaves the switch and reaches the
            // string.Empty return below. Each monochrome content type shares the image of its
            // colour counterpart.
            switch(contentType)
            {
                case WorkflowGuidanceDialogViewModel.ContentType.HighModel:
                case WorkflowGuidanceDialogViewModel.ContentType.MonochromeHighModel:
                    return "pack://application:,,,/Resources/Image/04_Guidance/png/guidance_infoimage_highmodel.png";
                case WorkflowGuidanceDialogViewModel.ContentType.Standard:
                case WorkflowGuidanceDialogViewModel.ContentType.MonochromeStandard:
                    return "pack://application:,,,/Resources/Image/04_Guidance/png/guidance_infoimage_md.png";
            }

            return string.Empty;
        }

        /// <summary>
        /// デバイスカテゴリに応じたボタンアイコンを取得する
        /// </summary>
        /// <param name="category">デバイスカテゴリ</param>
        /// <returns>ボタンアイコン</returns>
        public string GetMachineSettingButtonIcon(DeviceInfoCapability.Types.DeviceCategory category)
        {
            // SingleMainUnit and MultipleLumpController get the supply-setting button image. The
            // four Multiple* labels that follow are stacked on default, so they and any category
            // not listed all get the info button image. Removing those four labels would not
            // change any result.
            switch (category)
            {
                case DeviceInfoCapability.Types.DeviceCategory.SingleMainUnit:
                case DeviceInfoCapability.Types.DeviceCategory.MultipleLumpController:
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_setting_supply.png";
                case DeviceInfoCapability.Types.DeviceCategory.MultipleCashCounter:
                case DeviceInfoCapability.Types.DeviceCategory.MultipleCashRegister:
                case DeviceInfoCapability.Types.DeviceCategory.MultipleCheckout:
                case DeviceInfoCapability.Types.DeviceCategory.MultiplePosClerk:
                default:
                    return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_info.png";
            }
        }
    }
}
