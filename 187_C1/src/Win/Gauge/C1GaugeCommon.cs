using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	#region ValueImageCollection

	/// <summary>
	/// Represents a collection of value images.
	/// </summary>
	/// <remarks>
	/// The collection is rendered in a custom order specified by the IComparer.Compare method.
	/// </remarks>
	/// <seealso cref="C1.Win.Gauge.C1GaugeValueImage"/>
	[ListBindable(false)]
	public class ValueImageCollection : System.Collections.CollectionBase, IComparer<C1GaugeValueImage>
	{
		#region ctor

		private IGaugeElementOwner _owner;

		/// <summary>
		/// Creates new instance of value image collection.
		/// </summary>
		/// <param name="owner">Owner of IGaugeElementOwner interface type.</param>
		internal ValueImageCollection(IGaugeElementOwner owner)
		{
			this._owner = owner;
		}
		#endregion

		#region Collection related methods

		/// <summary>
		/// Retrieves the instance stored in the specified slot of the collection.
		/// </summary>
		public C1GaugeValueImage this[int index]
		{
			get
			{
				return (C1GaugeValueImage)this.InnerList[index];
			}
			set
			{
				// Assignment goes through List, so validation and the owner swap in OnSetComplete
				// run. Reads use InnerList and bypass them.
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Returns the first image with a matching tag, or null when none matches.
		/// </summary>
		internal C1GaugeValueImage SearchByViewTag(long viewTag)
		{
			foreach (C1GaugeValueImage item in InnerList)
			{
				if (item.ViewTag == viewTag)
					return item;
			}
			return null;
		}


		/// <summary>
		/// Specifies whether the specified gauge element exists in this collection.
		/// </summary>
		public bool Contains(C1GaugeValueImage item)
		{
			return this.InnerList.Contains(item);
		}

		/// <summary>
		/// Finds and returns a zero-based index of the specified gauge element in this collection.
		/// </summary>
		public int IndexOf(C1GaugeValueImage item)
		{
			return this.InnerList.IndexOf(item);
		}

		/// <summary>
		/// Adds a gauge element to this collection.
		/// </summary>
		public int Add(C1GaugeValueImage item)
		{
			return this.List.Add(item);
		}

		/// <summary>
		/// Adds an array of gauge elements to this collection.
		/// </summary>
		/// <param name="items"></param>
		public void AddRange(C1GaugeValueImage[] items)
		{
			// Writes straight to InnerList, which skips the per-item insert hooks, so only one
			// redraw happens after the whole range. Validation and owner assignment are repeated
			// here by hand in the same order the hooks would use.
			System.Collections.ArrayList onlyInnerList = InnerList;
			for (int i = 0; i < items.Length; i++)
			{
				this.OnValidate(items[i]);
				onlyInnerList.Add(items[i]);
				SetItemOwner(items[i]);
			}
			_owner.Redraw(true);
		}

		/// <summary>
		/// Adds a gauge element to this collection at the specified index.
		/// </summary>
		public void Insert(int index, C1GaugeValueImage item)
		{
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Removes the specified gauge element from this collection.
		/// </summary>
		public void Remove(C1GaugeValueImage item)
		{
			this.List.Remove(item);
		}			

		/// <summary>
		/// Clears and disposes all value images.
		/// </summary>
		public void ClearAndDispose()
		{
			int itemCount = this.Count;
			if (itemCount > 0)
			{
				// The snapshot is taken before Clear, because Clear empties InnerList and drops
				// each item's owner. The items are disposed only after they are out of the
				// collection. itemCount is read beforehand for the same reason.
				System.Collections.ArrayList items = (System.Collections.ArrayList)(this.InnerList.Clone());
				this.Clear();
				for (int i = 0; i < itemCount; i++)
					((C1GaugeValueImage)items[i]).Dispose();
			}
		}

		/// <summary>
		/// Moves item from one position to another.
		/// </summary>
		public void Move(int fromIndex, int toIndex)
		{
			// Changes InnerList directly, so the remove and insert hooks do not run and the item
			// keeps its owner. fromIndex is checked even when it equals toIndex, but toIndex is
			// checked only when the two differ. For example, Move(0, 2) on [A, B, C] removes A to
			// give [B, C], then inserts it at 2 to give [B, C, A].
			System.Collections.ArrayList onlyInnerList = InnerList;

			if (fromIndex < 0 || fromIndex >= onlyInnerList.Count) 
			{
				throw new ArgumentOutOfRangeException("fromIndex");
			}
			if (fromIndex != toIndex)
			{
				if (toIndex < 0 || toIndex >= onlyInnerList.Count) 
				{
					throw new ArgumentOutOfRangeException("toIndex");
				}
				C1GaugeValueImage value = (C1GaugeValueImage)onlyInnerList[fromIndex];
				onlyInnerList.RemoveAt(fromIndex);
				onlyInnerList.Insert(toIndex, value);
                // Redraws through the moved item, because no collection hook fires here.
                value.Redraw();

            }
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Raises the InsertComplete event. 
		/// </summary>
		/// <param name="index">The zero-based index at which the new element is inserted. </param>
		/// <param name="value">The value of the new element.  </param>
		protected override void OnInsertComplete(int index, object value)
		{
			SetItemOwner(value);
			this._owner.Redraw(true);
		}

		/// <summary>
		/// Raises the RemoveComplete event. 
		/// </summary>
		/// <param name="index">The zero-based index at which the element was removed. </param>
		/// <param name="value">The value of the element removed from the list.  </param>
		protected override void OnRemoveComplete(int index, object value)
		{
			ClearItemOwner(value);
			this._owner.Redraw(true);
		}

		/// <summary>
		/// Raises the SetComplete event. 
		/// </summary>
		/// <param name="index">The zero-based index at which the element is replaced. </param>
		/// <param name="oldValue">The value of the old element.  </param>
		/// <param name="newValue">The value of the new element.  </param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// The old owner is cleared before the new one is set. Storing the same instance back
			// into its own slot therefore does not trip the already-added check in SetItemOwner.
			ClearItemOwner(oldValue);
			SetItemOwner(newValue);
			this._owner.Redraw(true);
		}

		/// <summary>
		/// Raises the Clear event. 
		/// </summary>
		protected override void OnClear()
		{
			// Runs before the list is emptied, so InnerList still holds the items whose owners
			// must be released.
			System.Collections.ArrayList list = InnerList;
			for (int i = 0; i < list.Count; i++)
			{
				ClearItemOwner(list[i]);
			}
			
		}

		/// <summary>
		/// Raises the ClearComplete event. 
		/// </summary>
		protected override void OnClearComplete()
		{
			// The redraw waits until after the list is empty, so it draws the cleared state.
			this._owner.Redraw(true);
		}

		/// <summary>
		/// Raises the Validate event. 
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (!(value is C1GaugeValueImage))
			{
				GaugeUtil.ThrowNotDerivedFrom("C1GaugeValueImage");
			}
		}
		#endregion

		private void ClearItemOwner(object value)
		{
			((C1GaugeValueImage)value).OwnerInner = null;
		}

		/// <summary>
		/// An image can belong to only one owner at a time. Adding one that already has an owner
		/// throws.
		/// </summary>
		private void SetItemOwner(object value)
		{
			C1GaugeValueImage item = (C1GaugeValueImage)value;
			if (item.OwnerInner != null)
			{
				GaugeUtil.ThrowAlreadyAdded("C1GaugeValueImage");
			}
			item.OwnerInner = _owner;
		}

		/// <summary>
		/// An image counts as bound when it has a pointer index and no fixed Value (NaN).
		/// </summary>
		internal bool ContainsBoundImages()
		{
			foreach (C1GaugeValueImage item in InnerList)
			{
				if (item.PointerIndex >= 0 && Double.IsNaN(item.Value))
					return true;
			}
			return false;
		}


		/// <summary>
		/// Orders images by their resolved InnerValue, lowest first. Equal values fall back to
		/// Position, the index the item held in the collection, because List.Sort is not stable.
		/// For example, two images at 50 held at indexes 3 and 1 come out as index 1, then index 3.
		/// Items whose InnerValue is NaN never reach this comparer, since GetItemList drops them
		/// first.
		/// </summary>
		int IComparer<C1GaugeValueImage>.Compare(C1GaugeValueImage x, C1GaugeValueImage y)
		{
            if(x.InnerValue < y.InnerValue)
                return -1;
            if (x.InnerValue > y.InnerValue)
                return 1;
            return x.Position - y.Position;
        }

		private List<C1GaugeValueImage> _itemList = new List<C1GaugeValueImage>();

		/// <summary>
		/// Rebuilds and returns the same shared list instance on every call. A caller that keeps
		/// the result will see it overwritten by the next call. Images with neither a fixed Value
		/// nor a usable pointer value are left out.
		/// </summary>
		internal List<C1GaugeValueImage> GetItemList(C1GaugeDecorator decorator)
		{
			_itemList.Clear();

			C1GaugeBase gauge = decorator.Owner;
			System.Collections.ArrayList list = InnerList;
			for (int i = 0; i < list.Count; i++)
			{
				C1GaugeValueImage item = (C1GaugeValueImage)list[i];
				// A common image found under the item's CommonImageName replaces the item's own
				// CustomImage for drawing. Without a match the item draws its own image.
				CommonImage cimg = gauge.GetCommonImage(item.CustomImage.CommonImageName);
				item.InnerCustomImage = (cimg != null) ? cimg.CustomImage : item.CustomImage;
				// Position must be assigned before the sort, because the comparer uses it to break
				// ties.
				item.Position = i;
				// A fixed Value takes precedence over PointerIndex, so an image is bound to a
				// pointer only while Value is NaN.
				if (!Double.IsNaN(item.Value))
				{
					item.InnerValue = item.Value;
					_itemList.Add(item);
				}
				else if (item.PointerIndex >= 0)
				{
					// The pointer value can itself be NaN, and such an image is skipped for this
					// pass.
					item.InnerValue = gauge.GetPointerValue(item.PointerIndex, decorator.ShouldIgnoreSweepTime());
					if (!Double.IsNaN(item.InnerValue))
						_itemList.Add(item);
				}
			}

			_itemList.Sort(this);

			return _itemList;
		}
	}
	#endregion

	#region CommonBorder

	/// <summary>
	/// CommonBorder class represents a logical border, for a simple border property editing for all gauge elements.
	/// </summary>
	public class CommonBorder : CommonItem
	{
		#region Private members
		/// <summary>
		/// These defaults are repeated in Load, Save and the DefaultValue attributes, so change
		/// them together.
		/// </summary>
		private double _thickness = 0.1;
		private C1GaugeBorderStyle _lineStyle = C1GaugeBorderStyle.Solid;
		private Color _color = Color.Empty;
		#endregion

		#region Methods

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			string lineStyle = XmlUtil.Read(node, "lineStyle", string.Empty);
			if (lineStyle.Length > 0)
            {
				// Enum.Parse throws on a name that is not a member of the enum.
				LineStyle = (C1GaugeBorderStyle)Enum.Parse(typeof(C1GaugeBorderStyle), lineStyle);
            }
            else
            { 
                LineStyle = C1GaugeBorderStyle.Solid;
            }
            Thickness = XmlUtil.Read(node, "thickness", 0.1);
            string color = XmlUtil.Read(node, "color", string.Empty);
			if (color.Length > 0)
            {
                Color = GaugeUtil.ParseColor(color);
            }
            else
            {
                ResetColor();
            }
        }

		internal override void Save(XmlWriter writer)
		{
            writer.WriteStartElement("commonBorder");
            XmlUtil.Write(writer, "name", Name, string.Empty);
            // Attributes are written only when they differ from their defaults. Load restores
            // exactly these defaults when an attribute is missing, so the two must stay in sync
            // with the field initializers and DefaultValue attributes.
            if (LineStyle != C1GaugeBorderStyle.Solid)
            {
                writer.WriteAttributeString("lineStyle", LineStyle.ToString());
            }
            XmlUtil.Write(writer, "thickness", Thickness, 0.1);
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            writer.WriteEndElement();
        }

		internal override CommonItem CreateInstance()
		{
			return new CommonBorder();
		}

		/// <summary>
		/// Copies fields directly, so no redraw is raised. Name is not copied.
		/// </summary>
		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonBorder src = (CommonBorder)cbi;
			this._lineStyle = src._lineStyle;
			this._thickness = src._thickness;
			this._color = src._color;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Specifies the style of lines drawn with a border.
		/// </summary>
		[C1Category("Border")]
		[C1Description("CommonBorder.LineStyle", "Specifies the style of lines drawn with a border.")]
		[DefaultValue(C1GaugeBorderStyle.Solid)]
		public C1GaugeBorderStyle LineStyle
		{
			get { return this._lineStyle; }
			set 
			{
				if (_lineStyle != value)
				{
					this._lineStyle = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the logical thickness of the border. Negative value specifies the border width in pixels.
		/// </summary>
		[C1Category("Border")]
		[C1Description("CommonBorder.Thickness", "Specifies the logical thickness of the border. Negative value specifies the border width in pixels.")]
		[DefaultValue(0.1)]
		public double Thickness
		{
			get { return this._thickness; }
			set 
			{
				// A zero thickness is silently ignored and the previous value is kept. This also
				// applies when Load reads 0 from XML. Negative values are stored as given.
				if (this._thickness != value && value != 0.0)
				{
					this._thickness = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the Color of the border.
		/// </summary>
		[C1Category("Border")]
		[C1Description("CommonBorder.Color", "Specifies the Color of the border.")]
		public Color Color
		{
			get { return this._color; }
			set 
			{
				if (this._color != value)
				{
					this._color = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies if the Color should be serialized.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			// Color.Empty is not the same as a transparent black made from ARGB 0. Only Empty
			// counts as unset and is left out of the XML.
			return this.Color != Color.Empty;
		}

		/// <summary>
		/// Resets the Color property to its default value.
		/// </summary>
		protected void ResetColor()
		{
			this.Color = Color.Empty;
		}

		#endregion
	}
	#endregion

	#region CommonColormap
	/// <summary>
	/// CommonColormap class represents a colormap item that can be shared by multiple gauge elements.
	/// </summary>
	public class CommonColorMap : CommonItem, IGaugeElementOwner
	{
        #region Private members
        private long _viewTag;
        private ValueColorCollection _valueColors;
        private C1GaugeValueColorFalloff _valueColorFalloff = C1GaugeValueColorFalloff.Linear;
        #endregion

        #region Constructors
        public CommonColorMap()
        {
            // Each new map gets a fresh view tag. Load replaces it with the tag stored in the XML.
            this._viewTag = GaugeUtil.GenerateViewTag();
            this._valueColors = new ValueColorCollection(this);
        }
		#endregion

        #region IGaugeElementOwner

        /// <summary>
        /// Returns null while the map is not attached to an owner.
        /// </summary>
        C1GaugeBase IGaugeElementOwner.Gauge
        {
            get 
            {
                if (OwnerInner == null)
                    return null;
                return OwnerInner.Gauge;
            }
        }

        GaugeContainer IGaugeElementOwner.GaugeContainer
        {
            get 
            {
                if (OwnerInner == null)
                    return null;
                return OwnerInner.GaugeContainer;
            }
        }

        /// <summary>
        /// The invalidateCache flag is not used here. Any change from a value color becomes a plain
        /// redraw of this map.
        /// </summary>
        void IGaugeElementOwner.Redraw(bool invalidateCache)
        {
            Redraw();
        }

        #endregion
        #region Methods

        internal override void Load(XmlNode node)
        {
            Name = XmlUtil.Read(node, "name", string.Empty);
            ViewTag = GaugeUtil.ReadViewTag(node);
            string valueColorFalloff = XmlUtil.Read(node, "valueColorFalloff", string.Empty);
            if (valueColorFalloff.Length > 0)
            {
                ValueColorFalloff = (C1GaugeValueColorFalloff)Enum.Parse(typeof(C1GaugeValueColorFalloff),
                                            valueColorFalloff);
            }
            else
            {
                ValueColorFalloff = C1GaugeValueColorFalloff.Linear;
            }
            // The map is cleared first so that loading replaces its colors instead of appending to
            // them.
            ValueColors.Clear();
            XmlNodeList nodeList = node.SelectNodes("valueColors/valueColor");                
            foreach (XmlNode valueColorNode in nodeList)
            {
                C1GaugeValueColor valueColor = new C1GaugeValueColor();
                // Each color is added to the map before its settings are loaded.
                this.ValueColors.Add(valueColor);
                valueColor.Load(valueColorNode);
            }
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("colorMap");
            XmlUtil.Write(writer, "name", Name, string.Empty);
            GaugeUtil.WriteViewTag(writer, ViewTag);
            if (ValueColorFalloff != C1GaugeValueColorFalloff.Linear)
            {
                writer.WriteAttributeString("valueColorFalloff", ValueColorFalloff.ToString());
            }
            if (ShouldSerializeValueColors())
            {
                writer.WriteStartElement("valueColors");
                foreach (C1GaugeValueColor valueColor in ValueColors)
                {
                    valueColor.Save(writer);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Only updates colors that already exist, matching them by view tag. View nodes with no
        /// matching color are ignored, and no colors are added or removed.
        /// </summary>
        internal void LoadView(XmlNode node)
        {
            string valueColorFalloff = XmlUtil.Read(node, "valueColorFalloff", string.Empty);
            if (valueColorFalloff.Length > 0)
            {
                ValueColorFalloff = (C1GaugeValueColorFalloff)Enum.Parse(typeof(C1GaugeValueColorFalloff),
                                            valueColorFalloff);
            }
            else
            {
                ValueColorFalloff = C1GaugeValueColorFalloff.Linear;
            }
            XmlNodeList nodeList = node.SelectNodes("valueColors/valueColorView");
            foreach (XmlNode valueColorViewNode in nodeList)
            {
                long viewTag = GaugeUtil.ReadViewTag(valueColorViewNode);
                C1GaugeValueColor valueColor = ValueColors.SearchByViewTag(viewTag);
                if (valueColor != null)
                    valueColor.LoadView(valueColorViewNode);
            }
        }

        internal void SaveView(XmlWriter writer)
        {
            writer.WriteStartElement("colorMapView");
            GaugeUtil.WriteViewTag(writer, ViewTag);
            if (ValueColorFalloff != C1GaugeValueColorFalloff.Linear)
            {
                writer.WriteAttributeString("valueColorFalloff", ValueColorFalloff.ToString());
            }
            // The same count check as Save, so a map with no colors writes no valueColors element.
            if (ShouldSerializeValueColors())
            {
                writer.WriteStartElement("valueColors");
                foreach (C1GaugeValueColor valueColor in ValueColors)
                {
                    valueColor.SaveView(writer);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        internal override CommonItem CreateInstance()
		{
			return new CommonColorMap();
		}

		/// <summary>
		/// Clones of the source colors are appended to the colors this map already holds. The
		/// falloff is copied by field, so no redraw is raised. The view tag is not copied, so this
		/// map keeps its own.
		/// </summary>
		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonColorMap src = (CommonColorMap)cbi;
            this._valueColorFalloff = src._valueColorFalloff;
            foreach (C1GaugeValueColor valueColor in src._valueColors)
            {
                this._valueColors.Add((C1GaugeValueColor)((ICloneable)valueColor).Clone());
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets an integer unique view ID.
        /// </summary>
        /// <remarks>
        /// It is generated automatically everytime you add an object to collection,
        /// and can not be changed after that.
        /// </remarks>
        [Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public long ViewTag
        {
            get { return _viewTag; }
            set { _viewTag = value; }
        }

        /// <summary>
        /// Specifies the blending mode for value colors.
        /// </summary>
        [C1Category("ColorMap")]
        [C1Description("CommonColorMap.ValueColorFalloff",
            "Specifies the blending mode for value colors.")]
        [DefaultValue(C1GaugeValueColorFalloff.Linear)]
        public C1GaugeValueColorFalloff ValueColorFalloff
        {
            get { return _valueColorFalloff; }
            set
            {
                if (_valueColorFalloff != value)
                {
                    _valueColorFalloff = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Collection of values with their associated colors.
        /// </summary>
        [C1Category("ColorMap")]
        [C1Description("CommonColorMap.ValueColors", "Collection of values with their associated colors.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ValueColorCollection ValueColors
        {
            get { return this._valueColors; }
        }

        /// <summary>
        /// An empty collection is not serialized.
        /// </summary>
        protected bool ShouldSerializeValueColors()
        {
            return _valueColors.Count > 0;
        }
        #endregion
    }
	#endregion

	#region CommonFilling

	/// <summary>
	/// CommonFilling class represents a logical filling item, for a simple filling item property editing for all gauge elements.
	/// </summary>
	public class CommonFilling : CommonItem
	{
		#region Private members
		/// <summary>
		/// Defaults here are repeated in Load, Save and the DefaultValue attributes.
		/// </summary>
		private double _opacity = 1.0d;
		private double _opacity2 = 1.0d;
		private Color _color = Color.Empty;
		private Color _color2 = Color.Empty;
		private C1GaugeBrushType _brushType = C1GaugeBrushType.SolidColor;
		private Image _textureImage = null;
		private C1GaugeHatchStyle _hatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
		private WrapMode _wrapMode = WrapMode.Tile;
		private bool _swapColors = false;
		#endregion

		#region Methods

		/// <summary>
		/// Every property is reset to its default when its attribute is missing, so loading into a
		/// used instance leaves no old settings behind.
		/// </summary>
		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			string brushType = XmlUtil.Read(node, "brushType", string.Empty);
			if (brushType.Length > 0)
            {
				BrushType = (C1GaugeBrushType)Enum.Parse(typeof(C1GaugeBrushType), brushType);
            }
            else
            { 
                BrushType = C1GaugeBrushType.SolidColor;
            }
            string color = XmlUtil.Read(node, "color", string.Empty);
			if (color.Length > 0)
            {
                Color = GaugeUtil.ParseColor(color);
            }
            else
            {
                ResetColor();
            }
            Opacity = XmlUtil.Read(node, "opacity", 1.0);
            string color2 = XmlUtil.Read(node, "color2", string.Empty);
			if (color2.Length > 0)
            {
                Color2 = GaugeUtil.ParseColor(color2);
            }
            else
            {
                ResetColor2();
            }
            Opacity2 = XmlUtil.Read(node, "opacity2", 1.0);
            SwapColors = XmlUtil.Read(node, "swapColors", false);
            string hatchStyle = XmlUtil.Read(node, "hatchStyle", string.Empty);
			if (hatchStyle.Length > 0)
            {
				HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), hatchStyle);
            }
            else
            { 
                HatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
            }
            string wrapMode = XmlUtil.Read(node, "wrapMode", string.Empty);
			if (wrapMode.Length > 0)
            {
				WrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), wrapMode);
            }
            else
            { 
                WrapMode = WrapMode.Tile;
            }
            TextureImage = XmlUtil.ReadImage(node, "textureImage");
		}

		internal override void Save(XmlWriter writer)
		{
            writer.WriteStartElement("commonFilling");
            XmlUtil.Write(writer, "name", Name, string.Empty);
            if (BrushType != C1GaugeBrushType.SolidColor)
            {
                writer.WriteAttributeString("brushType", BrushType.ToString());
            }
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            XmlUtil.Write(writer, "opacity", Opacity, 1.0);
            if (ShouldSerializeColor2())
            {
                writer.WriteAttributeString("color2", GaugeUtil.FormatColor(Color2));
            }
            XmlUtil.Write(writer, "opacity2", Opacity2, 1.0);
            XmlUtil.Write(writer, "swapColors", SwapColors, false);
            if (HatchStyle != C1GaugeHatchStyle.BackwardDiagonal)
            {
                writer.WriteAttributeString("hatchStyle", HatchStyle.ToString());
            }
            if (WrapMode != WrapMode.Tile)
            {
                writer.WriteAttributeString("wrapMode", WrapMode.ToString());
            }
            XmlUtil.WriteImage(writer, "textureImage", TextureImage);
            writer.WriteEndElement();
        }

		internal override CommonItem CreateInstance()
		{
			return new CommonFilling();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonFilling src = (CommonFilling)cbi;
			this._brushType = src._brushType;
			this._color = src._color;
			this._opacity = src._opacity;
			this._color2 = src._color2;
			this._opacity2 = src._opacity2;
			this._swapColors = src._swapColors;
			this._hatchStyle = src._hatchStyle;
			this._wrapMode = src._wrapMode;
			// The texture image is copied by reference, so both fillings share one Image instance.
			this._textureImage = src._textureImage;
		}

        #endregion

        #region Properties

        /// <summary>
        /// Specifies the type of brush that is used to fill the element.
        /// </summary>
        [C1Category("Filling")]
		[C1Description("CommonFilling.BrushType", "Specifies the type of brush that is used to fill the element.")]
		[DefaultValue(C1GaugeBrushType.SolidColor)]
		public C1GaugeBrushType BrushType
		{
			get { return this._brushType; }
			set
			{
				if (_brushType != value)
				{
					this._brushType = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the Color used to fill the element.
		/// </summary>
		[C1Category("Filling")]
		[C1Description("CommonFilling.Color", "Specifies the Color used to fill the element.")]
		public Color Color
		{
			get { return this._color; }
			set
			{
				if (this._color != value)
				{
					this._color = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies if the Color should be serialized.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			return this.Color != Color.Empty;
		}

		/// <summary>
		/// Resets the Color property to its default value.
		/// </summary>
		protected void ResetColor()
		{
			this.Color = Color.Empty;
		}

		/// <summary>
		/// Specifies the opacity of the first color between 0.0 (completely transparent) and 1.0 (opaque).
		/// </summary>
		[C1Category("Filling")]
		[C1Description("CommonFilling.Opacity", "Specifies the opacity of the first color between 0.0 (completely transparent) and 1.0 (opaque).")]
		[TypeConverter(typeof(System.Windows.Forms.OpacityConverter))]
		[DefaultValue(1.0)]
		public double Opacity
		{
			get { return this._opacity; }
			set 
			{
				// Values outside 0.0 to 1.0 are silently ignored and the previous opacity is kept.
				// This also covers out-of-range values read by Load.
				if (this._opacity != value && value >= 0.0 && value <= 1.0)
				{
					this._opacity = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the second Color that can be used in a gradient or hatch brush.
		/// </summary>
		[C1Category("Filling")]
		[C1Description("CommonFilling.Color2", "Specifies the second Color that can be used in a gradient or hatch brush.")]
		public Color Color2
		{
			get { return this._color2; }
			set
			{
				if (this._color2 != value)
				{
					this._color2 = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies if the Color2 should be serialized.
		/// </summary>
		protected bool ShouldSerializeColor2()
		{
			return this.Color2 != Color.Empty;
		}

		/// <summary>
		/// Resets the Color2 property to its default value.
		/// </summary>
		protected void ResetColor2()
		{
			this.Color2 = Color.Empty;
		}

		/// <summary>
		/// Specifies the opacity of the second color between 0.0 (completely transparent) and 1.0 (opaque).
		/// </summary>
		[C1Category("Filling")]
		[C1Description("CommonFilling.Opacity2", "Specifies the opacity of the second color between 0.0 (completely transparent) and 1.0 (opaque).")]
		[TypeConverter(typeof(System.Windows.Forms.OpacityConverter))]
		[DefaultValue(1.0)]
		public double Opacity2
		{
			get { return this._opacity2; }
			set 
			{
				// Same 0.0 to 1.0 rule as Opacity.
				if (this._opacity2 != value && value >= 0.0 && value <= 1.0)
				{
					this._opacity2 = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates if the Color should be used instead of Color2 and vice versa.
		/// </summary>
		[C1Category("Filling")]
		[C1Description("CommonFilling.SwapColors", "Indicates if the Color should be used instead of Color2 and vice versa.")]
		[DefaultValue(false)]
		public bool SwapColors
		{
			get { return this._swapColors; }
			set 
			{
				if (this._swapColors != value)
				{
					this._swapColors = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// The style of the hatch brush.
		/// </summary>
		[C1Category("Filling")]
		[C1Description("CommonFilling.HatchStyle", "Specifies the style of a hatch brush.")]
		[DefaultValue(C1GaugeHatchStyle.BackwardDiagonal)]
		public C1GaugeHatchStyle HatchStyle
		{
			get { return this._hatchStyle; }
			set 
			{
				if (_hatchStyle != value)
				{
					this._hatchStyle = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// The image in texture brush.
		/// </summary>
		[C1Category("Filling")]
		[C1Description("CommonFilling.TextureImage", "The Image in texture brush.")]
		[DefaultValue(null)]
		public Image TextureImage
		{
			get { return this._textureImage; }
			set {
				if (this._textureImage != value)
				{
					this._textureImage = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// The wrap mode for the texture brush.
		/// </summary>
		[C1Category("Filling")]
		[C1Description("CommonFilling.WrapMode", "Specifies the wrap mode for the texture brush.")]
		[DefaultValue(WrapMode.Tile)]
		public WrapMode WrapMode
		{
			get { return this._wrapMode; }
			set 
			{
				if (_wrapMode != value)
				{
					this._wrapMode = value;
					this.Redraw();
				}
			}
		}

		#endregion
	}
	#endregion

	#region CommonFont

	/// <summary>
	/// CommonFont class represents a logical font, for a simple font property editing for all gauge elements.
	/// </summary>
	public class CommonFont : CommonItem
	{
		#region Private members
		private Font _font;
		/// <summary>
		/// NaN means no scalable size is set.
		/// </summary>
		private double _fontSize = double.NaN;
		private Color _color = Color.Empty;
		#endregion

		#region Methods

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			string color = XmlUtil.Read(node, "color", string.Empty);
			if (color.Length > 0)
            {
                Color = GaugeUtil.ParseColor(color);
            }
            else
            {
                ResetColor();
            }
            string font = XmlUtil.Read(node, "font", string.Empty);
			if (font.Length > 0)
            {
	            TypeConverter fontCnv = TypeDescriptor.GetConverter(typeof(Font));
                // Invariant culture keeps the font string readable regardless of the machine's
                // regional settings. It must match the culture used in Save.
                Font = (Font)fontCnv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, font);
            }
            else
            {
                // A missing font attribute clears the font instead of keeping the previous one.
                Font = null;
            }
            // A missing fontSize attribute loads as NaN, the unset value that Save also leaves
            // out.
            FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
		}

		internal override void Save(XmlWriter writer)
		{
            writer.WriteStartElement("commonFont");
            XmlUtil.Write(writer, "name", Name, string.Empty);
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            if (Font != null)
            {
	            TypeConverter fontCnv = TypeDescriptor.GetConverter(typeof(Font));
                // Written with the invariant culture that Load expects.
                string fontStr = fontCnv.ConvertToString(null,System.Globalization.CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", fontStr);
            }
            XmlUtil.Write(writer, "fontSize", FontSize, double.NaN);
            writer.WriteEndElement();
        }

		internal override CommonItem CreateInstance()
		{
			return new CommonFont();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonFont src = (CommonFont)cbi;
			this._color = src._color;
			// The Font is copied by reference and shared with the source.
			this._font = src._font;
			this._fontSize = src._fontSize;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Specifies the Color used to display text labels.
		/// </summary>
		[C1Category("Font")]
		[C1Description("CommonFont.Color", "Specifies the Color used to display text labels.")]
		public Color Color
		{
			get { return this._color; }
			set
			{
				if (this._color != value)
				{
					this._color = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies if the Color should be serialized.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			return this.Color != Color.Empty;
		}

		/// <summary>
		/// Resets the Color property to its default value.
		/// </summary>
		protected void ResetColor()
		{
			this.Color = Color.Empty;
		}

		/// <summary>
		/// Specifies the font used to display text labels.
		/// </summary>
		[C1Category("Font")]
		[C1Description("CommonFont.Font", "Specifies the font used to display text labels.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public Font Font
		{
			get { return this._font; }
			set {
				if (this._font != value)
				{
					this._font = value;
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Logical value representing the scalable font size.
		/// </summary>
		[C1Category("Font")]
		[C1Description("CommonFont.FontSize", "Logical value representing the scalable font size.")]
		[DefaultValue(double.NaN)]
		public double FontSize
		{
			get { return this._fontSize; }
			set 
			{
				if (this._fontSize != value)
				{
					// Only NaN or a positive size is accepted. Zero and negative values are
					// ignored, and the previous size is kept.
					if (Double.IsNaN(value) || value > 0.0)
					{
						this._fontSize = value;
						this.Redraw();
					}
				}
			}
		}

		#endregion
	}
	#endregion
}
