/*
 * Exposes a DataGrid to UI Automation as a flat list of cell peers. The peers are collected by
 * walking the grid's visual tree for rows, then each row's visual tree for cells. The recursive
 * extension does that walk depth-first and stops descending once it finds a match. Each cell is
 * reported as a button with an empty name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elravo.UI.Wpf.Views
{
    public class CustomDataGrid : DataGrid
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new CustomDataGridAutomationPeer(this);
        }
    }
    public class CustomDataGridAutomationPeer : FrameworkElementAutomationPeer
    {
        public CustomDataGridAutomationPeer(DataGrid owner)
            : base(owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.DataGrid;
        }

        /// <summary>
        /// New peers are built on every call, and only from rows present in the visual tree, so
        /// rows the grid has not generated are not reported.
        /// </summary>
        protected override List<AutomationPeer> GetChildrenCore()
        {
            var list = new List<AutomationPeer>();

            // 各行のセルを AutomationPeer に追加
            foreach (var row in this.Owner.GetVisualChildren<DataGridRow>())
            {
                foreach (var cell in row.GetVisualChildren<DataGridCell>())
                {
                    list.Add(new CustomDataGridCellAutomationPeer(cell));
                }
            }

            return list;
        }
    }

    public static class VisualTreeHelperExtensions
    {
        /// <summary>
        /// Returns matches in visual-tree order, and an empty list when nothing matches. A matching
        /// element's own children are not searched, so a T nested inside another T is skipped. For
        /// example, the row search stops at each DataGridRow, and the cell search then starts again
        /// from that row.
        /// </summary>
        public static List<T> GetVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            List<T> result = new List<T>();
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T tChild)
                {
                    result.Add(tChild);
                }
                else
                {
                    // 再帰的に子要素もチェック
                    result.AddRange(child.GetVisualChildren<T>());
                }
            }

            return result;
        }
    }
    public class CustomDataGridCellAutomationPeer : FrameworkElementAutomationPeer
    {
        public CustomDataGridCellAutomationPeer(DataGridCell owner)
            : base(owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Button;
        }

        protected override string GetNameCore()
        {
            return string.Empty; // アクセシビリティテキストを明示的に指定
        }
    }
}
