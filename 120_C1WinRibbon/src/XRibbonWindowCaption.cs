/*
 * Lays out and paints the title strip of a ribbon form. A dock panel holds a left row panel, then
 * the ribbon's shared contextual header area, then a right row panel that fills the remaining
 * width. ApplyStyleSet sets the strip's height from the form border, the quick access toolbar
 * position and the visible contextual groups. SetCaption, SetChildCaption and OnFormBorderUpdated
 * store text or mark the element dirty so it is redrawn. RenderContent builds the caption text and
 * fits it either into a side panel next to the contextual groups or into the whole strip. In
 * design mode, hit testing reaches only the contextual header area.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// A class for window caption.
	/// </summary>
	internal class XRibbonWindowCaption : XRibbonElement
    {
        private DockPanel _dockPanel;
        private RowPanel _leftPanel;
        private XRibbonContextualHeaderArea _contextualHeaderArea;
        private RowPanel _rightPanel;

        /// <summary>
        /// The setters below turn null into empty, so both strings stay non-null and RenderContent
        /// can read Length without a null check.
        /// </summary>
        private string _windowCaption = string.Empty;
        private string _childCaption = string.Empty;

        internal XRibbonWindowCaption(IRibbonItem ribbonItem) : base(ribbonItem)
        {
            _dockPanel = new DockPanel();
            _leftPanel = new RowPanel();
            // The header area comes from the ribbon rather than being created here. The cast
            // requires ribbonItem to be a C1Ribbon.
            _contextualHeaderArea = ((C1Ribbon)ribbonItem).ContextualHeaderArea;
            _rightPanel = new RowPanel();

            Children.Add(_dockPanel);
            // Docking order fixes the geometry: the left panel comes first, then the contextual
            // groups to its right, and the right panel fills what is left. RenderContent uses
            // these widths as the caption space.
            _dockPanel.AddChild(_leftPanel, DockStyle.Left);
            _dockPanel.AddChild(_contextualHeaderArea, DockStyle.Left);
            _dockPanel.AddChild(_rightPanel, DockStyle.Fill);

            // The strip itself is flagged as not hit-testable. In design mode, HitTest below still
            // routes points to the contextual header area.
            HitTestable = false;
        }

        internal override bool IsDraggable => false;

        protected override AccessibleRole AccRole => AccessibleRole.TitleBar;

        protected override string AccName => string.Empty;

        protected override ArrayList AccChildren
        {
            get
            {
                var arrayList = new ArrayList();
                // Only visible contextual tab groups are reported as accessible children. The
                // foreach cast assumes every child of the header area is an
                // XRibbonContextualTabGroup.
                foreach (XRibbonContextualTabGroup child in _contextualHeaderArea.Children)
                {
                    if (child.Visible)
                        arrayList.Add(child);
                }

                return arrayList;
            }

        }

        internal RowPanel LeftPanel => _leftPanel;

		internal RowPanel ContextualHeaderArea => _contextualHeaderArea;


        internal void SetCaption(string windowCaption)
		{
			if (windowCaption == null)
				windowCaption = string.Empty;
			_windowCaption = windowCaption;
			SetDirty();
		}

		internal void SetChildCaption(string childCaption)
		{
			if (childCaption == null)
				childCaption = string.Empty;
			_childCaption = childCaption;
			SetDirty();
		}

		internal void OnFormBorderUpdated()
		{
			SetDirty();
		}


        public override C1.Framework.Element HitTest(Point pt)
        {
            if (!IsDesignMode())
                return base.HitTest(pt);

            if (!Visible || !Bounds.Contains(pt))
                return null;

            // Makes the point relative to this element before the header area tests it.
            pt.Offset(-Bounds.X, -Bounds.Y);
            return _contextualHeaderArea.HitTest(pt);
        }

        internal override void ApplyStyleSet(XStyleSet xss)
		{
			var ribbon = (C1Ribbon)RibbonItem;
			RibbonStyle rs = ribbon.RibbonStyle;

			Style = xss[XFormAreaStyles.WindowCaptionArea];

            // The strip is shown when the form has a border, when the quick access toolbar is
            // visible above the ribbon, or when any contextual tab group is visible. Otherwise
            // Height is set to -1.
            bool visible = false;
            if (ribbon.FormHasBorder
                || (ribbon.Qat.Visible && !ribbon.Qat.BelowRibbon))
            {
                visible = true;
            }
            else
            {
                foreach (RibbonContextualTabGroup ctg in ribbon.ContextualTabGroups)
                {
                    if (ctg.Visible)
                    {
                        visible = true;
                        break;
                    }
                }
            }
            Height = visible ? RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.FormTitleHeight]) : -1;

            _contextualHeaderArea.Style = xss[XCommonStyles.SpreadContents];
			foreach (XRibbonContextualTabGroup tabGroup in _contextualHeaderArea.Children)
				tabGroup.ApplyStyleSet(xss);
		}

		protected override void LayoutChildren(Graphics g)
		{
			// The local is true exactly when the ribbon's NoElementsInCaption property is false.
			// Only then are both skip flags cleared for the base layout and set again afterwards.
			// When the property is true, the flags are left untouched.
			bool noElementsInCaption = true;
			if (((C1Ribbon)RibbonItem).NoElementsInCaption)
				noElementsInCaption = false;
			if (noElementsInCaption)
			{
				SetFlags(ElementFlags.SkipVisibleUpdate, false);
				SetFlags(ElementFlags.SkipEnabledUpdate, false);
			}
			base.LayoutChildren(g);
			if (noElementsInCaption)
			{
				SetFlags(ElementFlags.SkipVisibleUpdate, true);
				SetFlags(ElementFlags.SkipEnabledUpdate, true);
			}
		}

		public override void RenderContent(Graphics g, Rectangle r)
		{
			base.RenderContent(g, r);

			var ribbon = (C1Ribbon)RibbonItem;

			// Example: window "Doc" and child "A" give "A - Doc" without brackets and "Doc - [A]"
			// with them. An empty child caption leaves the window caption unchanged.
			bool csib = ribbon.ChildCaptionInSquareBrackets;
			string caption = _windowCaption;
			if (_childCaption.Length > 0)
			{
				if (!csib)
					caption = _childCaption + " - " + caption;
				else
					caption = caption + " - [" + _childCaption + "]";
			}

			// Nothing is drawn for an empty caption or a borderless form.
			if (caption.Length == 0 || !ribbon.FormHasBorder)
				return;

			var form = (C1RibbonForm)ribbon.RibbonForm;
			HorizontalAlignment cha = ribbon.CaptionAlignment;
			bool rtl = ribbon.Rtl;
			// In right-to-left layout, Left and Right alignment swap and Center stays.
			if (rtl)
			{
				// reverse Far and Near:
				if (cha == HorizontalAlignment.Left)
					cha = HorizontalAlignment.Right;
				else if (cha == HorizontalAlignment.Right)
					cha = HorizontalAlignment.Left;
			}

			var rs = ribbon.RibbonStyle;

			// set range and alignment:
			if (_contextualHeaderArea.Width > 0)
			{
				// With contextual groups present, the caption goes in the left panel only if that
				// panel is wider than the right panel weighted by 5/4. Example: right 200 gives rw
				// 250, so a left panel of 260 is used and one of 240 is not. Either choice is
				// inset by d on both sides.
				int rw = _rightPanel.Width;
				rw += rw >> 2; // rw *= 5 / 4;
				int d = RibbonItem.LogicalToDeviceUnits(4);

				if (_leftPanel.Width > rw)
				{
					// In right-to-left layout the left panel sits at the right edge, so X is
					// measured back from r.Right.
					if (!rtl)
						r.X += d;
					else
						r.X = r.Right - _leftPanel.Width + d;
					r.Width = _leftPanel.Width - d - d;
				}
				else
				{
					if (!rtl)
						r.X += _leftPanel.Width + _contextualHeaderArea.Width + d;
					r.Width = _rightPanel.Width - d - d;
				}
			}
			else
			{
				// Without contextual groups, the whole strip is used, inset by the text offset d
				// and its half h rounded up. Example: d = 7 gives h = 4, and Left alignment gives
				// X + 7 and Width - 11.
				int d = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.FormTextOffsetX]);
				int h = (d + 1) >> 1; // d / 2;
				switch (cha)
				{
					case HorizontalAlignment.Center:
						r.X += h;
						r.Width -= h + h;
						break;
					case HorizontalAlignment.Left:
						r.X += d;
						r.Width -= d + h;
						break;
					case HorizontalAlignment.Right:
						r.X += h;
						r.Width -= d + h;
						break;
				}
			}
			// The caption is skipped when less than 20 logical units of width remain.
			if (r.Width < (RibbonItem.LogicalToDeviceUnits(20)))
				return;

			Font font = form.CaptionFontInner;
			// The colour follows whether the form's caption is active.
			Color color = rs.ColorSet[form.CaptionActive
				? StyleColor.WindowCaption : StyleColor.WindowCaptionInactive];

			// Ampersands are drawn literally, and overflowing text ends in an ellipsis on one
			// line.
			TextFormatFlags flags = TextFormatFlags.NoPrefix
				| TextFormatFlags.EndEllipsis
				| TextFormatFlags.SingleLine;

			// Moving Y down and shrinking Height by the same offset keeps the bottom edge fixed.
			int tdy = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.FormTextOffsetY]);
			r.Height -= tdy;
			r.Y += tdy;

			if (cha == HorizontalAlignment.Center)
				flags |= TextFormatFlags.HorizontalCenter;
			else if (cha == HorizontalAlignment.Right)
				flags |= TextFormatFlags.Right;
			if (rtl)
				flags |= TextFormatFlags.RightToLeft;
			TextRenderer.DrawText(g, caption, font, r, color, flags);
		}
	}
}
