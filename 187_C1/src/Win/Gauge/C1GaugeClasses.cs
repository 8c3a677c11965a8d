using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	/// <summary>
	/// The class represents viewport of the gauge element.
	/// </summary>
	public class C1GaugeViewport
	{		
		internal C1GaugeViewport(IGaugeElementOwner owner)
		{
			_owner = owner;
		}

		internal void Load(XmlNode node)
		{
			// Values go through the property setters, so each changed value calls Redraw.
			// Out-of-range values, such as a negative scale or a non-positive aspect ratio, are
			// ignored and the current value stays. The defaults here match those in Save, the
			// field initialisers and the DefaultValue attributes. Keep all four in step.
			this.MarginX = XmlUtil.Read(node, "marginX", 0);
			this.MarginY = XmlUtil.Read(node, "marginY", 0);
			this.X = XmlUtil.Read(node, "x", 0);
			this.Y = XmlUtil.Read(node, "y", 0);
			this.Width = XmlUtil.Read(node, "width", 0);
			this.Height = XmlUtil.Read(node, "height", 0);
			this.TranslateX = XmlUtil.Read(node, "translateX", 0.0);
			this.TranslateY = XmlUtil.Read(node, "translateY", 0.0);
			this.ScaleX = XmlUtil.Read(node, "scaleX", 1.0);
			this.ScaleY = XmlUtil.Read(node, "scaleY", 1.0);
			this.AspectRatio = XmlUtil.Read(node, "aspectRatio", double.NaN);
			this.AspectPinX = XmlUtil.Read(node, "aspectPinX", double.NaN);
			this.AspectPinY = XmlUtil.Read(node, "aspectPinY", double.NaN);
		}

		/// <summary>
		/// Writes one element named by the caller. Attribute names and defaults must stay identical
		/// to those in Load, or saved layouts will not read back.
		/// </summary>
		internal void Save(XmlWriter writer, string elementName)
		{	
			writer.WriteStartElement(elementName);
			XmlUtil.Write(writer, "marginX", this.MarginX, 0);
			XmlUtil.Write(writer, "marginY", this.MarginY, 0);
			XmlUtil.Write(writer, "x", this.X, 0);
			XmlUtil.Write(writer, "y", this.Y, 0);
			XmlUtil.Write(writer, "width", this.Width, 0);
			XmlUtil.Write(writer, "height", this.Height, 0);
			XmlUtil.Write(writer, "translateX", this.TranslateX, 0.0);
			XmlUtil.Write(writer, "translateY", this.TranslateY, 0.0);
			XmlUtil.Write(writer, "scaleX", this.ScaleX, 1.0);
			XmlUtil.Write(writer, "scaleY", this.ScaleY, 1.0);
			XmlUtil.Write(writer, "aspectRatio", this.AspectRatio, double.NaN);
			XmlUtil.Write(writer, "aspectPinX", this.AspectPinX, double.NaN);
			XmlUtil.Write(writer, "aspectPinY", this.AspectPinY, double.NaN);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Fields are copied directly, bypassing setter validation and Redraw. The caller must
		/// trigger any repaint. _bounds is copied too, so Bounds matches the source until
		/// UpdatePaintInfo runs again. The owner is not copied.
		/// </summary>
		internal void CopySettingsFrom(C1GaugeViewport vp)
		{
			_bounds = vp._bounds;
			_marginX = vp._marginX;
			_marginY = vp._marginY;
			_x = vp._x;
			_y = vp._y;
			_width = vp._width;
			_height = vp._height;
			_translateX = vp._translateX;
			_translateY = vp._translateY;
			_scaleX = vp._scaleX;
			_scaleY = vp._scaleY;
			_aspectRatio = vp._aspectRatio;
			_aspectPinX = vp._aspectPinX;
			_aspectPinY = vp._aspectPinY;
		}

		/// <summary>
		///  Gets the bounds of the viewport inside the owner element.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle Bounds
		{
			// Only UpdatePaintInfo assigns this, so it stays Rectangle.Empty until the first
			// layout pass. Setting properties does not update it directly.
			get { return _bounds; }
		}

		/// <summary>
		/// Gets or sets the left and right margins.
		/// </summary>
		[C1Description("C1GaugeViewport.MarginX", "The left and right margins (in pixels). Negative value expands the width of viewport.")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public int MarginX
		{
			get { return _marginX; }
			set
			{
				// Only a real change calls Redraw, so reassigning the same value causes no
				// repaint. A negative margin widens the viewport.
				if (this._marginX != value)
				{
					this._marginX = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the top and bottom margins.
		/// </summary>
		[C1Description("C1GaugeViewport.MarginY", "The top and bottom margins (in pixels). Negative value expands the height of viewport.")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public int MarginY
		{
			get { return _marginY; }
			set
			{
				if (this._marginY != value)
				{
					this._marginY = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the X-offset.
		/// </summary>
		[C1Description("C1GaugeViewport.X", "X-offset of the viewport (in pixels). Negative offset is count from the right edge of the owner element.")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public int X
		{
			get { return _x; }
			set
			{
				if (this._x != value)
				{
					this._x = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the Y-offset.
		/// </summary>
		[C1Description("C1GaugeViewport.Y", "Y-offset of the viewport (in pixels). Negative offset is count from the bottom edge of the owner element.")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public int Y
		{
			get { return _y; }
			set
			{
				if (this._y != value)
				{
					this._y = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the width.
		/// </summary>
		[C1Description("C1GaugeViewport.Width", "Width of the viewport (in pixels). Negative width extends the viewport backwards.")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public int Width
		{
			get { return _width; }
			set
			{
				if (this._width != value)
				{
					this._width = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the height.
		/// </summary>
		[C1Description("C1GaugeViewport.Height", "Height of the viewport (in pixels). Negative height extends the viewport backwards.")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public int Height
		{
			get { return _height; }
			set
			{
				if (this._height != value)
				{
					this._height = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the relative translation of the viewport along the X-axis.
		/// </summary>
		[C1Description("C1GaugeViewport.TranslateX", "Moves the viewport by the specified relative amount along the X-axis (before scaling).")]
		[DefaultValue(0.0)]
		[NotifyParentProperty(true)]
		public double TranslateX
		{
			get { return _translateX; }
			set
			{
				// NaN fails both comparisons and is ignored, as is any value outside the open
				// range -100000..100000. A rejected value leaves the previous translation in place
				// and causes no redraw.
				if (this._translateX != value &&
					value > -100000 && value < 100000)
				{
					this._translateX = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the relative translation of the viewport along the Y-axis.
		/// </summary>
		[C1Description("C1GaugeViewport.TranslateY", "Moves the viewport by the specified relative amount along the Y-axis (before scaling).")]
		[DefaultValue(0.0)]
		[NotifyParentProperty(true)]
		public double TranslateY
		{
			get { return _translateY; }
			set
			{
				// This uses the same open range and NaN rejection as TranslateX.
				if (this._translateY != value &&
					value > -100000 && value < 100000)
				{
					this._translateY = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the relative scaling of the viewport width.
		/// </summary>
		[C1Description("C1GaugeViewport.ScaleX", "Scales the width of the viewport by the specified relative amount (after translation).")]
		[DefaultValue(1.0)]
		[NotifyParentProperty(true)]
		public double ScaleX
		{
			get { return _scaleX; }
			set
			{
				// Zero is accepted and collapses the width to nothing. Negative values and NaN are
				// rejected silently.
				if (this._scaleX != value && value >= 0)
				{
					this._scaleX = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the relative scaling of the viewport height.
		/// </summary>
		[C1Description("C1GaugeViewport.ScaleY", "Scales the height of the viewport by the specified relative amount (after translation).")]
		[DefaultValue(1.0)]
		[NotifyParentProperty(true)]
		public double ScaleY
		{
			get { return _scaleY; }
			set
			{
				// This uses the same rule as ScaleX: zero collapses the height, and negatives and
				// NaN are ignored.
				if (this._scaleY != value && value >= 0)
				{
					this._scaleY = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Specifies the fixed ratio of width to height of the viewport.
		/// </summary>
		[C1Description("C1GaugeViewport.AspectRatio", "Specifies the fixed ratio of width to height of the viewport.")]
		[DefaultValue(double.NaN)]
		[NotifyParentProperty(true)]
		public double AspectRatio
		{
			get { return _aspectRatio; }
			set
			{
				// double.Equals treats NaN as equal to NaN, so assigning NaN twice redraws once.
				// The != operator would report a change every time.
				if (!this._aspectRatio.Equals(value))
				{
					// NaN switches the fixed ratio off. Zero and negative ratios are ignored
					// because the fit divides by the ratio.
					if (value > 0 || double.IsNaN(value))
					{
						this._aspectRatio = value;
						_owner.Redraw(true);
					}
				}
			}
		}

		/// <summary>
		/// Specifies the relative position along X-axis that remains fixed when the viewport moves in order to maintain the aspect ratio.
		/// </summary>
		[C1Description("C1GaugeViewport.AspectPinX", "Specifies the relative X position that remains fixed when the viewport moves in order to maintain the aspect ratio.")]
		[DefaultValue(double.NaN)]
		[NotifyParentProperty(true)]
		public double AspectPinX
		{
			get { return _aspectPinX; }
			set
			{
				// Equals is used so repeated NaN assignments do not redraw. Any finite value is
				// accepted; NaN falls back to the pin passed to UpdatePaintInfo.
				if (!this._aspectPinX.Equals(value))
				{
					this._aspectPinX = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Specifies the relative position along Y-axis that remains fixed when the viewport moves in order to maintain the aspect ratio.
		/// </summary>
		[C1Description("C1GaugeViewport.AspectPinY", "Specifies the relative Y position that remains fixed when the viewport moves in order to maintain the aspect ratio.")]
		[DefaultValue(double.NaN)]
		[NotifyParentProperty(true)]
		public double AspectPinY
		{
			get { return _aspectPinY; }
			set
			{
				if (!this._aspectPinY.Equals(value))
				{
					this._aspectPinY = value;
					_owner.Redraw(true);
				}
			}
		}

		/// <summary>
		/// Computes the viewport rectangle inside sourceInfo and writes it to destInfo, then
		/// refreshes Bounds. The steps run in a fixed order: translate, scale, apply margins, place
		/// by offset and size, fit the aspect ratio, then round. Reordering them changes the
		/// result. pinX and pinY are used only when AspectPinX or AspectPinY is NaN.
		/// </summary>
		internal void UpdatePaintInfo(BasePaintInfo sourceInfo, BasePaintInfo destInfo,
			double pinX, double pinY)
		{
			double x, y, w, h, start, end;

			// horizontal offset
			w = sourceInfo.Width;
			// Translation is a fraction of the source width, not pixels. For example, width 200,
			// OffsetX 10 and TranslateX 0.1 give a left edge of 30.
			x = w * TranslateX + sourceInfo.OffsetX;
			// From here w holds the right edge, not a width. ScaleX multiplies the source width,
			// and the result is measured from the translated left edge. With the numbers above and
			// ScaleX 0.5, the right edge is 100 + 30 = 130.
			w = w * ScaleX + x;
			// This is the fallback result. If the placement below yields an empty range, the
			// viewport keeps zero width at the translated left edge, before any margin is applied.
			destInfo.OffsetX = x;
			destInfo.Width = 0;

			// margin
			x += this.MarginX;
			w -= this.MarginX;
			// Margins larger than half the width would cross the edges, so both edges collapse to
			// their midpoint. For example, edges 30..130 with MarginX 60 become 90..70, which
			// collapses to 80..80.
			if (x > w)
			{
				x = (x + w) * 0.5;
				w = x;
			}
			// A non-negative X is measured from the left edge after margins. Width 0 stretches to
			// the right edge. A positive Width is an exact size. A negative Width extends
			// backwards from the offset, so X 10 and Width -20 span left+(-10)..left+10.
			if (this.X >= 0)
			{
				start = x + this.X;
				if (this.Width == 0) end = w;
				else if (this.Width > 0) end = start + this.Width;
				else { end = start; start += this.Width; }
			}
			else
			{
				// A negative X is measured back from the right edge, so X -5 puts the end 5 pixels
				// inside it. Width 0 reaches the left edge and a positive Width extends leftwards.
				// A negative Width puts the anchor at the start and adds |Width| past it, beyond
				// the right-hand anchor.
				end = w + this.X;
				if (this.Width == 0) start = x;
				else if (this.Width > 0) start = end - this.Width;
				else { start = end; end -= this.Width; }
			}
			// If start is not below end, the range is empty or inverted. The fallback zero width
			// from above then stands.
			if (start < end)
			{
				destInfo.OffsetX = start;
				destInfo.Width = end - start;
			}

			// vertical offset
			h = sourceInfo.Height;
			// The vertical pass mirrors the horizontal one, using TranslateY, ScaleY, MarginY, Y
			// and Height.
			y = h * TranslateY + sourceInfo.OffsetY;
			h = h * ScaleY + y;
			destInfo.OffsetY = y;
			destInfo.Height = 0;

			// margin
			y += this.MarginY;
			h -= this.MarginY;
			if (y > h)
			{
				y = (y + h) * 0.5;
				h = y;
			}
			if (this.Y >= 0)
			{
				start = y + this.Y;
				if (this.Height == 0) end = h;
				else if (this.Height > 0) end = start + this.Height;
				else { end = start; start += this.Height; }
			}
			else
			{
				end = h + this.Y;
				if (this.Height == 0) start = y;
				else if (this.Height > 0) start = end - this.Height;
				else { start = end; end -= this.Height; }
			}
			if (start < end)
			{
				destInfo.OffsetY = start;
				destInfo.Height = end - start;
			}

			// aspect ratio
			double aspect = this.AspectRatio;
			// NaN means no fixed aspect ratio. The setter admits only NaN or positive values here.
			if (!double.IsNaN(aspect))
			{
				w = destInfo.Width;
				h = destInfo.Height;
				// Both sizes must be positive before dividing. A collapsed or empty axis skips the
				// aspect fit and keeps the size computed above.
				if (w > 1.0E-11 && h > 1.0E-11)
				{
					// When the box is too tall for the ratio, the height shrinks; otherwise the
					// width shrinks. For example, w 100, h 80 and aspect 2 give a new height of
					// 50. With pin 0.5 the top moves down by (80 - 50) * 0.5 = 15.
					if (w / h < aspect)
					{
						y = w / aspect;
						// A non-NaN AspectPinY overrides the caller's pin. 0 keeps the top fixed
						// and 1 keeps the bottom fixed. Values are not range-checked, so a pin
						// outside 0..1 moves the box past the original edges.
						if (!double.IsNaN(this.AspectPinY)) pinY = this.AspectPinY;
						destInfo.OffsetY += (h - y) * pinY;
						destInfo.Height = y;
					}
					else
					{
						// Here x holds the new width, not a position. Fitting width 100 and height
						// 20 to aspect 2 gives width 40, shifted right by (100 - 40) * pinX.
						x = h * aspect;
						if (!double.IsNaN(this.AspectPinX)) pinX = this.AspectPinX;
						destInfo.OffsetX += (w - x) * pinX;
						destInfo.Width = x;
					}
				}
			}

			// adjust rendering bounds
			_bounds.X = (int)Math.Round(destInfo.OffsetX);
			_bounds.Y = (int)Math.Round(destInfo.OffsetY);
			_bounds.Width = (int)Math.Round(destInfo.Width);
			_bounds.Height = (int)Math.Round(destInfo.Height);
			// Offsets and sizes are rounded with Math.Round's default midpoint-to-even mode, so
			// 2.5 becomes 2. A non-empty axis is then inset by one pixel at its start. For
			// example, offset 10.4 and width 50.6 round to 10 and 51, and end as Bounds X 11 and
			// Width 50.
			if (_bounds.Width > 0) { _bounds.X += 1; _bounds.Width -= 1; }
			if (_bounds.Height > 0) { _bounds.Y += 1; _bounds.Height -= 1; }
		}

		#region Fields

		/// <summary>
		/// Every setter calls Redraw on this, so it must be non-null from construction onwards.
		/// </summary>
		private IGaugeElementOwner _owner;
		private Rectangle _bounds = Rectangle.Empty;
		/// <summary>
		/// These initial values must equal the DefaultValue attributes and the Load/Save defaults.
		/// The designer and the XML format both treat a value equal to its default as unchanged.
		/// </summary>
		private double _translateX = 0;
		private double _translateY = 0;
		private double _scaleX = 1;
		private double _scaleY = 1;
		private double _aspectRatio = double.NaN;
		private double _aspectPinX = double.NaN;
		private double _aspectPinY = double.NaN;
		private int _marginX = 0;
		private int _marginY = 0;
		private int _x = 0;
		private int _y = 0;
		private int _width = 0;
		private int _height = 0;

		#endregion Fields
	}

	/// <summary>
	/// A circle has at most one owner cap. SetItemOwner rejects an item that already has an owner,
	/// so one circle cannot sit in two collections or twice in one.
	/// </summary>
	[ListBindable(false)]
	/// <summary>
	/// Represents the collection of circles to be rendered in the gauge element cap.
	/// This class provides a collection with editing capabilities.
	/// </summary>
	public class CapCircleCollection : CollectionBase
	{
		private C1GaugeCap _owner;

		internal CapCircleCollection(C1GaugeCap owner)
		{
			_owner = owner;
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets the circle element by its index.
		/// </summary>
		/// <remarks>
		/// Overloaded. Overridden to return well-typed object.
		/// </remarks>
		public C1GaugeCapCircle this[int index]
		{
			// Reads bypass the CollectionBase hooks. Writes go through List, so OnValidate and
			// OnSetComplete run and ownership moves from the old item to the new one.
			get { return (C1GaugeCapCircle)InnerList[index]; }
			set { this.List[index] = value; }
		}

		#endregion

		#region Collection Methods

		/// <summary>
		/// Gets a value indicating whether the collection contains the circle element.
		/// </summary>
		/// <param name="item">The element to check.</param>
		/// <returns>True if the element is in the collection.</returns>
		public bool Contains(C1GaugeCapCircle item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>
		/// Gets the index of the specified circle element.
		/// </summary>
		/// <param name="item">The element to check.</param>
		/// <returns>The index of the element in the collection.</returns>
		public int IndexOf(C1GaugeCapCircle item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Adds a circle element to the collection.
		/// </summary>
		/// <param name="item">The element to add.</param>
		/// <returns>The index where the element was added.</returns>
		public int Add(C1GaugeCapCircle item)
		{
			return this.List.Add(item);
		}

		/// <summary>
		/// Adds the circle elements to the collection.
		/// </summary>
		/// <param name="items">The array of elements.</param>
		public void AddRange(C1GaugeCapCircle[] items)
		{
			// This loop writes to InnerList directly, so the insert hooks do not run. It repeats
			// validation and ownership itself and redraws once at the end. If an item fails, it is
			// already in the list and earlier items stay added.
			ArrayList list = InnerList;
			foreach (C1GaugeCapCircle item in items)
			{
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			_owner.Redraw();
		}

		/// <summary>
		/// Inserts a circle element into the collection.
		/// </summary>
		/// <param name="index">The index where the element should be inserted.</param>
		/// <param name="item">The element to insert.</param>
		public void Insert(int index, C1GaugeCapCircle item)
		{
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Removes the specified circle element.
		/// </summary>
		/// <param name="item">The element to remove.</param>
		public void Remove(C1GaugeCapCircle item)
		{
			this.List.Remove(item);
		}

		/// <summary>
		/// Moves the circle element at a specified location.
		/// </summary>
		/// <param name="fromIndex">The zero-based index of the circle element to move.</param>
		/// <param name="toIndex">The zero-based destination location index.</param>
		public void Move(int fromIndex, int toIndex)
		{
			ArrayList list = InnerList;

			// fromIndex is always checked, but toIndex only when it differs. Move(i, i) with any
			// valid i is a no-op.
			if (fromIndex < 0 || fromIndex >= list.Count)
			{
				throw new ArgumentOutOfRangeException("fromIndex");
			}
			if (fromIndex != toIndex)
			{
				if (toIndex < 0 || toIndex >= list.Count)
				{
					throw new ArgumentOutOfRangeException("toIndex");
				}
				// toIndex refers to the list after removal, so Move(0, 2) on [a, b, c] gives [b,
				// c, a]. Ownership is unchanged because InnerList is used, so only the moved item
				// is redrawn.
				C1GaugeCapCircle item = (C1GaugeCapCircle)list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, item);
				item.Redraw();
			}
		}

		#endregion

		#region Collection Events

		/// <summary>
		/// Performs additional application-specific procedures after inserting <paramref name="value"/>
		/// to the collection. The method is called for each element after the <see cref="OnInsert"/> method.
		/// </summary>
		/// <remarks>
		/// Initializes element's owner and redraws the viewport.
		/// </remarks>
		/// <param name="index">The zero-based index at which to insert the value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			// CollectionBase removes the item again if this throws, so an already-owned circle is
			// not left in the list.
			this.SetItemOwner(value);
			_owner.Redraw();
		}

		/// <summary>
		/// Performs additional application-specific procedures after removing <paramref name="value"/>
		/// from the collection. The method is called for each element after the <see cref="OnRemove"/> method.
		/// </summary>
		/// <remarks>
		/// Clears element's owner and redraws the viewport.
		/// </remarks>
		/// <param name="index">The zero-based index at which to insert the value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			this.ClearItemOwner(value);
			_owner.Redraw();
		}

		/// <summary>
		/// Performs additional application-specific procedures after setting an <paramref name="oldValue"/>
		/// to <paramref name="newValue"/> in the collection. The method is called for each
		/// element after the <see cref="OnSet"/> method.
		/// </summary>
		/// <remarks>
		/// Updates element's owner and redraws the viewport.
		/// </remarks>
		/// <param name="index">The zero-based index at which oldValue can be found.</param>
		/// <param name="oldValue">The old value of the element at index.</param>
		/// <param name="newValue">The new value of the element at index.</param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// The old owner must be cleared first. Setting an item at its own index would
			// otherwise see itself as already added and throw.
			this.ClearItemOwner(oldValue);
			this.SetItemOwner(newValue);
			_owner.Redraw();
		}

		/// <summary>
		/// Performs additional application-specific procedures prior to clearing
		/// the contents of the collection.
		/// Clears what belongs to this instance (like ownership).
		/// </summary>
		protected override void OnClear()
		{
			// This runs before the list is emptied, so InnerList still holds every item whose
			// owner must be cleared.
			ArrayList list = this.InnerList;
			for (int i = 0; i < list.Count; i++)
				this.ClearItemOwner(list[i]);
		}

		/// <summary>
		/// Performs additional application-specific procedures after clearing the
		/// contents of the collection.
		/// </summary>
		/// <remarks>
		/// Redraws the viewport.
		/// </remarks>
		protected override void OnClearComplete()
		{
			_owner.Redraw();
		}

		/// <summary>
		/// Ensures that the <paramref name="value"/> object is well-typed and throws
		/// an appropriate exception if it is not.
		/// It is called from the <see cref="OnInsert"/> method.
		/// </summary>
		/// <param name="value">The element value.</param>
		protected override void OnValidate(object value)
		{
			// CollectionBase calls this for Remove as well as Add, Insert and Set. Passing an
			// object of the wrong type to Remove also throws.
			if (!(value is C1GaugeCapCircle))
				GaugeUtil.ThrowNotDerivedFrom("C1GaugeCapCircle");
		}

		#endregion

		#region Private Methods

		private void ClearItemOwner(object value)
		{
			((C1GaugeCapCircle)value).SetOwner(null);
		}

		private void SetItemOwner(object value)
		{
			C1GaugeCapCircle item = (C1GaugeCapCircle)value;
			if (item.Owner != null)
				GaugeUtil.ThrowAlreadyAdded("C1GaugeCapCircle");
			item.SetOwner(_owner);
		}

		#endregion
	}

	/// <summary>
	/// This has the same ownership rules as CapCircleCollection, but the owner is an
	/// IGaugeElementOwner set through OwnerInner. Each change calls Redraw(true).
	/// </summary>
	[ListBindable(false)]
	/// <summary>
	/// Represents the collection of Clipping objects.
	/// This class provides a collection with editing capabilities.
	/// </summary>
	public class ClippingCollection : CollectionBase
	{
		private IGaugeElementOwner _owner;

		internal ClippingCollection(IGaugeElementOwner owner)
		{
			_owner = owner;
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets the Clipping object by its index.
		/// </summary>
		/// <remarks>
		/// Overloaded. Overridden to return well-typed object.
		/// </remarks>
		public C1GaugeClipping this[int index]
		{
			get { return (C1GaugeClipping)InnerList[index]; }
			set { this.List[index] = value; }
		}

		#endregion

		#region Collection Methods

		/// <summary>
		/// Gets a value indicating whether the collection contains the Clipping object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>True if the object is in the collection.</returns>
		public bool Contains(C1GaugeClipping item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>
		/// Gets the index of the specified Clipping object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>The index of the object in the collection.</returns>
		public int IndexOf(C1GaugeClipping item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Adds a Clipping object to the collection.
		/// </summary>
		/// <param name="item">The object to add.</param>
		/// <returns>The index where the object was added.</returns>
		public int Add(C1GaugeClipping item)
		{
			return this.List.Add(item);
		}

		/// <summary>
		/// Adds the array of Clipping objects to the collection.
		/// </summary>
		/// <param name="items">The array of objects.</param>
		public void AddRange(C1GaugeClipping[] items)
		{
			// This has the same direct-write behaviour as the cap circle AddRange: no hooks run,
			// there is one redraw, and a failing item stays in the list along with earlier ones.
			ArrayList list = InnerList;
			foreach (C1GaugeClipping item in items)
			{
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			_owner.Redraw(true);
		}

		/// <summary>
		/// Inserts a Clipping object into the collection.
		/// </summary>
		/// <param name="index">The index where the object should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		public void Insert(int index, C1GaugeClipping item)
		{
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Removes the specified Clipping object.
		/// </summary>
		/// <param name="item">The object to remove.</param>
		public void Remove(C1GaugeClipping item)
		{
			this.List.Remove(item);
		}

		/// <summary>
		/// Moves the Clipping object at a specified location.
		/// </summary>
		/// <param name="fromIndex">The zero-based index of the Clipping object to move.</param>
		/// <param name="toIndex">The zero-based destination location index.</param>
		public void Move(int fromIndex, int toIndex)
		{
			ArrayList list = InnerList;

			// This has the same index rules as the other Move methods. toIndex counts positions
			// after removal, and ownership is untouched.
			if (fromIndex < 0 || fromIndex >= list.Count)
			{
				throw new ArgumentOutOfRangeException("fromIndex");
			}
			if (fromIndex != toIndex)
			{
				if (toIndex < 0 || toIndex >= list.Count)
				{
					throw new ArgumentOutOfRangeException("toIndex");
				}
				C1GaugeClipping item = (C1GaugeClipping)list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, item);
				item.Redraw();
			}
		}

		#endregion

		#region Collection Events

		/// <summary>
		/// Performs additional application-specific procedures after inserting <paramref name="value"/>
		/// to the collection. The method is called for each element after the <see cref="OnInsert"/> method.
		/// </summary>
		/// <remarks>
		/// Initializes element's owner and invalidates the viewport.
		/// </remarks>
		/// <param name="index">The zero-based index at which to insert the value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			this.SetItemOwner(value);
			_owner.Redraw(true);
		}

		/// <summary>
		/// Performs additional application-specific procedures after removing <paramref name="value"/>
		/// from the collection. The method is called for each element after the <see cref="OnRemove"/> method.
		/// </summary>
		/// <remarks>
		/// Clears element's owner and invalidates the viewport.
		/// </remarks>
		/// <param name="index">The zero-based index at which to insert the value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			this.ClearItemOwner(value);
			_owner.Redraw(true);
		}

		/// <summary>
		/// Performs additional application-specific procedures after setting an <paramref name="oldValue"/>
		/// to <paramref name="newValue"/> in the collection. The method is called for each
		/// element after the <see cref="OnSet"/> method.
		/// </summary>
		/// <remarks>
		/// Updates element's owner and invalidates the viewport.
		/// </remarks>
		/// <param name="index">The zero-based index at which oldValue can be found.</param>
		/// <param name="oldValue">The old value of the element at index.</param>
		/// <param name="newValue">The new value of the element at index.</param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// The old owner is cleared before the new one is set, so reassigning an item to its
			// own slot does not throw.
			this.ClearItemOwner(oldValue);
			this.SetItemOwner(newValue);
			_owner.Redraw(true);
		}

		/// <summary>
		/// Performs additional application-specific procedures prior to clearing
		/// the contents of the collection.
		/// Removes what belongs to this instance (like ownership).
		/// </summary>
		protected override void OnClear()
		{
			// This runs before CollectionBase empties the list, so every item is still reachable
			// here.
			ArrayList list = this.InnerList;
			for (int i = 0; i < list.Count; i++)
				this.ClearItemOwner(list[i]);
		}

		/// <summary>
		/// Performs additional application-specific procedures after clearing the
		/// contents of the collection.
		/// </summary>
		/// <remarks>
		/// Invalidates the viewport.
		/// </remarks>
		protected override void OnClearComplete()
		{
			_owner.Redraw(true);
		}

		/// <summary>
		/// Ensures that the <paramref name="value"/> object is well-typed and throws
		/// an appropriate exception if it is not.
		/// It is called from the <see cref="OnInsert"/> method.
		/// </summary>
		/// <param name="value">The element value.</param>
		protected override void OnValidate(object value)
		{
			if (!(value is C1GaugeClipping))
				GaugeUtil.ThrowNotDerivedFrom("C1GaugeClipping");
		}

		#endregion

		#region Private Methods

		private void ClearItemOwner(object value)
		{
			((C1GaugeClipping)value).OwnerInner = null;
		}

		private void SetItemOwner(object value)
		{
			C1GaugeClipping item = (C1GaugeClipping)value;
			if (item.OwnerInner != null)
				GaugeUtil.ThrowAlreadyAdded("C1GaugeClipping");
			item.OwnerInner = _owner;
		}

		#endregion
	}

	/// <summary>
	/// Represents the base class for all common item collections.
	/// </summary>
	[ListBindable(false)]
	public class CommonItemCollection : CollectionBase
	{
		/// <summary>
		/// This is the base for named shared items. Derived classes add typed access and type
		/// checks on top of the ownership and redraw rules here.
		/// </summary>
		private IGaugeElementOwner _owner;

		internal CommonItemCollection(IGaugeElementOwner owner)
		{
			_owner = owner;
		}

		#region Public Properties

		/// <summary>
		/// Gets a value indicating whether the collection contains an element with the specified name.
		/// </summary>
		/// <param name="name">The element name.</param>
		/// <returns>True if the element is in the collection.</returns>
		public bool Contains(string name)
		{
			// A null or empty name never matches. The comparison is ordinal and case-sensitive.
			if (!string.IsNullOrEmpty(name))
			{
				ArrayList list = InnerList;
				for (int i = 0; i < list.Count; i++)
				{
					if (string.Equals(name, ((CommonItem)list[i]).Name))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the index of the element with the specified name.
		/// </summary>
		/// <param name="name">The element name.</param>
		/// <returns>The index of the element in the collection.</returns>
		public int IndexOf(string name)
		{
			// Names are not required to be unique. The first match in list order wins, and -1
			// means not found or an empty name.
			if (!string.IsNullOrEmpty(name))
			{
				ArrayList list = InnerList;
				for (int i = 0; i < list.Count; i++)
				{
					if (string.Equals(name, ((CommonItem)list[i]).Name))
						return i;
				}
			}
			return -1;
		}

		#endregion

		#region Collection Methods

		/// <summary>
		/// Clears the collection and disposes all removed elements.
		/// </summary>
		public void ClearAndDispose()
		{
			if (this.Count > 0)
			{
				// The items are copied first because Clear empties InnerList. Clear runs OnClear,
				// so owners are cleared before each item is disposed. The collection redraws once,
				// not once per item.
				ArrayList copy = (ArrayList)this.InnerList.Clone();
				this.Clear();
				for (int i = 0; i < copy.Count; i++)
					((CommonItem)copy[i]).Dispose();
			}
		}

		/// <summary>
		/// Moves the common item at a specified location.
		/// </summary>
		/// <param name="fromIndex">The zero-based index of the common item to move.</param>
		/// <param name="toIndex">The zero-based destination location index.</param>
		public void Move(int fromIndex, int toIndex)
		{
			ArrayList list = InnerList;

			// This has the same bounds rules as the other Move methods. toIndex counts positions
			// after the item is removed.
			if (fromIndex < 0 || fromIndex >= list.Count)
			{
				throw new ArgumentOutOfRangeException("fromIndex");
			}
			if (fromIndex != toIndex)
			{
				if (toIndex < 0 || toIndex >= list.Count)
				{
					throw new ArgumentOutOfRangeException("toIndex");
				}
				CommonItem item = (CommonItem)list[fromIndex];
				list.RemoveAt(fromIndex);
				list.Insert(toIndex, item);
				item.Redraw();
			}
		}

		#endregion

		#region Collection Events

		/// <summary>
		/// Performs additional application-specific procedures after inserting <paramref name="value"/>
		/// to the collection. The method is called for each element after the <see cref="OnInsert"/> method.
		/// </summary>
		/// <remarks>
		/// Initializes element's owner and invalidates the viewport.
		/// </remarks>
		/// <param name="index">The zero-based index at which to insert the value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			this.SetItemOwner(value);
			_owner.Redraw(true);
		}

		/// <summary>
		/// Performs additional application-specific procedures after removing <paramref name="value"/>
		/// from the collection. The method is called for each element after the <see cref="OnRemove"/> method.
		/// </summary>
		/// <remarks>
		/// Clears element's owner and invalidates the viewport.
		/// </remarks>
		/// <param name="index">The zero-based index at which to insert the value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			this.ClearItemOwner(value);
			_owner.Redraw(true);
		}

		/// <summary>
		/// Performs additional application-specific procedures after setting an <paramref name="oldValue"/>
		/// to <paramref name="newValue"/> in the collection. The method is called for each
		/// element after the <see cref="OnSet"/> method.
		/// </summary>
		/// <remarks>
		/// Updates element's owner and invalidates the viewport.
		/// </remarks>
		/// <param name="index">The zero-based index at which oldValue can be found.</param>
		/// <param name="oldValue">The old value of the element at index.</param>
		/// <param name="newValue">The new value of the element at index.</param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// The old owner is cleared before the new one is set. Reversing the order would make a
			// self-reassignment throw as already added.
			this.ClearItemOwner(oldValue);
			this.SetItemOwner(newValue);
			_owner.Redraw(true);
		}

		/// <summary>
		/// Performs additional application-specific procedures prior to clearing
		/// the contents of the collection.
		/// Removes what belongs to this instance (like ownership).
		/// </summary>
		protected override void OnClear()
		{
			// This runs before the list is emptied, so every item still in InnerList loses its
			// owner.
			ArrayList list = this.InnerList;
			for (int i = 0; i < list.Count; i++)
				this.ClearItemOwner(list[i]);
		}

		/// <summary>
		/// Performs additional application-specific procedures after clearing the
		/// contents of the collection.
		/// </summary>
		/// <remarks>
		/// Invalidates the viewport.
		/// </remarks>
		protected override void OnClearComplete()
		{
			_owner.Redraw(true);
		}

		#endregion

		#region Internal Services

		/// <summary>
		/// Gets the owner of the collection.
		/// </summary>
		internal IGaugeElementOwner OwnerInner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Clears the owner of the specified item.
		/// </summary>
		/// <param name="value">The common item.</param>
		internal void ClearItemOwner(object value)
		{
			((CommonItem)value).OwnerInner = null;
		}

		/// <summary>
		/// Sets the owner of the specified item.
		/// </summary>
		/// <param name="value">The common item.</param>
		internal void SetItemOwner(object value)
		{
			// An item can belong to only one collection at a time. Remove it from its old
			// collection first, which clears its owner.
			CommonItem item = (CommonItem)value;
			if (item.OwnerInner != null)
				GaugeUtil.ThrowAlreadyAdded("CommonItem");
			item.OwnerInner = _owner;
		}

		/// <summary>
		/// Adds the names of the items to the specified list.
		/// </summary>
		/// <param name="list">The names list.</param>
		internal void AddItemNames(IList list)
		{
			ArrayList items = InnerList;
			for (int i = 0; i < items.Count; i++)
			{
				CommonItem item = (CommonItem)items[i];
				// Items with an empty name are skipped. Duplicate names are added once per item,
				// in list order.
				if (item.Name.Length > 0)
					list.Add(item.Name);
			}
		}

		#endregion
	}

	/// <summary>
	/// This adds typed indexers and a type check to CommonItemCollection. Ownership, redraw and
	/// Move come from the base.
	/// </summary>
	[ListBindable(false)]
	/// <summary>
	/// Represents the collection of CommonBorder objects.
	/// This class provides a collection with editing capabilities.
	/// </summary>
	public class CommonBorderCollection : CommonItemCollection
	{
		internal CommonBorderCollection(IGaugeElementOwner owner) :
			base(owner)
		{
		}

		#region Specific Properties

		/// <summary>
		/// Gets or sets the CommonBorder object by its index.
		/// </summary>
		/// <remarks>
		/// Overloaded. Overridden to return well-typed object.
		/// </remarks>
		public CommonBorder this[int index]
		{
			get { return (CommonBorder)InnerList[index]; }
			set { this.List[index] = value; }
		}

		/// <summary>
		/// Gets the CommonBorder object by its name.
		/// </summary>
		public CommonBorder this[string name]
		{
			// Returns null when no item has the name, including for a null or empty name.
			get
			{
				int i = IndexOf(name);
				if (i >= 0)
					return (CommonBorder)InnerList[i];
				return null;
			}
		}

		#endregion

		#region Collection Methods

		/// <summary>
		/// Gets a value indicating whether the collection contains the CommonBorder object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>True if the object is in the collection.</returns>
		public bool Contains(CommonBorder item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>
		/// Gets the index of the specified CommonBorder object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>The index of the object in the collection.</returns>
		public int IndexOf(CommonBorder item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Adds a CommonBorder object to the collection.
		/// </summary>
		/// <param name="item">The object to add.</param>
		/// <returns>The index where the object was added.</returns>
		public int Add(CommonBorder item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Adds the array of CommonBorder objects to the collection.
		/// </summary>
		/// <param name="items">The array of objects.</param>
		public void AddRange(CommonBorder[] items)
		{
			// This bypasses the insert hooks. It validates and sets each owner directly, then
			// redraws once through OwnerInner.
			ArrayList list = InnerList;
			foreach (CommonBorder item in items)
			{
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			OwnerInner.Redraw(true);
		}

		/// <summary>
		/// Inserts a CommonBorder object into the collection.
		/// </summary>
		/// <param name="index">The index where the object should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		public void Insert(int index, CommonBorder item)
		{
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Removes the specified CommonBorder object.
		/// </summary>
		/// <param name="item">The object to remove.</param>
		public void Remove(CommonBorder item)
		{
			this.List.Remove(item);
		}

		#endregion

		#region Collection Events

		/// <summary>
		/// Ensures that the <paramref name="value"/> object is well-typed and throws
		/// an appropriate exception if it is not.
		/// It is called from the <see cref="OnInsert"/> method.
		/// </summary>
		/// <param name="value">The element value.</param>
		protected override void OnValidate(object value)
		{
			if (!(value is CommonBorder))
				GaugeUtil.ThrowWrongValueType("CommonBorder");
		}

		#endregion
	}

	/// <summary>
	/// This has the same structure as CommonBorderCollection, typed for CommonFilling.
	/// </summary>
	[ListBindable(false)]
	/// <summary>
	/// Represents the collection of CommonFilling objects.
	/// This class provides a collection with editing capabilities.
	/// </summary>
	public class CommonFillingCollection : CommonItemCollection
	{
		internal CommonFillingCollection(IGaugeElementOwner owner) :
			base(owner)
		{
		}

		#region Specific Properties

		/// <summary>
		/// Gets or sets the CommonFilling object by its index.
		/// </summary>
		/// <remarks>
		/// Overloaded. Overridden to return well-typed object.
		/// </remarks>
		public CommonFilling this[int index]
		{
			get { return (CommonFilling)InnerList[index]; }
			set { this.List[index] = value; }
		}

		/// <summary>
		/// Gets the CommonFilling object by its name.
		/// </summary>
		public CommonFilling this[string name]
		{
			get
			{
				// Returns null for an unknown, null or empty name. If names repeat, the first
				// match wins.
				int i = IndexOf(name);
				if (i >= 0)
					return (CommonFilling)InnerList[i];
				return null;
			}
		}

		#endregion

		#region Collection Methods

		/// <summary>
		/// Gets a value indicating whether the collection contains the CommonFilling object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>True if the object is in the collection.</returns>
		public bool Contains(CommonFilling item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>
		/// Gets the index of the specified CommonFilling object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>The index of the object in the collection.</returns>
		public int IndexOf(CommonFilling item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Adds a CommonFilling object to the collection.
		/// </summary>
		/// <param name="item">The object to add.</param>
		/// <returns>The index where the object was added.</returns>
		public int Add(CommonFilling item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Adds the array of CommonFilling objects to the collection.
		/// </summary>
		/// <param name="items">The array of objects.</param>
		public void AddRange(CommonFilling[] items)
		{
			// This has the same direct InnerList path as the other AddRange methods, with a single
			// redraw at the end.
			ArrayList list = InnerList;
			foreach (CommonFilling item in items)
			{
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			OwnerInner.Redraw(true);
		}

		/// <summary>
		/// Inserts a CommonFilling object into the collection.
		/// </summary>
		/// <param name="index">The index where the object should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		public void Insert(int index, CommonFilling item)
		{
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Removes the specified CommonFilling object.
		/// </summary>
		/// <param name="item">The object to remove.</param>
		public void Remove(CommonFilling item)
		{
			this.List.Remove(item);
		}

		#endregion

		#region Collection Events

		/// <summary>
		/// Ensures that the <paramref name="value"/> object is well-typed and throws
		/// an appropriate exception if it is not.
		/// It is called from the <see cref="OnInsert"/> method.
		/// </summary>
		/// <param name="value">The element value.</param>
		protected override void OnValidate(object value)
		{
			if (!(value is CommonFilling))
				GaugeUtil.ThrowWrongValueType("CommonFilling");
		}

		#endregion
	}

	/// <summary>
	/// This has the same structure as CommonBorderCollection, typed for CommonFont.
	/// </summary>
	[ListBindable(false)]
	/// <summary>
	/// Represents the collection of CommonFont objects.
	/// This class provides a collection with editing capabilities.
	/// </summary>
	public class CommonFontCollection : CommonItemCollection
	{
		internal CommonFontCollection(IGaugeElementOwner owner) :
			base(owner)
		{
		}

		#region Specific Properties

		/// <summary>
		/// Gets or sets the CommonFont object by its index.
		/// </summary>
		/// <remarks>
		/// Overloaded. Overridden to return well-typed object.
		/// </remarks>
		public CommonFont this[int index]
		{
			get { return (CommonFont)InnerList[index]; }
			set { this.List[index] = value; }
		}

		/// <summary>
		/// Gets the CommonFont object by its name.
		/// </summary>
		public CommonFont this[string name]
		{
			get
			{
				// Returns null when no font has the name. An empty name never matches.
				int i = IndexOf(name);
				if (i >= 0)
					return (CommonFont)InnerList[i];
				return null;
			}
		}

		#endregion

		#region Collection Methods

		/// <summary>
		/// Gets a value indicating whether the collection contains the CommonFont object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>True if the object is in the collection.</returns>
		public bool Contains(CommonFont item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>
		/// Gets the index of the specified CommonFont object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>The index of the object in the collection.</returns>
		public int IndexOf(CommonFont item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Adds a CommonFont object to the collection.
		/// </summary>
		/// <param name="item">The object to add.</param>
		/// <returns>The index where the object was added.</returns>
		public int Add(CommonFont item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Adds the array of CommonFont objects to the collection.
		/// </summary>
		/// <param name="items">The array of objects.</param>
		public void AddRange(CommonFont[] items)
		{
			ArrayList list = InnerList;
			foreach (CommonFont item in items)
			{
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			OwnerInner.Redraw(true);
		}

		/// <summary>
		/// Inserts a CommonFont object into the collection.
		/// </summary>
		/// <param name="index">The index where the object should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		public void Insert(int index, CommonFont item)
		{
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Removes the specified CommonFont object.
		/// </summary>
		/// <param name="item">The object to remove.</param>
		public void Remove(CommonFont item)
		{
			this.List.Remove(item);
		}

		#endregion

		#region Collection Events

		/// <summary>
		/// Ensures that the <paramref name="value"/> object is well-typed and throws
		/// an appropriate exception if it is not.
		/// It is called from the <see cref="OnInsert"/> method.
		/// </summary>
		/// <param name="value">The element value.</param>
		protected override void OnValidate(object value)
		{
			if (!(value is CommonFont))
				GaugeUtil.ThrowWrongValueType("CommonFont");
		}

		#endregion
	}

	[ListBindable(false)]
	/// <summary>
	/// Represents the collection of CommonGradient objects.
	/// This class provides a collection with editing capabilities.
	/// </summary>
	public class CommonGradientCollection : CommonItemCollection
	{
		/// <summary>
		/// This has the same structure as CommonBorderCollection, typed for CommonGradient.
		/// </summary>
		internal CommonGradientCollection(IGaugeElementOwner owner) :
			base(owner)
		{
		}
		#region Specific Properties

		/// <summary>
		/// Gets or sets the CommonGradient object by its index.
		/// </summary>
		/// <remarks>
		/// Overloaded. Overridden to return well-typed object.
		/// </remarks>
		public CommonGradient this[int index]
		{
			get { return (CommonGradient)InnerList[index]; }
			set { this.List[index] = value; }
		}

		/// <summary>
		/// Gets the CommonGradient object by its name.
		/// </summary>
		public CommonGradient this[string name]
		{
			get
			{
				// Returns null when no gradient has the name. If names repeat, the first match
				// wins.
				int i = IndexOf(name);
				if (i >= 0)
					return (CommonGradient)InnerList[i];
				return null;
			}
		}

		#endregion

		#region Collection Methods

		/// <summary>
		/// Gets a value indicating whether the collection contains the CommonGradient object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>True if the object is in the collection.</returns>
		public bool Contains(CommonGradient item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>
		/// Gets the index of the specified CommonGradient object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>The index of the object in the collection.</returns>
		public int IndexOf(CommonGradient item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Adds a CommonGradient object to the collection.
		/// </summary>
		/// <param name="item">The object to add.</param>
		/// <returns>The index where the object was added.</returns>
		public int Add(CommonGradient item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Adds the array of CommonGradient objects to the collection.
		/// </summary>
		/// <param name="items">The array of objects.</param>
		public void AddRange(CommonGradient[] items)
		{
			ArrayList list = InnerList;
			foreach (CommonGradient item in items)
			{
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			OwnerInner.Redraw(true);
		}

		/// <summary>
		/// Inserts a CommonGradient object into the collection.
		/// </summary>
		/// <param name="index">The index where the object should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		public void Insert(int index, CommonGradient item)
		{
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Removes the specified CommonGradient object.
		/// </summary>
		/// <param name="item">The object to remove.</param>
		public void Remove(CommonGradient item)
		{
			this.List.Remove(item);
		}

		#endregion

		#region Collection Events

		/// <summary>
		/// Ensures that the <paramref name="value"/> object is well-typed and throws
		/// an appropriate exception if it is not.
		/// It is called from the <see cref="OnInsert"/> method.
		/// </summary>
		/// <param name="value">The element value.</param>
		protected override void OnValidate(object value)
		{
			if (!(value is CommonGradient))
				GaugeUtil.ThrowWrongValueType("CommonGradient");
		}

		#endregion
	}

	/// <summary>
	/// This has the same structure as CommonBorderCollection, typed for CommonImage.
	/// </summary>
	[ListBindable(false)]
	/// <summary>
	/// Represents the collection of CommonImage objects.
	/// This class provides a collection with editing capabilities.
	/// </summary>
	public class CommonImageCollection : CommonItemCollection
	{
		internal CommonImageCollection(IGaugeElementOwner owner) :
			base(owner)
		{
		}

		#region Specific Properties

		/// <summary>
		/// Gets or sets the CommonImage object by its index.
		/// </summary>
		/// <remarks>
		/// Overloaded. Overridden to return well-typed object.
		/// </remarks>
		public CommonImage this[int index]
		{
			get { return (CommonImage)InnerList[index]; }
			set { this.List[index] = value; }
		}

		/// <summary>
		/// Gets the CommonImage object by its name.
		/// </summary>
		public CommonImage this[string name]
		{
			get
			{
				// Returns null when no image has the name. An empty name never matches.
				int i = IndexOf(name);
				if (i >= 0)
					return (CommonImage)InnerList[i];
				return null;
			}
		}

		#endregion

		#region Collection Methods

		/// <summary>
		/// Gets a value indicating whether the collection contains the CommonImage object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>True if the object is in the collection.</returns>
		public bool Contains(CommonImage item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>
		/// Gets the index of the specified CommonImage object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>The index of the object in the collection.</returns>
		public int IndexOf(CommonImage item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Adds a CommonImage object to the collection.
		/// </summary>
		/// <param name="item">The object to add.</param>
		/// <returns>The index where the object was added.</returns>
		public int Add(CommonImage item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Adds the array of CommonImage objects to the collection.
		/// </summary>
		/// <param name="items">The array of objects.</param>
		public void AddRange(CommonImage[] items)
		{
			ArrayList list = InnerList;
			foreach (CommonImage item in items)
			{
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			OwnerInner.Redraw(true);
		}

		/// <summary>
		/// Inserts a CommonImage object into the collection.
		/// </summary>
		/// <param name="index">The index where the object should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		public void Insert(int index, CommonImage item)
		{
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Removes the specified CommonImage object.
		/// </summary>
		/// <param name="item">The object to remove.</param>
		public void Remove(CommonImage item)
		{
			this.List.Remove(item);
		}

		#endregion

		#region Collection Events

		/// <summary>
		/// Ensures that the <paramref name="value"/> object is well-typed and throws
		/// an appropriate exception if it is not.
		/// It is called from the <see cref="OnInsert"/> method.
		/// </summary>
		/// <param name="value">The element value.</param>
		protected override void OnValidate(object value)
		{
			if (!(value is CommonImage))
				GaugeUtil.ThrowWrongValueType("CommonImage");
		}

		#endregion
	}

	/// <summary>
	/// This has the same structure as CommonBorderCollection, typed for CommonShadow.
	/// </summary>
	[ListBindable(false)]
	/// <summary>
	/// Represents the collection of CommonShadow objects.
	/// This class provides a collection with editing capabilities.
	/// </summary>
	public class CommonShadowCollection : CommonItemCollection
	{
		internal CommonShadowCollection(IGaugeElementOwner owner)
			: base(owner)
		{
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets the CommonShadow object by its index.
		/// </summary>
		/// <remarks>
		/// Overloaded. Overridden to return well-typed object.
		/// </remarks>
		public CommonShadow this[int index]
		{
			get { return (CommonShadow)InnerList[index]; }
			set { this.List[index] = value; }
		}

		/// <summary>
		/// Gets the CommonShadow object by its name.
		/// </summary>
		public CommonShadow this[string name]
		{
			get
			{
				// Returns null when no shadow has the name. If names repeat, the first match wins.
				int i = IndexOf(name);
				if (i >= 0)
					return (CommonShadow)InnerList[i];
				return null;
			}
		}

		#endregion

		#region Collection Methods

		/// <summary>
		/// Gets a value indicating whether the collection contains the CommonShadow object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>True if the object is in the collection.</returns>
		public bool Contains(CommonShadow item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>
		/// Gets the index of the specified CommonShadow object.
		/// </summary>
		/// <param name="item">The object to check.</param>
		/// <returns>The index of the object in the collection.</returns>
		public int IndexOf(CommonShadow item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Adds a CommonShadow object to the collection.
		/// </summary>
		/// <param name="item">The object to add.</param>
		/// <returns>The index where the object was added.</returns>
		public int Add(CommonShadow item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Adds the array of CommonShadow objects to the collection.
		/// </summary>
		/// <param name="items">The array of objects.</param>
		public void AddRange(CommonShadow[] items)
		{
			// Items are added to InnerList directly, with their owner set by hand and one redraw
			// at the end.
			ArrayList list = InnerList;
			foreach (CommonShadow item in items)
			{
				this.OnValidate(item);
				list.Add(item);
				this.SetItemOwner(item);
			}
			OwnerInner.Redraw(true);
		}

		/// <summary>
		/// Inserts a CommonShadow object into the collection.
		/// </summary>
		/// <param name="index">The index where the object should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		public void Insert(int index, CommonShadow item)
		{
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Removes the specified CommonShadow object.
		/// </summary>
		/// <param name="item">The object to remove.</param>
		public void Remove(CommonShadow item)
		{
			this.List.Remove(item);
		}

		#endregion

		#region Collection Events

		/// <summary>
		/// Ensures that the <paramref name="value"/> object is well-typed and throws
		/// an appropriate exception if it is not.
		/// It is called from the <see cref="OnInsert"/> method.
		/// </summary>
		/// <param name="value">The element value.</param>
		protected override void OnValidate(object value)
		{
			if (!(value is CommonShadow))
				GaugeUtil.ThrowWrongValueType("CommonShadow");
		}

		#endregion
	}
}
