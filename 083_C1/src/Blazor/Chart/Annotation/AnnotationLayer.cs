/*
 * Draws a collection of annotations over a FlexChart after each chart render and attaches tooltips
 * to the SVG they produce. The constructor wires the renderer's per-annotation events and the
 * chart's Rendered event, and each change to the collection or to an annotation's properties asks
 * the chart to redraw. The field last is shared by the rendering and rendered handlers, so that
 * the nodes one annotation adds can be found after it is drawn.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Xml.Linq;

using C1.Chart;
using C1.Chart.Annotation;

namespace C1.Blazor.Chart.Annotation
{
    /// <summary>
    /// Provides a a layer that can display annotations over the <see cref="FlexChart"/>.
    /// </summary>
    public class AnnotationLayer : IAnnotationLayer
    {
        private FlexChart _chart;
        private AnnotationRenderer _renderer;
        private ObservableCollection<IAnnotationBase> _annotations;

        /// <summary>
        /// Gets a collection of annotations displayed on the chart.
        /// </summary>
        public ObservableCollection<IAnnotationBase> Annotations
        {
            get { return _annotations; }
        }

        /// <summary>
        /// Creates an instance of the <see cref="AnnotationLayer"/> class.
        /// </summary>
        public AnnotationLayer(FlexChart chart)
        {
            // A null chart is rejected at once, since the renderer and every handler here depend
            // on it.
            if (chart == null)
            {
                throw new ArgumentNullException();
            }
            _chart = chart;

            _renderer = new AnnotationRenderer(chart);
            _renderer.AnnotationRendering += AnnotationRendering;
            _renderer.AnnotationRendered += AnnotationRendered;
            _chart.Rendered += _chart_Rendered;

            _annotations = new ObservableCollection<IAnnotationBase>();
            Annotations.CollectionChanged += Annotations_CollectionChanged;
        }

        /// <summary>
        /// The last SVG node that existed before the current annotation was drawn; it is null
        /// outside a layer render or when the engine is not SVG, and then no tooltips are set.
        /// </summary>
        XNode last;
        private void AnnotationRendering(object sender, AnnotationRenderEventArgs e)
        {
            var r = e.RenderEngine as SvgRenderEngine;
            last = r != null ? r.Svg().LastNode : null;
        }

        private void AnnotationRendered(object sender, AnnotationRenderEventArgs e)
        {
            var annotation = e.Annotation as AnnotationBase;
            var re = e.RenderEngine as SvgRenderEngine;
            if (annotation != null && !string.IsNullOrEmpty(annotation.TooltipText) && _chart != null && re!=null && last != null)
            {
                // Every sibling after the recorded node was emitted while drawing this annotation,
                // so each one receives the tooltip text.
                XNode node = last.NextNode;
                while (node != null)
                {
                    XElement el = node as XElement;
                    _chart.SetTooltip(el, annotation.TooltipText);
                    node = node.NextNode;
                }
            }
        }

        private void Annotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                // Each added item must be an AnnotationBase or the cast in this loop throws; the
                // item gets the chart it needs for styling and coordinate conversion.
                foreach (AnnotationBase newItem in e.NewItems)
                {
                    newItem.PropertyChanged += item_PropertyChanged;
                    newItem._chart = _chart;
                }
            }

            // Removed items stop triggering redraws, but they keep their chart reference.
            if (e.OldItems != null)
            {
                foreach (AnnotationBase oldItem in e.OldItems)
                {
                    oldItem.PropertyChanged -= item_PropertyChanged;
                }
            }

            _chart.Redraw();
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _chart.Redraw();
        }

        /// <summary>
        /// Clearing last before and after the render keeps a node from an earlier render from being
        /// used as the starting point.
        /// </summary>
        void _chart_Rendered(object sender, RenderEventArgs e)
        {
            last = null;
            _renderer.Render(this, e.Engine);
            last = null;
        }
    }
}
