/*
 * Turns a grid's layout into one string and back. Blob exposes the owner grid's splits, columns,
 * styles, grouping and print styles as public properties, which Serializer writes to XML in Props.
 * Load parses such XML into a fresh Blob and copies its fields onto the owner. Each Blob property
 * reads live owner state when an owner is set and writes only to private fields, so the same type
 * serves both as the save view and as the load target. Style contexts travel through
 * ContextWrapper, which flattens every style into text of the form Name{Attribute:Value;...} and
 * parses it back, converting each value with type converters in the invariant culture.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Globalization;
using C1.Win.TrueDBGrid.Util.Xml.Serialization;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.BaseGrid;
using C1.Win.TrueDBGrid.Styles.Borders;
using C1.Win.TrueDBGrid.Util;

namespace C1.Win.TrueDBGrid.Design
{
    internal class ContextWrapper
    {
        /// <summary>
        /// The context that BuildString reads and fromString fills; the parameterless form starts
        /// with an empty context, which is what a deserialized Blob fills.
        /// </summary>
        internal StyleContext m_ctx = new StyleContext();

        internal ContextWrapper()
        {
        }

        /// <summary>
        /// Wraps the given context without copying it, so BuildString reports that context's
        /// current styles and assigning Data writes into it.
        /// </summary>
        internal ContextWrapper(StyleContext ctx)
        {
            m_ctx = ctx;
        }

        /// <summary>
        /// The only public member, so it is what gets serialized: reading builds the text of every
        /// style, and assigning parses such text, adding and filling styles in m_ctx.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        ]
        public string Data
        {
            get
            {
                return BuildString();
            }
            set
            {
                fromString(value);
            }
        }
        /// <summary>
        /// Packs a border as type, color and insets joined by commas, which createBorder splits
        /// apart again. If the converters write the color as Red and the insets as four
        /// comma-separated numbers, the result looks like Flat,Red,1, 2, 3, 4. Anything that is not
        /// a Border yields an empty string.
        /// </summary>
        internal string buildBorder(object val)
        {
            Border border = val as Border;
            string data = string.Empty;
            if (border != null)
            {
                data = toString(border.BorderType);
                data = data + "," + toString(border.GetColor());
                data = data + "," + toString(border.GetInsets());
            }
            return data;
        }
        /// <summary>
        /// Writes every attribute of one style as Key:Value; pairs. Sorting by key gives the same
        /// text for the same attributes whatever order the table holds them in, so saved output is
        /// stable.
        /// </summary>
        internal string BuildString(BaseStyle style)
        {
            string str = "";

            foreach (DictionaryEntry ent in System.Linq.Enumerable.OrderBy<DictionaryEntry, object>(System.Linq.Enumerable.Cast<DictionaryEntry>(style.m_Atts), x => x.Key))
            {
                string att = toString(ent.Key);
                object val = ent.Value;
                // Borders are packed by buildBorder, and brushes of exactly the SolidBrush type
                // are written as their color, matching populateStyle, which wraps colors back into
                // SolidBrush; other brush types go straight to toString.
                if ((AttributeFlags)ent.Key == AttributeFlags.Border)
                {
                    val = buildBorder(val);
                }
                else if (val.GetType().Equals(typeof(SolidBrush)))
                {
                    val = ((SolidBrush)val).Color;
                }
                string value = toString(val);
                str = str + att + ":" + value + ";";
            }
            return str;
        }

        /// <summary>
        /// Splits the text after the border type into a color and the remaining margin text,
        /// returning the margin part and giving the color through the out parameter. For Red,1, 2,
        /// 3, 4 the backward scan stops at the fourth comma from the end, the one after Red, so the
        /// color text is Red and the return is 1, 2, 3, 4. Counting from the end lets the color
        /// text itself hold commas, as in 255, 0, 0, because the margins close the string with four
        /// numbers.
        /// </summary>
        private string createBorderColor(string val, out Color color)
        {
            color = Color.Empty;
            string s = string.Empty;

            // Bracketed color text is taken from between the brackets, and the rest starts two
            // characters past the closing bracket, skipping the bracket and the comma after it.
            if (val[0] == '[')
            {
                int index = val.IndexOf(']');
                s = val.Substring(1, index - 1);
                val = val.Substring(index + 2);
            }
            else
            {
                int index = val.Length - 1;
                // A one-character string skips parsing, so the color stays Empty and the text is
                // returned unchanged.
                if (index > 0)
                {
                    int count = 0;
                    bool found = false;
                    while (index >= 0 && !found)
                    {
                        if (val[index] == ',')
                        {
                            count++;
                            // Continuing without decrementing leaves index on that comma, so the
                            // two Substring calls both exclude it.
                            if (count == 4)
                            {
                                found = true;
                                continue;
                            }
                        }
                        index--;
                    }
                    s = val.Substring(0, index);
                    val = val.Substring(index + 1);
                }
            }

            // Empty color text keeps Color.Empty instead of calling the converter.
            if (s.Length > 0)
                color = (Color)fromString(s, typeof(System.Drawing.Color));
            return val;
        }

        /// <summary>
        /// Rebuilds a Border from buildBorder text. The part before the first comma is the border
        /// type, the rest goes to createBorderColor, and the returned margin text is converted to
        /// Margins. Only Flat and the two bevel kinds use the color and margins; the other kinds
        /// are built with their defaults. A type outside the switch returns null, which
        /// populateStyle then skips.
        /// </summary>
        internal object createBorder(string str)
        {
            int index = str.IndexOf(',');
            string s = str.Substring(0, index);
            BorderTypeEnum type = (BorderTypeEnum)fromString(s, typeof(C1.Win.TrueDBGrid.BorderTypeEnum));
            s = str.Substring(index + 1);

            Color color = Color.Empty;
            s = createBorderColor(str.Substring(index + 1), out color);

            Margins margins = (Margins)fromString(s, typeof(Margins));

            Border border = null;

            switch (type)
            {
                case BorderTypeEnum.None:
                    border = new Border();
                    break;
                case BorderTypeEnum.Flat:
                    border = new BorderFlat(color, margins.Left, margins.Right, margins.Top, margins.Bottom);
                    break;
                case BorderTypeEnum.Raised:
                    border = new BorderRaised();
                    break;
                case BorderTypeEnum.Inset:
                    border = new BorderInset();
                    break;
                case BorderTypeEnum.Groove:
                    border = new BorderGroove();
                    break;
                case BorderTypeEnum.Fillet:
                    border = new BorderFillet();
                    break;
                case BorderTypeEnum.RaisedBevel:
                    border = new BorderRaisedBevel(color, margins.Left, margins.Right, margins.Top, margins.Bottom);
                    break;
                case BorderTypeEnum.InsetBevel:
                    border = new BorderInsetBevel(color, margins.Left, margins.Right, margins.Top, margins.Bottom);
                    break;
            }
            return border;
        }
        /// <summary>
        /// Consumes body one Key:Value; pair at a time, converting each value to the type its
        /// attribute needs and setting it on the named style. That style must already exist, which
        /// fromString ensures by adding it first. For example, BackColor:Red; becomes a SolidBrush
        /// of Red. Attributes outside the switch leave tmpVal null and are dropped.
        /// </summary>
        internal void populateStyle(string name, string body)
        {
            BaseStyle style = m_ctx.GetStyle(name);
            while (body.Length > 0)
            {
                int index = body.IndexOf(':');
                //do attribute extraction
                string att = body.Substring(0, index);
                int index2 = body.IndexOf(';');
                string val = body.Substring(index + 1, index2 - index - 1);
                // The remainder starts after the semicolon, so the loop ends once the final pair
                // is consumed; BuildString ends every pair with a semicolon.
                body = body.Substring(index2 + 1);

                AttributeFlags attFlags = (AttributeFlags)fromString(att, typeof(AttributeFlags));
                object tmpVal = null;
                switch (attFlags)
                {
                    case AttributeFlags.BackColor:
                        tmpVal = new SolidBrush((Color)fromString(val, typeof(Color)));
                        break;
                    case AttributeFlags.ForeColor:
                        tmpVal = new SolidBrush((Color)fromString(val, typeof(Color)));
                        break;
                    case AttributeFlags.MarqueeBorderColor:
                        tmpVal = new SolidBrush((Color)fromString(val, typeof(Color)));
                        break;
                    case AttributeFlags.Opaque:
                        tmpVal = fromString(val, typeof(bool));
                        break;
                    case AttributeFlags.Font:
                        tmpVal = fromString(val, typeof(Font));
                        break;
                    case AttributeFlags.Trimming:
                        tmpVal = fromString(val, typeof(StringTrimming));
                        break;
                    // Wrap holds a bool and is stored as WrapText instead: true maps to
                    // WrapWithOverflow and false to NoWrap, so text carrying the Wrap key still
                    // loads.
                    case AttributeFlags.Wrap:
                        tmpVal = fromString(val, typeof(bool));
                        attFlags = AttributeFlags.WrapText;
                        if ((bool)tmpVal)
                        {
                            tmpVal = TextWrapping.WrapWithOverflow;
                        }
                        else
                        {
                            tmpVal = TextWrapping.NoWrap;
                        }
                        break;
                    case AttributeFlags.WrapText:
                        tmpVal = fromString(val, typeof(TextWrapping));
                        break;
                    case AttributeFlags.Margins:
                        tmpVal = fromString(val, typeof(Margins));
                        break;
                    case AttributeFlags.Padding:
                        tmpVal = fromString(val, typeof(Margins));
                        break;
                    case AttributeFlags.Border:
                        tmpVal = createBorder(val);
                        break;
                    case AttributeFlags.AlignHorz:
                        tmpVal = fromString(val, typeof(AlignHorzEnum));
                        break;
                    case AttributeFlags.AlignVert:
                        tmpVal = fromString(val, typeof(AlignVertEnum));
                        break;
                    case AttributeFlags.AlignImage:
                        tmpVal = fromString(val, typeof(AlignImageEnum));
                        break;
                    case AttributeFlags.Spacing:
                        tmpVal = fromString(val, typeof(int));
                        break;
                    case AttributeFlags.ForegroundImagePos:
                        tmpVal = fromString(val, typeof(ForeGroundPicturePositionEnum));
                        break;
                    case AttributeFlags.Locked:
                        tmpVal = fromString(val, typeof(bool));
                        break;
                    case AttributeFlags.BackColor2:
                        tmpVal = new SolidBrush((Color)fromString(val, typeof(Color)));
                        break;
                    case AttributeFlags.GammaCorrection:
                        tmpVal = fromString(val, typeof(bool));
                        break;
                    case AttributeFlags.GradientMode:
                        tmpVal = fromString(val, typeof(GradientModeEnum));
                        break;
                    case AttributeFlags.Alpha:
                        tmpVal = fromString(val, typeof(int));
                        break;
                }
                if (tmpVal != null)
                {
                    style.SetAttribute(attFlags, tmpVal);
                }
            }
        }

        /// <summary>
        /// Writes every style in the context as Name{pairs}, sorted by name so equal contexts give
        /// equal text. An entry whose value is not a BaseStyle still appears, with empty braces.
        /// </summary>
        internal string BuildString()
        {
            String str = "";

            foreach (DictionaryEntry ent in System.Linq.Enumerable.OrderBy<DictionaryEntry, string>(System.Linq.Enumerable.Cast<DictionaryEntry>(m_ctx.m_Styles), x => x.Key.ToString()))
            {
                string name = ent.Key.ToString();
                BaseStyle style = ent.Value as BaseStyle;
                string data = string.Empty;
                if (style != null)
                {
                    data = BuildString(style);
                }

                str = str + name + "{" + data + "}";
            }
            return str;
        }
        /// <summary>
        /// Repeatedly takes the text before the first opening brace as a style name and the text up
        /// to the first closing brace as its body, adds and fills that style, then continues after
        /// the closing brace. The loop stops when either brace is missing. For A{x:1;}B{} it
        /// handles A, then B with an empty body, then stops on the empty remainder.
        /// </summary>
        internal void fromString(string s)
        {
            while (true)
            {
                int startIndex = s.IndexOf('{');
                int endIndex = s.IndexOf('}');
                if (startIndex < 0 || endIndex < 0)
                    break;

                string name = s.Substring(0, startIndex).Trim();
                string body = s.Substring(startIndex + 1, endIndex - startIndex - 1).Trim();

                // The style has to exist before populateStyle runs, because populateStyle looks it
                // up by name.
                m_ctx.AddStyle(name);

                populateStyle(name, body);

                s = s.Substring(endIndex + 1);
            }
        }

        /// <summary>
        /// The invariant culture keeps numbers, colors and fonts in one format whatever the
        /// machine's locale, so text written here parses the same way in fromString. Without a
        /// string-capable converter, plain ToString is used.
        /// </summary>
        internal string toString(object o)
        {
            TypeConverter cnv = TypeDescriptor.GetConverter(o);

            if (cnv != null && cnv.CanConvertTo(null, typeof(string)))
                return cnv.ConvertToString(null, CultureInfo.InvariantCulture, o);
            return o.ToString();
        }

        /// <summary>
        /// Returns null when the type's converter cannot read strings; populateStyle treats a null
        /// value as nothing to set.
        /// </summary>
        internal object fromString(string s, Type type)
        {
            TypeConverter cnv = TypeDescriptor.GetConverter(type);

            if (cnv != null && cnv.CanConvertFrom(null, typeof(string)))
                return cnv.ConvertFromString(null, CultureInfo.InvariantCulture, s);

            return null;
        }

    }

    /// <summary>
    /// Snapshot of a grid layout that serves as the serialization root. Getters read from m_owner
    /// when one is set, which is how Props saves; setters fill private fields, which is how
    /// Serializer fills the owner-less Blob that Load creates.
    /// </summary>
    [
        Browsable(false),
        System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true),
        SmartAssembly.Attributes.DoNotObfuscateType
    ]
    internal class Blob
    {
        private C1.Win.TrueDBGrid.BaseGrid.Frame m_owner;//dont serialize this
        /// <summary>
        /// Receiving fields for deserialization; Load copies them onto the owner.
        /// </summary>
        private int m_splitRowCount;
        private int m_splitColCount;
        private SplitCollection m_splits = new SplitCollection();
        private C1DataColumnCollection m_dataCol = new C1DataColumnCollection();
        private int[] _groupIndexes = new int[0];
        private ContextWrapper m_context = new ContextWrapper();
        private GridStyleCollection m_namedStyles = new GridStyleCollection();
        private LayoutEnum m_layout;
        private int m_defRecSelWidth;
        private Style _pageFooterStyle;
        private Style _pageHeaderStyle;
        private Rectangle m_clientRect = Rectangle.Empty;

        /// <summary>
        /// Used when the serializer creates the Blob during Load; with no owner, every getter falls
        /// back to its private field or a default.
        /// </summary>
        public Blob()
        {
        }

        internal Blob(C1.Win.TrueDBGrid.BaseGrid.Frame owner)
        {
            m_owner = owner;
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ]
        [CollectionElementType(typeof(C1.Win.TrueDBGrid.C1DataColumn))]
        public C1DataColumnCollection DataCols
        {
            get
            {
                if (m_owner != null)
                    return m_owner.m_gridColumns;
                return m_dataCol;
            }
            set
            {
                m_dataCol = value;
            }
        }
        /// <summary>
        /// With an owner, each read returns a new wrapper over the owner's live style context, so
        /// saving sees the current styles. The serializer's assignment lands in m_context, whose
        /// m_ctx Load installs as the owner's styles.
        /// </summary>
        [TypeSerialization(TypeSerialization.FullName)]
        public ContextWrapper Styles
        {
            get
            {
                if (m_owner != null)
                    return new ContextWrapper(m_owner.m_styles);
                return m_context;
            }
            set
            {
                m_context = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ]
        [CollectionElementType(typeof(Split))]
        [TypeSerialization(TypeSerialization.Custom)]
        public SplitCollection Splits
        {
            get
            {
                if (m_owner != null)
                    return m_owner.m_splits;
                return m_splits;
            }
            set
            {
                m_splits = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ]
        [CollectionElementType(typeof(Style))]
        public GridStyleCollection NamedStyles
        {
            get
            {
                if (m_owner != null)
                    return m_owner.m_namedStyles;
                return m_namedStyles;
            }
            set
            {
                m_namedStyles = value;
            }
        }


        /// <summary>
        /// Carries the split collection's row count; Load writes it back to m_rowCount, as
        /// horzSplits does for the column count.
        /// </summary>
        public int vertSplits
        {
            get
            {
                if (m_owner != null)
                    return m_owner.m_splits.m_rowCount;
                return m_splitRowCount;
            }
            set
            {
                m_splitRowCount = value;
            }
        }
        public int horzSplits
        {
            get
            {
                if (m_owner != null)
                    return m_owner.m_splits.m_colCount;
                return m_splitColCount;
            }
            set
            {
                m_splitColCount = value;
            }
        }
        /// <summary>
        /// Without an owner the getter reports None rather than the stored field.
        /// </summary>
        public LayoutEnum Layout
        {
            get
            {
                if (m_owner != null)
                    return m_owner.m_layout;
                return LayoutEnum.None;
            }
            set
            {
                m_layout = value;
            }
        }
        /// <summary>
        /// The getter returns the current system vertical scroll bar width, so the saved value is
        /// that width on the saving machine; Load compares the owner's record selector width
        /// against it.
        /// </summary>
        public int DefaultRecSelWidth
        {
            get
            {
                return SystemInformation.VerticalScrollBarWidth;
            }
            set
            {
                m_defRecSelWidth = value;
            }
        }
        /// <summary>
        /// Saves the owner's client rectangle; Load passes the loaded value to the owner as
        /// m_serializedRect rather than resizing anything here.
        /// </summary>
        public Rectangle ClientArea
        {
            get
            {
                if (m_owner != null)
                    return m_owner.ClientRectangle;
                return Rectangle.Empty;
            }
            set
            {
                m_clientRect = value;
            }
        }
        /// <summary>
        /// Only a C1TrueDBGrid owner supplies group indexes; any other owner falls back to the
        /// field.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ]
        [CollectionElementType(typeof(int))]
        public int[] Grouping
        {
            get
            {
                if (m_owner != null)
                {
                    C1TrueDBGrid grid = m_owner as C1TrueDBGrid;
                    if (grid != null)
                        return grid.internalGroupIdx;
                }
                return _groupIndexes;
            }
            set
            {
                _groupIndexes = value;
            }
        }
        /// <summary>
        /// Read from the grid's print info when the owner is a C1TrueDBGrid. A null loaded value
        /// tells Load to keep the grid's current header style.
        /// </summary>
        public Style PrintPageHeaderStyle
        {
            get
            {
                if (m_owner != null)
                {
                    C1TrueDBGrid grid = m_owner as C1TrueDBGrid;
                    if (grid != null)
                        return grid.PrintInfo._pageHeaderStyle;
                }
                return _pageHeaderStyle;
            }
            set
            {
                _pageHeaderStyle = value;
            }
        }
        public Style PrintPageFooterStyle
        {
            get
            {
                if (m_owner != null)
                {
                    C1TrueDBGrid grid = m_owner as C1TrueDBGrid;
                    if (grid != null)
                        return grid.PrintInfo._pageFooterStyle;
                }
                return _pageFooterStyle;
            }
            set
            {
                _pageFooterStyle = value;
            }
        }


        /// <summary>
        /// Rebuilds the owner from XML text. The string is written through a StreamWriter into
        /// memory, rewound so the serializer reads from the start, and deserialized into a separate
        /// Blob whose fields are then moved onto the owner. Null or empty text leaves the owner
        /// untouched. The owner must be set, since every step after deserializing writes to it.
        /// </summary>
        internal void Load(string s)
        {
            if (s == null || s.Length == 0)
                return;

            MemoryStream mem = new MemoryStream();
            StreamWriter wr = new StreamWriter(mem);
            wr.Write(s);
            wr.Flush();
            mem.Seek(0, SeekOrigin.Begin);

            Serializer ser = new Serializer();
            ser.NonPublic = true;
            Blob blb = (Blob)ser.Deserialize(mem, typeof(Blob));
            wr.Close();
            mem.Close();


            // The current views are disposed and the child controls cleared before the loaded
            // splits replace them; a view without an owner is given this owner before Dispose.
            foreach (C1.Win.TrueDBGrid.BaseGrid.View v in m_owner.m_splits)
            {
                if (v.m_owner == null)
                    v.m_owner = m_owner;
                v.Dispose();
            }
            m_owner.Controls.Clear();
            m_owner.m_serializedRect = blb.m_clientRect;
            m_owner.m_styles = blb.m_context.m_ctx;
            m_owner.m_splits = blb.m_splits;
            m_owner.m_splits.m_colCount = blb.m_splitColCount;
            m_owner.m_splits.m_rowCount = blb.m_splitRowCount;
            m_owner.m_namedStyles = blb.m_namedStyles;
            m_owner.m_views.m_owner = m_owner;
            m_owner.m_layout = blb.m_layout;

            //check styles for the grid serialized in older version
            if (!m_owner.m_styles.HasStyle("RowSelector"))
            {
                BaseStyle rs = m_owner.m_styles.AddStyle("RowSelector", m_owner.m_styles.GetStyle("RecordSelector"));
                Style _style = new Style(rs, m_owner);
                _style.m_name = "RowSelector";
                _style.SetParentName("RecordSelector");
                m_owner.m_namedStyles.Add(_style);
                m_owner.m_styles.AddStyle(null, rs);
            }
            if (!m_owner.m_styles.HasStyle("ColumnSelector"))
            {
                BaseStyle rs = m_owner.m_styles.AddStyle("ColumnSelector", m_owner.m_styles.GetStyle("Heading"));
                Style _style = new Style(rs, m_owner);
                _style.m_name = "ColumnSelector";
                _style.SetParentName("Heading");
                m_owner.m_namedStyles.Add(_style);
                m_owner.m_styles.AddStyle(null, rs);
            }
            if (!m_owner.m_styles.HasStyle("HeadingHot"))
            {
                BaseStyle rs = m_owner.m_styles.AddStyle("HeadingHot", m_owner.m_styles.GetStyle("Heading"));
                Style _style = new Style(rs, m_owner);
                _style.m_name = "HeadingHot";
                _style.SetParentName("Heading");
                m_owner.m_namedStyles.Add(_style);
                m_owner.m_styles.AddStyle(null, rs);
            }
            C1.Win.TrueDBGrid.C1TrueDBGrid grid = m_owner as C1.Win.TrueDBGrid.C1TrueDBGrid;
            if (grid != null)
            {
                grid._groupIndexes = blb._groupIndexes;
                // A missing footer style makes print info create its styles, while a missing
                // header style keeps whatever the grid already has.
                if (blb.PrintPageFooterStyle == null)
                {
                    grid.m_printInfo.createStyles();
                }
                else
                {
                    grid.m_printInfo._pageFooterStyle = blb.PrintPageFooterStyle;
                }
                if (blb.PrintPageHeaderStyle != null)
                {
                    grid.m_printInfo._pageHeaderStyle = blb.PrintPageHeaderStyle;
                }
            }
            // An owner width equal to the saved default is treated as the default, so it follows
            // the current system scroll bar width, which can differ from the saving machine's.
            if (m_owner.m_recSelWidth == blb.m_defRecSelWidth)
            {//need to adjust
                m_owner.m_recSelWidth = SystemInformation.VerticalScrollBarWidth;
            }
            // Columns are replaced only when the loaded data had a column collection.
            if (blb.m_dataCol != null)
                m_owner.m_gridColumns = blb.m_dataCol;

            // Attach runs last, after all state has been swapped in, and only when the owner's
            // _shouldAttach flag is set.
            if (m_owner._shouldAttach)
                m_owner.Attach();
        }

        /// <summary>
        /// Serializes this Blob into XML text, reading live owner state through its getters.
        /// m_serializing is raised on the owner for the duration of the call. The stream is rewound
        /// after writing so the reader returns the whole document.
        /// </summary>
        internal string Props
        {
            get
            {
                MemoryStream mem = new MemoryStream();
                Serializer ser = new Serializer();
                m_owner.m_serializing = true;
                ser.NonPublic = true;
                XmlTextWriter wr;

                ser.Serialize(mem, this, null, out wr);
                m_owner.m_serializing = false;

                mem.Seek(0, SeekOrigin.Begin);
                StreamReader sr = new StreamReader(mem);
                string s = sr.ReadToEnd();
                sr.Close();
                wr.Close();
                return s;
            }
        }

    }
}
