using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Elravo.UI.Wpf.Views.Helper
{
	/// <summary>
	/// Class RichTextBoxManager.
	/// </summary>
	public static class RichTextBoxManager
	{
		/// <summary>
		/// Adds the paste handler.
		/// </summary>
		/// <param name="richTextBox">The rich text box.</param>
		public static void AddPasteHandler(RichTextBox richTextBox)
		{
			// Registered with handledEventsToo = true so the handler still runs when the box has
			// already handled the paste.
			richTextBox.AddHandler(DataObject.PastingEvent, new DataObjectPastingEventHandler(OnPaste), true);
			richTextBox.SelectionChanged += OnSelectionChanged;
			richTextBox.LostFocus += OnLostFocus;
		}

		/// <summary>
		/// Called when [paste].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DataObjectPastingEventArgs"/> instance containing the event data.</param>
		private static void OnPaste(object sender, DataObjectPastingEventArgs e)
		{
			var richTextBox = sender as RichTextBox;

			if (richTextBox is null)
			{
				return;
			}
			
			// Check data is text
			if (!e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
			{
				// Exit event on data else
				e.CancelCommand();
				return;
			}

			// Skip Limit
			if (!RichTextBoxTextLengthLimitAttachedProperty.GetIsTextLengthLimit(richTextBox))
			{
				return;
			}

			// Paste
			var dataString = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;
			// Replacing the payload with a text-only object drops formatting so only plain text is
			// inserted.
			var obj = new DataObject();
			obj.SetText(dataString);
			e.DataObject = obj;
		}


		/// <summary>
		/// Checks the controls in range.
		/// </summary>
		/// <param name="inline">The inline.</param>
		/// <param name="selection">The selection.</param>
		/// <returns>System.ValueTuple&lt;bool, UIElement&gt;.</returns>
		private static (bool, UIElement) CheckControlsInRange(Inline inline, TextRange selection)
		{
			if (inline is InlineUIContainer container)
			{
				// 检查InlineUIContainer是否在选中范围内
				if (IsRangeOverlapping(container.ContentStart, container.ContentEnd,
								   selection.Start, selection.End))
				{
					return (true, container.Child); // 包装了Control的InlineUIContainer在选中范围内
				}
			}
			else if (inline is Span span && span.Inlines.Count > 0)
			{
				// 在Span元素中递归检查子Inline元素
				foreach (var childInline in span.Inlines)
				{
					return CheckControlsInRange(childInline, selection);
				}
			}
			return (false, null);
		}


		/// <summary>
		/// Determines whether [is range overlapping] [the specified start1].
		/// </summary>
		/// <param name="start1">The start1.</param>
		/// <param name="end1">The end1.</param>
		/// <param name="start2">The start2.</param>
		/// <param name="end2">The end2.</param>
		/// <returns>bool.</returns>
		private static bool IsRangeOverlapping(TextPointer start1, TextPointer end1, TextPointer start2, TextPointer end2)
		{
			// Strict comparisons: ranges that only touch at one end do not count as overlapping.
			return start1.CompareTo(end2) < 0 && end1.CompareTo(start2) > 0;
		}

		/// <summary>
		/// Called when [selection changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private static void OnSelectionChanged(object sender, RoutedEventArgs e)
		{
			var richTextBox = sender as RichTextBox;
			if (richTextBox is null)
			{
				return;
			}
			var selection = richTextBox.Selection;
			// Inline chips are shown as Borders; those in the selection switch to a darker shade
			// of their colour and those outside switch back. Only the four listed colours are
			// changed, so other backgrounds stay as they are.
			foreach (var block in richTextBox.Document.Blocks)
			{
				// 检查块是否为段落
				if (block is Paragraph paragraph)
				{
					// 获取段落中的所有内联元素
					foreach (var inline in paragraph.Inlines)
					{
						if (inline is InlineUIContainer container)
						{
							var border = container.Child as Border;
							if (border is not null)
							{
								if (CheckControlsInRange(inline, selection).Item1)
								{
									// The two checks run in sequence, but a brush just set no
									// longer matches the next check, so each chip changes at most
									// once.
									if (border.Background.ToString().Equals("#FFE2E6F9"))
									{
										border.Background = new SolidColorBrush(Color.FromRgb(180, 184, 199));
									}

									if (border.Background.ToString().Equals("#FF4568E6"))
									{
										border.Background = new SolidColorBrush(Color.FromRgb(55, 83, 184));
									}
								}
								else
								{
									if (border.Background.ToString().Equals("#FFB4B8C7"))
									{
										border.Background = new SolidColorBrush(Color.FromRgb(226, 230, 249));
									}

									if (border.Background.ToString().Equals("#FF3753B8"))
									{
										border.Background = new SolidColorBrush(Color.FromRgb(69, 104, 230));
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Called when [lost focus].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private static void OnLostFocus(object sender, RoutedEventArgs e)
		{
			var richTextBox = sender as RichTextBox;
			if (richTextBox is null)
			{
				return;
			}
			// Leaving the box restores every darkened chip, because the selection is no longer
			// shown.
			foreach (var block in richTextBox.Document.Blocks)
			{
				// 检查块是否为段落
				if (block is Paragraph paragraph)
				{
					// 获取段落中的所有内联元素
					foreach (var inline in paragraph.Inlines)
					{
						if (inline is InlineUIContainer container)
						{
							var border = container.Child as Border;
							if (border is not null)
							{
								if (border.Background.ToString().Equals("#FFB4B8C7"))
								{
									border.Background = new SolidColorBrush(Color.FromRgb(226, 230, 249));
								}

								if (border.Background.ToString().Equals("#FF3753B8"))
								{
									border.Background = new SolidColorBrush(Color.FromRgb(69, 104, 230));
								}
							}
						}
					}
				}

			}

		}
	}
}
