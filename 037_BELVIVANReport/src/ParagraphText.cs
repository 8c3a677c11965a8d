/*
 * Shows the value of a script expression as formatted text within a paragraph field, with its own
 * fore color, font and format. Its font holder's parent is linked to the owning field's font
 * whenever Owner is set. Font, color and format changes reset the cached style, which InitStyle
 * rebuilds lazily before a build or refresh. Two serialization tables exist: a full one and a
 * data-only one holding Text and Format. Building a paragraph object evaluates and formats the
 * value at once. If the expression depends on second-pass identifiers, a SecondPassRenderer is
 * registered with the master report to evaluate again and overwrite that value.
 */
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Report.ScriptEngine;
using BELVIVAN.Report.Serialization;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Media;

namespace BELVIVAN.Report
{
    public class ParagraphText : ParagraphItem
    {
        private const string c_DefForeColorStr = "Black";
        private static readonly Color c_DefForeColor = ColorEx.Black;
        private Color _foreColor;
        private FontHolder _font;
        private ScriptObjectValue _text;
        private string _format;

        private static readonly PropsTable s_PropsTable = new PropsTable();
        private static readonly DataPropsTable s_DataPropsTable = new DataPropsTable();

        /// <summary>
        /// Holds only the data-bound properties, the same two whose setters raise
        /// OnDataPropertyChanged.
        /// </summary>
        internal class DataPropsTable : DataPropsTable<ParagraphText>
        {
            private const string c_Text = "Text";
            private const string c_Format = "Format";

            public DataPropsTable()
            {
                // Text is written only when ShouldSerialize(null) says so; reading fills the
                // existing _text object in place.
                RegisterProp(c_Text, 
                    (w, o) => { if (o._text.ShouldSerialize(null)) w.WriteObject(c_Text, o._text); },
                    (r, o) => r.ReadObject(o._text));
                // Format is skipped when null or empty, so an empty string reads back as an absent
                // format and stays null.
                RegisterProp(c_Format,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_Format, o._format),
                    (r, o) => o._format = r.ReadString());
            }
        }

        internal class PropsTable : PropsTable<ParagraphText>
        {
            private const string c_ForeColor = "ForeColor";
            private const string c_Font = "Font";
            private const string c_Text = "Text";
            private const string c_Format = "Format";

            public PropsTable()
            {
                // The writer is given the default color Black, so it can omit that value.
                RegisterProp(c_ForeColor,
                    (w, o) => w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor),
                    (r, o) => o._foreColor = r.ReadColor());

                // The font is written only when its holder reports it should be serialized;
                // reading fills the existing holder, keeping its change subscription.
                RegisterProp(c_Font,
                    (w, o) => { if (o.ShouldSerializeFont()) w.WriteFont(c_Font, o._font); },
                    (r, o) => r.ReadFont(o._font));
                RegisterProp(c_Text,
                    (w, o) => { if (o._text.ShouldSerialize(null)) w.WriteObject(c_Text, o._text); },
                    (r, o) => r.ReadObject(o._text));

                RegisterProp(c_Format,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_Format, o._format),
                    (r, o) => o._format = r.ReadString());
            }
        }

        /// <summary>
        /// Extends the base style key with color and font, so two keys compare equal only when the
        /// base fields, the color and the font all match.
        /// </summary>
        private class TextStyleKey : StyleKey
        {
            public Color ForeColor;
            public Font Font;

            public override void BuildStyle(Document.Style style)
            {
                base.BuildStyle(style);
                style.ForeColor = ForeColor;
                StyleKeyBase.ApplyFont(Font, style);
            }

            public override bool Equals(object obj)
            {
                TextStyleKey sk = obj as TextStyleKey;
                if (sk == null)
                    return false;
                return base.Equals(obj) && ColorEx.AreColorsEqual(ForeColor, sk.ForeColor) && Font.Equals(sk.Font);
            }

            public override int GetHashCode()
            {
                // XORs the base hash with the color's ARGB value and the font hash, so keys that
                // are equal under Equals hash the same.
                return base.GetHashCode() ^ ColorEx.ToArgb(ForeColor) ^ Font.GetHashCode();
            }
        }

        /// <summary>
        /// Holds what is needed to finish a value once the master report reaches its second pass:
        /// the compiled expression, the fragment, and the render value already placed.
        /// </summary>
        private class SecondPassRenderer : ISecondPassRenderer
        {
            public Expression Expression;
            public RenderParagraphFragment RenderFragment;
            public RenderParagraphValue ParagraphValue;
            public string TagsString;

            public void Render(FlexReport masterReport)
            {
                object val;

                // If evaluation fails, the first-pass value and text stay as they are.
                if (!masterReport.ScriptContext.Evaluate(Expression, null, out val))
                    return;

                // The text is formatted with the format already stored on the render value and the
                // master report's culture.
                string text = Document.Utils.FormatValueC1Report(ParagraphValue.Format, masterReport.ActualCulture, val);
                ParagraphValue.SetValue(val, text, ParagraphValue.Format);

                if (!string.IsNullOrEmpty(TagsString))
                {
                    // A non-empty tags string from first-pass preparation is attached as
                    // page-numbering info, using it as the format string.
                    ParagraphValue.SpecialInfo = new PageNumberingInfo()
                    {
                        FormatString = TagsString,
                    };
                }
            }
        }

        public ParagraphText()
        {
            _text = new ScriptObjectValue() { Owner = this };

            _font = new FontHolder();
            // Any change to a font property raises this item's property change and resets its
            // cached style.
            _font.PropertyChanged += FontChanged;

            _text = new ScriptObjectValue() { Owner = this };

            _foreColor = c_DefForeColor;
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }
        [Obfuscation(Exclude = true)]
        public void ResetFont()
        {
            _font.Reset();
        }

        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }
        internal override IC1PropsTable GetDataPropsTable() { return s_DataPropsTable; }

        private void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged();
            ResetStyle();
        }

        /// <summary>
        /// Formats _text.Value with Format under the parent report's culture, so ParentReport must
        /// be set when this runs.
        /// </summary>
        private void GetText(out string text, out object value)
        {
            value = _text.Value;
            text = Document.Utils.FormatValueC1Report(Format, ParentReport.ActualCulture, value);
        }

        internal void SetForeColor(Color value)
        {
            _foreColor = value;
            ResetStyle();
        }

        internal override void ResetState()
        {
            base.ResetState();

            // Clears the evaluated value so the next render evaluates the expression again.
            _text.ResetValue();
        }

        internal override void AfterRender()
        {
            base.AfterRender();

            _text.Deinit();
        }

        internal override string GetText()
        {
            object dummy;
            string s;
            GetText(out s, out dummy);
            return s;
        }

        internal override C1TextFormat? GetTextFormat()
        {
            // Measurement uses the same format helper as fields, applied to this item's own font
            // holder.
            return FieldBase.GetMeasurementTextFormat(ParentReport, Font);
        }

        // build the style object for this paragraph
        private void InitStyle()
        {
            TextStyleKey sk = new TextStyleKey();
            BuildStyleKey(sk);

            sk.ForeColor = ForeColor;
            sk.Font = Font.Font;
            m_StyleCache.BuildStyle(sk);
        }

        internal override RenderParagraphObject InternalBuildParagraphObject(RenderParagraphFragment rpf)
        {
            RenderParagraphValue renderPara = new RenderParagraphValue();

            if (m_StyleCache.Style == null)
                InitStyle();

            renderPara.Style.Parents = m_StyleCache.Style;
            object val;
            string text;
            GetText(out text, out val);
            // The value and its formatted text are stored now, even when a second pass will
            // replace them later.
            renderPara.SetValue(val, text, Format);

            if (_text.DependOnTwoPassIdentifiers)
            {
                string tagsString;
                // Records the first-pass position, meaning the fragment and the current group page
                // info. A renderer is registered only when preparation succeeds, and it keeps the
                // same renderPara so the second pass updates the object already in the tree.
                if (ParentReport.ScriptContext.PrepareForSecondPass(_text.CompiledExpression, new ReportFirstPassPosition(rpf, ParentReport.CurrentGroupPageInfo), ParentReport.MasterReport.ScriptEngine, out tagsString))
                {
                    ParentReport.MasterReport.AddSecondPassRenderer(new SecondPassRenderer()
                    {
                        Expression = _text.CompiledExpression,
                        RenderFragment = rpf,
                        ParagraphValue = renderPara,
                        TagsString = tagsString,
                    });
                }
            }

            return renderPara;
        }

        internal override void RefreshParagraphObject(RenderParagraphObject po)
        {
            // The cast requires po to have been built by InternalBuildParagraphObject, which
            // always produces a RenderParagraphValue.
            RenderParagraphValue renderPara = (RenderParagraphValue)po;

            if (m_StyleCache.Style == null)
            {
                InitStyle();
                renderPara.Style.Parents = m_StyleCache.Style;
            }

            object val;
            string text;
            GetText(out text, out val);
            renderPara.SetValue(val, text, Format);
        }

        [DefaultValue(typeof(Color), "Black")]
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                // Setting the same color does nothing, so no change events are raised.
                if (_foreColor == value)
                    return;
                SetForeColor(value);
                OnPropertyChanged();
            }
        }

        public override ParagraphField Owner
        {
            get
            {
                return base.Owner;
            }
            set
            {
                base.Owner = value;
                // Linking the font's Parent to the owner's font ties this holder to the field's
                // font; detaching clears the link.
                _font.Parent = value == null ? null : value.Font;
            }
        }

        public FontHolder Font
        {
            get { return _font; }
            set
            {
                // The holder instance is never replaced, so its change handler and parent link
                // survive; nothing happens if AssignFrom reports no change.
                if (!_font.AssignFrom(value))
                    return;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        public ScriptObjectValue Text
        {
            get { return _text; }
            set
            {
                if (_text == value)
                    return;
                // The value is copied into the existing object, and events are raised only if
                // SetProp reports a change.
                if (_text.SetProp(value))
                {
                    OnPropertyChanged();
                    OnDataPropertyChanged();
                }
            }
        }

        [DefaultValue(null)]
        public string Format
        {
            get { return _format; }
            set
            {
                if (_format == value)
                    return;
                _format = value;
                ResetStyle();
                OnPropertyChanged();
                OnDataPropertyChanged();
            }
        }

        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            ParagraphText tobj = source as ParagraphText;
            if (tobj != null)
            {
                _foreColor = tobj._foreColor;
                // Font and text are assigned into this item's own holders rather than by taking
                // the source's references.
                _font.AssignFrom(tobj._font);
                _text.AssignFrom(tobj._text);
                _format = tobj._format;
            }
        }
    }
}
