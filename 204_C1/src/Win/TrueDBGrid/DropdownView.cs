/*
 * Holds the view that renders and tracks rows in a C1TrueDBDropdown list, together with small
 * helper types used elsewhere in the grid. DropdownView draws value-item cells itself, passes
 * mouse-wheel input on to its owning frame, and maps mouse points to rows checked against the
 * owner's currency manager, storing the hovered row in the owner's m_CurrentItem.
 * NumberFormatOptions pairs each FormatEnum member, position for position, with a display string
 * in formatList, so both lists must keep the same order. The remaining classes are a split/row/col
 * holder and event-argument types for cancelable actions, scrolling and column editing.
 */
namespace C1.Win.TrueDBGrid
{
	using System;
	using System.Drawing;

	using System.Windows.Forms;
	using System.ComponentModel;
	using C1.Win.TrueDBGrid;

	using C1.Win.TrueDBGrid.BaseGrid;
	using View = C1.Win.TrueDBGrid.BaseGrid.View;

	public class DropdownView : Split
	{
		internal DropdownView()
			: base()
		{
		}

		internal DropdownView(Frame f)
			: base(f)
		{
			// Dropdown views built from a frame or copied from another view show no record
			// selectors.
			m_recordSelectorVisible = false;
		}

		internal DropdownView(View other)
			: base(other)
		{
			m_recordSelectorVisible = false;
		}

		internal override C1DisplayColumn CreateDisplayColumn(C1DataColumn datcol)
		{
			return new C1DropDisplayColumn(this, datcol);
		}

		internal override bool RenderInnerCell(Graphics g, Style style, ref Rectangle r, int col, int row, string val, bool button, bool buttonText, bool buttonAlways, bool buttonCustomStyle, bool activecell, Image buttonPicture, bool cellError, bool alwaysCanEdit = false)
		{
			// When the column's value items show radio buttons or check boxes, or translate
			// values, ValueItems.Draw paints the whole cell and true is returned so the base
			// rendering is skipped. The cell is drawn as editable if any of alwaysCanEdit, canEdit
			// or a false ShowReadOnlyAsDisabled holds.
			ValueItems items = m_columns[col].m_dataCol.ValueItems;
			if (items is not null)
			{
				if (items.Presentation == PresentationEnum.RadioButton || items.Presentation == PresentationEnum.CheckBox || items.Translate)
				{
					items.Draw(g, val, r, style, alwaysCanEdit || canEdit(col, style) || !m_columns[col].ShowReadOnlyAsDisabled, 0, true);
					return true;
				}
			}
			return base.RenderInnerCell(g, style, ref r, col, row, val, button, buttonText, buttonAlways, buttonCustomStyle, activecell, buttonPicture, cellError, alwaysCanEdit);
		}

		internal override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			// The owner gets the same wheel event after the view has handled it.
			m_owner.echoMouseWheel(e);
		}

		/// <summary>
		/// Left empty, so this view draws no marquee.
		/// </summary>
		internal override void DrawMarquee(PaintEventArgs e)
		{
		}

		protected internal override void beginHorizontalResizing(Point p)
		{
			// Resizing starts in the PreHorizontal state from point p, and the mouse is captured
			// so later moves reach this view.
			m_resizeType = ResizeType.PreHorizontal;
			m_pointSizing = p;
			SetCapture();
		}

		private C1TrueDBDropdown DropDown
		{
			get
			{
				// Null when the owner is not a C1TrueDBDropdown, and the selection methods below
				// dereference it without checking.
				return m_owner as C1TrueDBDropdown;
			}
		}
		#region sb methods
		internal Size getSBRealSizes()
		{
			// Each dimension stays 0 unless that scroll bar is needed: with only a vertical bar
			// the result is (VScrollBar.Width, 0).
			Size sz = new Size(0, 0);
			if (needsHorzSB())
				sz.Height = HScrollBar.Height;
			if (needsVertSB())
				sz.Width = VScrollBar.Width;
			return sz;
		}
		#endregion
		#region Selection staff
		internal void ClearAndSelectRow(int Row)
		{
			// A negative row always clears the selection, even when it equals the current item.
			if (Row < 0)
			{
				m_rowSelectionHandler.deSelectRows();
			}

			// Example: current item 3 and Row 5 deselects all rows, selects row 5 and stores 5;
			// calling again with 5 does nothing.
			if (Row != DropDown.m_CurrentItem)
			{
				m_rowSelectionHandler.deSelectRows();
				m_rowSelectionHandler.selectRow(Row);
				DropDown.m_CurrentItem = Row;
			}
		}

		internal void TrackRow(int X, int Y)
		{
			// An empty list has no rows to track.
			if (MaxRows == 0)
				return;

			int row;
			if (RowAt(new Point(X, Y), out row))
			{
				if (row >= 0 && row < DropDown.m_currencyManager.Count)
				{
					ClearAndSelectRow(row);
					return;
				}
				else
				{
					// A point on a row index past the data rows clears the selection, while a
					// point on no row at all leaves it unchanged.
					ClearAndSelectRow(-1);
				}
			}
		}

		internal bool PickupRow(int X, int Y)
		{
			int row;
			// Only a row inside 0..Count-1 of the currency manager is picked; the result says
			// whether the owner's current row was set.
			bool rv = RowAt(new Point(X, Y), out row) && row >= 0 && row < DropDown.m_currencyManager.Count;
			if (rv)
			{
				m_owner.SetCurrentRow(row);
			}
			return rv;
		}
		#endregion
	}

	#region NumberFormatOptions class
	internal class NumberFormatOptions
	{
		// constructor
		public NumberFormatOptions() { }

		// known format constants
		public enum FormatEnum
		{
			Standard,
			GeneralNumber,
			Currency,
			Fixed,
			Percent,
			Scientific,
			Yes_No,
			True_False,
			On_Off,
			GeneralDate,
			LongDate,
			MediumDate,
			ShortDate,
			LongTime,
			MediumTime,
			ShortTime,
			ZeroPercent,
			ZerozeroPercent,
			EditMask,
			FormatTextEvent
		}

		// format strings
		internal static string[] formatList =
		{
			"Standard",
			"General Number",
			"Currency",
			"Fixed",
			"Percent",
			"Scientific",
			"Yes/No",
			"True/False",
			"On/Off",
			"General Date",
			"Long Date",
			"Medium Date",
			"Short Date",
			"Long Time",
			"Medium Time",
			"Short Time",
			"0%",
			"0.00%",
			"Edit Mask",
			"FormatText Event"

		};
	}
	#endregion

	#region Internal classes
	internal class _DestinationProps
	{
		/// <summary>
		/// Each index is -1 while unset, and Reset returns all three to that state.
		/// </summary>
		private int m_splitIdx = -1;
		private int m_row = -1;
		private int m_col = -1;
		internal _DestinationProps() { }
		internal void Set(int split, int row, int col)
		{
			m_splitIdx = split;
			m_row = row;
			m_col = col;
		}
		internal void Reset()
		{
			m_splitIdx = -1;
			m_row = -1;
			m_col = -1;
		}
		internal int Split
		{
			set { m_splitIdx = value; }
			get { return m_splitIdx; }
		}
		internal int Row
		{
			set { m_row = value; }
			get { return m_row; }
		}
		internal int Col
		{
			set { m_col = value; }
			get { return m_col; }
		}
	}
	#endregion

	/// <summary>
	/// Event argument class used to handle cancelable events.
	/// </summary>
	public class CancelEventArgs : EventArgs
	{
		private bool _cancel = false;

		/// <summary>Constructor CancelEventArgs</summary>
		internal CancelEventArgs() : base() { }

		/// <summary>
		/// Use the Cancel property to cancel the action when an action has a corresponding 'xxxxed' event.
		/// The Cancel property has no meaning for actions that do not have a corresponding 'xxxx' event.
		/// </summary>
		public bool Cancel { get { return _cancel; } set { _cancel = value; } }
	}

	public class CancelScrollEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Old and new scroll positions are fixed at construction; Cancel comes from the base
		/// class.
		/// </summary>
		private int _old;
		private int _new;

		/// <summary>Constructor CancelScrollEventArgs</summary>
		internal CancelScrollEventArgs(int oldval, int newval) : base()
		{
			_old = oldval;
			_new = newval;
		}

		/// <summary>Get OldValue</summary>
		public int OldValue { get { return _old; } }

		/// <summary>Get NewValue</summary>
		public int NewValue { get { return _new; } }
	}

	/// <summary>
	/// Cancelable event argument for the OnBeforeColEdit event.
	/// </summary>
	public class BeforeColEditEventArgs : EventArgs
	{
		private int _colIndex;
		private char _keyChar;
		private bool _cancel = false;
		private C1DisplayColumn _dc;

		/// <summary>Constructor for BeforeColEditEventArgs</summary>
		internal BeforeColEditEventArgs(int col, char key, C1DisplayColumn dc) : base()
		{
			_colIndex = col;
			_keyChar = key;
			_dc = dc;
		}

		/// <summary>Cancel readonly event</summary>
		public bool Cancel { get { return _cancel; } set { _cancel = value; } }

		/// <summary>Get KeyChar</summary>
		public char KeyChar { get { return _keyChar; } }

		/// <summary>Get ColIndex</summary>
		public int ColIndex { get { return _colIndex; } }

		/// <summary>Get Column</summary>
		public C1DisplayColumn Column { get { return _dc; } }
	}
}
