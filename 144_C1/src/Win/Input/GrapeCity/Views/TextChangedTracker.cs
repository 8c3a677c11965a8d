/*
 * Accumulates a series of text and selection snapshots into one changed range, measured against
 * the first snapshot. Update compares each new snapshot with the previous one. When the text
 * differs, it recomputes the unchanged prefix and suffix between the original and the new text. It
 * stores the prefix length as ChangedPosition and the number of replaced original characters as
 * ChangedOffset, and the string properties cut those parts out of the original and latest texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.Input.GrapeCity.Views
{
    internal class TextChangedTracker
    {
		#region NESTED CLASS

		private class TextChangedInfo
		{
			public string Text;
			public int SelectionStart;
			public int SelectionLength;

			public TextChangedInfo(string text, int selectionStart, int selectionLength)
			{
				Text = text ?? string.Empty;
				SelectionStart = selectionStart;
				SelectionLength = selectionLength;
			}

			public int SelectionEnd
			{
				get { return SelectionStart + SelectionLength; }
			}

			public override bool Equals(object obj)
			{
				TextChangedInfo textChangedInfo = obj as TextChangedInfo;

				if (textChangedInfo != null)
					if (textChangedInfo.Text == this.Text
						&& textChangedInfo.SelectionStart == this.SelectionStart
						&& textChangedInfo.SelectionLength == this.SelectionLength)
						return true;

				return false;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}

		#endregion NESTED CLASS

		#region MEMBER

		private int _changedOffset;
		/// <summary>
		/// The value -1 means no text change yet, and IsChanged and the string properties depend on
		/// it.
		/// </summary>
		private int _changedPosition = -1;

		private List<TextChangedInfo> _trackList = new List<TextChangedInfo>();
		private TextChangedInfo _originalTextChangedInfo;
		private TextChangedInfo _lastTextChangedInfo;

		#endregion MEMBER

		#region PROPERTY

		public bool IsChanged
		{
			get { return _changedPosition != -1; }
		}

		public int ChangedPosition
		{
			get { return _changedPosition; }
		}

		public int ChangedOffset
		{
			get { return _changedOffset; }
		}

		public string OldText
		{
			get { return _originalTextChangedInfo.Text; }
		}

		public string NewText
		{
			get
			{
				if (IsChanged)
					return _lastTextChangedInfo.Text;
				else
					return string.Empty;
			}
		}

		public string ChangedOldText
		{
			get
			{
				if (IsChanged)
					return OldText.Substring(ChangedPosition, ChangedOffset);
				else
					return string.Empty;
			}
		}

		public string ChangedNewText
		{
			get
			{
				if (IsChanged)
				{
					string oldText = OldText;
					string newText = NewText;
					// The inserted length is the replaced length plus the growth of the text, for
					// example 0 + 7 - 6 = 1.
					return newText.Substring(ChangedPosition, ChangedOffset + newText.Length - oldText.Length);
				}
				else
					return string.Empty;
			}
		}

		#endregion

		#region CONSTRUCTOR

		public TextChangedTracker(string text, int selectionStart, int selectionLength)
		{
			_originalTextChangedInfo = new TextChangedInfo(text, selectionStart, selectionLength);
			_lastTextChangedInfo = _originalTextChangedInfo;
			_trackList.Add(_lastTextChangedInfo);
		}

		#endregion CONSTRUCTOR

		#region UPDATE TRACKING

		/// <summary>
		/// Ignores null and the same instance passed again. A snapshot with equal text is still
		/// recorded, which only moves the selection used for the next comparison. The prefix scan
		/// is capped by the smaller caret start and any earlier change start, and the suffix scan
		/// by the shorter tail after each selection end. Example: original "abcdef" with caret 2
		/// and new "abXcdef" with caret 3 give prefix 2 and suffix 4. That makes ChangedPosition 2
		/// and ChangedOffset 6 - 4 - 2 = 0, so ChangedOldText is "" and ChangedNewText is "X".
		/// </summary>
		private void Update(TextChangedInfo textChangedInfo)
		{
			if (textChangedInfo == null || ReferenceEquals(_lastTextChangedInfo, textChangedInfo))
				return;

			if (textChangedInfo.Text != _lastTextChangedInfo.Text)
			{
				string oldText = _originalTextChangedInfo.Text;// current text
				string lastText = _lastTextChangedInfo.Text; // last text
				string newText = textChangedInfo.Text; // new text

				// replace or delete, update left charslength
				int startChars = 0;// left chars count that not changed
				// The prefix scan covers only characters before the earliest caret or earlier
				// change position, and it stops at the first mismatch.
				int changedPosition = Math.Min(_lastTextChangedInfo.SelectionStart, textChangedInfo.SelectionStart);
				// This local shadows the field and combines the earlier change start with the
				// current carets, and the field itself is written only after both scans.
				int _changedPosition = (this._changedPosition == -1) ? changedPosition : Math.Min(this._changedPosition, changedPosition);
				for (int i = 0; i < _changedPosition; i++)
				{
					if (oldText[i] == newText[i])
						startChars++;
					else
						break;
				}

				// insert or delete, update right charslength
				int endChars = 0;// right chars count that not changed
				int rightLength = Math.Min(lastText.Length - _lastTextChangedInfo.SelectionEnd, newText.Length - textChangedInfo.SelectionEnd);
				int restRightLength = (this._changedPosition == -1) ? rightLength : Math.Min(oldText.Length - (this._changedOffset + this._changedPosition), rightLength);
				for (int i = 0; i < restRightLength; i++)
				{
					if (oldText[oldText.Length - 1 - i] == newText[newText.Length - 1 - i])
						endChars++;
					else
						break;
				}

				this._changedPosition = startChars;
				this._changedOffset = oldText.Length - endChars - startChars;
			}

			_lastTextChangedInfo = textChangedInfo;
			_trackList.Add(_lastTextChangedInfo);
		}

		public void Update(string text, int selectionStart, int selectionLength)
		{
			this.Update(new TextChangedInfo(text, selectionStart, selectionLength));
		}

		#endregion
	}
}
