/*
 * Caps a WPF window's height at its monitor's working area minus 100 units. The working area comes
 * in WinForms pixels and is converted to DPI-independent units first.
 */
using System.Windows;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;

namespace Elravo.UI.Wpf.Utils
{
    /// <summary>
    /// ファイル操作ダイアログの高さを調節するクラス
    /// </summary>
    public class FileActionDialogHeightUtils
    {
        /// <summary>
        /// ウインドウの高さを作業領域よりも大きく表示しないようにする
        /// </summary>
        /// <param name="window"></param>
        public static void SetWindowHeight(Window window)
        {
            Rectangle workingArea = Screen.FromHandle(new WindowInteropHelper(window).Handle).WorkingArea;
            var dpi = VisualTreeHelper.GetDpi(window);
            // Example: a 1080-pixel working area at a 1.5 scale gives 720 units, so the cap below
            // is 620.
            var rcWindows = new Rect(workingArea.Left / dpi.DpiScaleX,
                workingArea.Top / dpi.DpiScaleY,
                workingArea.Width / dpi.DpiScaleX,
                workingArea.Height / dpi.DpiScaleY);

            var height = rcWindows.Height - 100;
            if (window.Height > height)
            {
                if(!double.IsInfinity(window.MaxHeight))
                {
                    window.MaxHeight = height;
                }
                // In WPF MinHeight overrides Height, so it must be lowered too or the cap would
                // not hold.
                if (window.MinHeight > height)
                {
                    window.MinHeight = height;
                }
                window.Height = height;
            }
        }

    }
}
