/*
 * Keeps the appearance and navigation state that visual report objects have in common, and keeps
 * it consistent while the object is edited, rendered and saved. The border and background are
 * owned sub-objects whose change events are subscribed here. Any edit to either one clears the
 * render-time style cache and raises this object's property change. That cache exists only between
 * BeforeRender and AfterRender, and AfterRender also releases the per-render state of the
 * script-valued outline label and bookmark. The nested PropsTable pairs each persisted property
 * with a writer and a reader, and the ShouldSerialize/Reset pairs supply defaults to the property
 * grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using C1.Win.Document;
using System.Xml.Serialization;
using C1.Win.FlexReport.Enums;
using System.Drawing.Design;
using C1.Win.FlexReport.Serialization;
using System.ComponentModel.Design;
using System.Reflection;
using C1.Win.FlexReport.Rendering;

using SmartAssembly.Attributes;
using C1.Framework;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.Interop;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Base class representing common properties of report visual objects (sections, shapes, fields).
    /// </summary>
    public abstract class VisualReportObject: ReportObject, IScriptContextProvider
    {
        #region ** fields

        internal const string c_DefBackColorStr = "Transparent";
        internal static readonly Color c_DefBackColor = C1Colors.Transparent;
        /// <summary>
        /// These defaults are const so that DefaultValue attributes can use them. The PropsTable
        /// writers use the same values, so the designer and the file agree on what "default" means.
        /// </summary>
        private const BordersSplitMode c_DefBordersSplitVertMode = default(BordersSplitMode);
        private const BordersSplitMode c_DefBordersSplitHorzMode = default(BordersSplitMode);

        private BordersSplitMode _bordersSplitVertMode;
        private BordersSplitMode _bordersSplitHorzMode;
        private C1Brush _background;
        private Border _border;

        private ScriptStringValue _outlineLabel;
        private string _outlineParent;

        private ScriptStringValue _bookmark;

        /// <summary>
        /// Not null only between BeforeRender and AfterRender. Outside a render, ResetStyle has
        /// nothing to clear.
        /// </summary>
        internal StyleCache m_StyleCache;
        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the VisualReportObject class.
        /// </summary>
        public VisualReportObject()
        {
            // Each owned sub-object is hooked to a change handler. Edits made through the
            // sub-object itself, not only through the property setters, then reach this object.
            _border = new Border();
            _border.PropertyChanged += BorderPropertyChanged;
            _background = new C1SolidBrush(c_DefBackColor);
            _background.PropertyChanged += BackgroundPropertyChanged;
            // Both script values get this object as Owner. Through IScriptContextProvider they can
            // reach the parent report's script context and report their own changes.
            _outlineLabel = new ScriptStringValue { Owner = this };
            _bookmark = new ScriptStringValue { Owner = this };
        }
        #endregion

        #region ** Serialization

        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeBorder()
        {
            // Follows the component-model naming convention, so the property grid finds this pair
            // by reflection. The border decides for itself whether it differs from its defaults.
            return _border.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetBorder()
        {
            _border.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeBackground()
        {
            // Example: a solid transparent brush returns false, a solid red brush returns true,
            // and any non-solid brush, such as a gradient, always returns true.
            if (_background is null)
            {
                return false;
            }
            if (_background is C1SolidBrush solidBrush)
            {
                return !C1Colors.IsTransparent(solidBrush.Color);
            }
            return true;
        }

        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetBackground()
        {
            // Goes through the setter rather than the field, so the old brush is unhooked and the
            // new one subscribed.
            Background = new C1SolidBrush(C1Colors.Transparent);
        }

        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeBookmark()
        {
            // Private members still work here because the convention is matched by name through
            // reflection.
            return _bookmark.ShouldSerialize(null);
        }

        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetBookmark()
        {
            _bookmark.Clear();
        }
        #endregion

        private void BorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Border and background changes alter the rendered style, so the cached style is
            // cleared before listeners are notified.
            ResetStyle();
            OnPropertyChanged();
        }

        private void BackgroundPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }

        internal virtual void BeforeRender()
        {
            // Precondition: the object must belong to a report whose RenderDocument already
            // exists, or this dereference fails. The cache is built over that document's child
            // styles.
            m_StyleCache = new StyleCache(ParentReport.RenderDocument.Style.Children);
        }

        internal virtual void AfterRender()
        {
            // Clears the cache and releases the script values' per-render state. After this,
            // ResetStyle becomes a no-op until the next BeforeRender.
            this.m_StyleCache = null;
            _outlineLabel.Deinit();
            _bookmark.Deinit();
        }

        internal virtual void ResetStyle()
        {
            // Outside a render there is no cache, so style changes need no further work.
            if (m_StyleCache != null)
            {
                m_StyleCache.ResetStyle();
            }
        }

        #region ** public interface

        /// <summary>
        /// See the <see cref="ReportObject.AssignFrom"/> method.
        /// </summary>
        /// <param name="source">The source object to copy properties from.</param>
        /// <param name="assignName">Whether the name is copied.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            // Only visual properties are copied when the source is also a visual object. For any
            // other source, just the base properties are copied.
            VisualReportObject src = source as VisualReportObject;
            if (src != null)
            {
                // These fields are written directly, so copying them raises no property change of
                // its own.
                _bordersSplitHorzMode = src._bordersSplitHorzMode;
                _bordersSplitVertMode = src._bordersSplitVertMode;
                _outlineLabel.AssignFrom(src._outlineLabel);
                _outlineParent = src._outlineParent;
                _border.AssignFrom(src._border);
                _bookmark.AssignFrom(src._bookmark);
                // The source brush is cloned and assigned through the setter, which moves the
                // change subscription to the new brush. Assigning src.Background itself would
                // leave both objects listening to one brush.
                Background = (C1Brush)src.Background.Clone();
            }
        }
        #endregion

        #region ** IScriptContextProvider implementation
        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            get
            {
                // Requires ParentReport to be set. Script values owned by an object outside a
                // report cannot get a context.
                return ParentReport.ScriptContext;
            }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            // A change reported by an owned script value surfaces as a change of this object.
            OnPropertyChanged();
        }
        #endregion

        #region ** Properties

        /// <summary>
        /// Determines the border around the object.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("VisualReportObject.Border", "Determines the border around the object.")]
        public Border Border
        {
            get { return _border; }
            set
            {
                // Null is rejected, so _border is never null and the unsubscribe below cannot
                // fail.
                if (value == null)
                {
                    throw new ArgumentException();
                }

                // Assigning the same instance again returns early. This avoids re-subscribing the
                // handler twice and raising a spurious change.
                if (_border == value)
                {
                    return;
                }

                // The old border is unhooked before the swap, so later edits to it no longer reset
                // this object's style.
                _border.PropertyChanged -= BorderPropertyChanged;
                _border = value;
                _border.PropertyChanged += BorderPropertyChanged;

                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Determines how borders (around the object) are to be drawn if the object is too high
        /// and is split between pages.
        /// </summary>
        [DefaultValue(c_DefBordersSplitVertMode)]
        [C1Category("Appearance")]
        [C1Description("VisualReportObject.BordersSplitVertMode", "Determines how borders are drawn if the object is too high and is split between pages.")]
        public BordersSplitMode BordersSplitVertMode
        {
            get { return _bordersSplitVertMode; }
            set
            {
                // Unlike border and background, the split modes leave the style cache alone and
                // only raise the property change.
                if (_bordersSplitVertMode == value)
                    return;

                _bordersSplitVertMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Determines how borders (around the object) are to be drawn if the object is too wide
        /// and is split between pages.
        /// </summary>
        [DefaultValue(c_DefBordersSplitHorzMode)]
        [C1Category("Appearance")]
        [C1Description("VisualReportObject.BordersSplitHorzMode", "Determines how borders are drawn if the object is too wide and is split between pages.")]
        public BordersSplitMode BordersSplitHorzMode
        {
            get { return _bordersSplitHorzMode; }
            set
            {
                if (_bordersSplitHorzMode == value)
                    return;

                _bordersSplitHorzMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The object's background (solid or gradient).
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("VisualReportObject.Background", "The object's background (solid or gradient).")]
        public C1Brush Background
        {
            get
            {
                return _background;
            }
            set
            {
                // Null is rejected for the same reason as in Border: the field always holds a
                // subscribed brush.
                if (value == null)
                {
                    throw new ArgumentException();
                }

                if (_background == value)
                {
                    return;
                }

                _background.PropertyChanged -= BackgroundPropertyChanged;
                _background = value;
                _background.PropertyChanged += BackgroundPropertyChanged;

                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Background color of the object.
        /// </summary>
        [DefaultValue(typeof(Color), "Transparent")]
        [C1Category("Appearance")]
        [C1Description("VisualReportObject.BackColor", "Specifies the background color of the object.")]
        public Color BackColor
        {
            get
            {
                // BackColor is a view of a solid background only. For a gradient background it
                // reads Transparent, even though the object is not drawn transparent.
                if (Background is C1SolidBrush sb)
                {
                    return sb.Color;
                }
                return c_DefBackColor;
            }
            set
            {
                // Example: with a gradient background, setting Red replaces it with a new solid
                // red brush through the Background setter. With a solid brush already in place,
                // the colour is changed in place, so any notification comes from that brush's own
                // PropertyChanged.
                if (!(Background is C1SolidBrush sb))
                {
                    Background = new C1SolidBrush(value);
                }
                else
                {
                    sb.Color = value;
                }
            }
        }

        /// <summary>
        /// Text or expression yielding the label associated with the object in the outline tree.
        /// </summary>
        [C1Category("Navigation")]
        [C1Description("VisualReportObject.OutlineLabel", "Text or expression yielding the label associated with the object in the outline tree.")]
        public ScriptStringValue OutlineLabel
        {
            get { return _outlineLabel; }
            set
            {
                // SetProp keeps the existing instance, with its Owner link, and reports whether
                // anything changed. A property change is raised only in that case.
                if (_outlineLabel.SetProp(value))
                {
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The name of the object to use as the parent of the current object in the outline tree.
        /// </summary>
        [C1Category("Navigation")]
        [C1Description("VisualReportObject.OutlineParent", "The name of the object to use as the parent of the current object in the outline tree. Clear to use the report hierarchy to determine the parent.")]
        public string OutlineParent
        {
            get
            {
                return _outlineParent;
            }

            set
            {
                // Plain string comparison, so assigning an equal string raises no change.
                if (_outlineParent == value)
                    return;

                _outlineParent = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Text or expression yielding the bookmark associated with the current object.
        /// </summary>
        [C1Category("Navigation")]
        [C1Description("VisualReportObject.Bookmark", "Text or expression yielding the bookmark associated with the current object.")]
        public ScriptStringValue Bookmark
        {
            get { return _bookmark; }
            set
            {
                // Handled the same way as OutlineLabel: the owned instance is kept, and a change
                // is raised only when SetProp reports one.
                if (_bookmark.SetProp(value))
                {
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        /// <exclude/>
        internal class PropsTable<T> : ReportObject.PropsTable<T> where T : VisualReportObject
        {

            #region ** construction

            private const string c_BordersSplitVertMode = "BordersSplitVertMode";
            private const string c_BordersSplitHorzMode = "BordersSplitHorzMode";
            private const string c_Border = "Border";
            private const string c_Background = "Background";
            private const string c_OutlineLabel = "OutlineLabel";
            private const string c_OutlineParent = "OutlineParent";
            private const string c_Bookmark = "Bookmark";

            /// <summary>
            /// Each property is registered by its persisted name with a writer and a reader. The
            /// readers write the fields directly, so loading raises no per-property change
            /// notifications.
            /// </summary>
            public PropsTable()
                : base()
            {
                RegisterProp(c_BordersSplitVertMode,
                            (w, o) => w.WriteEnum<BordersSplitMode>(c_BordersSplitVertMode, o._bordersSplitVertMode, c_DefBordersSplitVertMode),
                            (r, o) => o._bordersSplitVertMode = r.ReadEnum<BordersSplitMode>());

                RegisterProp(c_BordersSplitHorzMode,
                            (w, o) => w.WriteEnum<BordersSplitMode>(c_BordersSplitHorzMode, o._bordersSplitHorzMode, c_DefBordersSplitHorzMode),
                            (r, o) => o._bordersSplitHorzMode = r.ReadEnum<BordersSplitMode>());

                RegisterProp(c_Border,
                    (w, o) =>
                    {
                        // The writer uses the same check as ShouldSerializeBorder, so a border
                        // left at its defaults is not written.
                        if (o._border.ShouldSerialize())
                        {
                            w.WriteObject(c_Border, o._border, false, false);
                        }
                    },
                    (r, o) =>
                    {
                        // Reading fills the existing border instead of replacing it, which keeps
                        // the BorderPropertyChanged subscription in place.
                        r.ReadObject(o._border);
                    }
                );

                RegisterProp(c_Background,
                    (w, o) =>
                    {
                        // The default back colour is passed along with the brush, so the writer
                        // can compare the background against Transparent.
                        w.WriteBrush(c_Background, o._background, c_DefBackColor);
                    },
                    (r, o) =>
                    {
                        // The field is passed by reference together with the handler. Reading may
                        // store a different brush instance, and that instance must then be
                        // subscribed to BackgroundPropertyChanged.
                        r.ReadBrush(ref o._background, o.BackgroundPropertyChanged);
                    }
                );

                RegisterProp(c_OutlineLabel,
                            (w, o) =>
                            {
                                if (o._outlineLabel.ShouldSerialize(null))
                                {
                                    w.WriteObject(c_OutlineLabel, (object)o._outlineLabel, false, false, true);
                                }
                            },
                            (r, o) =>
                            {
                                // Like the border, the label is read into the existing instance,
                                // so its Owner link is preserved.
                                r.ReadObject(o._outlineLabel);
                            });

                RegisterProp(c_OutlineParent,
                            (w, o) => w.WriteIfNotNullOrEmpty(c_OutlineParent, o._outlineParent),
                            (r, o) => o._outlineParent = r.ReadString());

                RegisterProp(c_Bookmark,
                            (w, o) => {
                                // Reuses the property-grid rule, so a bookmark is persisted
                                // exactly when the designer would show it as non-default.
                                if (o.ShouldSerializeBookmark()) {
                                    w.WriteObject(c_Bookmark, o._bookmark, false, false);
                                }
                            },
                            (r, o) => {
                                r.ReadObject(o._bookmark);
                            });
            }
            #endregion
        }
    }
}
