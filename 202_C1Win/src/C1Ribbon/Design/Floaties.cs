/*
 * Provides the design-time adorners and floating toolbars for editing a ribbon control. Each glyph
 * registers itself on a shared ServiceHolder in its constructor. The status glyph draws the
 * hovered item's text in a rounded box just below the view. The three hover glyphs keep a proposed
 * owner taken from the hover state and promote it to current in UpdateCurrent, invalidating both
 * the old and the new rectangles. BaseFloatieOwner implements IFloatieOwner for a popup floatie;
 * InitFloatie must run first, and subclasses supply the element, the position and the buttons,
 * while clipboard commands move elements as XML text under a custom clipboard format.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;

using C1.Util.Design.Floaties;

namespace C1.Win.C1Ribbon.Design
{
	/// <summary>
	/// Draws the status text in a rounded box and never claims the mouse. Bounds only grow across
	/// text changes, taking the larger of the old and new sizes, so a repaint of Bounds also covers
	/// a larger label drawn earlier.
	/// </summary>
	class StatusGlyph : System.Windows.Forms.Design.Behavior.Glyph
	{
		ServiceHolder _sh;
		string _text;
		Rectangle _rect;
		Rectangle _bounds;
		/// <summary>
		/// One centered format is used both to measure and to draw, so the measured box and the
		/// drawn text line up.
		/// </summary>
		static readonly StringFormat _sf;

		static StatusGlyph()
		{
			_sf = new StringFormat();
			_sf.Alignment = StringAlignment.Center;
			_sf.LineAlignment = StringAlignment.Center;
		}

		/// <summary>
		/// Holds the text last measured; measuring is skipped until Text differs from it.
		/// </summary>
		string _cachedText = String.Empty;

		/// <summary>
		/// After this runs, other code can reach the glyph through ServiceHolder.StatusGlyph.
		/// </summary>
		public StatusGlyph(ServiceHolder sh)
			: base(null)
		{
			_sh = sh;
			_sh.StatusGlyph = this;
		}

		/// <summary>
		/// Setting Text does not remeasure; the bounds refresh on the next UpdateBounds() or Paint.
		/// </summary>
		internal string Text
		{
			get { return _text; }
			set{ _text = value;	}
		}

		public override Rectangle Bounds
		{
			get { return _bounds; }
		}

		/// <summary>
		/// Adds 2 px to the measured size and places the box 2 px from the left and 3 px below the
		/// view's height, then shifts it into adorner coordinates. Example: text measured 80x15,
		/// view height 100, offset (10,20) gives _rect (12,123,82,17); for a C1StatusBar, X becomes
		/// 10.
		/// </summary>
		private void UpdateBounds(Graphics g)
		{
			SizeF s = g.MeasureString(_text, SystemFonts.MessageBoxFont, PointF.Empty, _sf);
			s.Width += 2;
			s.Height += 2;

			_rect = new Rectangle(2,
				_sh.XView.Height + 3,
				(int)s.Width, (int)s.Height);

			Point offset = _sh.ControlToAdornerOffset;
			_rect.X += offset.X;
			_rect.Y += offset.Y;
			if (_sh.RibbonControl is C1StatusBar)
			{
				_rect.X -= 2;
			}

			// Width and height never shrink, because each is the larger of the new and previous
			// values.
			_bounds = new Rectangle(_rect.X, _rect.Y,
				Math.Max(_rect.Width, _bounds.Width), Math.Max(_rect.Height, _bounds.Height));

			_cachedText = _text;
		}

		/// <summary>
		/// Measures with a temporary Graphics from XView only when the text is non-null and has
		/// changed; otherwise it returns the stored bounds unchanged.
		/// </summary>
		internal Rectangle UpdateBounds()
		{
			if (_text != null && _text != _cachedText)
			{
				using (Graphics g = _sh.XView.CreateGraphics())
				{
					UpdateBounds(g);
				}
			}
			return _bounds;
		}

		public override void Paint(PaintEventArgs pe)
		{
			IRibbonDesigner designer = _sh.RibbonDesigner;
			// Skips drawing when there is no text, when floatie help is hidden and the cursor is
			// outside the control, or when the smart designer is off or a floatie form, drop-down
			// or in-place form is showing, so the label never covers those.
			if (_text == null
				|| (!_sh.FloatieHelpVisible && !_sh.IsCursorInControl())
				|| (!ServiceHolder.EnableSmartDesigner || designer.FloatieFormShown || designer.DropDownVisible || designer.InplaceFormVisible))
			{
				return;
			}

			Graphics g = pe.Graphics;
			// Paint can remeasure with its own Graphics, so a Text change is still drawn at the
			// right size even if UpdateBounds() was not called.
			if (_text != _cachedText)
			{
				UpdateBounds(g);
			}

			DrawRoundRectangle(g, SystemBrushes.Info, SystemPens.Highlight, _rect, 2);
			g.DrawString(_text, SystemFonts.MessageBoxFont, SystemBrushes.ControlText, _rect, _sf);
		}

		/// <summary>
		/// Builds a closed outline of four quarter-circle arcs of radius r joined by straight
		/// edges, then fills it and outlines it with antialiasing. Passing a null brush or pen
		/// skips that step, and the caller's smoothing mode is restored afterwards.
		/// </summary>
		static void DrawRoundRectangle(Graphics g, Brush brush, Pen pen, Rectangle rect, int r)
		{
			using (GraphicsPath gp = new GraphicsPath())
			{
				// d is the side of each arc's bounding square; with r = 2, every corner arc sits
				// in a 4x4 square.
				int d = r * 2;
				gp.AddArc(rect.Left, rect.Top, d, d, 180, 90);
				gp.AddLine(rect.Left + r, rect.Top, rect.Right - r, rect.Top);
				gp.AddArc(rect.Right - d, rect.Top, d, d, 270, 90);
				gp.AddLine(rect.Right, rect.Top + r, rect.Right, rect.Bottom - r);
				gp.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
				gp.AddLine(rect.Right - r, rect.Bottom, rect.Left + r, rect.Bottom);
				gp.AddArc(rect.Left, rect.Bottom - d, d, d, 90, 90);
				gp.AddLine(rect.Left, rect.Bottom - r, rect.Left, rect.Top + r);

				SmoothingMode bak = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				if (brush != null)
				{
					g.FillPath(brush, gp);
				}
				if (pen != null)
				{
					g.DrawPath(pen, gp);
				}
				g.SmoothingMode = bak;
			}
		}

		/// <summary>
		/// Returning null lets mouse input pass through to the designer.
		/// </summary>
		public override Cursor GetHitTest(Point p)
		{
			return null;
		}
	}

	/// <summary>
	/// Marks the toggle group that owns the hovered item in two steps. SelectionUpdated only
	/// records a proposal, and UpdateCurrent later makes it current and repaints.
	/// </summary>
	class ToggleGroupGlyph : System.Windows.Forms.Design.Behavior.Glyph
	{
		ServiceHolder _sh;
		RibbonToggleGroup _proposed;
		RibbonToggleGroup _current;
		Rectangle _rect = Rectangle.Empty;

		public ToggleGroupGlyph(ServiceHolder sh) : base(null)
		{
			_sh = sh;
			_sh.ToggleGroupGlyph = this;
		}

		internal RibbonToggleGroup Current
		{
			get
			{
				return _current;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				return _rect;
			}
		}

		/// <summary>
		/// A proposal exists only when an item is hovered in the inner hover state and its direct
		/// owner is a RibbonToggleGroup; otherwise the proposal is null. UpdateStayMoment runs only
		/// when the proposal actually changes.
		/// </summary>
		internal void SelectionUpdated()
		{
			RibbonToggleGroup c = null;
			if (_sh.Hovering != null && _sh.SelectionHoverInfo == HoverState.ShowInner)
			{
				c = _sh.Hovering.Owner as RibbonToggleGroup;
			}

			if (c != _proposed)
			{
				_proposed = c;
				_sh.UpdateStayMoment();
			}
		}

		internal void UpdateCurrent()
		{
			// The old rectangle is invalidated before it is replaced, so the previous glyph is
			// erased; a null current leaves an empty rectangle.
			if (_proposed != _current)
			{
				RibbonToggleGroup old = _current;
				_current = _proposed;

				if (old != null)
				{
					_sh.Invalidate(_rect);
				}

				if (_current == null)
				{
					_rect = Rectangle.Empty;
					return;
				}

				_rect = _sh.GetToggleGroupGlyphRect(_current, true);
				_sh.Invalidate(_rect);
			}
		}

		/// <summary>
		/// Nothing is drawn in drag mode, and the image is drawn only when its rectangle meets the
		/// clip area.
		/// </summary>
		public override void Paint(PaintEventArgs pe)
		{
			if (!_sh.DragMode)
			{
				Rectangle bounds = _rect;
				if (_current != null && bounds.IntersectsWith(pe.ClipRectangle))
				{
					pe.Graphics.DrawImage(ImageUtil.GroupGlyph, bounds);
				}
			}
		}

		public override Cursor GetHitTest(Point p)
		{
			return null;
		}
	}

	/// <summary>
	/// Follows the same propose-then-commit pattern as ToggleGroupGlyph, but for the toolbar that
	/// contains the hovered item.
	/// </summary>
	class ToolBarGlyph : System.Windows.Forms.Design.Behavior.Glyph
	{
		ServiceHolder _sh;
		RibbonToolBar _proposed;
		RibbonToolBar _current;
		Rectangle _rect = Rectangle.Empty;

		public ToolBarGlyph(ServiceHolder sh)
			: base(null)
		{
			_sh = sh;
			_sh.ToolBarGlyph = this;
		}

		internal RibbonToolBar Current
		{
			get { return _current; }
		}

		public override Rectangle Bounds
		{
			get { return _rect; }
		}

		internal void SelectionUpdated()
		{
			// Walks up at most two levels: the owner, then the owner's owner. Anything that is not
			// a RibbonToolBar at that point becomes null, so c is null or a RibbonToolBar when
			// cast below. Example: a button whose owner sits directly in a toolbar resolves to
			// that toolbar.
			IRibbonItem c = null;
			if (_sh.Hovering != null && _sh.SelectionHoverInfo == HoverState.ShowInner)
			{
				c = _sh.Hovering.Owner;
				if((c != null) && !(c is RibbonToolBar))
				{
					c = c.Owner;
					if (!(c is RibbonToolBar))
					{
						c = null;
					}
				}
			}

			if (c != _proposed)
			{
				_proposed = (RibbonToolBar)c;
				_sh.UpdateStayMoment();
			}
		}

		internal void UpdateCurrent()
		{
			// Erases the old glyph area, then computes and invalidates the new one. An empty
			// rectangle is used when no toolbar is current.
			if (_proposed != _current)
			{
				RibbonToolBar old = _current;
				_current = _proposed;

				if(old != null)
				{
					_sh.Invalidate(_rect);
				}

				if (_current == null)
				{
					_rect = Rectangle.Empty;
					return;
				}

				_rect = _sh.GetToolBarGlyphRect(_current, true);
				_sh.Invalidate(_rect);
			}
		}

		public override void Paint(PaintEventArgs pe)
		{
			if (!_sh.DragMode)
			{
				Rectangle bounds = _rect;
				if (_current != null && bounds.IntersectsWith(pe.ClipRectangle))
				{
					pe.Graphics.DrawImage(ImageUtil.GroupGlyph, bounds);
				}
			}
		}

		public override Cursor GetHitTest(Point p)
		{
			return null;
		}

	}

	/// <summary>
	/// Follows the same propose-then-commit pattern, for the RibbonTopToolBar that contains the
	/// hovered item.
	/// </summary>
	class TopToolBarGlyph : System.Windows.Forms.Design.Behavior.Glyph
	{
		ServiceHolder _sh;
		RibbonTopToolBar _proposed;
		RibbonTopToolBar _current;
		Rectangle _rect = Rectangle.Empty;

		public TopToolBarGlyph(ServiceHolder sh)
			: base(null)
		{
			_sh = sh;
			_sh.TopToolBarGlyph = this;
		}

		internal RibbonTopToolBar Current
		{
			get { return _current; }
		}

		public override Rectangle Bounds
		{
			get { return _rect; }
		}

		internal void SelectionUpdated()
		{
			// Uses the same two-level owner search as ToolBarGlyph, keeping only a
			// RibbonTopToolBar.
			IRibbonItem c = null;
			if (_sh.Hovering != null && _sh.SelectionHoverInfo == HoverState.ShowInner)
			{
				c = _sh.Hovering.Owner;
				if ((c != null) && !(c is RibbonTopToolBar))
				{
					c = c.Owner;
					if (!(c is RibbonTopToolBar))
					{
						c = null;
					}
				}
			}

			if (c != _proposed)
			{
				_proposed = (RibbonTopToolBar)c;
				_sh.UpdateStayMoment();
			}
		}

		internal void UpdateCurrent()
		{
			if (_proposed != _current)
			{
				RibbonTopToolBar old = _current;
				_current = _proposed;

				if (old != null)
				{
					_sh.Invalidate(_rect);
				}

				if (_current == null)
				{
					_rect = Rectangle.Empty;
					return;
				}

				_rect = _sh.GetTopToolBarGlyphRect(_current, true);
				_sh.Invalidate(_rect);
			}
		}

		public override void Paint(PaintEventArgs pe)
		{
			if (!_sh.DragMode)
			{
				Rectangle bounds = _rect;
				if (_current != null && bounds.IntersectsWith(pe.ClipRectangle))
				{
					pe.Graphics.DrawImage(ImageUtil.GroupGlyph, bounds);
				}
			}
		}

		public override Cursor GetHitTest(Point p)
		{
			return null;
		}

	}

	/// <summary>
	/// A floatie for the application menu. Copy, paste and delete all report false here, and the
	/// floatie offers three buttons that each open a settings form for the menu.
	/// </summary>
	class AppMenuFloatieOwner: BaseFloatieOwner
	{
		private RibbonApplicationMenu _appMenu;

		internal AppMenuFloatieOwner(RibbonApplicationMenu appMenu)
		{
			_appMenu = appMenu;
		}

		internal override C1.Framework.Element Element
		{
			get
			{
				return _appMenu.XRibbonElement;
			}
		}

		protected override bool CanCopyElement()
		{
			return false;
		}

		protected override bool CanPasteElement()
		{
			return false;
		}
		
		protected override bool CanDeleteElement()
		{
			return false;
		}

		/// <summary>
		/// Counts as inside only when the cursor is in the menu element, the menu is selected, and
		/// the cursor is not over any glyph.
		/// </summary>
		internal override bool IsCursorInsideElement()
		{
			return _sh.IsCursorInElement(_appMenu.XRibbonElement)
				&& _sh.IsSelected(_appMenu) && !_sh.IsCursorInSomeGlyph();
		}


		/// <summary>
		/// Places the floatie at the element's bottom-left corner, converted to screen coordinates.
		/// </summary>
		internal override Point GetFloatiePosition()
		{
			Rectangle rc = _sh.XView.GetBounds(_appMenu.XRibbonElement);
			return _sh.XView.PointToScreen(
				new Point(rc.X, rc.Y + rc.Height));
		}

		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);

			// Subscribes to HelpVisibleChanged so the status text follows the floatie's help
			// state.
			_floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			ToolStripButton btn = new ToolStripButton();
			btn.Image = ImageUtil.FloatieImage;
			btn.Click += new EventHandler(OnImageButtonClick);
			btn.ToolTipText = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.ChangeImage;
			_floatie.Items.Add(btn);

			btn = new ToolStripButton();
			btn.Image = ImageUtil.FloatieText;
			btn.Click += new EventHandler(OnTextButtonClick);
			btn.ToolTipText = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.TextSettings;
			_floatie.Items.Add(btn);

			btn = new ToolStripButton();
			btn.Image = ImageUtil.FloatieMisc;
			btn.Click += new EventHandler(OnMiscButtonClick);
			btn.ToolTipText = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(btn);
		}

		/// <summary>
		/// Each button passes itself as the anchor item to ShowFloatieForm, together with a new
		/// form bound to the menu.
		/// </summary>
		void OnImageButtonClick(object sender, EventArgs e)
		{
			BaseFloatieForm form = new ButtonImageFloatieForm(_appMenu);
			_sh.RibbonDesigner.ShowFloatieForm(
				_floatie, sender as ToolStripItem, form);
		}

		void OnTextButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(
				_floatie, sender as ToolStripItem, new TextFloatieForm(_appMenu));
		}
		void OnMiscButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(
				_floatie, sender as ToolStripItem, new MiscsFloatieForm(_appMenu));
		}
	}

	/// <summary>
	/// Shared base for floatie owners. _sh stays null until InitFloatie is called, so every member
	/// that uses it expects InitFloatie to have run first.
	/// </summary>
	abstract class BaseFloatieOwner : IFloatieOwner, IDisposable
	{
		/// <summary>
		/// Both CopyElement and PasteElement use this clipboard format name; clipboard data in any
		/// other format is ignored on paste.
		/// </summary>
		internal static readonly string C1RibbonFormat = "C1Ribbon Format";

		protected ServiceHolder _sh;
		protected ToolStripDropDownButton _actionsButton;

		protected PopupFloatie _floatie;

		/// <summary>
		/// These items exist only after AddClipboardCommands runs; cut, copy and paste stay null
		/// when only the delete button is requested.
		/// </summary>
		internal ToolStripMenuItem _cut;
		internal ToolStripMenuItem _copy;
		internal ToolStripMenuItem _paste;
		internal ToolStripMenuItem _del;

		internal abstract C1.Framework.Element Element { get; }
		internal abstract bool IsCursorInsideElement();
		internal abstract Point GetFloatiePosition();
		internal abstract void CreateFloatie();

		/// <summary>
		/// Nulls the floatie after disposing it, so a later InitFloatie builds a fresh one.
		/// </summary>
		public void Dispose()
		{
			if (_floatie != null)
			{
				_floatie.Dispose();
				_floatie = null;
			}
		}

		/// <summary>
		/// Builds the floatie once per owner; later calls only replace the holder. A zero popup
		/// delay shows the floatie without waiting.
		/// </summary>
		internal virtual void InitFloatie(ServiceHolder sh)
		{
			_sh = sh;
			if (_floatie == null)
			{
				CreateFloatie();

				_floatie.AutoPopupDelay = TimeSpan.Zero;
			}
		}

		/// <summary>
		/// Copies the floatie's help flag into the holder and, when help is shown, picks the status
		/// text. A status bar gets the left or right pane label, depending on which pane the pane
		/// glyph marks. A QAT group button gets its inner group's text, any other item gets its
		/// ToString, and the text is empty when nothing is hovered.
		/// </summary>
		internal void FloatieHelpVisibleChanged(object sender, EventArgs e)
		{
			_sh.FloatieHelpVisible = (sender as PopupFloatie).HelpVisible;
			if (_sh.FloatieHelpVisible)
			{
				IRibbonItem curr = _sh.Hovering;
				string text = string.Empty;
				if (curr is C1StatusBar)
				{
					if (!_sh.StatusBarPaneGlyph.CurrentIsRightPane)
					{
						text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.SbLeftPaneItems;
					}
					else
					{
						text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.SbRightPaneItems;
					}
				}
				else if (curr is RibbonQatGroupButton)
				{
					text = ((RibbonQatGroupButton)curr).InnerGroup.ToString();
				}
				else if (curr != null)
				{
					text = curr.ToString();
				}

				_sh.UpdateStatus(text);
			}
		}

		/// <summary>
		/// Needs _floatie already created, because the actions button is added to it. The delete
		/// item is always added, and it comes last.
		/// </summary>
		internal void AddClipboardCommands(bool deleteButtonOnly)
		{
			CreateActionsButton();

			if (!deleteButtonOnly)
			{
				// Cut
				_cut = new ToolStripMenuItem();
				_cut.Image = ImageUtil.CutAction;
				_cut.Click += new EventHandler(cutMenuItem_Click);
				_cut.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.Cut;
				_cut.ShortcutKeys = Keys.Control | Keys.X;
				_actionsButton.DropDown.Items.Add(_cut);

				// Copy
				_copy = new ToolStripMenuItem();
				_copy.Image = ImageUtil.CopyAction;
				_copy.Click += new EventHandler(copyMenuItem_Click);
				_copy.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.Copy;
				_copy.ShortcutKeys = Keys.Control | Keys.C;
				_actionsButton.DropDown.Items.Add(_copy);

				// Paste
				_paste = new ToolStripMenuItem();
				_paste.Image = ImageUtil.PasteAction;
				_paste.Click += new EventHandler(pasteMenuItem_Click);
				_paste.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.Paste;
				_paste.ShortcutKeys = Keys.Control | Keys.V;
				_actionsButton.DropDown.Items.Add(_paste);
			}

			// Del
			_del = new ToolStripMenuItem();
			_del.Image = ImageUtil.DeleteAction;
			_del.Click += new EventHandler(deleteMenuItem_Click);
			_del.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.Delete;
			_del.ShortcutKeys = Keys.Delete;
			_actionsButton.DropDown.Items.Add(_del);
		}

		protected void CreateActionsButton()
		{
			_actionsButton = new ToolStripDropDownButton();
			_actionsButton.Image = ImageUtil.FloatieActions;
			_actionsButton.DropDownOpening += new EventHandler(actionsButton_DropDownOpening);
			_actionsButton.DropDownClosed += new EventHandler(actionsButton_DropDownClosed);
			_actionsButton.ToolTipText = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.Actions;
			_floatie.Items.Add(_actionsButton);
		}

		void actionsButton_DropDownOpening(object sender, EventArgs e)
		{
			ActionDropDownOpening();
		}

		void actionsButton_DropDownClosed(object sender, EventArgs e)
		{
			ActionDropDownClosed();
		}

		/// <summary>
		/// Closes any open floatie form, then sets DropDownVisible, which StatusGlyph.Paint checks
		/// to hide the status label; closing the drop-down clears the flag.
		/// </summary>
		protected virtual void ActionDropDownOpening()
		{
			_sh.RibbonDesigner.CloseFloatieForm();

			_sh.RibbonDesigner.DropDownVisible = true;
		}

		protected virtual void ActionDropDownClosed()
		{
			_sh.RibbonDesigner.DropDownVisible = false;
		}

		/// <summary>
		/// Cut runs only if both copy and delete are allowed. Any exception is shown in a message
		/// box as a localized prefix plus the exception message, instead of being raised.
		/// </summary>
		void cutMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (CanCopyElement() && CanDeleteElement())
					CutElement();
			}
			catch (Exception ex)
			{
				MessageBox.Show(C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.CutFailed + ex.Message);
			}
		}

		void copyMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (CanCopyElement())
					CopyElement();
			}
			catch (Exception ex)
			{
				MessageBox.Show(C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.CopyFailed + ex.Message);
			}
		}

		void pasteMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (CanPasteElement())
					PasteElement();
			}
			catch (Exception ex)
			{
				MessageBox.Show(C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.PasteFailed + ex.Message);
			}
		}


		void deleteMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (CanDeleteElement())
					DeleteElement();
			}
			catch (Exception ex)
			{
				MessageBox.Show(C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.DeleteFailed + ex.Message);
			}
		}

		protected virtual bool CanCopyElement()
		{
			return true;
		}

		protected virtual bool CanPasteElement()
		{
			return true;
		}
		
		protected virtual bool CanDeleteElement()
		{
			return true;
		}

		/// <summary>
		/// Copying comes before deleting so the element is serialized while it still exists.
		/// </summary>
		protected virtual void CutElement()
		{
			CopyElement();
			DeleteElement();
		}

		/// <summary>
		/// Writes nothing by default, so the base copy places only an empty ribbon root on the
		/// clipboard.
		/// </summary>
		protected virtual void SaveElement(XmlTextWriter w)
		{
		}

		/// <summary>
		/// Wraps whatever SaveElement writes in a "ribbon" root and stores the resulting XML as a
		/// string under the custom format.
		/// </summary>
		protected virtual void CopyElement()
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter w = new XmlTextWriter(sw);

			w.WriteStartElement("ribbon");
			SaveElement(w);
			w.WriteEndElement();

			w.Close();

			Clipboard.SetData(C1RibbonFormat, sw.ToString());
		}

		/// <summary>
		/// Creates a new object named from the node's "id" value, or with an empty name if there is
		/// none. PasteElement ignores the returned object.
		/// </summary>
		protected virtual RibbonContextualTabGroup PasteTabGroup(XmlNode nd)
		{
			return new RibbonContextualTabGroup()
			{
				Name = C1.Framework.XmlUtil.Read(nd, "id", String.Empty)
			};
		}

		protected virtual RibbonTab PasteTab(XmlNode nd)
		{
			return new RibbonTab()
			{
				Name = C1.Framework.XmlUtil.Read(nd, "id", String.Empty)
			};
		}

		protected virtual RibbonGroup PasteGroup(XmlNode nd)
		{
			return new RibbonGroup()
			{
				Name = C1.Framework.XmlUtil.Read(nd, "id", String.Empty)
			};
		}

		/// <summary>
		/// Builds the item from the node, with the ribbon control as context.
		/// </summary>
		protected virtual RibbonItem PasteItem(XmlNode nd)
		{
			return RibbonItem.Create(nd, _sh.RibbonControl);
		}

		protected virtual void PasteElement()
		{
			// Returns quietly when the clipboard lacks the format or holds an empty string. The
			// document's XmlResolver is set to null, so external resources are not resolved while
			// loading.
			if (!Clipboard.ContainsData(C1RibbonFormat))
				return;

			string xml = Clipboard.GetData(C1RibbonFormat) as string;
			if (String.IsNullOrEmpty(xml))
				return;

			StringReader sr = new StringReader(xml);
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(sr);

			XmlNode rt = doc.SelectSingleNode("ribbon");
			string type = C1.Framework.XmlUtil.Read(rt, "element", String.Empty);
			// Only the first element child is handled, and the root's "element" value selects the
			// handler; an unknown type does nothing. Whitespace and other non-element nodes are
			// skipped. The control is updated afterwards in every case that reaches this point.
			foreach (XmlNode nd in rt.ChildNodes)
			{
				if (nd.NodeType == XmlNodeType.Element)
				{
					if (type == "Item")
					{
						PasteItem(nd);
					}
					else if (type == "Group")
					{
						PasteGroup(nd);
					}
					else if (type == "Tab")
					{
						PasteTab(nd);
					}
					else if (type == "TabGroup")
					{
						PasteTabGroup(nd);
					}
					
					break;
				}
			}
			_sh.RibbonControl.Update(true, true);
		}

		protected virtual void DeleteElement()
		{
		}
 
		#region IFloatieOwner Members
		/// <summary>
		/// The floatie attaches to the designer view.
		/// </summary>
		Control C1.Util.Design.Floaties.IFloatieOwner.Control
		{
			get { return _sh.XView; }
		}

		bool C1.Util.Design.Floaties.IFloatieOwner.ControlSelected
		{
			// False when the smart designer is off, or when an in-place form, drag mode or a menu
			// is active. For an element hosted in a drop-down form, the result follows that form's
			// visibility; otherwise it is true.
			get
			{
				bool bSelected = false;
				if (ServiceHolder.EnableSmartDesigner
					&& !_sh.RibbonDesigner.InplaceFormVisible && !_sh.DragMode && !_sh.MenuVisible)
				{
					XRibbonElement ribbonElement = Element as XRibbonElement;
					if (ribbonElement != null && ribbonElement.HostDropDownForm != null)
					{
						bSelected = ribbonElement.HostDropDownForm.Visible;
					}
					else
					{
						bSelected = true;
					}
				}

				return bSelected;
			}
		}

		Form C1.Util.Design.Floaties.IFloatieOwner.OwnerForm
		{
			get { return (_sh.XView as Control).FindForm(); }
		}

		IDesignerEventService C1.Util.Design.Floaties.IFloatieOwner.DesignerEventService
		{
			get { return _sh.EventService; }
		}

		bool C1.Util.Design.Floaties.IFloatieOwner.InsideOwner
		{
			get { return IsCursorInsideElement(); }
		}

		Point C1.Util.Design.Floaties.IFloatieOwner.Position
		{
			get { return GetFloatiePosition(); }
		}

		/// <summary>
		/// The floatie is always fully opaque.
		/// </summary>
		double C1.Util.Design.Floaties.IFloatieOwner.Opacity
		{
			get { return 1; }
		}

		void C1.Util.Design.Floaties.IFloatieOwner.OnFloatieShowing()
		{
			FloatieShowing();
		}

		void C1.Util.Design.Floaties.IFloatieOwner.OnFloatieHidden()
		{
			FloatieHidden();
		}

		/// <summary>
		/// Hides the designer's main floatie when this one appears, so the two are not shown
		/// together.
		/// </summary>
		protected virtual void FloatieShowing()
		{
			_sh.RibbonDesigner.HideMainFloatie();
		}

		protected virtual void FloatieHidden()
		{
		}

		/// <summary>
		/// Help is turned off while a floatie form is shown and back on afterwards; both methods do
		/// nothing when no floatie exists yet.
		/// </summary>
		internal void BeforeShowFloatieForm()
		{
			if (_floatie != null)
			{
				_floatie.ShowHelp = false;
			}
		}

		internal void AfterHideFloatieForm()
		{
			if (_floatie != null)
			{
				_floatie.ShowHelp = true;
			}
		}
		#endregion
	}
}
