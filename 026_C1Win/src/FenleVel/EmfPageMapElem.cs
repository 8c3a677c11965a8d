using System;
using System.Drawing;

namespace C1.Win.FenleVel
{
	//------------------------------------------------------------------------
	#region classEmfPageMapElem
	/// <summary>
	/// Represents element of EMF-based page descriptor map.
	///	</summary>
	///	<remarks>Stores text and geometrics (positions of chars in map string).</remarks>
	internal class EmfPageMapElem : IComparable
	{
		//------------------------------------------------------------------------
		/// <summary>
		/// Initializes new insance of <see cref="EmfPageMapElem"/> and populates it with supplied data.
		/// </summary>
		/// <param name="emfRecordIndex">Index of EMF-record.</param>
		/// <param name="flags">Describes additional info on map item.</param>
		/// <param name="rect">Bounding box.</param>
		/// <param name="text">Text stored in element.</param>
		/// <param name="charmap">X-offset of char with index i is charmap[i], width of char is charmap[i+1]-charmap[i]</param>
		public EmfPageMapElem(int emfRecordIndex, EmfPageMap.MapItemFlags flags, Rectangle rect, string text, int[] charmap)
		{
			// Charmap needs one more entry than the text has characters; the last entry is the
			// right edge.
			this._emfRecordIndex = emfRecordIndex;
			this._flags = flags;
			this._rect = rect;
			this._text = text;
			this._charmap = charmap;
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Sets index of this element in map. Map already sorted, use this function to fix indexes of elements.
		/// </summary>
		/// <param name="idx">Idx of this element.</param>
		public void SetIdx(int idx)
		{
			this._idx = idx;
		}

		private EmfPageMap.MapItemFlags _flags;
		private Rectangle _rect;
		private string _text;
		private int[] _charmap;
		/// <summary>
		/// -1 until the owning map sets it after sorting.
		/// </summary>
		private int _idx = -1;
		private int _emfRecordIndex = -1;
		//------------------------------------------------------------------------
		/// <summary>
		/// Gets EMF record index.
		/// </summary>
		public int EmfRecordIndex
		{
			get
			{
				return this._emfRecordIndex;
			}
		}
		/// <summary>
		/// Gets index of this element.
		/// </summary>
		public int Idx
		{
			get
			{
				return this._idx;
			}
		}
		/// <summary>
		/// Gets additional info on map item.
		/// </summary>
		public EmfPageMap.MapItemFlags Flags
		{
			get
			{
				return this._flags;
			}
		}
		/// <summary>
		/// Gets bounding rect.
		/// </summary>
		public Rectangle Rect
		{
			get
			{
				return this._rect;
			}
		}
		/// <summary>
		/// Gets text.
		/// </summary>
		public string Text
		{
			get
			{
				return this._text;
			}
		}
		/// <summary>
		/// Gets rect for char with specified index.
		/// </summary>
		/// <param name="charIdx">Index of char.</param>
		/// <returns>Rect for char.</returns>
		public Rectangle CharRect(int charIdx)
		{
			return new Rectangle(
				this._rect.X + this._charmap[charIdx],
				this._rect.Y,
				this._charmap[charIdx + 1] - this._charmap[charIdx],
				this._rect.Height);
		}
		/// <summary>
		///		Gets rect for chars with specified index.
		/// </summary>
		/// <param name="charIdx">Index of char.</param>
		/// <param name="count">Count of chars.</param>
		/// <returns>Rect for chars.</returns>
		public Rectangle CharRect(int charIdx, int count)
		{
			// charIdx + count must not exceed text length, or the charmap index goes out of range.
			return new Rectangle(
				this._rect.X + this._charmap[charIdx],
				this._rect.Y,
				this._charmap[charIdx + count] - this._charmap[charIdx],
				this._rect.Height);
		}
		/// <summary>
		/// Gets index of char at point.
		/// </summary>
		/// <param name="p">Represents point.</param>
		/// <returns>Char index (if correct found) or -1.</returns>
		public int CharIdxAt(Point p)
		{
			// Quick reject before the per-character scan.
			if (this._rect.Contains(p))
			{
				// Stops one short because each character reads the next charmap entry.
				for (int c = 0; c < this._charmap.Length - 1; c++)
				{
					if (this.CharRect(c).Contains(p))
						return c;
				}
			}
			return -1;
		}
		//------------------------------------------------------------------------
		#region IComparable implementation (lexicographical compare)
		/// <summary>
		/// Compares this <see cref="EmfPageMapElem"/> with the specified <see cref="EmfPageMapElem"/>.
		/// </summary>
		int IComparable.CompareTo(Object o)
		{
			// EmfPageMapElem <-> EmfPageMapElem
			if (o is EmfPageMapElem)
			{
				// Used by ArrayList.Sort.
				return this._compareToOther((EmfPageMapElem)o);
			}
			// EmfPageMapElem <-> Point
			if (o is Point)
			{
				// Used by BinarySearch with a Point key.
				return this._compareToPoint((Point)o);
			}
			// throw exception
			throw new ArgumentException();
		}
		/// <summary>
		/// Compares another <see cref="EmfPageMapElem"/>.
		/// </summary>
		/// <param name="other">Represents map element.</param>
		private int _compareToOther(EmfPageMapElem other)
		{
			// Rects on the same line order by X and others by Y. Equal X on the same line falls
			// back to Y and size, and equal rects are caught first to keep the order consistent.
			if (this._rect == other.Rect)
				return 0;
			// lexicographical compare
			if (EmfPageMap.SameLine(this._rect, other.Rect)) // this X before other X
			{
				if (this._rect.X != other.Rect.X)
					return this._rect.X > other.Rect.X ? 1 : -1;
				if (this._rect.Y != other.Rect.Y)
					return this._rect.Y > other.Rect.Y ? 1 : -1;
				if (this._rect.Width != other.Rect.Width)
					return this._rect.Width > other.Rect.Width ? 1 : -1;
				return this._rect.Height > other.Rect.Height ? 1 : -1;
			}
			else
				return (this._rect.Y < other.Rect.Y ||
					(this._rect.Y == other.Rect.Y && this._rect.X <= other.Rect.X)) ?
					-1 : 1;
		}
		/// <summary>
		/// Compares point.
		/// </summary>
		/// <param name="p">Represents point.</param>
		private int _compareToPoint(Point p)
		{
			// p here:
			if (this._rect.Contains(p))
				return 0;
			// p higher or lefter:
			else if (this._rect.Bottom <= p.Y || (
				this._rect.Top <= p.Y &&
				this._rect.Right <= p.X))
				return -1;
			// p lower or righter:
			else
				return 1;
		}
		#endregion
		//------------------------------------------------------------------------
	}
	#endregion
}
