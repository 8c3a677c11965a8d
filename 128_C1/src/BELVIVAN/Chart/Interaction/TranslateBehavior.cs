/*
 * Lets the user pan a chart by dragging. Attaching builds a drag helper whose direction follows
 * TranslationMode and subscribes to its events. A drag start records the pointer position. Each
 * drag delta converts the pixel movement into a data-space offset and shifts the X and Y axis
 * ranges, but only within each axis's initial bounds. Changing TranslationMode while a chart is
 * assigned detaches and reattaches, so a new helper with the new direction replaces the old one.
 */
using BELVIVAN.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BELVIVAN.Chart.Interaction
{
    /// <summary>
    /// Represents a behavior that allows to pan a <see cref="FlexChart"/> control using touch gestures or a mouse.
    /// </summary>
    public class TranslateBehavior : DependencyObject, IBehavior
    {
        #region Fields

        /// <summary>
        /// Identifies the <see cref="TranslationMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TranslationModeProperty =
            DependencyProperty.Register("TranslationMode", typeof(GestureMode), typeof(TranslateBehavior), new PropertyMetadata(GestureMode.XY, OnTranslationModeChanged));

        private Point _ptStart;
        /// <summary>
        /// Created in OnAttach and released in OnDetach. While it is non-null, OnAttach does
        /// nothing, so attaching twice never subscribes the handlers twice.
        /// </summary>
        private C1DragHelper _dragHelper;

        #endregion

        #region Object Model

        /// <summary>
        /// Gets or sets a translation mode.
        /// </summary>
        public GestureMode TranslationMode
        {
            get { return (GestureMode)GetValue(TranslationModeProperty); }
            set { SetValue(TranslationModeProperty, value); }
        }

        #endregion

        #region Private Properties

        private FlexChart ParentChart { get; set; }

        #endregion

        #region IBehavior Members

        /// <summary>
        /// A chart that is not a FlexChart leaves ParentChart null.
        /// </summary>
        C1.Chart.IChart IBehavior.Chart
        {
            get { return ParentChart; }
            set { ParentChart = value as FlexChart; }
        }

        void IBehavior.OnAttach()
        {
            if (_dragHelper == null)
            {
                switch (TranslationMode)
                {
                    case GestureMode.X:
                        _dragHelper = new C1DragHelper(ParentChart, C1DragHelperMode.Horizontal);
                        break;
                    case GestureMode.Y:
                        _dragHelper = new C1DragHelper(ParentChart, C1DragHelperMode.Vertical);
                        break;
                    // None still builds a two-way helper; HandleDragDelta ignores its deltas.
                    case GestureMode.None:
                    case GestureMode.XY:
                        _dragHelper = new C1DragHelper(ParentChart, C1DragHelperMode.Both);
                        break;
                }
                _dragHelper.DragStarted += HandleDragStarted;
                _dragHelper.DragDelta += HandleDragDelta;
            }
        }

        void IBehavior.OnDetach()
        {
            if (_dragHelper != null)
            {
                _dragHelper.DragStarted -= HandleDragStarted;
                _dragHelper.DragDelta -= HandleDragDelta;
                // Clearing the field lets the next OnAttach build a fresh helper.
                _dragHelper.FinalizeHelper();
                _dragHelper = null;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// pt is the drag movement in pixels and ht is the drag start point. Both are mapped to
        /// data space, and their difference becomes the axis offset, start minus moved point.
        /// Example: on a plain X axis, a rightward drag maps to a larger data X, so offsetX is
        /// negative and the visible range moves toward smaller values, making the content follow
        /// the pointer.
        /// </summary>
        private void PerformTranslation(Point pt, Point ht)
        {
            // Drags that start on the legend never pan.
            if (ParentChart.HitTest(ht).ChartElement == C1.Chart.ChartElement.Legend)
            {
                return;
            }

            var axisX = ParentChart.AxisX;
            var axisY = ParentChart.AxisY;

            var point1 = new Point(_ptStart.X + pt.X, _ptStart.Y + pt.Y);
            var point2 = ParentChart.PointToData(ht);
            var point3 = ParentChart.PointToData(point1);
            var minX = ParentChart.AxisX.GetMin();
            var maxX = ParentChart.AxisX.GetMax();
            var minY = ParentChart.AxisY.GetMin();
            var maxY = ParentChart.AxisY.GetMax();
            var offsetX = point2.X - point3.X;
            var offsetY = point2.Y - point3.Y;
            var axisXInitMin = axisX.InitMin;
            var axisXInitMax = axisX.InitMax;
            var axisYInitMin = axisY.InitMin;
            var axisYInitMax = axisY.InitMax;

            // An axis moves only if the whole step keeps it within its initial range. Example:
            // with range 10..20, initial range 0..100 and offsetX -3, the new range is 7..17. With
            // range 2..12 and the same offset, the minimum would be -1, so this axis does not move
            // at all.
            if ((offsetX <= 0 && minX + offsetX >= axisXInitMin || offsetX >= 0 && maxX + offsetX <= axisXInitMax))
            {
                axisX.InnerUpdating = true;  // Reset Min/Max later.
                axisX.Min = System.Math.Max(minX + offsetX, axisXInitMin);
                axisX.Max = System.Math.Min(maxX + offsetX, axisXInitMax);
                axisX.InnerUpdating = false;
            }

            if ((offsetY <= 0 && minY + offsetY >= axisYInitMin || offsetY >= 0 && maxY + offsetY <= axisYInitMax))
            {
                axisY.InnerUpdating = true;   // Reset Min/Max later.
                axisY.Min = System.Math.Max(minY + offsetY, axisYInitMin);
                axisY.Max = System.Math.Min(maxY + offsetY, axisYInitMax);
                axisY.InnerUpdating = false;
            }
        }

        private void OnTranslationModeChanged(GestureMode oldValue)
        {
            // Without an assigned chart there is no helper to rebuild. The new mode takes effect
            // at the next OnAttach.
            if (ParentChart != null)
            {
                (this as IBehavior).OnDetach();
                (this as IBehavior).OnAttach();
            }
        }

        private void HandleDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // Kept for the whole drag and used as the reference point for every delta.
            _ptStart = e.GetPosition(ParentChart);
        }

        private void HandleDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (TranslationMode == GestureMode.None)
            {
                return;
            }

            // Mouse always pans; other devices pan only while the manipulation does not scale.
            var manipulationDeltaEventArgs = e.OriginalEventArgs as ManipulationDeltaEventArgs;
            // Events from devices other than a mouse that do not carry manipulation data never
            // pan.
            if (e.PointerDeviceType == C1PointerDeviceType.Mouse || manipulationDeltaEventArgs != null &&
                manipulationDeltaEventArgs.DeltaManipulation.Scale.X == 1 && manipulationDeltaEventArgs.DeltaManipulation.Scale.Y == 1)
            {
                PerformTranslation(e.DeltaTranslation, _ptStart);
            }
        }

        private static void OnTranslationModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var behavior = obj as TranslateBehavior;
            var oldValue = (GestureMode)e.OldValue;
            if (behavior != null)
            {
                behavior.OnTranslationModeChanged(oldValue);
            }
        }

        #endregion
    }
}
