using System;
using System.Security;
using C1.Util;
using System.Drawing;
using C1.Win.Interop;
using C1.Win.Document;
using C1.Win;
using C1.Win.Document.Util;
using DW = C1.Util.DX.DirectWrite;

namespace C1.Win.Document.Util
{
    /// <summary>
    /// Provides the context for text measurements.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class C1DXTextMeasurementContext : IC1TextMeasurementContext, IC1DXTextLayoutOwner, IDisposable
    {
        #region fields

        /// <summary>
        /// Default font name.
        /// </summary>
        public const string DefaultFont = ("Arial");

        /// <summary>
        /// Font fallback list used if the specified font is not installed.
        /// </summary>
        public static readonly string[] FallbackFonts = new[] {
            "MS UI Gothic",
            "MS Mincho",
            "Arial Unicode MS",
            "Batang",
            "Gulim",
            "Microsoft YaHei",
            "Microsoft JhengHei",
            "MingLiU",
            "SimHei",
            "SimSun",
            "Times New Roman",
            "Tahoma",
            "Verdana",
        };
        /// <summary>
        /// _ownFactory decides whether Dispose releases the factory; it is true only when the
        /// parameterless constructor created it.
        /// </summary>
        private DW.Factory _dwFactory;
        private C1DXTextLayout _textLayout;
        private bool _ownFactory;

        #endregion fields

        #region ** constructor
        /// <summary>
        /// Creates a new instance of <see cref="C1DXTextMeasurementContext"/> class.
        /// </summary>
        public C1DXTextMeasurementContext()
        {
            // The factory is assigned before the layout is built over this owner, so it is already
            // set during construction.
            _dwFactory = DW.Factory.Create(DW.FactoryType.Shared);
            _textLayout = new C1DXTextLayout(this);

            _ownFactory = true;
        }

        /// <summary>
        /// Creates a new instance of <see cref="C1DXTextMeasurementContext"/> class.
        /// </summary>
        public C1DXTextMeasurementContext(DW.Factory dwFactory)
        {
            _dwFactory = dwFactory;
            // A supplied factory stays owned by the caller and is not disposed here.
            _textLayout = new C1DXTextLayout(this);
        }
        #endregion ** constructor

        #region  ** Dispose implementation
        /// <summary>
        /// Destructor. Disposes fonts used.
        /// </summary>
        ~C1DXTextMeasurementContext()
        {
            // The finalizer passes false, and Dispose(false) releases nothing; the layout and the
            // factory are released only through Dispose().
            Dispose(false);
        }

        /// <summary>
        /// Dispose implementation.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose implementation.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_textLayout != null)
                {
                    // The layout is disposed before the factory it was created over.
                    _textLayout.Dispose();
                    _textLayout = null;
                }

                if (_dwFactory != null)
                {
                    if (_ownFactory)
                        _dwFactory.Dispose();

                    _dwFactory = null;
                }
            }
        }

        #endregion ** Dispose implementation

        #region ** properties

        /// <summary>
        /// Gets the DirectWrite factory.
        /// </summary>
        public DW.Factory DWFactory
        {
            get { return _dwFactory; }
        }

        /// <summary>
        /// Gets the <see cref="C1DXTextLayout"/> from this instance.
        /// </summary>
        public C1DXTextLayout TextLayout
        {
            get { return _textLayout; }
        }

        /// <summary>
        /// Gets default font dpi in x direction.
        /// </summary>
        public double DpiX
        {
            // Measurements assume a fixed 96 DPI regardless of the display.
            get { return 96d; }
        }

        /// <summary>
        /// Gets default font dpi in y direction.
        /// </summary>
        public double DpiY
        {
            get { return 96d; }
        }
#endregion // ** properties
        #region Interface Members

        C1TextLayout IC1TextMeasurementContext.CreateTextLayout()
        {
            // Each call returns a new layout that this context does not track; it is separate from
            // the TextLayout property, which this context disposes.
            return new C1DXTextLayout(this);
        }

        C1TextLayout IC1TextMeasurementContext.TextLayout
        {
            get { return _textLayout; }
        }

        DW.Factory IC1DXTextLayoutOwner.Factory
        {
            get { return _dwFactory; }
        }

        string IC1DXTextLayoutOwner.DefaultFont
        {
            get { return DefaultFont; }
        }

        string[] IC1DXTextLayoutOwner.FallbackFonts
        {
            get { return FallbackFonts; }
        }
        #endregion Interface Members
    }
}
