/*
 * Abstract base for items inside a ParagraphField, holding a background brush and a hyperlink and
 * reaching the report only through its owning field. Rendering is bracketed: BeforeRender creates
 * a style cache over the render document's styles, and BuildParagraphObject has the subclass build
 * its object and then attaches the built hyperlink. AfterRender then drops the cache and clears
 * the hyperlink's render state. Replacing the background brush or editing it in place resets the
 * cached style and raises a change notification. DataPropsTable registers only the hyperlink and
 * PropsTable adds the background; the XML string round trip uses whatever table GetDataPropsTable
 * returns.
 */
using System;
using SmartAssembly.Attributes;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Document;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using C1.Win.Document.Serialization;
using System.Xml;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents items of a <see cref="ParagraphField"/>
    /// </summary>
    public abstract class ParagraphItem : ReportObject, IScriptContextProvider
    {
        /// <summary>
        /// The same default in two forms: the string feeds the DefaultValue attribute on BackColor,
        /// while the Color is the initial brush color and the BackColor fallback.
        /// </summary>
        internal const string c_DefBackColorStr = "Transparent";
        internal static readonly Color c_DefBackColor = C1.Win.Interop.C1Colors.Transparent;

        #region Private Data
        /// <summary>
        /// Set by the owning paragraph field; while it is null, ParentReport returns null.
        /// </summary>
        private ParagraphField _owner;
        // Visual props:
        private C1.Win.Document.C1Brush _background;

        private ReportHyperlink _hyperlink;
        #endregion Private Data

        /// <summary>
        /// Exists only between BeforeRender and AfterRender; ResetStyle checks for null so property
        /// setters also work outside a render.
        /// </summary>
        internal StyleCache m_StyleCache;

        #region Initialization
        /// <summary>
        /// Initializes a new instance of a <see cref="ParagraphItem"/> class.
        /// </summary>
        public ParagraphItem()
            : base()
        {
            // The item subscribes to its own brush, so editing the brush in place, such as
            // changing its color, also resets the style.
            _background = new C1.Win.Document.C1SolidBrush(c_DefBackColor);
            ((IC1Observable)_background).PropertyChanged += BackgroundPropertyChanged;

            // Created once and never replaced: the public property has no setter, and both
            // AssignFrom and deserialization fill this instance.
            _hyperlink = new ReportHyperlink();
            _hyperlink.Owner = this;
        }

        #endregion Initialization

        #region Serialization

        [DoNotObfuscate]
        bool ShouldSerializeHyperlink()
        {
            return _hyperlink.ShouldSerialize();
        }
        [DoNotObfuscate]
        void ResetHyperlink()
        {
            _hyperlink.Reset();
        }

        #endregion Serialization

        #region Private methods

        /// <summary>
        /// Any change inside the current brush invalidates the cached style, because the style key
        /// is built from the brush.
        /// </summary>
        void BackgroundPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }

        #endregion Private methods

        #region Internal methods
        /// <summary>
        /// Empty hook, called after a script-driven change, for subclasses to override.
        /// </summary>
        internal virtual void OnDataPropertyChanged()
        {
        }

        internal virtual void BeforeRender()
        {
            // A new cache for each render, built over the render document's child styles.
            m_StyleCache = new StyleCache(ParentReport.RenderDocument.Style.Children);
        }

        internal virtual void AfterRender()
        {
            m_StyleCache = null;
            _hyperlink.AfterRender();
        }

        /// <summary>
        /// Virtual so subclasses can drop additional cached state; the null check covers calls made
        /// outside a render.
        /// </summary>
        internal virtual void ResetStyle()
        {
            if (m_StyleCache != null)
            {
                m_StyleCache.ResetStyle();
            }
        }

        internal virtual void ResetState()
        {
            _hyperlink.ResetValue();
        }

        /// <summary>
        /// The base contributes only the background brush; subclasses override to add their own
        /// settings to the key.
        /// </summary>
        internal virtual void BuildStyleKey(StyleKey sk)
        {
            sk.Background = Background;
        }

        #endregion Internal methods

        #region Public properties

        /// <summary>
        /// Gets the <see cref="ParagraphField"/> that the object belongs to.
        /// </summary>
        [Browsable(false)]
        public virtual ParagraphField Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }
        /// <summary>
        /// Gets the <see cref="C1FlexReport"/> that the object belongs to.
        /// </summary>
        public override C1FlexReport ParentReport
        {
            get
            {
                // The report is always reached through the owner, and the setter throws, so an
                // item cannot be attached to a report directly.
                if (_owner != null)
                {
                    return _owner.ParentReport;
                }
                return null;
            }
            internal set
            {
                throw new InvalidOperationException();
            }
        }

        // visual props:

        /// <summary>
        /// Gets or sets the background of the paragraph item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ParagraphItem.Background", "Specifies the background of the paragraph item.")]
        public C1.Win.Document.C1Brush Background
        {
            get
            {
                return _background;
            }
            set
            {
                // Null is rejected because the change subscription and style building both
                // dereference the brush.
                if (value == null)
                {
                    throw new ArgumentException();
                }

                // Reference check only: assigning a different but equal brush still moves the
                // handler and resets the style.
                if (_background == value)
                {
                    return;
                }
                ((IC1Observable)_background).PropertyChanged -= BackgroundPropertyChanged;
                // The handler moves from the old brush to the new one, so edits to a discarded
                // brush no longer reach this item.
                _background = value;
                ((IC1Observable)_background).PropertyChanged += BackgroundPropertyChanged;
                ResetStyle();
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the background color of the paragraph item.
        /// </summary>
        [DefaultValue(typeof(Color), c_DefBackColorStr)]
        [C1Category("Appearance")]
        [C1Description("ParagraphItem.BackColor", "Specifies the background color of the paragraph item.")]
        public Color BackColor
        {
            get
            {
                // Any non-solid brush reports the default color rather than throwing.
                if (Background is C1SolidBrush brush)
                {
                    return brush.Color;
                }
                return c_DefBackColor;
            }
            set
            {
                // A non-solid background is replaced as a whole through Background. A solid one is
                // edited in place, and its change event then resets the style.
                if (!(Background is C1SolidBrush brush))
                {
                    Background = new C1SolidBrush(value);
                    return;
                }
                brush.Color = value;
            }
        }

        /// <summary>
        /// Gets a hyperlink associated with the current item.
        /// </summary>
        [C1Category("Navigation")]
        [C1Description("ParagraphItem.Hyperlink", "Specifies the hyperlink associated with the current item.")]
        public ReportHyperlink Hyperlink
        {
            get
            {
                return _hyperlink;
            }
        }
        #endregion Public properties

        #region Abstract methods
        internal abstract IC1PropsTable GetDataPropsTable();
        internal abstract string GetText();
        internal abstract C1.Win.Document.Util.C1TextFormat? GetTextFormat();
        internal abstract RenderParagraphObject InternalBuildParagraphObject(RenderParagraphFragment rpf);

        /// <summary>
        /// Refreshes the paragraph object.
        /// </summary>
        /// <param name="po"></param>
        internal abstract void RefreshParagraphObject(RenderParagraphObject po);
        #endregion Abstract methods

        #region Internal Methods
        /// <summary>
        /// Registers only the hyperlink; PropsTable derives from it, so full serialization writes
        /// the hyperlink and the background.
        /// </summary>
        internal class DataPropsTable<T> : ReportObject.PropsTable<T> where T : ParagraphItem
        {
            const string c_Hyperlink = "Hyperlink";
            public DataPropsTable()
            {
                RegisterProp(c_Hyperlink,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeHyperlink())
                        {
                            w.WriteObject(c_Hyperlink, o._hyperlink);
                        }
                    },
                    (r, o) => r.ReadObject(o._hyperlink));
            }
        }

        internal class PropsTable<T> : DataPropsTable<T> where T : ParagraphItem
        {
            const string c_Background = "Background";
            public PropsTable()
            {
                RegisterProp(c_Background,
                    (w, o) => w.WriteBrush(c_Background, o._background, ParagraphItem.c_DefBackColor),
                    (r, o) => r.ReadBrush(ref o._background, o.BackgroundPropertyChanged));
            }
        }

        /// <summary>
        /// Adapter letting the serializer write or read only the item's data table; Item must be
        /// set before use, and ReadProp does nothing.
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

            public void ReadProp(C1ReaderBase reader)
            {
            }
        }

        /// <summary>
        /// Builds paragraph object.
        /// </summary>
        /// <param name="rpf">Paragraph fragment.</param>
        /// <returns>Produced paragraph object.</returns>
        internal RenderParagraphObject BuildParagraphObject(RenderParagraphFragment rpf)
        {
            RenderParagraphObject po = InternalBuildParagraphObject(rpf);
            // The hyperlink is attached here for every subclass, after the subclass has built the
            // object.
            po.Hyperlink = _hyperlink.Build();
            return po;
        }
        #endregion Internal Methods

        #region ** data serialization
        /// <summary>
        /// Writes only the data properties into an XML string under the name PI, using the report's
        /// base path; ReadFromString reads the same form back.
        /// </summary>
        internal string WriteDataToString()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = System.Xml.XmlWriter.Create(sb, null))
            {
                C1ReportSerializer serializer = new C1ReportSerializer();
                serializer.BasePath = C1FlexReport.GetActualBasePath(ParentReport);
                serializer.Serialize(writer,
                    new DataSerializer() { Item = this }, "PI");
            }
            return sb.ToString();
        }

        internal void ReadFromString(string data)
        {
            XDocumentWrapper doc = XDocumentWrapper.FromString(data);
            C1ReportSerializer serializer = new C1ReportSerializer();
            serializer.BasePath = C1FlexReport.GetActualBasePath(ParentReport);
            // Reading starts at the first child of the parsed document's root.
            serializer.Deserialize(doc.Root.GetFirstChild(),
                new DataSerializer() { Item = this });
        }
        #endregion ** data serialization

        #region ** object model

        /// <summary>
        /// Copies the contents of the specified <see cref="ParagraphItem"/> to this paragraph item.
        /// </summary>
        /// <param name="source">The paragraph item from which to copy.</param>
        /// <param name="assignName">Indicates whether the <see cref="ReportObject.Name"/> property should be copied as well.</param>
        /// <exception cref="ArgumentException">The source is not a ParagraphItem.</exception>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            // A source that is not a ParagraphItem gets only the base copy.
            if (source is ParagraphItem p)
            {
                _hyperlink.AssignFrom(p._hyperlink);
                // The brush is cloned so the two items share no brush, and going through the
                // property moves the change handler and resets the style.
                Background = (C1.Win.Document.C1Brush)p.Background.Clone();
            }
        }

        #endregion ** object model

        #region IScriptContextProvider implementation
        C1.Win.FlexReport.ScriptEngine.ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            // Scripts on the item run in the report's context, which requires an owner.
            get { return ParentReport.ScriptContext; }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            // A script-driven change raises both the general and the data change notification.
            OnPropertyChanged();
            OnDataPropertyChanged();
        }
        #endregion IScriptContextProvider implementation

        #region StyleKey

        /// <summary>
        /// The key is the brush alone, so brushes that C1Brush.Compare treats as equal share one
        /// cached style.
        /// </summary>
        internal class StyleKey : StyleKeyBase
        {
            public C1.Win.Document.C1Brush Background;

            public override int GetHashCode()
            {
                return Background.GetHashCodeInt();
            }

            public override bool Equals(object obj)
            {
                StyleKey other = obj as StyleKey;
                if (other == null)
                {
                    return false;
                }
                return C1.Win.Document.C1Brush.Compare(Background, other.Background);
            }

            public override void BuildStyle(Document.Style style)
            {
                // The key's brush is swapped for a clone before use, so later edits to the item's
                // brush cannot alter the built style.
                Background = (C1.Win.Document.C1Brush)Background.Clone();
                // A solid brush becomes BackColor, and any other brush is set as the style's
                // Brush.
                if (Background is C1.Win.Document.C1SolidBrush csb)
                {
                    style.BackColor = csb.Color;
                }
                else
                {
                    style.Brush = Background;
                }
            }
        }

        #endregion StyleKey
    }
}
