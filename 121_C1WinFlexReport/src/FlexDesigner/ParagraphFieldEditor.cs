/*
 * Lets the user edit a report paragraph field in place, in a RichTextBox laid over the designer
 * surface. Plain runs are loaded as formatted text. Each expression run is loaded as a visible
 * "{expression}" that carries a hidden RTF group holding a marker, a decimal length, a comma and
 * the run's serialized data. StartEditing positions the control, fills it with InternalSetContent
 * and keeps an RTF snapshot. EndEditing compares against that snapshot and, if the text changed,
 * rebuilds the field's runs with InternalGetContent, which reads formats back character by
 * character. Keyboard, mouse and selection handlers widen any selection that touches an expression
 * to cover the whole expression, using _selectionChangedCounter to block re-entry. A single
 * selected expression is exposed as a proxy object, and Copy/Cut remove the hidden data from the
 * plain-text clipboard format.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Win;
using static C1.Util.Win.Win32;
using C1.Win.Document;
using C1.Win.Command;
using C1.Win.Interop;
using C1.Util.DX;

namespace C1.Win.FlexReport.FlexDesigner
{
	//----------------------------------------------------------------------------
	internal class ParagraphFieldEditor : RichTextBox
	{
		//----------------------------------------------------------------------------
		internal const string c_ExpressionStart = "{";
		/// <summary>
		/// Both delimiters are single braces, which the user can also type; a brace pair only
		/// counts as an expression when the marker below lies between the two braces.
		/// </summary>
		internal const string c_ExpressionEnd = "}";
		// invisible text start/end points of the expression (because we are storing data of xml in it)
		private const string c_InvisibleTextStart = "\\v ";
		private const string c_InvisibleTextEnd = "\\v0 ";

		//----------------------------------------------------------------------------

		internal const string c_ValueFieldDataID = "FC2CD2495D204E85A1C5AB810EF1BEFF";
		/// <summary>
		/// The designer that hosts this control; it provides the bands, zoom, focus target and
		/// undo.
		/// </summary>
		private C1FlexReportDesigner _owner;
		/// <summary>
		/// Field being edited; set in StartEditing and cleared in EndEditing, and GetRtfTag reads
		/// the report through it.
		/// </summary>
		private ModelField _model;
		private bool _isEditing;
		/// <summary>
		/// Set on entry to EndEditing so that a nested call, such as one raised by the focus change
		/// it causes, returns at once; only StartEditing clears it.
		/// </summary>
		private bool _ending;
		/// <summary>
		/// RTF captured right after loading; EndEditing writes back only if the current Rtf differs
		/// from it.
		/// </summary>
		private string _savedContent;
		/// <summary>
		/// Anchor of a mouse or keyboard selection, meaning the end that stays fixed while the
		/// other end moves.
		/// </summary>
		private int _selectionStartCharIndex;
		/// <summary>
		/// Last normalized selection bounds, always in ascending order; OnSelectionChanged compares
		/// the new selection against them to tell which end moved.
		/// </summary>
		private int _prevSelectionStart, _prevSelectionEnd;
		/// <summary>
		/// While nonzero, OnSelectionChanged does nothing, so programmatic Select calls and content
		/// loading do not trigger the expression-snapping logic.
		/// </summary>
		private int _selectionChangedCounter;
		private bool _mouseDown;
		/// <summary>
		/// Character index at the last mouse move; the drag selection is redone only when this
		/// changes.
		/// </summary>
		private int _prevMouseCharIndex;
		/// <summary>
		/// Proxy for the one expression that is exactly selected, or null.
		/// </summary>
		private ParagraphTextProxy _selectedObject;

		//----------------------------------------------------------------------------
		public ParagraphFieldEditor(C1FlexReportDesigner owner)
		{
			// The control stays hidden until StartEditing places it over a field, and
			// HideSelection is off so the selection remains drawn after focus moves elsewhere.
			_owner = owner;
			Visible = false;
			this.HideSelection = false;
			_owner.Controls.Add(this);
			this.BorderStyle = BorderStyle.None;
		}

		//----------------------------------------------------------------------------
		#region Clipboard operations
		private bool RemoveTags(ref string s)
		{
			// Deletes every marker together with its length, comma and data, leaving only the
			// visible "{expression}". Example: for "a{" + marker + "5,abcdeX+1}" the parse reads 5
			// and removes the marker through the five data characters, which leaves "a{X+1}".
			// Returns true if anything was removed.
			if (string.IsNullOrEmpty(s))
				return false;
			bool res = false;
			for (; ; )
			{
				int start = s.IndexOf(c_ValueFieldDataID);
				if (start < 0)
					break;
				// found tag - remove it
				int startExpr = start;
				start += c_ValueFieldDataID.Length;
				int startLen = start;
				start = s.IndexOf(',', start);
				// The digits between the marker and the first comma give the data length; if no
				// comma or no number is found, the call throws, and ReplaceClipboardText's catch
				// absorbs it.
				int dataLen = int.Parse(s.Substring(startLen, start - startLen));
				// The removed count runs from the marker through the comma plus dataLen further
				// characters.
				s = s.Remove(startExpr, start + dataLen + 1 - startExpr);
				res = true;
			}
			return res;
		}
		private void ReplaceClipboardText()
		{
			// Runs after the base Copy/Cut. The plain and Unicode text formats get the stripped
			// text, and the RTF is put back unchanged, so pasting into this editor still brings
			// the hidden data along.
			try
			{
				string clpText = Clipboard.GetText();
				if (RemoveTags(ref clpText))
				{
					// The RTF must be read before the clipboard is replaced, because SetDataObject
					// overwrites all formats at once.
					string rtfText = Clipboard.GetText(TextDataFormat.Rtf);
					DataObject obj = new DataObject();
					obj.SetText(clpText, TextDataFormat.Text);
					obj.SetText(clpText, TextDataFormat.UnicodeText);
					obj.SetText(rtfText, TextDataFormat.Rtf);
					// Passing true keeps the data on the clipboard after the application exits.
					// Any clipboard failure is swallowed, and in that case the base copy stays as
					// it was.
					Clipboard.SetDataObject(obj, true);
				}
			}
			catch
			{ }
		}
		#endregion

		//----------------------------------------------------------------------------
		#region Selected Object
		private struct ExpressionInfo
		{
			/// <summary>
			/// Serialized data of the expression; a null value marks the Empty instance.
			/// </summary>
			public string Data;
			/// <summary>
			/// Span of the whole expression in the control's text, counting both braces and the
			/// hidden data, so Start + Length is the index just past the closing brace.
			/// </summary>
			public int Start, Length;
			public bool IsEmpty { get { return Data == null; } }
			public static readonly ExpressionInfo Empty = new ExpressionInfo() { Data = null };
		}
		//----------------------------------------------------------------------------
		private class ParagraphTextProxy : ParagraphText
		{
			/// <summary>
			/// The owning editor while this proxy is selected; set to null when it is replaced,
			/// which stops its later changes from touching the control.
			/// </summary>
			public ParagraphFieldEditor Editor;
			public ExpressionInfo Info;


			//----------------------------------------------------------------------------
			//----------------------------------------------------------------------------

			internal override void OnDataPropertyChanged()
			{
                // Writes a changed proxy back into the control. This happens only while the
                // editor's selection still covers exactly this expression's span; otherwise the
                // call does nothing.
                if (Editor == null)
                    return;
                int selStart = Editor.SelectionStart;
                int selLength = Editor.SelectionLength;
                if (selStart != Info.Start || selLength != Info.Length)
                    return;
                // regenerate rtf for our expression
                string rtf;
                int len;
                // Builds fresh RTF from this proxy's current data and expression; the length
                // output is not used here.
                Editor.GetRtfTag(this, out rtf, out len);

				// Replacing the text fires selection changes, and the counter keeps
				// OnSelectionChanged from snapping the selection or swapping the selected object
				// meanwhile.
				Editor._selectionChangedCounter++;
                // replace entire expression with new one
                Editor.SetSelectedRtf(rtf);
                // select text of expression again after the replacement
                ExpressionInfo inf = Editor.GetExpressionInfo(Editor.Text, selStart + 1);
                if (inf.IsEmpty)
                    Editor.Select(Info.Start, 0);
                else
                {
                    Info = inf;
                    Editor.Select(Info.Start, Info.Length);
                }
				Editor._selectionChangedCounter--;
                // When the new RTF is no longer an expression, the proxy is dropped only after the
                // counter has been released.
                if (inf.IsEmpty)
                    Editor.SetSelectedObject(ExpressionInfo.Empty);
            }
		}

		//----------------------------------------------------------------------------
		private void SetSelectedObject(ExpressionInfo ei)
		{
			// An empty input detaches and clears the current proxy. A non-empty input builds a new
			// proxy from the span's data, unless the current proxy already has the same span, in
			// which case nothing changes and no event is raised.
			if (ei.IsEmpty)
			{
				if (_selectedObject == null)
					return;
				_selectedObject.Editor = null;
				_selectedObject = null;
			}
			else
			{
				if (_selectedObject != null && _selectedObject.Info.Start == ei.Start && _selectedObject.Info.Length == ei.Length)
					return;
				ParagraphTextProxy pt = new ParagraphTextProxy();
				pt.ReadFromString(ei.Data);
				pt.Editor = this;
				pt.Info = ei;
				// The old proxy loses its editor, so edits still pending on it cannot rewrite the
				// control.
				if (_selectedObject != null)
					_selectedObject.Editor = null;
				_selectedObject = pt;
			}
			OnSelectedObjectChanged();
		}

		//----------------------------------------------------------------------------
		/// <summary>
		/// Occurs when <see cref="SelectedObject"/> has been changed.
		/// </summary>
		public event EventHandler SelectedObjectChanged;

		//----------------------------------------------------------------------------
		/// <summary> 
		/// Gets the selected object.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ParagraphItem SelectedObject
		{
			// Returns null when no single whole expression is selected.
			get { return _selectedObject; }
		}
		#endregion

		//----------------------------------------------------------------------------
		#region Rtf conversion
		private void SetSelectedRtf(string rtf)
		{
			// Sets the base property directly; RichEdit replaces the current selection, or inserts
			// at the caret when nothing is selected.
			base.SelectedRtf = rtf;
		}
		//----------------------------------------------------------------------------
		private string CheckRtf(string s)
		{
			// Escapes backslash first and braces after, so the added backslashes are not doubled;
			// used for the literal expression delimiters.
			return s
				.Replace("\\", "\\\\")
				.Replace("{", "\\{")
				.Replace("}", "\\}");

		}
		//----------------------------------------------------------------------------
		private string CheckRtfUnicode(string s)
		{
			if (string.IsNullOrEmpty(s))
				return string.Empty;
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				switch (c)
				{
					case '\\':
					case '{':
					case '}':
						sb.Append("\\" + c);
						break;

					default:
						if (c <= 127 && c >= ' ')
							sb.Append(c);
						else
							sb.Append("\\u" + Convert.ToUInt32(c) + "?");
						break;
				}
			}
			return sb.ToString();
		}

		//----------------------------------------------------------------------------
		private void GetRtfTag(ParagraphText pt, out string rtf, out int textLength)
		{
			// Builds a standalone RTF fragment for one run and reports how many characters it adds
			// to the control's Text. For an expression the visible text is "{" + hidden(marker,
			// digits, ",", data) + expression + "}". Example: with 12 characters of data and the
			// expression "A", textLength is the marker length plus 1 + 2 + 1 + 12 + 1 + 1, which
			// is marker length plus 18.
			textLength = 0;

			StringBuilder sb = new StringBuilder();
			sb.Append("{\\rtf1 ");
			if (pt.Text.IsExpression)
			{
				string s = pt.WriteDataToString();
				// Line breaks are reduced to "\n" before the length is written, so the stored
				// count matches the characters the control keeps and that GetExpressionInfo later
				// reads.
				s = s.Replace("\r\n", "\n");

				textLength += c_ExpressionStart.Length;
				sb.Append(CheckRtf(c_ExpressionStart));
				// The hidden group starts here; the brace appended after the data closes it, so
				// the expression text and the closing delimiter are shown again.
				sb.Append("{" + c_InvisibleTextStart);
				textLength += c_ValueFieldDataID.Length;
				sb.Append(c_ValueFieldDataID);

				// The length is written in decimal, and its digit count adds to textLength because
				// the digits are stored as hidden characters too.
				string l = s.Length.ToString();
				textLength += l.Length;
				sb.Append(l);

				textLength += 1;
				sb.Append(",");

				textLength += s.Length;
				sb.Append(CheckRtfUnicode(s));

				sb.Append("}");
				s = pt.Text.Expression;
				s = s.Replace("\r\n", "\n");

				textLength += s.Length;
				sb.Append(CheckRtfUnicode(s));
				textLength += c_ExpressionEnd.Length;
				sb.Append(CheckRtf(c_ExpressionEnd));
			}
			else
			{
				// A non-expression run is shown as its report-formatted value, which needs _model
				// to be set.
				string v = this._model.Designer.Field.ParentReport.ValueToString(pt.Text.Value);
				v = v.Replace("\r\n", "\n");
				textLength += v.Length;
				sb.Append(CheckRtfUnicode(v));
			}
			sb.Append("}");
			rtf = sb.ToString();
		}

		//----------------------------------------------------------------------------
		private Color GetBrushColor(C1Brush brush)
		{
			// Only solid brushes have a single color; any other brush gives Transparent, which
			// callers treat as "no back color".
			C1SolidBrush sb = brush as C1SolidBrush;
			if (sb != null)
				return sb.Color;
			return Color.Transparent;
		}

		//----------------------------------------------------------------------------
		private void GetCharFormat(ref CHARFORMAT2 result)
		{
			// cbSize must be set or the message fails. With SCF_SELECTION the control clears the
			// dwMask bit of any attribute that is not uniform across the selection, which is how
			// the nullable Selection* properties detect mixed formatting.
			result.cbSize = Marshal.SizeOf(typeof(CHARFORMAT2));
			Win32.SendMessageSetCharFormat2(this.Handle, win.EM_GETCHARFORMAT, win.SCF_SELECTION, ref result);
		}

		//----------------------------------------------------------------------------
		private void SetCharFormat(ref CHARFORMAT2 result)
		{
			// Only the attributes whose bits are in dwMask change; all other formatting of the
			// selection stays as it was.
			result.cbSize = Marshal.SizeOf(typeof(CHARFORMAT2));
			Win32.SendMessageSetCharFormat2(this.Handle, win.EM_SETCHARFORMAT, win.SCF_SELECTION, ref result);
		}

		//----------------------------------------------------------------------------
		private void SetSel(int selectionStart, int selectionLength)
		{
			// EM_SETSEL takes start and end positions, so the length is turned into an end index.
			// SetSel(0, -1) gives end -1, which selects all text.
			Win32.SendMessage(this.Handle, win.EM_SETSEL, (int)selectionStart, (int)selectionStart + (int)selectionLength);
		}

		//----------------------------------------------------------------------------
		private void SetSel(int selectionStart)
		{
			// The end of -1 extends the selection from selectionStart to the end of the text. A
			// start of -1 removes the selection.
			Win32.SendMessage(this.Handle, win.EM_SETSEL, (int)selectionStart, -1);
		}

		//----------------------------------------------------------------------------
		private int ToRtfFontSize(float size)
		{
			// Converts points to twips (1/20 point), the unit of yHeight; for example 12 pt gives
			// 240.
			return (int)Math.Round(size / 72.0 * 1440.0);
		}

		//----------------------------------------------------------------------------
		private float FromRtfFontSize(int size)
		{
			// Inverse of ToRtfFontSize: 240 twips gives 12 pt.
			return size / 1440f * 72f;
		}

		//----------------------------------------------------------------------------
		private void InternalSetContent(ParagraphField field)
		{
			// Clears the control and selection state, then appends each run of the field in order
			// and formats it. Leaving the field null gives an empty control.
			Clear();
			_selectionStartCharIndex = 0;
			_prevSelectionStart = _prevSelectionEnd = 0;
			_mouseDown = false;
			if (field == null)
				return;

            // Suppresses selection snapping for the many internal selection changes made while
            // loading.
            _selectionChangedCounter++;
			this.Font = field.Font.Font;
			this.ForeColor = field.ForeColor;
			FieldBaseDesigner.SetControlForeBackColors(field, field.ForeColor, this);

			foreach (ParagraphText pt in field.Content)
			{
				// The caret before insertion marks where this run starts.
				int i = this.SelectionStart;
				if (pt.Text.IsExpression)
				{
					int len; string rtf;
					GetRtfTag(pt, out rtf, out len);
					SetSelectedRtf(rtf);
				}
				else
				{
					// start should be value -> text
					string t = field.ParentReport.ValueToString(pt.Text.Value);
					this.SelectedText = t;
				}
				// Because runs are appended at the end, selecting from i to the end covers exactly
				// the run just inserted.
				SetSel(i);

				CHARFORMAT2 f = new CHARFORMAT2();
				f.cbSize = Marshal.SizeOf(f);
				// Every attribute is set explicitly, so each run carries its full format and
				// AreFormatsEqual can split runs cleanly when reading back.
				f.dwMask = win.CFM_BOLD | win.CFM_ITALIC | win.CFM_STRIKEOUT | win.CFM_UNDERLINE | win.CFM_SIZE | win.CFM_FACE | win.CFM_COLOR | win.CFM_BACKCOLOR | win.CFM_CHARSET;
				f.dwEffects = 0;
				Font pf = pt.Font.Font;
				if (pf.Bold)
					f.dwEffects |= win.CFE_BOLD;
				if (pf.Italic)
					f.dwEffects |= win.CFE_ITALIC;
				if (pf.Underline)
					f.dwEffects |= win.CFE_UNDERLINE;
				if (pf.Strikeout)
					f.dwEffects |= win.CFE_STRIKEOUT;
				f.yHeight = ToRtfFontSize(pf.Size);
				f.szFaceName = pf.Name;
				f.crTextColor = (uint)ColorTranslator.ToOle(pt.ForeColor);
				f.bCharSet = pf.GdiCharSet;

				Color c = GetBrushColor(pt.Background);
				// A transparent or invisible background is stored as auto back color rather than
				// as a color value.
				if (C1Colors.IsVisible(c))
					f.crBackColor = ColorTranslator.ToOle(c);
				else
					f.dwEffects |= win.CFE_AUTOBACKCOLOR;

				Win32.SendMessageSetCharFormat2(this.Handle, win.EM_SETCHARFORMAT, win.SCF_SELECTION, ref f);

				// Drops the selection before the next run is inserted, so that run does not
				// replace this one.
				SetSel(-1);
			}
			SetSel(0, 0);
			_selectionChangedCounter--;
		}
		//----------------------------------------------------------------------------
		private bool AreFormatsEqual(ref CHARFORMAT2 f1, ref CHARFORMAT2 f2)
		{
			// Two formats match only if, for each attribute, the uniform/mixed mask bit matches
			// and the value matches. Back color values are compared only when f1 is not auto, and
			// charset is ignored.
			if ((f1.dwMask & win.CFM_BOLD) != (f2.dwMask & win.CFM_BOLD))
				return false;
			if ((f1.dwEffects & win.CFE_BOLD) != (f2.dwEffects & win.CFE_BOLD))
				return false;
			if ((f1.dwMask & win.CFM_ITALIC) != (f2.dwMask & win.CFM_ITALIC))
				return false;
			if ((f1.dwEffects & win.CFE_ITALIC) != (f2.dwEffects & win.CFE_ITALIC))
				return false;
			if ((f1.dwMask & win.CFM_STRIKEOUT) != (f2.dwMask & win.CFM_STRIKEOUT))
				return false;
			if ((f1.dwEffects & win.CFE_STRIKEOUT) != (f2.dwEffects & win.CFE_STRIKEOUT))
				return false;
			if ((f1.dwMask & win.CFM_UNDERLINE) != (f2.dwMask & win.CFM_UNDERLINE))
				return false;
			if ((f1.dwEffects & win.CFE_UNDERLINE) != (f2.dwEffects & win.CFE_UNDERLINE))
				return false;
			if ((f1.dwMask & win.CFM_SIZE) != (f2.dwMask & win.CFM_SIZE))
				return false;
			if (f1.yHeight != f2.yHeight)
				return false;
			if ((f1.dwMask & win.CFM_COLOR) != (f2.dwMask & win.CFM_COLOR))
				return false;
			if (f1.crTextColor != f2.crTextColor)
				return false;
			if ((f1.dwMask & win.CFM_BACKCOLOR) != (f2.dwMask & win.CFM_BACKCOLOR))
				return false;
			if ((f1.dwEffects & win.CFE_AUTOBACKCOLOR) != (f2.dwEffects & win.CFE_AUTOBACKCOLOR))
				return false;
			if ((f1.dwEffects & win.CFE_AUTOBACKCOLOR) == 0 && f1.crBackColor != f2.crBackColor)
				return false;
			if ((f1.dwMask & win.CFM_FACE) != (f2.dwMask & win.CFM_FACE))
				return false;
			if (f1.szFaceName != f2.szFaceName)
				return false;
			return true;
		}
		//----------------------------------------------------------------------------
		private void SetCharFormat(ParagraphText pt, Font defFont, Color defForeColor, Color defBackColor, ref CHARFORMAT2 cf)
		{
			// Builds the run's font and colors from the field defaults, overriding only the
			// attributes whose dwMask bit is set. If the result equals the field font, the run's
			// font is reset so that it follows the field font.
			FontStyle fs = defFont.Style;
			float fsize = defFont.Size;
			string fface = defFont.Name;

			if ((cf.dwMask & win.CFM_BOLD) != 0)
			{
				if ((cf.dwEffects & win.CFE_BOLD) != 0)
					fs |= FontStyle.Bold;
				else
					fs &= ~FontStyle.Bold;
			}
			if ((cf.dwMask & win.CFM_ITALIC) != 0)
			{
				if ((cf.dwEffects & win.CFE_ITALIC) != 0)
					fs |= FontStyle.Italic;
				else
					fs &= ~FontStyle.Italic;
			}
			if ((cf.dwMask & win.CFM_STRIKEOUT) != 0)
			{
				if ((cf.dwEffects & win.CFE_STRIKEOUT) != 0)
					fs |= FontStyle.Strikeout;
				else
					fs &= ~FontStyle.Strikeout;
			}
			if ((cf.dwMask & win.CFM_UNDERLINE) != 0)
			{
				if ((cf.dwEffects & win.CFE_UNDERLINE) != 0)
					fs |= FontStyle.Underline;
				else
					fs &= ~FontStyle.Underline;
			}
			if ((cf.dwMask & win.CFM_SIZE) != 0)
				fsize = FromRtfFontSize(cf.yHeight);
			if ((cf.dwMask & win.CFM_FACE) != 0)
				fface = cf.szFaceName;
			// Float sizes are compared exactly; twip rounding can make a size such as 10.5 pt (210
			// twips) round-trip to the same value, but other sizes may not.
			if (fface == defFont.Name && fs == defFont.Style && fsize == defFont.Size)
				pt.Font.Reset();
			else
				pt.Font.Font = new Font(fface, fsize, fs);

			if ((cf.dwMask & win.CFM_COLOR) != 0)
				pt.ForeColor = ColorTranslator.FromOle((int)cf.crTextColor);
			else
				pt.ForeColor = defForeColor;

			if ((cf.dwMask & win.CFM_BACKCOLOR) != 0)
			{
				if ((cf.dwEffects & win.CFE_AUTOBACKCOLOR) != 0)
					pt.BackColor = Color.Transparent;
				else pt.BackColor = ColorTranslator.FromOle(cf.crBackColor);
			}
			else
				pt.BackColor = defBackColor;

		}
		//----------------------------------------------------------------------------
		private void AddTextRun(ParagraphField field, string text, int startIndex, int length, ref CHARFORMAT2 cf)
		{
			// Appends a plain-text run for text[startIndex, startIndex + length) that uses the
			// format cf.
			ParagraphText pt = new ParagraphText();
			pt.Text.Value = text.Substring(startIndex, length);
			SetCharFormat(pt, field.Font.Font, field.ForeColor, Color.Transparent, ref cf);
			field.Content.Add(pt);
		}

		//----------------------------------------------------------------------------
		private void InternalGetContent(ParagraphField field)
		{
			// Rebuilds field.Content from the control. Select-all reads the field-wide defaults;
			// then the text is scanned one character at a time, so a run ends wherever the format
			// changes and each expression becomes a run of its own. The parsing relies on Text
			// including the hidden data characters.
			field.Content.Clear();
			string text = this.Text;
			if (string.IsNullOrEmpty(text))
				return;
			// The control stores soft line breaks as \v; they are saved as normal newlines. The
			// replacement keeps the string length, so the indexes used below match the control's.
			text = text.Replace("\v", "\n");

			_selectionChangedCounter++;

			// Redraw is turned off while the scan moves the selection one character at a time; it
			// is turned back on at the end of the method.
			Win32.SendMessage(this.Handle, win.WM_SETREDRAW, (int)0, (int)0);
			field.ParentReport.BeginUpdate();
			CHARFORMAT2 cfDef = new CHARFORMAT2();
			// Start 0 and length -1 select everything, so the mask bits that come back show which
			// attributes are uniform across the whole field.
			SetSel(0, -1);
			GetCharFormat(ref cfDef);
			if ((cfDef.dwMask & win.CFM_BOLD) != 0)
				field.Font.Bold = (cfDef.dwEffects & win.CFE_BOLD) != 0;
			if ((cfDef.dwMask & win.CFM_ITALIC) != 0)
				field.Font.Italic = (cfDef.dwEffects & win.CFE_ITALIC) != 0;
			if ((cfDef.dwMask & win.CFM_STRIKEOUT) != 0)
				field.Font.Strikethrough = (cfDef.dwEffects & win.CFE_STRIKEOUT) != 0;
			if ((cfDef.dwMask & win.CFM_UNDERLINE) != 0)
				field.Font.Underline = (cfDef.dwEffects & win.CFE_UNDERLINE) != 0;
			if ((cfDef.dwMask & win.CFM_SIZE) != 0)
				field.Font.Size = FromRtfFontSize(cfDef.yHeight);
			if ((cfDef.dwMask & win.CFM_FACE) != 0)
				field.Font.Name = cfDef.szFaceName;
			if ((cfDef.dwMask & win.CFM_COLOR) != 0)
				field.ForeColor = ColorTranslator.FromOle((int)cfDef.crTextColor);

			int i = 0;
			int iRunStart = 0;
			SetSel(0, 0);
			while (i < text.Length)
			{
				// A '{' is only a candidate; GetExpressionInfo decides whether it begins a real
				// expression.
				if (string.Compare(text, i, c_ExpressionStart, 0, c_ExpressionStart.Length) == 0)
				{
					// found expression
					ExpressionInfo ei = GetExpressionInfo(text, i + 1);
					if (!ei.IsEmpty)
					{
						// The pending plain run is flushed first, with cfDef still holding the
						// format of that run.
						if (iRunStart != i)
							AddTextRun(field, text, iRunStart, i - iRunStart, ref cfDef);
						// select expression to apply default format
						SetSel(ei.Start, ei.Length);
						// create expression paragraph text and apply data from expression
						ParagraphText pt = new ParagraphText();
						pt.ReadFromString(ei.Data);
						// cfDef is reused for the expression's format; since iRunStart then equals
						// i, the next character overwrites it.
						GetCharFormat(ref cfDef);
						SetCharFormat(pt, field.Font.Font, field.ForeColor, Color.Transparent, ref cfDef);
						field.Content.Add(pt);
						// continue from the end of expression
						i = ei.Start + ei.Length;
						iRunStart = i;
						continue;
					}
				}

				// select char to check its properties
				SetSel(i, 1);
				CHARFORMAT2 cf = new CHARFORMAT2();
				GetCharFormat(ref cf);
				// The first character of a run sets the reference format; later characters end the
				// run when their format differs.
				if (i == iRunStart)
					cfDef = cf;
				else
				{
					// check if char has the same properties as previous one
					if (!AreFormatsEqual(ref cfDef, ref cf))
					{
						AddTextRun(field, text, iRunStart, i - iRunStart, ref cfDef);
						iRunStart = i;
						cfDef = cf;
					}
				}
				i++;
			}
			// Flushes the last plain run; nothing is added if the text ended with an expression.
			if (iRunStart < text.Length)
				AddTextRun(field, text, iRunStart, text.Length - iRunStart, ref cfDef);

			field.ParentReport.EndUpdate();
			Win32.SendMessage(this.Handle, win.WM_SETREDRAW, (int)1, (int)0);

			_selectionChangedCounter--;
		}
		//----------------------------------------------------------------------------
		private ExpressionInfo GetExpressionInfo(string text, int pos)
		{
			// Finds the expression around caret position pos: it looks back from pos - 1 for '{'
			// and gives up at any '}', then looks forward for '}' and gives up at any '{' or at
			// the end of the text. Example: for an expression with Start 4 and Length 6 and no
			// other braces, positions 5 to 9 match, while 4 and 10 do not. A pos at or past the
			// end of the text returns Empty.
			if (pos >= text.Length)
				return ExpressionInfo.Empty;

			// find starting bracket
			int iStart = pos - 1;
			while (iStart >= 0)
			{
				if (string.Compare(text, iStart, c_ExpressionEnd, 0, c_ExpressionEnd.Length) == 0)
					return ExpressionInfo.Empty;
				if (string.Compare(text, iStart, c_ExpressionStart, 0, c_ExpressionStart.Length) == 0)
					break;
				iStart--;
			}
			if (iStart < 0)
				return ExpressionInfo.Empty;

			// find end of expression
			int iExprEnd = iStart + c_ExpressionStart.Length;
			// The loop stops once no full closing delimiter fits, and the check after it treats
			// that case as no expression.
			while (iExprEnd + c_ExpressionEnd.Length <= text.Length)
			{
				if (string.Compare(text, iExprEnd, c_ExpressionStart, 0, c_ExpressionStart.Length) == 0)
					return ExpressionInfo.Empty;
				if (string.Compare(text, iExprEnd, c_ExpressionEnd, 0, c_ExpressionEnd.Length) == 0)
					break;
				iExprEnd++;
			}
			if (iExprEnd + c_ExpressionEnd.Length > text.Length)
				return ExpressionInfo.Empty;

			// between brackets there must be the invisible value field
			int iStartInvisEnd = text.IndexOf(c_ValueFieldDataID, iStart + c_ExpressionStart.Length, iExprEnd - iStart - c_ExpressionStart.Length);

			// Braces the user typed, with no marker between them, are ordinary text.
			if (iStartInvisEnd < 0)
				return ExpressionInfo.Empty;
			// The length now includes the closing brace, so the span covers the whole expression.
			iExprEnd += c_ExpressionEnd.Length;

			iStartInvisEnd += c_ValueFieldDataID.Length;
			int iEndInvisEnd = text.IndexOf(',', iStartInvisEnd);
			// The data is read by its stated length rather than up to a delimiter, so the data may
			// itself contain commas.
			int iDataLen = int.Parse(text.Substring(iStartInvisEnd, iEndInvisEnd - iStartInvisEnd));
			string data = text.Substring(iEndInvisEnd + 1, iDataLen);
			return new ExpressionInfo()
			{
				Data = data,
				Start = iStart,
				Length = iExprEnd - iStart,
			};
		}

		//----------------------------------------------------------------------------
		private new int GetCharIndexFromPosition(Point pos)
		{
			// Hides the base method to fix clicks past the end of the text: when the hit character
			// is the last one and the point lies at or right of the following position, the index
			// moves one past, so the caret goes after the last character.
			int index = base.GetCharIndexFromPosition(pos);
			Point next = base.GetPositionFromCharIndex(index + 1);
			if (index >= this.TextLength - 1 && next.X <= pos.X)
				index++;
			return index;
		}
		#endregion

		//----------------------------------------------------------------------------
		public void StartEditing(BBId id, char key)
		{
			// Does nothing unless the id resolves to a brick whose field designer is a
			// ParagraphFieldDesigner.
			int idxBand;
			int idxBrick;
			if (!id.FindBandBrick(_owner, out idxBand, out idxBrick))
				return;

			Brick brick = _owner.Bands[idxBand].Bricks[idxBrick];
			_model = (ModelField)brick.Field;
			ParagraphFieldDesigner ffd = _model.Designer as ParagraphFieldDesigner;
			if (ffd == null)
				return;

			_isEditing = true;
			_ending = false;
			// determine bounds of edit control
			BandPoint bp = new BandPoint();
			bp.BandIndex = idxBand;
			bp.Point = brick.Bounds.Location;
			Point2F tl = _owner.BandPointToClient(bp);
			bp.Point.X = brick.Bounds.Right;
			bp.Point.Y = brick.Bounds.Bottom;
			Point2F br = _owner.BandPointToClient(bp);
			Rectangle bounds = new Rectangle(
				(int)tl.X + 1,
				(int)tl.Y + 1,
				(int)(br.X - tl.X),
				(int)(br.Y - tl.Y));

			if (!_owner.Preferences.UseInPlaceFixedFont)
			{
				// in WYSIWYG mode, reduce area by margins
				FieldBase f = _model.Field;
				// Margins are in twips, scaled by zoom and converted to device-independent pixels;
				// for example, a 144-twip margin at zoom 1 is 0.1 inch, so about 9.6 DIPs at 96
				// DPI.
				int left = (int)DesignerUtil.TwipsToDips(f.MarginLeft * _owner.ZoomFactor);
				int top = (int)DesignerUtil.TwipsToDips(f.MarginTop * _owner.ZoomFactor);
				int right = (int)DesignerUtil.TwipsToDips(f.MarginRight * _owner.ZoomFactor);
				int bottom = (int)DesignerUtil.TwipsToDips(f.MarginBottom * _owner.ZoomFactor);
				bounds.X += left;
				bounds.Width -= left + right;
				bounds.Y += top;
				bounds.Height -= top + bottom;
			}
			this.Bounds = bounds;
			// Region coordinates are relative to the control, so the part visible inside the
			// owner's content rectangle is shifted by the control's own position.
			bounds.Intersect(_owner.ContentRect.ToRectangle());
			bounds.Offset(-this.Bounds.X, -this.Bounds.Y);
			this.Region = new Region(bounds);

			InternalSetContent(ffd.Field);
			// Clearing undo after loading means undo cannot go back to the empty control. The
			// snapshot is taken after loading so EndEditing can tell whether anything changed.
			this.ClearUndo();
			_savedContent = this.Rtf;

			this.ZoomFactor = _owner.ZoomFactor;

			Visible = true;
			this.Focus();
			_owner.OnInplaceEditingChanged(EventArgs.Empty);
		}

		//----------------------------------------------------------------------------
		public void EndEditing(bool cancel)
		{
			// Commits only when not cancelled, the field is still a paragraph field and the RTF
			// differs from the snapshot. A cancel leaves the field untouched. The control is then
			// hidden and the owner is notified either way.
			if (_ending)
				return;
			_ending = true;
			_isEditing = false;
			if (!cancel && _model != null && _model.Designer != null && _model.Designer is ParagraphFieldDesigner)
			{
				// Detaches the proxy before reading back, so a late proxy change cannot rewrite
				// the control during InternalGetContent.
				this.SetSelectedObject(ExpressionInfo.Empty);
				if (Rtf != _savedContent)
				{
					ParagraphFieldDesigner ffd = (ParagraphFieldDesigner)_model.Designer;
					// The undo state is saved before the field changes, so undo brings back the
					// content as it was before the edit.
					_owner.UndoSaveState();
					InternalGetContent(ffd.Field);
					_owner.OnValuesChanged(ValuesChangedEventArgs.Default);
				}
			}
			_model = null;
			// Focus returns to the owner only if this control had it, and the _ending guard blocks
			// the nested EndEditing that the lost focus would raise.
			if (this.Focused)
				_owner.Focus();
			Visible = false;
			_owner.OnInplaceEditingChanged(EventArgs.Empty);
		}

		//----------------------------------------------------------------------------
		public void InsertExpression(string expression)
		{
			// When an expression is selected, the caret moves to its start so the new expression
			// is inserted before it instead of replacing it; otherwise any selected text is
			// replaced.
			ParagraphText pt = new ParagraphText();
			pt.Text.Expression = expression;
			string rtf;
			int len;
			GetRtfTag(pt, out rtf, out len);


			if (_selectedObject != null)
			{
				SetSel(_selectedObject.Info.Start, 0);
				SetSelectedRtf(rtf);
			}
			else
				SetSelectedRtf(rtf);
		}
		//----------------------------------------------------------------------------
        public bool IsEditing { get { return _isEditing; } }

        //----------------------------------------------------------------------------
        #region Fonts and Formats
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool? SelectionFontBold
		{
			// Null means the attribute is mixed across the selection; setting null does nothing.
			get { return GetSelectionFontStyle(win.CFM_BOLD, win.CFE_BOLD); }
			set { SetSelectionFontStyle(win.CFM_BOLD, win.CFE_BOLD, value); }
		}

		//----------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool? SelectionFontItalic
		{
			get { return GetSelectionFontStyle(win.CFM_ITALIC, win.CFE_ITALIC); }
			set { SetSelectionFontStyle(win.CFM_ITALIC, win.CFE_ITALIC, value); }
		}

		//----------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool? SelectionFontUnderline
		{
			get { return GetSelectionFontStyle(win.CFM_UNDERLINE, win.CFE_UNDERLINE); }
			set { SetSelectionFontStyle(win.CFM_UNDERLINE, win.CFE_UNDERLINE, value); }
		}

		//----------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool? SelectionFontStrikeout
		{
			get { return GetSelectionFontStyle(win.CFM_STRIKEOUT, win.CFE_STRIKEOUT); }
			set { SetSelectionFontStyle(win.CFM_STRIKEOUT, win.CFE_STRIKEOUT, value); }
		}

		//----------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float? SelectionFontSize
		{
			get
			{
				// Null when the selection mixes sizes; otherwise the size in points.
				CHARFORMAT2 cf = new CHARFORMAT2();
				GetCharFormat(ref cf);
				if ((cf.dwMask & win.CFM_SIZE) == 0)
					return null;
				return FromRtfFontSize(cf.yHeight);
			}
			set
			{
				// Only the size bit is in the mask, so other attributes of the selection keep
				// their values.
				if (value == null) return;
				CHARFORMAT2 cf = new CHARFORMAT2();
				cf.dwMask |= win.CFM_SIZE;
				cf.yHeight = ToRtfFontSize((float)value);
				SetCharFormat(ref cf);
			}
		}

		//----------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectionFontName
		{
			get
			{
				// Null when the selection mixes font faces.
				CHARFORMAT2 cf = new CHARFORMAT2();
				GetCharFormat(ref cf);
				if ((cf.dwMask & win.CFM_FACE) == 0)
					return null;
				return cf.szFaceName;
			}
			set
			{
				if (string.IsNullOrEmpty(value)) return;
				CHARFORMAT2 cf = new CHARFORMAT2();
				cf.dwMask |= win.CFM_FACE;
				cf.szFaceName = value;
				SetCharFormat(ref cf);
			}
		}

		//----------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color? SelectionColor
		{
			get
			{
				// Auto color is reported as Transparent, which is the same value the setter maps
				// back to auto.
				CHARFORMAT2 cf = new CHARFORMAT2();
				GetCharFormat(ref cf);
				if ((cf.dwMask & win.CFM_COLOR) == 0)
					return null;
				if ((cf.dwEffects & win.CFE_AUTOCOLOR) != 0)
					return Color.Transparent;
				return ColorTranslator.FromOle((int)cf.crTextColor);
			}
			set
			{
				// A transparent or invisible color sets auto text color instead of a color value.
				if (value == null) return;
				CHARFORMAT2 cf = new CHARFORMAT2();
				cf.dwMask |= win.CFM_COLOR;
				if (C1Colors.IsVisible((Color)value))
					cf.crTextColor = (uint)ColorTranslator.ToOle((Color)value);
				else
					cf.dwEffects |= win.CFE_AUTOCOLOR;
				SetCharFormat(ref cf);
			}
		}

		//----------------------------------------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color? SelectionBackColor
		{
			get
			{
				// Null when mixed, Transparent when auto, and otherwise the RichEdit back color.
				CHARFORMAT2 cf = new CHARFORMAT2();
				GetCharFormat(ref cf);
				if ((cf.dwMask & win.CFM_BACKCOLOR) == 0)
					return null;
				if ((cf.dwEffects & win.CFE_AUTOBACKCOLOR) != 0)
					return Color.Transparent;
				return ColorTranslator.FromOle(cf.crBackColor);
			}
			set
			{
				// Invisible colors map to auto back color, which matches how InternalSetContent
				// and SetCharFormat read transparency.
				if (value == null) return;
				CHARFORMAT2 cf = new CHARFORMAT2();
				cf.dwMask |= win.CFM_BACKCOLOR;
				if (C1Colors.IsVisible((Color)value))
					cf.crBackColor = ColorTranslator.ToOle((Color)value);
				else
					cf.dwEffects |= win.CFE_AUTOBACKCOLOR;
				SetCharFormat(ref cf);
			}
		}

		//----------------------------------------------------------------------------
		private bool? GetSelectionFontStyle(uint dwMask, uint dwEffect)
		{
			// Reads the selection format and turns one mask/effect pair into a tri-state value:
			// null when mixed, otherwise whether the effect is on.
			CHARFORMAT2 cf = new CHARFORMAT2();
			GetCharFormat(ref cf);
			if ((cf.dwMask & dwMask) == 0) return null;
			return (cf.dwEffects & dwEffect) != 0;
		}

		//----------------------------------------------------------------------------
		private void SetSelectionFontStyle(uint dwMask, uint dwEffect, bool? value)
		{
			// Null does nothing. The struct starts zeroed, so false sends the mask bit with the
			// effect cleared, which turns the style off across the selection.
			if (value == null) return;
			CHARFORMAT2 cf = new CHARFORMAT2();
			cf.dwMask |= dwMask;
			if ((bool)value)
				cf.dwEffects |= dwEffect;
			else
				cf.dwEffects &= ~dwEffect;
			SetCharFormat(ref cf);
		}
		#endregion

		//----------------------------------------------------------------------------
		protected virtual void OnSelectedObjectChanged()
		{
			if (SelectedObjectChanged != null)
				SelectedObjectChanged(this, EventArgs.Empty);
		}

		//----------------------------------------------------------------------------
		protected override void OnGotFocus(EventArgs e)
		{
			// Tells the owner through InvalidateRT each time focus arrives or leaves.
			base.OnGotFocus(e);
			_owner.InvalidateRT(true);
		}

		//----------------------------------------------------------------------------
		protected override void OnLostFocus(EventArgs e)
		{
			// The owner may set Cancel to keep editing active after focus leaves; otherwise the
			// edit is committed.
			base.OnLostFocus(e);
			CancelEventArgs ce = new CancelEventArgs(false);
			_owner.OnParagraphEditorLostFocus(ce);
			if (!ce.Cancel)
			{
				this._isEditing = false;
				this.EndEditing(false);
			}
			_owner.InvalidateRT(true);
		}
		#region Key processing

		//----------------------------------------------------------------------------
		/// <summary>Reports which keys were pressed while this control has focus (opt.).
		/// This method  always returns true for Tab character that allows to use it in the panel.</summary>
		protected override bool IsInputKey(Keys keyData)
		{
			// Tab and Shift+Tab count as input keys so that OnKeyDown receives them instead of
			// normal dialog focus movement.
			if (keyData == Keys.Tab || keyData == (Keys.Tab | Keys.Shift))
				return true;
			return base.IsInputKey(keyData);
		}

		//----------------------------------------------------------------------------
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Tab and Shift+Tab first move focus to the owner, which ends editing through
			// OnLostFocus, and then select the next or previous field.
			if (e.KeyData == Keys.Tab)
			{
				// move to next field
				_owner.Focus();
				_owner.SelectNext(true);
			}
			else if (e.KeyData == (Keys.Tab | Keys.Shift))
			{
				// move to prev field
				_owner.Focus();
				_owner.SelectNext(false);
			}
			else if (e.KeyData == (Keys.Control | Keys.N))
			{
				this.EditExpression(true);
				e.Handled = true;
			}
			else if (e.KeyData == (Keys.Control | Keys.E))
			{
				this.EditExpression(false);
				e.Handled = true;
			}
			else if (this.SelectionLength == 0)
			{
				switch (e.KeyData)
				{
					case Keys.Delete:
						{
							// if cursor is adjunct to paragraph text - select it
							ExpressionInfo eiCur = GetExpressionInfo(this.Text, this.SelectionStart + 1);
							if (!eiCur.IsEmpty)
								this.Select(eiCur.Start, eiCur.Length);
						}
						break;

					case Keys.Back:
					case Keys.Control | Keys.Back:
					case Keys.Control | Keys.Shift | Keys.Back:
					case Keys.Shift | Keys.Back:
						{
							// select paragraph text separately
							ExpressionInfo eiCur = GetExpressionInfo(this.Text, this.SelectionStart - 1);
							if (!eiCur.IsEmpty)
							{
								this.Select(eiCur.Start, eiCur.Length);
								this.SelectedText = string.Empty;
								e.Handled = true;
								return;
							}
						}
						break;
				}
			}

			// Plain Enter commits and never reaches the base, so no new line is added; Enter with
			// modifiers has a different KeyData and goes to the base.
			if (e.KeyData == Keys.Enter)
			{
				// do not add line to minimize the control
				EndEditing(false);
				_owner.Focus();
				return;
			}
			base.OnKeyDown(e);
		}

		//----------------------------------------------------------------------------
		protected override void OnSelectionChanged(EventArgs e)
		{
			// Snaps the new selection so it never splits an expression, after finding which end
			// moved by comparing with _prevSelectionStart/_prevSelectionEnd. Example: with an
			// expression at 4–9 and anchor 3, extending to 3–5 grows the selection to 3–10, and
			// shrinking back to 3–9 collapses it to 3–4.
			if (_selectionChangedCounter != 0)
				return;
			_selectionChangedCounter++;

			ExpressionInfo eiSel = ExpressionInfo.Empty;
			int start = this.SelectionStart;
			int len = this.SelectionLength;
			string text = this.Text;

			if (len == 0)
			{
				eiSel = GetExpressionInfo(text, start);
				if (!eiSel.IsEmpty)
				{
					// A caret inside an expression selects all of it; when the caret moved right,
					// the span is passed from its end.
					if (start > _prevSelectionStart)
					{
						// select end of object
						_prevSelectionStart = eiSel.Start;
						_prevSelectionEnd = eiSel.Start + eiSel.Length;
						this.Select(_prevSelectionEnd, -eiSel.Length);
					}
					else
					{
						// select start of object
						_prevSelectionStart = eiSel.Start;
						_prevSelectionEnd = eiSel.Start + eiSel.Length;
						this.Select(_prevSelectionStart, eiSel.Length);
					}
				}
				else
					_prevSelectionStart = _prevSelectionEnd = start;
				_selectionStartCharIndex = _prevSelectionStart;
			}
			else if (start == _prevSelectionStart)
			{
				// try to expand selection
				eiSel = GetExpressionInfo(text, start + len);
				if (!eiSel.IsEmpty)
				{
					if (start + len > _prevSelectionEnd)
						_prevSelectionEnd = eiSel.Start + eiSel.Length;
					else
						_prevSelectionEnd = eiSel.Start;

					this.Select(start, _prevSelectionEnd - start);
				}
				else
				{
					_prevSelectionStart = start;
					_prevSelectionEnd = start + len;
				}
				_selectionStartCharIndex = _prevSelectionStart;
			}
			else if (start + len == _prevSelectionEnd)
			{
				// try to expand selection
				eiSel = GetExpressionInfo(text, start);
				if (!eiSel.IsEmpty)
				{
					if (start > _prevSelectionStart)
						_prevSelectionStart = eiSel.Start + eiSel.Length;
					else
						_prevSelectionStart = eiSel.Start;
					this.Select(_prevSelectionEnd, -(_prevSelectionEnd - _prevSelectionStart));
				}
				else
				{
					_prevSelectionStart = start;
					_prevSelectionEnd = start + len;
				}
				_selectionStartCharIndex = _prevSelectionEnd;
			}
			else
			{
				// Both ends changed at once, as when selecting a word, so each end is pushed
				// outward to whole expressions. eiSel stays empty here, so no object is selected.
				ExpressionInfo eiStart = GetExpressionInfo(text, start);
				ExpressionInfo eiEnd = GetExpressionInfo(text, start + len);

				_prevSelectionStart = start;
				_prevSelectionEnd = start + len;
				if (!eiStart.IsEmpty)
					_prevSelectionStart = eiStart.Start;
				if (!eiEnd.IsEmpty)
					_prevSelectionEnd = eiEnd.Start + eiEnd.Length;
				if (_prevSelectionStart != start || _prevSelectionEnd != start + len)
				{
					this.Select(_prevSelectionStart, _prevSelectionEnd - _prevSelectionStart);
					_selectionStartCharIndex = _prevSelectionStart;
				}
			}
			// An object is selected only when the final selection is exactly one expression.
			if (!eiSel.IsEmpty && eiSel.Start == _prevSelectionStart && eiSel.Start + eiSel.Length == _prevSelectionEnd)
				SetSelectedObject(eiSel);
			else
				SetSelectedObject(ExpressionInfo.Empty);

			base.OnSelectionChanged(e);
			_selectionChangedCounter--;
		}
		#endregion

		//----------------------------------------------------------------------------
		protected override bool ProcessCmdKey(ref Message m, Keys keyData)
		{
			// Copy and cut keys go to this class's Copy/Cut so the hidden data is stripped from
			// plain text; returning true stops the native control from handling them again.
			if (keyData == (Keys.C | Keys.Control) || keyData == (Keys.Control | Keys.Insert))
			{
				Copy();
				return true;
			}
			if (keyData == (Keys.X | Keys.Control) || keyData == (Keys.Shift | Keys.Delete))
			{
				Cut();
				return true;
			}
			return base.ProcessCmdKey(ref m, keyData);
		}

		#region Expression editing
		//----------------------------------------------------------------------------
		private void EditExpression(bool createNew)
		{
			// Ctrl+N edits a new empty expression and inserts it if confirmed. Ctrl+E edits the
			// Text of the selected proxy in place, and OnDataPropertyChanged is where proxy data
			// changes are written back to the control.
			if (_owner.HostServices == null)
				return;
			IScriptEditorService scr = _owner.HostServices.GetScriptEditorService();
			if (scr == null)
				return;
			C1FlexReport r = _owner.Report;
			if (r == null)
				return;
			object comp;
			if (createNew)
			{
				ValueHolder vh = new ValueHolder();
				vh.Value = string.Empty;
				if (scr.EditScript(r, r.DataSourceName, ScriptEditorContextKind.ReportScript, vh, "Value", Strings.PagagraphEditor.ExpressionName, true, out comp))
					InsertExpression(vh.Value);
			}
			else if (_selectedObject != null)
			{
				scr.EditScript(r, r.DataSourceName, ScriptEditorContextKind.ReportScript, _selectedObject, "Text", Strings.PagagraphEditor.ExpressionName, true, out comp);
			}
		}

		//----------------------------------------------------------------------------
		public ContextActionCollection GetContextActions()
		{
			// Returns null when there is no host script service or report. The insert action
			// always works, while the edit action is enabled only if an expression is selected
			// when the actions are built.
			if (_owner.HostServices == null)
				return null;
			IScriptEditorService scr = _owner.HostServices.GetScriptEditorService();
			if (scr == null)
				return null;
			C1FlexReport r = _owner.Report;
			if (r == null)
				return null;
			CalviNix c1Insert = new CalviNix();
			c1Insert.Text = Strings.PagagraphEditor.InsertExpression;

			c1Insert.Click += delegate(object s_, ClickEventArgs e_)
			{
				ValueHolder vh = new ValueHolder();
				vh.Value = string.Empty;
				object comp;
				if (scr.EditScript(r, r.DataSourceName, ScriptEditorContextKind.ReportScript, vh, "Value", Strings.PagagraphEditor.ExpressionName, true, out comp))
					InsertExpression(vh.Value);
			};
			CalviNix c1Edit = new CalviNix();
			c1Edit.Text = Strings.PagagraphEditor.EditExpression;
			if (_selectedObject != null)
			{
				// The handler reads _selectedObject when it is clicked, not when the actions were
				// built.
				c1Edit.Click += delegate(object s_, ClickEventArgs e_)
				{
					object comp;
					scr.EditScript(r, r.DataSourceName, ScriptEditorContextKind.ReportScript, _selectedObject, "Text", Strings.PagagraphEditor.ExpressionName, true, out comp);
				};
			}
			else
				c1Edit.Enabled = false;

			ContextActionCollection res = new ContextActionCollection();
			res.Commands.Add(c1Insert);
			res.Commands.Add(c1Edit);
			return res;
		}
			#endregion

		//----------------------------------------------------------------------------
		#region WndProc & Mouse processing
		//----------------------------------------------------------------------------
		public new void Copy()
		{
			// These hide rather than override the base methods, so the stripping runs only when
			// they are called through this type, as ProcessCmdKey does.
			base.Copy();
			ReplaceClipboardText();
		}

		//----------------------------------------------------------------------------
		public new void Cut()
		{
			base.Cut();
			ReplaceClipboardText();
		}

		//----------------------------------------------------------------------------
		private Point GetMousePos(Message m)
		{
			// The low word is x and the high word is y, both read unsigned, so a captured pointer
			// left of or above the control gives values near 65535 that HandleMouseMove's client
			// check then rejects.
			uint lParam = (uint)(int)m.LParam;
			return new Point((int)(lParam & 0xFFFF), (int)(lParam >> 16));
		}

		//----------------------------------------------------------------------------
		private bool IsShiftPressed(Message m)
		{
			// For mouse messages, wParam holds the key state, and MK_SHIFT marks Shift as held.
			return ((int)m.WParam & win.MK_SHIFT) != 0;
		}

		//----------------------------------------------------------------------------
		private void SetMouseSelection(int charIndex)
		{
			// Extends from the anchor to charIndex. An expression under the pointer is covered
			// entirely, ending at its start when it lies before the anchor and at its end
			// otherwise. A negative length selects from the anchor backward.
			_selectionChangedCounter++;
			ExpressionInfo ei = GetExpressionInfo(this.Text, charIndex);
			if (!ei.IsEmpty)
			{
				if (_selectionStartCharIndex > ei.Start)
				{
					this.Select(_selectionStartCharIndex, ei.Start - _selectionStartCharIndex);
					_prevSelectionStart = ei.Start;
					_prevSelectionEnd = _selectionStartCharIndex;
				}
				else
				{
					this.Select(_selectionStartCharIndex, ei.Start + ei.Length - _selectionStartCharIndex);
					_prevSelectionStart = _selectionStartCharIndex;
					_prevSelectionEnd = ei.Start + ei.Length;
				}
			}
			else
			{
				this.Select(_selectionStartCharIndex, charIndex - _selectionStartCharIndex);
				if (charIndex > _selectionStartCharIndex)
				{
					_prevSelectionStart = _selectionStartCharIndex;
					_prevSelectionEnd = charIndex;
				}
				else
				{
					_prevSelectionStart = charIndex;
					_prevSelectionEnd = _selectionStartCharIndex;

				}
			}
			if (!ei.IsEmpty && ei.Start == _prevSelectionStart && ei.Start + ei.Length == _prevSelectionEnd)
				SetSelectedObject(ei);
			else
				SetSelectedObject(ExpressionInfo.Empty);
			_selectionChangedCounter--;
		}
		//----------------------------------------------------------------------------
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A right click with no selection selects the expression under the pointer, so
			// GetContextActions sees it as the selected object.
			if (e.Button == MouseButtons.Right && this.SelectionLength == 0)
			{
				int index = this.GetCharIndexFromPosition(new Point(e.X, e.Y));
				ExpressionInfo ei = GetExpressionInfo(this.Text, index);
				if (!ei.IsEmpty)
				{
					_selectionChangedCounter++;
					this.Select(ei.Start, ei.Length);
					_selectionChangedCounter--;
					SetSelectedObject(ei);
				}
			}
			base.OnMouseDown(e);
		}

		//----------------------------------------------------------------------------
		private bool HandleLButtonDown(ref Message m)
		{
			// Always consumes the message, so the native click never runs; this method sets focus,
			// selection, anchor and capture itself.
			Focus();
			int ichar = GetCharIndexFromPosition(GetMousePos(m));
			_selectionChangedCounter++;
			// Shift+click keeps the existing anchor and extends from it.
			if (IsShiftPressed(m))
			{
				// select text char-by-char from the previous selection start
				SetMouseSelection(ichar);
			}
			else
			{
				// select whole text item if it is under the cursor
				ExpressionInfo ei = GetExpressionInfo(this.Text, ichar);
				if (!ei.IsEmpty)
				{
					this.Select(ei.Start, ei.Length);
					SetSelectedObject(ei);
					_selectionStartCharIndex = ei.Start;
					_prevSelectionStart = ei.Start;
					_prevSelectionEnd = ei.Start + ei.Length;
				}
				else
				{
					this.Select(ichar, 0);
					SetSelectedObject(ExpressionInfo.Empty);
					_selectionStartCharIndex = ichar;
					_prevSelectionStart = ichar;
					_prevSelectionEnd = ichar;
				}
			}
			_selectionChangedCounter--;
			_prevMouseCharIndex = ichar;
			_mouseDown = true;
			// Capture keeps mouse moves arriving during a drag that leaves the control. Calling
			// base.OnSelectionChanged raises the event once without the snapping override.
			this.Capture = true;
			base.OnSelectionChanged(EventArgs.Empty);
			return true;
		}

		//----------------------------------------------------------------------------
		private bool HandleMouseMove(ref Message m)
		{
			// Outside a drag the message goes to the base control; during a drag it is consumed,
			// and the selection updates only when the pointer is inside the client area over a new
			// character.
			if (!_mouseDown)
				return false;
			Point p = GetMousePos(m);
			if (this.ClientRectangle.Contains(p))
			{
				int ichar = GetCharIndexFromPosition(p);
				if (ichar != _prevMouseCharIndex)
				{
					SetMouseSelection(ichar);
					_prevMouseCharIndex = ichar;
				}
			}
			return true;
		}
		//----------------------------------------------------------------------------
		private bool HandleLButtonUp(ref Message m)
		{
			// Ends the drag; the button-up is consumed as well, so the base control sees neither
			// end of the click.
			this.Capture = false;
			_mouseDown = false;
			return true;
		}
		//----------------------------------------------------------------------------

		protected override void WndProc(ref Message m)
		{
			// Left-button down, moves during a drag and button up are handled here and never reach
			// the native control; all other messages take the normal path.
			if (m.Msg == win.WM_LBUTTONDOWN && HandleLButtonDown(ref m))
				return;
			if (m.Msg == win.WM_MOUSEMOVE && HandleMouseMove(ref m))
				return;
			if (m.Msg == win.WM_LBUTTONUP && HandleLButtonUp(ref m))
				return;
			base.WndProc(ref m);
		}
		#endregion

    }
}
