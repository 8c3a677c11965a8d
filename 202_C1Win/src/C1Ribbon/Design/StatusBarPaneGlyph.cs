/*
 * Shows which status bar pane, left or right, the hovered item belongs to by painting a glyph over
 * that pane on the behavior overlay. SelectionUpdated computes a proposed pane and calls
 * UpdateStayMoment when the proposal changes. UpdateCurrent later adopts the proposal and repaints
 * the old and new areas. Painting stops during drag mode, and hit testing returns null.
 */
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon.Design
{
	internal class StatusBarPaneGlyph : Glyph
	{
		private ServiceHolder _sh;
		private bool _proposedExist;
		private bool _proposedIsRightPane;
		private bool _currentExist;
		private bool _currentIsRightPane;
		private Rectangle _rect = Rectangle.Empty;

		public StatusBarPaneGlyph(ServiceHolder sh) : base(null)
		{
			_sh = sh;
			// Registers itself so other designer code reaches it through the ServiceHolder.
			_sh.StatusBarPaneGlyph = this;
		}

		#region Properties
		internal bool CurrentExist
		{
			get
			{
				return _currentExist;
			}
		}

		internal bool CurrentIsRightPane
		{
			get
			{
				return _currentIsRightPane;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				return _rect;
			}
		}
		#endregion

		#region Methods
		#region internal methods

		internal void SelectionUpdated()
		{
			bool exist = false;
			bool isRightPane = false;
			if (_sh.Hovering is C1StatusBar)
			{
				if (_sh.SelectionHoverInfo == SelectionHoverInfo.LeftPane)
				{
					exist = true;
					isRightPane = false;
				}
				else if (_sh.SelectionHoverInfo == SelectionHoverInfo.RightPane)
				{
					exist = true;
					isRightPane = true;
				}
			}
			else if (_sh.Hovering != null)
			{
				IRibbonItem ri = _sh.Hovering;
				IRibbonItem ir = ri.Owner;
				// Climbs owners until the status bar; ri ends as the item placed directly in a
				// pane, such as a toolbar that holds the hovered button.
				while (ir != null && !(ir is C1StatusBar))
				{
					ri = ir;
					ir = ri.Owner;
				}
				if (ir != null)
				{
					C1StatusBar sb = (C1StatusBar)ir;
					if (sb.LeftPaneItems.IndexOfRef((RibbonItem)ri) >= 0)
					{
						exist = true;
						isRightPane = false;
					}
					else if (sb.RightPaneItems.IndexOfRef((RibbonItem)ri) >= 0)
					{
						exist = true;
						isRightPane = true;
					}
				}
			}

			// The stay moment restarts only when the proposal changes.
			if (exist != _proposedExist
				|| isRightPane != _proposedIsRightPane)
			{
				_proposedExist = exist;
				_proposedIsRightPane = isRightPane;
				_sh.UpdateStayMoment();
			}
		}

		internal void UpdateCurrent()
		{
			if (_currentExist != _proposedExist || _currentIsRightPane != _proposedIsRightPane)
			{
				bool oldExist = _currentExist;
				_currentExist = _proposedExist;
				_currentIsRightPane = _proposedIsRightPane;
				// The old area is repainted before the rectangle is replaced.
				if (oldExist)
					_sh.Invalidate(_rect);
				if (!_currentExist)
				{
					_rect = Rectangle.Empty;
				}
				else
				{
					_rect = _sh.GetStatusBarPaneGlyphRect(_currentIsRightPane, true);
					_sh.Invalidate(_rect);
				}
			}
		}
		#endregion

		#region paint on behavior service overlay
		public override void Paint(PaintEventArgs pe)
		{
			if (!_sh.DragMode)
			{
				Rectangle myRect = _rect;
				if (_currentExist && myRect.IntersectsWith(pe.ClipRectangle))
				{
					pe.Graphics.DrawImage(ImageUtil.GroupGlyph, myRect);
					return;
				}
			}
		}
		#endregion

		#region hit test
		public override Cursor GetHitTest(Point p)
		{
			return null;
		}
		#endregion
		#endregion
	}
}
