/*
 * Immutable carrier of mouse event data that does not depend on the UI framework. It holds the
 * position on the target and on the main window, the button name and the click count, all set once
 * in the constructor.
 */
namespace Elravo.UI.Core.Util
{
    /// <summary>
    /// 画面に依存しないマウスイベントの情報
    /// </summary>
    public class MouseEventArgsUtil
    {
        /// <summary>
        /// Stores the values as given, without checking them.
        /// </summary>
        public MouseEventArgsUtil(double x, double y, double rootX, double rootY, string mouseButton, int clickCount)
        {
            X = x;
            Y = y;
            RootX = rootX;
            RootY = rootY;
            MouseButton = mouseButton;
            ClickCount = clickCount;
        }

        /// <summary>対象要素上の位置</summary>
        public double X { get; }
        public double Y { get; }

        /// <summary>メインウィンドウ上の位置</summary>
        public double RootX { get; }
        public double RootY { get; }

        /// <summary>"Left", "Right", "Middle", "None"</summary>
        public string MouseButton { get; }

        public int ClickCount { get; }
    }
}
