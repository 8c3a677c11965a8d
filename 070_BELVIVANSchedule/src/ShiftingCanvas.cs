/*
 * Keeps each child of a canvas in the visible horizontal part of an enclosing ScrollViewer by
 * rewriting the child's Canvas.Left whenever that viewer lays out. On load it walks up the
 * enclosing ScrollViewers, passes over the first SkipScrollViewers of them and any whose
 * horizontal scroll bar is Disabled or Hidden, and subscribes to the first remaining one;
 * unloading drops the subscription. Each pass maps the canvas edges into the viewer's coordinates
 * and either pins children to the viewer's left edge or right-aligns them and pulls them back
 * inside the viewport.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Controls;
using BELVIVAN.Core;
using BELVIVAN.Schedule;

namespace BELVIVAN.Schedule
{
    public class ShiftingCanvas : Canvas
    {
        /// <summary>
        /// The viewer whose LayoutUpdated drives repositioning. It is null while detached, and
        /// UpdatePostitions reads it without a null check, so that method runs only from this
        /// viewer's handler or right after assignment.
        /// </summary>
        ScrollViewer _scv;
        // A DependencyProperty as the backing store for HorizontalContentAlignment.  This enables animation, styling, binding, etc... 
        public static readonly DependencyProperty HorizontalContentAlignmentProperty =
            DependencyProperty.Register("HorizontalContentAlignment", typeof(HorizontalAlignment), typeof(ShiftingCanvas), new PropertyMetadata(HorizontalAlignment.Left));

        public HorizontalAlignment HorizontalContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty); }
            set { SetValue(HorizontalContentAlignmentProperty, value); }
        }


        /// <summary>
        /// Counts from the nearest viewer; the counter is incremented before the comparison, so a
        /// value of 1 skips the first viewer found.
        /// </summary>
        public int SkipScrollViewers { get; set; }

        public ShiftingCanvas()
        {
            Loaded += new RoutedEventHandler(ShiftingCanvas_Loaded);
            Unloaded += new RoutedEventHandler(ShiftingCanvas_Unloaded);
            this.SkipScrollViewers = 0;
        }
        void ShiftingCanvas_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_scv != null)
            {
                _scv.LayoutUpdated -= scv_LayoutUpdated;
                _scv = null;
            }
        }

        void ShiftingCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (FrameworkElement ch in this.InternalChildren)
            {
                ch.InvalidateMeasure();
                // Raises MinWidth to the width of any child wider than the canvas, so the canvas
                // is at least as wide as its children.
                if (this.ActualWidth < ch.ActualWidth) this.MinWidth = ch.ActualWidth;
            }

            var skippedCount = 0;
            var scv = VTreeHelper.GetParentOfType(this, typeof(ScrollViewer)) as ScrollViewer;
            while (scv != null)
            {
                ++skippedCount;
                // Skipped viewers are either within the requested skip count or cannot scroll
                // horizontally in a visible way, so shifting against them would have no effect.
                if (skippedCount <= SkipScrollViewers
                    || scv.HorizontalScrollBarVisibility == ScrollBarVisibility.Disabled
                    || scv.HorizontalScrollBarVisibility == ScrollBarVisibility.Hidden)
                {
                    scv = VTreeHelper.GetParentOfType(scv, typeof(ScrollViewer), this) as ScrollViewer;
                    continue;
                }
                _scv = scv;
                _scv.LayoutUpdated += scv_LayoutUpdated;
                UpdatePostitions();
                break;
            }
        }

        void scv_LayoutUpdated(object sender, EventArgs e)
        {
            UpdatePostitions();
        }

        void UpdatePostitions()
        {
            if (!IsVisible) return;

            try
            {
                // Canvas edges in viewer coordinates; a negative left means part of the canvas is
                // scrolled out on the left.
                var elementTransform1 = TransformToVisual(_scv);
                var children = this.InternalChildren;
                double left = elementTransform1.Transform(new Point(0, 0)).X;
                double right = elementTransform1.Transform(new Point(this.ActualWidth, 0)).X;
                double viewerWidth = _scv.ViewportWidth;
                foreach (FrameworkElement ch in children)
                {
                    if (ch.Visibility == Visibility.Collapsed) continue;
                    double x = 0;
                    if (HorizontalContentAlignment == HorizontalAlignment.Left)
                    {
                        // Example: left = -120, right = 300 puts the child at x = 120, which is
                        // the viewer's left edge.
                        if (left < 0 && right > 0)
                        {
                            x = -left;
                            // With ActualWidth 400 and a 300-wide child, 400 - 120 = 280 < 300, so
                            // the child would overflow the canvas; the loop skips it and its
                            // previous Canvas.Left stays.
                            if (ActualWidth - x < ch.ActualWidth) continue;
                        }
                    }
                    else
                    {
                        x = ActualWidth - ch.ActualWidth;
                        // Example: ActualWidth 500, child 100 gives x = 400; with viewport 300,
                        // left 50 and right 550, x becomes 400 - 250 = 150, and it is clamped at
                        // 0.
                        if (left < viewerWidth && right > viewerWidth)
                        {
                            x -= right - viewerWidth;
                            if (x < 0) x = 0;
                        }
                    }
                    ch.SetValue(Canvas.LeftProperty, x);
                } //foreach ch
            }
            catch (SystemException)
            {
                ShiftingCanvas_Unloaded(null, null);
            }
        }
    }
}
