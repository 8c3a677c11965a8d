/*
 * Serves as the abstract base for the pieces of a paragraph field. Each item has an owning
 * ParagraphField, a background brush and a hyperlink. Two nested props tables separate the "data"
 * part, the hyperlink, from the full set, which adds the background. WriteDataToString and
 * ReadFromString use a small adapter so that only the data props table goes to or from an XML
 * string. During rendering, BeforeRender creates a style cache from the report's render document
 * style, AfterRender drops it, and BuildParagraphObject lets the subclass build the render object
 * before attaching the hyperlink. Subclasses supply the text, the format, the data props table and
 * the render-object building.
 */
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Windows.Media;
using System.Xml;
using SmartAssembly.Attributes;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Document.Util;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Report.ScriptEngine;
using BELVIVAN.Report.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents a unit of data within a <see cref="ParagraphField"/>.
    /// </summary>
    /// <remarks>
    /// You can put any text and misc values (fields, queries, functions) into
    /// the report, and they will all appear as part of the same paragraph,
    /// which uses a single background.
    /// <para>
    /// Extend this class to create new kinds of paragraphs.
    /// </para>
    /// </remarks>
    public abstract class ParagraphItem : ReportObject, IScriptContextProvider
    {
        #region PropsTables

        /// <summary>
        /// Registers only the hyperlink. Reading fills the existing _hyperlink object instead of
        /// replacing it, so the Owner assigned in the constructor is kept.
        /// </summary>
        internal class DataPropsTable<T> : ReportObject.PropsTable<T> where T : ParagraphItem
        {
            private const string c_Hyperlink = "Hyperlink";

            public DataPropsTable()
            {
                RegisterProp(c_Hyperlink, (w, o) => { if (o.ShouldSerializeHyperlink()) w.WriteObject(c_Hyperlink, o._hyperlink); },
                    (r, o) => r.ReadObject(o._hyperlink));
            }
        }

        /// <summary>
        /// Inherits the hyperlink entry and adds the background, so this table covers everything
        /// the data table covers plus the brush.
        /// </summary>
        internal class PropsTable<T> : DataPropsTable<T> where T : ParagraphItem
        {
            private const string c_Background = "Background";

            public PropsTable()
            {
                // The brush is written with the transparent default. Reading passes the field by
                // reference together with BackgroundPropertyChanged.
                RegisterProp(c_Background, (w, o) => w.WriteBrush(c_Background, o._background, c_DefBackColor),
                    (r, o) => r.ReadBrush(ref o._background, o.BackgroundPropertyChanged));
            }
        }

        #endregion PropsTables

        #region StyleKey

        /// <summary>
        /// A style's identity here is the background alone. Two items whose brushes
        /// VisualPrimitive.Compare judges equal resolve to the same cached style.
        /// </summary>
        internal class StyleKey : Rendering.StyleKeyBase
        {
            public C1Brush Background;

            public override int GetHashCode()
            {
                return Background.GetHashCodeInt();
            }

            public override bool Equals(object obj)
            {
                StyleKey sk = obj as StyleKey;
                if (sk == null)
                    return false;

                return VisualPrimitive.Compare(Background, sk.Background);
            }

            public override void BuildStyle(Style style)
            {
                // The key's brush reference is swapped for a clone first, so the style receives
                // that copy and not the item's own brush object.
                Background = (C1Brush)Background.Clone();

                // A solid brush is reduced to a plain BackColor. Any other brush kind is set as
                // the style's Brush.
                if (Background is C1SolidBrush)
                    style.BackColor = ((C1SolidBrush)Background).Color;
                else
                    style.Brush = Background;
            }
        }
        #endregion StyleKey

        /// <summary>
        /// Adapts an item to IC1Serializable so the serializer processes only the item's data props
        /// table. ReadProp is deliberately a no-op.
        /// </summary>
        private class DataSerializer : IC1Serializable
        {
            public ParagraphItem Item;

            public void Serialize(C1WriterBase writer)
            {
                Item.GetDataPropsTable().Serialize(writer, Item);
            }

            public void Deserialize(C1ReaderBase reader)
            {
                Item.GetDataPropsTable().Deserialize(reader, Item);
            }

            public void ReadProp(C1ReaderBase reader) { }
        }

        /// <summary>
        /// The string form is used by the DefaultValue attribute on BackColor and must name the
        /// same color as c_DefBackColor.
        /// </summary>
        internal const string c_DefBackColorStr = "Transparent";
        internal static readonly Color c_DefBackColor = ColorEx.Transparent;

        private ParagraphField _owner;
        private C1Brush _background;
        private ReportHyperlink _hyperlink;
        /// <summary>
        /// Set only between BeforeRender and AfterRender; at any other time it is null.
        /// </summary>
        internal StyleCache m_StyleCache;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ParagraphItem"/> class.
        /// </summary>
        public ParagraphItem()
        {
            // The item starts with a transparent solid brush and subscribes to it. Any property
            // change on the brush then resets the style and raises the item's change notification.
            _background = new C1SolidBrush(c_DefBackColor);
            _background.PropertyChanged += BackgroundPropertyChanged;
            // The hyperlink is created once and owned by this item. Later assignments and reads
            // modify it in place.
            _hyperlink = new ReportHyperlink() { Owner = this };
        }

        #endregion Constructor

        #region Serialization

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeHyperlink() { return _hyperlink.ShouldSerialize(); }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetHyperlink() { _hyperlink.Reset(); }

        #endregion Serialization

        #region Overrides

        private void BackgroundPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }

        /// <summary>
        /// An empty hook that subclasses can override. It is called when the script context reports
        /// a change.
        /// </summary>
        internal virtual void OnDataPropertyChanged() { }

        internal virtual void BeforeRender()
        {
            // Requires a ParentReport with a RenderDocument, which means the item must have an
            // Owner by this point.
            m_StyleCache = new StyleCache(ParentReport.RenderDocument.Style.Children);
        }

        internal virtual void AfterRender()
        {
            m_StyleCache = null;
            _hyperlink.AfterRender();
        }

        /// <summary>
        /// The null check makes resetting harmless outside a render pass, when there is no cache.
        /// </summary>
        internal virtual void ResetStyle()
        {
            if (m_StyleCache != null)
                m_StyleCache.ResetStyle();
        }

        internal virtual void ResetState()
        {
            _hyperlink.ResetValue();
        }

        internal virtual void BuildStyleKey(StyleKey sk)
        {
            sk.Background = Background;
        }

        /// <summary>
        /// The subclass builds the paragraph object first. The hyperlink is built and attached
        /// afterwards, so subclasses need not handle it.
        /// </summary>
        internal RenderParagraphObject BuildParagraphObject(RenderParagraphFragment rpf)
        {
            RenderParagraphObject po = InternalBuildParagraphObject(rpf);
            po.Hyperlink = _hyperlink.Build();
            return po;
        }

        /// <summary>
        /// Serializes only the data props, wrapped under the element name "PI", using the report's
        /// actual base path. ReadFromString below is the inverse and reads from the root's first
        /// child.
        /// </summary>
        internal string WriteDataToString()
        {
            StringBuilder sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb, null))
            {
                C1ReportSerializer ser = new C1ReportSerializer();
                ser.BasePath = FlexReport.GetActualBasePath(ParentReport);
                ser.Serialize(writer, new DataSerializer() { Item = this }, "PI");
            }

            return sb.ToString();
        }

        internal void ReadFromString(string data)
        {
            var doc = XDocumentWrapper.FromString(data);
            C1ReportSerializer reader = new C1ReportSerializer();
            reader.BasePath = FlexReport.GetActualBasePath(ParentReport);
            reader.Deserialize(doc.Root.GetFirstChild(), new DataSerializer() { Item = this });
        }

        /// <summary>
        /// Assigns properties from another instance.
        /// </summary>
        /// <param name="source">Source instance.</param>
        /// <param name="assignName">True to give it the same name as the source.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // A source that is not a ParagraphItem gets only the base assignment. The background
            // is cloned so the two items never share a brush object, and it goes through the
            // setter so the new brush is subscribed.
            base.AssignFrom(source, assignName);
            ParagraphItem item = source as ParagraphItem;
            if (item != null)
            {
                _hyperlink.AssignFrom(item._hyperlink);
                Background = (C1Brush)item.Background.Clone();
            }
        }

        #endregion Overrides

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="ParagraphField"/> that owns this <see cref="ParagraphItem"/>.
        /// </summary>
        [Browsable(false)]
        public virtual ParagraphField Owner
        {
            get { 
                return _owner; 
            }
            set 
            {
                _owner = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="FlexReport"/> object associated with the current item.
        /// </summary>
        public override FlexReport ParentReport
        {
            // Returns null when there is no owner. The report is always reached through the owning
            // ParagraphField.
            get { return (_owner == null) ? null : _owner.ParentReport; }
            // Setting this always throws InvalidOperationException, because the report comes only
            // from the owner.
            internal set { throw new global::System.InvalidOperationException(); }
        }

        /// <summary>
        /// Gets or sets the color or pattern used for the paragraph text's background.
        /// </summary>
        public C1Brush Background
        {
            get { return _background; }
            set 
            {
                // A null brush is rejected. The same reference returns early. Otherwise the old
                // brush is unsubscribed before the swap, so it can no longer reset this item's
                // style.
                if (value == null)
                    throw new global::System.ArgumentException();
                if (_background == value)
                    return;
                _background.PropertyChanged -= BackgroundPropertyChanged;
                _background = value;
                _background.PropertyChanged += BackgroundPropertyChanged;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the background color of the paragraph text.
        /// </summary>
        [DefaultValue(typeof(Color), c_DefBackColorStr)]
        public Color BackColor
        {
            // Reports the default transparent color whenever the background is not a solid brush,
            // even though a brush is set.
            get
            {
                C1SolidBrush sb = Background as C1SolidBrush;
                if (sb != null)
                    return sb.Color;
                return c_DefBackColor;
            }

            // A non-solid background is replaced with a new solid brush through the Background
            // setter. A solid one is changed in place, which keeps the same subscribed brush
            // object.
            set
            {
                C1SolidBrush sb = Background as C1SolidBrush;
                if (sb == null)
                    Background = new C1SolidBrush(value);
                else
                    sb.Color = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="ReportHyperlink"/> associated with this instance.
        /// </summary>
        public ReportHyperlink Hyperlink { get { return _hyperlink; } }

        #endregion Properties

        #region IScriptContextProvider

        /// <summary>
        /// Depends on ParentReport, so it needs an owner with a report.
        /// </summary>
        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            get { return ParentReport.ScriptContext; }
        }

        /// <summary>
        /// A script change counts both as a general property change and as a data change.
        /// </summary>
        void IScriptContextProvider.OnChanged(object sender)
        {
            OnPropertyChanged();
            OnDataPropertyChanged();
        }

        #endregion IScriptContextProvider
        /// <summary>
        /// Selects the props table used by DataSerializer, and with it what WriteDataToString and
        /// ReadFromString cover.
        /// </summary>
        internal abstract IC1PropsTable GetDataPropsTable();

        internal abstract string GetText();

        internal abstract C1TextFormat? GetTextFormat();

        /// <summary>
        /// Called only through BuildParagraphObject, which adds the hyperlink afterwards.
        /// </summary>
        internal abstract RenderParagraphObject InternalBuildParagraphObject(RenderParagraphFragment rpf);

        internal abstract void RefreshParagraphObject(RenderParagraphObject po);
    }
}
