using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.FlexGrid.Util
{
	// The device context, font and clip members the search-highlight painter uses.
	internal partial class NativeStringHandler
	{
		private void ReleaseHdc()
		{
			if (_graphics != null && _hdc != IntPtr.Zero)
				_graphics.ReleaseHdc(_hdc);
			_hdc = IntPtr.Zero;
		}

		private void DisposeFonts()
		{
			if (_fontHandle != IntPtr.Zero)
				Win32.DeleteObject(_fontHandle);
			if (_fontUnderlineHandle != IntPtr.Zero)
				Win32.DeleteObject(_fontUnderlineHandle);
			_fontHandle = _fontUnderlineHandle = IntPtr.Zero;
		}

		private void DisposeClipRegionUnmanaged()
		{
			if (_clipRegionAPI != IntPtr.Zero)
				Win32.DeleteObject(_clipRegionAPI);
			_clipRegionAPI = IntPtr.Zero;
		}

		// The managed clip is kept; the native clip is reset to none when restored.
		private void SaveClip()
		{
			SetClipState(_graphics != null ? _graphics.Clip : null, IntPtr.Zero);
		}

		private void RestoreClip()
		{
			if (_graphics == null)
				return;
			if (_clipRegion != null)
				_graphics.Clip = _clipRegion;
			else
				_graphics.ResetClip();
			if (_requireAPIClipping)
			{
				PrepareHdc();
				try
				{
					Win32.ExtSelectClipRgn(_hdc, _clipRegionAPI, 5); // RGN_COPY
				}
				finally
				{
					ReleaseHdc();
				}
			}
		}

		private void ExcludeClip(Region region)
		{
			if (_graphics != null)
				_graphics.ExcludeClip(region);
		}
	}

	/// <summary>
	/// The lines the text is laid out in, each a range of the handler's text.
	/// </summary>
	internal class TextLines : List<TextLine>
	{
		private NativeStringHandler _handler;

		internal TextLines(NativeStringHandler handler)
		{
			_handler = handler;
		}

		internal void Add(int position, int length)
		{
			Add(new TextLine(_handler, position, length));
		}
	}

	/// <summary>
	/// A line of text; when trimmed, the part shown before the ellipsis (Position, Length) and,
	/// for path ellipsis, the part shown after it (Position2, Length2).
	/// </summary>
	internal class TextLine
	{
		private const string c_ellipsis = "...";
		private NativeStringHandler _handler;

		internal TextLine(NativeStringHandler handler, int position, int length)
		{
			_handler = handler;
			Position = position;
			Length = length;
		}

		internal int Position { get; private set; }
		internal int Length { get; private set; }
		internal int Position2 { get; private set; }
		internal int Length2 { get; private set; }
		internal bool HasElipsis { get; private set; }

		internal int ElipsisWidth
		{
			get { return HasElipsis ? EllipsisWidth() : 0; }
		}

		internal int TextWidth
		{
			get { return _handler.GetTextWidthGDI(Position, Length); }
		}

		internal int LineWidth
		{
			get { return TextWidth + ElipsisWidth + _handler.GetTextWidthGDI(Position2, Length2); }
		}

		private int EllipsisWidth()
		{
			int width = 0;
			foreach (int w in _handler.GetCharactersWidthGDI(c_ellipsis))
				width += w;
			return width;
		}

		internal void UpdateTrimmingLine(TextFormatFlags flags, int width)
		{
			UpdateTrimmingLine(flags, width, false, null);
		}

		/// <summary>
		/// Cuts the line to the width with an ellipsis when the flags ask for one; with
		/// <paramref name="textCut"/> the line ends with an ellipsis even when it fits.
		/// </summary>
		internal void UpdateTrimmingLine(TextFormatFlags flags, int width, bool textCut, string text)
		{
			bool end = (flags & TextFormatFlags.EndEllipsis) != 0;
			bool word = (flags & TextFormatFlags.WordEllipsis) != 0;
			bool path = (flags & TextFormatFlags.PathEllipsis) != 0;
			if (!end && !word && !path)
				return;
			if (!textCut && TextWidth <= width)
				return;

			HasElipsis = true;
			int available = width - ElipsisWidth;
			int total = Length;
			if (path)
			{
				// the start and the end of the line are kept, each up to half the room
				int half = available / 2;
				int first = 0;
				while (first < total && _handler.GetTextWidthGDI(Position, first + 1) <= half)
					first++;
				int last = 0;
				while (last < total - first && _handler.GetTextWidthGDI(Position + total - last - 1, last + 1) <= available - _handler.GetTextWidthGDI(Position, first))
					last++;
				Position2 = Position + total - last;
				Length2 = last;
				Length = first;
				return;
			}
			while (Length > 0 && _handler.GetTextWidthGDI(Position, Length) > available)
				Length--;
			if (word && Length < total)
			{
				// the cut moves back to the end of the last whole word
				string s = _handler.Text;
				int cut = Length;
				while (cut > 0 && !char.IsWhiteSpace(s[Position + cut]))
					cut--;
				if (cut > 0)
					Length = cut;
			}
		}
	}
}
