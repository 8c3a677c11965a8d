/*
 * Connects a FlexChart to an observable list of annotations. The constructor hooks three chart or
 * list events: each Rendered pass hands the layer to an AnnotationRenderer, list changes attach or
 * detach items, and mouse moves hit-test for annotation tooltips. Any added or removed item, and
 * any property change on a live item, triggers a chart redraw.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Chart.Annotation;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// The AnnotationLayer that holds all annotation elements.
    /// </summary>
    public class AnnotationLayer : C1.Chart.Annotation.IAnnotationLayer
    {
        private FlexChart _chart;
        private AnnotationRenderer _renderer;

        private ChartToolTip _toolTip;
        private Point _toolTipLastPoint;

        /// <summary>
        /// Gets the collection of annotation elements in the AnnotationLayer.
        /// </summary>
        [C1Description("Annotation.AnnotationLayer.Annotations", "Gets the collection of annotation elements in the AnnotationLayer.")]
        public ObservableCollection<C1.Chart.Annotation.IAnnotationBase> Annotations 
        {
            get { return _annotations; }
        }

        private ObservableCollection<C1.Chart.Annotation.IAnnotationBase> _annotations;

        bool _chartTooltipActive;

        ///<summary>
        ///Create a new instance of the AnnotationLayer class.
        ///</summary>
        public AnnotationLayer(FlexChart chart)
        {
            if (chart == null)
            {
                throw new ArgumentNullException();
            }

            _chart = chart;

            // The chart's own tooltip state is saved once here so it can be restored after an
            // annotation tooltip has temporarily turned it off.
            _chartTooltipActive = _chart.ToolTip.Active;

            _renderer = new AnnotationRenderer(chart);
            chart.Rendered += _chart_Rendered;

            _annotations = new ObservableCollection<C1.Chart.Annotation.IAnnotationBase>();
            Annotations.CollectionChanged += Annotations_CollectionChanged;

            _toolTip = new ChartToolTip(chart);
            _chart.MouseMove += _chart_MouseMove;
        }

        private void _chart_MouseMove(object sender, MouseEventArgs e)
        {
            // Null means no annotation lies under the pointer; only a hit with non-empty
            // TooltipText shows the annotation tooltip.
            var anno = _renderer.HitTest(new C1.Chart._Point(e.X, e.Y), 0);

            if (anno != null && !string.IsNullOrEmpty(anno.TooltipText))
            {
                // The tooltip is re-shown only when the pointer has moved, not on every event at
                // the same point.
                if (_toolTipLastPoint != e.Location)
                {
                    // The tooltip is raised above the cursor by the text height plus 11 pixels;
                    // for a 13-pixel-high text it appears 24 pixels higher.
                    var axisHeight = TextRenderer.MeasureText(anno.TooltipText, SystemFonts.DefaultFont).Height + 11;
                    _chart.ToolTip.Active = false;
                    _toolTip.Show(anno.TooltipText, _chart, e.X, e.Y - axisHeight);
                    _toolTipLastPoint = e.Location;
                }
            } 
            else
            {
                _chart.ToolTip.Active = _chartTooltipActive;
                _toolTip.Hide(_chart);
                _toolTipLastPoint = Point.Empty;
            }
        }

        void Annotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                // Items are cast to AnnotationBase, so an item of another IAnnotationBase type
                // throws here; setting _chart is needed because style lookup and Convert read it.
                foreach (AnnotationBase item in e.NewItems)
                {
                    item.PropertyChanged += item_PropertyChanged;
                    item._chart = _chart;
                }
            }

            if (e.OldItems != null)
            {
                foreach (AnnotationBase item in e.OldItems)
                {
                    item.PropertyChanged -= item_PropertyChanged;
                }
            }
            _chart.Redraw();
        }

        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _chart.Redraw();
        }

        void _chart_Rendered(object sender, RenderEventArgs e)
        {
            // Annotations are painted after each chart render, using that render's engine.
            _renderer.Render(this, e.Engine);
        }
    }
}
