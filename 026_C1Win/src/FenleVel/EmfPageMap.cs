using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using C1.FenleVel;
using C1.Util.Win;

namespace C1.Win.FenleVel
{
	//------------------------------------------------------------------------
	#region classEmfPageMap
	/// <summary>
	///		EMF-based document map.
	///	</summary>
	///	<remarks>Extracts text, hyperlinks and geometric data from document map.</remarks>
	internal partial class EmfPageMap
	{
		/// <summary>
		/// Additional info on metafile page.
		/// </summary>
		[Flags]
		public enum MapItemFlags
		{
			/// <summary>
			/// No bits set; ElemAt never returns an element whose flags are None.
			/// </summary>
			None = 0,
			/// <summary>
			/// All bits set, so the page-ending element matches any flag mask passed to ElemAt.
			/// </summary>
			Any = -1,
			String = 1,
			Hyperlink = 2,
		}

		/// <summary>
		/// Last value from a SetTextAlign record; kept across later text records until another one
		/// arrives.
		/// </summary>
		private uint _textAlign;
		/// <summary>
		/// Ratio of EMF resolution to display resolution; 1 on both axes means coordinates pass
		/// through unchanged.
		/// </summary>
		private float _qDpiX;
		private float _qDpiY;
		private object _selectedFont;
		private IntPtr _referenceDC;
		private float _enumGraphicsDpiX;
		private float _enumGraphicsDpiY;
		private float _metafileDpiX;
		private float _metafileDpiY;
		/// <summary>
		/// Map elements; after construction sorted in reading order and always ending with one
		/// page-ending element.
		/// </summary>
		private ArrayList _map;
		/// <summary>
		/// Font descriptions keyed by EMF object handle, filled and emptied as create, select and
		/// delete records are replayed.
		/// </summary>
		private Hashtable _gdiObjects;
		//------------------------------------------------------------------------
		/// <summary>
		/// Creates map for specified EMF (extracts text, hyperlinks and geometric data from document map).
		/// </summary>
		/// <param name="metafile">EMF.</param>
		/// <param name="dpiX">Metafile horizontal resolution.</param>
		/// <param name="dpiY">Metafile vertical resolution.</param>
		public EmfPageMap(Metafile metafile, float dpiX, float dpiY)
		{
			// Filled by GetMetafileInfo; only its reference DPI is read, and the catch below
			// covers a failure.
			MetafileInfo info = new MetafileInfo();

			// init:
			this._map = new ArrayList();
			this._gdiObjects = new Hashtable();
			// Negative while not enumerating; counts records only during EnumerateMetafile.
			this._currentEmfRecordIdx = -1;

			// A null metafile still yields a map holding just the page-ending element.
			if (metafile != null)
			{
				// set dpi:
				try
				{
					GraphicsUtils.GetMetafileInfo(metafile, out info);
					this._metafileDpiX = info.ReferenceGraphicsDpi.X;
					this._metafileDpiY = info.ReferenceGraphicsDpi.Y;
				}
				catch
				{
					// Fallback when the reference DPI cannot be read from the metafile header.
					this._metafileDpiX = metafile.HorizontalResolution;
					this._metafileDpiY = metafile.VerticalResolution;
				}

				// Screen DC held only for the enumeration and released in the finally block below.
				this._referenceDC = Win32.GetDC(IntPtr.Zero);
				// May return the same object as the input; the finally block disposes only a
				// converted copy.
				Metafile emf = GraphicsUtils.ConvertToEmf(metafile, (Graphics)null);

				try
				{
					using (GraphicsHolder g = GraphicsHolder.FromBitmap())
					{
						this._enumGraphicsDpiX = g.Graphics.DpiX;
						this._enumGraphicsDpiY = g.Graphics.DpiY;
						// At real screen resolution, EMF units already equal pixels, so the scale
						// is 1.
						if (GraphicsUtils.IsScreenRealResolution(metafile.HorizontalResolution, metafile.VerticalResolution))
						{
							this._qDpiX = 1;
							this._qDpiY = 1;
						}
						else
						{
							// Example: a 600 dpi EMF shown at 96 dpi gives 6.25, so pixel 10 maps
							// to EMF unit 62.5 before rounding.
							this._qDpiX = emf.HorizontalResolution / dpiX;
							this._qDpiY = emf.VerticalResolution / dpiY;
						}
						// Reset to 0 so each element's record index matches its position in the
						// enumeration.
						this._currentEmfRecordIdx = 0;
						g.Graphics.EnumerateMetafile(emf, Point.Empty, new Graphics.EnumerateMetafileProc(ScanRecord), IntPtr.Zero);
						this._currentEmfRecordIdx = -1;
					}
				}
				finally
				{
					// Disposing the caller's metafile here would break the caller, so only a
					// converted copy is disposed.
					if (!object.ReferenceEquals(emf, metafile))
						emf.Dispose();
					Win32.ReleaseDC(IntPtr.Zero, this._referenceDC);
				}
				// sort:
				this._map.Sort();
				// fix idxs:
				int i = 0;
				// Indexes are set after sorting, so Idx is the reading-order position, not the
				// record order.
				foreach (EmfPageMapElem mapElem in this._map)
					mapElem.SetIdx(i++);
			}
			// add page-ending element:
			this._map.Add(new EmfPageMapElem(-1, MapItemFlags.Any,
				new Rectangle(int.MaxValue, int.MaxValue, 0, 0), string.Empty, new int[1]));
			((EmfPageMapElem)this._map[this._map.Count - 1]).SetIdx(this._map.Count - 1);
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Remove all stored objects.
		/// </summary>
		private void ClearObjects()
		{
			// Handles are reused between pages, so stale fonts must not survive.
			this._gdiObjects.Clear();
			this._selectedFont = null;
		}
		/// <summary>
		/// Set up horizontal text alignment for text output.
		/// </summary>
		/// <param name="data">Pointer to data.</param>
		/// <param name="dataSize">Size of data.</param>
		private unsafe void EmfSetTextAlign(IntPtr data, int dataSize)
		{
			Win32.EMRSETTEXTALIGN* p = (Win32.EMRSETTEXTALIGN*)data.ToPointer();
			this._textAlign = p->iMode;
		}
		/// <summary>
		/// Stores font in _gdiObjects.
		/// </summary>
		/// <param name="data">Pointer to data.</param>
		/// <param name="dataSize">Size of data.</param>
		private unsafe void EmfCreateFontIndirect(IntPtr data, int dataSize)
		{
			Win32.EMREXTCREATEFONTINDIRECT_UNMANAGED* p = (Win32.EMREXTCREATEFONTINDIRECT_UNMANAGED*)data.ToPointer();
			// A duplicate handle keeps the first font; a later create for the same handle needs a
			// delete first.
			if (!this._gdiObjects.ContainsKey(p->ihFont))
				this._gdiObjects.Add(p->ihFont, p->elfw.elfLogFont);
		}
		/// <summary>
		/// Reads font from _gdiObjects.
		/// </summary>
		/// <param name="data">Pointer to data.</param>
		/// <param name="dataSize">Size of data.</param>
		private unsafe void EmfSelectObject(IntPtr data, int dataSize)
		{
			Win32.EMRSELECTOBJECT* p = (Win32.EMRSELECTOBJECT*)data.ToPointer();
			// The high bit marks stock objects, which are never in _gdiObjects; the current font
			// stays unchanged for them.
			if ((p->ihObject & 0x80000000) == 0 && this._gdiObjects.ContainsKey(p->ihObject)) // if will not be stock object
			{
				this._selectedFont = (Win32.LOGFONT_UNMANAGED)this._gdiObjects[p->ihObject];
			}
		}
		/// <summary>
		/// Removes an object from _gdiObjects.
		/// </summary>
		/// <param name="data">Pointer to data.</param>
		/// <param name="dataSize">Size of data.</param>
		private unsafe void EmfDeleteObject(IntPtr data, int dataSize)
		{
			Win32.EMRDELETEOBJECT* p = (Win32.EMRDELETEOBJECT*)data.ToPointer();
			// Deleting an unknown handle is ignored.
			if (this._gdiObjects.ContainsKey(p->ihObject))
				this._gdiObjects.Remove(p->ihObject);
		}
		/// <summary>
		/// Enumerating record in EMF. Add to map all strings.
		/// </summary>
		/// <param name="recordType">Type of record.</param>
		/// <param name="flags">Flags.</param>
		/// <param name="dataSize">Size of data.</param>
		/// <param name="data">Pointer to data.</param>
		/// <param name="callbackData">Callback object.</param>
		/// <returns>true.</returns>
		private bool ScanRecord(
			EmfPlusRecordType recordType,
			int flags,
			int dataSize,
			IntPtr data,
			PlayRecordCallback callbackData)
		{
			// check for GDI-records:
			if (recordType == EmfPlusRecordType.EmfSetTextAlign)
				this.EmfSetTextAlign(data, dataSize);
			else if (recordType == EmfPlusRecordType.EmfExtCreateFontIndirect)
				this.EmfCreateFontIndirect(data, dataSize);
			else if (recordType == EmfPlusRecordType.EmfSelectObject)
				this.EmfSelectObject(data, dataSize);
			else if (recordType == EmfPlusRecordType.EmfDeleteObject)
				this.EmfDeleteObject(data, dataSize);
			// text?
			else if (recordType == EmfPlusRecordType.EmfExtTextOutW)
				this.EmfExtTextOutW(data, dataSize);

			// Incremented for every record, handled or not, so indexes track the record's position
			// in the metafile.
			this._currentEmfRecordIdx++;
			// Returning false would stop enumeration early and leave the map incomplete.
			return true;
		}
		/// <summary>
		/// Check for intervals overlap.
		/// </summary>
		/// <param name="a1">First boundary of the first interval.</param>
		/// <param name="a2">Second boundary of the first interval.</param>
		/// <param name="b1">First boundary of the second interval.</param>
		/// <param name="b2">Second boundary of the second interval.</param>
		/// <returns>true if intervals overlap.</returns>
		private static bool _intervalsOverlap(int a1, int a2, int b1, int b2)
		{
			// Bounds may come in either order; they are normalised before testing.
			if (a2 < a1)
				Utils.Swap(ref a1, ref a2);
			if (b2 < b1)
				Utils.Swap(ref b1, ref b2);
			// Half-open intervals: touching ends, such as [0,5) and [5,9), do not overlap.
			if (/* b [] a */
				(b1 >= a1 && b1 < a2) ||
				/* b () a */
				(b2 > a1 && b2 <= a2) ||
				/* a [] b */
				(a1 >= b1 && a1 < b2) ||
				/* a () b */
				(a2 > b1 && a2 <= b2)
				)
				return true;
			return false;
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Searches for the nearest element to point with at most specified <see cref="MapItemFlags"/>.
		/// </summary>
		/// <param name="point">Represents point.</param>
		/// <returns>Element at point.</returns>
		public EmfPageMapElem ElemAt(Point point)
		{
			// Defaults to text elements only.
			return this.ElemAt(point, MapItemFlags.String);
		}
		private int _currentEmfRecordIdx;
		/// <param name="point">Represents point.</param>
		/// <param name="flags">At least one of specified flags will be test (or any flag).</param>
		/// <returns>Element at point.</returns>
		public EmfPageMapElem ElemAt(Point point, MapItemFlags flags)
		{
			EmfPageMapElem elem;
			// search and extract row:
			int iRow = this._map.BinarySearch(point);
			if (iRow < 0)
			{
				// Complement gives the insertion point; the loop scans back for a row that
				// contains the point.
				iRow = ~iRow;
				// no direct found, search for here (up):
				int maxLinesShift = 2; // use shift from first line that is higher target line (with > 0 indent)
				// The scan stops after two moves to a line that starts further right, bounding the
				// backward search.
				for (int i = iRow - 1; i >= 0 && maxLinesShift > 0; i--)
				{
					elem = (EmfPageMapElem)this._map[i];
					if (elem.Rect.Contains(point))
					{
						iRow = i;
						break;
					}
					if ((i + 1) < this._map.Count)
						if (elem.Rect.Left > ((EmfPageMapElem)this._map[i + 1]).Rect.Left)
							maxLinesShift--;
				}
			}
			// search for element of _item type:
			for (int i = iRow; i < this._map.Count; i++)
			{
				elem = (EmfPageMapElem)this._map[i];
				// Any matches every element; String skips hyperlink-only items. The page-ending
				// element always matches String, so a non-empty search returns it if nothing else
				// matches.
				if ((elem.Flags & flags) != 0)
					return elem;
			}
			return null;
		}
		/// <summary>
		/// Searches for element with specified index.
		/// </summary>
		/// <param name="idx">Index of element (from zero to <see cref="ElemCount"/>-1).</param>
		/// <returns>Element with specified index.</returns>
		public EmfPageMapElem ElemAt(int idx)
		{
			return this.ElemAt(idx, MapItemFlags.String);
		}
		/// <summary>
		/// Searches for element with specified index and <see cref="MapItemFlags"/>.
		/// </summary>
		/// <param name="idx">Index of element (from zero to <see cref="ElemCount"/>-1).</param>
		/// <param name="flags">At least one of specified flags will be test (or any flag).</param>
		/// <returns>Element with specified index.</returns>
		public EmfPageMapElem ElemAt(int idx, MapItemFlags flags)
		{
			// The flags argument is ignored; idx must be within 0..ElemCount-1 or ArrayList
			// throws.
			EmfPageMapElem elem = this._map[idx] as EmfPageMapElem;
			return elem;
		}

		/// <summary>
		/// Search for text in map.
		/// </summary>
		/// <param name="emf">EMF.</param>
		/// <param name="p">Coordinate of rect point.</param>
		/// <returns>Text.</returns>
		public string StringAt(Metafile emf, Point p)
		{
			// The emf argument is not used; the lookup is done on the map alone.
			EmfPageMapElem elem = this.ElemAt(p, MapItemFlags.String);
			if (elem != null)
				return elem.Text;
			return string.Empty;
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Converts point from pixels (device units) to EMF units.
		/// </summary>
		/// 
		/// <param name="ptPix">Point to convert.</param>
		/// <returns>Point in EMF units.</returns>
		public Point PixToEmf(PointF ptPix)
		{
			// Skipping multiplication at a ratio of 1 avoids rounding drift.
			if (this._qDpiX == 1 && this._qDpiY == 1)
				return Point.Round(ptPix);
			return new Point(
				(int)Math.Round(ptPix.X * this._qDpiX),
				(int)Math.Round(ptPix.Y * this._qDpiY));
		}
		public Point PixToEmf(Point ptPix)
		{
			return this.PixToEmf(new PointF(ptPix.X, ptPix.Y));
		}
		/// <summary>
		/// Converts point from EMF units to pixels (device units).
		/// </summary>
		/// 
		/// <param name="ptEmf">Point to convert.</param>
		/// <returns>Point in pixels.</returns>
		public Point EmfToPix(Point ptEmf)
		{
			if (this._qDpiX == 1 && this._qDpiY == 1)
				return ptEmf;
			return new Point(
				(int)Math.Round(ptEmf.X / this._qDpiX),
				(int)Math.Round(ptEmf.Y / this._qDpiY));
		}
		/// <summary>
		/// Converts rectangle from EMF units to pixels (device units).
		/// </summary>
		/// 
		/// <param name="rtEmf">Rectangle to convert.</param>
		/// <returns>Rect in pixels.</returns>
		public Rectangle EmfToPix(Rectangle rtEmf)
		{
			if (this._qDpiX == 1 && this._qDpiY == 1)
				return rtEmf;
			return new Rectangle(
				(int)Math.Round(rtEmf.X / this._qDpiX),
				(int)Math.Round(rtEmf.Y / this._qDpiY),
				(int)Math.Round(rtEmf.Width / this._qDpiX),
				(int)Math.Round(rtEmf.Height / this._qDpiY));
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Gets a value indicating whether element just ending page.
		/// </summary>
		public static bool IsPageEndingElem(EmfPageMapElem pme)
		{
			// Only the sentinel added by the constructor has record index -1.
			return pme != null && pme.EmfRecordIndex == -1;
		}
		/// <summary>
		/// Check's for same line.
		/// </summary>
		/// <param name="r1">Elem1 rect.</param>
		/// <param name="r2">Elem2 rect.</param>
		/// <returns>true if elements in same line.</returns>
		public static bool SameLine(Rectangle r1, Rectangle r2)
		{
			// Each rect is trimmed by 15% at top and bottom, so rows that only share ascenders or
			// descenders don't count as one line; a 20-high rect at Top 100 tests 103..117.
			bool overlap = EmfPageMap._intervalsOverlap(
				(int)Math.Round(r1.Top + r1.Height * 0.15),
				(int)Math.Round(r1.Bottom - r1.Height * 0.15),
				(int)Math.Round(r2.Top + r2.Height * 0.15),
				(int)Math.Round(r2.Bottom - r2.Height * 0.15));
			return overlap;
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Gets count of elements in map.
		/// </summary>
		public int ElemCount
		{
			// Includes the page-ending element, so it is at least 1.
			get { return this._map.Count; }
		}
		//------------------------------------------------------------------------
	}
	#endregion
	//------------------------------------------------------------------------

}
