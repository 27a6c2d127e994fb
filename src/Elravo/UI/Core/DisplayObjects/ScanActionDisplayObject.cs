/*
 * Carries one post-scan action with its name, enabled and disabled icon paths, enabled flag and
 * tooltip. All values are fixed in the constructor with no setters, so a change of enabled state
 * needs a new object.
 */
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// スキャン後のアクションの表示情報
    /// </summary>
    public class ScanActionDisplayObject
    {
        public ScanActionDisplayObject(ScanAction scanAction, string name, string iconPath, string disabledIconPath, bool isEnabled, string toolTip)
        {
            ScanAction = scanAction;
            Name = name;
            IconPath = iconPath;
            DisabledIconPath = disabledIconPath;
            IsEnabled = isEnabled;
            ToolTip = toolTip;
        }

        public ScanAction ScanAction { get; }

        public string Name { get; }

        public string IconPath { get; }

        public string DisabledIconPath { get; }

        public bool IsEnabled { get; }

        public string ToolTip { get; }
    }
}
