using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Provides data for the <see cref="C1Ribbon.RibbonItemAdding"/> event and <see cref="C1Ribbon.RibbonItemRemoving"/> event.
	/// </summary>
	public class RibbonEventArgs : EventArgs
	{
		private RibbonEventType _eventType;
		private Component _item;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.C1Ribbon.RibbonEventArgs"/> class.
		/// </summary>
		/// <param name="item">Item being added or removed.</param>
		/// <param name="eventType">If the item is being added or removed.</param>
		public RibbonEventArgs(Component item, RibbonEventType eventType)
		{
			_eventType = eventType;
			_item = item;
		}

		/// <summary>
		/// Gets the <see cref="C1.Win.C1Ribbon.RibbonEventType"/> that identifies
		/// if the item is being added or removed from it's parents items collection.
		/// </summary>
		public RibbonEventType EventType
		{
			get { return _eventType; }
		}
		/// <summary>
		/// Gets the item being added or removed.
		/// </summary>
		public Component Item
		{
			get { return _item; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1.Win.C1Ribbon.C1Ribbon.CreateControlHostFromXmlNode"/> event.
	/// </summary>
	public class ControlHostFromXmlNodeEventArgs : EventArgs
	{
		private XmlNode _node;
		private RibbonControlHost _controlHost;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.C1Ribbon.ControlHostFromXmlNodeEventArgs"/>
		/// class.
		/// </summary>
		/// <param name="node"></param>
		public ControlHostFromXmlNodeEventArgs(XmlNode node)
		{
			_node = node;
		}

		/// <summary>
		/// Gets the name of the <see cref="System.Xml.XmlNode"/> being tested to see
		/// if the event can assign a <see cref="C1.Win.C1Ribbon.RibbonItem"/> 
		/// to the <see cref="ControlHost"/> property of this event instance.
		/// </summary>
		public string NodeName
		{
			// NodeName reads the stored node directly, so constructing these args with a null node
			// makes this property throw.
			get { return _node.Name; }
		}

		/// <summary>
		/// Gets the <see cref="System.Xml.XmlNode"/> being tested to see
		/// if the event can assign a <see cref="C1.Win.C1Ribbon.RibbonItem"/> 
		/// to the <see cref="ControlHost"/> property of this event instance.
		/// </summary>
		public XmlNode XmlNode
		{
			get { return _node; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.C1Ribbon.RibbonItem"/> being examined 
		/// to see if matches this <see cref="System.Xml.XmlNode"/> type.
		/// </summary>
		/// <remarks>
		/// If this this item matches this node type (that is, this type is the item
		/// that was serialized to this node), then assign this property the item being examined.
		/// </remarks>
		public RibbonControlHost ControlHost
		{
			// This stays null unless a handler assigns it; null means no handler matched this node
			// to a host.
			get { return _controlHost; }
			set { _controlHost = value; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1Ribbon.ItemDeserialized"/> event.
	/// </summary>
	public class ItemDeserializedEventArgs : EventArgs
	{
		private RibbonItem _item;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Ribbon.ItemDeserializedEventArgs"/>
		/// class.
		/// </summary>
		/// <param name="item">The item deserialized.</param>
		public ItemDeserializedEventArgs(RibbonItem item)
		{
			_item = item;
		}

		/// <summary>
		/// Gets the item deserialized.
		/// </summary>
		public RibbonItem Item
		{
			get { return _item; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1Ribbon.GroupDeserialized"/> event.
	/// </summary>
	public class GroupDeserializedEventArgs : EventArgs
	{
		private RibbonGroup _group;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Ribbon.GroupDeserializedEventArgs"/>
		/// class.
		/// </summary>
		/// <param name="group">The group deserialized.</param>
		public GroupDeserializedEventArgs(RibbonGroup group)
		{
			_group = group;
		}

		/// <summary>
		/// Gets the group deserialized.
		/// </summary>
		public RibbonGroup Group
		{
			get { return _group; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1Ribbon.TabDeserialized"/> event.
	/// </summary>
	public class TabDeserializedEventArgs : EventArgs
	{
		private RibbonTab _tab;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Ribbon.TabDeserializedEventArgs"/>
		/// class.
		/// </summary>
		/// <param name="tab">The tab deserialized.</param>
		public TabDeserializedEventArgs(RibbonTab tab)
		{
			_tab = tab;
		}

		/// <summary>
		/// Gets the tab deserialized.
		/// </summary>
		public RibbonTab Tab
		{
			get { return _tab; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1Ribbon.TabGroupDeserialized"/> event.
	/// </summary>
	public class TabGroupDeserializedEventArgs : EventArgs
	{
		private RibbonContextualTabGroup _tabGroup;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Ribbon.TabGroupDeserializedEventArgs"/>
		/// class.
		/// </summary>
		/// <param name="tabGroup">The group deserialized.</param>
		public TabGroupDeserializedEventArgs(RibbonContextualTabGroup tabGroup)
		{
			_tabGroup = tabGroup;
		}

		/// <summary>
		/// Gets the group deserialized.
		/// </summary>
		public RibbonContextualTabGroup TabGroup
		{
			get { return _tabGroup; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1.Win.C1Ribbon.C1Ribbon.GalleryExpandedChanged"/> and <see cref="C1.Win.C1Ribbon.C1Ribbon.GalleryExpandedChanging"/> events.
	/// </summary>
	public class GalleryEventArgs : EventArgs
	{
		private RibbonGalleryItem _item;
		
		/// <summary>
		/// This constructor is internal, so these args are created only within this assembly,
		/// unlike the public constructors on the other event args types.
		/// </summary>
		internal GalleryEventArgs(RibbonGalleryItem item)
		{
			_item = item;
		}
		/// <summary>
		/// Gets the <see cref="C1.Win.C1Ribbon.RibbonGalleryItem"/> being expanded or collapsed.
		/// </summary>
		public RibbonGalleryItem GalleryItem
		{
			get {return _item;}
		}
	}

	/// <summary>
	/// Provides data for the <see cref="ItemMeasure"/> event.
	/// </summary>
	public class MeasureItemEventArgs : EventArgs
	{
		Graphics _g;
		RibbonItem _item;
		int _height;
		int _width;

		internal MeasureItemEventArgs(Graphics g, RibbonItem item, int height, int width)
		{
			_g = g;
			_item = item;
			_height = height;
			_width = width;
		}

		/// <summary>
		/// Gets the owner item's <see cref="System.Drawing.Graphics"/> instance that can be used to 
		/// measure aspects of the owner item.
		/// </summary>
		public Graphics Graphics
		{
			get { return _g; }
		}

		/// <summary>
		/// Gets the item being measured.
		/// </summary>
		public RibbonItem Item
		{
			get { return _item; }
		}

		/// <summary>
		/// Gets or sets the height of the item, as measured.
		/// </summary>
		public int ItemHeight
		{
			// Width and height start as the values the caller measured; a handler overwrites them
			// to give the item its own size.
			get { return _height; }
			set { _height = value; }
		}

		/// <summary>
		/// Gets or sets the width of the item, as measured.
		/// </summary>
		public int ItemWidth
		{
			get { return _width; }
			set { _width = value; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="ItemDraw"/> event.
	/// </summary>
	public class DrawItemEventArgs : EventArgs
	{
		Graphics _g;
		Font _font;
		Color _foreColor;
		RibbonItem _item;
		System.Windows.Forms.DrawItemState _state;
		Rectangle _bounds;

		internal DrawItemEventArgs(Graphics g, Rectangle bounds, Font font, Color foreColor, RibbonItem item, System.Windows.Forms.DrawItemState state)
		{
			_g = g;
			_bounds = bounds;
			_font = font;
			_foreColor = foreColor;
			_item = item;
			_state = state;
		}

		/// <summary>
		/// Gets the size and location of the item to be drawn, in the graphics
		/// page units (pixels).
		/// </summary>
		/// <remarks>
		/// This rectangle includes any assigned borders and padding.
		/// </remarks>
		public Rectangle Bounds
		{
			get { return _bounds; }
		}

		/// <summary>
		/// Gets the font.
		/// </summary>
		public Font Font
		{
			get { return _font; }
		}

		/// <summary>
		/// Gets the foreground color.
		/// </summary>
		public Color ForeColor
		{
			get { return _foreColor; }
		}

		/// <summary>
		/// Gets the graphics instance that should be used to draw the item.
		/// </summary>
		public Graphics Graphics
		{
			get { return _g; }
		}

		/// <summary>
		/// Gets the item to be drawn.
		/// </summary>
		/// <remarks>
		/// Within the event, this returns the non-null instance of the item to be drawn.
		/// </remarks>
		public RibbonItem Item
		{
			get { return _item; }
		}

		/// <summary>
		/// Gets the state.
		/// </summary>
		public System.Windows.Forms.DrawItemState State
		{
			get { return _state; }
		}

		/// <summary>
		/// Draws the item's background by calling the elements RenderContent() method.
		/// </summary>
		/// <remarks>
		/// Language="CS":
		/// <c>
		/// private void c1Ribbon1_ItemDraw(object sender, C1.Win.C1Ribbon.DrawItemEventArgs e)
		/// {
		///		//draw background:
		///		e.DrawBackground();
		///
		///		//draw text:
		///		StringFormat stringFormat = new StringFormat();
		///		stringFormat.Alignment = StringAlignment.Center;
		///		stringFormat.LineAlignment = StringAlignment.Center;
		///
		///		SizeF sz = e.Graphics.MeasureString("hello", e.Font, e.Bounds.Width, stringFormat);
		///		e.Graphics.DrawString("hello", e.Font, new SolidBrush(e.ForeColor), e.Bounds, stringFormat);
		///	}
		/// </c>
		/// 
		/// Language="VB":
		/// <c>
		/// Private Sub c1Ribbon1_ItemDraw(ByVal sender As Object, ByVal e As C1.Win.C1Ribbon.DrawItemEventArgs) Handles c1Ribbon1.ItemDraw
		///		'draw background:
		///		e.DrawBackground()
		///
		///		'draw text:
		///		Dim stringFormat As New StringFormat
		///		stringFormat.Alignment = StringAlignment.Center
		///		stringFormat.LineAlignment = StringAlignment.Center
		///
		///		Dim sz As SizeF = e.Graphics.MeasureString("hello", e.Font, e.Bounds.Width, stringFormat)
		///		e.Graphics.DrawString("hello", e.Font, New SolidBrush(e.ForeColor), e.Bounds, stringFormat)
		///	End Sub
		/// </c>
		/// </remarks>
		public virtual void DrawBackground()
		{
			// Drawing the background uses the first child element's render style, so the item's
			// element must have at least one child; an item without one throws here. The graphics
			// and bounds handed to the event are used as given.
			_item._xElement.RenderContent(_item._xElement.Children[0].RenderStyle, _g, null, _bounds);
		}
	}

	/// <summary>
	/// Provides data for the <see cref="PrepareDateTimeFormat"/> event.
	/// </summary>
	public class PrepareDateTimeFormatEventArgs : EventArgs
	{
		private System.Globalization.DateTimeFormatInfo _dfi;

		internal PrepareDateTimeFormatEventArgs(System.Globalization.DateTimeFormatInfo dfi)
		{
			_dfi = dfi;
		}

		/// <summary>
		/// Gets the <see cref="System.Globalization.DateTimeFormatInfo"/> instance to
		/// be user to format the object.
		/// </summary>
		public System.Globalization.DateTimeFormatInfo DateTimeFormat
		{
			// The format info is handed out by reference, so a handler changes the same instance
			// the caller later uses for formatting.
			get { return _dfi; }
		}
	}


	/// <summary>
	/// Provides data for the <see cref="PrepareNumberFormat"/> event.
	/// </summary>
	public class PrepareNumberFormatEventArgs : EventArgs
	{
		private System.Globalization.NumberFormatInfo _nfi;

		internal PrepareNumberFormatEventArgs(System.Globalization.NumberFormatInfo nfi)
		{
			_nfi = nfi;
		}

		/// <summary>
		/// Gets the <see cref="System.Globalization.NumberFormatInfo"/> instance to
		/// be user to format the object.
		/// </summary>
		public System.Globalization.NumberFormatInfo NumberFormat
		{
			// The format info is handed out by reference, so a handler changes the same instance
			// the caller later uses for formatting.
			get { return _nfi; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1.Win.C1Ribbon.C1Ribbon.QatItemsChanged"/> event.
	/// </summary>
	public class QatItemsChangedEventArgs : EventArgs
	{
		private QatItemAction _action;
		private Component _item;

		internal QatItemsChangedEventArgs(QatItemAction action, Component item)
		{
			_action = action;
			_item = item;
		}

		/// <summary>
		/// Gets the element that indicates if the item was added or removed from the Quick Access
		/// toolbar.
		/// </summary>
		public QatItemAction Action
		{
			get { return _action; }
		}

		/// <summary>
		/// Gets the item added or removed.
		/// </summary>
		public Component Item
		{
			get { return _item; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1SpinButton.SpinClick"/> event.
	/// </summary>
	public class SpinButtonClickEventArgs : EventArgs
	{
		private int _delta;
		/// <summary>
		/// Handled starts false; a handler sets it to tell the raiser the click was dealt with.
		/// </summary>
		private bool _handled;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.C1Ribbon.SpinButtonClickEventArgs"/>
		/// class.
		/// </summary>
		/// <param name="delta"></param>
		public SpinButtonClickEventArgs(int delta)
		{
			// Delta is fixed at construction and has no setter, so a handler can read the step but
			// not change it.
			_delta = delta;
		}

		/// <summary>
		/// Gets the distance and direction the user clicked the button, 
		/// represented as a negative or positive value.
		/// </summary>
		/// <remarks>
		/// Applications should use event this value to increment or decrement their value.
		/// </remarks>
		public int Delta
		{
			get { return _delta; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the click event was handled.
		/// </summary>
		public bool Handled
		{
			get { return _handled; }
			set { _handled = value; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1Ribbon.ShouldDrawFont"/> event.
	/// </summary>
	public class ShouldDrawFontEventArgs : EventArgs
	{
		private System.Drawing.FontFamily _fontFamily;
		/// <summary>
		/// ShouldDraw starts true, so the font is drawn unless a handler sets it to false;
		/// DrawUsingDefaultFont starts as the value the caller passed.
		/// </summary>
		private bool _drawUsingDefaultFont, _shouldDraw = true;

		internal ShouldDrawFontEventArgs(System.Drawing.FontFamily fontFamily, bool drawUsingDefaultFont)
		{
			_fontFamily = fontFamily;
			_drawUsingDefaultFont = drawUsingDefaultFont;
		}

		/// <summary>
		/// Gets the font family to possibly draw.
		/// </summary>
		public System.Drawing.FontFamily FontFamily
		{
			get { return _fontFamily; }
		}
		/// <summary>
		/// Gets the name of the font.
		/// </summary>
		public string FontName
		{
			// FontName reads the family directly, so a null family makes this property throw.
			get { return _fontFamily.Name; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the font should be drawn in the application's
		/// default font.
		/// </summary>
		public bool DrawUsingDefaultFont
		{
			get { return _drawUsingDefaultFont; }
			set { _drawUsingDefaultFont = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the font family should be drawn.
		/// </summary>
		public bool ShouldDraw
		{
			get { return _shouldDraw; }
			set { _shouldDraw = value; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1.Win.C1Ribbon.C1Ribbon.LinkClicked"/> event.
	/// </summary>
	public class ToolTipLinkClickedEventArgs : EventArgs
	{
		private System.Windows.Forms.MouseButtons _button;
		private string _href;
		private string _target;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Ribbon.ToolTipLinkClickedEventArgs"/> class.
		/// </summary>
		/// <param name="button">A <see cref="System.Windows.Forms.MouseButtons"/> value indicating which mouse button was pressed. </param>
		/// <param name="hRef">The link that was clicked. </param>
		/// <param name="target">The window or frame at which to target content.</param>
		public ToolTipLinkClickedEventArgs(System.Windows.Forms.MouseButtons button, string hRef, string target)
		{
			_button = button;
			_href = hRef;
			_target = target;
		}

		/// <summary>
		/// Gets mouse button that was pressed.
		/// </summary>
		public System.Windows.Forms.MouseButtons Button
		{
			get { return _button; }
		}
		/// <summary>
		/// Gets the link that was clicked.
		/// </summary>
		public string HRef
		{
			get { return _href; }
		}
		/// <summary>
		/// Gets the window or frame at which to target content.
		/// </summary>
		public string Target
		{
			get { return _target; }
		}
	}
}
