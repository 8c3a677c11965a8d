/*
 * Holds text layout settings as plain fields that callers read and write with no validation. The
 * copy constructor and Clone copy every field. Tab stops are kept in a private array that is
 * copied both when set and when read, so no caller shares it.
 */
using System;


namespace C1.Framework.Drawing.Gdi
{
	/// <summary>
	/// Encapsulates text layout information (such as alignment, orientation and tab stops) and display manipulations (such as ellipsis insertion and national digit substitution) when performing operations on <see cref="TextFormat"/>.
	/// </summary>
	public sealed class StringFormat : ICloneable
	{
		private StringAlignment		_alignment;
		private StringAlignment		_lineAlignment;
		private StringFormatFlags	_formatFlags;
		private HotkeyPrefix		_hotkeyPrefix;
		private StringTrimming		_trimming;
		private int					_firstTabOffset;
		private TabUnit				_tabUnit;

		#region Constructors

		/// <summary>
		/// The defaults are Near alignment on both axes and no flags; hotkey prefix, trimming and
		/// the tab fields keep their type defaults.
		/// </summary>
		public StringFormat()
			: this(StringAlignment.Near, StringAlignment.Near, StringFormatFlags.Nothing)
		{
		}

		public StringFormat(StringFormatFlags formatFlags)
			: this(StringAlignment.Near, StringAlignment.Near, formatFlags)
		{
		}

		public StringFormat(StringAlignment alignment, StringAlignment lineAlignment, StringFormatFlags formatFlags)
		{
			this._alignment = alignment;
			this._lineAlignment = lineAlignment;
			this._formatFlags = formatFlags;
		}

		/// <summary>
		/// The source must not be null; its tab-stop array is cloned rather than shared.
		/// </summary>
		public StringFormat(StringFormat stringFormat)
		{
			this._alignment = stringFormat._alignment;
			this._lineAlignment = stringFormat._lineAlignment;
			this._formatFlags = stringFormat._formatFlags;
			this._hotkeyPrefix = stringFormat._hotkeyPrefix;
			this._trimming = stringFormat._trimming;
			this._firstTabOffset = stringFormat._firstTabOffset;
			this._tabUnit = stringFormat._tabUnit;
			this._tabStops = (int[])stringFormat._tabStops.Clone();
		}

		#endregion

		#region Public methods

		public StringAlignment Alignment
		{
			get { return this._alignment; }
			set { this._alignment = value; }
		}

		public StringAlignment LineAlignment
		{
			get { return this._lineAlignment; }
			set { this._lineAlignment = value; }
		}

		public StringFormatFlags FormatFlags
		{
			get { return this._formatFlags; }
			set { this._formatFlags = value; }
		}

		public HotkeyPrefix HotkeyPrefix
		{
			get { return this._hotkeyPrefix; }
			set { this._hotkeyPrefix = value; }
		}

		public StringTrimming Trimming
		{
			get { return this._trimming; }
			set { this._trimming = value; }
		}

        /// <summary>
        /// Starts as an empty array, so GetTabStops and the copy constructor never see null.
        /// </summary>
        private int[] _tabStops = new int[0];
		public int[] GetTabStops(out int firstTabOffset, out TabUnit tabUnit)
		{
			firstTabOffset = this._firstTabOffset;
			tabUnit = this._tabUnit;
			return (int[])this._tabStops.Clone();
		}

		public void SetTabStops(int firstTabOffset, int[] tabStops, TabUnit tabUnit)
		{
			this._firstTabOffset = firstTabOffset;
			this._tabUnit = tabUnit;
			// A null array is stored as empty; otherwise a copy is kept, so later changes to the
			// caller's array have no effect here.
			this._tabStops = (tabStops == null ? new int[0] : (int[])tabStops.Clone());
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			return new StringFormat(this);
		}

		#endregion
	}
}
