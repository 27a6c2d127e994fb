using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog.OptionDialog;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elravo.UI.Wpf.Views.AttachedProperty
{
    /// <summary>
    /// Attached properties to extend behavior of a scroll viewer and its grid content
    /// </summary>
    public static class UIElementAttachedProperty
    {
        /// <summary>
        /// <see cref="DependencyProperty"/> definition of <see cref="BindGridSizeProperty"/>
        /// </summary>
        public static readonly DependencyProperty BindGridSizeProperty = DependencyProperty.RegisterAttached("BindGridSize", typeof(bool), typeof(UIElementAttachedProperty), new PropertyMetadata(false, OnBindGridSizeChanged));

        /// <summary>
        /// <see cref="DependencyProperty"/> definition of <see cref="AutoCenterOnZoomProperty"/>
        /// </summary>
        public static readonly DependencyProperty AutoCenterOnZoomProperty = DependencyProperty.RegisterAttached("AutoCenterOnZoom", typeof(bool), typeof(UIElementAttachedProperty), new PropertyMetadata(false, OnAutoCenterOnZoomChanged));

        /// <summary>
        /// Gets <see cref="BindGridSizeProperty"/> property.
        /// </summary>
        /// <param name="obj"> Dependency object that uses the property</param>
        /// <returns> Value indicates whether scroll viewer is enabled.</returns>
        public static bool GetBindGridSize(DependencyObject obj)
        {
            // Returns false by default, when the property was never set on the object.
            return (bool)obj.GetValue(BindGridSizeProperty);
        }

        /// <summary>
        /// Enables or disables <see cref="BindGridSizeProperty"/> property.
        /// </summary>
        /// <param name="obj"> Dependency object that uses the property.</param>
        /// <param name="value"> Value indicates whether the scrollviewer is enabled.</param>
        public static void SetBindGridSize(DependencyObject obj, bool value)
        {
            obj.SetValue(BindGridSizeProperty, value);
        }

        /// <summary>
        /// Applies only to a ScrollViewer, and only when the value becomes true. Each true
        /// assignment adds another pair of handlers, and setting the value back to false removes
        /// none of them.
        /// </summary>
        private static void OnBindGridSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ScrollViewer scrollViewer && (bool)e.NewValue)
            {
                // Size must be known before the first layout pass, which SizeChanged alone may
                // miss, so the same sizing is also run on Loaded.
                scrollViewer.Loaded += (sender, args) =>
                {
                    if (scrollViewer.Content is Grid grid)
                    {
                        // The grid is kept 20 units smaller than the viewer on each axis, probably
                        // to leave room for the scroll bars. The result is clamped at 0, since a
                        // negative Width throws; a 300x200 viewer gives a 280x180 grid.
                        grid.Width = Math.Max(scrollViewer.ActualWidth - 20, 0);
                        grid.Height = Math.Max(scrollViewer.ActualHeight - 20, 0);

                        // The scaled size is pushed to the view model only for the metadata area
                        // dialog; any other DataContext only has the grid resized.
                        MetadataAreaSpecifyingDialogViewModel? viewModel = scrollViewer.DataContext as MetadataAreaSpecifyingDialogViewModel;
                        if (viewModel != null)
                        {
                            viewModel.ScaledWidth = grid.Width;
                            viewModel.ScaledHeight = grid.Height;
                        }
                    }
                };
                // This repeats the Loaded sizing on every resize; keep the two blocks in step.
                scrollViewer.SizeChanged += (sender, args) =>
                {
                    if (scrollViewer.Content is Grid grid)
                    {
                        grid.Width = Math.Max(scrollViewer.ActualWidth - 20, 0);
                        grid.Height = Math.Max(scrollViewer.ActualHeight - 20, 0);

                        MetadataAreaSpecifyingDialogViewModel? viewModel = scrollViewer.DataContext as MetadataAreaSpecifyingDialogViewModel;
                        if (viewModel != null)
                        {
                            viewModel.ScaledWidth = grid.Width;
                            viewModel.ScaledHeight = grid.Height;
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Gets <see cref="AutoCenterOnZoomProperty"/> property.
        /// </summary>
        /// <param name="obj"> Dependency object that uses the property</param>
        /// <returns> Value indicates whether scroll viewer is enabled.</returns>
        public static bool GetAutoCenterOnZoom(DependencyObject obj)
        {
            // Returns false by default, when the property was never set on the object.
            return (bool)obj.GetValue(AutoCenterOnZoomProperty);
        }

        /// <summary>
        /// Enables or disables <see cref="AutoCenterOnZoomProperty"/> property.
        /// </summary>
        /// <param name="obj"> Dependency object that uses the property.</param>
        /// <param name="value"> Value indicates whether the scrollviewer is enabled.</param>
        public static void SetAutoCenterOnZoom(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoCenterOnZoomProperty, value);
        }

        /// <summary>
        /// Applies only to a Grid whose value becomes true. The grid must be the direct child of a
        /// ScrollViewer, and its LayoutTransform must be a TransformGroup that already holds a
        /// ScaleTransform when the property is set; otherwise nothing is hooked.
        /// </summary>
        private static void OnAutoCenterOnZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Grid grid && (bool)e.NewValue)
            {
                // Gridの親がScrollViewerであることを仮定
                if (grid.Parent is not ScrollViewer scrollViewer)
                {
                    return;
                }

                // LayoutTransformがTransformGroupの場合
                if (grid.LayoutTransform is TransformGroup transformGroup)
                {
                    // ScaleTransformが見つかったら
                    foreach (Transform transform in transformGroup.Children)
                    {
                        // Only the first ScaleTransform in the group is watched. A transform that
                        // is frozen or replaced later will not raise this handler.
                        if (transform is ScaleTransform scaleTransform)
                        {
                            // ScaleTransformの変更時にイベントハンドラーを登録
                            scaleTransform.Changed += (sender, args) =>
                            {
                                CenterScrollViewer(scrollViewer);
                            };
                            break;
                        }
                    }
                }
            }
        }

        private static void CenterScrollViewer(ScrollViewer scrollViewer)
        {
            // Layout is forced first so that ScrollableWidth reflects the new scale instead of the
            // previous one.
            scrollViewer.UpdateLayout();

            // ScrollableWidth is the extent width minus the viewport width.
            double zoomedWidth = scrollViewer.ScrollableWidth;

            // When the content fits the viewport there is nothing to scroll, so the offset is left
            // as is.
            if (!double.IsNaN(zoomedWidth) && zoomedWidth > 0)
            {
                // Half the scrollable width centres the content horizontally; an extent of 1000 in
                // a viewport of 600 gives an offset of 200. Vertical position is not changed.
                scrollViewer.ScrollToHorizontalOffset(zoomedWidth / 2);
            }
        }
    }
}
