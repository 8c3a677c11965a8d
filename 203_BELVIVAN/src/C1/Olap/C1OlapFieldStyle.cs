using System;
using System.Linq;
using System.Xml;
using System.Windows.Media;
using System.Globalization;
using System.ComponentModel;

namespace C1.Olap
{
    /// <summary>
    /// Defines the <see cref="Style"/> used on a specific <see cref="C1OlapField"/>.
    /// </summary>
    public class C1OlapFieldStyle
    {
        //------------------------------------------------------------------------
        #region ** fields

        C1OlapField _field;
        /// <summary>
        /// Null means "not set", so a style can leave any of colour and boldness to the default
        /// rendering.
        /// </summary>
        Color? _back, _fore;
        bool? _bold;
        #endregion

        //------------------------------------------------------------------------
        #region ** ctor

        internal C1OlapFieldStyle(C1OlapField field)
        {
            _field = field;
        }
        #endregion

        //------------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets or sets the background color of cells associated with a specified data
        /// field on the OLAP view.
        /// </summary>
        public Color? BackColor
        {
            get { return _back; }
            set
            {
                if (value != _back)
                {
                    _back = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the foreground (text) color of cells associated with a specified
        /// data field on the OLAP view.
        /// </summary>
        public Color? ForeColor
        {
            get { return _fore; }
            set
            {
                if (value != _fore)
                {
                    _fore = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value that determines whether text in cells associated with a
        /// specified data field on the OLAP view uses bold font.
        /// </summary>
        public bool? FontBold
        {
            get { return _bold; }
            set
            {
                if (value != _bold)
                {
                    _bold = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets the <see cref="C1OlapField"/> associated with this style.
        /// </summary>
        [Browsable(false)]
        public C1OlapField Field
        {
            get { return _field; }
        }
        /// <summary>
        /// Gets a value that indicates whether this style is empty (contains only default values).
        /// </summary>
        [Browsable(false)]
        public virtual bool IsEmpty
        {
            get { return _back == null && _fore == null && _bold == null; }
        }

        /// <summary>
        /// Clears all style properties.
        /// </summary>
        public void Clear()
        {
            // Fields are cleared directly, so only one "Style" notification is raised instead of
            // three.
            _fore = _back = null;
            _bold = null;
            _field.OnPropertyChanged("Style");
        }
        #endregion

        //------------------------------------------------------------------------
        #region ** persistence

        /// <summary>
        /// Writes the current configuration of this <see cref="C1OlapFieldStyle"/> to an <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="xw"><see cref="XmlWriter"/> to use when saving the configuration.</param>
        public void WriteXml(XmlWriter xw, string styleName)
        {
            // Empty styles write no element at all; on reading, an absent element leaves the style
            // as it was.
            if (!IsEmpty)
            {
                xw.WriteStartElement(styleName);
                SaveAttributes(xw);
                xw.WriteEndElement();
            }
        }
        /// <summary>
        /// Reads a <see cref="C1OlapFieldStyle"/> configuration from an <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="xr"><see cref="XmlReader"/> that contains the configuration to load.</param>
        public void ReadXml(XmlReader xr)
        {
            // Only attributes are read and the reader is not advanced, so the caller's loop moves
            // past the element.
            LoadAttributes(xr);
        }

        /// <summary>
        /// Recalculates cell styles after a style change.
        /// </summary>
        protected void OnPropertyChanged()
        {
            if (_field != null)
            {
                _field.OnPropertyChanged("Style");
            }
        }

        /// <summary>
        /// Override to store attributes when persisting this style.
        /// </summary>
        /// <param name="xw">The <see cref="XmlWriter"/> used to save the style attributes.</param>
        protected virtual void SaveAttributes(XmlWriter xw)
        {
            if (this.BackColor != null) xw.WriteAttributeString("back", EncodeColor(this.BackColor.Value));
            if (this.ForeColor != null) xw.WriteAttributeString("fore", EncodeColor(this.ForeColor.Value));
            if (this.FontBold != null) xw.WriteAttributeString("bold", this.FontBold.Value.ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Override to read attributes when persisting this style.
        /// </summary>
        /// <param name="xr">The <see cref="XmlReader"/> used to load the style attributes.</param>
        protected virtual void LoadAttributes(XmlReader xr)
        {
            if (xr.MoveToAttribute("back"))
                this.BackColor = DecodeColor(xr.Value);
            if (xr.MoveToAttribute("fore"))
                this.ForeColor = DecodeColor(xr.Value);
            if (xr.MoveToAttribute("bold"))
                this.FontBold = bool.Parse(xr.Value);
        }
        private static string EncodeColor(Color clr)
        {
            // Colours are saved as #AARRGGBB in lower-case hex, e.g. opaque red is "#ffff0000".
            return string.Format("#{0:x2}{1:x2}{2:x2}{3:x2}", clr.A, clr.R, clr.G, clr.B);
        }
        private static Color? DecodeColor(string s)
        {
            // Nine characters mean #AARRGGBB and seven mean #RRGGBB, which is taken as fully
            // opaque. Any other form returns null and clears the colour; invalid hex digits throw.
            if (s.StartsWith("#"))
            {
                if (s.Length == 9)
                {
                    var a = byte.Parse(s.Substring(1, 2), NumberStyles.HexNumber);
                    var r = byte.Parse(s.Substring(3, 2), NumberStyles.HexNumber);
                    var g = byte.Parse(s.Substring(5, 2), NumberStyles.HexNumber);
                    var b = byte.Parse(s.Substring(7, 2), NumberStyles.HexNumber);
                    return Color.FromArgb(a, r, g, b);
                }
                if (s.Length == 7)
                {
                    var r = byte.Parse(s.Substring(1, 2), NumberStyles.HexNumber);
                    var g = byte.Parse(s.Substring(3, 2), NumberStyles.HexNumber);
                    var b = byte.Parse(s.Substring(5, 2), NumberStyles.HexNumber);
                    return Color.FromArgb(255, r, g, b);
                }
            }
            return null;
        }
        #endregion
    }
}
