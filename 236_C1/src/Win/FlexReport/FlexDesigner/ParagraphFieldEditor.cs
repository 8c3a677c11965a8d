/*
 * Provides the in-place rich-text editor for a paragraph field in the report designer.
 * StartEditing places a hidden RichTextBox over the field's brick and writes each content run into
 * it. An expression run is written as "{", then a hidden RTF group holding c_ValueFieldDataID, the
 * data length, a comma and the serialized run, then the visible expression text and "}". While
 * editing, the overridden mouse, key and selection handlers snap the selection so expressions are
 * selected and deleted as whole units. EndEditing, or losing focus, parses the text back into runs
 * by character format. The _selectionChangedCounter field suppresses this snapping whenever the
 * code itself changes the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.DX;
using C1.Win.CalviNix;
using C1.Win.Interop;
using C1.Util.Win;

namespace C1.Win.FlexReport.FlexDesigner
{
	/// <summary>
	/// A RichTextBox that stays hidden until StartEditing and is hidden again by EndEditing.
	/// </summary>
	internal class ParagraphFieldEditor : RichTextBox
	{
		#region nested

		/// <summary>
		/// Locates one encoded expression in the control's Text. Start is the index of its "{" and
		/// Length runs through the closing "}". Data is the serialized run that was read from the
		/// hidden part.
		/// </summary>
		private struct ExpressionInfo
		{
			/// <summary>
			/// A null Data marks "no expression", which is what IsEmpty tests.
			/// </summary>
			public static readonly ExpressionInfo Empty = new ExpressionInfo() { Data = null };

			public string Data;
			public int Start, Length;

			public bool IsEmpty { get { return Data == null; } }
		}

		#endregion

		#region fields

		/// <summary>
		/// The delimiters around an encoded expression. They are searched for in Text as single
		/// characters and escaped as literal braces when RTF is built.
		/// </summary>
		internal const string c_ExpressionStart = @"{";
		internal const string c_ExpressionEnd = @"}";

		/// <summary>
		/// The RTF control word that starts hidden text. GetRtfTag opens a group with it, so the
		/// hidden run ends when that group closes.
		/// </summary>
		private const string c_InvisibleTextStart = "\\v ";
		private const string c_InvisibleTextEnd = "\\v0 ";

		/// <summary>
		/// Marker that precedes the "&lt;length&gt;,&lt;data&gt;" payload inside an expression.
		/// GetExpressionInfo and RemoveTags find expressions by searching Text for it, so they rely
		/// on the hidden run being part of Text.
		/// </summary>
		internal const string c_ValueFieldDataID = "FC2CD2495D204E85A1C5AB810EF1BEFF";

		private C1FlexReportDesigner _owner;
		private ModelField _model;
		private bool _isEditing;
		/// <summary>
		/// Set by EndEditing and cleared only by StartEditing. Any further EndEditing call, such as
		/// one from OnLostFocus after focus moves to the owner, returns at once.
		/// </summary>
		private bool _ending;
		/// <summary>
		/// RTF snapshot taken right after loading. EndEditing compares against it to decide whether
		/// anything changed.
		/// </summary>
		private string _savedContent;

		/// <summary>
		/// Anchor for shift-click and drag selection. SetMouseSelection extends the selection from
		/// here.
		/// </summary>
		private int _selectionStartCharIndex;
		/// <summary>
		/// The selection range as last accepted or snapped. OnSelectionChanged compares the new
		/// range with it to tell which end moved.
		/// </summary>
		private int _prevSelectionStart, _prevSelectionEnd;
		/// <summary>
		/// Nesting counter. While it is nonzero, OnSelectionChanged skips its snapping. Callers
		/// increment it around their own Select calls so that a programmatic selection is not
		/// re-snapped.
		/// </summary>
		private int _selectionChangedCounter;
		private bool _mouseDown;
		private int _prevMouseCharIndex;

		/// <summary>
		/// Proxy for the expression that is currently selected whole, or null. Editing it through
		/// the script editor rewrites the expression in place.
		/// </summary>
		private ParagraphTextProxy _selectedObject;

		#endregion

		#region ctor

		/// <summary>
		/// Adds itself to the owner's controls while still hidden. HideSelection false keeps the
		/// selection drawn while focus is on other UI.
		/// </summary>
		public ParagraphFieldEditor(C1FlexReportDesigner owner)
		{
			_owner = owner;
			this.Visible = false;
			this.HideSelection = false;
			_owner.Controls.Add(this);
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		#endregion

		#region field data helpers

		/// <summary>
		/// Removes every "&lt;ID&gt;&lt;digits&gt;,&lt;data&gt;" payload from s and returns whether
		/// any was found. The digits give how many data characters follow the comma. For example,
		/// "{ID5,abcdeX}" becomes "{X}". int.Parse throws if the text between ID and comma is not a
		/// number.
		/// </summary>
		private bool RemoveTags(ref string s)
		{
			if (string.IsNullOrEmpty(s))
				return false;
			bool result = false;
			while (true)
			{
				int startIndex = s.IndexOf(c_ValueFieldDataID);
				if (startIndex < 0)
					break;
				int index = startIndex;
				startIndex += c_ValueFieldDataID.Length;
				int prevIndex = startIndex;
				startIndex = s.IndexOf(',', startIndex);
				int length = int.Parse(s.Substring(prevIndex, startIndex - prevIndex));
				// Removes from the ID through the comma plus length data characters.
				s = s.Remove(index, startIndex + length + 1 - index);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// After a base copy or cut, strips the hidden payloads from the plain and Unicode text
		/// formats. The RTF format is left as it was, so pasting into this editor restores the
		/// expressions. Any exception leaves the clipboard as the base call set it.
		/// </summary>
		private void ReplaceClipboardText()
		{
			try
			{
				string txt = Clipboard.GetText();
				if (RemoveTags(ref txt))
				{
					string rtf = Clipboard.GetText(TextDataFormat.Rtf);
					DataObject data = new DataObject();
					data.SetText(txt, TextDataFormat.Text);
					data.SetText(txt, TextDataFormat.UnicodeText);
					data.SetText(rtf, TextDataFormat.Rtf);
					Clipboard.SetDataObject(data, true);
				}
			}
			catch
			{
			}
		}

		#endregion

		#region selected object

		/// <summary>
		/// Replaces the selected-object proxy and raises SelectedObjectChanged. Nothing happens
		/// when clearing an already empty selection or when the same range is selected again.
		/// </summary>
		private void SetSelectedObject(ExpressionInfo ei)
		{
			if (ei.IsEmpty)
			{
				if (_selectedObject == null)
					return;
				_selectedObject.Editor = null;
				_selectedObject = null;
			}
			else
			{
				// Same start and length means the same expression, so no new proxy is created and
				// no event is raised.
				if (_selectedObject != null &&
					_selectedObject.Info.Start == ei.Start && _selectedObject.Info.Length == ei.Length)
					return;
				ParagraphTextProxy pt = new ParagraphTextProxy();
				pt.ReadFromString(ei.Data);
				pt.Editor = this;
				pt.Info = ei;
				// Detaching the old proxy stops later edits to it from writing into the editor.
				if (_selectedObject != null)
					_selectedObject.Editor = null;
				_selectedObject = pt;
			}
			this.OnSelectedObjectChanged();
		}

		#endregion

		#region SelectedRtf

		private void SetSelectedRtf(string rtf)
		{
			SelectedRtf = rtf;
		}

		/// <summary>
		/// Escapes backslash and braces so the delimiter is inserted as a literal character rather
		/// than an RTF group.
		/// </summary>
		private string CheckRtf(string s)
		{
			return s.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
		}

		private string CheckRtfUnicode(string s)
		{
			if (string.IsNullOrEmpty(s))
				return string.Empty;
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char ch in s)
			{
				switch (ch)
				{
					case '\\':
					case '{':
					case '}':
						sb.Append("\\" + ch);
						break;
					default:
						if (ch <= (char)127 && ch >= (char)32)
							sb.Append(ch);
						else
							sb.Append("\\u" + Convert.ToUInt32(ch) + "?");
						break;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Builds a complete RTF fragment for one run. textLength is the number of characters it
		/// adds to Text. For data of 12 chars and expression "x", that is 1 +
		/// c_ValueFieldDataID.Length + 2 + 1 + 12 + 1 + 1.
		/// </summary>
		private void GetRtfTag(ParagraphText pt, out string rtf, out int textLength)
		{
			textLength = 0;
			StringBuilder sb = new StringBuilder();
			sb.Append(@"{\rtf1 ");
			if (pt.Text.IsExpression)
			{
				string data = pt.WriteDataToString();
				// The length prefix is taken after normalizing "\r\n" to "\n". This matches what
				// the control stores and what GetExpressionInfo later counts.
				data = data.Replace("\r\n", "\n");
				textLength += c_ExpressionStart.Length;
				sb.Append(CheckRtf(c_ExpressionStart));
				// This group holds the ID, length and data as hidden text. The "}" appended after
				// the data closes it, so the expression text that follows is visible.
				sb.Append(@"{" + c_InvisibleTextStart);
				textLength += c_ValueFieldDataID.Length;
				sb.Append(c_ValueFieldDataID);
				string dataLength = data.Length.ToString();
				textLength += dataLength.Length;
				sb.Append(dataLength);
				textLength += 1;
				sb.Append(",");
				textLength += data.Length;
				sb.Append(CheckRtfUnicode(data));
				sb.Append("}");
				string expr = pt.Text.Expression;
				expr = expr.Replace("\r\n", "\n");
                textLength += expr.Length;
                sb.Append(CheckRtfUnicode(expr));
				textLength += c_ExpressionEnd.Length;
				sb.Append(CheckRtf(c_ExpressionEnd));
			}
			else
			{
				// A plain-value run is converted to its display string by the report and inserted
				// as text.
				string str = _model.Designer.Field.ParentReport.ValueToString(pt.Text.Value);
				str = str.Replace("\r\n", "\n");
				textLength += str.Length;
				sb.Append(CheckRtfUnicode(str));
			}
			sb.Append("}");
			rtf = sb.ToString();
		}

		#endregion

		#region InternalSetContent

		private Color GetBrushColor(C1.Win.C1Document.C1Brush brush)
		{
			C1.Win.C1Document.C1SolidBrush sb = brush as C1.Win.C1Document.C1SolidBrush;
			return sb != null ? sb.Color : Color.Transparent;
		}

		private void GetCharFormat(ref Win32.CHARFORMAT2 result)
		{
			result.cbSize = Marshal.SizeOf(typeof(Win32.CHARFORMAT2));
			Win32.SendMessageSetCharFormat2(Handle, Win32.EM_GETCHARFORMAT, Win32.SCF_SELECTION, ref result);
		}

		private void SetCharFormat(ref Win32.CHARFORMAT2 result)
		{
			result.cbSize = Marshal.SizeOf(typeof(Win32.CHARFORMAT2));
			Win32.SendMessageSetCharFormat2(Handle, Win32.EM_SETCHARFORMAT, Win32.SCF_SELECTION, ref result);
		}

		private void SetSel(int selectionStart, int selectionLength)
		{
			Win32.SendMessage(Handle, Win32.EM_SETSEL, (IntPtr)selectionStart, (IntPtr)(selectionStart + selectionLength));
		}

		private void SetSel(int selectionStart)
		{
			Win32.SendMessage(Handle, Win32.EM_SETSEL, (IntPtr)selectionStart, (IntPtr)(-1));
		}

		/// <summary>
		/// Points to twips (1440 per inch) as used by CHARFORMAT2.yHeight. For example, 12 pt gives
		/// 240, and FromRtfFontSize(240) gives 12 back.
		/// </summary>
		private int ToRtfFontSize(float size)
		{
			return (int)Math.Round(size / 72.0 * 1440.0);
		}

		private float FromRtfFontSize(int size)
		{
			return size / 1440.0f * 72.0f;
		}

		/// <summary>
		/// Loads field.Content into the control one run at a time. Each run is inserted at the
		/// caret, the inserted range is selected, and that run's font, colors and charset are
		/// applied to it. With a null field, the control is just cleared.
		/// </summary>
		private void InternalSetContent(ParagraphField field)
		{
			this.Clear();

			_selectionStartCharIndex = 0;
			_prevSelectionStart = 0;
			_prevSelectionEnd = 0;
			_mouseDown = false;

			if (field == null)
				return;

			// Suppresses selection snapping while the runs are inserted and formatted.
			_selectionChangedCounter++;

			this.Font = field.Font.Font;
			this.ForeColor = field.ForeColor;

			FieldBaseDesigner.SetControlForeBackColors(field, field.ForeColor, this);

			foreach (ParagraphText pt in field.Content)
			{
				// The insertion point of this run. Together with the end of the text, it bounds
				// the range that is formatted below.
				int selPos = SelectionStart;
				if (pt.Text.IsExpression)
				{
					int ln;
					string rtf;
					GetRtfTag(pt, out rtf, out ln);
					SetSelectedRtf(rtf);
				}
				else
				{
					string str = field.ParentReport.ValueToString(pt.Text.Value);
					this.SelectedText = str;
				}
				// Selects from the run's start to the end of the text, which is exactly the run
				// just inserted.
				SetSel(selPos);
				Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
				cf.cbSize = Marshal.SizeOf(typeof(Win32.CHARFORMAT2));

				cf.dwMask = Win32.CFM_BOLD | Win32.CFM_ITALIC | Win32.CFM_STRIKEOUT | Win32.CFM_UNDERLINE |
					Win32.CFM_SIZE | Win32.CFM_FACE | Win32.CFM_COLOR | Win32.CFM_CHARSET | Win32.CFM_BACKCOLOR;
				cf.dwEffects = 0;

				Font f= pt.Font.Font;

				if (f.Bold)
					cf.dwEffects |= Win32.CFE_BOLD;
				if (f.Italic)
					cf.dwEffects |= Win32.CFE_ITALIC;
				if (f.Underline)
					cf.dwEffects |= Win32.CFE_UNDERLINE;
				if (f.Strikeout)
					cf.dwEffects |= Win32.CFE_STRIKEOUT;

				cf.yHeight = ToRtfFontSize(f.Size);
				cf.szFaceName = f.Name;
				cf.crTextColor = (uint)ColorTranslator.ToOle(pt.ForeColor);
				cf.bCharSet = f.GdiCharSet;

				// Only a solid, visible background is written. Any other brush sets auto back
				// color, which the reverse mapping reads as Transparent.
				Color brush = GetBrushColor(pt.Background);
				if (C1Colors.IsVisible(brush))
					cf.crBackColor = ColorTranslator.ToOle(brush);
				else
					cf.dwEffects |= Win32.CFE_AUTOBACKCOLOR;

				Win32.SendMessageSetCharFormat2(Handle, Win32.EM_SETCHARFORMAT, Win32.SCF_SELECTION, ref cf);

				// Deselects the formatted range so the next run is inserted after it.
				SetSel(-1);
			}
			SetSel(0, 0);

			_selectionChangedCounter--;
		}

		#endregion

		#region InternalGetContent

		/// <summary>
		/// Decides whether two characters belong to the same text run. Attributes are compared both
		/// in their mask bits (mixed versus uniform) and in their values. The back color value is
		/// compared only when it is not automatic. Charset is not compared.
		/// </summary>
		private bool AreFormatsEqual(ref Win32.CHARFORMAT2 f1, ref Win32.CHARFORMAT2 f2)
		{
			if ((f1.dwMask & Win32.CFM_BOLD) != (f2.dwMask & Win32.CFM_BOLD))
				return false;
			if ((f1.dwEffects & Win32.CFE_BOLD) != (f2.dwEffects & Win32.CFE_BOLD))
				return false;
			if ((f1.dwMask & Win32.CFM_ITALIC) != (f2.dwMask & Win32.CFM_ITALIC))
				return false;
			if ((f1.dwEffects & Win32.CFE_ITALIC) != (f2.dwEffects & Win32.CFE_ITALIC))
				return false;
			if ((f1.dwMask & Win32.CFM_STRIKEOUT) != (f2.dwMask & Win32.CFM_STRIKEOUT))
				return false;
			if ((f1.dwEffects & Win32.CFE_STRIKEOUT) != (f2.dwEffects & Win32.CFE_STRIKEOUT))
				return false;
			if ((f1.dwMask & Win32.CFM_UNDERLINE) != (f2.dwMask & Win32.CFM_UNDERLINE))
				return false;
			if ((f1.dwEffects & Win32.CFE_UNDERLINE) != (f2.dwEffects & Win32.CFE_UNDERLINE))
				return false;
			if ((f1.dwMask & Win32.CFM_SIZE) != (f2.dwMask & Win32.CFM_SIZE))
				return false;
			if (f1.yHeight != f2.yHeight)
				return false;
			if ((f1.dwMask & Win32.CFM_COLOR) != (f2.dwMask & Win32.CFM_COLOR))
				return false;
			if (f1.crTextColor != f2.crTextColor)
				return false;
			if ((f1.dwMask & Win32.CFM_BACKCOLOR) != (f2.dwMask & Win32.CFM_BACKCOLOR))
				return false;
			if ((f1.dwEffects & Win32.CFE_AUTOBACKCOLOR) != (f2.dwEffects & Win32.CFE_AUTOBACKCOLOR))
				return false;
			if ((f1.dwEffects & Win32.CFE_AUTOBACKCOLOR) == 0 && f1.crBackColor != f2.crBackColor)
				return false;
			if ((f1.dwMask & Win32.CFM_FACE) != (f2.dwMask & Win32.CFM_FACE))
				return false;
			if (f1.szFaceName != f2.szFaceName)
				return false;
			return true;
		}

		/// <summary>
		/// Maps a CHARFORMAT2 onto a run. It starts from the field's defaults and overrides only
		/// the attributes whose mask bit is set. If the result equals the field font, the run's
		/// font is reset so it inherits the field font.
		/// </summary>
		private void SetCharFormat(ParagraphText pt, Font defFont, Color defForeColor, Color defBackColor, ref Win32.CHARFORMAT2 cf)
		{
			FontStyle style = defFont.Style;
			float size = defFont.Size;
			string name = defFont.Name;

			if ((cf.dwMask & Win32.CFM_BOLD) != 0)
			{
				if ((cf.dwEffects & Win32.CFE_BOLD) != 0)
					style |= FontStyle.Bold;
				else
					style &= ~FontStyle.Bold;
			}
			if ((cf.dwMask & Win32.CFM_ITALIC) != 0)
			{
				if ((cf.dwEffects & Win32.CFE_ITALIC) != 0)
					style |= FontStyle.Italic;
				else
					style &= ~FontStyle.Italic;
			}
			if ((cf.dwMask & Win32.CFM_STRIKEOUT) != 0)
			{
				if ((cf.dwEffects & Win32.CFE_STRIKEOUT) != 0)
					style |= FontStyle.Strikeout;
				else
					style &= ~FontStyle.Strikeout;
			}
			if ((cf.dwMask & Win32.CFM_UNDERLINE) != 0)
			{
				if ((cf.dwEffects & Win32.CFE_UNDERLINE) != 0)
					style |= FontStyle.Underline;
				else
					style &= ~FontStyle.Underline;
			}
			if ((cf.dwMask & Win32.CFM_SIZE) != 0)
				size = FromRtfFontSize(cf.yHeight);
			if ((cf.dwMask & Win32.CFM_FACE) != 0)
				name = cf.szFaceName;

			if (name == defFont.Name && style == defFont.Style && size == defFont.Size)
				pt.Font.Reset();
			else
				pt.Font.Font = new Font(name, size, style);

			if ((cf.dwMask & Win32.CFM_COLOR) != 0)
				pt.ForeColor = ColorTranslator.FromOle((int)cf.crTextColor);
			else
				pt.ForeColor = defForeColor;

			if ((cf.dwMask & Win32.CFM_BACKCOLOR) != 0)
			{
				if ((cf.dwEffects & Win32.CFE_AUTOBACKCOLOR) != 0)
					pt.BackColor = Color.Transparent;
				else
					pt.BackColor = ColorTranslator.FromOle(cf.crBackColor);
			}
			else
				pt.BackColor = defBackColor;
		}

		/// <summary>
		/// Adds a plain-value run for text[startIndex, startIndex+length) with the given format.
		/// </summary>
		private void AddTextRun(ParagraphField field, string text, int startIndex, int length, ref Win32.CHARFORMAT2 cf)
		{
			ParagraphText pt = new ParagraphText();
			pt.Text.Value = text.Substring(startIndex, length);
			SetCharFormat(pt, field.Font.Font, field.ForeColor, Color.Transparent, ref cf);
			field.Content.Add(pt);
		}

		/// <summary>
		/// Rebuilds field.Content from the control. First, the format common to the whole text
		/// becomes the field's font and color. Then the text is walked character by character. A
		/// valid expression becomes one run carrying its serialized data, and consecutive
		/// characters with equal formats are merged into one value run. For example, bold "Hi ", an
		/// expression, then plain "!" give three runs.
		/// </summary>
		private void InternalGetContent(ParagraphField field)
		{
			field.Content.Clear();
			string str = this.Text;
			if (string.IsNullOrEmpty(str))
				return;

			// The control reports soft line breaks as "\v". They are changed to "\n" so the
			// stored text keeps them; the string length is kept, so indices into str match the
			// control's.
			str = str.Replace("\v", "\n");
			// The selection is moved for every character. Redraw, report updates and snapping are
			// suspended until the end of the method.
			_selectionChangedCounter++;
			Win32.SendMessage(Handle, Win32.WM_SETREDRAW, 0, 0);
			field.ParentReport.BeginUpdate();

			Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
			// EM_GETCHARFORMAT on the full selection clears the mask bit of any attribute that
			// varies, so only uniform attributes reach the field font.
			SetSel(0, -1);
			GetCharFormat(ref cf);
			if ((cf.dwMask & Win32.CFM_BOLD) != 0)
				field.Font.Bold = (cf.dwEffects & Win32.CFE_BOLD) != 0;
			if ((cf.dwMask & Win32.CFM_ITALIC) != 0)
				field.Font.Italic = (cf.dwEffects & Win32.CFE_ITALIC) != 0;
			if ((cf.dwMask & Win32.CFM_STRIKEOUT) != 0)
				field.Font.Strikethrough = (cf.dwEffects & Win32.CFE_STRIKEOUT) != 0;
			if ((cf.dwMask & Win32.CFM_UNDERLINE) != 0)
				field.Font.Underline = (cf.dwEffects & Win32.CFE_UNDERLINE) != 0;
			if ((cf.dwMask & Win32.CFM_SIZE) != 0)
				field.Font.Size = FromRtfFontSize(cf.yHeight);
			if ((cf.dwMask & Win32.CFM_FACE) != 0)
				field.Font.Name = cf.szFaceName;
			if ((cf.dwMask & Win32.CFM_COLOR) != 0)
				field.ForeColor = ColorTranslator.FromOle((int)cf.crTextColor);

			// textStartIndex marks the start of the pending text run, and prevCf is the format of
			// its first character.
			int index = 0;
			int textStartIndex = 0;
			SetSel(0, 0);
			Win32.CHARFORMAT2 prevCf = new Win32.CHARFORMAT2();
			while (index < str.Length)
			{
				if (string.Compare(str, index, c_ExpressionStart, 0, c_ExpressionStart.Length) == 0)
				{
					// Passing index+1 places the caret just after this "{". Only a brace pair with
					// the ID inside is accepted. A plain "{" typed by the user stays ordinary
					// text.
					ExpressionInfo ei = GetExpressionInfo(str, index + 1);
					if (!ei.IsEmpty)
					{
						if (textStartIndex != index)
						{
							AddTextRun(field, str, textStartIndex, index - textStartIndex, ref prevCf);
						}
						SetSel(ei.Start, ei.Length);
						ParagraphText pt = new ParagraphText();
						pt.ReadFromString(ei.Data);
						GetCharFormat(ref cf);
						SetCharFormat(pt, field.Font.Font, field.ForeColor, Color.Transparent, ref cf);
						field.Content.Add(pt);

						index = ei.Start + ei.Length;
						textStartIndex = index;
						continue;
					}
				}
				// Reads one character's format. A change from prevCf flushes the pending run and
				// starts a new one at index.
				SetSel(index, 1);
				GetCharFormat(ref cf);
				if (index == textStartIndex)
				{
					prevCf = cf;
				}
				else
				{
					if (!AreFormatsEqual(ref prevCf, ref cf))
					{
						AddTextRun(field, str, textStartIndex, index - textStartIndex, ref prevCf);
						textStartIndex = index;
						prevCf = cf;
					}
				}
				index++;
			}
			// Flushes the text after the last expression or format change.
			if (textStartIndex < str.Length)
				AddTextRun(field, str, textStartIndex, str.Length - textStartIndex, ref prevCf);

			field.ParentReport.EndUpdate();
			Win32.SendMessage(Handle, Win32.WM_SETREDRAW, 1, 0);
			_selectionChangedCounter--;
		}

		#endregion

		#region get expression info

		/// <summary>
		/// Finds the encoded expression that contains caret position pos. A caret strictly between
		/// "{" and "}" (pos from Start+1 to Start+Length-1) matches, while a caret before "{" or
		/// after "}" does not. It returns Empty if the braces are unbalanced, the ID is missing, or
		/// pos is at or past the end of text.
		/// </summary>
		private ExpressionInfo GetExpressionInfo(string text, int pos)
		{
			if (pos >= text.Length)
				return ExpressionInfo.Empty;

			// Scans left from the character before the caret. Meeting "}" first means the caret is
			// outside any expression.
			int start = pos - 1;
			while (true)
			{
				if (start < 0)
					return ExpressionInfo.Empty;
				if (string.Compare(text, start, c_ExpressionEnd, 0, c_ExpressionEnd.Length) == 0)
					return ExpressionInfo.Empty;
				if (string.Compare(text, start, c_ExpressionStart, 0, c_ExpressionStart.Length) == 0)
					break;
				start--;
			}

			// Scans right for the closing brace. A "{" met first, or reaching the end of the text,
			// rejects the match.
			int end = start + c_ExpressionStart.Length;
			while (true)
			{
				if (end + c_ExpressionEnd.Length > text.Length)
					return ExpressionInfo.Empty;
				if (string.Compare(text, end, c_ExpressionStart, 0, c_ExpressionStart.Length) == 0)
					return ExpressionInfo.Empty;
				if (string.Compare(text, end, c_ExpressionEnd, 0, c_ExpressionEnd.Length) == 0)
					break;
				end++;
			}

			// The ID must lie between the braces. This is what separates encoded expressions from
			// literal braces in the text.
			int index = text.IndexOf(c_ValueFieldDataID, start + c_ExpressionStart.Length,
				end - start - c_ExpressionStart.Length);
			if (index < 0)
				return ExpressionInfo.Empty;

			end += c_ExpressionEnd.Length;
			index += c_ValueFieldDataID.Length;
			int strDataLengthPos = text.IndexOf(',', index);
			// The digits between the ID and the comma give the data length, so the data is read by
			// count and not by delimiter.
			int strDataLength = int.Parse(text.Substring(index, strDataLengthPos - index));

			return new ExpressionInfo()
			{
				Data = text.Substring(strDataLengthPos + 1, strDataLength),
				Start = start,
				Length = end - start
			};
		}

		#endregion

		#region GetCharIndexFromPosition

		private int GetCharIndexFromPosition(System.Drawing.Point pos)
		{
			// RichTextBox.GetCharIndexFromPosition does not return the position after the last
			// character, so it is corrected here.

			int charIndex = base.GetCharIndexFromPosition(pos);
			Point lastCharPos = base.GetPositionFromCharIndex(charIndex + 1);
			if (charIndex >= this.TextLength - 1 && lastCharPos.X <= pos.X)
				charIndex++;
			return charIndex;
		}

		#endregion

		#region SelectionFont

		/// <summary>
		/// Returns null when the attribute is mixed across the selection, which allows a
		/// three-state toolbar. Otherwise it returns whether the effect is on.
		/// </summary>
		private bool? GetSelectionFontStyle(uint dwMask, uint dwEffect)
		{
			Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
			GetCharFormat(ref cf);
			if ((cf.dwMask & dwMask) == 0)
				return null;
			return (cf.dwEffects & dwEffect) != 0;
		}

		/// <summary>
		/// Sets only the given mask bit, so other attributes of the selection stay untouched. A
		/// null value does nothing.
		/// </summary>
		private void SetSelectionFontStyle(uint dwMask, uint dwEffect, bool? value)
		{
			if (!value.HasValue)
				return;
			Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
			cf.dwMask |= dwMask;
			if (value.Value)
				cf.dwEffects |= dwEffect;
			else
				cf.dwEffects &= ~dwEffect;
			SetCharFormat(ref cf);
		}

		#endregion

		#region mouse

		/// <summary>
		/// A right-click on an expression with no selection selects the whole expression and makes
		/// it the selected object, so the context menu's edit command applies to it.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && SelectionLength == 0)
			{
				int charIndex = GetCharIndexFromPosition(new Point(e.X, e.Y));
				ExpressionInfo ei = GetExpressionInfo(Text, charIndex);
				if (!ei.IsEmpty)
				{
					_selectionChangedCounter++;
					Select(ei.Start, ei.Length);
					_selectionChangedCounter--;
					SetSelectedObject(ei);
				}
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Replaces the native left-click handling. A shift-click extends from the anchor. A plain
		/// click inside an expression selects all of it, and any other click places the caret and
		/// sets the anchor there. Capture keeps drag messages coming when the pointer leaves the
		/// control.
		/// </summary>
		private bool HandleLButtonDown(ref Message m)
		{
			Focus();

			int charIndex = GetCharIndexFromPosition(GetMousePos(m));
			_selectionChangedCounter++;
			if (IsShiftPressed(m))
			{
				SetMouseSelection(charIndex);
			}
			else
			{
				ExpressionInfo ei = GetExpressionInfo(Text, charIndex);
				if (!ei.IsEmpty)
				{
					Select(ei.Start, ei.Length);
					SetSelectedObject(ei);

					_selectionStartCharIndex = ei.Start;
					_prevSelectionStart = ei.Start;
					_prevSelectionEnd = ei.Start + ei.Length;
				}
				else
				{
					Select(charIndex, 0);
					SetSelectedObject(ExpressionInfo.Empty);

					_selectionStartCharIndex = charIndex;
					_prevSelectionStart = charIndex;
					_prevSelectionEnd = charIndex;
				}
			}
			_selectionChangedCounter--;
			_prevMouseCharIndex = charIndex;
			_mouseDown = true;
			Capture = true;
			// The counter suppressed snapping above. The base event is raised directly so
			// listeners still learn of the new selection.
			base.OnSelectionChanged(EventArgs.Empty);
			return true;
		}

		/// <summary>
		/// Handles moves only while dragging. Otherwise it returns false so the base control sees
		/// the message.
		/// </summary>
		private bool HandleMouseMove(ref Message m)
		{
			if (!_mouseDown)
				return false;
			Point p = GetMousePos(m);
			// Points outside the client area are ignored, but the message is still swallowed
			// during a drag.
			if (ClientRectangle.Contains(p))
			{
				int charIndex = GetCharIndexFromPosition(p);
				if (charIndex != _prevMouseCharIndex)
				{
					SetMouseSelection(charIndex);
					_prevMouseCharIndex = charIndex;
				}
			}
			return true;
		}

		/// <summary>
		/// Ends the drag. The message is always swallowed, like the button-down message.
		/// </summary>
		private bool HandleLButtonUp(ref Message m)
		{
			Capture = false;
			_mouseDown = false;
			return true;
		}

		/// <summary>
		/// Left-button down, move and up messages never reach the native control while handled
		/// here. Selection by mouse therefore goes only through SetMouseSelection and the snapping
		/// logic.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == Win32.WM_LBUTTONDOWN)
			{
				if (HandleLButtonDown(ref m))
					return;
			}
			else if (m.Msg == Win32.WM_MOUSEMOVE)
			{
				if (HandleMouseMove(ref m))
					return;
			}
			else if (m.Msg == Win32.WM_LBUTTONUP)
			{
				if (HandleLButtonUp(ref m))
					return;
			}
			base.WndProc(ref m);
		}

		#endregion

		#region methods

		/// <summary>
		/// Opens the editor on the brick identified by id, but only when its designer is a
		/// ParagraphFieldDesigner. The order matters: set bounds, load content, clear undo, then
		/// take the RTF snapshot, so loading is neither undoable nor counted as a change.
		/// </summary>
		public void StartEditing(BBId id, char key)
		{
			int tab, brick;
			if (!id.FindBandBrick(_owner, out tab, out brick))
				return;

			Brick b = _owner.Bands[tab].Bricks[brick];
			_model = (ModelField)b.Field;
			ParagraphFieldDesigner fd = _model.Designer as ParagraphFieldDesigner;
			if (fd == null)
				return;

			_isEditing = true;
			_ending = false;

			BandPoint bp = new BandPoint() { BandIndex = tab, Point = b.Bounds.Location };
			Point2F pos = _owner.BandPointToClient(bp);
			bp.Point.X = b.Bounds.Right;
			bp.Point.Y = b.Bounds.Bottom;
			Point2F size = _owner.BandPointToClient(bp);

			// The brick's corners are converted to client coordinates, and the rectangle is offset
			// by one pixel.
			Rectangle sr = new Rectangle((int)pos.X + 1, (int)pos.Y + 1, (int)(size.X - pos.X), (int)(size.Y - pos.Y));
			// Margins are in twips. They are scaled by zoom and converted to device-independent
			// pixels before shrinking the rectangle.
			if (!_owner.Preferences.UseInPlaceFixedFont)
			{
				FieldBase fb = _model.Field;

				int ml = (int)DesignerUtil.TwipsToDips(fb.MarginLeft * _owner.ZoomFactor);
				int mt = (int)DesignerUtil.TwipsToDips(fb.MarginTop * _owner.ZoomFactor);
				int mr = (int)DesignerUtil.TwipsToDips(fb.MarginRight * _owner.ZoomFactor);
				int mb = (int)DesignerUtil.TwipsToDips(fb.MarginBottom * _owner.ZoomFactor);

				sr.X += ml;
				sr.Width -= ml + mr;
				sr.Y += mt;
				sr.Height -= mt + mb;
			}

			this.Bounds = sr;
			// The region is clipped to the owner's visible content area and expressed in the
			// control's own coordinates.
			sr.Intersect(_owner.ContentRect.ToRectangle());
			sr.Offset(-this.Bounds.X, -this.Bounds.Y);
			this.Region = new Region(sr);

			InternalSetContent(fd.Field);
			ClearUndo();
			_savedContent = this.Rtf;
			this.ZoomFactor = _owner.ZoomFactor;
			this.Visible = true;
			this.Focus();

			_owner.OnInplaceEditingChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Closes the editor. Unless cancel is set, it writes the content back only when the RTF
		/// differs from the snapshot, saving an undo state first.
		/// </summary>
		public void EndEditing(bool cancel)
		{
			if (_ending)
				return;
			_ending = true;
			_isEditing = false;
			if (!cancel)
			{
				if (_model != null && _model.Designer != null && _model.Designer is ParagraphFieldDesigner)
				{
					// Detaches the proxy before the content is read back.
					SetSelectedObject(ExpressionInfo.Empty);
					if (this.Rtf != _savedContent)
					{
						ParagraphFieldDesigner fd = (ParagraphFieldDesigner)_model.Designer;
						_owner.UndoSaveState();
						InternalGetContent(fd.Field);
						_owner.OnValuesChanged(ValuesChangedEventArgs.Default);
					}
				}
			}
			_model = null;
			if (Focused)
				_owner.Focus();
			this.Visible = false;

			_owner.OnInplaceEditingChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Inserts an encoded expression. When an expression is selected, the new one goes just
		/// before it instead of replacing it. Otherwise it replaces the current selection.
		/// </summary>
		public void InsertExpression(string expression)
		{
			ParagraphText pt = new ParagraphText();
			pt.Text.Expression = expression;
			string rtf;
			int ln;
			GetRtfTag(pt, out rtf, out ln);
			if (_selectedObject != null)
			{
				SetSel(_selectedObject.Info.Start, 0);
				SetSelectedRtf(rtf);
			}
			else
				SetSelectedRtf(rtf);
		}

		/// <summary>
		/// Hides the base method, so only calls through this type strip the hidden payloads.
		/// ProcessCmdKey routes the copy and cut keys here.
		/// </summary>
		public new void Copy()
		{
			base.Copy();
			ReplaceClipboardText();
		}

		public new void Cut()
		{
			base.Cut();
			ReplaceClipboardText();
		}
		#endregion

		#region context menu
		/// <summary>
		/// Builds the insert and edit expression commands. It returns null when there is no host
		/// script editor or no report. Edit is disabled unless an expression is selected whole.
		/// </summary>
		public ContextActionCollection GetContextActions()
		{
			if (_owner.HostServices == null)
				return null;
			IScriptEditorService editor = _owner.HostServices.GetScriptEditorService();
			if (editor == null)
				return null;
			C1FlexReport report = _owner.Report;
			if (report == null)
				return null;

			C1.Win.CalviNix.CalviNix cmdInsertExpression = new C1.Win.CalviNix.CalviNix();
			cmdInsertExpression.Text = Strings.PagagraphEditor.InsertExpression;
			cmdInsertExpression.Click += (s_, e_) =>
			{
				ValueHolder vh = new ValueHolder() { Value = string.Empty };
				object result;
				if (editor.EditScript(report, report.DataSourceName,
					ScriptEditorContextKind.ReportScript, vh, "Value", Strings.PagagraphEditor.ExpressionName, true, out result))
				{
					InsertExpression(vh.Value);
				}
			};
			C1.Win.CalviNix.CalviNix cmdEditExpression = new C1.Win.CalviNix.CalviNix();
			cmdEditExpression.Text = Strings.PagagraphEditor.EditExpression;
			if (_selectedObject != null)
			{
				// The handler reads _selectedObject at click time. The script editor sets the
				// proxy's Text, and the proxy then rewrites the expression in the control.
				cmdEditExpression.Click += (s_, e_) =>
				{
					object result;
					editor.EditScript(report, report.DataSourceName, ScriptEditorContextKind.ReportScript,
						_selectedObject, "Text", Strings.PagagraphEditor.ExpressionName, true, out result);
				};
			}
			else
				cmdEditExpression.Enabled = false;

			ContextActionCollection caCol = new ContextActionCollection();
			caCol.Commands.Add(cmdInsertExpression);
			caCol.Commands.Add(cmdEditExpression);
			return caCol;
		}

		#endregion

		#region properties

		public bool IsEditing
		{
			get { return _isEditing; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool? SelectionFontBold
		{
			get { return GetSelectionFontStyle(Win32.CFM_BOLD, Win32.CFE_BOLD); }
			set { SetSelectionFontStyle(Win32.CFM_BOLD, Win32.CFE_BOLD, value); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool? SelectionFontItalic
		{
			get { return GetSelectionFontStyle(Win32.CFM_ITALIC, Win32.CFE_ITALIC); }
			set { SetSelectionFontStyle(Win32.CFM_ITALIC, Win32.CFE_ITALIC, value); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool? SelectionFontUnderline
		{
			get { return GetSelectionFontStyle(Win32.CFM_UNDERLINE, Win32.CFE_UNDERLINE); }
			set { SetSelectionFontStyle(Win32.CFM_UNDERLINE, Win32.CFE_UNDERLINE, value); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool? SelectionFontStrikeout
		{
			get { return GetSelectionFontStyle(Win32.CFM_STRIKEOUT, Win32.CFE_STRIKEOUT); }
			set { SetSelectionFontStyle(Win32.CFM_STRIKEOUT, Win32.CFE_STRIKEOUT, value); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float? SelectionFontSize
		{
			get
			{
				Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
				GetCharFormat(ref cf);
				if ((cf.dwMask & Win32.CFM_SIZE) == 0)
					return null;
				return FromRtfFontSize(cf.yHeight);
			}
			set
			{
				if (!value.HasValue)
					return;
				Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
				cf.dwMask |= Win32.CFM_SIZE;
				cf.yHeight = ToRtfFontSize(value.Value);
				SetCharFormat(ref cf);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectionFontName
		{
			get
			{
				Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
				GetCharFormat(ref cf);
				if ((cf.dwMask & Win32.CFM_FACE) == 0)
					return null;
				return cf.szFaceName;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					return;
				Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
				cf.dwMask |= Win32.CFM_FACE;
				cf.szFaceName = value;
				SetCharFormat(ref cf);
			}
		}

		/// <summary>
		/// Null means the color is mixed across the selection. Auto color maps to Transparent, and
		/// setting an invisible color selects auto color.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color? SelectionColor
		{
			get
			{
				Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
				GetCharFormat(ref cf);
				if ((cf.dwMask & Win32.CFM_COLOR) == 0)
					return null;
				if ((cf.dwEffects & Win32.CFE_AUTOCOLOR) == 0)
					return ColorTranslator.FromOle((int)cf.crTextColor);
				return Color.Transparent;
			}
			set
			{
				if (!value.HasValue)
					return;
				Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
				cf.dwMask |= Win32.CFM_COLOR;
				if (C1Colors.IsVisible(value.Value))
					cf.crTextColor = (uint)ColorTranslator.ToOle(value.Value);
				else
					cf.dwEffects |= Win32.CFE_AUTOCOLOR;
				SetCharFormat(ref cf);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color? SelectionBackColor
		{
			get
			{
				Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
				GetCharFormat(ref cf);
				if ((cf.dwMask & Win32.CFM_BACKCOLOR) == 0)
					return null;
				if ((cf.dwEffects & Win32.CFE_AUTOBACKCOLOR) == 0)
					return ColorTranslator.FromOle(cf.crBackColor);
				return Color.Transparent;
			}
			set
			{
				if (!value.HasValue)
					return;
				Win32.CHARFORMAT2 cf = new Win32.CHARFORMAT2();
				cf.dwMask |= Win32.CFM_BACKCOLOR;
				if (C1Colors.IsVisible(value.Value))
					cf.crBackColor = ColorTranslator.ToOle(value.Value);
				else
					cf.dwEffects |= Win32.CFE_AUTOBACKCOLOR;
				SetCharFormat(ref cf);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ParagraphItem SelectedObject
		{
			get { return _selectedObject; }
		}

		#endregion

		#region overrides

		protected virtual void OnSelectedObjectChanged()
		{
			if (SelectedObjectChanged != null)
				SelectedObjectChanged(this, EventArgs.Empty);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			_owner.InvalidateRT(true);
		}

		/// <summary>
		/// Losing focus commits the edit unless the owner cancels it through the event args.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			CancelEventArgs cea = new CancelEventArgs();
			_owner.OnParagraphEditorLostFocus(cea);
			if (!cea.Cancel)
			{
				_isEditing = false;
				EndEditing(false);
			}

			_owner.InvalidateRT(true);
		}

		/// <summary>
		/// Tab and Shift+Tab are delivered to OnKeyDown instead of being used for dialog
		/// navigation.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (keyData == Keys.Tab || keyData == (Keys.Tab | Keys.Shift))
				return true;
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Tab moves to the next or previous brick; the focus change then commits through
		/// OnLostFocus. Ctrl+N and Ctrl+E open the script editor. With no selection, Delete and
		/// Backspace remove an adjacent expression as a whole.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyData == Keys.Tab)
			{
				_owner.Focus();
				_owner.SelectNext(true);
			}
			else if (e.KeyData == (Keys.Tab | Keys.Shift))
			{
				_owner.Focus();
				_owner.SelectNext(false);
			}
			else if (e.KeyData == (Keys.N | Keys.Control))
			{
				EditExpression(true);
				e.Handled = true;
			}
			else if (e.KeyData == (Keys.E | Keys.Control))
			{
				EditExpression(false);
				e.Handled = true;
			}
			else if (SelectionLength == 0)
			{
				// When the caret is at or inside an expression's "{", the whole expression is
				// selected. The key is then passed to the base control, which deletes it.
				if (e.KeyData == Keys.Delete)
				{
					ExpressionInfo ei = GetExpressionInfo(this.Text, this.SelectionStart + 1);
					if (!ei.IsEmpty)
						this.Select(ei.Start, ei.Length);
				}
				else if (e.KeyData == Keys.Back || e.KeyData == (Keys.Back | Keys.Control) ||
					e.KeyData == (Keys.Back | Keys.Shift | Keys.Control) || e.KeyData == (Keys.Back | Keys.Shift))
				{
					// Testing position start-1 matches a caret right after "}", so Backspace
					// deletes the whole expression and the key is consumed.
					ExpressionInfo ei = GetExpressionInfo(this.Text, this.SelectionStart - 1);
					if (!ei.IsEmpty)
					{
						this.Select(ei.Start, ei.Length);
						this.SelectedText = string.Empty;
						e.Handled = true;
						return;
					}
				}
			}
			// Only plain Return commits. Modified Return keys go to the base control.
			if (e.KeyData == Keys.Return)
			{
				EndEditing(false);
				_owner.Focus();
				return;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Snaps every user selection so that expressions are never partly selected, and updates
		/// the selected object. The branches are a caret inside an expression, a selection whose
		/// start stayed put, one whose end stayed put, and any other range.
		/// </summary>
		protected override void OnSelectionChanged(EventArgs e)
		{
			if (_selectionChangedCounter != 0)
				return;
			_selectionChangedCounter++;
			ExpressionInfo objInfo = ExpressionInfo.Empty;
			int start = SelectionStart, length = SelectionLength;
			string text = Text;
			// A caret inside an expression selects all of it. Moving right selects it from its end
			// and moving left from its start, so arrow keys step over it as one unit.
			if (length == 0)
			{
				objInfo = GetExpressionInfo(text, start);
				if (!objInfo.IsEmpty)
				{
					if (start > _prevSelectionStart)
					{
						_prevSelectionStart = objInfo.Start;
						_prevSelectionEnd = objInfo.Start + objInfo.Length;
						Select(_prevSelectionEnd, -objInfo.Length);
					}
					else
					{
						_prevSelectionStart = objInfo.Start;
						_prevSelectionEnd = objInfo.Start + objInfo.Length;
						Select(_prevSelectionStart, objInfo.Length);
					}
				}
				else
					_prevSelectionStart = _prevSelectionEnd = start;
				_selectionStartCharIndex = _prevSelectionStart;
			}
			else if (start == _prevSelectionStart)
			{
				// The end moved. If it lands inside an expression, a growing selection is extended
				// to the expression's end and a shrinking one is pulled back to its start. For
				// example, anchor 2 and expression 5..15: extending to 6 selects 2..15.
				objInfo = GetExpressionInfo(text, start + length);
				if (!objInfo.IsEmpty)
				{
					if (start + length > _prevSelectionEnd)
						_prevSelectionEnd = objInfo.Start + objInfo.Length;
					else
						_prevSelectionEnd = objInfo.Start;
					Select(start, _prevSelectionEnd - start);
				}
				else
				{
					_prevSelectionStart = start;
					_prevSelectionEnd = start + length;
				}

				_selectionStartCharIndex = _prevSelectionStart;
			}
			else if (start + length == _prevSelectionEnd)
			{
				// The start moved while the end stayed. This mirrors the case above on the left
				// side, keeping the end as the anchor.
				objInfo = GetExpressionInfo(text, start);
				if (!objInfo.IsEmpty)
				{
					if (start > _prevSelectionStart)
						_prevSelectionStart = objInfo.Start + objInfo.Length;
					else
						_prevSelectionStart = objInfo.Start;
					Select(_prevSelectionEnd, -(_prevSelectionEnd - _prevSelectionStart));
				}
				else
				{
					_prevSelectionStart = start;
					_prevSelectionEnd = start + length;
				}

				_selectionStartCharIndex = _prevSelectionEnd;
			}
			else
			{
				// A new arbitrary range is widened at each end to cover any expression it cuts.
				ExpressionInfo
					start_ei = GetExpressionInfo(text, start),
					end_ei = GetExpressionInfo(text, start + length);
				_prevSelectionStart = start;
				_prevSelectionEnd = start + length;
				if (!start_ei.IsEmpty)
					_prevSelectionStart = start_ei.Start;
				if (!end_ei.IsEmpty)
					_prevSelectionEnd = end_ei.Start + end_ei.Length;
				if (_prevSelectionStart != start || _prevSelectionEnd != start + length)
				{
					Select(_prevSelectionStart, _prevSelectionEnd - _prevSelectionStart);
					_selectionStartCharIndex = _prevSelectionStart;
				}
			}

			// An expression becomes the selected object only when the final selection matches it
			// exactly.
			if (!objInfo.IsEmpty && objInfo.Start == _prevSelectionStart &&
				objInfo.Start + objInfo.Length == _prevSelectionEnd)
			{
				SetSelectedObject(objInfo);
			}
			else
				SetSelectedObject(ExpressionInfo.Empty);

			base.OnSelectionChanged(e);

			_selectionChangedCounter--;
		}

		/// <summary>
		/// Sends copy and cut shortcuts to the hiding Copy and Cut so the plain-text clipboard
		/// formats lose the hidden payloads.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message m, Keys keyData)
		{
			if (keyData == (Keys.Control | Keys.C) || keyData == (Keys.Insert | Keys.Control))
			{
				Copy();
				return true;
			}
			else if (keyData == (Keys.Control | Keys.X) || keyData == (Keys.Delete | Keys.Shift))
			{
				Cut();
				return true;
			}
			return base.ProcessCmdKey(ref m, keyData);
		}

		#endregion

		#region Edit expression

		/// <summary>
		/// The keyboard counterpart of the context-menu commands. It inserts a new expression or
		/// edits the selected one, and does nothing without a host script editor or report.
		/// </summary>
		private void EditExpression(bool createNew)
		{
			if (_owner.HostServices == null)
				return;
			IScriptEditorService editor = _owner.HostServices.GetScriptEditorService();
			if (editor == null)
				return;
			C1FlexReport report = _owner.Report;
			if (report == null)
				return;

			object result;
			if (createNew)
			{
				ValueHolder vh = new ValueHolder() { Value = string.Empty };
				if (editor.EditScript(report, report.DataSourceName,
					ScriptEditorContextKind.ReportScript, vh, "Value", Strings.PagagraphEditor.ExpressionName, true, out result))
				{
					InsertExpression(vh.Value);
				}
			}
			else if (_selectedObject != null)
			{
				editor.EditScript(report, report.DataSourceName, ScriptEditorContextKind.ReportScript,
					_selectedObject, "Text", Strings.PagagraphEditor.ExpressionName, true, out result);
			}
		}
		#endregion

		#region mouse helpers

		/// <summary>
		/// The low word of LParam is x and the high word is y, both read as unsigned. Negative
		/// coordinates during capture therefore become large values that fail the client-rectangle
		/// test.
		/// </summary>
		private Point GetMousePos(Message m)
		{
			uint pos = (uint)(int)m.LParam;
			return new Point((int)(pos & 0x0000ffffL), (int)(pos >> 16));
		}

		private bool IsShiftPressed(Message m)
		{
			return ((int)m.WParam & Win32.MK_SHIFT) != 0;
		}

		/// <summary>
		/// Extends the selection from the anchor to charIndex. When charIndex is inside an
		/// expression, the whole expression is included in the drag direction. The previous-range
		/// fields are updated so that later keyboard extension continues correctly.
		/// </summary>
		private void SetMouseSelection(int charIndex)
		{
			_selectionChangedCounter++;
			ExpressionInfo ei = GetExpressionInfo(this.Text, charIndex);
			if (!ei.IsEmpty)
			{
				// Dragging left of the anchor selects back to the expression's start using a
				// negative length. Dragging right selects through its end.
				if (_selectionStartCharIndex > ei.Start)
				{
					Select(_selectionStartCharIndex, ei.Start - _selectionStartCharIndex);
					_prevSelectionStart = ei.Start;
					_prevSelectionEnd = _selectionStartCharIndex;
				}
				else
				{
					Select(_selectionStartCharIndex, ei.Start + ei.Length - _selectionStartCharIndex);
					_prevSelectionStart = _selectionStartCharIndex;
					_prevSelectionEnd = ei.Start + ei.Length;
				}
			}
			else
			{
				Select(_selectionStartCharIndex,
					charIndex - _selectionStartCharIndex);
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

			if (!ei.IsEmpty && ei.Start == _prevSelectionStart &&
				ei.Start + ei.Length == _prevSelectionEnd)
			{
				SetSelectedObject(ei);
			}
			else
				SetSelectedObject(ExpressionInfo.Empty);

			_selectionChangedCounter--;
		}
		#endregion

		#region events

		public event EventHandler SelectedObjectChanged;

		#endregion

		#region proxy class - allow to update editor content on context menu commands (and others)

		/// <summary>
		/// A ParagraphText bound to one expression's position in the editor. Changes made through
		/// it, such as by the script editor, are written back into the control.
		/// </summary>
		private class ParagraphTextProxy : ParagraphText
		{
			public ParagraphFieldEditor Editor;
			public ParagraphFieldEditor.ExpressionInfo Info;

			/// <summary>
			/// Rebuilds the expression's RTF from this run and replaces it in the control. It then
			/// finds the new expression at start+1 and reselects it, updating Info. If the
			/// expression is no longer found, the caret goes to its start and the selected object
			/// is cleared.
			/// </summary>
			internal override void OnDataPropertyChanged()
			{
				if (Editor == null)
					return;
				int start = Editor.SelectionStart;
				int length = Editor.SelectionLength;
				// Writes back only while the editor still selects exactly this expression.
				// Otherwise the change is ignored.
				if (start != Info.Start || length != Info.Length)
					return;
				string rtf;
				int ln;
				Editor.GetRtfTag(this, out rtf, out ln);
				Editor._selectionChangedCounter++;
				Editor.SetSelectedRtf(rtf);

				ExpressionInfo objInfo = Editor.GetExpressionInfo(Editor.Text, start + 1);
				if (objInfo.IsEmpty)
					Editor.Select(Info.Start, 0);
				else
				{
					Info = objInfo;
					Editor.Select(Info.Start, Info.Length);
				}
				Editor._selectionChangedCounter--;
				if (objInfo.IsEmpty)
					Editor.SetSelectedObject(ExpressionInfo.Empty);
			}
		}
		#endregion
	}
}
