/*
 * Partial code for an abstract grid control that builds its named display styles, rebinds loaded
 * state, computes the data area below the caption, and routes focus, keys, mouse, window messages
 * and split resizing to the view collection. For a new instance, initializeStyles builds the style
 * tree; after loading, Attach rebinds splits, views, styles and columns and re-reads each style
 * field by name. Size and font changes go through UpdateLayout to ComputeViewSize, which
 * recomputes m_dataRect and gives the views both the old and the new rectangle. The echo methods
 * set _echo, so forwarded events run the base handlers but are not passed to the views a second
 * time. Split resizing uses reversible lines: begin clips the cursor and draws, continue erases
 * and redraws, and end erases and applies the widths.
 */
using C1.Framework;
using C1.Util;
using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid.Util;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Resources;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Linq;

namespace C1.Win.TrueDBGrid.BaseGrid
{
	#region Frame

	public abstract partial class Frame : Control, ISupportInitialize
	{
		/// <summary>
		/// The caption, even/odd row and row selector styles get their own handlers, and the rest
		/// share OnNormalStyleChanged. This list must match removeStyleListeners entry for entry,
		/// or a handler stays on a replaced style or is attached twice.
		/// </summary>
		private void addStyleListeners()
		{
			m_styleNormal.StyleChanged += OnNormalStyleChanged;
			m_styleHeading.StyleChanged += OnNormalStyleChanged;
			m_styleCaption.StyleChanged += OnCaptionStyleChanged;
			m_styleEvenRow.StyleChanged += OnAlternatingStyleChanged;
			m_styleOddRow.StyleChanged += OnAlternatingStyleChanged;
			m_styleRecordSelector.StyleChanged += OnNormalStyleChanged;
			m_styleGroup.StyleChanged += OnNormalStyleChanged;
			m_styleFooter.StyleChanged += OnNormalStyleChanged;
			m_styleFilterBar.StyleChanged += OnNormalStyleChanged;
			m_styleFilterWatermark.StyleChanged += OnNormalStyleChanged;
			m_styleRowSelector.StyleChanged += OnRowSelectorStyleChanged;
			m_styleColumnSelector.StyleChanged += OnNormalStyleChanged;
			m_styleHeadingHot.StyleChanged += OnNormalStyleChanged;
		}

		/// <summary>
		/// Attach calls this before it replaces the style fields, so the old style objects lose
		/// these handlers. The Inactive, Selected, Editor and HighlightRow styles are never
		/// subscribed in either method.
		/// </summary>
		private void removeStyleListeners()
		{
			m_styleNormal.StyleChanged -= OnNormalStyleChanged;
			m_styleHeading.StyleChanged -= OnNormalStyleChanged;
			m_styleCaption.StyleChanged -= OnCaptionStyleChanged;
			m_styleEvenRow.StyleChanged -= OnAlternatingStyleChanged;
			m_styleOddRow.StyleChanged -= OnAlternatingStyleChanged;
			m_styleRecordSelector.StyleChanged -= OnNormalStyleChanged;
			m_styleGroup.StyleChanged -= OnNormalStyleChanged;
			m_styleFooter.StyleChanged -= OnNormalStyleChanged;
			m_styleFilterBar.StyleChanged -= OnNormalStyleChanged;
			m_styleFilterWatermark.StyleChanged -= OnNormalStyleChanged;
			m_styleRowSelector.StyleChanged -= OnRowSelectorStyleChanged;
			m_styleColumnSelector.StyleChanged -= OnNormalStyleChanged;
			m_styleHeadingHot.StyleChanged -= OnNormalStyleChanged;
		}

		/// <summary>
		/// Each style inherits from the style passed to Style.AddStyle, so a property that Group
		/// leaves unset resolves through Caption and Heading to Normal. Every style is registered
		/// before makeBuiltIn runs. Listeners are attached only at the end, so the default
		/// assignments below do not reach the change handlers.
		/// </summary>
		protected virtual void initializeStyles()
		{
			m_styleNormal = new Style(AddStyle("Normal"), this);
			m_styleHeading = Style.AddStyle("Heading", m_styleNormal);
			m_styleFooter = Style.AddStyle("Footer", m_styleHeading);
			m_styleCaption = Style.AddStyle("Caption", m_styleHeading);
			m_styleInactive = Style.AddStyle("Inactive", m_styleHeading);
			m_styleSelected = Style.AddStyle("Selected", m_styleNormal);
			m_styleEditor = Style.AddStyle("Editor", m_styleNormal);
			m_styleHighLightRow = Style.AddStyle("HighlightRow", m_styleNormal);
			m_styleEvenRow = Style.AddStyle("EvenRow", m_styleNormal);
			m_styleOddRow = Style.AddStyle("OddRow", m_styleNormal);
			m_styleRecordSelector = Style.AddStyle("RecordSelector", m_styleHeading);
			m_styleFilterBar = Style.AddStyle("FilterBar", m_styleNormal);
			m_styleFilterWatermark = Style.AddStyle("FilterWatermark", m_styleFilterBar);
			m_styleGroup = Style.AddStyle("Group", m_styleCaption);
			// RowSelector inherits from RecordSelector, so it gets the centred background picture
			// set below unless it overrides it.
			m_styleRowSelector = Style.AddStyle("RowSelector", m_styleRecordSelector);
			m_styleColumnSelector = Style.AddStyle("ColumnSelector", m_styleHeading);
			m_styleHeadingHot = Style.AddStyle("HeadingHot", m_styleHeading);

			m_namedStyles.Add(m_styleNormal);
			m_namedStyles.Add(m_styleHeading);
			m_namedStyles.Add(m_styleFooter);
			m_namedStyles.Add(m_styleCaption);
			m_namedStyles.Add(m_styleInactive);
			m_namedStyles.Add(m_styleSelected);
			m_namedStyles.Add(m_styleEditor);
			m_namedStyles.Add(m_styleHighLightRow);
			m_namedStyles.Add(m_styleEvenRow);
			m_namedStyles.Add(m_styleOddRow);
			m_namedStyles.Add(m_styleRecordSelector);
			m_namedStyles.Add(m_styleFilterBar);
			m_namedStyles.Add(m_styleFilterWatermark);
			m_namedStyles.Add(m_styleGroup);
			m_namedStyles.Add(m_styleRowSelector);
			m_namedStyles.Add(m_styleColumnSelector);
			m_namedStyles.Add(m_styleHeadingHot);
			// This runs once every style is in m_namedStyles; Attach keeps the same order.
			makeBuiltIn();

			m_styleCaption.HorizontalAlignment = AlignHorzEnum.Center;
			m_styleInactive.BackColor = Color.FromKnownColor(KnownColor.InactiveCaption);
			m_styleInactive.ForeColor = Color.FromKnownColor(KnownColor.InactiveCaptionText);
			// These heading borders also reach Footer, Caption, Inactive, RecordSelector,
			// ColumnSelector and HeadingHot through inheritance. Group, which is under Caption,
			// sets BorderTypeEnum.None below.
			m_styleHeading.Borders.BorderType = BorderTypeEnum.Flat;
			m_styleHeading.Borders.Left = 0;
			m_styleHeading.Borders.Top = 0;
			m_styleHeading.Borders.Bottom = 1;
			m_styleHeading.Borders.Right = 1;
			m_styleHeading.BackColor = SystemColors.Control;
			m_styleHeading.ForeColor = SystemColors.ControlText;
			m_styleHeading.VerticalAlignment = AlignVertEnum.Center;
			m_styleHeading.Wrap = TextWrapping.WrapWithOverflow;
			m_styleSelected.BackColor = Color.FromKnownColor(KnownColor.Highlight);
			m_styleSelected.ForeColor = Color.FromKnownColor(KnownColor.HighlightText);
			m_styleHighLightRow.BackColor = Color.FromKnownColor(KnownColor.Highlight);
			m_styleHighLightRow.ForeColor = Color.FromKnownColor(KnownColor.HighlightText);
			m_styleRecordSelector.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Center;
			m_styleEvenRow.BackColor = Color.Aqua;

			m_styleGroup.VerticalAlignment = AlignVertEnum.Center;
			m_styleGroup.BackColor = SystemColors.ControlDark;
			m_styleGroup.Borders.BorderType = BorderTypeEnum.None;
			m_styleFilterWatermark.BackColor = SystemColors.Info;
			m_styleFilterWatermark.ForeColor = SystemColors.InfoText;
			addStyleListeners();
		}

		/// <summary>
		/// Listeners come off first so that the style objects being replaced stop calling this
		/// control. The split owner is set before the views receive the splits. ResetCurrentView
		/// reads m_splits[0], so at least one split must exist.
		/// </summary>
		internal virtual void Attach()
		{
			removeStyleListeners();
			m_splits.m_owner = this;
			m_views.m_splits = m_splits;
			m_views.ResetCurrentView(m_splits[0]);
			m_namedStyles.Attach(this);

			// for backwards compatability, if new Style doesn't exist, create it
			if (m_namedStyles["FilterWatermark"] == null)
			{
				// The FilterBar field is re-read from the loaded collection first, so the new
				// watermark inherits from the loaded FilterBar and not from the one
				// initializeStyles built.
				m_styleFilterBar = m_namedStyles["FilterBar"];
				m_styleFilterWatermark = Style.AddStyle("FilterWatermark", m_styleFilterBar);
				m_namedStyles.Add(m_styleFilterWatermark);
				m_styleFilterWatermark.BackColor = SystemColors.Info;
				m_styleFilterWatermark.ForeColor = SystemColors.InfoText;
			}

			// don't lose current definition of RowSelector
			if (m_styles.HasStyle("RowSelector") && m_styles.GetStyle("RowSelector").m_Atts.Count > 0)
			{
				m_styleRowSelector.IsDefault = false;
			}
			// don't lose current definition of ColumnSelector
			if (m_styles.HasStyle("ColumnSelector") && m_styles.GetStyle("ColumnSelector").m_Atts.Count > 0)
			{
				m_styleColumnSelector.IsDefault = false;
			}
			// don't lose current definition of HeadingHot
			if (m_styles.HasStyle("HeadingHot") && m_styles.GetStyle("HeadingHot").m_Atts.Count > 0)
			{
				m_styleHeadingHot.IsDefault = false;
			}

			// Each split view is attached before the style fields below are read again by name.
			foreach (View v in m_splits)
				v.Attach(this);

			// The loaded collection can hold different objects from those initializeStyles
			// created, so every field is fetched by name. The listeners added further down bind to
			// these objects.
			m_styleNormal = m_namedStyles["Normal"];
			m_styleHeading = m_namedStyles["Heading"];
			m_styleFooter = m_namedStyles["Footer"];
			m_styleCaption = m_namedStyles["Caption"];
			m_styleInactive = m_namedStyles["Inactive"];
			m_styleSelected = m_namedStyles["Selected"];
			m_styleEditor = m_namedStyles["Editor"];
			m_styleHighLightRow = m_namedStyles["HighlightRow"];
			m_styleEvenRow = m_namedStyles["EvenRow"];
			m_styleOddRow = m_namedStyles["OddRow"];
			m_styleRecordSelector = m_namedStyles["RecordSelector"];
			m_styleFilterBar = m_namedStyles["FilterBar"];
			m_styleFilterWatermark = m_namedStyles["FilterWatermark"];
			m_styleGroup = m_namedStyles["Group"];
			m_styleRowSelector = m_namedStyles["RowSelector"];
			m_styleColumnSelector = m_namedStyles["ColumnSelector"];
			m_styleHeadingHot = m_namedStyles["HeadingHot"];
			makeBuiltIn();
			m_gridColumns.m_owner = this;
			foreach (C1DataColumn dc in m_gridColumns)
				AttachDataColumn(dc);
			addStyleListeners();
			// RTL is set on the base style so that every style inherits it.
			m_styles.GetBaseStyle().SetAttribute(AttributeFlags.RTL, IsRTL);

			m_views.OnSizeChanged();
			Invalidate();
		}

		/// <summary>
		/// Subscribes three column events and switches combo mode on when the presentation is
		/// ComboBox or SortedComboBox and combo is not already on. DetachDataColumn undoes this.
		/// </summary>
		internal void AttachDataColumn(C1DataColumn dc)
		{
			dc.m_owner = this;
			dc.DataColumnChanged += OnDataColumnChanged;
			dc.ExpressionChanged += OnDataColumnExpressionChanged;
			dc.FooterExpressionChanged += OnDataColumnFooterExpressionChanged;
			if (!dc.IsCombo)
			{
				if (dc.ValueItems.Presentation == PresentationEnum.ComboBox ||
					dc.ValueItems.Presentation == PresentationEnum.SortedComboBox)
					dc.setCombo(true);
			}
		}
		/// <summary>
		/// Combo mode is switched off whenever it is on, whether or not AttachDataColumn set it.
		/// The column's m_owner is left as it is.
		/// </summary>
		internal void DetachDataColumn(C1DataColumn dc)
		{
			dc.DataColumnChanged -= OnDataColumnChanged;
			dc.ExpressionChanged -= OnDataColumnExpressionChanged;
			dc.FooterExpressionChanged -= OnDataColumnFooterExpressionChanged;
			if (dc.IsCombo)
			{
				dc.setCombo(false);
			}
		}

		/// <summary>
		/// The views receive the previous and the new data rectangle. On the first call
		/// m_oldDataRect is empty, so the whole data area goes to the current view. In design mode
		/// this runs even when the client area has zero width or height. At run time it returns
		/// first in that case. m_oldDataRect is updated afterwards so the next call treats this
		/// size as the old one.
		/// </summary>
		internal void ComputeViewSize()
		{
			Rectangle r = ClientRectangle;
			if (DesignMode)
			{
				calcDataArea();
				if (m_oldDataRect.IsEmpty) m_views.CurrentView.ClientRect = m_dataRect;
				m_views.ComputeViewSize(m_oldDataRect, m_dataRect);
				m_oldDataRect = m_dataRect;
				ComputeSize();
				Invalidate();
				return;
			}
			if (r.Width <= 0 || r.Height <= 0) return;
			calcDataArea();
			if (m_oldDataRect.IsEmpty) m_views.CurrentView.ClientRect = m_dataRect;
			m_views.ComputeViewSize(m_oldDataRect, m_dataRect);
			m_oldDataRect = m_dataRect;
			ComputeSize();
			Invalidate();
		}

		/// <summary>
		/// This is the top strip of the client area, with zero height when there is no caption.
		/// Example: a 400x300 client with caption height 20 gives (0,0,400,20).
		/// </summary>
		internal Rectangle CaptionArea
		{
			get
			{
				Rectangle r = ClientRectangle;

				r.Height = 0;
				if (_caption.Length > 0) r.Height = _captionHeight;

				return r;
			}
		}
		internal Rectangle DataRect
		{
			get
			{
				return m_dataRect;
			}
		}
		/// <summary>
		/// This is the client area minus the caption strip. Example: client (0,0,400,300) with
		/// caption height 20 gives a data area of (0,20,400,280).
		/// </summary>
		internal virtual void calcDataArea()
		{
			m_dataRect = ClientRectangle;

			if (_caption.Length > 0)
			{
				m_dataRect.Y +=(int)_captionHeight;
				m_dataRect.Height -= (int)_captionHeight;
			}
		}

		/// <summary>
		/// Skips the work while the client area has no width or height. Otherwise it recalculates
		/// the data area and notifies the views.
		/// </summary>
		internal void ComputeSize()
		{
			if (ClientRectangle.Height <= 0 || ClientRectangle.Width <= 0) return;
			calcDataArea();
			m_views.OnSizeChanged();
		}

		#region virtual functions

		/// <summary>
		/// UpdateLayout recomputes the view sizes and then moves the editor to match.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdateLayout();
		}
		protected override void OnResize(EventArgs e)
		{
			Rectangle r = ClientRectangle;
			base.OnResize(e);

			// The data source, when one is set, is told the bound control scrolled whenever the
			// grid resizes.
			if (m_C1DataSource != null)
				m_C1DataSource.BoundControlScrolled();
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
		}

		/// <summary>
		/// Editing ends first, then the RTL flag on the base style is updated and the layout is
		/// recomputed. The handle is recreated and the row selector resources are reloaded last.
		/// </summary>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);

			m_views.CurrentView.ExitEdit();
			m_styles.GetBaseStyle().SetAttribute(AttributeFlags.RTL, IsRTL);
			UpdateLayout();
			RecreateHandle();
			ReloadResources();
		}

		private void ReloadResources()
		{
			LoadRowSelectorResource();
		}
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// Normal is the root of the style tree, so the font reaches every style that does not
			// set its own.
			m_styleNormal.Font = this.Font;
			UpdateLayout();
			Invalidate();
		}

		/// <summary>
		/// Marks the grid unfocused. When m_allowUpdateOnBlur is set, the result of
		/// updateCurrentRow(false) decides whether the views get OnLeave.
		/// </summary>
		private void _leave()
		{
			bool raiseLeave = true;
			m_hasFocus = false;
			if (m_allowUpdateOnBlur)
				raiseLeave = updateCurrentRow(false);
			if (raiseLeave)
				m_views.OnLeave();
		}

		protected override void OnLeave(EventArgs e)
		{
			// With CausesValidation on, _leave runs from OnValidating instead, and only when
			// validation is not cancelled. Either path runs it once per leave.
			if (!CausesValidation)
				_leave();
			base.OnLeave(e);
			Invalidate();
		}
		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			base.OnValidating(e);
			if (!e.Cancel)
				_leave();
			// Resetting the flag from Focused keeps it true when cancelled validation keeps focus
			// here.
			m_hasFocus = Focused;
		}

		/// <summary>
		/// Cell tips are hidden and any sizing is cancelled in every case. m_hasFocus follows
		/// ContainsFocus, so it stays true when focus moves to a child editor.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			// if we are still in control, ignore event
			if (!ContainsFocus) base.OnLostFocus(e);
			HideCellTips();
			m_cellTipPoint = Point.Empty;
			m_views.cancelSizing();
			m_hasFocus = ContainsFocus;
		}
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// The current view gets OnEnter only when the grid was not already marked focused. A
			// return from a child, which keeps m_hasFocus true, does not enter it a second time.
			if (!m_hasFocus) m_views.CurrentView.OnEnter();
			m_hasFocus = true;
		}
		protected override void OnEnter(EventArgs e)
		{
			// The guard makes a nested OnEnter call, made while one is still running, do nothing.
			// The flag is cleared on the way out.
			if (!_onEnter)
			{
				_onEnter = true;
				m_hasFocus = true;
				base.OnEnter(e);
				m_views.CurrentView.OnEnter();
				Invalidate();
			}
			_onEnter = false;
		}

		/// <summary>
		/// Walks the tab order outward from this grid. Inside each parent it looks for a focusable
		/// control that is neither the grid nor one of its direct children, and it climbs to the
		/// next parent when GetNextControl returns null. At the form level it starts from the
		/// form's ActiveControl. It returns null when the search wraps back to the grid.
		/// </summary>
		internal System.Windows.Forms.Control GetNextTabControl(bool forward)
		{
			// Need to give Control.FindForm() consideration for
			// owning the msgForm because it will recursively loop
			// back to the parent. Thus, if you are at a TextBox in
			// the msgForm, you will end up traversing all controls
			// in the base form, not the msgForm.

			bool done = false;
			Form fnd = FindForm();
			Control begin = this;
			Control next = begin;
			Control temp;
			Control parent = this.Parent;

			while (parent != fnd && !done)
			{
				do
				{
					next = parent.GetNextControl(next, forward);
					// The loop stops on the starting control, on null, or on a visible, enabled
					// tab stop that is not the grid or a direct child of it.
					if ((next == begin) || (next == null) || (next != this && next.Parent != this && next.TabStop && next.Enabled && next.Visible))
						done = true;
				}
				while (!done);

				// Null means the end of this container's order, so the search restarts from the
				// container inside its own parent.
				if (next == null)
				{
					begin = parent;
					next = begin;
					parent = parent.Parent;
					done = false;
				}
			}

			// When the form is reached without a match, the search starts from the form's active
			// control.
			if ((parent == fnd) && !done)
			{
				begin = fnd.ActiveControl;
				next = begin;
			}

			while (!done)
			{
				next = fnd.GetNextControl(next, forward);
				if ((next == begin) || (next != this && next != null && next.TabStop && next.Enabled && next.Visible))
					done = true;

				// If you are shift tabbing and landed on a control that
				// has multiple children, we want to bounce backward to the
				// child control. This works around the issue where the
				// child has to tab twice to navigate through all of its own
				// controls.
				if (done && !forward && next != begin && next.Controls.Count > 1)
				{
					while (next.Controls.Count > 1)
					{
						done = false;
						temp = next;
						do
						{
							temp = next.GetNextControl(temp, forward);
							if ((temp == null) || (temp != null && temp.TabStop && temp.Enabled && temp.Visible)) done = true;
						}
						while (!done);
						if (temp != null) next = temp;
						else break;
					}
				}
			}
			// On a wrap to a control other than the grid, the search goes down to that control's
			// first focusable child. On a wrap to the grid itself there is no other target, so the
			// result is null.
			if (next == begin)
			{
				if (next != this)
				{
					done = false;
					temp = next;
					do
					{
						temp = next.GetNextControl(temp, forward);

						if ((temp == null) || (temp != this && temp != null && temp.TabStop && temp.Enabled && temp.Visible))
							done = true;
					} while (!done);
					next = temp;
				}
				else
					next = null;
			}
			return next;
		}

		/// <summary>
		/// Returns whether the grid keeps Tab. ControlNavigation never keeps it. ColumnNavigation
		/// lets it go only at an edge: Shift+Tab on the first column with no previous split, or Tab
		/// on the last column with no next split. Any other action keeps the default of true.
		/// </summary>
		internal bool tabKeyHandled(bool shift)
		{
			bool handled = true;

			switch (m_tabAction)
			{
				case TabActionEnum.ControlNavigation:
					handled = false;
					break;
				case TabActionEnum.ColumnNavigation:
					if (shift)
					{
						if ((m_views.CurrentView.m_currentColumn == m_views.CurrentView.nextColumn(0))
							&& (m_views.tabPrevSplit(m_views.CurrentView) == null))
						{
							handled = false;
						}
					}
					else
					{
						if ((m_views.CurrentView.m_currentColumn == m_views.CurrentView.PrevColumn(m_views.CurrentView.MaxCols - 1))
							&& (m_views.tabNextSplit(m_views.CurrentView) == null))
						{
							handled = false;
						}
					}
					break;
			}

			return handled;
		}

		/// <summary>
		/// Every character is treated as input, so KeyPress reaches the grid for all of them.
		/// </summary>
		protected override bool IsInputChar(char charCode)
		{
			return true;
		}

		/// <summary>
		/// Shift is read before the modifiers are stripped, because Tab needs the direction. After
		/// stripping, Ctrl+Up is handled like Up. Arrows follow m_allowArrows, and Enter counts as
		/// input only when the direction after Enter is not MoveNone.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			HideCellTips();

			bool res = false;
			bool shift = (keyData & Keys.Shift) != 0;
			keyData &= ~(Keys.Control | Keys.Alt | Keys.Shift);
			switch (keyData)
			{
				case Keys.Up: res = m_allowArrows; break;
				case Keys.PageDown: res = true; break;
				case Keys.Left: res = m_allowArrows; break;
				case Keys.PageUp: res = true; break;
				case Keys.Down: res = m_allowArrows; break;
				case Keys.Right: res = m_allowArrows; break;
				case Keys.F2: return true;
				case Keys.Tab: res = tabKeyHandled(shift); break;
				case Keys.Enter: res = (m_enterDirection != DirectionAfterEnterEnum.MoveNone); break;
				default: res = base.IsInputKey(keyData); break;
			}
			return res;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// RowColChangeRaised is cleared before each key that reaches the views.
			if (!_echo && !e.Handled)
			{
				RowColChangeRaised = false;
				m_views.OnKeyDown(e);
			}
		}

		/// <summary>
		/// With _echo set, the base handler raises the public event but the views do not receive
		/// the key. The same pattern holds for every echo method below.
		/// </summary>
		internal void echoKeyDown(KeyEventArgs e)
		{
			_echo = true;
			OnKeyDown(e);
			_echo = false;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!_echo && !e.Handled)
			{
				m_views.OnKeyPress(e);
			}
		}

		internal void echoKeyPress(KeyPressEventArgs e)
		{
			_echo = true;
			OnKeyPress(e);
			_echo = false;
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			if (!_echo && !e.Handled)
			{
				m_views.OnKeyUp(e);
			}
		}

		internal void echoKeyUp(KeyEventArgs e)
		{
			_echo = true;
			OnKeyUp(e);
			_echo = false;
		}

		internal void UpdateLayout()
		{
			ComputeViewSize();
			m_views.CurrentView.RepositionEditor();
		}
		internal void echoClick()
		{
			_echo = true;
			OnClick(System.EventArgs.Empty);
			_echo = false;
		}

		internal void echoDoubleClick()
		{
			_echo = true;
			OnDoubleClick(System.EventArgs.Empty);
			_echo = false;
		}

		internal void echoMouseMove(MouseEventArgs e)
		{
			_echo = true;
			OnMouseMove(e);
			_echo = false;
		}
		internal void echoMouseDown(MouseEventArgs e)
		{
			_echo = true;
			OnMouseDown(e);
			_echo = false;
		}

		internal void echoMouseUp(MouseEventArgs e)
		{
			_echo = true;
			OnMouseUp(e);
			_echo = false;
		}

		internal void echoMouseWheel(MouseEventArgs e)
		{
			_echo = true;
			OnMouseWheel(e);
			_echo = false;
		}

		/// <summary>
		/// Unlike echoMouseWheel this leaves _echo unset, so the wheel event still reaches the
		/// normal handling.
		/// </summary>
		internal void raiseMouseWheel(MouseEventArgs e)
		{
			OnMouseWheel(e);
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			// When a drag ends or is cancelled (any action other than Continue), every split stops
			// its cell selection.
			if (e.Action != DragAction.Continue)
				foreach (View v in m_splits)
					v.EndCellSelection();
			base.OnQueryContinueDrag(e);
		}

		#endregion

		#region WndProc

		/// <summary>
		/// WM_IME_CHAR sets _echo while the base class processes the message, so the key events it
		/// produces are not passed to the views again. The flag is cleared after base.WndProc.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			int msg = m.Msg;
			switch (msg)
			{
				case 0x031A: //WM_THEMECHANGED
					if (C1XpTheme.Available)
						themeChanged();
					break;
				case 0x0008: //WM_KILLFOCUS
					// if focus moves to the floating editor, just ignore
					IntPtr h = m.WParam;
					// When focus moves to the floating editor of a view that is editing, the
					// message is swallowed, so the base class never sees the focus loss.
					if (m_views.CurrentView != null && m_views.CurrentView.m_editActive && m_views.CurrentView.m_marquee == MarqueeEnum.FloatingEditor
						&& h == m_views.CurrentView.m_editor.control.Handle)
					{
						m.Result = IntPtr.Zero;
						return;
					}
					break;
				case 0x0286: //WM_IME_CHAR
					_echo = true;
					break;
				case 0x0083: //WM_NCCALCSIZE
					// The rectangle is shifted to the origin. Example: left 10, top 20, right 110,
					// bottom 70 becomes 0, 0, 100, 50.
					_lastNCRect = (C1.Util.Win.Win32.RECT)m.GetLParam(typeof(C1.Util.Win.Win32.RECT));
					_lastNCRect.Offset(-_lastNCRect.left, -_lastNCRect.top);
					break;
				case 0x0085: //WM_NCPAINT
					// A true result means the paint was fully handled, so the base class is
					// skipped.
					if (WmNcPaint(ref m))
						return;
					break;
			}
			base.WndProc(ref m);
			_echo = false;
		}
		#endregion

		/// <summary>
		/// Rebuilds m_propImages from scratch. The add-new-row glyph goes first. Next come the
		/// foreground and background images of each style in m_styles, in enumeration order. Last,
		/// for each column, come its button and filter button pictures and any image display
		/// values. Duplicates are kept.
		/// </summary>
		internal protected void saveImages()
		{
			m_propImages.Clear();
			m_propImages.Add(_gridGlyphs[GlyphType.AddNewRow]);
			IDictionaryEnumerator en = m_styles.m_Styles.GetEnumerator();
			while (en.MoveNext())
			{
				BaseStyle bs = en.Value as BaseStyle;
				if (bs != null)
				{
					Image i = null;
					if (bs.HasAttribute(AttributeFlags.ForegroundImage))
					{
						i = (Image)bs.GetAttribute(AttributeFlags.ForegroundImage);
						m_propImages.Add(i);
					}
					if (bs.HasAttribute(AttributeFlags.BackgroundImage))
					{
						i = (Image)bs.GetAttribute(AttributeFlags.BackgroundImage);
						m_propImages.Add(i);
					}
				}
			}

			int i2 = 0;
			int count = m_gridColumns.Count;
			for (i2 = 0; i2 < count; i2++)
			{
				C1DataColumn dcTemp = m_gridColumns[i2];

				if (dcTemp.ButtonPicture != null) m_propImages.Add(dcTemp.ButtonPicture);
				if (dcTemp.FilterButtonPicture != null) m_propImages.Add(dcTemp.FilterButtonPicture);

				if (dcTemp.ValueItems.Values.Count > 0)
				{
					foreach (ValueItem item in dcTemp.ValueItems.Values)
					{
						Image i = item.DisplayValue as Image;
						if (i != null)
							m_propImages.Add(i);
					}
				}
			}
		}

		/// <summary>
		/// The search goes into every child except dropdowns, so a dropdown's own children are not
		/// searched.
		/// </summary>
		private void _findDropDowns(Control.ControlCollection controls)
		{
			foreach (Control c in controls)
			{
				C1TrueDBDropdown ddTemp = c as C1TrueDBDropdown;
				if (ddTemp != null)
					m_dropdowns.Add(ddTemp);
				else
					_findDropDowns(c.Controls);
			}
		}

		/// <summary>
		/// Searching from the parent finds sibling dropdowns as well as any inside this grid.
		/// Without a parent the list stays empty.
		/// </summary>
		internal void enumerateDesignTimeDropdowns()
		{
			m_dropdowns.Clear();
			Control parent = Parent;
			if (parent != null)
			{
				_findDropDowns(parent.Controls);
			}
		}

		/// <summary>
		/// Draws a reversible vertical line at p.X from the top to the bottom of the client area,
		/// so drawing the same line twice erases it. The stored point keeps that X for the end
		/// step.
		/// </summary>
		private void _drawHorzSizer(Point p)
		{
			Point p2 = p;
			p2.Y = ClientRectangle.Top;
			m_pointSizing = p2;
			Point p3 = p;
			p3.Y = ClientRectangle.Bottom;
			p2 = PointToScreen(p2);
			p3 = PointToScreen(p3);
			ControlPaint.DrawReversibleLine(p2, p3, Color.Black);
		}

		/// <summary>
		/// Returns early when editing cannot end, or when an existing divider is being moved with
		/// only one split. The neighbour is m_viewIndex+1, or m_viewIndex-1 in RTL. Example for a
		/// move: view left 0, MinWidth 30, neighbour right 300 gives a cursor range from X 30 with
		/// width 270.
		/// </summary>
		private void _beginHorzResize(Point p, bool insert)
		{
			if (!m_views.CurrentView.ExitEdit()) return;
			if (!insert && m_splits.Count == 1) return;

			m_insertingSplit = insert;
			m_rectClip = Cursor.Clip;

			m_resizeType = ResizeType.Horizontal;
			m_pointSizing = p;
			Rectangle r = ClientRectangle;
			var splitIndex = IsRTL ? m_splits.Count - 1 : 0;
			var viewIndex = IsRTL ? m_viewIndex - 1 : m_viewIndex + 1;
			if (insert)
			{
				r.Width = m_splits[0, splitIndex].ClientRect.Width;
			}
			else
			{
				r.X = m_splits[0, m_viewIndex].ClientRect.Left + m_splits[0, m_viewIndex].MinWidth;
				r.Width = m_splits[0, viewIndex].ClientRect.Right - r.X;
			}
			r = RectangleToScreen(r);
			Cursor.Clip = r;
			_drawHorzSizer(m_pointSizing);
		}

		/// <summary>
		/// Erases the previous line and draws the new one, which also records the new point.
		/// </summary>
		private void _continueHorzResize(Point p)
		{
			_drawHorzSizer(m_pointSizing);
			_drawHorzSizer(p);
		}

		protected internal virtual void reinitViews()
		{
			m_views.ComputeViewSize(m_dataRect);
			m_views.OnSizeChanged();
			Invalidate();
		}

		/// <summary>
		/// Erases the line and restores the cursor clip. The left part's width is the sizer X minus
		/// the view's left edge. minWidth is twice the vertical scrollbar width, for example
		/// 2*17=34. An insert is dropped if either piece would be narrower than that. A move
		/// collapses the view when the width is under 2, and gives it the whole span when the
		/// remainder is under 2. It returns when either side falls between those limits.
		/// </summary>
		private void _endHorzResize()
		{
			_drawHorzSizer(m_pointSizing);
			Cursor.Clip = m_rectClip;

			m_resizeType = ResizeType.None;

			View v = m_splits[0, m_viewIndex];
			int width = m_pointSizing.X - v.ClientRect.Left;
			int width2 = 0;
			int minWidth = SystemInformation.VerticalScrollBarWidth * 2;  //minWidth is now related to system vertical scrollbar width
			var viewIndex = IsRTL ? m_viewIndex - 1 : m_viewIndex + 1;
			if (m_insertingSplit)
			{
				width2 = v.ClientRect.Width;
				if (width < minWidth || width2 - width < minWidth)
					return;
				m_views.InsertHorzView(m_viewIndex);
			}
			else
			{
				width2 = m_splits[0, viewIndex].ClientRect.Right - v.ClientRect.Left;
				if (width < 2)
					width = 0;
				else
				{
					if (width < minWidth)
						return;
					else if (width2 - width < 2)
						width = width2;
					else if (width2 - width < minWidth)
						return;
				}
			}
			// A move that would absorb the neighbour is refused when the neighbour has a non-zero
			// MinWidth.
			if (width == width2 && m_splits[0, viewIndex].MinWidth != 0) return;

			// Example: divider width 6, span 300, width 100 gives the view 98 and the neighbour
			// 300-100-4=196. When the view collapses, no divider space is taken.
			int divSize = SplitDividerSize.Width - 2;
			if (width == 0)
				divSize = 0;

			m_views.SetHorzWidth(m_viewIndex, width - 2);
			m_views.SetHorzWidth(viewIndex, width2 - width - divSize);

			if (width == 0)
			{
				m_views.RemoveHorzView(m_viewIndex);
			}
			else if (width == width2)
			{
				m_views.SetHorzWidth(m_viewIndex, width);
				m_views.RemoveHorzView(viewIndex);
			}
			// Split permissions are cleared on each view and then applied again at the collection
			// level from the grid's settings.
			foreach (View v2 in m_splits)
			{
				v2.AllowHorizontalSplit = false;
				v2.AllowVerticalSplit = false;
			}
			m_views.AllowVertSplit = m_allowVertSplit;
			m_views.AllowHorzSplit = m_allowHorzSplit;
			reinitViews();
		}

		/// <summary>
		/// Draws a reversible horizontal line at p.Y across the client area and stores its left end
		/// as the sizing point.
		/// </summary>
		private void _drawVertSizer(Point p)
		{
			Point p2 = p;
			p2.X = ClientRectangle.Left;
			m_pointSizing = p2;
			Point p3 = p;
			p3.X = ClientRectangle.Right;
			p2 = PointToScreen(p2);
			p3 = PointToScreen(p3);
			ControlPaint.DrawReversibleLine(p2, p3, Color.Black);
		}

		/// <summary>
		/// The clip starts from m_dataRect, so the caption is excluded. When the two views together
		/// are smaller than their combined MinHeight, the cursor is held to a band at most one
		/// pixel high, halfway across the gap. Example otherwise: top view 20..120 with MinHeight
		/// 30 and lower view ending at 224 with MinHeight 30 give Y 50 and height 144.
		/// </summary>
		private void _beginVertResize(Point p, bool insert)
		{
			if (!m_views.CurrentView.ExitEdit()) return;
			if (!insert && m_splits.Count == 1) return;

			m_insertingSplit = insert;
			m_rectClip = Cursor.Clip;

			m_resizeType = ResizeType.Vertical;
			m_pointSizing = p;
			Rectangle r = m_dataRect;
			if (insert)
			{
				r.Height = m_splits[0, 0].ClientRect.Height;
			}
			else if (m_splits[m_viewIndex, 0].ClientRect.Height + m_splits[m_viewIndex + 1, 0].ClientRect.Height < m_splits[m_viewIndex, 0].MinHeight + m_splits[m_viewIndex + 1, 0].MinHeight)
			{
				r.Height = Math.Min(r.Height, 1);
				r.Y = (m_splits[m_viewIndex, 0].ClientRect.Bottom + m_splits[m_viewIndex + 1, 0].ClientRect.Top) / 2;
			}
			else
			{
				r.Y = m_splits[m_viewIndex, 0].ClientRect.Top + m_splits[m_viewIndex, 0].MinHeight;
				r.Height = m_splits[m_viewIndex + 1, 0].ClientRect.Bottom - r.Y - m_splits[m_viewIndex + 1, 0].MinHeight;
			}

			r = RectangleToScreen(r);
			Cursor.Clip = r;
			_drawVertSizer(m_pointSizing);
		}

		/// <summary>
		/// Erases the previous horizontal line and draws the one at the new point.
		/// </summary>
		private void _continueVertResize(Point p)
		{
			_drawVertSizer(m_pointSizing);
			_drawVertSizer(p);
		}
	}

	#endregion
}
