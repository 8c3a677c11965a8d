using System;
using System.Drawing;
using System.Security.Permissions;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.TreeView.Localization;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Timers;
using System.Drawing.Drawing2D;
using SmartAssembly.Attributes;
namespace C1.Win.TreeView
{
    /// <summary>
    /// Determines the style of column header.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class HeaderStyle : NodeCellStyle
    {
        /// <summary>
        /// Defaults that decide design-time serialization and what the Reset methods restore. The
        /// constructor starts them at the control's default font, Left, Top and no wrap.
        /// SetDefaultStyle replaces them from another header style.
        /// </summary>
        private Font _defaultFont;
        private HorizontalAlignment _defaultHorizontalAlign;
        private VerticalAlignment _defaultVerticalAlign;
        private bool _defaultWordWrap;

        private Font _font;
        private HorizontalAlignment _horizontalAlign;
        private VerticalAlignment _verticalAlign;
        private bool _wordWrap;

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderStyle"/> class. 
        /// </summary>
        public HeaderStyle()
            : base()
        {
            // Current and default font start as the same object, so a new header does not
            // serialize Font. The other fields keep their zero values, so the vertical alignment
            // starts as Top rather than the Center that TreeNodeCellStyles uses.
            _font = _defaultFont = Control.DefaultFont;
        }

        #region object model

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("HeaderStyle.Font", "Gets or sets the font.")]
        public Font Font
        {
            get { return _font; }
            // SetField raises PropertyChanged only when the new value differs from the current
            // one, so assigning an equal value is silent. The same holds for the setters below.
            set { SetField(ref _font, value, nameof(Font)); }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("HeaderStyle.HorizontalAlign", "Gets or sets the horizontal alignment.")]
        public HorizontalAlignment HorizontalAlign
        {
            get { return _horizontalAlign; }
            set { SetField(ref _horizontalAlign, value, nameof(HorizontalAlign)); }
        }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("HeaderStyle.VerticalAlign", "Gets or sets the vertical alignment.")]
        public VerticalAlignment VerticalAlign
        {
            get { return _verticalAlign; }
            set { SetField(ref _verticalAlign, value, nameof(VerticalAlign)); }
            }

            /// <summary>
            /// Gets or sets whether text should be allowed to wrap.
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("HeaderStyle.WordWrap", "Gets or sets whether text should be allowed to wrap.")]
        public bool WordWrap
        {
            get { return _wordWrap; }
            set { SetField(ref _wordWrap, value, nameof(WordWrap)); }
        }

        #endregion object model

        #region internal
        /// <summary>
        /// Determines whether the property value should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeFont()
        {
            // Font.Equals compares by value, so a separate Font instance with the same family,
            // size and style still counts as the default. Font must be non-null here, because
            // Equals is called on it.
            return !(Font.Equals(_defaultFont));
        }

        /// <summary>
        /// Resets the property value so that it will be serialized at design time.
        /// </summary>
        protected internal void ResetFont()
        {
            Font = _defaultFont;
        }

        /// <summary>
        /// Determines whether the property value should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeHorizontalAlign()
        {
            return !(HorizontalAlign.Equals(_defaultHorizontalAlign));
        }

        /// <summary>
        /// Resets the property value so that it will be serialized at design time.
        /// </summary>
        protected internal void ResetHorizontalAlign()
        {
            HorizontalAlign = _defaultHorizontalAlign;
        }

        /// <summary>
        /// Determines whether the property value should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeVerticalAlign()
        {
            return !(VerticalAlign.Equals(_defaultVerticalAlign));
        }

        /// <summary>
        /// Resets the property value so that it will be serialized at design time.
        /// </summary>
        protected internal void ResetVerticalAlign()
        {
            VerticalAlign = _defaultVerticalAlign;
        }

        /// <summary>
        /// Determines whether the property value should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeWordWrap()
        {
            return !(WordWrap.Equals(_defaultWordWrap));
        }

        /// <summary>
        /// Resets the property value so that it will be serialized at design time.
        /// </summary>
        protected internal void ResetWordWrap()
        {
            WordWrap = _defaultWordWrap;
        }

        /// <summary>
        /// Determines whether there are any unresettable properties.
        /// </summary>
        /// <returns></returns>
        protected internal override bool ShouldSerialize()
        {
            // True when a base colour or any header setting differs from its default.
            // TreeColumnStyles uses this to decide whether ColumnHeader is written at all.
            return (base.ShouldSerialize() ||
                ShouldSerializeFont() ||
                ShouldSerializeHorizontalAlign() ||
                ShouldSerializeVerticalAlign() ||
                ShouldSerializeWordWrap());
        }

        /// <summary>
        /// Resets all properties.
        /// </summary>
        protected internal override void Reset()
        {
            // The base colours are reset first. Each reset goes through a setter, so only values
            // that actually change raise PropertyChanged.
            base.Reset();
            ResetFont();
            ResetHorizontalAlign();
            ResetVerticalAlign();
            ResetWordWrap();
        }

        /// <summary>
        /// Merges the properties to another column's style.
        /// </summary>
        /// <param name="style"></param>
        internal override void Merge(NodeCellStyle style)
        {
            // style must be a HeaderStyle, or the casts below throw InvalidCastException. Every
            // value is overwritten, whether or not it differs from the defaults.
            base.Merge(style);
            Font = ((HeaderStyle)style).Font;
            HorizontalAlign = ((HeaderStyle)style).HorizontalAlign;
            VerticalAlign = ((HeaderStyle)style).VerticalAlign;
            WordWrap = ((HeaderStyle)style).WordWrap;
        }

        /// <summary>
        /// Sets the default style for node cell.
        /// </summary>
        /// <param name="style"></param>
        /// <param name="reset"></param>
        internal override void SetDefaultStyle(NodeCellStyle style, bool reset = false)
        {
            base.SetDefaultStyle(style, reset);
            // Each flag is true when the value still equals the old default. They must be read
            // before the defaults below are replaced, or they would be compared against the new
            // ones.
            bool shouldSerializeFont = !ShouldSerializeFont();
            bool shouldHorAlign = !ShouldSerializeHorizontalAlign();
            bool shouldSerializeVertAlign = !ShouldSerializeVerticalAlign();
            bool shouldSerializeWordWrap = !ShouldSerializeWordWrap();
            _defaultFont = ((HeaderStyle)style).Font;
            _defaultHorizontalAlign = ((HeaderStyle)style).HorizontalAlign;
            _defaultVerticalAlign = ((HeaderStyle)style).VerticalAlign;
            _defaultWordWrap = ((HeaderStyle)style).WordWrap;
            // With reset, only values still at the old default follow the new one, and customised
            // values are kept. Example: old default Left, new default Center; a header at Left
            // becomes Center, a header set to Right stays Right. Without reset only the defaults
            // change.
            if (reset && shouldSerializeFont)
                ResetFont();
            if (reset && shouldHorAlign)
                ResetHorizontalAlign();
            if (reset && shouldSerializeVertAlign)
                ResetVerticalAlign();
            if (reset && shouldSerializeWordWrap)
                ResetWordWrap();
        }

        /// <summary>
        /// Compares the specified object with the current object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Header fields are compared first, then the base colours. For a NodeCellStyle that is
            // not a HeaderStyle, only the colours are compared, so equal colours make it compare
            // equal.
            if (obj is HeaderStyle c)
            {
                return (Font == c.Font &&
                    VerticalAlign == c.VerticalAlign &&
                    WordWrap == c.WordWrap &&
                    HorizontalAlign == c.HorizontalAlign &&
                    base.Equals(obj));
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Gets a hash number for the specified object.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets a string value to represent the HeaderStyle class object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Fixed text shown for the collapsed entry in the property grid.
            return "Style of column header";
        }
        #endregion internal
    }
}
