/*
 * Marks the margin areas of each visible page in a preview pane with one glyph per direction,
 * chosen by a HideMarginsFlags value. GetAreas produces no rectangles while the control's
 * HideMarginsState hides that direction. Otherwise, for every visible page it converts two of the
 * four margin rectangles from document space to client and then adorner coordinates, and keeps
 * those that are non-empty and overlap the preview rectangle. Painting is clipped to that same
 * rectangle. The glyph's floatie has a single button that opens a margins form.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Design.Floaties;
using C1.Win.Localization.Design;
using C1.Win.Preview;

namespace C1.Win.FenleVel.Design
{
	internal class PageMarginGlyph : PaneGlyphBase
	{
		/// <summary>
		/// Tested with a bitwise AND against HideMarginsState and against Vertical, so the value
		/// picks both visibility and which margin pair is drawn.
		/// </summary>
		private HideMarginsFlags	_marginsType;

		public PageMarginGlyph(FenleVelDesignerBase designer, GlyphManager manager, HideMarginsFlags marginsType)
			: base(designer, manager)
		{
			_marginsType = marginsType;
		}

		public override	string	StatusText
		{
			get
			{
				// Any value other than exactly Vertical gets the horizontal status text.
				return (_marginsType == HideMarginsFlags.Vertical ?
					DesignStrings.PreviewPane.VerticalPageMarginStatus :
					DesignStrings.PreviewPane.HorizontalPageMarginStatus);
			}
		}

		protected override Rectangle[]	GetAreas()
		{
			if (Control == null)
				return null;

			if ((Control.HideMarginsState & _marginsType) != 0)
				return null;

			ArrayList	alRects = new ArrayList();
			// Converted once and used to drop margin rectangles that lie outside the visible
			// preview area.
			Rectangle	rcPreview = ControlToAdornerWindow(Control.PreviewRectangle);

			for (int page = 0; page < Control.Pages.Count; page++)
			{
				if (Control.IsPageVisible(page))
				{
					RectangleF	rect1Doc;
					RectangleF	rect2Doc;
					RectangleF	rect3Doc;
					RectangleF	rect4Doc;

					Control.GetPageMargins(page, out rect1Doc, out rect2Doc, out rect3Doc, out rect4Doc);

					Rectangle	rect1Win;
					Rectangle	rect2Win;

					// Vertical uses the first and third margin rectangles from GetPageMargins;
					// otherwise the second and fourth are used.
					if ((_marginsType & HideMarginsFlags.Vertical) != 0)
					{
						rect1Win = Control.DocumentToClient(page, rect1Doc);
						rect2Win = Control.DocumentToClient(page, rect3Doc);
					}
					else
					{
						rect1Win = Control.DocumentToClient(page, rect2Doc);
						rect2Win = Control.DocumentToClient(page, rect4Doc);
					}

					rect1Win = ControlToAdornerWindow(rect1Win);
					rect2Win = ControlToAdornerWindow(rect2Win);

					// A zero-size margin, or a page margin scrolled out of the preview area, adds
					// no hit area.
					if (rect1Win.Width > 0 && rect1Win.Height > 0 &&
						rect1Win.IntersectsWith(rcPreview))
					{
						alRects.Add(rect1Win);
					}

					if (rect2Win.Width > 0 && rect2Win.Height > 0 &&
						rect2Win.IntersectsWith(rcPreview))
					{
						alRects.Add(rect2Win);
					}
				}
			}

			// With no visible pages or no surviving rectangles this is an empty array, not null.
			return (Rectangle[])alRects.ToArray(typeof(Rectangle));
		}

		protected override Rectangle	GetClipRect()
		{
			if (Control == null)
				return Rectangle.Empty;

			// Clipping to the preview rectangle keeps margin highlights from painting over
			// scrollbars or surrounding chrome.
			return ControlToAdornerWindow(Control.PreviewRectangle);
		}

		protected override PopupFloatie	MakeFloatie()
		{
			PopupFloatie	floatie = new PopupFloatie(this);
			ToolStripButton	btn = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneMargins);
			btn.ToolTipText = DesignStrings.PreviewPane.MarginsToolTip;
			btn.Click += new EventHandler(btnPreviewPaneMargins_Click);
			floatie.Items.Add(btn);

			return floatie;
		}

		private void	btnPreviewPaneMargins_Click(object sender, EventArgs e)
		{
			// A new form is created on each click and shown as a drop-down from the button that
			// raised the event.
			Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem,
				new PreviewPaneMarginsForm());
		}
	}
}
