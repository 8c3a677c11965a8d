/*
 * Paints a background highlight under one matched substring of a cell's text and then draws the
 * whole text over it, by one of two routes. The GDI route creates native font handles from a Font
 * and reads metrics and per-character widths through the Graphics' device context. It then splits
 * the text into lines (one line, lines split at '\n', or word-wrapped lines), aligns each line
 * vertically and horizontally, and fills a solid rectangle under the matched characters before
 * TextRenderer draws the string. The GDI+ route measures three character ranges (before, match,
 * after), fills the bounds of the middle one under range clips, restores the clip and draws with
 * DrawString. Each call keeps its layout and highlight state in fields, and each block acquires
 * the device context with PrepareHdc and releases it before returning.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.FlexGrid.Util
{
    internal partial class NativeStringHandler : IDisposable
    {
        #region consts
        /// <summary>
        /// Longest text laid out; ValidateStringGDI cuts longer strings to this many characters
        /// before widths are measured, so a 12000-char string keeps its first 10000.
        /// </summary>
        static int c_maxMultiLineChars = 10000;
        static int c_maxSingleLineChars = 10000;

        /// <summary>
        /// '\r' is kept in return-split lines but is not counted as a letter while scanning them.
        /// </summary>
        static char c_returnChar = '\r';
        static char c_spaceChar = ' ';
        static char c_tabStopChar = '\t';

        // used to obtain a more real average width of the english characters
        // the one that is returned from the native method seems to be not so precise
        private const string c_stringToMeasureAverageCharWidth = "ABCDEFGWabcdefgw1234567890";

        // chars
        private const char c_newLineChar = '\n';

        // default height padding to calculate trimming when italic
        private const float c_italicPaddingFactor = 0.5f; // 1/2
        #endregion

        #region ctor & dtor
        /// <summary>
        /// Only the Graphics is stored; fonts and the device context are acquired by the draw
        /// calls, and the transform offsets are read on first use of Offset or OffsetEx.
        /// </summary>
        internal NativeStringHandler(Graphics graphics)
        {
            _matrixReady = false;
            _graphics = graphics;
        }

        /// <summary>
        /// Passes false so that only native handles, the native clip region and the device context
        /// are released from the finalizer.
        /// </summary>
        ~NativeStringHandler()
        {
            Dispose(false);
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call returns at once through _disposed. Native resources are freed on both
        /// paths; the managed Region only when called from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            DisposeClipRegionUnmanaged();

            // delete the fonts
            DisposeFonts();

            // release the device context 
            ReleaseHdc();

            // Clean up managed resources 
            if (disposing)
            {
                DisposeClipRegionManaged();
            }

            _disposed = true;
        }
        #endregion

        #region Clip

        /// <summary>
        /// Frees both the GDI+ Region and its native counterpart; RestoreClipRelease calls it once
        /// the saved clip has been put back.
        /// </summary>
        private void DisposeClipRegion()
        {
            DisposeClipRegionManaged();
            DisposeClipRegionUnmanaged();
        }

        private void DisposeClipRegionManaged()
        {
            if (_clipRegion != null)
                _clipRegion.Dispose();
        }

        #endregion

        #region Fields

        private bool _disposed;
        /// <summary>
        /// Extra width per character for chars _firstChar.._currentLastChar, indexed by char minus
        /// _firstChar; set to an empty array when the font metrics could not be read.
        /// </summary>
        private int[] _abcWidths;
        private int _averageCharWidth;
        /// <summary>
        /// Last character whose ABC width is queried, at most _firstChar + 1024, which keeps the
        /// table to 1025 entries or fewer.
        /// </summary>
        private char _currentLastChar;
        private char _firstChar;
        private IntPtr _fontHandle = IntPtr.Zero;
        private FontStyle _fontStyle;
        private IntPtr _fontUnderlineHandle = IntPtr.Zero;
        /// <summary>
        /// Line height in pixels; each laid-out line takes exactly this height, and the margins are
        /// derived from it.
        /// </summary>
        private int _height;
        private char _lastChar;
        private bool _underline;

        /// <summary>
        /// Padding removed from the cell bounds in DrawSearchedStringGDI before layout.
        /// </summary>
        private int _leftMargin;
        private int _rightMargin;

        /// <summary>
        /// Area the highlight fill is cut to on the right; the clip rectangle when one was given,
        /// otherwise the draw bounds.
        /// </summary>
        private Rectangle _clipedBounds;
        private Rectangle _drawBounds;
        /// <summary>
        /// Top of the next line during layout, relative to _drawBounds; each added line moves it
        /// down by _height.
        /// </summary>
        private int _drawTop;
        private TextFormatFlags _textFormatFlags;

        private Graphics _graphics;
        private bool _isCliped;
        private bool _isMultiline;
        /// <summary>
        /// Start index in _text of the line being built; with _pos as the scan position, _pos -
        /// _linepos is the pending line length.
        /// </summary>
        private int _linepos;
        private TextLines _lines;
        private int _pos;
        private string _text;
        private bool _trimming;

        /// <summary>
        /// Per-character widths of _text measured with the GDI font selected; GetTextWidthGDI sums
        /// consecutive entries.
        /// </summary>
        private int[] _widths;

        private IntPtr _hdc = IntPtr.Zero;

        private Color _hightlightColor;
        private int _highlightLength;
        private int _highlightStartIndex;

        private Rectangle _maximumBounds = Rectangle.Empty;

        /// <summary>
        /// UpdateMatrix fills _matrix, _offset and _offsetEx and then sets _matrixReady, so the
        /// offsets are read once and reused afterwards.
        /// </summary>
        private Matrix _matrix;
        private bool _matrixReady;
        private Point _offset;
        private Point _offsetEx;

        /// <summary>
        /// Static two-point buffer for LPtoDP, shared by every instance and overwritten on each
        /// APISetClip call.
        /// </summary>
        private static Win32.POINT[] _pointPair;

        private Region _clipRegion;
        /// <summary>
        /// Native form of _clipRegion, stored together with it through SetClipState.
        /// </summary>
        private IntPtr _clipRegionAPI;
        /// <summary>
        /// When true, SetClip also applies the rectangle to the device context;
        /// DrawSearchedStringGDIPlus sets it before clipping.
        /// </summary>
        private bool _requireAPIClipping = true;
        #endregion

        /// <summary>
        /// Draw the searched string based on GDI
        /// </summary>
        /// <param name="bounds">bounds</param>
        /// <param name="text">text</param>
        /// <param name="matchedText">the text the searched string is matched</param>
        /// <param name="font">font</param>
        /// <param name="textFormatFlags">textFormatFlags</param>
        /// <param name="foreColor">foreground color</param>
        /// <param name="highlightColor">highlight color</param>
        /// <param name="containsStartIndex">The index of the beginning of the searched string in the text</param>
        internal void DrawSearchedStringGDI(Rectangle bounds, string text, string matchedText, Font font, TextFormatFlags textFormatFlags, Color foreColor, Color highlightColor, int containsStartIndex)
        {
            // Null or empty text draws nothing; a negative start index skips the highlight but
            // still draws the text.
            if (!string.IsNullOrEmpty(text))
            {
                if (containsStartIndex > -1)
                {
                    // Font metrics must be ready here, because the margins used on the next lines
                    // come from the font height.
                    InitFontGDI(font);

                    int highlightLength = string.IsNullOrEmpty(matchedText) ? 0 : matchedText.Length;

                    // Example: bounds X=10, Width=100 with a 12 px line height gives margins 2 and
                    // 3, so drawBounds is X=12, Width=95.
                    Rectangle drawBounds = new Rectangle(bounds.X + _leftMargin, bounds.Y, bounds.Width - _leftMargin - _rightMargin, bounds.Height);;

                    // The clip is narrowed to the cell only when the two meet; otherwise the full
                    // graphics clip rectangle is passed on.
                    Rectangle clipBounds = Rectangle.Ceiling(_graphics.ClipBounds);
                    if (clipBounds.IntersectsWith(bounds))
                        clipBounds.Intersect(bounds);

                    DrawSearchedStringBackgroundGDI(drawBounds, clipBounds, text, textFormatFlags, foreColor, containsStartIndex, highlightLength, highlightColor);
                }

                // Drawn after the fill so the characters lie on top of the highlight.
                TextRenderer.DrawText(_graphics, text, font, bounds, foreColor, textFormatFlags);
            }
        }

        /// <summary>
        /// DisposeFonts runs before the new handles are created, so each call replaces the handles
        /// of the previous font instead of adding to them.
        /// </summary>
        private void InitFontGDI(Font font)
        {
            _fontStyle = font.Style;
            DisposeFonts();
            _fontHandle = CreateFontGDI(font);

            // An underlined variant is created only when the font is not underlined already.
            _underline = font.Underline;
            if (!_underline)
            {
                using (Font f = new Font(font, (_fontStyle | FontStyle.Underline)))
                    _fontUnderlineHandle = CreateFontGDI(f);
            }

            CalculateFontGDI(font);
        }

        /// <summary>
        /// Builds a native font by passing every LOGFONT field from Font.ToLogFont to CreateFont.
        /// </summary>
        private IntPtr CreateFontGDI(Font font)
        {
            Win32.LOGFONT logFont = new Win32.LOGFONT();
            font.ToLogFont(logFont, _graphics);

            IntPtr fontHandle;

            // check whether the font was created with pixels instead of points (because it wasn't a parameter of the font)
            if (font.Unit != GraphicsUnit.Point)
                logFont.lfHeight = -(int)font.Size; // so that we can create the font with the same size

            // A negative lfHeight asks GDI for that character height; for fonts not measured in
            // points the size is used as is, so Size 16 in pixels gives lfHeight -16.
            fontHandle = Win32.CreateFont(logFont.lfHeight, logFont.lfWidth, logFont.lfEscapement, logFont.lfOrientation, logFont.lfWeight, logFont.lfItalic, logFont.lfUnderline, logFont.lfStrikeOut, logFont.lfCharSet, logFont.lfOutPrecision, logFont.lfClipPrecision, logFont.lfQuality, logFont.lfPitchAndFamily, logFont.lfFaceName);

            return fontHandle;
        }

        /// <summary>
        /// Selects the new font into the device context only to read metrics and ABC widths, then
        /// restores the old font and releases the context.
        /// </summary>
        private void CalculateFontGDI(Font font)
        {
            PrepareHdc();

            IntPtr oldFont = Win32.SelectObject(_hdc, _fontHandle);

            Win32.TEXTMETRIC tm = Win32.GetTextMetrics(_hdc);
            _firstChar = tm.tmFirstChar;
            _lastChar = tm.tmLastChar;

            // A font whose first char comes after its last yields no usable metrics; the fallback
            // below then measures with GDI+.
            bool result = _firstChar <= _lastChar;

            if (result)
            {
                _height = tm.tmHeight;
                // Example: first char 32 and last char 65533 give 1056; first 32 and last 255 keep
                // 255.
                _currentLastChar = (((_firstChar + 1024) < _lastChar) ? ((char)(_firstChar + 1024)) : _lastChar);
                _averageCharWidth = tm.tmAveCharWidth;
                CalculateWidthArrayGDI(_hdc);
            }

            Win32.SelectObject(_hdc, oldFont);
            ReleaseHdc();

            if (!result)
            {
                CalculateMetricFromFontGDI(font);
            }

            // Example: a height of 18 gives a padding of 3, so the left margin is 3 and the right
            // margin is ceil(4.5) = 5.
            float paddingVal = _height / 6f;
            _leftMargin = (int)Math.Ceiling(paddingVal);
            _rightMargin = (int)Math.Ceiling(paddingVal * 1.5f);
        }

        private void CalculateWidthArrayGDI(IntPtr hdc)
        {
            _abcWidths = Win32.GetCharABCWidths(hdc, _firstChar, _currentLastChar);
        }

        /// <summary>
        /// Fallback without native metrics: both char bounds become 0, the height comes from
        /// Font.Height and the average width is the GDI+ width of the sample string divided by its
        /// length.
        /// </summary>
        private void CalculateMetricFromFontGDI(Font font)
        {
            _firstChar = (char)0;
            _lastChar = (char)0;
            _height = font.Height;
            font.FontFamily.GetCellAscent(font.Style);

            // With both bounds at 0 the test 1024 < 0 fails, so this is 0.
            _currentLastChar = (((_firstChar + 1024) < _lastChar) ? ((char)(_firstChar + 1024)) : _lastChar);
            // when the font is read from resources : font.Height > font.FontFamily.GetLineSpacing(font.Style);
            _averageCharWidth = (int)(_graphics.MeasureString(c_stringToMeasureAverageCharWidth, font).Width / c_stringToMeasureAverageCharWidth.Length);

            // With an empty table GetCharABCWidthsGDI returns 0 for every character.
            InitWidthArrayGDI();
        }

        private void InitWidthArrayGDI()
        {
            _abcWidths = new int[0];
        }

        /// <summary>
        /// Copies the call's options into fields read by the layout methods, then measures, lays
        /// out and fills the highlight while the font stays selected in a single acquired device
        /// context.
        /// </summary>
        private void DrawSearchedStringBackgroundGDI(Rectangle drawBounds, Rectangle clipBounds, string text, TextFormatFlags textFormatFlags, Color foreColor, int highlightStartIndex, int highlightLength, Color highlightColor)
        {
            _textFormatFlags = textFormatFlags;
            _highlightStartIndex = highlightStartIndex;
            _highlightLength = highlightLength;
            _hightlightColor = highlightColor;
            _isMultiline = IsMultiLineGDI(textFormatFlags);
            _text = ValidateStringGDI(text, _isMultiline);

            _drawBounds = drawBounds;

            // An empty clip falls back to the draw bounds; a non-empty one also marks the text as
            // clipped.
            if (clipBounds.IsEmpty)
            {
                _clipedBounds = drawBounds;
            }
            else
            {
                _isCliped = true;
                _clipedBounds = clipBounds;
            }

            PrepareHdc();
            IntPtr oldFont = Win32.SelectObject(_hdc, _fontHandle);

            _widths = GetCharactersWidthGDI(_text);
            // Any ellipsis flag turns on trimming, which requires whole lines to fit and lets each
            // line compute an ellipsis.
            _trimming = textFormatFlags.HasFlag(TextFormatFlags.EndEllipsis) || textFormatFlags.HasFlag(TextFormatFlags.WordEllipsis) || textFormatFlags.HasFlag(TextFormatFlags.PathEllipsis);
            // Clipping is on unless NoClipping is set; single-line text without ellipsis is
            // clipped even when NoClipping is set.
            _isCliped |= (!textFormatFlags.HasFlag(TextFormatFlags.NoClipping) || (!_isMultiline && !_trimming));

            CreateTextLinesGDI();

            DrawTextLinesBackgroundGDI(_hdc);

            Win32.SelectObject(_hdc, oldFont);
            ReleaseHdc();
        }

        /// <summary>
        /// Only WordBreak makes the text wrap; '\n' alone is handled by the non-wrapping path.
        /// </summary>
        private bool IsMultiLineGDI(TextFormatFlags textFormatFlags)
        {
            return textFormatFlags.HasFlag(TextFormatFlags.WordBreak);
        }

        /// <summary>
        /// Check if the string can be ploted or not
        /// </summary>
        /// <param name="text">string to validate</param>
        /// <param name="isMultiLine">is multiline</param>
        /// <returns>plottable string</returns>
        private string ValidateStringGDI(string text, bool isMultiLine)
        {
            // Null becomes empty text, which DrawTextLinesBackgroundGDI skips.
            if (text == null)
            {
                return string.Empty;
            }

            if (isMultiLine)
            {
                if (text.Length > c_maxMultiLineChars)
                    text = text.Substring(0, c_maxMultiLineChars);
            }
            else if (text.Length > c_maxSingleLineChars)
            {
                text = text.Substring(0, c_maxSingleLineChars);
            }

            return text;
        }

        /// <summary>
        /// Reuses a held device context; otherwise it acquires one just for the measurement and
        /// releases it, leaving _hdc as it was.
        /// </summary>
        internal int[] GetCharactersWidthGDI(string text)
        {
            IntPtr dc = _hdc;

            if (dc == IntPtr.Zero)
            {
                PrepareHdc();
            }

            int[] widths = Win32.GetTextExtentExPointWidths(_hdc, text);

            if (dc == IntPtr.Zero)
            {
                ReleaseHdc();
            }

            return widths;
        }

        /// <summary>
        /// Parse the string into multilines array
        /// </summary>
        private void CreateTextLinesGDI()
        {
            // Resets line state; the return and wrap builders set _pos back to 0 when they finish,
            // which the next layout relies on.
            _lines = new TextLines(this);
            _drawTop = 0;
            _linepos = 0;

            // simple no lines
            if (!_isMultiline)
            {
                // Without WordBreak a '\n' still splits the text; text without one becomes a
                // single line.
                if (_text.IndexOf(c_newLineChar) > -1)
                {
                    CreateReturnLinesGDI();
                }
                else
                {
                    CreateNoWrapLinesGDI();
                }
            }
            else
            {
                CreateWrapLinesGDI();
            }
        }

        /// <summary>
        /// calculate subline drawing boundary corrections when there is no TextFormatFlags.WordBreak and '\n' exists in the string
        /// </summary>
        private void CreateReturnLinesGDI()
        {
            int letterCount = 0;

            // Each '\n' closes the current line; scanning stops at the end of the text or once
            // CanAddOneMoreLineGDI refuses another line.
            while (_pos < _text.Length && CanAddOneMoreLineGDI(_drawTop))
            {
                if (IsNewLineGDI(_text[_pos]))
                {
                    AddNewLineToListGDI();
                    letterCount = 0;
                }
                else
                {
                    if (_text[_pos] != c_returnChar)
                        letterCount++;

                    _pos++;
                }
            }

            // The text after the last '\n', or the part scanned before the height ran out, becomes
            // the final line.
            if ((_pos - _linepos) > 0)
                AddNewLineToListGDI();// add last line

            _text.TrimEnd(c_returnChar, c_newLineChar);

            _pos = 0; // reset it for future calculation
        }

        /// <summary>
        /// Without trimming or wrapping a line is allowed while its top is inside the bounds, even
        /// if cut at the bottom; otherwise the whole line must fit, and the first line is always
        /// allowed. Example: height 30 and line height 12 allow lines at 0, 12, 24 in the first
        /// case, but only at 0 and 12 in the second.
        /// </summary>
        private bool CanAddOneMoreLineGDI(int lineTop)
        {
            // without trimming and word break, any line starting inside the bounds can be added
            if (!_trimming && !_isMultiline)
                return _drawTop < _drawBounds.Height;

            // when there is no line added then we have to add at least one line
            return (_drawTop + _height) <= _drawBounds.Height || (_lines.Count == 0);
        }

        /// <summary>
        /// Closes the pending line from _linepos to _pos. With trimming it first extends the line
        /// to the end of the current word, then drops trailing spaces, skips the leading spaces of
        /// the next line, steps over one '\n', records the line and moves _drawTop down.
        /// </summary>
        private void AddNewLineToListGDI()
        {
            int length = _pos - _linepos;

            if (length > 0 && _trimming)
            {
                // Example: "hello world" with _linepos 0 and _pos 8: the word from index 7 has
                // length 4, so 3 chars are added and the line covers all 11.
                int nextWordLength = GetNextWordGDI(_pos - 1, _text.Length);
                if (nextWordLength - 1 > 0)
                {
                    length += nextWordLength - 1;
                    _pos += nextWordLength - 1;
                }
            }

            if (length > 0)
            {
                // remove white spaces until last
                while (length > 0 && CanRemoveSymbolGDI(_linepos + length - 1))
                {
                    length--;
                }

                // if the new line remove whitespaces until first even if it is in a wrap
                while (_pos < _text.Length && CanRemoveSymbolGDI(_pos))
                {
                    _pos++;
                }
            }

            // we have an end line, go to next offset
            if (_pos < _text.Length && IsNewLineGDI(_text[_pos]))
            {
                _pos++;
            }

            // create new line
            _lines.Add(_linepos, length);

            // Lets the new line compute its ellipsis against the draw width.
            if (_trimming)
                _lines[_lines.Count - 1].UpdateTrimmingLine(_textFormatFlags, _drawBounds.Width);

            // set the next offset for the next line
            _linepos = _pos;
            _drawTop += _height;
        }

        /// <summary>
        /// Get the length of the next word from a position in a text
        /// </summary>
        /// <param name="startIndex">The word starting position</param>
        /// <param name="textLength">startIndex + length should NOT be > textLenght</param>
        /// <returns>The length of the next word</returns>
        internal int GetNextWordGDI(int startIndex, int textLength)
        {
            // A whitespace start counts as a one-character word, so no extra chars are added after
            // a space.
            if (char.IsWhiteSpace(_text[startIndex]))
            {
                return 1;
            }

            // Scans to the next whitespace, '\n' or textLength. Example: "ab cd" from 0 gives 2,
            // from 3 gives 2.
            int end = startIndex + 1;

            while ((end < textLength) && (!char.IsWhiteSpace(_text[end]) && !IsNewLineGDI(_text[end])))
            {
                end++;
            }

            return end - startIndex;
        }

        /// <summary>
        /// Spaces and tabs can be dropped at line edges, but '\n' is kept so that it still ends a
        /// line.
        /// </summary>
        private bool CanRemoveSymbolGDI(int pos)
        {
            return char.IsWhiteSpace(_text[pos]) && !IsNewLineGDI(_text[pos]);
        }

        /// <summary>
        /// Only '\n' breaks a line; '\r' counts as an ordinary character here.
        /// </summary>
        static bool IsNewLineGDI(char ch)
        {
            return ch == c_newLineChar;
        }

        /// <summary>
        /// Calculate a single line boundary corrections
        /// </summary>
        private void CreateNoWrapLinesGDI()
        {
            // create a new line without the limits
            this._lines.Add(0, this._text.Length);

            // and validate if any text trimming occurred
            this._lines[0].UpdateTrimmingLine(this._textFormatFlags, this._drawBounds.Width);
        }

        /// <summary>
        /// Calculate subline drawing boundary corrections when TextFormatFlags.WordBreak. with wrap!
        /// </summary>
        private void CreateWrapLinesGDI()
        {
            // search for breaks lines in possible multiple lines with width limit
            while (_pos < _text.Length && CanAddOneMoreLineGDI(_drawTop))
            {
                // Each leading '\n' closes the current line, even an empty one, so blank lines
                // keep their height.
                while (_pos < _text.Length && IsNewLineGDI(_text[_pos]))
                {
                    AddNewLineToListGDI();
                }

                if (_pos < _text.Length && CanAddOneMoreLineGDI(_drawTop))
                {
                    // A character that alone is wider than the bounds ends the layout, and what
                    // was collected becomes the last line.
                    if (_widths[_pos] > _drawBounds.Width)
                    {
                        break;
                    }

                    int nextWordLength = GetNextWordGDI(_pos, _text.Length);

                    // The next word joins the line when the line plus that word still fits;
                    // GetTextWidthGDI adds the ABC width of the word's last char.
                    if (GetTextWidthGDI(_linepos, _pos - _linepos + nextWordLength) <= _drawBounds.Width)
                    {
                        _pos += nextWordLength;
                    }
                    else
                    {
                        // A line that already has text ends before the word; otherwise the word
                        // alone is too wide and is split by characters.
                        if ((_pos - _linepos) > 0)
                        {
                            AddNewLineToListGDI();
                        }
                        else
                        {
                            // Adds characters until the next one plus its ABC width would pass the
                            // width. Example: chars 10 px wide, ABC 0, bounds 25: after 2 chars
                            // the total is 20, the third would give 30, so the line gets 2 chars.
                            int width = _widths[_pos];

                            // if the second word in the same line
                            for (int i = 1; i < nextWordLength; ++i)
                            {
                                if (width + _widths[_pos + i] + GetCharABCWidthsGDI(_pos + i) > _drawBounds.Width)
                                {
                                    _pos += i;
                                    break;
                                }

                                width += _widths[_pos + i];
                            }

                            AddNewLineToListGDI();

                            // A one-character word that does not fit stops the layout.
                            if (nextWordLength == 1)
                            {
                                // only one letter, no more space
                                break;
                            }
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            // Whatever was scanned but not yet closed becomes the last line.
            if ((_pos - _linepos) > 0)
                AddNewLineToListGDI();// add last line

            // When text remains beyond the laid-out lines, the last line's trimming is recomputed
            // with the full text passed in.
            if (_pos < _text.Length - 1 && _lines.Count > 0)
                _lines[_lines.Count - 1].UpdateTrimmingLine(_textFormatFlags, _drawBounds.Width, true, _text);

            _pos = 0; // reset it for future calculation
        }

        /// <summary>
        /// Sums the widths of the range and adds only the last char's ABC width. Example: widths 7,
        /// 8, 9 with an ABC width of 1 for the last give 25; a zero length gives 0.
        /// </summary>
        internal int GetTextWidthGDI(int startIndex, int length)
        {
            if (length == 0)
                return 0;

            int width = 0;

            for (int i = 0; i < length; ++i)
            {
                width += _widths[startIndex + i];
            }

            width += GetCharABCWidthsGDI(startIndex + length - 1);

            return width;
        }

        internal int GetCharABCWidthsGDI(int index)
        {
            return GetCharABCWidthsGDI(_text[index]);
        }

        /// <summary>
        /// A missing table, a char below _firstChar or an index past the table gives 0. Example:
        /// with _firstChar 32, 'A' (65) reads index 33.
        /// </summary>
        internal int GetCharABCWidthsGDI(char ch)
        {
            if (_abcWidths == null)
                return 0;

            // is this character defined in the font?
            if (ch < _firstChar)
            {
                return 0;
            }

            int index = (int) (ch - _firstChar);

            if (_abcWidths.Length <= index)
            {
                return 0;
            }

            return _abcWidths[index];
        }

        /// <summary>
        /// Empty text draws nothing. Marks clipping when the lines together are taller than the
        /// bounds, shifts the block for vertical alignment, then handles one row of height _height
        /// per line.
        /// </summary>
        private void DrawTextLinesBackgroundGDI(IntPtr hdc)
        {
            if (_text.Length == 0) return;

            _isCliped |= (_drawBounds.Height < _height * _lines.Count);

            _drawBounds = CorrectRectangleTopGDI(_drawBounds, _height * _lines.Count);

            for (int i = 0; i < _lines.Count; ++i)
            {
                Rectangle lineBounds = new Rectangle(_drawBounds.X, _drawBounds.Y + (i * _height), _drawBounds.Width, _height);

                DrawTextLineBackgroundGDI(hdc, _lines[i], lineBounds);
            }
        }
        /// <summary>
        /// Vertical alignment applies when all lines fit or trimming is off, but not when the
        /// bounds are exactly one line tall; Max keeps the top from rising above bounds.Y. Example:
        /// bounds height 50 and 2 lines of 12 (24): VerticalCenter moves Y by 13, Bottom by 26.
        /// </summary>
        private Rectangle CorrectRectangleTopGDI(Rectangle bounds, int height)
        {
            // CorrectRectangle (bounds adjustment) according to the number of lines - vertical centered
            if (bounds.Height >= height || !_trimming)
            {
                if (bounds.Height != _height)
                {
                    if (_textFormatFlags.HasFlag(TextFormatFlags.VerticalCenter))
                    {
                        bounds.Y = Math.Max(bounds.Y,
                            bounds.Y + (bounds.Height - height) / 2);
                    }
                    else if (_textFormatFlags.HasFlag(TextFormatFlags.Bottom))
                    {
                        bounds.Y = Math.Max(bounds.Y,
                            bounds.Y + bounds.Height - height);
                    }
                }
            }

            return bounds;
        }

        /// <summary>
        /// The line's main segment starts at its aligned left; a second segment, when present,
        /// starts after the ellipsis width and the line's TextWidth.
        /// </summary>
        private void DrawTextLineBackgroundGDI(IntPtr hdc, TextLine line, Rectangle bounds)
        {
            bounds = CorrectRectangleLeftGDI(bounds, line);

            DrawTextLineBackgroundHighlightGDI(hdc, line.Position, line.Length, bounds.X, bounds.Y);

            if (line.HasElipsis)
                bounds.X += line.ElipsisWidth;

            if (line.Length2 > 0)
                DrawTextLineBackgroundHighlightGDI(hdc, line.Position2, line.Length2, bounds.X + line.TextWidth, bounds.Y);
        }

        /// <summary>
        /// Example: bounds width 100 and line width 60: HorizontalCenter moves X by 20, Right by
        /// 40.
        /// </summary>
        private Rectangle CorrectRectangleLeftGDI(Rectangle bounds, TextLine line)
        {
            // CorrectRectangle (bounds adjustment)
            if (_textFormatFlags.HasFlag(TextFormatFlags.HorizontalCenter))
            {
                int lineWidth = line.LineWidth;
                bounds.X += (bounds.Width - lineWidth) / 2;
            }
            else if (_textFormatFlags.HasFlag(TextFormatFlags.Right))
            {
                int lineWidth = line.LineWidth;
                bounds.X += bounds.Width - lineWidth;
            }

            return bounds;
        }

        /// <summary>
        /// Splits the segment into the part before the match and the matched part; x advances by
        /// the width of the part before, so the fill starts under the first matched char.
        /// </summary>
        private void DrawTextLineBackgroundHighlightGDI(IntPtr hdc, int startPos, int length, int x, int y)
        {
            if (!IsTextHighLightedGDI(startPos, length))
            {
                ReplaceTabsWithSpaces(startPos, length, x, y);
            }
            else
            {
                #region before highlight
                if (startPos < _highlightStartIndex)
                {
                    // draw string before highlight
                    CalculateNewTextLineGDI(ref startPos, ref length, ref x, y, _highlightStartIndex - startPos);
                }
                #endregion
                #region highlight
                // Example: segment at 0 with 20 chars and a match at 5 of length 4: the part
                // before moves startPos to 5 and length to 15, so min(15, 9 - 5) gives a fill of 4
                // chars.
                int highLightLen = length < HighlightEndIndex - startPos ? length : HighlightEndIndex - startPos;
                DrawTextLineBackgroundHighlightNativeGDI(hdc, ref startPos, ref length, ref x, y, highLightLen);
                #endregion
                #region after highlight
                if (length > 0)
                {
                    //draw string after highlight
                    ReplaceTabsWithSpaces(startPos, length, x, y);
                }
                #endregion
            }
        }

        private int HighlightEndIndex
        {
            get { return _highlightStartIndex + _highlightLength; }
        }

        /// <summary>
        /// True when the segment holds the match start, holds the match end, or lies inside the
        /// match; touching ends count. Example: with a match of 5..9, segment 0..3 is false and
        /// segment 8..12 is true.
        /// </summary>
        private bool IsTextHighLightedGDI(int textPos, int textLen)
        {
            int textEnd = textPos + textLen;
            if ((textPos <= _highlightStartIndex && textEnd >= _highlightStartIndex) || (textEnd >= HighlightEndIndex && textPos <= HighlightEndIndex) || textPos >= _highlightStartIndex && textEnd <= HighlightEndIndex)
            {
                return true;
            }

            return false;
        }

        private void ReplaceTabsWithSpaces(int startPos, int length, int x, int y)
        {
            // When the range covers the whole text it is used as is, without a substring.
            string text = (startPos == 0 && length == _text.Length) ? _text : _text.Substring(startPos, length);
            if (text.Length > 0)
                text = text.Replace(c_tabStopChar, c_spaceChar);
        }

        /// <summary>
        /// Steps past count characters: x grows by their measured width, startPos moves forward and
        /// length shrinks by the same count.
        /// </summary>
        private void CalculateNewTextLineGDI(ref int startPos, ref int length, ref int x, int y, int highLightLen)
        {
            ReplaceTabsWithSpaces(startPos, highLightLen, x, y);

            x += GetTextWidthGDI(startPos, highLightLen);
            startPos += highLightLen;
            length -= highLightLen;
        }

        /// <summary>
        /// Fills a one-line-high rectangle under the matched characters, cut at the right of the
        /// clip bounds; an empty highlight color fills nothing, and the GDI brush lives only for
        /// this fill.
        /// </summary>
        private void DrawTextLineBackgroundHighlightNativeGDI(IntPtr hdc, ref int startPos, ref int length, ref int x, int y, int highLightLen)
        {
            Rectangle rect = new Rectangle(x, y, GetTextWidthGDI(startPos, highLightLen), _height);

            // Example: a fill at X=80, 40 wide, with the clip ending at 100 becomes 20 wide; one
            // starting past the clip gets width 0.
            if (!_clipedBounds.IsEmpty && rect.Right >= _clipedBounds.Right)
            {
                rect.Width = Math.Max(0, _clipedBounds.Right - rect.X);
            }

            if (_hightlightColor != Color.Empty)
            {
                IntPtr hbr = Win32.CreateSolidBrush(_hightlightColor);

                Win32.FillRect(hdc, rect, hbr);

                Win32.DeleteObject(hbr);
            }
        }

        /// <summary>
        /// Acquires the device context only when none is held, so nested calls share one; GDI+
        /// drawing on this Graphics must wait until ReleaseHdc.
        /// </summary>
        private void PrepareHdc()
        {
            if (_graphics != null && _hdc == IntPtr.Zero)
                _hdc = _graphics.GetHdc();
        }
        #region methods

        #region props

        internal string Text
        {
            get
            {
                return _text;
            }
        }

        internal int[] Widths
        {
            get
            {
                return _widths;
            }
        }
        /// <summary>
        /// Integer translation of the Graphics transform, read on first access.
        /// </summary>
        private Point Offset
        {
            get
            {
                if (!_matrixReady)
                    UpdateMatrix();

                return _offset;
            }
        }

        /// <summary>
        /// Reads the Graphics transform and the device context's viewport origin once; the context
        /// is released in finally even if the native call fails.
        /// </summary>
        private void UpdateMatrix()
        {
            _matrix = null;
            _offset = Point.Empty;
            _offsetEx = Point.Empty;

            if (_graphics != null)
            {
                _matrix = _graphics.Transform;

                PrepareHdc();

                try
                {
                    Win32.POINT p = new Win32.POINT();
                    Win32.GetViewportOrgEx(_hdc, ref p);
                    _offsetEx = new Point(p.x, p.y);
                }
                finally
                {
                    ReleaseHdc();
                }
            }

            if (_matrix != null)
            {
                _offset = new Point((int)_matrix.OffsetX, (int)_matrix.OffsetY);
            }

            _matrixReady = true;
        }

        private Point OffsetEx
        {
            get
            {
                if (!_matrixReady)
                    UpdateMatrix();

                return _offsetEx;
            }
        }
        #endregion
        #endregion

        #region GDI Plus draw methods

        /// <summary>
        /// Draw the searched string based on GDI+
        /// </summary>
        /// <param name="bounds">bounds</param>
        /// <param name="text">text</param>
        /// <param name="matchedText">the text the searched string is matched</param>
        /// <param name="font">font</param>
        /// <param name="stringFormat">stringFormat</param>
        /// <param name="foreBrush">foreground color</param>
        /// <param name="highlightBrush">highlight color</param>
        /// <param name="containsStartIndex">The index of the beginning of the searched string in the text</param>
        internal void DrawSearchedStringGDIPlus(Rectangle bounds, string text, string matchedText, Font font, StringFormat stringFormat, Brush foreBrush, Brush highlightBrush, int containsStartIndex)
        {
            // As on the GDI route, empty text draws nothing and a negative index draws the text
            // alone.
            if (!string.IsNullOrEmpty(text))
            {
                if (containsStartIndex > -1)
                {
                    int highlightLength = string.IsNullOrEmpty(matchedText) ? 0 : matchedText.Length;

                    _requireAPIClipping = true;

                    SaveClip();

                    int index = 0;
                    // Example: text length 10, start 3, match length 4 gives ranges (0,3), (3,4),
                    // (7,3).
                    CharacterRange[] ranges = new CharacterRange[]
                                        {
                                          new CharacterRange(0, containsStartIndex),
                                          new CharacterRange(containsStartIndex, highlightLength),
                                          new CharacterRange(containsStartIndex + highlightLength, text.Length - highlightLength - containsStartIndex)
                                        };
                    stringFormat.SetMeasurableCharacterRanges(ranges);

                    // One region comes back per range in the same order, so index 1 is the match.
                    Region[] regions = _graphics.MeasureCharacterRanges(text, font, bounds, stringFormat);
                    
                    for (index = 0; index < regions.Length; ++index)
                    {
                        // Excludes each measured range from the current clip.
                        _graphics.SetClip(regions[index].GetBounds(_graphics), CombineMode.Exclude);
                    }

                    // For each range the clip becomes its bounds less the other ranges; only the
                    // match range is filled.
                    for (index = 0; index < regions.Length; ++index)
                    {
                        RectangleF rect = regions[index].GetBounds(_graphics);

                        SetClip(Rectangle.Ceiling(rect));

                        for (int j = 0; j < regions.Length; ++j)
                        {
                            if (j == index)
                                continue;

                            ExcludeClip(regions[j]);
                        }

                        // Float bounds are truncated to integers for the fill.
                        Rectangle boundsSearched = new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);

                        if (index == 1)
                            _graphics.FillRectangle(highlightBrush, boundsSearched);
                    }

                    // The measured regions belong to this caller and are disposed once the fill is
                    // done.
                    for (index = 0; index < regions.Length; ++index)
                    {
                        regions[index].Dispose();
                    }

                    // The saved clip is put back before DrawString so the range clips do not cut
                    // the text.
                    RestoreClipRelease();
                }

                _graphics.DrawString(text, font, foreBrush, bounds, stringFormat);
            }
        }

        /// <summary>
        /// Keeps the GDI+ and native forms of one clip so they can be restored and freed together.
        /// </summary>
        private void SetClipState(Region clipRegion, IntPtr clipRegionAPI)
        {
            _clipRegion = clipRegion;
            _clipRegionAPI = clipRegionAPI;
        }

        /// <summary>
        /// Clips GDI+ and, when _requireAPIClipping is set, the device context with the same
        /// rectangle.
        /// </summary>
        private void SetClip(Rectangle bounds)
        {
            if (_graphics != null)
            {
                _graphics.SetClip(bounds);

                if (_requireAPIClipping)
                    APISetClip(bounds);
            }
        }

        /// <summary>
        /// Empty rectangles are ignored. The rectangle is moved by the transform and viewport
        /// offsets, converted to device units, made relative to the viewport origin and selected as
        /// the context's clip.
        /// </summary>
        private void APISetClip(Rectangle bounds)
        {
            if (bounds.Width < 1 || bounds.Height < 1)
                return;

            bounds = CalcClipRectangle(bounds);

            IntPtr rgn = IntPtr.Zero;

            PrepareHdc();

            try
            {
                if (_pointPair == null)
                    _pointPair = new Win32.POINT[2];

                _pointPair[0] = new Win32.POINT(bounds.Left, bounds.Top);
                _pointPair[1] = new Win32.POINT(bounds.Right, bounds.Bottom);

                // Converts both corners in place in the shared buffer from logical to device
                // units.
                Win32.LPtoDP(_hdc, _pointPair, _pointPair.Length);

                Win32.POINT pt = new Win32.POINT();
                Win32.GetViewportOrgEx(_hdc, ref pt);

                rgn = Win32.CreateRectRgn(
                    _pointPair[0].x - pt.x,
                    _pointPair[0].y - pt.y,
                    _pointPair[1].x - pt.x,
                    _pointPair[1].y - pt.y);

                Win32.ExtSelectClipRgn(_hdc, rgn, 5); // RGN_COPY
            }
            finally
            {
                ReleaseHdc();
            }

            // The region can be deleted here because ExtSelectClipRgn selects a copy of it.
            Win32.DeleteObject(rgn);
        }

        /// <summary>
        /// Example: a rectangle at (10,10) with transform offset (5,0) and viewport origin (0,20)
        /// ends at (15,30).
        /// </summary>
        private Rectangle CalcClipRectangle(Rectangle r)
        {
            r.Offset(Offset);
            r.Offset(OffsetEx);

            return r;
        }

        /// <summary>
        /// The clip is restored before the stored regions are disposed.
        /// </summary>
        private void RestoreClipRelease()
        {
            RestoreClip();
            DisposeClipRegion();
        }
        #endregion
    }
}
