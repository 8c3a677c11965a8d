/*
 * Restricts typing in an editable combo box to a character mask. The mask string is compiled into
 * per-position slot codes and literals, keystrokes are checked against the slot at the caret, and
 * each text change is re-laid through the mask. MaskedComboBox forwards key and text events to an
 * InputMask, which holds the compiled mask, the placeholder and an updating flag. On a change,
 * InputMask strips literals from the text, fits the rest into the slots, writes the result back
 * and moves the caret past literals. A separate popup control shows a label in a bordered topmost
 * window without activating it.
 */
using C1.Util.Win;
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.FlexGrid.Util.BaseControls
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	abstract class MaskedComboBox : ComboBox
	{
		/// <summary>
		/// Compiled mask state; it is created in the constructor and never replaced.
		/// </summary>
		private InputMask _mask;

		public MaskedComboBox()
		{
			_mask = new InputMask(this);
		}

		/// <summary>
		/// Changing the mask re-formats the current text at once through OnTextChanged(null);
		/// setting the same value does nothing. It also resets PlaceHolder to '_' unless the mask
		/// names one, so set PlaceHolder after Mask.
		/// </summary>
		public string Mask
		{
			get { return _mask.Mask;}
			set 
			{ 
				if(_mask.Mask != value)
				{
					_mask.Mask = value;
					this.OnTextChanged(null); 
				}
			}
		}

		public string Content
		{
			get { return _mask.GetContent(); }
		}
		/// <summary>
		/// Falls back to the raw Text when the text does not fit the mask, so use IsValid to tell
		/// the two cases apart.
		/// </summary>
		public string GetValidContent()
		{
			string content = _mask.GetValidContent();
			if (content != null) return content;
			return this.Text;
		}
		public bool IsValid() { return _mask.GetValidContent() != null; }

		public char PlaceHolder
		{
			get { return _mask.PlaceHolder;}
			set { _mask.PlaceHolder = value; this.OnTextChanged(null);}
		}

		public int EditPosition(int index) { return _mask.EditPosition(index); }

		/// <summary>
		/// A DropDownList has no editable text, so key and text handling skip the mask for it.
		/// </summary>
		protected bool IsCombo { get { return this.DropDownStyle != ComboBoxStyle.DropDownList; } }

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Base handling, and so the KeyPress event, runs only when the mask accepts the key or
			// masking is bypassed.
			if (!this.IsCombo || _mask.OnKeyPress(e)) base.OnKeyPress (e);
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// While the mask rewrites Text, InputMask returns false, so the nested change raises
			// no TextChanged.
			if (!this.IsCombo || _mask.OnTextChanged(e)) base.OnTextChanged (e);
		}

		protected bool IsUpdating()
		{
			return _mask.IsUpdating ();
		}
		/// <summary>
		/// Delivers the message straight to this control's WndProc instead of through the window
		/// message queue, and returns the Result it sets.
		/// </summary>
		internal int SendMessage(int msg, int wParam)
		{
			Message m = Message.Create(Handle, msg, (IntPtr)wParam, (IntPtr)0);
			this.WndProc (ref m);
			return (int)m.Result;
		}
	}

	/// <summary>
	/// Compiles the mask into _mask, where characters up to 0x8 are input slots and higher ones are
	/// literals. _caseMask is padded to the same length and holds '&lt;', '&gt;' or '\0' per
	/// position.
	/// </summary>
	internal class InputMask
	{
		// Passed in text
		private string _maskString;
		// Based on 'Mask'
		private string _mask;
		// Casing...
		private string _caseMask;
		// Flags
		private bool _backSpace;
		// Format status
		private bool _updating;
		// Host control
		private Control _ctl;

		// Special value masks

		private const string _specialChars = "09#L?Aa&";
		// '0' Digit, required. No value not allowed [0-9]
		private const char	SC_DGT		= (char)0x1;
		// '9' Digit or space, optional [0-9 ]
		private const char	SC_DGTSPC	= (char)0x2;
		// Digit or space or sign, optionall [0-9 -+]
		private const char	SC_DGTSPCSGN= (char)0x3;
		// 'L' Letter, required.  No value not allowed [a-zA-z]
		private const char	SC_LTR		= (char)0x4;
		// '?' Letter or space, optional [a-zA-Z ]
		private const char	SC_LTRSPC	= (char)0x5;
		// 'A' Letter or digit, required. No value not allowed [a-zA-Z0-9]
		private const char	SC_LTRDGT	= (char)0x6;
		// 'a' Letter or digit or space, optional [a-zA-Z0-9 ]
		private const char	SC_LTRDGTSPC= (char)0x7;
		// '&' Character, required. No value not allowed [any character or space]'
		// 'C' Character, optional [any character or space]'
		private const char	SC_ANY		= (char)0x8;
		// '.'
		private const char	SC_CHARDEC	= (char)0x9;
		// ','
		private const char	SC_CHARTHOU	= (char)0xA;
		// ':'
		private const char	SC_CHARTM	= (char)0xB;
		// '/'
		private const char	SC_CHARDT	= (char)0xC;
		// Special end...
		private const char	SC_LAST		= (char)0xD;

		private char _space = '_';
		/// <summary>
		/// Position of the first input slot, or -1 when there is none; the caret is not left before
		/// it.
		/// </summary>
		private int _first = -1;

		internal InputMask(Control ctl)
		{
			_ctl = ctl;
		}

		public char PlaceHolder
		{
			get { return _space; }
			set { if(value < ' ') throw new System.ArgumentException(C1.Win.FlexGrid.RuntimeStrings.Errors.BadMaskPlaceHolder); _space = value; }
		}
		public string Mask
		{
			get { return _maskString; }
			set
			{
				_maskString = value;
				// Reset before parsing, so a mask without a ';' part gets the default placeholder.
				_first = -1;
				_space = '_';
				_mask = _caseMask = null;
				if(_maskString == null || _maskString.Length == 0) return;
				NumberFormatInfo formatInfo = NumberFormatInfo.CurrentInfo;
				DateTimeFormatInfo dateInfo = DateTimeFormatInfo.CurrentInfo;
				_mask = _caseMask = string.Empty;

				char caseMask = '\0';
				for(int i = 0; i < _maskString.Length; i++)
				{
					char current = _maskString[i];
					if(current == 'C') current = '&';

					int spc = _specialChars.IndexOf(current);
					if(spc > -1) //// Special...
					{
						if(_first < 0) _first = _mask.Length;
						// The slot code is the index in _specialChars plus one, so '0' becomes 0x1
						// and '&' (or 'C') becomes 0x8.
						_mask += ((char)(spc+1)).ToString();
						_caseMask += caseMask.ToString();
					}
					else
					{
						// Standard...
						switch(current)
						{
							case '>':
								// '>' upper-cases and '<' lower-cases the slots that follow; "<>"
								// or "><" switches conversion off.
								caseMask = i > 0 && _maskString[i-1] == '<' ? '\0' : current;
								break;
							case '<':
								caseMask = i > 0 && _maskString[i-1] == '>' ? '\0' : current;
								break;
							case '.':   //decimal
								// Separators become literals from the current culture, so one mask
								// character may become several.
								_mask += formatInfo.CurrencyDecimalSeparator; 
								break;
							case ',':   //thousands
								_mask += formatInfo.CurrencyGroupSeparator;	  
								break;
							case ':':   //TM
								_mask += dateInfo.TimeSeparator;
								break;
							case '/':   //date
								_mask += dateInfo.DateSeparator;
								break;
							case '\\':
								// A backslash makes the next character a literal; a trailing
								// backslash is kept as a literal itself.
								if((i+1) < _maskString.Length) i++;
								_mask += _maskString[i].ToString();
								break;
							case ';':
								// ';' followed by a printable character sets the placeholder and
								// ends parsing, so the rest of the string is ignored.
								if(_maskString.Length > (i+1) && _maskString[i+1] >= ' ')
								{
									this.PlaceHolder = _maskString[i+1];
									i = _maskString.Length;
								}
								else
								{
									_mask += current.ToString();
								}
								break;
							case '-':
							case '=':
							default:
								_mask += current.ToString();
								_caseMask += caseMask.ToString(); 
								break;
						}
						while(_caseMask.Length < _mask.Length) _caseMask += caseMask.ToString(); 
					}
				}
			}
		}
		/// <summary>
		/// Maps the index of an input slot to its position in the masked text, skipping literals.
		/// For "(000)", compiled as '(',0x1,0x1,0x1,')', index 0 gives 1, index 2 gives 3, and
		/// index 3 or more gives 5, the mask length.
		/// </summary>
		public int EditPosition(int index)
		{
			int maxLength = _mask != null ? _mask.Length : 0;
			if(maxLength == 0) return index;
			int idx = 0;
			for(int i = 0; i < maxLength; i++)
			{
				if(_mask[i] > InputMask.SC_ANY) continue;
				if(idx == index) return i;
				idx++;
			}
			return maxLength;
		}
		/// <summary>
		/// Each slot consumes content characters until one fits it or equals the placeholder;
		/// unfitting ones are dropped, and slots left over get the placeholder. For mask "00-00"
		/// and content "1a2" the result is "12-__".
		/// </summary>
		internal string ApplyMask()
		{
			string masked = string.Empty;
			int ti = 0;
			string content = this.GetContent();
			for(int i = 0; i < _mask.Length; i++)
			{
				if(_mask[i] > SC_ANY) 
				{
					masked += _mask[i].ToString();
					continue;
				}
				bool matched = false;
				while(ti < content.Length)
				{
					char next = content[ti++];
					matched = next == _space || CharMatch(next, _mask[i]);
					if(matched)
					{
						char cm = _caseMask[i];
						switch(cm)
						{
							case '<':
								next = char.ToLower(next, System.Globalization.CultureInfo.CurrentCulture);
								break;
							case '>':
								next = char.ToUpper(next, System.Globalization.CultureInfo.CurrentCulture);
								break;
						}
						
						masked += next.ToString();
						break;
					}
				}
				if(!matched) masked += _space.ToString();
			}
			return masked;
		}
		internal bool IsUpdating() { return _updating; } 
		/// <summary>
		/// Keeps input and placeholder characters and drops literals. Characters after the caret
		/// are shifted by the length difference to line up with the mask after an insert. For
		/// "00-00", text "12-34_" with caret 5 gives diff -1 and content "1234_", which ApplyMask
		/// turns into "12-34".
		/// </summary>
		internal string GetContent()
		{
			string res = string.Empty;
			if(_mask == null || _mask.Length == 0) return _ctl.Text;
			string content = _ctl.Text;
			int sel = this.SelectionStart;
			int diff = _mask.Length - content.Length;
			for(int i = 0; i < content.Length; i++)
			{
				int next = i;
				if(i >= sel) next += diff;
				if(next < 0 || next >= _mask.Length 
					|| _mask[next] <= SC_ANY
					|| !CharMatch(content[i], _mask[next])) res += content[i].ToString();
			}
			return res;
		}
		/// <summary>
		/// Succeeds only if the text length equals the mask's and each character fits its slot.
		/// Placeholders in optional slots become spaces; in required slots or literals they yield
		/// null.
		/// </summary>
		internal string GetValidContent()
		{
			string res = _ctl.Text;
			string masked = string.Empty;
			if(_mask == null || _mask.Length == 0) return res;
			int idx = 0;
			for(int i = 0; i < _mask.Length; i++)
			{
				char m = _mask[i];
				if(idx >= res.Length) return null;
				char c = res[idx];
				if(c == _space)
				{
					switch(m)
					{
						case SC_DGTSPC:
						case SC_DGTSPCSGN:
						case SC_LTRSPC:
						case SC_LTRDGTSPC:
						case SC_ANY:
							masked += " ";
							break;
						default:
							return null;
					}
					idx++;
					continue;
				}
				if(!CharMatch(c, m)) return null;
				masked += c.ToString();
				idx++;
			}
			return idx == res.Length ? masked : null;
		}
		/// <summary>
		/// Any mask character that is not a slot code is a literal matching only itself.
		/// </summary>
		internal static bool CharMatch(char c, char mask)
		{
			switch(mask)
			{
				case SC_DGT:
					return char.IsDigit(c);
				case SC_DGTSPC:
					return char.IsDigit(c) || c == ' ';
				case SC_DGTSPCSGN:
					return char.IsDigit(c) || c == ' ' || c == '+' || c == '-';
				case SC_LTR:
					return char.IsLetter(c);
				case SC_LTRSPC:
					return char.IsLetter(c) || c == ' ';
				case SC_LTRDGT:
					return char.IsLetterOrDigit(c);
				case SC_LTRDGTSPC:
					return char.IsLetterOrDigit(c) || c == ' ';
				case SC_ANY:
					return true;
			}
			return c == mask;
		}
		internal bool OnKeyPress(KeyPressEventArgs e)
		{
			if(_mask == null || _mask.Length == 0) return true;
			// A MaxLength of 0 lifts the limit, so a keystroke can add one character beyond the
			// mask, which OnTextChanged folds back.
			if(_ctl is TextBox) ((TextBox)_ctl).MaxLength = 0;
			if(_ctl is ComboBox) ((ComboBox)_ctl).MaxLength = 0;
			// Lets OnTextChanged keep the caret in place instead of skipping forward past
			// literals.
			_backSpace = e.KeyChar == 8;

			if(char.IsControl(e.KeyChar)) return true;
			
			int pos = SelectionStart;
			if(pos < _first) pos = SelectionStart = _first;
			
			if(pos > -1 && pos < _mask.Length) if(!CharMatch(e.KeyChar, _mask[pos])) e.Handled = true;
			// At the end of the mask no further characters are accepted.
			if(pos == _mask.Length) e.Handled = true;

			return !e.Handled;
		}
		internal bool OnTextChanged(EventArgs e)
		{
			if(_updating) return false; // We are recursing...
			if(_mask == null || _mask.Length == 0) return true;
			
			// More than one character over the mask length points to a paste or other bulk change
			// rather than one keystroke.
			bool tooLong = _ctl.Text.Length > _mask.Length + 1;

			string masked = ApplyMask();
			// Text that already fits the mask is left as it is. A real change still raises
			// TextChanged; re-applying the mask (e is null) raises nothing when the mask changes
			// nothing.
			if(masked == _ctl.Text) return e != null;
			
			int pos = this.SelectionStart;

			// Set before assigning Text, because that assignment raises TextChanged again, which
			// must return false without reformatting.
			_updating = true;
			_ctl.Text = masked;
			if(pos > -1 && !tooLong) // Position
			{
				// After typing, the caret moves right past literals; after a backspace, or at
				// position 0, it stays.
				if(pos == 0) _backSpace = false;
				while(pos < _mask.Length - 1 && _mask[pos] > InputMask.SC_ANY && !_backSpace) pos++;
				if(pos < _first) pos = _first;
				Select(pos, 0);
			}
			if(tooLong)
			{
				_backSpace = false;
				// After a bulk change, the caret goes to the first placeholder, or to the end when
				// none remains.
				for(pos = _first; pos < _ctl.Text.Length; pos++)
					if(_ctl.Text[pos] == _space) break;
				Select(pos, 0);
			}
			if(_ctl is TextBox) ((TextBox)_ctl).ScrollToCaret();
			_updating = false;
			return true;
		}
		internal int SelectionStart 
		{
			get
			{
				// Returns -1 for a host that is neither a text box nor a combo box.
				if(_ctl is TextBox) return ((TextBox)_ctl).SelectionStart;
				if(_ctl is ComboBox) return ((ComboBox)_ctl).SelectionStart;
				return -1; // Bad...
			}
			set
			{
				if(_ctl is TextBox) ((TextBox)_ctl).SelectionStart = value;
				if(_ctl is ComboBox) ((ComboBox)_ctl).SelectionStart = value;
			}
		}
		internal void Select(int start, int length)
		{
			if(_ctl is TextBox) ((TextBox)_ctl).Select(start, length);
			else if(_ctl is ComboBox) ((ComboBox)_ctl).Select(start, length);
			else throw new Exception("Unknown editor type, cannot select.");
		}
	}

	/// <summary>
	/// Bordered popup window that hosts one label. Outside design mode it is created topmost and
	/// non-activating, so showing it does not take focus from the editor.
	/// </summary>
	internal class PopUpControl : Control
	{
		private Label _label;

		internal PopUpControl()
		{
			_label = new TransparentLabel();
			Controls.Add(_label);
		}

		internal Label Label
		{
			get { return _label; }
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;

				if (!DesignMode)
				{
					cp.Style = unchecked((int)0x80800000)/*WS_POPUP | WS_BORDER*/;
					cp.ExStyle = 0x08000008/*WS_EX_NOACTIVATE | WS_EX_TOPMOST*/;
				}

				return cp;
			}
		}

		internal void ShowNoActivate()
		{
			Win32.ShowWindow(this.Handle, 4/*SW_SHOWNOACTIVATE*/);
		}

		internal void HideWindow()
		{
			Win32.ShowWindow(this.Handle, 0/*SW_HIDE*/);
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 0x84)
			{
				m.Result = (IntPtr)(-1);
				return;
			}

			base.WndProc(ref m);
		}

		internal class TransparentLabel : Label
		{
			protected override void WndProc(ref Message m)
			{
				if (m.Msg == 0x84)
				{
					m.Result = (IntPtr)(-1);
					return;
				}

				base.WndProc(ref m);
			}
		}
	}
}
