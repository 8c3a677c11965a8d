/*
 * Shows one image inside a tile element and picks its source through ImageSelector. The source can
 * be the tile's own images, a fixed Image split into a grid of cells, the tile control's shared
 * common images, or symbol, number and star bitmaps drawn in a chosen fore color. Layout sizes and
 * places the element inside the rectangle it is given, and Render then draws into that box
 * according to ImageLayout. Both call GetImage(tile), so the source is resolved on each pass.
 * Cells of the fixed grid are cut once and kept in _cache, which the image, grid and selector
 * setters clear when those cells could be stale. Settings round-trip through XML attributes, with
 * default values left out on save and restored on load.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Tile.Localization;

namespace C1.Win.Tile
{
    /// <summary>
    /// Displays an image or a symbol in a tile.
    /// </summary>
    [DefaultProperty("ImageSelector")]
    public class ImageElement : BaseElement
    {
        /// <summary>
        /// The picture read only in Unbound mode; when the grid has more than one row or column,
        /// only one cell of it is shown.
        /// </summary>
        private System.Drawing.Image _image;
        private TileSymbol _symbol;
        /// <summary>
        /// Field defaults here and on _columnIndexSelector match the values LoadAttributes restores
        /// and SaveAttributes omits, so a new default must be changed in all three places.
        /// </summary>
        private SymbolSize _symbolSize = SymbolSize.Image32x32;
        private ImageSelector _imageSelector;
        private ForeImageLayout _imageLayout;
        /// <summary>
        /// Grid dimensions of _image, which the setters keep within 1..1000; a 1x1 grid means the
        /// whole image is used as is.
        /// </summary>
        private int _imageRows = 1;
        private int _imageColumns = 1;
        /// <summary>
        /// Read only when RowIndexSelector is Unbound; other selectors take the row from a tile
        /// value instead.
        /// </summary>
        private int _rowIndex;
        private IntValueSelector _rowIndexSelector;
        /// <summary>
        /// Read only when ColumnIndexSelector is Unbound, just as _rowIndex is for rows.
        /// </summary>
        private int _columnIndex;
        private IntValueSelector _columnIndexSelector = IntValueSelector.IntValue1;
        /// <summary>
        /// Color.Empty marks the fore color as unset, which both ShouldSerializeForeColor and
        /// LoadAttributes rely on.
        /// </summary>
        private Color _foreColor = Color.Empty;
        private ForeColorSelector _foreColorSelector;

        /// <summary>
        /// Cells cut from _image, rows * columns slots indexed column by column, each filled on
        /// first request. The array is null until an Unbound lookup on a split image, and null
        /// again after ClearCache.
        /// </summary>
        private System.Drawing.Image[] _cache;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageElement"/> class.
        /// </summary>
        public ImageElement()
        {
        }

        /// <summary>
        /// Releases the resources used by the element.
        /// </summary>
        /// <param name="disposing">
        /// <c>True</c> value indicates that object is being disposed
        /// by way of an explicit call to the <see cref="Dispose()"/>
        /// method (or an equivalent). In this case element can use garbage object
        /// fields in performing required cleanup. <c>False</c> value means
        /// that is being disposed by the garbage collector in the process
        /// of finalizing the object. In this case the state of other custom
        /// objects referenced by the fields should not be relied upon
        /// because they may already have been finalized.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; the cached cells are released only on an explicit
            // dispose, because in finalization the Image objects may already be gone.
            base.Dispose( disposing );
            if( disposing )
            {
                // Only the cells this element cut are disposed; _image itself is not disposed
                // here.
                ClearCache();
            }
        }

        #region Persistence
        /// <summary>
        /// Element name used for this element's node in the saved XML.
        /// </summary>
        internal override string GetXmlNodeName()
        {
            return "imageElement";
        }

        /// <summary>
        /// Reads back what SaveAttributes writes; each property goes through its setter, so
        /// repaints and cache clearing happen as with code.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            // Each missing attribute resets its property to the default, so loading over an
            // element that is already set up leaves none of the earlier settings behind.
            string s = C1.Framework.XmlUtil.Read(node, "symbol", string.Empty);
            if (s.Length > 0)
            {
                // Enum values are stored by name through ToString in SaveAttributes; a name that
                // is not in the enum makes Enum.Parse throw.
                Symbol = (TileSymbol)Enum.Parse(typeof(TileSymbol), s);
            }
            else
            {
                Symbol = TileSymbol.Power;
            }

            s = C1.Framework.XmlUtil.Read(node, "imageSelector", string.Empty);
            if (s.Length > 0)
            {
                ImageSelector = (ImageSelector)Enum.Parse(typeof(ImageSelector), s);
            }
            else
            {
                ImageSelector = ImageSelector.Default;
            }

            s = C1.Framework.XmlUtil.Read(node, "imageLayout", string.Empty);
            if (s.Length > 0)
            {
                ImageLayout = (ForeImageLayout)Enum.Parse(typeof(ForeImageLayout), s);
            }
            else
            {
                ImageLayout = ForeImageLayout.Clip;
            }

            // Stored grid sizes pass through the setters, so an out-of-range value reaches the
            // same Util range checks as a value set from code.
            ImageRows = C1.Framework.XmlUtil.Read(node, "imageRows", 1);
            ImageColumns = C1.Framework.XmlUtil.Read(node, "imageColumns", 1);

            RowIndex = C1.Framework.XmlUtil.Read(node, "rowIndex", 0);
            s = C1.Framework.XmlUtil.Read(node, "rowIndexSelector", string.Empty);
            if (s.Length > 0)
            {
                RowIndexSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), s);
            }
            else
            {
                RowIndexSelector = IntValueSelector.Default;
            }

            ColumnIndex = C1.Framework.XmlUtil.Read(node, "columnIndex", 0);
            s = C1.Framework.XmlUtil.Read(node, "columnIndexSelector", string.Empty);
            if (s.Length > 0)
            {
                ColumnIndexSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), s);
            }
            else
            {
                ColumnIndexSelector = IntValueSelector.IntValue1;
            }

            s = C1.Framework.XmlUtil.Read(node, "foreColor", string.Empty);
            if (s.Length > 0)
            {
                // Util.ParseColor reads the text that Util.FormatColor wrote in SaveAttributes.
                ForeColor = Util.ParseColor(s);
            }
            else
            {
                // A missing color resets to Color.Empty rather than keeping the previous one.
                ResetForeColor();
            }

            s = C1.Framework.XmlUtil.Read(node, "foreColorSelector", string.Empty);
            if (s.Length > 0)
            {
                ForeColorSelector = (ForeColorSelector)Enum.Parse(typeof(ForeColorSelector), s);
            }
            else
            {
                ForeColorSelector = ForeColorSelector.Default;
            }

            s = C1.Framework.XmlUtil.Read(node, "symbolSize", string.Empty);
            if (s.Length > 0)
            {
                SymbolSize = (SymbolSize)Enum.Parse(typeof(SymbolSize), s);
            }
            else
            {
                SymbolSize = SymbolSize.Image32x32;
            }

            // The image is assigned last. If the selector read above is Unbound, the Image setter
            // then clears any cells cut from the previous image.
            Image = C1.Framework.XmlUtil.ReadImage(node, "image");
        }

        /// <summary>
        /// Writes only the values that differ from the defaults LoadAttributes falls back to, so
        /// loading the node again gives the same settings.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            if (Symbol != TileSymbol.Power)
            {
                writer.WriteAttributeString("symbol", Symbol.ToString());
            }

            if (ImageSelector != ImageSelector.Default)
            {
                writer.WriteAttributeString("imageSelector", ImageSelector.ToString());
            }

            if (ImageLayout != ForeImageLayout.Clip)
            {
                writer.WriteAttributeString("imageLayout", ImageLayout.ToString());
            }

            // The defaults passed here, 1 and 0, are the same as those of the matching Read calls
            // in LoadAttributes.
            C1.Framework.XmlUtil.Write(writer, "imageRows", ImageRows, 1);
            C1.Framework.XmlUtil.Write(writer, "imageColumns", ImageColumns, 1);

            C1.Framework.XmlUtil.Write(writer, "rowIndex", RowIndex, 0);
            if (RowIndexSelector != IntValueSelector.Default)
            {
                writer.WriteAttributeString("rowIndexSelector", RowIndexSelector.ToString());
            }

            C1.Framework.XmlUtil.Write(writer, "columnIndex", ColumnIndex, 0);
            if (ColumnIndexSelector != IntValueSelector.IntValue1)
            {
                writer.WriteAttributeString("columnIndexSelector", ColumnIndexSelector.ToString());
            }

            // An unset (empty) fore color writes nothing, and on load it is reset to empty.
            if (ShouldSerializeForeColor())
            {
                writer.WriteAttributeString("foreColor", Util.FormatColor(ForeColor));
            }

            if (ForeColorSelector != ForeColorSelector.Default)
            {
                writer.WriteAttributeString("foreColorSelector", ForeColorSelector.ToString());
            }

            if (SymbolSize != SymbolSize.Image32x32)
            {
                writer.WriteAttributeString("symbolSize", SymbolSize.ToString());
            }

            // The image is written through XmlUtil and read back with XmlUtil.ReadImage under the
            // same attribute name.
            C1.Framework.XmlUtil.WriteImage(writer, "image", Image);
        }
        #endregion

        #region Copying
        /// <summary>
        /// Creates a new <see cref="BaseElement"/> of the same type and copies all properties.
        /// </summary>
        /// <returns>Created element</returns>
        protected override BaseElement CreateInstance()
        {
            // Returns a blank element of this type, which CopySettingsFrom then fills.
            return new ImageElement();
        }

        /// <summary>
        /// Copies all properties from <see paramref="element"/>.
        /// </summary>
        /// <param name="element">The element to take properties from.</param>
        protected override void CopySettingsFrom(BaseElement element)
        {
            // Fields are assigned directly, so no setter runs and no Invalidate or ClearCache
            // happens. The Image reference is shared with the source, and _cache is not copied, so
            // the target cuts its own cells when it first needs them.
            base.CopySettingsFrom(element);

            // The cast expects an ImageElement, such as the one CreateInstance makes; any other
            // element type throws InvalidCastException.
            ImageElement src = (ImageElement)element;

            _image = src._image;
            _symbol = src._symbol;
            _symbolSize = src._symbolSize;
            _imageSelector = src._imageSelector;
            _imageLayout = src._imageLayout;
            _imageRows = src._imageRows;
            _imageColumns = src._imageColumns;
            _rowIndex = src._rowIndex;
            _rowIndexSelector = src._rowIndexSelector;
            _columnIndex = src._columnIndex;
            _columnIndexSelector = src._columnIndexSelector;
            _foreColor = src._foreColor;
            _foreColorSelector = src._foreColorSelector;
        }
        #endregion

        #region Elementwise Properties
        /// <summary>
        /// Specifies the image used if the <see cref="ImageSelector"/> is <c>Unbound</c>.
        /// </summary>
        [DefaultValue(null)]
        [C1Category("Appearance")]
        [C1Description("ImageElement.Image", "The image to display in unbound mode.")]
        public System.Drawing.Image Image
        {
            get
            {
                return _image;
            }

            set
            {
                // Only Unbound mode reads _image, so in other modes a new image needs neither
                // cache clearing nor a repaint.
                if (_image != value)
                {
                    _image = value;
                    if (_imageSelector == ImageSelector.Unbound)
                    {
                        ClearCache();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the symbol displayed if the <see cref="ImageSelector"/> is <c>UnboundSymbol</c>.
        /// </summary>
        [DefaultValue(TileSymbol.Power)]
        [C1Category("Appearance")]
        [C1Description("ImageElement.Symbol", "Specifies a symbol to display in \"UnboundSymbol\" mode.")]
        [Editor("C1.Win.Tile.Design.SymbolEditor, C1.Win.TileControl.6.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public TileSymbol Symbol
        {
            get
            {
                return _symbol;
            }

            set
            {
                if (_symbol != value)
                {
                    _symbol = value;
                    // _symbol is read only in UnboundSymbol mode; the Symbol mode uses the tile's
                    // own symbol instead.
                    if (_imageSelector == ImageSelector.UnboundSymbol)
                    {
                        Invalidate();
                    }
                }
            }
        }
        #endregion 

        #region Appearance
        /// <summary>
        /// Specifies which property of a <see cref="Tile"/> object behavies as the source of an image.
        /// </summary>
        [DefaultValue(ImageSelector.Default)]
        [C1Category("Appearance")]
        [C1Description("ImageElement.ImageSelector", "Specifies which property of a Tile object behaves as the source of an image.")]
        public ImageSelector ImageSelector
        {
            get
            {
                return _imageSelector;
            }

            set
            {
                if (_imageSelector != value)
                {
                    // Any selector change clears the cache. Cells are built only in Unbound mode,
                    // so they exist only while the selector stays Unbound.
                    _imageSelector = value;
                    ClearCache();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the type of the image layout.
        /// </summary>
        /// <remarks>
        /// The default value is <c>Clip</c>.
        /// By default the image appears to be aligned by its top-left corner and clipped or filled
        /// with unpainted background in case when the elment dimensions exceed the image dimensions.
        /// You can use <see cref="M:BaseElement.SetAlignment(ContentAlignment)"/> method or
        /// <see cref="BaseElement.AlignmentOfContents"/> property to fit the image into the elment.
        /// The behaviour described above can be changed to one of the values defined in the
        /// <see cref="ForeImageLayout"/> enumeration.
        /// </remarks>
        [DefaultValue(ForeImageLayout.Clip)]
        [C1Category("Appearance")]
        [C1Description("ImageElement.ImageLayout", "Specifies the type of image layout.")]
        public ForeImageLayout ImageLayout
        {
            get
            {
                return _imageLayout;
            }

            set
            {
                if (_imageLayout != value)
                {
                    _imageLayout = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the number rows in the compound image. The default value is 1.
        /// </summary>
        /// <threadsafe>
        /// <para>Safe for multiple readers concurrent with a single writer.</para>         
        /// </threadsafe>
        [DefaultValue(1)]
        [C1Category("Image")]
        [C1Description("ImageElement.ImageRows", "The number rows in the compound image.")]
        public int ImageRows
        {
            get
            {
                return _imageRows;
            }

            set
            {
                // Values below 1 or above 1000 go to the Util range checks with the property name
                // and the bound they break.
                if( value < 1 )
                    Util.ConstraintGE( "ImageRows", value, 1 );
                if( value > 1000 )
                    Util.ConstraintLE( "ImageRows", value, 1000 );

                if( _imageRows != value )
                {
                    _imageRows = value;
                    // Cells are only ever cut from a non-null image, so without an image there is
                    // no cache to clear and nothing to redraw.
                    if (_image != null)
                    {
                        ClearCache();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the number of columns in the compound image. The default value is 1.
        /// </summary>
        /// <threadsafe>
        /// <para>Safe for multiple readers concurrent with a single writer.</para>         
        /// </threadsafe>
        [DefaultValue(1)]
        [C1Category("Image")]
        [C1Description("ImageElement.ImageColumns", "The number of columns in the compound image.")]
        public int ImageColumns
        {
            get
            {
                return _imageColumns;
            }

            set
            {
                // Same 1..1000 range as ImageRows.
                if( value < 1 )
                    Util.ConstraintGE( "ImageColumns", value, 1 );
                if( value > 1000 )
                    Util.ConstraintLE( "ImageColumns", value, 1000 );

                if( _imageColumns != value )
                {
                    _imageColumns = value;
                    if (_image != null)
                    {
                        ClearCache();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the index of a row in the compound image. The default value is 0.
        /// </summary>
        [DefaultValue(0)]
        [C1Category("Image")]
        [C1Description("ImageElement.RowIndex", "Specifies the index of a row within the compound image.")]
        public int RowIndex
        {
            get
            {
                return _rowIndex;
            }

            set
            {
                if (_rowIndex != value)
                {
                    _rowIndex = value;
                    // A stored row index only affects drawing when RowIndexSelector is Unbound, so
                    // other modes skip the repaint.
                    if (_rowIndexSelector == IntValueSelector.Unbound)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies which property of a <see cref="Tile"/> object behavies as the source of the row index.
        /// </summary>
        [DefaultValue(IntValueSelector.Default)]
        [C1Category("Image")]
        [C1Description("ImageElement.RowIndexSelector", "Specifies which property of a Tile object behaves as the source of row index.")]
        public IntValueSelector RowIndexSelector
        {
            get
            {
                return _rowIndexSelector;
            }

            set
            {
                if (_rowIndexSelector != value)
                {
                    _rowIndexSelector = value;
                    // Repaints in every mode, because the selector decides which row GetImage
                    // uses.
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the index of a column in the compound image. The default value is 0.
        /// </summary>
        [DefaultValue(0)]
        [C1Category("Image")]
        [C1Description("ImageElement.ColumnIndex", "Specifies the index of a column within the compound image.")]
        public int ColumnIndex
        {
            get
            {
                return _columnIndex;
            }

            set
            {
                if (_columnIndex != value)
                {
                    _columnIndex = value;
                    // Same rule as RowIndex: only the Unbound column selector reads this value.
                    if (_columnIndexSelector == IntValueSelector.Unbound)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies which property of a <see cref="Tile"/> object behavies as the source of the column index.
        /// </summary>
        [DefaultValue(IntValueSelector.IntValue1)]
        [C1Category("Image")]
        [C1Description("ImageElement.ColumnIndexSelector", "Specifies which property of a Tile object behaves as the source of column index.")]
        public IntValueSelector ColumnIndexSelector
        {
            get
            {
                return _columnIndexSelector;
            }

            set
            {
                if (_columnIndexSelector != value)
                {
                    _columnIndexSelector = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the foreground color.
        /// </summary>
        /// <remarks>
        /// The foreground color is used to draw symbols, numbers, stars etc.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("ImageElement.ForeColor", "Specifies the foreground color for symbols, numbers, and stars.")]
        [Localizable(true)]
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }

            set
            {
                if (_foreColor != value)
                {
                    _foreColor = value;
                    // Repaints whatever the selector is, although only ForeColorSelector.Unbound
                    // reads this value.
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="ForeColor"/> should be serialized.
        /// </summary>
        /// <returns><b>true</b> if the <see cref="ForeColor"/> should be serialized; <b>false</b> otherwize</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor()
        {
            // Empty means unset, so only a chosen color is saved by the designer and by
            // SaveAttributes.
            return !ForeColor.IsEmpty;
        }

        /// <summary>
        /// Sets the <see cref="ForeColor"/> to <see cref="Color.Empty"/>.
        /// </summary>
        public void ResetForeColor()
        {
            // Goes through the setter so the element repaints when the color actually changes.
            ForeColor = Color.Empty;
        }

        /// <summary>
        /// Specifies which property of a <see cref="Tile"/> object behavies as the source of the foreground color.
        /// </summary>
        [DefaultValue(ForeColorSelector.Default)]
        [C1Category("Appearance")]
        [C1Description("ImageElement.ForeColorSelector", "Specifies which property of a Tile object behaves as the source of foreground color.")]
        public ForeColorSelector ForeColorSelector
        {
            get
            {
                return _foreColorSelector;
            }

            set
            {
                if (_foreColorSelector != value)
                {
                    _foreColorSelector = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the size of a symbol.
        /// </summary>
        [DefaultValue(SymbolSize.Image32x32)]
        [C1Category("Appearance")]
        [C1Description("ImageElement.SymbolSize", "Specifies the size of a symbol.")]
        public SymbolSize SymbolSize
        {
            get
            {
                return _symbolSize;
            }

            set
            {
                if (_symbolSize != value)
                {
                    _symbolSize = value;
                    // Symbol size is used only by the three symbol modes, so only they need a
                    // repaint; Number and Stars do not take a size.
                    if (_imageSelector == ImageSelector.Symbol ||
                        _imageSelector == ImageSelector.UnboundSymbol ||
                        _imageSelector == ImageSelector.ImageOrSymbol)
                    {
                        Invalidate();
                    }
                }
            }
        }
        #endregion

        #region Rendering
        /// <summary>
        /// Draws the resolved image into the box that Layout left in X, Y, Width and Height,
        /// following ImageLayout.
        /// </summary>
        internal override void Render(Graphics g, Tile tile)
        {
            // The image is resolved again from the tile, as in Layout; when it is null nothing is
            // drawn.
            Image image = GetImage(tile);
            if (image == null)
            {
                return;
            }

            int width = Width;
            int height = Height;

            // uiw and uih are the element box in source-image pixels, since they size the source
            // rectangle. siw and sih are the image size in element units, since they are compared
            // with Width and Height.
            int uiw = Util.GetUnscaledImageWidth(image, width);
            int uih = Util.GetUnscaledImageHeight(image, height);

            int iw = image.Width;
            int ih = image.Height;

            int siw = Util.GetScaledImageWidth(image, iw);
            int sih = Util.GetScaledImageHeight(image, ih);

            // xi and yi move the source rectangle inside the image; xp and yp start at the element
            // position and shift to align the drawn part.
            int xi = 0;
            int yi = 0;

            int xp = X;
            int yp = Y;

            switch (ImageLayout)
            {
                // Draws only the overlap of image and element. The destination shrinks to the
                // image when the element is larger, and the source shrinks to the element when the
                // image is larger. TopLeft, and any alignment not listed, leaves both offsets at
                // zero.
                case ForeImageLayout.Clip:
                case ForeImageLayout.ClipNoPadding:
                    width = Math.Min(width, siw);
                    height = Math.Min(height, sih);
                    uiw = Math.Min(uiw, iw);
                    uih = Math.Min(uih, ih);
                    // Alignment is mirrored for right-to-left tiles first. With MiddleCenter, an
                    // element 100 wide showing an image 60 wide draws it at xp + 20; a box
                    // covering 50 of 80 image pixels reads the source from xi 15, so the middle of
                    // the image shows.
                    switch (Util.AdjustRtl(AlignmentOfContents, tile.Rtl))
                    {
                        case ContentAlignment.TopRight:
                            xi = iw - uiw;
                            xp += Width - width;
                            break;
                        case ContentAlignment.TopCenter:
                            xi = (iw - uiw) / 2;
                            xp += (Width - width) / 2;
                            break;
                        case ContentAlignment.MiddleLeft:
                            yi = (ih - uih) / 2;
                            yp += (Height - height) / 2;
                            break;
                        case ContentAlignment.MiddleCenter:
                            xi = (iw - uiw) / 2;
                            xp += (Width - width) / 2;
                            yi = (ih - uih) / 2;
                            yp += (Height - height) / 2;
                            break;
                        case ContentAlignment.MiddleRight:
                            xi = iw - uiw;
                            xp += Width - width;
                            yi = (ih - uih) / 2;
                            yp += (Height - height) / 2;
                            break;
                        case ContentAlignment.BottomLeft:
                            yi = ih - uih;
                            yp += Height - height;
                            break;
                        case ContentAlignment.BottomRight:
                            xi = iw - uiw;
                            xp += Width - width;
                            yi = ih - uih;
                            yp += Height - height;
                            break;
                        case ContentAlignment.BottomCenter:
                            xi = (iw - uiw) / 2;
                            xp += (Width - width) / 2;
                            yi = ih - uih;
                            yp += Height - height;
                            break;
                    }
                    // The source rectangle is the offset and trimmed part of the image, placed at
                    // the aligned point.
                    g.DrawImage(image, xp, yp, new Rectangle(xi, yi, uiw, uih), GraphicsUnit.Pixel);
                    break;

                // Fits the whole image inside the box and keeps its aspect. For an element 200x100
                // and an image 50x50, 2 > 1 fits it vertically: w = 50 * 100 / 50 = 100, xp moves
                // by (200 - 100) / 2 = 50, and a 100x100 image is drawn centered.
                case ForeImageLayout.ScaleInner:
                    if (((double)width) / height > ((double)iw) / ih) // Fit vertically
                    {
                        int w = (int)((((double)iw) * height / ih) + .5);
                        xp += (width - w) / 2;
                        width = w;
                    }
                    else // Fit horizontally
                    {
                        // The + .5 rounds to the nearest pixel before the cast truncates.
                        int h = (int)((((double)ih) * width / iw) + .5);
                        yp += (height - h) / 2;
                        height = h;
                    }
                    g.DrawImage(image, new Rectangle(xp, yp, width, height), new Rectangle(xi, yi, iw, ih), GraphicsUnit.Pixel);
                    break;

                // Fills the whole box and keeps the aspect by cropping the source. For an element
                // 200x100 and an image 100x100, 2 < 1 is false, so it crops vertically: h = 100 *
                // 100 / 200 = 50, yi = 25, ih = 50, and the middle band is stretched to 200x100.
                case ForeImageLayout.ScaleOuter:
                    if (((double)width) / height < ((double)iw) / ih) // Clip horizontally
                    {
                        int w = (int)((((double)width) * ih / height) + .5);
                        xi = (iw - w) / 2;
                        iw = w;
                    }
                    else // Clip vertically
                    {
                        int h = (int)((((double)height) * iw / width) + .5);
                        yi = (ih - h) / 2;
                        ih = h;
                    }
                    g.DrawImage(image, new Rectangle(xp, yp, width, height), new Rectangle(xi, yi, iw, ih), GraphicsUnit.Pixel);
                    break;

                case ForeImageLayout.Stretch:
                    // Width and Height still equal width and height here, because only the Clip
                    // and Scale cases change the locals; the aspect ratio is not kept.
                    g.DrawImage(image, new Rectangle(xp, yp, Width, Height), new Rectangle(0, 0, iw, ih), GraphicsUnit.Pixel);
                    break;

                case ForeImageLayout.Tile:
                    // The brush is disposed right after the fill; the image repeats at its own
                    // size across the box and is not scaled.
                    using (TextureBrush br = new TextureBrush(image, WrapMode.Tile))
                    {
                        g.FillRectangle(br, xp, yp, width, height);
                    }
                    break;

                case ForeImageLayout.TileStretch:
                    // Util draws the tile-stretch layout into the element's box.
                    Util.TileStretchImage(g, image, new Rectangle(xp, yp, width, height));
                    break;
            }
        }
        #endregion

        #region Layout
        /// <summary>
        /// Sets X, Y, Width and Height inside rect. Padding pp is used when aligning a fixed size,
        /// and Margin is used when a size stretches to fill rect.
        /// </summary>
        internal override void Layout(Graphics g, Tile tile, Rectangle rect, Padding pp)
        {
            // A rect with no area collapses the element to zero size, and Render then draws into
            // an empty box.
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                Width = 0;
                Height = 0;
                return;
            }
            // Starts from the fixed size; a zero in either dimension means that dimension is
            // decided below.
            Width = FixedWidth;
            Height = FixedHeight;
            ForeImageLayout ivl = this.ImageLayout;
            Image img = GetImage(tile);
            bool rtl = tile.Rtl;
            if (img == null)
            {
                // With no image, only an element with a fixed size in both dimensions and a layout
                // other than ClipNoPadding is aligned. Otherwise it keeps its fixed size and its X
                // and Y are left unchanged.
                if (Width == 0 || Height == 0 || ivl == ForeImageLayout.ClipNoPadding)
                {
                    return;
                }
                Util.AlignFixedHorizontal(this, rtl, rect, pp);
                Util.AlignFixedVertical(this, rect, pp);
            }
            else
            {
                // Clip takes the image's scaled size for any dimension that is not fixed, so the
                // element shrinks to fit the picture.
                if (ivl == ForeImageLayout.Clip)
                {
                    if (Width == 0)
                    {
                        Width = Util.GetScaledImageWidth(img, img.Width);
                    }
                    Util.AlignFixedHorizontal(this, rtl, rect, pp);

                    if (Height == 0)
                    {
                        Height = Util.GetScaledImageHeight(img, img.Height);
                    }
                    Util.AlignFixedVertical(this, rect, pp);
                    return;
                }
                else if (ivl == ForeImageLayout.ScaleInner || ivl == ForeImageLayout.ScaleOuter)
                {
                    // The XOR is true only when exactly one dimension is fixed; the other is then
                    // taken from the image aspect ratio. When both or neither are fixed, it falls
                    // through to the general fill below.
                    if ((FixedWidth > 0) ^ (FixedHeight > 0))
                    {
                        if (FixedWidth > 0)
                        {
                            Util.AlignFixedHorizontal(this, rtl, rect, pp);
                            // Integer math: a fixed width of 64 with a 32x16 image gives Height =
                            // 64 * 16 / 32 = 32. The derived size is set before its own alignment
                            // call, so the alignment uses the final value.
                            Height = Width * img.Height / img.Width;
                            Util.AlignFixedVertical(this, rect, pp);
                        }
                        else
                        {
                            Util.AlignFixedVertical(this, rect, pp);
                            Width = Height * img.Width / img.Height;
                            Util.AlignFixedHorizontal(this, rtl, rect, pp);
                        }
                        return;
                    }
                }
                // ClipNoPadding aligns fixed sizes against rect with no padding at all.
                if (ivl == ForeImageLayout.ClipNoPadding)
                {
                    pp = Padding.Empty;
                }
                // Each dimension that is not fixed fills rect minus the RTL-adjusted margins. For
                // a rect 200 wide at X 0 with margins 10 and 10, Width is 180 and X is 10.
                Padding m = Util.AdjustRtl(Margin, rtl);
                if (Width > 0)
                {
                    Util.AlignFixedHorizontal(this, rtl, rect, pp);
                }
                else
                {
                    Width = rect.Width - m.Horizontal;
                    X = rect.X + m.Left;
                }
                if (Height > 0)
                {
                    Util.AlignFixedVertical(this, rect, pp);
                }
                else
                {
                    Height = rect.Height - m.Vertical;
                    Y = rect.Y + m.Top;
                }
            }
        }
        #endregion

        /// <summary>
        /// Maps ImageSelector to an image source and returns null when that source has none; a
        /// selector not listed also gives null.
        /// </summary>
        internal System.Drawing.Image GetImage(Tile tile)
        {
            System.Drawing.Image img = null;
            switch (ImageSelector)
            {
                case ImageSelector.Default:
                    // Default asks the tile for its image; ImageOrSymbol below does the same but
                    // falls back to the tile's symbol.
                    img = tile.GetImage();
                    break;
                case ImageSelector.Unbound:
                    // Unbound cuts a cell from this element's own Image, using row and column
                    // indexes resolved through their selectors.
                    img = GetImage(GetRowIndex(tile), GetColumnIndex(tile));
                    break;
                case ImageSelector.Symbol:
                    // Symbol, number, star and common images all come from the tile control, so a
                    // tile without one gives null and nothing is drawn.
                    if (tile.TileControl != null)
                    {
                        img = tile.TileControl.GetSymbolImage(tile.Symbol, SymbolSize, GetForeColor(tile));
                    }
                    break;
                case ImageSelector.UnboundSymbol:
                    if (tile.TileControl != null)
                    {
                        img = tile.TileControl.GetSymbolImage(Symbol, SymbolSize, GetForeColor(tile));
                    }
                    break;
                case ImageSelector.ImageOrSymbol:
                    img = tile.GetImage();
                    if (img == null && tile.TileControl != null)
                    {
                        img = tile.TileControl.GetSymbolImage(tile.Symbol, SymbolSize, GetForeColor(tile));
                    }
                    break;
                case ImageSelector.Number:
                    if (tile.TileControl != null)
                    {
                        // Number and Stars use only the row index, as the value to render; the
                        // column selector is ignored.
                        img = tile.TileControl.GetNumberImage(GetRowIndex(tile), GetForeColor(tile));
                    }
                    break;
                case ImageSelector.Stars:
                    if (tile.TileControl != null)
                    {
                        img = tile.TileControl.GetStarsImage(GetRowIndex(tile), GetForeColor(tile));
                    }
                    break;
                case ImageSelector.CommonImage1:
                    if (tile.TileControl != null)
                    {
                        // Common images are indexed by both row and column, as the Unbound grid
                        // is.
                        img = tile.TileControl.CommonImage1.GetImage(GetRowIndex(tile), GetColumnIndex(tile));
                    }
                    break;
                case ImageSelector.CommonImage2:
                    if (tile.TileControl != null)
                    {
                        img = tile.TileControl.CommonImage2.GetImage(GetRowIndex(tile), GetColumnIndex(tile));
                    }
                    break;
                case ImageSelector.CommonImage3:
                    if (tile.TileControl != null)
                    {
                        img = tile.TileControl.CommonImage3.GetImage(GetRowIndex(tile), GetColumnIndex(tile));
                    }
                    break;
                case ImageSelector.Image1:
                    // Image1 through Image5 return the tile's image slots directly, without grid
                    // lookup or caching.
                    img = tile.Image1;
                    break;
                case ImageSelector.Image2:
                    img = tile.Image2;
                    break;
                case ImageSelector.Image3:
                    img = tile.Image3;
                    break;
                case ImageSelector.Image4:
                    img = tile.Image4;
                    break;
                case ImageSelector.Image5:
                    img = tile.Image5;
                    break;
            }
            return img;
        }

        /// <summary>
        /// Picks the row index from the tile value or the stored RowIndex named by
        /// RowIndexSelector. A selector not listed yields 100000, which the grid lookup clamps to
        /// the last row.
        /// </summary>
        private int GetRowIndex(Tile tile)
        {
            switch (RowIndexSelector)
            {
                case IntValueSelector.Default:
                    return tile.IntValue;
                case IntValueSelector.Unbound:
                    return RowIndex;
                case IntValueSelector.IntValue1:
                    return tile.IntValue1;
                case IntValueSelector.IntValue2:
                    return tile.IntValue2;
                case IntValueSelector.IntValue3:
                    return tile.IntValue3;
                case IntValueSelector.IntValue4:
                    return tile.IntValue4;
                case IntValueSelector.IntValue5:
                    return tile.IntValue5;
                default:
                    return 100000;
            }
        }

        /// <summary>
        /// Column counterpart of GetRowIndex, driven by ColumnIndexSelector and with the same
        /// 100000 for a selector not listed.
        /// </summary>
        private int GetColumnIndex(Tile tile)
        {
            switch (ColumnIndexSelector)
            {
                case IntValueSelector.Default:
                    return tile.IntValue;
                case IntValueSelector.Unbound:
                    return ColumnIndex;
                case IntValueSelector.IntValue1:
                    return tile.IntValue1;
                case IntValueSelector.IntValue2:
                    return tile.IntValue2;
                case IntValueSelector.IntValue3:
                    return tile.IntValue3;
                case IntValueSelector.IntValue4:
                    return tile.IntValue4;
                case IntValueSelector.IntValue5:
                    return tile.IntValue5;
                default:
                    return 100000;
            }
        }

        /// <summary>
        /// Picks the fore color passed to the symbol, number and star images; a selector not listed
        /// yields Magenta.
        /// </summary>
        private Color GetForeColor(Tile tile)
        {
            switch (ForeColorSelector)
            {
                case ForeColorSelector.Default:
                    return tile.GetForeColor();
                case ForeColorSelector.Unbound:
                    return ForeColor;
                case ForeColorSelector.ForeColor1:
                    return tile.ForeColor1;
                case ForeColorSelector.ForeColor2:
                    return tile.ForeColor2;
                case ForeColorSelector.ForeColor3:
                    return tile.ForeColor3;
                case ForeColorSelector.ForeColor4:
                    return tile.ForeColor4;
                case ForeColorSelector.ForeColor5:
                    return tile.ForeColor5;
                default:
                    return Color.Magenta;
            }
        }

        /// <summary>
        /// Returns one cell of the Unbound image, cutting it on first use and caching it.
        /// </summary>
        private System.Drawing.Image GetImage(
            int rowIndex,
            int columnIndex)
        {
            System.Drawing.Image img = _image;
            int rows = _imageRows;
            int cols = _imageColumns;
            // A 1x1 grid or a missing image needs no cutting, so the image is returned whole and
            // no cache is made.
            if (rows == 1 && cols == 1 ||
                img == null)
            {
                return img;
            }

            // Indexes are clamped into the grid, not rejected: with 3 rows, -2 becomes 0 and 7
            // becomes 2.
            if (rowIndex < 0)
            {
                rowIndex = 0;
            }
            if (rowIndex >= rows)
            {
                rowIndex = rows - 1;
            }
            if (columnIndex < 0)
            {
                columnIndex = 0;
            }
            if (columnIndex >= cols)
            {
                columnIndex = cols - 1;
            }

            // Cells are stored column by column: with 2 rows and 3 columns, row 1 of column 2 is
            // slot 2 * 2 + 1 = 5, the last of 6.
            int index = rows * columnIndex + rowIndex;
            System.Drawing.Image cachedImg = null;
            if (_cache != null)
            {
                cachedImg = _cache[index];
            }
            else
            {
                // An image with fewer pixels than cells in either direction cannot be split, so it
                // is returned whole. _cache then stays null, and this check runs again on the next
                // call.
                if (img.Height < rows ||
                    img.Width < cols)
                {
                    return img;
                }
                // The array is sized from the grid at creation. The grid setters clear it whenever
                // an image is present, so the index above stays in range.
                _cache = new System.Drawing.Image[rows * cols];
            }

            if (cachedImg == null)
            {
                // Cuts the cell once; later calls with the same clamped indexes return the stored
                // object.
                cachedImg = Util.ExtractImage(
                    img,
                    columnIndex, cols,
                    rowIndex, rows);
                _cache[index] = cachedImg;
            }

            return cachedImg;
        }

        /// <summary>
        /// Drops all cached cells and disposes them; the next Unbound lookup rebuilds the cells it
        /// needs.
        /// </summary>
        internal void ClearCache()
        {
            if (_cache != null)
            {
                // _cache is set to null before the disposals, so a lookup made after this point
                // builds new cells instead of returning disposed ones.
                System.Drawing.Image[] img = _cache;
                _cache = null;
                for (int i = 0; i < img.Length; i++)
                {
                    if (img[i] != null)
                    {
                        img[i].Dispose();
                        img[i] = null;
                    }
                }
            }
        }
    }
}
