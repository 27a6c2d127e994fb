/*
 * Holds the six print options chosen on screen and turns them into a PrintJobSetting for the
 * device.
 */
using Elravo.ADK;
using Elravo.Common.Descriptor.Element;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面で扱う印刷設定
    /// </summary>
    public class UIPrintSetting
    {
        public PrintMediaType MediaType { get; set; }
        public MediaSize MediaSize { get; set; }
        public bool Borderless { get; set; }
        public PrintColor PrintColor { get; set; }
        public LayoutType Layout { get; set; }
        public Duplex Duplex { get; set; }

        /// <summary> 同じ値の別の設定 </summary>
        public UIPrintSetting Copy()
        {
            // MemberwiseClone makes a shallow copy, so the copy's properties can be reassigned
            // without touching the original.
            return (UIPrintSetting)MemberwiseClone();
        }

        /// <summary> デバイスに渡す印刷の設定 </summary>
        public PrintJobSetting CreatePrintJobSetting()
        {
            // Each property maps one-to-one onto the PrintJobSetting property of the same name.
            return new PrintJobSetting { MediaType = MediaType, MediaSize = MediaSize, Borderless = Borderless, PrintColor = PrintColor, Layout = Layout, Duplex = Duplex };
        }
    }
}
