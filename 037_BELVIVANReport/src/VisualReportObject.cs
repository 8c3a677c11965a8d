/*
 * Base for report elements that have a border, a background brush, outline placement and a
 * bookmark. It adds change tracking, copying, default-value checks and serialization on top of
 * ReportObject. Changes to the border or background clear the render-time style cache and raise
 * OnPropertyChanged. That cache exists only between BeforeRender and AfterRender. The nested
 * PropsTable registers a writer and a reader for each property, so the same fields flow out to and
 * back in from the serialized form.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Media;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Report.ScriptEngine;
using SmartAssembly.Attributes;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Defines a view or presentation element that can display, export and print data or information, has borders and background. 
    /// </summary>
    public abstract class VisualReportObject : ReportObject, IScriptContextProvider
    {
		/// <summary>
		/// Default background, also used by BackColor when the background is not a solid brush; it
		/// must agree with c_DefBackColorStr used in the DefaultValue attribute.
		/// </summary>
		internal static readonly Color c_DefBackColor = Core.ColorEx.Transparent;
        internal const string c_DefBackColorStr = "Transparent";
        private const BordersSplitMode c_DefBordersSplitVertMode = BordersSplitMode.None;
        private const BordersSplitMode c_DefBordersSplitHorzMode = BordersSplitMode.None;

        private BordersSplitMode _bordersSplitVertMode = c_DefBordersSplitVertMode;
        private BordersSplitMode _bordersSplitHorzMode = c_DefBordersSplitHorzMode;
        private Document.C1Brush _background;
        private Document.Border _border;
        private ScriptStringValue _outlineLabel;
        private String _outlineParent;
        private ScriptStringValue _bookmark;

        /// <summary>
        /// Initializes a new instance of the VisualReportObject class.
        /// </summary>
        public VisualReportObject()
        {
            // The constructor subscribes to the initial border and brush; the setters below move
            // these subscriptions when the instances are replaced.
            _border = new Document.Border();
            _border.PropertyChanged += BorderPropertyChanged;
            _background = new Document.C1SolidBrush(c_DefBackColor);
            _background.PropertyChanged += BackgroundPropertyChanged;
            // Owner links the script values back to this object, whose IScriptContextProvider
            // members supply the report script context and forward their change notifications.
            _outlineLabel = new ScriptStringValue() { Owner = this };
            _bookmark = new ScriptStringValue() { Owner = this };
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeBorder()
        {
            // ShouldSerialize/Reset methods follow the component-model naming pattern and are
            // found by property name, which is why these attributes keep their names unchanged.
            return _border.ShouldSerialize();
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetBorder()
        {
            _border.Reset();
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeBackground()
        {
            // Solid brush: serialized only when not transparent, so a default transparent fill is
            // skipped. Any other brush kind is always serialized. A null brush is never
            // serialized.
            if (_background == null) return false;
            var solidBrs = _background as Document.C1SolidBrush;
            if (solidBrs == null) return true;
            return !Core.ColorEx.IsTransparent(solidBrs.Color);
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetBackground()
        {
            // Replaces the brush through the setter rather than recolouring it, so a gradient or
            // other brush kind is also reset and the subscription moves to the new brush.
            Background = new Document.C1SolidBrush(Core.ColorEx.Transparent);
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeBookmark()
        {
            // The null argument is passed through to ScriptStringValue.ShouldSerialize; the
            // PropsTable writer for OutlineLabel passes null the same way.
            return _bookmark.ShouldSerialize(null);
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetBookmark()
        {
            _bookmark.Clear();
        }

        private void BorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }
        private void BackgroundPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }

        /// <summary>
        /// Must be paired with AfterRender; ParentReport and its RenderDocument are expected to
        /// exist at this point.
        /// </summary>
        internal virtual void BeforeRender()
        {
            m_StyleCache = new StyleCache(ParentReport.RenderDocument.Style.Children);
        }
        internal virtual void AfterRender()
        {
            // Dropping the cache makes ResetStyle a no-op until the next BeforeRender.
            m_StyleCache = null;
            _outlineLabel.Deinit();
            _bookmark.Deinit();
        }
        internal StyleCache m_StyleCache;

        internal virtual void ResetStyle()
        {
            if (m_StyleCache != null)
            {
                m_StyleCache.ResetStyle();
            }
        }

        /// <summary>
        /// Copy attribute from the same type.
        /// </summary>
        /// <param name="source">Original report object.</param>
        /// <param name="assignName">Indicates whether to copy Name from the source.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // When the source is not a VisualReportObject, only the base attributes are copied.
            base.AssignFrom(source, assignName);
            var strc = source as VisualReportObject;
            if (strc != null)
            {
                _bordersSplitHorzMode = strc._bordersSplitHorzMode;
                _bordersSplitVertMode = strc._bordersSplitVertMode;
                _outlineLabel.AssignFrom(strc._outlineLabel);
                _outlineParent = strc._outlineParent;
                // The border is copied into the existing instance, so its PropertyChanged
                // subscription stays in place.
                _border.AssignFrom(strc._border);
                _bookmark.AssignFrom(strc._bookmark);
                // The brush is cloned so the two objects do not share one mutable brush; assigning
                // through the setter also moves the event subscription.
                Background = (Document.C1Brush)strc.Background.Clone();
            }
        }

        /// <summary>
        /// Gets or sets border of the VisualReportObject.
        /// </summary>
        public Border Border
        {
            get { return _border; }
            set
            {
                // Null is rejected, so _border is never null; that is what lets
                // ShouldSerializeBorder and ResetBorder call it without checks.
                if (value == null) throw new ArgumentException();
                if (_border == value) return;
                // Unsubscribe from the old border so its later changes no longer affect this
                // object.
                _border.PropertyChanged -= BorderPropertyChanged;
                _border = value;
                _border.PropertyChanged += BorderPropertyChanged;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The DefaultValue attribute must stay equal to c_DefBordersSplitVertMode, which is also
        /// the default passed to the serializer.
        /// </summary>
        [DefaultValue(BordersSplitMode.None)]
        public BordersSplitMode BordersSplitVertMode
        {
            get { return _bordersSplitVertMode; }
            set
            {
                if (_bordersSplitVertMode == value) return;
                _bordersSplitVertMode = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(BordersSplitMode.None)]
        public BordersSplitMode BordersSplitHorzMode
        {
            get { return _bordersSplitHorzMode; }
            set
            {
                if (_bordersSplitHorzMode == value) return;
                _bordersSplitHorzMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        public Document.C1Brush Background
        {
            get { return _background; }
            set
            {
                // Null is rejected to keep the invariant that a brush always exists; the
                // same-instance check avoids redundant style resets and notifications.
                if (value == null) throw new ArgumentException();
                if (_background == value) return;
                _background.PropertyChanged -= BackgroundPropertyChanged;
                _background = value;
                _background.PropertyChanged += BackgroundPropertyChanged;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the background color of VisualReportObject.
        /// </summary>
        [DefaultValue(typeof(Color), VisualReportObject.c_DefBackColorStr)]
        public Color BackColor
        {
            get
            {
                // Only a solid brush has a single colour. For a gradient or other brush the getter
                // reports the default transparent colour, not the real fill.
                var solidBr = Background as Document.C1SolidBrush;
                if (solidBr != null)
                    return solidBr.Color;
                return c_DefBackColor;
            }
            set
            {
                var solidBr = Background as Document.C1SolidBrush;
                // A non-solid brush is replaced by a new solid brush through the setter, which
                // raises OnPropertyChanged. A solid brush is recoloured in place, and notification
                // then comes only through that brush's PropertyChanged subscription.
                if (solidBr == null)
                {
                    Background = new Document.C1SolidBrush(value);
                }
                else
                    solidBr.Color = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the name of the label. The label defines the name inside the outline when built.
        /// </summary>
        public ScriptStringValue OutlineLabel
        {
            get { return _outlineLabel; }
            set
            {
                // The ScriptStringValue instance is never replaced; SetProp copies the value into
                // it and returns true only when something changed, so notification fires only
                // then.
                if (_outlineLabel.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the VisualReportObject at which this object has to be added to build the outline.
        /// </summary>
        public String OutlineParent
        {
            get { return _outlineParent; }
            set
            {
                // Plain string comparison: setting the same text again raises no notification.
                // Null and empty are different values here.
                if (_outlineParent == value) return;
                _outlineParent = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the name of the label of the bookmark created for this object.
        /// </summary>
        public ScriptStringValue Bookmark
        {
            get { return _bookmark; }
            set
            {
                if (_bookmark.SetProp(value))
                    OnPropertyChanged();
            }
        }

        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            // Scripts in OutlineLabel and Bookmark evaluate in the parent report's context;
            // ParentReport must be set before they are used.
            get { return ParentReport.ScriptContext; }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            OnPropertyChanged();
        }

        /// <summary>
        /// One instance per concrete type T. Each registration pairs a property name with a writer
        /// lambda (w, o) and a reader lambda (r, o) acting directly on the private fields,
        /// bypassing the setters and their notifications.
        /// </summary>
        internal class PropsTable<T> : ReportObject.PropsTable<T> where T : VisualReportObject
        {
            private const string c_BordersSplitVertMode = "BordersSplitVertMode";
            private const string c_BordersSplitHorzMode = "BordersSplitHorzMode";
            private const string c_Border = "Border";
            private const string c_Background = "Background";
            private const string c_OutlineLabel = "OutlineLabel";
            private const string c_OutlineParent = "OutlineParent";
            private const string c_Bookmark = "Bookmark";
            public PropsTable()
            {
                this.RegisterProp(c_BordersSplitVertMode,
                                    (w, o) => w.WriteEnum(c_BordersSplitVertMode, o._bordersSplitVertMode, c_DefBordersSplitVertMode),
                                    (r, o) => o._bordersSplitVertMode = r.ReadEnum<BordersSplitMode>()
                );
                this.RegisterProp(c_BordersSplitHorzMode,
                                    (w, o) => w.WriteEnum(c_BordersSplitHorzMode, o._bordersSplitHorzMode, c_DefBordersSplitHorzMode),
                                    (r, o) => o._bordersSplitHorzMode = r.ReadEnum<BordersSplitMode>()
                );

                // Written only when the border differs from its default. It is read into the
                // existing instance, so the subscription made in the constructor survives loading.
                this.RegisterProp(c_Border,
                                    (w, o) => { if (o._border.ShouldSerialize()) w.WriteObject(c_Border, o._border); },
                                    (r, o) => r.ReadObject(o._border)
                );
                // ReadBrush receives the field by ref together with the handler. The stored brush
                // can therefore be replaced during loading, and the handler is passed along with
                // it.
                this.RegisterProp(c_Background,
                                    (w, o) => w.WriteBrush(c_Background, o._background, c_DefBackColor),
                                    (r, o) => r.ReadBrush(ref o._background, o.BackgroundPropertyChanged)
                );
                // OutlineLabel may be written as a reference (canUseRef), while Bookmark below is
                // always written in full.
                this.RegisterProp(c_OutlineLabel,
                                    (w, o) => { if (o._outlineLabel.ShouldSerialize(null)) w.WriteObject(c_OutlineLabel, o._outlineLabel, canUseRef: true); },
                                    (r, o) => r.ReadObject(o._outlineLabel)
                );
                // Null or empty parents are omitted when writing; reading an absent entry leaves
                // the field unchanged.
                this.RegisterProp(c_OutlineParent,
                                    (w, o) => w.WriteIfNotNullOrEmpty(c_OutlineParent, o._outlineParent),
                                    (r, o) => o._outlineParent = r.ReadString()
                );
                this.RegisterProp(c_Bookmark,
                                    (w, o) => { if (o.ShouldSerializeBookmark()) w.WriteObject(c_Bookmark, o._bookmark); },
                                    (r, o) => r.ReadObject(o._bookmark)
                );
            }
        }
    }
}
