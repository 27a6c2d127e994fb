/*
 * Shows a native color-dropout dialog from ColorDropDialog.dll and returns the user's edited color
 * through a listener callback. ShowDialog copies the incoming DropOutCustomColor into a Param
 * struct and creates a native instance. It hands the parameters to that instance, picks a language
 * id from the current culture, and shows the dialog. When the dialog returns 1, it reads the
 * parameters back and builds a new DropOutCustomColor for listener.ColorSelected. The native
 * instance is destroyed in a finally block whatever the outcome. Color and Param are marshalled to
 * native code, so their field order and types make up the layout the DLL receives. Dismiss has no
 * body.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Properties;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    ///  Drop-Out Color Service
    /// </summary>
    public class DropOutCustomColorDialogService : IDropOutCustomColorDialogService
    {
        /// <summary>
        /// Color of R, G, B
        /// </summary>
        public struct Color
        {
            /// <summary>
            /// R of color
            /// </summary>
            public int red;

            /// <summary>
            /// G of color
            /// </summary>
            public int green;

            /// <summary>
            /// B of color
            /// </summary>
            public int blue;
        }

        /// <summary>
        /// DropoutColor Setting Param
        /// </summary>
        public struct Param
        {
            /// <summary>
            /// Color of Dropout
            /// </summary>
            public Color color;

            /// <summary>
            /// Level of Dropout
            /// </summary>
            public Int32 level;

            /// <summary>
            /// Leave darker color
            /// </summary>
            public bool leaveDarkerColor;
        }

        /// <summary>
        /// NativeDLL method define class
        /// </summary>
        internal static class NativeMethods
        {
            /// <summary>
            /// Every entry point is declared with stdcall and Unicode, so the title string is
            /// marshalled as UTF-16.
            /// </summary>
            [DllImport("ColorDropDialog.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr CreateColorDropInstance();

            /// <summary>
            /// Param is passed by value, so the native side gets its own copy of the starting color
            /// settings.
            /// </summary>
            [DllImport("ColorDropDialog.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern void SetColorDropParams(IntPtr hHandle, Param sParam);

            /// <summary>
            /// The IntPtr return value is used as a result code; ShowDialog treats only 1 as
            /// acceptance.
            /// </summary>
            [DllImport("ColorDropDialog.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr ShowColorDropDialog(IntPtr hHandle, IntPtr hWnd, string title, UInt32 dwLangID);

            /// <summary>
            /// Passed by ref so the native side can write the edited values back into the caller's
            /// struct.
            /// </summary>
            [DllImport("ColorDropDialog.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern bool GetColorDropParams(IntPtr hHandle, ref Param sParam);

            [DllImport("ColorDropDialog.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern void DestroyColorDropInstance(IntPtr hHandle);
        }

        /// <summary>
        /// Constant of Primary LanguagID
        /// </summary>
        private const UInt32 PrimaryLanguageIDMask = 0x01FF;

        /// <inheritdoc />
        public void Dismiss()
        {
            // NO IMPLEMENT
        }

        /// <inheritdoc />
        public void ShowDialog(DropOutCustomColor color, IDropOutCustomColorDialogServiceListener listener)
        {
            // Starts as IntPtr.Zero so the finally block has a value to pass even if
            // CreateColorDropInstance throws.
            IntPtr handle = IntPtr.Zero;
            try
            {
                // Zero-initialized, then every field is copied from the incoming color before the
                // struct is sent to native code.
                Param param = default(Param);
                param.color.red = color.Red;
                param.color.green = color.Green;
                param.color.blue = color.Blue;
                param.level = color.Level;
                param.leaveDarkerColor = color.KeepDarkColor;
                handle = NativeMethods.CreateColorDropInstance();
                NativeMethods.SetColorDropParams(handle, param);
                // Uses CurrentCulture, the formatting culture, rather than the UI culture.
                var currentCulture = CultureInfo.CurrentCulture;
                UInt32 langId;
                // The LCIDs listed here are passed through whole; every other culture falls to the
                // default branch.
                switch (currentCulture.LCID)
                {
                    case 1028:              // CHT
                    case 1033:              // ENU
                    case 1036:              // FRF
                    case 1046:              // PTB
                    case 1050:              // HRV
                    case 2052:              // CHS
                    case 2057:              // ENG
                    case 2070:              // PTG
                    case 2074:              // SRP
                    case 3084:              // FRC
                        langId = (UInt32)currentCulture.LCID;
                        break;

                    default:
                        // Keeps only the low nine bits of the LCID, for example 3082 (0x0C0A) &
                        // 0x01FF gives 10 (0x000A).
                        langId = (UInt32)(currentCulture.LCID & PrimaryLanguageIDMask);
                        break;
                }
                // No owner window is passed; the title comes from resources, and any result other
                // than 1 ends without calling the listener.
                if ((int) NativeMethods.ShowColorDropDialog(handle, IntPtr.Zero, Resources.SCN_DROP_COLOR_SELECT_WINDOWTITLE, langId) == 1)
                {
                    // Reads the dialog's values back into param, replacing the values set before
                    // the dialog opened.
                    NativeMethods.GetColorDropParams(handle, ref param);
                    var builder = DropOutCustomColor.CreateBuilder();
                    builder.SetRed(param.color.red);
                    builder.SetGreen(param.color.green);
                    builder.SetBlue(param.color.blue);
                    builder.SetLevel(param.level);
                    builder.SetKeepDarkColor(param.leaveDarkerColor);
                    // Calls the listener with a freshly built object; the input color object is
                    // never modified.
                    listener.ColorSelected(builder.Build());
                }
            }
            finally
            {
                // Runs after acceptance, cancellation or an exception, so the native instance is
                // released on every path.
                NativeMethods.DestroyColorDropInstance(handle);
            }
        }
    }
}
