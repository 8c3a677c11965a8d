using C1.Win.C1Ribbon;
using System;
using System.Windows.Forms;


namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// RibbonGalleryItem shared class
	/// </summary>
	/// <remarks>
	/// This item intended to be displayed inside a RibbonGallery.
	/// </remarks>
	internal class SharedGalleryItem : SharedGalleryBaseItem
	{
		private bool _verticalLayout = true;

		/// <summary>
		/// This event occurs when item is clicked
		/// </summary>
		internal event EventHandler Click;

		/// <summary>
		/// This event ocurrs when item's context menu is about to display
		/// </summary>
		internal event MouseEventHandler ShowContextMenu;

		/// <summary>
		/// RibbonGalleryItem class constructor
		/// </summary>
		/// <param name="firstElement">Indicates the first Gallery item</param>
		internal SharedGalleryItem(XRibbonGalleryItem firstElement) : base(firstElement)
		{
		}

		/// <summary>
		/// Append a new Gallery item
		/// </summary>
		/// <param name="newElement">Indicates a new Gallery item to append</param>
		/// <exclude/>
		internal override void Append(XRibbonElement newElement)
		{
			((XRibbonGalleryItem)newElement).VerticalLayout = _verticalLayout;

			base.Append(newElement);
		}

		/// <summary>
		/// Gets or set the value indicating that the text should appear below image
		/// </summary>
		internal bool VerticalLayout
		{
			get
			{
				return _verticalLayout;
			}
			set
			{
				// A change is pushed to every copy; assigning the current value does nothing.
				if (_verticalLayout != value)
				{
					_verticalLayout = value;

					foreach (XRibbonGalleryItem xItem in SyncElements)
					{
						xItem.VerticalLayout = value;
					}
				}
			}
		}


		/// <summary>
		/// Gets a reference to Click handler
		/// </summary>
		/// <exclude/>
		internal EventHandler GetClickHandler()
		{
			// Click and ShowContextMenu live here, so the handlers stay the same whichever copy of
			// the item was clicked.
			return Click;
		}

		/// <summary>
		/// Gets a reference to ShowContextMenu handler
		/// </summary>
		/// <exclude/>
		internal MouseEventHandler GetShowContextMenu()
		{
			return ShowContextMenu;
		}
	}
}
