using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.SuperTooltip;

namespace C1.Framework
{
    /// <summary>An element that shows a tool tip while the mouse is over it.</summary>
    public interface IToolTipElement
    {
        string ToolTipText { get; }
    }

    /// <summary>An element that reacts to its mnemonic key.</summary>
    public interface IMnemonicElement
    {
        bool HandleMnemonic();
    }

    /// <summary>
    /// A control that lays out, draws and routes mouse input to a tree of elements.
    /// </summary>
    [ToolboxItem(false)]
    public partial class XViewLight : Control
    {
        private Element _element;
        internal Point _scrollPosition; // the root's offset from the client area's origin (XView.ScrollPosition)
        private Element _hot, _pressed, _focused;
        private C1SuperTooltipBase _tooltip;
        private string _tooltipText;

        public XViewLight()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        }

        /// <summary>The root element, sized to the client area unless it sizes itself.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Element Element
        {
            get => _element;
            set
            {
                if (_element != null)
                {
                    _element._host = null;
                    _element.OnShownChanged();
                }
                _element = value;
                if (_element != null)
                {
                    _element._host = this;
                    _element.OnShownChanged();
                    _element.SetLocation(0, 0);
                    _scrollPosition = Point.Empty;
                    FitElement();
                }
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public virtual bool ShowToolTips { get; set; }

        /// <summary>The tool tip used for element tool tips.</summary>
        [Browsable(false)]
        public C1SuperTooltipBase EffectiveTooltip => _tooltip ?? (_tooltip = new C1SuperTooltipBase());

        internal Element FocusedElement
        {
            get => _focused;
            set
            {
                if (_focused == value)
                    return;
                var old = _focused;
                if (old != null && !ValidateElement(old)) // BrushProvidersAndFrozenStyles.cs: a cancelled validation keeps the focus
                    return;
                _focused = value;
                old?.OnLostFocus(EventArgs.Empty);
                if (value != null)
                {
                    if (!Focused && CanFocus)
                        Focus();
                    value.OnGotFocus(EventArgs.Empty);
                }
            }
        }

        private void FitElement()
        {
            // An auto-sized control takes its size from the element (GetPreferredSize); the element
            // still fills the control's client area (a text box sizes only its height).
            if (_element == null || (this as XView)?.FitScrollableRoot() == true)
                return;
            // A view not sized yet leaves the element its own size (173's and the ribbon's popups lay their element out, then
            // size the view to it; a popup made anew for each opening gets the element its former view fitted).
            if (ClientSize.Width <= 1 || ClientSize.Height <= 1)
                return;
            // A dimension named by XView.AutoSizeElement follows the element's content, not the view.
            var auto = (this as XView)?.AutoSizeElement ?? AutoSizeElement.None;
            if (auto != AutoSizeElement.Width && (_element.Width != ClientSize.Width || _element.AutoWidth))
                _element.Width = ClientSize.Width;
            if (auto != AutoSizeElement.Height && auto != AutoSizeElement.Column && (_element.Height != ClientSize.Height || _element.AutoHeight))
                _element.Height = ClientSize.Height;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            FitElement();
            base.OnSizeChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_element == null)
                return;
            // Only a changed element is fitted again: one that sizes itself in its layout (the group
            // panel) would otherwise be resized, and repainted, on every paint.
            if (_element.IsDirty)
                FitElement();
            if (_element.IsDirty)
                _element.Layout(e.Graphics);
            RenderRootElement(e.Graphics); // the part above a scrolled root's scroll origin stays in place (XView.Layout.cs)
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        #region mouse routing

        /// <summary>The deepest hit-testable element at a point of the client area.</summary>
        public Element HitTest(Point p) => _element?.HitTest(new Point(p.X - _scrollPosition.X, p.Y - _scrollPosition.Y));

        /// <summary>
        /// The element the mouse button went down on, until it is released; set to null while the button is down, the
        /// release goes to the element under the mouse (a calendar's day, a menu's item).
        /// </summary>
        public Element CapturedElement { get => _pressed; set { _pressed = value; _released = value == null; } }
        private bool _released, _doubleClicked;

        /// <summary>The element under the mouse.</summary>
        public Element HoveredElement => _hot;

        /// <summary>Makes the element under the mouse the hot one.</summary>
        public virtual void CheckHover() => SetHot(_pressed ?? HitTest(PointToClient(MousePosition)));

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetHot(_pressed ?? HitTest(e.Location));
            _hot?.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_pressed == null)
                SetHot(null);
        }

        private void SetHot(Element element)
        {
            if (_hot == element)
                return;
            var old = _hot;
            _hot = element;
            if (old != null)
            {
                old.OnMouseLeaveHover(EventArgs.Empty);
                old.OnMouseLeave(EventArgs.Empty);
            }
            if (element != null)
            {
                element.OnMouseEnterHover(EventArgs.Empty);
                element.OnMouseEnter(EventArgs.Empty);
                Cursor = element.RenderStyle.Cursor ?? Cursors.Default;
            }
            else
                Cursor = Cursors.Default;
            UpdateToolTip(element);
        }

        private void UpdateToolTip(Element element)
        {
            // The tip of the nearest element that has one: the hovered element or one of its parents (a
            // button's inner parts carry no tip of their own).
            while (element != null && string.IsNullOrEmpty((element as IToolTipElement)?.ToolTipText))
                element = element.Parent;
            string text = ShowToolTips ? (element as IToolTipElement)?.ToolTipText : null;
            if (text == _tooltipText)
                return;
            _tooltipText = text;
            EffectiveTooltip.SetToolTip(this, text);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _released = false;
            _doubleClicked = e.Clicks > 1;
            var hit = HitTest(e.Location);
            if (hit == null || !hit.IsEnabled)
                return;
            SetHot(hit);
            _pressed = hit;
            // The press comes before the double-click, as on a control: what the double-click opens keeps the focus
            // the press gives the view.
            hit.OnMouseDown(e);
            // The press took the keyboard focus from a focused text box element's box: a focusable element whose own press
            // focuses nothing (the schedule's appointment text) takes the focus from that element too.
            if (e.Button == MouseButtons.Left && _focused is TextBoxElement && _focused != hit && hit.Focusable)
                hit.Focus();
            if (_doubleClicked)
                hit.OnDoubleClick(EventArgs.Empty);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var pressed = _pressed ?? (_released ? HitTest(e.Location) : null);
            _pressed = null;
            _released = false;
            if (pressed == null)
                return;
            int clicks = ButtonElement.ClicksRaised;
            // As a button control, the view lets the mouse go before the element's release and click: a box they open
            // (the db navigator's delete question) takes the mouse.
            Capture = false;
            // A view that clicks before the release (ClicksBeforeRelease, the schedule's) clicks an element that is no button first,
            // as a control raises Click before MouseUp; a button is clicked after its release, which may raise its click itself.
            bool clickFirst = ClicksBeforeRelease && !(pressed is ButtonElement);
            if (!clickFirst)
                pressed.OnMouseUp(e);
            // A button that raised its click in its own OnMouseUp (ButtonElement.ParameterlessClick.cs) is not clicked again; a button clicks on
            // the left button only (a ribbon button's right one opens its context menu), other elements on any but, as on a
            // control, not on the release that ends a double-click (a button clicks twice, as a Button control does).
            if (pressed.IsEnabled && HitTest(e.Location) == pressed && ButtonElement.ClicksRaised == clicks
                && (pressed is ButtonElement ? e.Button == MouseButtons.Left : !_doubleClicked))
                pressed.OnClick(e);
            if (clickFirst)
                pressed.OnMouseUp(e);
            // The element under the mouse now: it may have left the view while a box the release opened was shown (a popup the
            // click closed is gone).
            if (!IsDisposed)
                SetHot(HitTest(PointToClient(MousePosition)));
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _tooltip?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>An element view with the frame and scroll settings of a standalone view.</summary>
    [ToolboxItem(false)]
    public partial class XView : ScrollableControl
    {
        [DefaultValue(BorderStyle.None)]
        public virtual BorderStyle BorderStyle { get; set; }

        [DefaultValue(ScrollBars.None)]
        public virtual ScrollBars ScrollBars { get; set; }
    }
}
