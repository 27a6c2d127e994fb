/*
 * Carries a home-screen button's function, labels and two icon paths. Every value is given to the
 * constructor and has no setter, so changing a button means building a new object.
 */
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// ホーム画面の機能ボタンの表示情報
    /// </summary>
    public class FunctionDisplayObject
    {
        public FunctionDisplayObject(Function function, string displayName, string toolTip, string icon, string pressedIcon)
        {
            Function = function;
            DisplayName = displayName;
            ToolTip = toolTip;
            Icon = icon;
            PressedIcon = pressedIcon;
        }

        public Function Function { get; }

        public string DisplayName { get; }

        public string ToolTip { get; }

        /// <summary> アイコンの場所 </summary>
        public string Icon { get; }

        /// <summary> 押したときのアイコンの場所 </summary>
        public string PressedIcon { get; }
    }
}
