/*
 * Turns a TextBox into a masked editor once a non-empty Mask is set, keeping the content in a
 * MaskedTextProvider and routing each edit through it. OnKeyDown handles the Insert toggle, Ctrl
 * shortcuts, Delete and Backspace; OnKeyPress places typed characters; WndProc takes over
 * WM_PASTE; the Text setter replaces the whole content. Delete, PlaceChar and Replace change the
 * provider and leave the new caret position in _caretTestPos. The formatted string is then written
 * straight to the window by SetWindowText, and the caret is moved. With an empty mask every
 * override falls through to plain TextBox behaviour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.TrueDBGrid.Util.BaseControls
{
	/// <summary>
	///	Masked text box with behavior similar to MSDBGRID's input mask
	/// </summary>
	internal class MaskedTextBox : TextBox		// implement MSDBGRID-compatible masked text box
	{
		// mask provider
		internal MaskedTextProvider _maskprovider;

		// public property backers
		private string _mask = String.Empty;
		/// <summary>
		/// Decides how OverwriteMode picks between inserting and overwriting; the field starts as
		/// InsertKeyMode.Default, under which the Insert key flips _insertToggled.
		/// </summary>
		private InsertKeyMode _insertMode;
		private char _promptChar = '_';
    
		// internal field backers
		private bool    _insertToggled;
		/// <summary>
		/// Caret position produced by the last edit: PlaceChar receives it from the provider's out
		/// parameter, while Delete and Replace compute it; callers then copy it into
		/// SelectionStart.
		/// </summary>
		private int		_caretTestPos;
		/// <summary>
		/// Cleared by OnKeyDown for Ctrl+letter other than Ctrl+H, so the next OnKeyPress skips
		/// mask handling once and resets it.
		/// </summary>
		private bool	_handleKeyPress = true;
		/// <summary>
		/// True only inside SetWindowText, making the Text getter return the window text instead of
		/// the provider text while TextChanged is raised.
		/// </summary>
		private bool	_queryBaseText;
		private bool _isupdating = false;

		public MaskedTextBox()
		{
		}

		/// <summary>
		/// Mask to determine which characters are allowed at which positions
		/// </summary>
		public string Mask
		{
			get
			{
				return _mask;
			}

			set
			{
				_mask = value;
				if (_mask.Length > 0)
				{
					// Each non-empty assignment builds a fresh provider; an empty mask keeps the
					// old provider, but every masked path first tests _mask.Length, so it is not
					// used.
					_maskprovider = new MaskedTextProvider(value);
					_maskprovider.PromptChar = _promptChar;
					_maskprovider.ResetOnSpace = false;

					// base.Text is the current window text; it is fed through the new provider and
					// written back with prompts and literals, e.g. mask "000-00" and prompt '_'
					// with "12" show "12_-__".
					string oldvalue = base.Text;
					if (oldvalue.Length > 0)
					{
						_maskprovider.Set(oldvalue);
						base.Text = _maskprovider.ToString(true, true);
					}
				}
			}
		}

		/// <summary>
		/// Value stripped of prompt and mask information.
		/// </summary>
		public string Content
		{
			get
			{
				if (_mask.Length > 0)
					return _maskprovider.ToString(false, false);
				else 
					return base.Text;
			}
		}

		/// <summary>
		/// Tells if content is valid
		/// </summary>
		public bool IsValid()
		{
			return true;
		}

		/// <summary>
		/// Prompt character
		/// </summary>
		public char PlaceHolder
		{
			get {return _promptChar;}
			set 
			{
				// Only the provider changes here; the window keeps the old prompt characters until
				// the next SetWindowText, such as UpdateDisplay.
				_promptChar = value;
				if (_maskprovider != null)
					_maskprovider.PromptChar = value;
			}
		}

		public int CurrentLine
		{
			get
			{
				// Sent through this control's own WndProc; EM_LINEFROMCHAR with the selection
				// start gives the zero-based line holding the caret.
				return SendMessage(C1.Win.TrueDBGrid.Util.Win32.Api.EM_LINEFROMCHAR, SelectionStart);
			}
		}

		public int LineCount
		{
			get
			{
				// EM_GETLINECOUNT gives the number of lines, which for an edit control is at least
				// one.
				return SendMessage(C1.Win.TrueDBGrid.Util.Win32.Api.EM_GETLINECOUNT);
			}
		}

		internal bool charMatch(char c, int pos)
		{
			MaskedTextResultHint hint = MaskedTextResultHint.Success;
			// VerifyChar tests whether c would be accepted at pos without changing the provider;
			// the initial hint value is overwritten by the out parameter.
			return _maskprovider.VerifyChar(c, pos, out hint);
		}

		private void Delete(Keys keycode, int startpos, int sellen)
		{
			// Set before Backspace steps back, so if RemoveAt fails the caret returns to the
			// position passed in.
			_caretTestPos = startpos;
			if (sellen == 0)
			{
                if (keycode == Keys.Back)
                {
                    // With no selection, Backspace at 0 and Delete at the end have nothing to
                    // remove; Backspace otherwise targets the character left of the caret.
                    if (startpos == 0)
                        return;
                    startpos--;
                }
				else if (startpos + sellen == _maskprovider.Length)
					return;
			}


			int testpos;
		    MaskedTextResultHint hint;
			// A selection of 3 at 2 removes positions 2 to 4; with no selection only startpos is
			// removed.
			int endpos = (sellen > 0) ? startpos + sellen - 1 : startpos;
			string oldValue = _maskprovider.ToString() ;


			if (_maskprovider.RemoveAt(startpos, endpos, out testpos, out hint))
			{
                if (_maskprovider.ToString() != oldValue)
                {
                    SetWindowText(_maskprovider.ToString(true, true), true, false);
                    _caretTestPos = startpos;
                }
                else if (sellen > 0)
                {
                    _caretTestPos = startpos;
                }
                else if (hint == MaskedTextResultHint.NoEffect)
                {
                    // see which character is hiding there: first one after selection start or the one before it?
                    if (keycode == Keys.Delete)
                    {
                        _caretTestPos = _maskprovider.FindEditPositionFrom(startpos, true);
                    }
                    else
                    {
                        if (_maskprovider.FindAssignedEditPositionFrom(startpos, true) == MaskedTextProvider.InvalidIndex)
                            _caretTestPos = _maskprovider.FindAssignedEditPositionFrom(startpos, false);
                        else
                            _caretTestPos = _maskprovider.FindEditPositionFrom(startpos, false);

                        if (_caretTestPos != MaskedTextProvider.InvalidIndex)
                            _caretTestPos++;
                    }

                    if (_caretTestPos == MaskedTextProvider.InvalidIndex)
                        _caretTestPos = startpos;
                }
                else if (keycode == Keys.Back)
                {
                    _caretTestPos = startpos;
                }
			}

			SelectionStart = _caretTestPos;
			SelectionLength = 0;
		}

		protected internal void SetText(string value)	// cannot use Text setter because of inheritance conflict
		{
            base.Text = value;
            if (!string.IsNullOrEmpty(_mask) && _maskprovider != null)
            {
                _maskprovider.Set(value);
            }
		}

		private bool PlaceChar(MaskedTextProvider provider, char ch, int startPosition, int length, bool overwrite, out MaskedTextResultHint hint)
		{
			_caretTestPos = startPosition;

			// The provider's Length is used even when a clone is passed; both share the same mask,
			// so the lengths agree.
			if (startPosition < _maskprovider.Length)
			{
				if (length > 0)
				{
					int endPosition = startPosition + length - 1;
					// Each provider call overwrites _caretTestPos with the position where the
					// character ended up, which may lie past startPosition when that is a literal.
					return provider.Replace(ch, startPosition, endPosition, out _caretTestPos, out hint);
				}
	
				if (overwrite)
					return provider.Replace(ch, startPosition, out _caretTestPos, out hint);
                
				return provider.InsertAt(ch, startPosition, out _caretTestPos, out hint);
			}
			
			hint = MaskedTextResultHint.UnavailableEditPosition;
			return false;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			if (_mask.Length > 0)
			{
				Keys keycode = e.KeyCode;

				// The Insert key flips overwrite mode only in Default mode and stops there.
				if ((keycode == Keys.Insert) && (e.Modifiers == 0) && _insertMode == InsertKeyMode.Default)
				{
					_insertToggled = !_insertToggled;
					return;
				}

				// raise "control-character" keys
				if (e.Control && Char.IsLetter((Char)keycode)) 
				{
					// Ctrl+H acts as Backspace; any other Ctrl+letter leaves its key press to the
					// base TextBox.
					if (keycode == Keys.H)
						keycode = Keys.Back;
					else
					{
						_handleKeyPress = false;
						return;
					}
				}

				// handle delete and backspace
				if ((keycode == Keys.Delete) || (keycode == Keys.Back))
				{
					if (!base.ReadOnly)
					{
						int startPosition = base.SelectionStart;
						int selLength = base.SelectionLength;

						// Shift+Delete behaves as Backspace. Ctrl at position 0: Ctrl+Delete with
						// no selection lands at the end, where Delete does nothing; Ctrl+Back with
						// 3 selected of 8 becomes start 4, length 0, which Backspace turns into
						// removing position 3.
						switch (e.Modifiers)
						{
							case Keys.Shift:
								if (keycode == Keys.Delete)
									keycode = Keys.Back;
								break;

							case Keys.Control:
								if (startPosition == 0)
								{
									if (keycode == Keys.Delete)
										startPosition = _maskprovider.Length - selLength;
									else
									{
										startPosition = (selLength == _maskprovider.Length) ? selLength : selLength + 1;
										selLength = 0;
									}
								}
							
								break;
						}

	                    // Clears a skip left by an earlier Ctrl+letter, so the next typed
	                    // character is masked again.
	                    if (_handleKeyPress == false )
	                    {
		                    _handleKeyPress = true;
	                     }

						Delete(keycode, startPosition, selLength);
						// Stops the Backspace KeyPress and the native edit handling of these keys,
						// so OnKeyPress does not also place '\b' and the base TextBox does not
						// delete on its own.
						e.SuppressKeyPress = true;
					}
				}			
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);

			if (_mask.Length > 0)
			{
				if (_handleKeyPress == false)
				{
					_handleKeyPress = true;
					return;
				}

				if (!base.ReadOnly)
				{
                    MaskedTextResultHint hint;

					int startPosition = base.SelectionStart;
					int selLength = base.SelectionLength;
					bool overwrite = OverwriteMode;

					string oldValue = _maskprovider.ToString(); 

					// A full mask has no room for insertion, so typing always overwrites.
					if (_maskprovider.MaskCompleted) 
						overwrite = true;

					if (PlaceChar(_maskprovider, e.KeyChar,  startPosition, selLength, overwrite, out hint))
					{
	                   if (_maskprovider.ToString() != oldValue)
					   {
						   string s = _maskprovider.ToString(true, true);
						   SetWindowText(s, true, false);
					   }

						// The caret goes one past where the provider put the character: typing '5'
						// with the caret on the literal at 3 of "000-00" places it at 4 and leaves
						// the caret at 5.
						_caretTestPos = startPosition = _caretTestPos + 1;
						base.SelectionStart = startPosition;
					}

					// The selection is cleared after each masked key press except Tab and Enter.
					if(selLength>0 && (e.KeyChar != '\t') && (e.KeyChar != '\r'))
						base.SelectionLength = 0;

					// Marked handled for every key while masked and editable, so the base TextBox
					// never inserts the raw character.
					e.Handled = true;
				}
			}
		}

		internal void UpdateDisplay()
		{
			// Redraws from the provider without raising TextChanged, e.g. after SetText or a
			// PlaceHolder change.
			if (_mask.Length > 0)
				SetWindowText(_maskprovider.ToString(true, true), false, false);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
		}

		private void SetWindowText(string text, bool raiseTextChangedEvent, bool preserveCaret)
		{
			_queryBaseText = true;
			try
			{
				if (preserveCaret)
					_caretTestPos = base.SelectionStart;
				
				// Writing to the handle directly bypasses the overridden Text setter and its
				// Replace logic; reading Handle creates the window if it does not exist yet, and
				// the finally block clears _queryBaseText even when this throws.
				C1.Util.Win.Win32.SetWindowText(base.Handle, text);

				if (raiseTextChangedEvent)
					base.OnTextChanged(EventArgs.Empty);

				if (preserveCaret)
					SelectionStart = _caretTestPos;
			}
			finally
			{
				_queryBaseText = false;
			}
		}

		private void Replace(string s, int startPosition, int selectionLen)
		{
			// Edits go to a clone, so the untouched provider can be compared with it at the end
			// before the clone replaces it.
			MaskedTextProvider oldProvider = (MaskedTextProvider) _maskprovider.Clone();
			MaskedTextResultHint hint, resultHint = MaskedTextResultHint.NoEffect;
			int endPosition = startPosition + selectionLen - 1;

			for(int i=0; i < s.Length; i++)
			{
				Char c = s[i];

				if (!Char.IsControl(c))
				{
					// A character that is not valid as the literal at startPosition is moved to
					// the next edit position found from there; when none is left it is dropped.
					if (!_maskprovider.VerifyEscapeChar(c, startPosition))
					{
						int firstEditPosition = oldProvider.FindEditPositionFrom(startPosition, true);
       
						if (firstEditPosition == MaskedTextProvider.InvalidIndex)
							continue;
      
						startPosition = firstEditPosition;
					}
		
					// Within the selected range a character overwrites one position; past it the
					// character is inserted.
					int length = (endPosition < startPosition)? 0 : 1;

					if (PlaceChar(oldProvider, c, startPosition, length, (length > 0? true:false), out hint))
					{
						startPosition = _caretTestPos + 1;

						// capture first success
						if (hint == MaskedTextResultHint.Success  && resultHint != hint)
							resultHint = hint;
					}
					else
					{  
						// A rejected character still uses up one position, so later characters
						// keep their offsets.
						startPosition++;  
					}
				}
			}


			// Leftover selected positions are cleared: Text = "12" on mask "000-00" places 0 and
			// 1, then removes 2 to 5; "12345" fills 0-2 and 4-5, with nothing left to remove.
			if (selectionLen > 0 && startPosition <= endPosition)
			{
				oldProvider.RemoveAt(startPosition, endPosition, out _caretTestPos, out hint);

				if (resultHint == MaskedTextResultHint.NoEffect && resultHint != hint )
					resultHint = hint;
			}

            // The caret ends after the last placed character, not where RemoveAt reported.
            _caretTestPos = startPosition;

            bool changed = (_maskprovider.ToString() != oldProvider.ToString());
			_maskprovider = oldProvider;
            if (changed)
            {
                SetWindowText(_maskprovider.ToString(true, true), true, false);
            }
			_caretTestPos = startPosition;
			SelectionStart = startPosition;
			// Nothing is selected after a replace.
			SelectionLength = 0;
		}

		public override string Text 
		{ 
			get 
			{
				// With a mask the value is the provider text with prompts and literals, except
				// inside SetWindowText.
				if (_mask.Length > 0 && !_queryBaseText)
					return _maskprovider.ToString(true, true); 
				else
					return base.Text;
			}

			set 
			{
				if (_mask.Length == 0)
				{
					base.Text = value;
					return;
				}

				// Empty or null clears all positions through Delete; anything else replaces the
				// whole range 0 to Length-1.
				if (String.IsNullOrEmpty(value))
					Delete(Keys.Delete, 0, _maskprovider.Length);
				else
					Replace(value, 0, _maskprovider.Length);
			}
		}

		public override string SelectedText 
		{
			get 
			{
				return base.SelectedText;
			}

			set
			{
				base.SelectedText = value;
			}
		}

		public override int SelectionLength
		{
			get 
			{
				return base.SelectionLength;
			}

			set
			{
				base.SelectionLength = value;
			}
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp (mevent);
		}

		private bool IsProviderEmpty(MaskedTextProvider provider)
		{
			// True when no edit position holds a character.
			return provider.AssignedEditPositionCount == 0;
		}

		#region Insert Mode
		/// <summary>
		/// Inserting or overwriting characters at caret position.
		/// </summary>
		private bool OverwriteMode
		{
			get
			{
				// Insert forces inserting, Overwrite forces overwriting, Default follows the
				// Insert key toggle; without a mask this is always false.
				if (Mask.Length > 0)
				{
					switch(_insertMode)
					{
						case InsertKeyMode.Default:
							return _insertToggled;

						case InsertKeyMode.Insert:
							return false;

						case InsertKeyMode.Overwrite:
							return true;
					}
				}
				
				return false;
			}
		}
		#endregion

		#region Paste
		private void WmPaste()
		{
			string s;

			try
			{
				// Clipboard.GetText can throw, for example when the clipboard is held by another
				// process; any failure drops the paste.
				s = Clipboard.GetText();
			}
			catch (Exception)
			{
				return;
			}

			// Empty clipboard text deletes the selection, or with nothing selected the character
			// at the caret, as the Delete key would.
			if (String.IsNullOrEmpty(s))
				Delete(Keys.Delete, base.SelectionStart, base.SelectionLength);
			else
				Replace(s, base.SelectionStart, base.SelectionLength);
		}
		#endregion

		protected override void WndProc(ref Message m)
		{
			// The paste message is not passed on when masked, so the native paste never runs.
			if (m.Msg == C1.Util.Win.WM.PASTE && Mask.Length > 0)
			{
				WmPaste();
			}
			else
				base.WndProc (ref m);
		}

		protected bool IsUpdating()
		{
			return this._isupdating;
		}
		
		#region helper methods
		internal int CharFromPos(Point pt)
		{
			// EM_CHARFROMPOS takes the point packed into lParam; the result holds the character
			// index in its low word and the line in its high word.
			return SendMessage(C1.Win.TrueDBGrid.Util.Win32.Api.EM_CHARFROMPOS, pt);
		}

		internal int CaretPos()
		{
			// low int = char pos, high int = char row
			return (int)C1.Util.Win.Win32.HIWORD(SendMessage(C1.Win.TrueDBGrid.Util.Win32.Api.EM_GETSEL));
		}
    
		internal int SendMessage(int msg)
		{
			// Dispatched synchronously through this control's own WndProc rather than the system,
			// so overrides such as the paste handling apply; the result is cut down to int.
			Message m = Message.Create(Handle, msg, (IntPtr)0, (IntPtr)0);
			WndProc(ref m);
			return 	(int)m.Result;
		}

		internal int SendMessage(int msg, int wParam)	
		{
			Message m = Message.Create(Handle, msg, (IntPtr)wParam, (IntPtr)0);
			WndProc(ref m);
			return 	(int)m.Result;
		}
    
		internal int SendMessage(int msg, Point pt)	
		{
			// The point is packed into lParam by IntPtrFromPoint; wParam is zero.
			Message m = Message.Create(Handle, msg, (IntPtr)0, C1.Util.Win.Win32.IntPtrFromPoint(pt));
			WndProc(ref m);
			return 	(int)m.Result;
		}
		internal int SendMessage(int msg, IntPtr wParam, IntPtr lParam)
		{
			Message m = Message.Create(Handle, msg, wParam, lParam);
			WndProc(ref m);
			return 	(int)m.Result;
		}
    
		#endregion

	}
}
