// Element-framework members the data filter's drawn view (145) uses: a button with a check state and
// a glyph child, and the key-up notification of the focused element.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public partial class Element
    {
        /// <summary>Called when a key is released while the element has the focus.</summary>
        public virtual void OnKeyUp(KeyEventArgs e) { }

        /// <summary>Sets the width and height while keeping automatic sizing as it is.</summary>
        public void SetSize(int width, int height)
        {
            SetWidth(width);
            SetHeight(height);
        }
    }

    /// <summary>Helpers of the control that hosts an element.</summary>
    public static class ElementHostExtensions
    {
        /// <summary>Scrolls the host view (an <see cref="XView"/>) so the element is in its client area.</summary>
        public static void ScrollIntoView(this Control host, Element element)
        {
            if (!(host is XView view) || element == null)
                return;
            var r = new Rectangle(0, 0, element.Width, element.Height);
            for (var e = element; e != null; e = e.Parent)
                r.Offset(e.X, e.Y);
            // The root element is placed at the view's scroll position.
            view.ScrollIntoView(r);
        }
    }

    public partial class ScrollBarElement
    {
        /// <summary>The factor the bar's system thickness is scaled by (the element's DPI scale).</summary>
        public float ZoomFactor { get => _zoomFactor ?? ScaleToDeviceDPI(96) / 96f; set => _zoomFactor = value; } // set by the input panel (173)
    }

    public partial class XViewLight
    {
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (!e.Handled)
                FocusedElement?.OnKeyUp(e);
        }
    }

    /// <summary>
    /// A button with a check state, drawn by a glyph child (the child at <see cref="CheckBoxIndex"/>, whose image
    /// <see cref="GetCheckboxImage"/> gives) before its text; a click toggles it between checked and unchecked.
    /// </summary>
    public partial class CheckButtonElement : ButtonElement
    {
        private CheckState _checkState = CheckState.Unchecked;
        private readonly ImageElement _glyph;

        public CheckButtonElement()
        {
            _glyph = new ImageElement();
            Children.Add(_glyph);
        }

        /// <summary>Gets or sets the index of the glyph among the children.</summary>
        public int CheckBoxIndex { get; set; }

        /// <summary>Gets or sets the check state; a change calls <see cref="OnCheckedChanged"/>.</summary>
        public CheckState CheckState
        {
            get => _checkState;
            set
            {
                if (_checkState != value)
                {
                    _checkState = value;
                    SetDirty();
                    OnCheckedChanged();
                }
            }
        }

        /// <summary>Gets or sets whether the button is checked (an indeterminate state counts as checked).</summary>
        public bool Checked
        {
            get => _checkState != CheckState.Unchecked;
            set
            {
                // As a check box's: an indeterminate state stays when set to checked.
                if (value != Checked)
                    CheckState = value ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        /// <summary>Called when the check state changes.</summary>
        protected virtual void OnCheckedChanged()
        {
            Invalidate();
        }

        /// <summary>The glyph's image for the current state (see GetCheckboxImage(CheckBoxState)).</summary>
        protected virtual Image GetCheckboxImage() => GetCheckboxImage(CheckBoxStateNow);

        /// <summary>Toggles the check state, then raises the click.</summary>
        protected override void OnClick()
        {
            Checked = _checkState != CheckState.Checked;
            base.OnClick();
        }

        /// <summary>The glyph and the text stand side by side (ChildSpacing apart), centred vertically.</summary>
        protected override void LayoutChildren(Graphics g)
        {
            if (CheckBoxIndex >= 0 && CheckBoxIndex < Children.Count && Children[CheckBoxIndex] is ImageElement glyph)
                glyph.Image = GetCheckboxImage();
            int spacing = Style == null ? 0 : RenderStyle.ChildSpacing.Width;
            int width = 0, height = 0, count = 0;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                e.Layout(g);
                width += e.Width + (count++ > 0 ? spacing : 0);
                height = Math.Max(height, e.Height);
            }
            FitContent(new Size(width, height));
        }

        protected override void AlignChildren(Graphics g)
        {
            Rectangle c = ContentBounds;
            int spacing = Style == null ? 0 : RenderStyle.ChildSpacing.Width;
            int x = c.X;
            foreach (Element e in Children)
            {
                if (!e.Visible) continue;
                e.SetLocation(RightToLeft ? c.Right - (x - c.X) - e.Width : x, c.Y + (c.Height - e.Height) / 2);
                x += e.Width + spacing;
            }
        }

        public override void Render(Graphics g, Rectangle r)
        {
            if (CheckBoxIndex >= 0 && CheckBoxIndex < Children.Count && Children[CheckBoxIndex] is ImageElement glyph)
                glyph.Image = GetCheckboxImage();
            base.Render(g, r);
        }
    }
}
