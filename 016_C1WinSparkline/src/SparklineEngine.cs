/*
 * Holds a sparkline's data, display flags, chart type and theme, and turns each effective change
 * into an Invalidated event for the hosting control. Setting Data replaces and disposes the
 * previous DataProvider. Setting SparklineType swaps the renderer, which reads values, flags and
 * styles back from the engine when Render is called. Theme changes raised by the
 * SparklineThemeProvider are forwarded as Invalidated too. Dispose unhooks and disposes the theme
 * provider and disposes the data provider.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Sparkline
{
    /// <summary>
    /// Chart kinds; the SparklineType setter picks a renderer from each value.
    /// </summary>
    public enum SparklineType
    {
        Line = 0,
        Column = 1,
        WinLoss = 2,
    }

    internal class SparklineEngine : IDisposable
    {
        private bool _disposed;

        private object _data;
        private DataProvider _dataProvider;
        private bool _displayXAxis;
        private bool _showFirst;
        private bool _showHigh;
        private bool _showLast;
        private bool _showLow;
        private bool _showMarkers;
        private bool _showNegative;
        private SparklineType _sparklineType;

        private ISparklineRender _sparklineRender;
        private SparklineThemeProvider _sparklineThemeProvider;

        /// <summary>
        /// Starts with a line renderer, matching the enum's default value of Line, and with
        /// InvalidateOnDataSet on, so assigning Data raises Invalidated.
        /// </summary>
        public SparklineEngine(Control control)
        {
            this.InvalidateOnDataSet = true;
            this._sparklineThemeProvider = new SparklineThemeProvider(control);
            this._sparklineThemeProvider.PropertyChanged += new PropertyChangedEventHandler(this._sparklineThemeProvider_PropertyChanged);
            this._sparklineRender = new LineSparklineRender(this);
        }

        /// <summary>
        /// The finalizer passes false, so only the disposed flag is set and no managed objects are
        /// touched.
        /// </summary>
        ~SparklineEngine()
        {
            this.Dispose(false);
        }

        public object Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // Every assignment rebuilds the provider, even for the same object; the old
                // provider is disposed before the new one is created from the value.
                this._data = value;
                if (this._dataProvider != null)
                {
                    this._dataProvider.Dispose();
                }
                this._dataProvider = new DataProvider(this._data, this);

                // When InvalidateOnDataSet is false, the new data is used on the next Render
                // without raising Invalidated.
                if (this.InvalidateOnDataSet)
                {
                    this.OnInvalidate();
                }
            }
        }

        public bool DisplayXAxis
        {
            get
            {
                return this._displayXAxis;
            }
            set
            {
                // The flag setters raise Invalidated only on a real change, so assigning the
                // current value does nothing.
                if (this._displayXAxis != value)
                {
                    this._displayXAxis = value;
                    this.OnInvalidate();
                }
            }
        }

        public bool ShowFirst
        {
            get
            {
                return this._showFirst;
            }
            set
            {
                if (this._showFirst != value)
                {
                    this._showFirst = value;
                    this.OnInvalidate();
                }
            }
        }

        public bool ShowHigh
        {
            get
            {
                return this._showHigh;
            }
            set
            {
                if (this._showHigh != value)
                {
                    this._showHigh = value;
                    this.OnInvalidate();
                }
            }
        }

        public bool ShowLast
        {
            get
            {
                return this._showLast;
            }
            set
            {
                if (this._showLast != value)
                {
                    this._showLast = value;
                    this.OnInvalidate();
                }
            }
        }

        public bool ShowLow
        {
            get
            {
                return this._showLow;
            }
            set
            {
                if (this._showLow != value)
                {
                    this._showLow = value;
                    this.OnInvalidate();
                }
            }
        }

        public bool ShowMarkers
        {
            get
            {
                return this._showMarkers;
            }
            set
            {
                if (this._showMarkers != value)
                {
                    this._showMarkers = value;
                    this.OnInvalidate();
                }
            }
        }

        public bool ShowNegative
        {
            get
            {
                return this._showNegative;
            }
            set
            {
                if (this._showNegative != value)
                {
                    this._showNegative = value;
                    this.OnInvalidate();
                }
            }
        }

        public SparklineType SparklineType
        {
            get
            {
                return this._sparklineType;
            }
            set
            {
                if (this._sparklineType != value)
                {
                    this._sparklineType = value;
                    // A value outside the three known types keeps the previous renderer but is
                    // still stored and still raises Invalidated.
                    switch (this._sparklineType)
                    {
                        case SparklineType.Line:
                            this._sparklineRender = new LineSparklineRender(this);
                            break;
                        case SparklineType.Column:
                            this._sparklineRender = new ColumnSparklineRender(this);
                            break;
                        case SparklineType.WinLoss:
                            this._sparklineRender = new WinLossSparklineRender(this);
                            break;
                    }
                    this.OnInvalidate();
                }
            }
        }

        public SparklineTheme Styles
        {
            get
            {
                // The as-cast yields null if the provider's current theme is not a SparklineTheme.
                return this._sparklineThemeProvider.CurrentTheme as SparklineTheme;
            }
        }

        /// <summary>
        /// ShouldSerializeStyles and ResetStyles follow the component model's ShouldSerialize and
        /// Reset naming pattern for a property named Styles; Styles counts as changed while the
        /// theme is not at its defaults.
        /// </summary>
        protected internal bool ShouldSerializeStyles()
        {
            return !this._sparklineThemeProvider.CurrentTheme.IsDefault;
        }

        protected internal void ResetStyles()
        {
            this._sparklineThemeProvider.CurrentTheme.Reset();
        }

        internal DataProvider DataProvider
        {
            get
            {
                return this._dataProvider;
            }
        }

        /// <summary>
        /// Unlike the other settings, changing RightToLeft raises no Invalidated; the new direction
        /// applies on the next Render.
        /// </summary>
        public RightToLeft RightToLeft { get; set; }

        internal bool InvalidateOnDataSet { get; set; }

        internal ISparklineRender SparklineRender
        {
            get
            {
                return this._sparklineRender;
            }
        }

        public event EventHandler Invalidated;

        public void ApplyTheme(object theme)
        {
            this._sparklineThemeProvider.ApplyTheme(theme);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Delegates to whichever renderer the current SparklineType installed.
        /// </summary>
        public void Render(Graphics graphics, Rectangle rectangle)
        {
            this._sparklineRender.Render(graphics, rectangle);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call returns here, so the providers are disposed at most once.
            if (this._disposed)
            {
                return;
            }

            if (disposing)
            {
                if (this._sparklineThemeProvider != null)
                {
                    // Unhooked before disposal, so theme changes no longer reach this engine.
                    this._sparklineThemeProvider.PropertyChanged -= new PropertyChangedEventHandler(this._sparklineThemeProvider_PropertyChanged);
                    this._sparklineThemeProvider.Dispose();
                }

                if (this._dataProvider != null)
                {
                    this._dataProvider.Dispose();
                }
            }

            this._disposed = true;
        }

        internal void OnInvalidate()
        {
            this.OnInvalidate(EventArgs.Empty);
        }

        internal void OnInvalidate(EventArgs e)
        {
            // With no subscribers, the notification is dropped.
            this.Invalidated?.Invoke(this, e);
        }

        private void _sparklineThemeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnInvalidate();
        }
    }
}
