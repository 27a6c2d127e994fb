/*
 * Replaces the system mouse pointer with a custom element while the pointer is over marked image
 * areas. Elements opt in through IsEnabled. IsBarcodeCursor picks the named cursor element to show
 * (barcode or zonal OCR), and TargetElement gives the area to hit-test. ImageToLeft, ImageToTop
 * and ZoomFactor shift and scale where that cursor is placed. Enabling hooks MouseMove and
 * MouseLeave on the containing window, and all enabled elements share these handlers. Each move
 * scans the window's visual tree, shows and positions the cursor for a hit element and hides the
 * system pointer, or restores the pointer when nothing is hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Elravo.UI.Wpf.Views.AttachedBehavior
{
    /// <summary>
    /// Custom cursor Behavior
    /// </summary>
    public static class CustomCursorBehavior
    {
        /// <summary>
        /// Cursor elements are found by these Name values anywhere in the window's visual tree;
        /// IsBarcodeCursor 1 maps to the barcode name and 2 to the zonal OCR name.
        /// </summary>
        private static string ZONAL_OCR_ELEMENT_NAME = "zonalOCRCursor";
        private static string BARCODE_ELEMENT_NAME = "barcodeCursor";
        // Add attached properties
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool),
                typeof(CustomCursorBehavior), new PropertyMetadata(false, OnIsEnabledChanged));

        /// <summary>
        /// A selector, not a flag: 1 means barcode cursor, 2 zonal OCR cursor, and any other value
        /// (including the default 0) means no cursor, so such an element never counts as hit.
        /// </summary>
        public static readonly DependencyProperty IsBarcodeCursorProperty =
            DependencyProperty.RegisterAttached("IsBarcodeCursor", typeof(int),
                typeof(CustomCursorBehavior), new PropertyMetadata(0));

        /// <summary>
        /// The area whose bounds decide a hit; when unset, the element carrying IsEnabled is tested
        /// itself. Its parent must be a Grid inside a ScrollViewer, as CheckElementHit requires.
        /// </summary>
        public static readonly DependencyProperty TargetElementProperty =
            DependencyProperty.RegisterAttached("TargetElement", typeof(FrameworkElement),
                typeof(CustomCursorBehavior), new PropertyMetadata(null));

        // New Attached Properties
        public static readonly DependencyProperty ImageToLeftProperty =
            DependencyProperty.RegisterAttached("ImageToLeft", typeof(double),
                typeof(CustomCursorBehavior), new PropertyMetadata(0.0));

        public static readonly DependencyProperty ImageToTopProperty =
            DependencyProperty.RegisterAttached("ImageToTop", typeof(double),
                typeof(CustomCursorBehavior), new PropertyMetadata(0.0));

        /// <summary>
        /// Read from the element whose IsBarcodeCursor matches the cursor. It divides the half-size
        /// offset of the zonal OCR cursor, while the two image offsets are added to Canvas.Left/Top
        /// in UpdateCursorPosition.
        /// </summary>
        public static readonly DependencyProperty ZoomFactorProperty =
            DependencyProperty.RegisterAttached("ZoomFactor", typeof(double),
                typeof(CustomCursorBehavior), new PropertyMetadata(0.0));

        // Setter and Getter methods
        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        public static int GetIsBarcodeCursor(DependencyObject obj)
        {
            return (int)obj.GetValue(IsBarcodeCursorProperty);
        }

        public static void SetIsBarcodeCursor(DependencyObject obj, int value)
        {
            obj.SetValue(IsBarcodeCursorProperty, value);
        }

        public static FrameworkElement GetTargetElement(DependencyObject obj)
        {
            return (FrameworkElement)obj.GetValue(TargetElementProperty);
        }

        public static void SetTargetElement(DependencyObject obj, FrameworkElement value)
        {
            obj.SetValue(TargetElementProperty, value);
        }

        public static double GetImageToLeft(DependencyObject obj)
        {
            return (double)obj.GetValue(ImageToLeftProperty);
        }

        public static void SetImageToLeft(DependencyObject obj, double value)
        {
            obj.SetValue(ImageToLeftProperty, value);
        }

        public static double GetImageToTop(DependencyObject obj)
        {
            return (double)obj.GetValue(ImageToTopProperty);
        }

        public static void SetImageToTop(DependencyObject obj, double value)
        {
            obj.SetValue(ImageToTopProperty, value);
        }

        public static double GetZoomFactor(DependencyObject obj)
        {
            return (double)obj.GetValue(ZoomFactorProperty);
        }

        public static void SetZoomFactor(DependencyObject obj, double value)
        {
            obj.SetValue(ZoomFactorProperty, value);
        }

        // Handle attachment of event subscriptions
        private static void OnIsEnabledChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Only FrameworkElements react, since the window is looked up from them.
            if (d is FrameworkElement element)
            {
                if ((bool)e.NewValue)
                {
                    AttachEvents(element);
                }
                else
                {
                    DetachEvents(element);
                }
            }
        }

        private static void AttachEvents(FrameworkElement element)
        {
            Window window = Window.GetWindow(element);
            // If the element is not yet in a window, hooking is retried once it has loaded.
            if (window == null)
            {
                element.Loaded -= OnElementLoaded;
                element.Loaded += OnElementLoaded;
                return;
            }

            // Hook into mouse events of Window instead of element
            window.MouseMove -= OnWindowMouseMove;
            // The handlers are static and shared by every enabled element in the window; removing
            // before adding keeps a single subscription however many elements enable the behavior.
            window.MouseMove += OnWindowMouseMove;

            window.MouseLeave -= OnWindowMouseLeave;
            window.MouseLeave += OnWindowMouseLeave;
        }

        private static void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement element)
            {
                // The Loaded hook is one-shot, and IsEnabled is checked again because it may have
                // been switched off before loading finished.
                element.Loaded -= OnElementLoaded;
                if (GetIsEnabled(element))
                {
                    AttachEvents(element);
                }
            }
        }

        private static void DetachEvents(FrameworkElement element)
        {
            Window window = Window.GetWindow(element);
            if (window == null) return;

            // The window handlers stay while any other element in the same window is still
            // enabled, since they serve all of them; only the last element to disable removes
            // them.
            if (!FindVisualChildren<FrameworkElement>(window).Any(x => x != element && GetIsEnabled(x)))
            {
                window.MouseMove -= OnWindowMouseMove;
                window.MouseLeave -= OnWindowMouseLeave;
            }
            // The system cursor and this element's own cursor are reset even when other enabled
            // elements keep the handlers alive.
            Mouse.OverrideCursor = null;
            // Reset cursor visibility
            FrameworkElement currentCursor = GetCurrentCursorElement(element);
            if (currentCursor != null)
            {
                currentCursor.Visibility = Visibility.Collapsed;
            }
        }

        // Event handlers
        private static void OnWindowMouseMove(object sender, MouseEventArgs e)
        {
            if (!(sender is Window window))
                return;

            // Get screen coordinates directly instead of converting
            Point actualScreenPosition = GetScreenPosition(window, e);

            // Any stops at the first element that reports a hit. CheckElementHit also collapses
            // the cursor of each element it checks and finds not hit, so on a hit move, elements
            // later in the tree are left as they were.
            bool isHittingEnabledElement = FindVisualChildren<FrameworkElement>(window)
                .Any(element =>
                {
                    return GetIsEnabled(element) && CheckElementHit(element, actualScreenPosition);
                });

            if (!isHittingEnabledElement)
            {
                Mouse.OverrideCursor = null;
            }
        }

        private static Point GetScreenPosition(Window window, MouseEventArgs e)
        {
            // Get position relative to window then convert to screen coordinates
            Point windowPoint = e.GetPosition(window);
            return window.PointToScreen(windowPoint);
        }

        private static bool CheckElementHit(FrameworkElement sourceElement, Point screenPosition)
        {
            FrameworkElement targetElement = GetTargetElement(sourceElement) ?? sourceElement;
            FrameworkElement cursorElement = GetCurrentCursorElement(sourceElement);

            // An element with no mapped cursor element can never be hit.
            if (cursorElement == null) return false;

            try
            {
                // Convert screen position to target element coordinates
                Point relativePosition = targetElement.PointFromScreen(screenPosition);

                // Check if point is within target element bounds
                Rect targetBounds = new Rect(0, 0, targetElement.ActualWidth, targetElement.ActualHeight);
                var isIncludePointOnTarget = targetBounds.Contains(relativePosition);

                // The hit test needs the chain target → Grid → ScrollViewer; any other structure
                // returns false and leaves the cursor visibility unchanged.
                var grid = targetElement.Parent as System.Windows.Controls.Grid;
                if (grid == null) return false;

                var scrollViewer = grid.Parent as ScrollViewer;
                if (scrollViewer == null) return false;

                // Get ScrollViewer bounds
                Point scrollViewerPoint = scrollViewer.PointFromScreen(screenPosition);
                // The viewport is shrunk by 10 on the right and bottom: for a 400×300 ScrollViewer
                // a point at x=395 is outside even when it lies on the target. A ScrollViewer
                // narrower than 10 gives a negative width, the Rect constructor throws, and the
                // catch hides the cursor.
                Rect scrollViewerBounds = new Rect(0, 0,
                    scrollViewer.ActualWidth - 10,
                    scrollViewer.ActualHeight - 10);
                var isIncludePointOnScrollViewer = scrollViewerBounds.Contains(scrollViewerPoint);

                // Both tests must pass, so parts of the target scrolled out of view do not show
                // the custom cursor.
                if (isIncludePointOnTarget && isIncludePointOnScrollViewer)
                {
                    // Update cursor visibility and position
                    Mouse.OverrideCursor = Cursors.None;
                    cursorElement.Visibility = Visibility.Visible;
                    UpdateCursorPosition(targetElement, cursorElement, relativePosition);
                    return true;
                }

                cursorElement.Visibility = Visibility.Collapsed;
                return false;
            }
            catch (Exception)
            {
                cursorElement.Visibility = Visibility.Collapsed;
                return false;
            }
        }

        private static void OnWindowMouseLeave(object sender, MouseEventArgs e)
        {
            if (!(sender is Window window))
                return;
            // Hide all custom cursors when mouse leaves window
            foreach (var element in FindVisualChildren<FrameworkElement>(window))
            {
                // Only enabled elements have their cursor collapsed; others are left as they are.
                if (GetIsEnabled(element))
                {
                    var cursor = GetCurrentCursorElement(element);
                    if (cursor != null)
                    {
                        cursor.Visibility = Visibility.Collapsed;
                    }
                }
            }
            Mouse.OverrideCursor = null;
        }

        private static void UpdateCursorPosition(FrameworkElement targetElement,
            FrameworkElement cursorElement, Point relativePosition)
        {
            try
            {
                // The source is the first element in the window whose IsBarcodeCursor maps to this
                // cursor's name, which need not be the element under the pointer; without one, the
                // factor stays 1 and the offsets stay 0.
                var sourceElement = GetSourceElement(cursorElement);
                double Factor = 1;
                double ImageToLeft = 0;
                double ImageToTop = 0;
                if (sourceElement != null)
                {
                    Factor = GetZoomFactor(sourceElement);
                    ImageToLeft = GetImageToLeft(sourceElement);
                    ImageToTop = GetImageToTop(sourceElement);
                }

                // The zonal OCR cursor is centred on the pointer with its half-size divided by the
                // factor; any other cursor sits 8 up and 8 left. Example: a 40×20 zonal OCR cursor
                // with factor 2 and pointer (100,50) gives xPos = 100 − 40/2/2 = 90 and yPos = 50
                // − 20/2/2 = 45, before ImageToLeft/ImageToTop are added.
                double xPos = relativePosition.X - (cursorElement.Name == ZONAL_OCR_ELEMENT_NAME ? cursorElement.ActualWidth / 2 / Factor : 8);
                double yPos = relativePosition.Y - (cursorElement.Name == ZONAL_OCR_ELEMENT_NAME ? cursorElement.ActualHeight / 2 / Factor : 8);

                // Only a cursor placed directly in a Canvas is moved; anywhere else it stays where
                // layout puts it.
                if (cursorElement.Parent is Canvas)
                {
                    Canvas.SetLeft(cursorElement, xPos + ImageToLeft);
                    Canvas.SetTop(cursorElement, yPos + ImageToTop);
                }

            }
            catch (Exception)
            {
                // Handle potential transform errors when mouse is at edges
                // Keep last valid position
            }
        }

        /// <summary>
        /// Get the source element for accessing attached properties
        /// </summary>
        private static FrameworkElement GetSourceElement(FrameworkElement cursorElement)
        {
            Window window = Window.GetWindow(cursorElement);
            if (window == null) return null;

            foreach (var element in FindVisualChildren<FrameworkElement>(window))
            {
                // The same mapping as GetCurrentCursorElement, used in reverse: each element's
                // selector is turned into a name and compared with the cursor's Name.
                string targetName = GetIsBarcodeCursor(element) switch
                {
                    2 => ZONAL_OCR_ELEMENT_NAME,
                    1 => BARCODE_ELEMENT_NAME,
                    _ => string.Empty,
                };
                if (targetName == cursorElement.Name)
                {
                    return element;
                }
            }

            return null;
        }

        // Helper methods
        private static FrameworkElement GetCurrentCursorElement(FrameworkElement sourceElement)
        {
            // With an unmapped value the name is empty, so no cursor element is returned.
            string targetCursor = GetIsBarcodeCursor(sourceElement) switch
            {
                2 => ZONAL_OCR_ELEMENT_NAME,
                1 => BARCODE_ELEMENT_NAME,
                _ => string.Empty,
            };
            // Returning early here skips the tree walk for elements with no cursor.
            if (string.IsNullOrEmpty(targetCursor)) return null;
            Window window = Window.GetWindow(sourceElement);
            if (window == null) return null;

            // The first element in tree order with the name wins, and the search covers the whole
            // window, not just the source element's subtree.
            foreach (var element in FindVisualChildren<FrameworkElement>(window))
            {
                if (element.Name == targetCursor)
                {
                    return element;
                }
            }
            return null;
        }

        /// <summary>
        /// A lazy depth-first walk in pre-order: each child is yielded before its descendants, and
        /// every enumeration walks the tree again, so each mouse move costs a full scan. A null
        /// root yields nothing.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj)
            where T : DependencyObject
        {
            if (depObj == null) yield break;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                DependencyObject child;
                try
                {
                    child = VisualTreeHelper.GetChild(depObj, i);
                }
                catch
                {
                    // A child that cannot be fetched is skipped rather than ending the walk.
                    continue;
                }

                if (child != null)
                {
                    if (child is T typedChild)
                    {
                        yield return typedChild;
                    }

                    // 子要素も再帰的に探索
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
