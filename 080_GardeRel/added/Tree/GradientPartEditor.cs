// The parts of the gradient background editor (ThemeGradientBackgroundEditor of both editions, 074's
// TwoColorsEditor), in no part, written from their callers: a part editor belongs to the gradient background editor
// that initialises it and takes the theme, section and background flags from it; it raises Changed on each edit.
// The colours editors (two colours, MultiColorEditor) edit a gradient's colours, the mode editors
// (LinearGradientEditor, RadialGradientEditor) its direction or centre and preview it in the colours edited.
using System;
using System.ComponentModel;
using C1.Win.C1Themes;
using GardeRel.Classes;

namespace GardeRel.Controls.BackgroundEditor
{
    [ToolboxItem(false)]
    public class GradientPartEditor : BaseUserControl
    {
        private ThemeGradientBackgroundEditor _owner;
        private EventHandler _changed;

        /// <summary>The gradient background editor this part belongs to (set by Init).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeGradientBackgroundEditor Owner
        {
            get { return _owner; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeHandler ThemeHandler
        {
            get { return _owner == null ? null : _owner.ThemeHandler; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeSectionPropBag ThemeSection
        {
            get { return _owner == null ? null : _owner.ThemeSection; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BackgroundFlags BackgroundFlags
        {
            get { return _owner == null ? BackgroundFlags.None : _owner.BackgroundFlags; }
        }

        public event EventHandler Changed
        {
            add { _changed += value; }
            remove { _changed -= value; }
        }

        protected virtual void OnChanged()
        {
            if (_changed != null)
                _changed(this, EventArgs.Empty);
        }

        protected void Init(ThemeGradientBackgroundEditor owner)
        {
            _owner = owner;
        }

        /// <summary>Whether the part holds a whole value; a part that does not tells the user why.</summary>
        public virtual bool IsValid()
        {
            return true;
        }
    }

    /// <summary>Edits the colours of a gradient.</summary>
    [ToolboxItem(false)]
    public class GradientColorsEditor : GradientPartEditor
    {
        public virtual void Init(ThemeGradientBackgroundEditor owner, GradientColors colors)
        {
            Init(owner);
        }

        /// <summary>The colours edited, null while they are not all given.</summary>
        public virtual GradientColors GetColors()
        {
            return null;
        }
    }

    /// <summary>Edits the mode (direction or centre) of a gradient.</summary>
    [ToolboxItem(false)]
    public class GradientModeEditor : GradientPartEditor
    {
        public virtual void Init(ThemeGradientBackgroundEditor owner, GradientModeBase mode)
        {
            Init(owner);
        }

        /// <summary>The mode edited, null while it is not given.</summary>
        public virtual GradientModeBase GetMode()
        {
            return null;
        }

        /// <summary>Shows the mode in these colours (null: white to black).</summary>
        public virtual void UpdateColors(GradientColors colors)
        {
        }

        /// <summary>The two colours and blend, or the colour blend, a preview draws the colours with.</summary>
        protected static void GetPreviewColors(GradientColors colors, out System.Drawing.Color color1, out System.Drawing.Color color2,
            out System.Drawing.Drawing2D.Blend blend, out System.Drawing.Drawing2D.ColorBlend colorBlend)
        {
            color1 = System.Drawing.Color.White;
            color2 = System.Drawing.Color.Black;
            blend = null;
            colorBlend = null;
            TwoColorGradient two = colors as TwoColorGradient;
            if (two != null)
            {
                System.Drawing.Color c1, c2;
                System.Drawing.Drawing2D.Blend b;
                if (two.GetBrushAttrs(out c1, out c2, out b))
                {
                    color1 = c1;
                    color2 = c2;
                    blend = b;
                }
                return;
            }
            MultiColorGradient multi = colors as MultiColorGradient;
            System.Drawing.Drawing2D.ColorBlend cb;
            if (multi != null && multi.GetBrushAttrs(out cb))
                colorBlend = cb;
        }
    }
}
