using C1.Win.C1Ribbon;
using System;
using System.Drawing;
using System.Windows.Forms;


namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// RibbonGallery shared class
	/// </summary>
	internal class SharedGallery : SharedDropDown
	{
		private string _text = string.Empty;
		private Size _itemSize = RibbonConst.Gallery_DefaultItemSize;
		private Size _itemSpacing = RibbonConst.Gallery_DefaultItemSpacing;
		private int _visibleItems = 3;
		private int _selectedIndex = -1;
		private bool _gripHandleVisible = true;
		private bool _expanded = true;

		/// <summary>
		/// This event indicates that SelectedIndex is changed
		/// </summary>
		internal event EventHandler SelectedIndexChanged;

		/// <summary>
		/// This event indicates that HighlightedItem is changed
		/// </summary>
		internal event GalleryEventHandler HighlightedItemChanged;

		/// <summary>
		/// SharedGallery class constructor
		/// </summary>
		/// <param name="firstElement">Indicates the first RibbonGallery</param>
		internal SharedGallery(XRibbonGallery firstElement)
			: base(firstElement)
		{
		}

		/// <summary>
		/// Append a new RibbonGallery
		/// </summary>
		/// <param name="newElement">Indicates a new RibbonGallery to append</param>
		/// <exclude/>
		internal override void Append(XRibbonElement newElement)
		{
			// Each setting is copied onto the new gallery before base.Append runs, so a gallery
			// joining later shows the values already in effect for the others.
			XRibbonGallery xGallery = (XRibbonGallery)newElement;

			xGallery.CanAppearExpanded = _expanded;
			xGallery.Text = _text;
			xGallery.ItemSize = _itemSize;
			xGallery.ItemSpacing = _itemSpacing;
			xGallery.VisibleItems = _visibleItems;
			xGallery.GripHandleVisible = _gripHandleVisible;

			base.Append(newElement);
		}

		/// <summary>
		/// Gets or sets a value indicates whether the items are expanded.
		/// </summary>
		internal bool Expanded
		{
			get
			{
				return _expanded;
			}
			set
			{
				if (_expanded != value)
				{
					_expanded = value;

					foreach (XRibbonGallery xGallery in SyncElements)
					{
						xGallery.CanAppearExpanded = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the text assigned to gallery
		/// </summary>
		internal string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					_text = value;

					foreach (XRibbonGallery xGallery in SyncElements)
					{
						xGallery.Text = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the items
		/// </summary>
		internal Size ItemSize
		{
			get
			{
				return _itemSize;
			}
			set
			{
				// The Util.Constraint calls guard the range; 1 to 1000 pixels in each direction,
				// so a zero-width item is refused.
				if (value.Width < 1)
				{
					Util.ConstraintGE("RibbonGallery.ItemSize.Width", value.Width, 1);
				}
				if (value.Height < 1)
				{
					Util.ConstraintGE("RibbonGallery.ItemSize.Height", value.Height, 1);
				}
				if (value.Width > 1000)
				{
					Util.ConstraintLE("RibbonGallery.ItemSize.Width", value.Width, 1000);
				}
				if (value.Height > 1000)
				{
					Util.ConstraintLE("RibbonGallery.ItemSize.Height", value.Height, 1000);
				}

				// The equality check keeps a repeated assignment from pushing the same size to
				// every copy again.
				if (_itemSize != value)
				{

					_itemSize = value;

					foreach (XRibbonGallery xGallery in SyncElements)
					{
						xGallery.ItemSize = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the spacing among items
		/// </summary>
		internal Size ItemSpacing
		{
			get
			{
				return _itemSpacing;
			}
			set
			{
				// Spacing may be zero, unlike ItemSize, but still no more than 1000 pixels.
				if (value.Width < 0)
				{
					Util.ConstraintGE("RibbonGallery.ItemSpacing.Width", value.Width, 0);
				}
				if (value.Height < 0)
				{
					Util.ConstraintGE("RibbonGallery.ItemSpacing.Height", value.Height, 0);
				}
				if (value.Width > 1000)
				{
					Util.ConstraintLE("RibbonGallery.ItemSpacing.Width", value.Width, 1000);
				}
				if (value.Height > 1000)
				{
					Util.ConstraintLE("RibbonGallery.ItemSpacing.Height", value.Height, 1000);
				}

				if (_itemSpacing != value)
				{

					_itemSpacing = value;

					foreach (XRibbonGallery xGallery in SyncElements)
					{
						xGallery.ItemSpacing = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of visible items in the dropped-down section
		/// </summary>
		internal int VisibleItems
		{
			get
			{
				return _visibleItems;
			}
			set
			{
				// Zero or negative counts go to Util.ConstraintPositive; at least one item must
				// stay visible in the drop-down.
				if (value <= 0)
				{
					Util.ConstraintPositive("RibbonGallery.VisibleItems");
				}

				if (_visibleItems != value)
				{

					_visibleItems = value;

					foreach (XRibbonGallery xGallery in SyncElements)
					{
						xGallery.VisibleItems = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a grip that can be used to resize the drop-down portion of
		/// the gallery item
		/// </summary>
		internal bool GripHandleVisible
		{
			get { return _gripHandleVisible; }
			set
			{
				if (_gripHandleVisible != value)
				{

					_gripHandleVisible = value;

					foreach (XRibbonGallery xGallery in SyncElements)
					{
						xGallery.GripHandleVisible = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of selected item
		/// </summary>
		internal int SelectedIndex
		{
			get
			{
				return _selectedIndex;
			}
			set
			{
				// Only a real change is pushed to every copy through SetSelectedIndex.
				if (_selectedIndex != value)
				{
					_selectedIndex = value;

					foreach (XRibbonGallery xGallery in SyncElements)
					{
						xGallery.SetSelectedIndex(value);
					}
				}
				else
				{
					// Setting the same index again does not re-select but still scrolls, so
					// callers can re-assign the index to bring the item into view.
					ScrollToSelectedItem();
				}
			}
		}

		/// <summary>
		/// Scroll gallery to the selected item
		/// </summary>
		internal void ScrollToSelectedItem()
		{
			foreach (XRibbonGallery xGallery in SyncElements)
			{
				// Collapsed galleries are skipped. An expanded one whose host control is missing
				// or hidden cannot scroll yet, so FirstLayout is set and the scroll is left to the
				// next layout.
				if (xGallery.IsExpanded)
				{
					Control hostControl = xGallery.HostControl;
					if (hostControl != null && hostControl.Visible)
					{
						xGallery.ScrollToSelectedItem();
					}
					else
					{
						xGallery.FirstLayout = true;
					}
				}
			}
		}

		/// <summary>
		/// Gets the handler of SelectedIndexChanged event
		/// </summary>
		/// <returns>A reference of the handler of SelectedIndexChanged event</returns>
		/// <exclude/>
		internal EventHandler GetSelectedIndexChangedHandler()
		{
			// Exposes the shared event's delegate so each copy can raise the one handler list.
			return SelectedIndexChanged;
		}

		/// <summary>
		/// Gets the handler of HighlightedItemChanged event
		/// </summary>
		/// <returns>A reference of the handler of HighlightedItemChanged event</returns>
		/// <exclude/>
		internal GalleryEventHandler GetHighlightedItemChangedHandler()
		{
			return HighlightedItemChanged;
		}
	}
}
