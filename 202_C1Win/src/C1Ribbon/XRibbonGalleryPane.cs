/*
 * Builds the drop-down pane of a ribbon gallery: a scrollable item area with a vertical scroll
 * bar, an optional separator and panel of extra items, and an optional resize grip above or below
 * them. Styling arrives by two routes, ApplyStyleSet with a style set or ApplyTheme with a theme.
 * Each assigns styles to the scroll bar parts, restyles gallery and extra items, and hides the
 * extra and grip panels when they are empty or switched off. Layout scrolls the selected item into
 * view once after FirstLayout is set. GalleryGripHandle snapshots form, view and pane sizes at
 * mouse-down and resizes them together while dragging, clamped by MinWidth and MinHeight.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonGalleryPane : XRibbonDropDownPane
	{
		/// <summary>
		/// Owning gallery; Items reads its GalleryPanel children, so the gallery items are not
		/// children of this pane.
		/// </summary>
		XRibbonGallery				_gallery;
		/// <summary>
		/// Arrow elements placed inside the scroll bar line buttons; UpdateStyle tells them apart
		/// by reference to pick the up or down glyph.
		/// </summary>
		ValueElement				_scrollUpArrow;
		ValueElement				_scrollDownArrow;
		ScrollBarPanel				_scrollBarPanel;
		RowPanel					_panelSeparator;
		ColumnPanel					_extraItemPanel;
		RowPanel					_gripPanel;
		GalleryGripHandle			_gripHandle;
		long						_forbidMouseEnterTime;
		/// <summary>
		/// Lower bounds that GalleryGripHandle applies to the view height and width while dragging.
		/// </summary>
		int							_minHeight;
		int							_minWidth;
		/// <summary>
		/// One-shot flag that Layout clears after scrolling the selected item into view.
		/// </summary>
		bool						_firstLayout;
		/// <summary>
		/// Decides the child order, the gripper glyph, the grip styles and the resize cursor.
		/// </summary>
		bool						_gripOnTop;
		
		internal  XRibbonGalleryPane(  XRibbonGallery gallery ) : base ( gallery )
		{
			_gallery = gallery;
			
			_scrollBarPanel = new ScrollBarPanel(); 
			_scrollUpArrow = new ValueElement();
			_scrollDownArrow = new ValueElement();
			_panelSeparator = new RowPanel();
			_extraItemPanel = new ColumnPanel();
			_gripPanel = new RowPanel();
			_gripHandle = new GalleryGripHandle( this );
			_gripPanel.Children.Add( _gripHandle );
			
			// The grip panel is added last, matching the default of _gripOnTop being false; the
			// GripOnTop setter rebuilds this order.
			Children.Add( _scrollBarPanel ); 
			Children.Add( _panelSeparator );
			Children.Add ( _extraItemPanel );
			Children.Add ( _gripPanel );
			
			ScrollBarElement scrollBarV = _scrollBarPanel.ScrollBarVertical;
			scrollBarV.LineUpButton.Children.Add( _scrollUpArrow );
			scrollBarV.LineDownButton.Children.Add( _scrollDownArrow ); 
			// Swaps the theme images of the line buttons and thumb when the scroll bar's hot state
			// changes.
			_scrollBarPanel.ScrollBarVertical.HotChanged += new System.EventHandler( ScrollBarVertical_HotChanged);
		}
		
		internal int MinHeight
		{
			
			get { return _minHeight; }
			set { _minHeight = value; }
		}
		
		internal int MinWidth
		{
			get { return _minWidth; }
			set { _minWidth = value; }
		}
		
		internal ElementList Items
		{
			
			get { return _gallery.GalleryPanel.Children; }
		}

		internal ElementList ExtraItems
		{
			get { return _extraItemPanel.Children; }
		}

		internal ScrollBarPanel ScrollBarPanel
		{
			get { return _scrollBarPanel; }
		}

		internal ScrollablePanel ScrollablePanel
		{
			get { return _scrollBarPanel.ScrollablePanel; }
		}

		internal RowPanel PanelSeparator
		{
			get { return _panelSeparator; }
		}

		internal ColumnPanel ExtraItemPanel
		{
			get { return _extraItemPanel; }
		}

		internal RowPanel GripPanel
		{
			get { return _gripPanel; }
		}
		
		internal XRibbonGallery Gallery
		{
			get { return _gallery; }
		}
		
		internal long ForbidMouseEnterTime
		{
			get { return _forbidMouseEnterTime; }
			set { _forbidMouseEnterTime = value; }
		}
		
		internal bool GripOnTop
		{
			get
			{
				return _gripOnTop;
			}
			set
			{
				// Rebuilds the child list so the grip panel goes first or last, then reapplies the
				// theme because grip glyph, style and cursor depend on the side.
				if ( _gripOnTop != value )
				{
					this.Children.Clear();
					_gripOnTop = value;
					
					if ( value )
					{
						this.Children.Add ( _gripPanel );
						this.Children.Add ( _scrollBarPanel );
						this.Children.Add ( _panelSeparator );
						this.Children.Add ( _extraItemPanel );
					}
					else
					{
						this.Children.Add ( _scrollBarPanel );
						this.Children.Add ( _panelSeparator );
						this.Children.Add ( _extraItemPanel );
						this.Children.Add ( _gripPanel );
					}

					ReapplyTheme();
				}
			}
		}
		
		internal bool FirstLayout
		{
			get { return _firstLayout; }
			set { _firstLayout = value; }
		}

		internal override ArrayList GetAccChildren()
		{
			// The gallery panel is exposed as one accessible child, followed by the extra items
			// that RibbonUtil.EnumAccItems adds.
			ArrayList list = new ArrayList();
			list.Add( _gallery.GalleryPanel );
			RibbonUtil.EnumAccItems(list, GetElements(ItemListType.ExtraItems)); return list;
		}

		internal override ElementList GetElements(ItemListType listType)
		{
			// Any list type other than Items or ExtraItems yields null.
			switch (listType)
			{
				case ItemListType.Items:
					return Items;
				case ItemListType.ExtraItems:
					return ExtraItems;
				default:
					return null;
			}
		}

		/// <summary>
		/// Dynamic style callback: returns true for the five style names handled here and false for
		/// any other name; for a disabled element the style is left untouched but true is still
		/// returned.
		/// </summary>
		protected override bool UpdateStyle( DynamicStyle ds, Element te  )
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;	
			
			switch ( ds.Name )
			{
				case "ScrollArrow" :
					// Any element other than _scrollUpArrow gets the down glyph, so the down arrow
					// needs no check of its own.
					if ( te.IsEnabled )
					{
						// arrow down
						if ( te != _scrollUpArrow )
							ds.BackImage = rs.GlyphSet.GetColored (  StyleGlyph.SlideDownArrow, rs.ColorSet[StyleColor.ScrollBarArrow], ds.RightToLeft );

						// arrow up
						else
							ds.BackImage = rs.GlyphSet.GetColored (  StyleGlyph.SlideUpArrow, rs.ColorSet[StyleColor.ScrollBarArrow], ds.RightToLeft );
					}
				
					return true;

				case "ScrollBarButton" :
					if ( te.IsEnabled )
					{
						ds.Border = Util.ThickScale( 1 );
						StyleColor border;
						
						// Pressed takes priority over hot, which takes priority over the normal
						// state, for both border and fill.
						if ( te.IsPressed )
						{
							border = StyleColor.ScrollBarButtonPressedBorder;
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider( StyleBrush.ScrollBarButtonPressed);
						}
						else
						{
							if ( te.IsHot )
							{
								border = StyleColor.ScrollBarButtonHotBorder;
								ds.BackBrushProvider = rs.BrushSet.GetBrushProvider( StyleBrush.ScrollBarButtonHot );
							}
							else
							{
								border = StyleColor.ScrollBarButtonBorder;
								ds.BackBrushProvider = rs.BrushSet.GetBrushProvider( StyleBrush.ScrollBarButton );
							}
						}

						ds.BorderBrush = rs.ColorSet.GetBrush( border );
					}
				
					return true;

				case "ScrollBarThumb":
					if ( te.IsEnabled )
					{
						ds.Border = Util.ThickScale( 1 );
						StyleColor border;

						if ( te.IsPressed )
						{
							border = StyleColor.ScrollBarThumbPressedBorder;
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider( StyleBrush.ScrollBarThumbPressed);
						}
						else
						{
							if ( te.IsHot )
							{
								border = StyleColor.ScrollBarThumbHotBorder;
								ds.BackBrushProvider = rs.BrushSet.GetBrushProvider( StyleBrush.ScrollBarThumbHot );
							}
							else
							{
								border = StyleColor.ScrollBarThumbBorder;
								ds.BackBrushProvider = rs.BrushSet.GetBrushProvider( StyleBrush.ScrollBarThumb);
							}
						}

						ds.BorderBrush = rs.ColorSet.GetBrush( border );
					}
				
					return true;

				case "ScrollBarPage" :
					// The track fill is set only while the thumb is enabled.
					if ( _scrollBarPanel.ScrollBarVertical.Thumb.IsEnabled ) 
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider( StyleBrush.ScrollBarTrack );

					return true;
				case "GripHandle" :
					// The gripper glyph follows the grip side, matching the cursor chosen in
					// ApplyStyleSet.
					ds.BackImage = rs.GlyphSet.GetColored ( _gripOnTop ? StyleGlyph.GalleryTopGripper : StyleGlyph.GalleryBottomGripper, rs.ColorSet[StyleColor.GalleryResizeGripper], ds.RightToLeft );
					return true;
			}

			return false;
		}

		internal override void ApplyStyleSet( XStyleSet xss )
		{
			RibbonStyle rs = xss.RibbonStyle;
			
			Style = xss[XDropDownStyles.Panel];
			_scrollBarPanel.Style = xss[XDropDownStyles.Panel];

			ScrollBarElement scrollBarV = _scrollBarPanel.ScrollBarVertical;
			scrollBarV.ProportionalThumb = true;
			scrollBarV.Style = xss[XDropDownStyles.ScrollBar];
			_scrollUpArrow.Style = xss[XDropDownStyles.ScrollArrow];
			_scrollDownArrow.Style = xss[XDropDownStyles.ScrollArrow];

			scrollBarV.LineUpButton.Style = xss[XDropDownStyles.ScrollBarButton];
			scrollBarV.LineDownButton.Style = xss[XDropDownStyles.ScrollBarButton];
			scrollBarV.PageUpButton.Style = xss[XDropDownStyles.ScrollBarPage];
			scrollBarV.PageDownButton.Style = xss[XDropDownStyles.ScrollBarPage];
			scrollBarV.Thumb.Style = xss[XDropDownStyles.ScrollBarThumb];
			// Clears any thumb gripper image; in the themed path Layout sets it again based on
			// thumb height.
			scrollBarV.Thumb.Image = null;

			foreach ( Object o in Items )
			{
				XRibbonElement xe = o as XRibbonElement;
				
				if ( xe != null )
				{
					xe.ApplyStyleSet( xss );
				}
			}
			
			// With no extra items both the extra panel and its separator are hidden, so no empty
			// strip shows below the gallery.
			if ( !_extraItemPanel.HasChildren )
			{
				_extraItemPanel.Visible = false;
				_panelSeparator.Visible = false;
			}

			else
			{
				_extraItemPanel.Style = xss[XDropDownStyles.Panel];
				_extraItemPanel.Visible = true;
				_panelSeparator.Style = xss[XDropDownStyles.PanelSeparator];
				_panelSeparator.Height = Util.Scale( 3 );
				_panelSeparator.Visible = true;
				
				foreach ( Object o in ExtraItems )
				{
					XRibbonElement xe = o as XRibbonElement;

					if ( xe != null )
					{
						xe.ApplyStyleSet( xss );
					}
				}
			}
			
			if ( !_gallery.GripHandleVisible )
			{
				_gripPanel.Visible = false;
			}
			else
			{
				// The cloned style gets a per-pane cursor without changing the entry held by the
				// style set.
				_gripHandle.Style = xss[ XGalleryStyles.GripHandle ].Clone();
				Size handle_size;
				
				if ( _gripOnTop )
				{
					_gripPanel.Style = xss[ XGalleryStyles.TopGripPanel ];
					// A top grip uses the NE-SW cursor in left-to-right layout and NW-SE in
					// right-to-left; a bottom grip uses the reverse pairing.
					_gripHandle.Style.Cursor = RightToLeft ? Cursors.SizeNWSE : Cursors.SizeNESW;
					handle_size = rs.GlyphSet.GetSize ( StyleGlyph.GalleryTopGripper );
				}
				else
				{
					_gripPanel.Style = xss[ XGalleryStyles.GripPanel ];
					_gripHandle.Style.Cursor = RightToLeft ? Cursors.SizeNESW : Cursors.SizeNWSE;
					handle_size = rs.GlyphSet.GetSize ( StyleGlyph.GalleryBottomGripper );
				}
				
				// The handle is the gripper glyph size grown by the style's own insets.
				_gripHandle.Size = _gripHandle.Style.Inflate ( handle_size );
				_gripPanel.Height = -1;
				_gripPanel.Visible = true;
			}
		}

		internal override void ApplyTheme( RibbonTheme theme )
		{
			// A clone of the menu style takes the host view's font without altering the theme's
			// shared style.
			Style style = theme [ DropDownStyles.Menu ].Clone();
			
			XView view = HostControl as XView;
			if( view != null )
			{
				style.Font = view.Font;
			}

			base.Style = style;

			_scrollBarPanel.Style = theme[ DropDownStyles.ScrollBarPanel ];
			ScrollBarElement scrollBarV = _scrollBarPanel.ScrollBarVertical;
			scrollBarV.ProportionalThumb = true;
			scrollBarV.Style = null;

			_scrollUpArrow.Style = theme[ DropDownStyles.ScrollArrowUp ];
			// Arrow sizes come from the scaled size of each style's back image.
			_scrollUpArrow.Size = Util.SizeScale( _scrollUpArrow.Style.BackImage.Size );
			_scrollDownArrow.Style = theme[ DropDownStyles.ScrollArrowDown ];
			_scrollDownArrow.Size = Util.SizeScale( _scrollDownArrow.Style.BackImage.Size );

			style = theme[ DropDownStyles.ScrollBarButton ];
			// Each line button and the thumb get their own clone because
			// ScrollBarVertical_HotChanged writes BackImage on these styles; the page styles are
			// not changed there and stay shared.
			scrollBarV.LineUpButton.Style = style.Clone();
			scrollBarV.LineDownButton.Style = style.Clone();

			style = theme[ DropDownStyles.ScrollBarPage ];
			scrollBarV.PageUpButton.Style = style;
			scrollBarV.PageDownButton.Style = style;

			scrollBarV.Thumb.Style = theme[ DropDownStyles.ScrollBarThumb ].Clone();

			foreach ( Object o in Items )
			{
				XRibbonGalleryItem i = o as XRibbonGalleryItem;
				// Each gallery item is told whether it is the gallery's selected item.
				if ( i != null )  i.ApplyThemeInner( theme, i == _gallery.SelectedItem, true );
			}

			if ( !_extraItemPanel.HasChildren )
			{
				_extraItemPanel.Visible = false;
				_panelSeparator.Visible = false;
			}

			else
			{
				_extraItemPanel.Style = theme[ DropDownStyles.Menu ];
				_extraItemPanel.Visible = true;
				_panelSeparator.Style = theme[ DropDownStyles.PopupPanelSeparator ];
				// The separator is as tall as its back image, taken here without scaling, unlike
				// the grip panel height below.
				_panelSeparator.Height = _panelSeparator.Style.BackImage.Height;
				_panelSeparator.Visible = true;

				foreach ( Object o in ExtraItems )
				{
					XRibbonElement i = o as XRibbonElement;

					if ( i != null )
					{	
						i.ApplyTheme( theme );
					}
				}
			}

			if ( !_gallery.GripHandleVisible )
			{
				_gripPanel.Visible = false;
			}
			else
			{
				if ( _gripOnTop )
				{
					_gripPanel.Style = theme[ GalleryStyles.GalleryGripPanelTop ];
					_gripHandle.Style = theme[ GalleryStyles.GalleryGripHandleTop ];

					// The theme style is cloned before its cursor is changed to the right-to-left
					// diagonal.
					if ( RightToLeft )
					{
						_gripHandle.Style = _gripHandle.Style.Clone();
						_gripHandle.Style.Cursor = Cursors.SizeNWSE;
					}
				}
				else
				{
					_gripPanel.Style = theme[ GalleryStyles.GalleryGripPanelBottom ];
					_gripHandle.Style = theme[ GalleryStyles.GalleryGripHandleBottom ];

					if ( RightToLeft )
					{
						_gripHandle.Style = _gripHandle.Style.Clone();
						_gripHandle.Style.Cursor = Cursors.SizeNESW;
					}
				}

				_gripPanel.Height = Util.Scale( _gripPanel.Style.BackImage.Height );
				_gripHandle.Size = Util.SizeScale( _gripHandle.Style.BackImage.Size );
				_gripPanel.Visible = true;
			}
		}

		public override void Layout(Graphics g)
		{
			// The base layout runs first so sizes are known before scrolling to the selected item.
			base.Layout (g);
			if( _firstLayout )
			{
				_firstLayout = false;
				if( _gallery.SelectedItem != null )
				{
					ScrollablePanel.ScrollIntoView( _gallery.SelectedItem );
				}
			}
			
			ScrollBarElement e = _scrollBarPanel.ScrollBarVertical;

			// With a custom style the arrows fill their line buttons; otherwise the thumb gripper
			// image depends on thumb height.
			if( CustomStyle )
			{
				_scrollUpArrow.Size = e.LineUpButton.Size;
				_scrollDownArrow.Size = e.LineDownButton.Size;
			}
			else
			{
				ScrollBarElement.ScrollBarThumb t = e.Thumb;
				
				// For Thumb
				if ( t.Height >= Util.Scale ( 12 ) )
				{
					RibbonTheme theme = OwnerDropDown.RibbonItem.RibbonControl.Theme;

					t.Image = theme.ThumbGripperNormal;
				}
				else
				{
					t.Image = null;
				}
			}
		}

		void ScrollBarVertical_HotChanged(object sender, EventArgs e)
		{
			// Applies only in the themed path, where ApplyTheme gave these parts their own cloned
			// styles.
			if( !CustomStyle )
			{
				ScrollBarElement b = _scrollBarPanel.ScrollBarVertical;
				Style style1 = b.LineUpButton.Style;
				Style style2 = b.LineDownButton.Style;
				Style style3 = b.Thumb.Style;

				// Nothing changes unless all three styles exist.
				if( style1 != null && style2 != null && style3 != null )
				{
					RibbonTheme theme = OwnerDropDown.RibbonItem.RibbonControl.Theme;
					
					if( b.IsHot )
					{
						style1.BackImage = theme.ScrollBarButtonHot;
						style2.BackImage = theme.ScrollBarButtonHot;
						style3.BackImage = theme.ScrollBarThumbHot;
					}
					else
					{
						style1.BackImage = theme.ScrollBarButtonNormal;
						style2.BackImage = theme.ScrollBarButtonNormal;
						style3.BackImage = theme.ScrollBarThumbNormal;
					}
					
					// Repaints the scroll bar so the new images show at once.
					b.Invalidate();
				}
			}
		}
	}

	/// <summary>
	/// Resize grip of the gallery pane; fields hold a snapshot taken at mouse-down, against which
	/// each mouse move is applied as an offset.
	/// </summary>
	internal class GalleryGripHandle : RowPanel 
	{
		XRibbonGalleryPane	_pane;
		Point				_pt;
		int					_form_top;
		int					_form_left;
		int					_form_h;
		int					_form_w;
		int					_xView_h;
		int					_xView_w;
		int					_pane_h;
		int					_pane_w;
		int					_content_w;
		/// <summary>
		/// True between a left-button press that found both popup form and view, and the matching
		/// release or capture loss.
		/// </summary>
		bool				_resizeMode;

		internal GalleryGripHandle( XRibbonGalleryPane pane )
		{
			_pane = pane;
			HitTestable = true;
		}

		public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown (e);
			
			if ( e.Button == MouseButtons.Left )
			{
				BasePopupForm form = _pane.OwnerDropDown.PopupForm;
				XView view = _pane.HostControl as XView;
				
				if ( form != null && view != null )
				{
					// Clears the form region so the resized form is not clipped to its old shape;
					// CutOffCorners on release reshapes it.
					form.Region = null;
					// The start point is kept in screen coordinates because a top grip moves the
					// form during the drag, which would shift view-relative coordinates.
					_pt = view.PointToScreen( e.Location);
					
					_form_top = form.Top;
					_form_left = form.Left;
					_form_h = form.Height;
					_form_w = form.Width;

					_xView_h = view.Height;
					_xView_w = view.Width;

					_pane_h = _pane.ScrollBarPanel.Height;
					_pane_w = _pane.ScrollBarPanel.Width;

					_content_w = _pane.ScrollBarPanel.ContentElement.Width;

					form.InternalResizing = true;

					_resizeMode = true;
				}
			}
		}

		public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp (e);
			if ( e.Button == MouseButtons.Left )
			{
				BasePopupForm form = _pane.OwnerDropDown.PopupForm;
				
				if ( form != null)  
				{ 
					form.InternalResizing = false; 
					form.CutOffCorners();
				}
				
				_resizeMode = false;
			}
		}

		public override void OnMouseLostCapture(MouseEventArgs e)
		{
			// Losing capture ends the resize as a left-button release would, provided the event
			// reports the left button.
			OnMouseUp( e );
		}

		public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove (e);
			
			if ( _resizeMode )
			{
				BasePopupForm form = _pane.OwnerDropDown.PopupForm;
				XView view = _pane.HostControl as XView;
				
				if ( form != null && view != null)
				{
					// left-right
					bool rtl = _pane.OwnerDropDown.Rtl;
					
					Point pt = view.PointToScreen( e.Location);
					// Offsets are measured from the mouse-down point against the snapshot, not
					// accumulated per move.
					int plus_x = pt.X - _pt.X;
					int plus_y = pt.Y - _pt.Y;

					// In right-to-left layout the x offset is negated so dragging left widens the
					// pane.
					if ( rtl )
						plus_x = - plus_x;

					// Clamps width, e.g. view width 300, MinWidth 200, offset -150 gives 150, so
					// the offset becomes -100 and the width 200.
					if ( _xView_w + plus_x < _pane.MinWidth )
						plus_x = _pane.MinWidth - _xView_w;
					
					// top-down
					if ( _pane.GripOnTop )
					{
						// top-down
						if ( _xView_h - plus_y < _pane.MinHeight )
							plus_y = _xView_h - _pane.MinHeight;
						
						// The top edge moves by the offset while height shrinks by it, keeping the
						// bottom edge fixed; left-to-right leaves X alone, right-to-left also
						// moves it so the right edge stays put.
						if ( !rtl )
							form.SetBounds( 0, _form_top + plus_y, _form_w + plus_x, _form_h - plus_y, BoundsSpecified.Y | BoundsSpecified.Width | BoundsSpecified.Height );
						else
							form.SetBounds( _form_left - plus_x, _form_top + plus_y, _form_w + plus_x, _form_h - plus_y, BoundsSpecified.All );
						
						view.Size = new Size( _xView_w + plus_x, _xView_h - plus_y );
						_pane.ScrollBarPanel.Height = _pane_h - plus_y;
					}
					else
					{
						// Bottom grip: height grows with the offset and is clamped the same way,
						// e.g. view height 250, MinHeight 100, offset -200 becomes -150.
						if ( _xView_h + plus_y < _pane.MinHeight )
							plus_y = _pane.MinHeight - _xView_h;
						
						if ( rtl )
							form.Left = _form_left - plus_x;

						form.Size = new Size( _form_w + plus_x, _form_h + plus_y );
						view.Size = new Size( _xView_w + plus_x, _xView_h + plus_y );
						_pane.ScrollBarPanel.Height = _pane_h + plus_y;
					}

					// Width changes apply to the scroll bar panel and its content element by the
					// same clamped offset.
					_pane.ScrollBarPanel.Width = _pane_w + plus_x;
					_pane.ScrollBarPanel.ContentElement.Width = _content_w + plus_x;
					
					_pane.Width = - 1;
				}
			}
		}
	}
}
