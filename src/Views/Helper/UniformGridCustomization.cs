using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Elravo.UI.Wpf.Views.Helper
{
	/// <summary>
	/// Class UniformGridCustomization.
	/// </summary>
	public class UniformGridCustomization
	{
		/// <summary>
		/// The margin
		/// </summary>
		private static readonly int margin = 30;

		/// <summary>
		/// Sets the columns.
		/// </summary>
		/// <param name="listBox">The list box.</param>
		/// <param name="baseGrid">The base grid.</param>
		public static void SetColumns(ListBox listBox, Grid baseGrid)
		{
			// With no items there is nothing to lay out and the panels may not exist yet.
			if (listBox.Items.Count == 0)
			{
				return;
			}

			// ListBox生成後、最初のサイズを取得
			var customUniformGrid = listBox.Descendants<UniformGrid>().FirstOrDefault();
			var ScrollViewer = listBox.Descendants<ScrollViewer>().FirstOrDefault();
			// Columns = viewer width / (item width + 30), truncated. E.g. 700 / (200 + 30) gives
			// 3.
			var uniformGridColumns = (int)(ScrollViewer.ActualWidth / (baseGrid.ActualWidth + margin));

			// Keeps at least one column, and never more columns than items, so a short list does
			// not leave empty cells.
			if (uniformGridColumns == 0)
			{
				uniformGridColumns = 1;
			}
			else if (uniformGridColumns > listBox.Items.Count)
			{
				uniformGridColumns = listBox.Items.Count;
			}
			customUniformGrid.Columns = uniformGridColumns;
		}
	}
}
