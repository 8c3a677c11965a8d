using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

using C1.FenleVel.Localization;

namespace C1.FenleVel
{
    /// <summary>
    /// Defines a set of printing options.
    /// </summary>
    [ToolboxItem(false)]
    public class C1PrintOptions : INotifyPropertyChanged, IComponent
    {
        #region ** constants

        /// <summary>
        /// The default value of the <see cref="C1PrintOptions.AutoPaperSource"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const bool def_autoPaperSource = false;

        /// <summary>
        /// The default value of the <see cref="C1PrintOptions.PageScaling"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const PageScalingEnum def_pageScaling = PageScalingEnum.ReduceToPaper;

        /// <summary>
        /// The default value of the <see cref="C1PrintOptions.CenterPage"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const bool def_centerPage = true;

        /// <summary>
        /// The default value of the <see cref="C1PrintOptions.AutoRotate"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const bool def_autoRotate = true;

        /// <summary>
        /// The default value of the <see cref="C1PrintOptions.PrintAsBitmap"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const bool def_printAsBitmap = false;


        /// <summary>
        /// The default value of the <see cref="C1PrintOptions.DrawPrintableAreaBounds"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const bool def_drawPrintableAreaBounds = false;

        /// <summary>
        /// The default value of the <see cref="C1PrintOptions.AutoPaperSize"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const bool def_autoPaperSize = false;
        
        #endregion

        #region ** fields

        /// <summary>
        /// Site handed in by a designer container through IComponent.Site. It is only stored and
        /// returned, so the options behave the same with or without it.
        /// </summary>
        private ISite _site;
        private bool _autoPaperSource;
        private bool _printAsBitmap;
        private bool _drawPrintableAreaBounds;
        /// <summary>
        /// Null by default. This class never creates a pen, so whoever draws the bounds has to cope
        /// with null.
        /// </summary>
        private Pen _printableAreaBoundsPen;
        private bool _autoPaperSize;

        /// <summary>
        /// Raised only from IDisposable.Dispose. This object owns nothing that needs releasing, so
        /// disposing just notifies the subscribers.
        /// </summary>
        private event EventHandler _disposed;
        #endregion

        #region ** IComponent

        event EventHandler IComponent.Disposed
        {
            add { _disposed += value; }
            remove { _disposed -= value; }
        }
        ISite IComponent.Site
        {
            get
            {
                return _site;
            }
            set
            {
                _site = value;
            }
        }

        /// <summary>
        /// Disposing does not release PrintableAreaBoundsPen or clear the subscriber lists. It only
        /// raises Disposed, once per call, so it can fire again if Dispose is called again.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_disposed != null)
                _disposed(this, EventArgs.Empty);
        }

        #endregion

        #region ** events

        /// <summary>
        /// Occurs when one of the component's properties changes.
        /// </summary>
        event PropertyChangedEventHandler _propertyChangedEvent;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChangedEvent += value; }
            remove { _propertyChangedEvent -= value; }
        }

        /// <summary>
        /// The name passed must match the public property name exactly, because bindings match on
        /// that string.
        /// </summary>
        private void _onPropertyChanged(string propName)
        {
            if (_propertyChangedEvent != null)
            {
                _propertyChangedEvent(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Gets or sets a value indicating whether the paper source is selected automatically.
        /// </summary>
        [C1Description("C1PrintOptions.AutoPaperSource", "Gets or sets a value indicating whether the paper source is selected automatically.")]
        [DefaultValue(false)]
        public bool AutoPaperSource
        {
            get
            {
                return _autoPaperSource;
            }
            set
            {
                // The change is raised on every assignment, even when the value is the same as
                // before.
                _autoPaperSource = value;
                _onPropertyChanged("AutoPaperSource");
            }
        }

        /// <summary>
        /// The initial value has to stay equal to def_pageScaling and to the DefaultValue
        /// attribute. Otherwise designers would serialize the setting as non-default.
        /// </summary>
        PageScalingEnum _pageScaling = PageScalingEnum.ReduceToPaper;
        /// <summary>
        /// Gets or sets the value indicating the manner in which pages are scaled during printing.
        /// </summary>
        [C1Description("C1PrintOptions.PageScaling", "Gets or sets the value indicating the manner in which pages are scaled during printing.")]
        [DefaultValue(PageScalingEnum.ReduceToPaper)]
        public PageScalingEnum PageScaling
        {
            get
            {
                return _pageScaling;
            }
            set
            {
                _pageScaling = value;
                _onPropertyChanged("PageScaling");
            }
        }

        /// <summary>
        /// Must stay in step with def_centerPage and the DefaultValue attribute.
        /// </summary>
        bool _centerPage = true;
        /// <summary>
        /// Gets or sets a value indicating whether the page should be centered on
        /// paper during printing.
        /// </summary>
        [C1Description("C1PrintOptions.CenterPage", "Gets or sets a value indicating whether the page should be centered on paper during printing.")]
        [DefaultValue(true)]
        public bool CenterPage
        {
            get
            {
                return _centerPage;
            }
            set
            {
                _centerPage = value;
                _onPropertyChanged("CenterPage");
            }
        }

        /// <summary>
        /// Must stay in step with def_autoRotate and the DefaultValue attribute.
        /// </summary>
        bool _autoRotate = true;
        /// <summary>
        /// Gets or sets a value indicating whether pages should be auto-rotated to better fit
        /// the paper during printing.
        /// </summary>
        [C1Description("C1PrintOptions.AutoRotate", "Gets or sets a value indicating whether pages should be auto-rotated to better fit the paper during printing.")]
        [DefaultValue(true)]
        public bool AutoRotate
        {
            get
            {
                return _autoRotate;
            }
            set
            {
                _autoRotate = value;
                _onPropertyChanged("AutoRotate");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether page metafiles should be converted to bitmaps
        /// and clipped to printer's hard margins prior to printing.
        /// </summary>
        [C1Description("C1PrintOptions.PrintAsBitmap", "Gets or sets a value indicating whether page metafiles should be converted to bitmaps and clipped to printer's hard margins prior to printing.")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool PrintAsBitmap
        {
            get
            {
                return _printAsBitmap;
            }
            set
            {
                _printAsBitmap = value;
                _onPropertyChanged("PrintAsBitmap");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a line is drawn around the printable area of the page.
        /// </summary>
        [C1Description("C1PrintOptions.DrawPrintableAreaBounds", "Gets or sets a value indicating whether a line is drawn around the printable area of the page.")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool DrawPrintableAreaBounds
        {
            get
            {
                return _drawPrintableAreaBounds;
            }
            set
            {
                _drawPrintableAreaBounds = value;
                _onPropertyChanged("DrawPrintableAreaBounds");
            }
        }

        /// <summary>
        /// Gets or sets the pen used to draw printable area bounds if DrawPrintableAreaBounds true.
        /// </summary>
        [C1Description("C1PrintOptions.PrintableAreaBoundsPen", "Gets or sets the pen used to draw printable area bounds if DrawPrintableAreaBounds true.")]
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Pen PrintableAreaBoundsPen
        {
            get
            {
                return _printableAreaBoundsPen;
            }
            set
            {
                _printableAreaBoundsPen = value;
                _onPropertyChanged("PrintableAreaBoundsPen");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the paper size is selected automatically.
        /// </summary>
        [C1Description("C1PrintOptions.AutoPaperSize", "Gets or sets a value indicating whether the paper size is selected automatically.")]
        [DefaultValue(false)]
        public bool AutoPaperSize
        {
            get
            {
                return _autoPaperSize;
            }
            set
            {
                _autoPaperSize = value;
                _onPropertyChanged("AutoPaperSize");
            }
        }

        /// <summary>
        /// Static, so one value applies to every instance and every document in the process.
        /// Assigning it does not raise PropertyChanged.
        /// </summary>
        static EmfType _msPrintDocumentPrintEmfType = EmfType.EmfPlusDual;
        /// <summary>
        /// Specifies the type of EMF file used when printing through native Windows printing services
        /// (the <see cref="C1DocumentSource.Print()"/> method).
        /// </summary>
        /// <remarks>
        /// Defaults to <see cref="EmfType.EmfPlusDual"/> instructing OS to use EMF+ commands and 
        /// generate EMF+DUAL when rasterizing if the printer doesn't support EMF+.
        /// You can also use <see cref="EmfType.EmfPlusOnly"/> value
        /// to force moving to EMF+ rasterizing or <see cref="EmfType.EmfOnly"/> to use regular EMF with
        /// EMF commands enhanced to get better rasterizer output quality.
        /// </remarks>
        [DefaultValue(EmfType.EmfPlusDual), EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
        public static EmfType MsPrintDocumentPrintEmfType
        {
            get { return _msPrintDocumentPrintEmfType; }
            set { _msPrintDocumentPrintEmfType = value; }
        }
        #endregion
    }
}
