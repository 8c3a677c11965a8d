/*
 * A view layer for a grid's selection visuals. It reads the selection mode, selection, cursor
 * range, active editor, line width and zoom through Grid, so InitializeUI must set Grid before any
 * of them is read. The marquee is shown only when both the layer's own flag and the grid's
 * ShowMarquee are true. Changing either the adorner or the marquee flag requests a re-render
 * through InvalidateLayer.
 */
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace C1.Blazor.Grid
{
    public class GridSelectionLayer : C1View
    {
        /// <summary>
        /// Starts true, so the marquee follows the grid's ShowMarquee setting until
        /// ShowMarquee(false) is called.
        /// </summary>
        private bool _showMarquee = true;
        private bool _showAdorners;

        public C1GridControl Grid { get; private set; }

        internal bool ShowAdorners
        {
            get { return _showAdorners; }
            // Invalidates only on a real change, so assigning the same value causes no re-render.
            set
            {
                if (_showAdorners != value)
                {
                    _showAdorners = value;

                    InvalidateLayer();
                }
            }
        }

        /// <summary>
        /// Both flags must hold: a local true with Grid.ShowMarquee false gives false.
        /// </summary>
        private bool ActualShowMarquee
        {
            get { return _showMarquee && Grid.ShowMarquee; }
        }

        /// <summary>
        /// Always invalidates, even when the flag is unchanged.
        /// </summary>
        internal void ShowMarquee(bool showMarquee)
        {
            _showMarquee = showMarquee;

            InvalidateLayer();
        }
        internal C1Border Marquee { get; private set; }
        internal void InitializeUI(C1GridControl grid)
        {
            Grid = grid;
        }

        internal void UpdateSelectionAdornersColors()
        {
        }

        /// <summary>
        /// Re-renders whether or not adorners or the marquee are shown, so a change that hides both
        /// still refreshes the layer.
        /// </summary>
        internal void InvalidateLayer()
        {
            if (ShowAdorners || ActualShowMarquee)
            {
                Invalidate();
            }
            else
            {
                Invalidate();
            }
        }

        private GridSelectionMode SelectionMode
        {
            get { return Grid.SelectionMode; }
        }

        private GridControlAdapter Adapter
        {
            get { return Grid.Adapter; }
        }

        private GridControlRange Selection
        {
            get { return Grid.Selection; }
        }

        private GridControlRange CursorRange
        {
            get { return Grid.CursorRange; }
        }

        private ComponentBase ActiveEditor
        {
            get { return Grid.ActiveEditor; }
        }

        private double GridLinesWidth
        {
            get { return Grid.GridLinesWidth; }
        }

        private double ZoomScale
        {
            get { return Grid.ZoomScale; }
        }
    }
}
