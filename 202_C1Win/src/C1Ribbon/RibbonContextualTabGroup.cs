/*
 * Keeps its visual state (caption, color, font, fore color, tooltip, clickability, visibility) in
 * an XRibbonContextualTabGroup element and owns a collection of tabs. It attaches to a ribbon
 * control through IRibbonItem.SetOwner or the IRibbonItem.RibbonControl setter, both of which go
 * through SetRibbonControl; that method registers the group with the client designer and passes
 * the control down to the tabs. Visibility changes go through UpdateVisible, which notifies the
 * tabs, shows or hides the element and its tab area, reselects a tab when needed and asks the
 * ribbon to refresh, unless Initializing is true. Load and Save read and write a "tabGroup" XML
 * element whose attributes are followed by nested "tab" elements. Disposal detaches the group from
 * the designer, disposes its tabs and removes it from the ribbon's ContextualTabGroups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;
using System.Drawing.Design;
using C1.Win.C1Ribbon.Design;
using System.Xml;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a contextual tab group in a ribbon which becomes visible under certain conditions.
	/// </summary>
	[
	DesignTimeVisible(false),
    ToolboxItem(false),
    Designer("C1.Win.C1Ribbon.Design.RibbonTabGroupDesigner, C1.Win.C1Ribbon")
	]
	public class RibbonContextualTabGroup : System.ComponentModel.Component, IRibbonItem
	{
		/// <summary>
		/// Backing element for most public properties; it is created in the constructor, so it is
		/// non-null from then on.
		/// </summary>
		private XRibbonContextualTabGroup _xTabGroup;

		/// <summary>
		/// Tabs owned by this group; the collection is created with this group as its owner.
		/// </summary>
		private RibbonTabCollection _tabs;
		/// <summary>
		/// Ribbon control the group is attached to; it stays null until SetRibbonControl runs, and
		/// while it is null Initializing is true, so no ribbon updates are made.
		/// </summary>
		private IRibbonControl _ribbonControl;
		private RibbonTabGroupCollection _ownerCollection;
		private object _tag = null;
		/// <summary>
		/// Set once, at the end of the first Dispose call; after that Initializing is true and
		/// RaiseClick does nothing.
		/// </summary>
		private bool _disposed = false;
		/// <summary>
		/// Guards Detach so that the designer unregistration and tab disposal happen at most once.
		/// </summary>
		private bool _detached = false;
		
		/// <summary>
		/// Creates new <see cref="RibbonContextualTabGroup"/> instance.
		/// </summary>
		public RibbonContextualTabGroup() : this(String.Empty) { }

		/// <summary>
		/// Name used when the component has no Site; the Name setter stores an empty string in
		/// place of null.
		/// </summary>
		private string _name = String.Empty;

		/// <summary>
		/// Creates new <see cref="RibbonContextualTabGroup"/> instance with a specified caption text.
		/// </summary>
		/// <param name="text">The caption text.</param>
		public RibbonContextualTabGroup(string text)
		{
			_tabs = new RibbonTabCollection(this);

			// Must be created before Text is assigned, because the Text setter writes straight to
			// this element.
			_xTabGroup = new XRibbonContextualTabGroup(this);
			Text = text;
		}
		
		/// <summary>
		/// Unregisters the element as a floatie owner from the client designer, if any, then clears
		/// and disposes every tab; later calls do nothing.
		/// </summary>
		internal void Detach()
		{
			if (!_detached)
			{
				if (_ribbonControl != null)
				{
					IRibbonClientDesigner cd = _ribbonControl.ClientDesigner;
					if (cd != null)
					{
						cd.RemoveFloatieOwner(_xTabGroup);
					}
				}

				_tabs.ClearAndDisposeTabs();

				_detached = true;
			}
		}

		/// <summary>
		/// Releases all resources used by this RibbonContextualTabGroup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Detach runs only on explicit disposal, so the finalizer path does not touch the tabs
			// or the designer.
			if (disposing)
			{
				Detach();
			}

			base.Dispose(disposing);

			// Runs once: on explicit disposal it removes this group from the ribbon's
			// ContextualTabGroups, but only when the control is a C1Ribbon and the collection is
			// non-empty.
			if (!_disposed)
			{
				if (disposing)
				{
					if (_ribbonControl is C1Ribbon)
					{
						RibbonTabGroupCollection tgc = ((C1Ribbon)_ribbonControl).ContextualTabGroups;
						if (tgc != null && tgc.Count > 0 )
						{
							tgc.Remove(this);
						}
					}
				}

				_disposed = true;
			}
		}

		internal void InitializeNew()
		{
			// Gives a newly created group the localized default caption.
			Text = Localization.Strings.MiscStrings.TabGroup;
		}

		#region IRibbonItem Members

		bool IRibbonItem.Initializing
		{
			get
			{
				return Initializing;
			}
		}

		string IRibbonItem.Name
		{
			get 
			{
				return Name; 
			}
		}

		IRibbonControl IRibbonItem.RibbonControl
		{
			get
			{
				return _ribbonControl;
			}
			set
			{
				SetRibbonControl(value);
			}
		}

		/// <summary>
		/// A contextual tab group has no parent item, so its own Visible serves as the parent
		/// visibility reported to children.
		/// </summary>
		bool IRibbonItem.ParentVisible
		{
			get 
			{
				return Visible; 
			}
		}

		void IRibbonItem.OnParentVisibleUpdated()
		{
			UpdateVisible();
		}

		IRibbonItem IRibbonItem.Owner
		{
			get
			{
				// The ribbon control itself acts as the owner item; the explicit cast throws
				// InvalidCastException if the control does not implement IRibbonItem.
				return (IRibbonItem)_ribbonControl;
			}
		}

		/// <summary>
		/// A non-null owner attaches the group to the owner's ribbon control; a null owner
		/// unregisters from the designer and clears _ribbonControl, leaving the tabs' own control
		/// untouched. Visibility is then resynchronized either way.
		/// </summary>
		void IRibbonItem.SetOwner(IRibbonItem owner, CollectionBase ownerCollection)
		{
			_ownerCollection = (RibbonTabGroupCollection)ownerCollection;

			if (owner != null)
			{
				SetRibbonControl(owner.RibbonControl);
			}
			else if (_ribbonControl != null)
			{
				IRibbonClientDesigner cd = _ribbonControl.ClientDesigner;
				if (cd != null)
				{
					cd.RemoveFloatieOwner(_xTabGroup);
				}
				_ribbonControl = null;
			}

			UpdateVisible();
		}

		RibbonItemTypeCode IRibbonItem.TypeCode
		{
			get { return RibbonItemTypeCode.ContextualTabGroup; }
		}

		C1.Framework.Element IRibbonItem.ThisElement
		{
			get 
			{ 
				return _xTabGroup;
			}
		}

		string IRibbonItem.TextLabel
		{
			get 
			{
				return Text;
			}
		}

		/// <summary>
		/// Through IRibbonItem the group reports no font and only transparent colors; the public
		/// Font and ForeColor properties are separate from these.
		/// </summary>
		Font IRibbonItem.Font
		{
			get
			{
				return null;
			}
		}

		FontPadding IRibbonItem.FontPadding
		{
			get
			{
				return FontPadding.Inherit;
			}
		}

		Color IRibbonItem.ForeColorDisabled
		{
			get
			{
				return System.Drawing.Color.Transparent;
			}
		}

		Color IRibbonItem.ForeColorInner
		{
			get
			{
				return System.Drawing.Color.Transparent;
			}
		}

		Color IRibbonItem.ForeColorMenuItem
		{
			get
			{ 
				return System.Drawing.Color.Transparent;
			}
		}

		Color IRibbonItem.ForeColorOuter
		{
			get
			{
				return System.Drawing.Color.Transparent;
			}
		}

		Color IRibbonItem.ForeColorTextBox
		{
			get
			{
				return System.Drawing.Color.Transparent;
			}
		}

		/// <summary>
		/// The group exposes no child item lists to the item editors, and no item is valid to add
		/// through them.
		/// </summary>
		RibbonItemCollectionBase IRibbonItem.GetItems(ItemListType listType)
		{
			return null;
		}

		C1.Framework.ElementList IRibbonItem.GetElements(ItemListType listType)
		{
			return null;
		}

		Type[] IRibbonItem.GetEditorNewItemTypes(ItemListType listType)
		{
			return null;
		}

		bool IRibbonItem.IsValidItem(IRibbonItem item, ItemListType listType)
		{
			return false;
		}

		string IRibbonItem.GetEditorCaption(ItemListType listType)
		{
			return null;
		}

		#endregion

		/// <summary>
		/// A null control is ignored, and the same control returns early. When switching controls,
		/// the group unregisters from the old designer before registering with the new one, and the
		/// tabs are updated to the new control.
		/// </summary>
		private void SetRibbonControl(IRibbonControl ribbonControl)
		{
			if (ribbonControl != null)
			{
				if (_ribbonControl != null)
				{
					if (_ribbonControl == ribbonControl)
					{
						return;
					}
					IRibbonClientDesigner cd = _ribbonControl.ClientDesigner;
					if (cd != null)
					{
						cd.RemoveFloatieOwner(_xTabGroup);
					}
				}
				_ribbonControl = ribbonControl;
				IRibbonClientDesigner cd2 = ribbonControl.ClientDesigner;
				if (cd2 != null)
				{
					cd2.AddTabGroupFloatieOwner(this);
				}
				_tabs.SetRibbonControl(_ribbonControl);
			}
		}

		/// <summary>
		/// Missing attributes fall back to defaults: Orange color, null font, Transparent fore
		/// color, clickable and visible true. Enum.Parse throws on an unknown color name.
		/// </summary>
		internal void Load(XmlNode node, IRibbonControl rc)
		{
			Text = XmlUtil.Read(node, "text", String.Empty);

			string tag = XmlUtil.Read(node, "tag", String.Empty);
			if (tag.Length > 0)
			{
				Tag = tag;
			}

			string color = XmlUtil.Read(node, "color", String.Empty);
			if (color.Length > 0)
			{
				Color = (ContextualTabColor)Enum.Parse(typeof(ContextualTabColor), color);
			}
			else
			{
				Color = ContextualTabColor.Orange;
			}

			string font = XmlUtil.Read(node, "font", String.Empty);
			if (font.Length == 0)
			{
				Font = default(Font);
			}
			else
			{
				System.ComponentModel.TypeConverter fc = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font));
				Font = (Font)fc.ConvertFromString(null, CultureInfo.InvariantCulture, font);
			}

			// The hex form written by Save takes priority, with the decimal form as a fallback.
			// For example, opaque red is saved as "FFFF0000", and AllowHexSpecifier parses it to
			// the int -65536, which is the same value as ToArgb.
			string foreColor = XmlUtil.Read(node, "foreColor0x", String.Empty);
			if (foreColor.Length > 0)
			{
				ForeColor = RibbonColorPalette.ColorFromArgb(int.Parse(foreColor, NumberStyles.AllowHexSpecifier));
			}
			else
			{
				foreColor = XmlUtil.Read(node, "foreColor", String.Empty);
				if (foreColor.Length > 0)
				{
					ForeColor = RibbonColorPalette.ColorFromArgb(int.Parse(foreColor));
				}
				else
				{
					ResetForeColor();
				}
			}

			Clickable = XmlUtil.Read(node, "clickable", true);

			Visible = XmlUtil.Read(node, "visible", true);

			ToolTip = XmlUtil.Read(node, "toolTip", String.Empty);

			// Existing tabs are disposed first so that reloading does not add to the tabs already
			// present.
			_tabs.ClearAndDisposeTabs();

			XmlNodeList tabList = node.SelectNodes("tab");
			foreach (XmlNode tabNode in tabList)
			{
				RibbonTab tab = new RibbonTab();
				tab.Name = XmlUtil.Read(tabNode, "id", String.Empty);
				// The tab joins the collection before its own Load runs.
				_tabs.Add(tab);
				tab.Load(tabNode, rc);
			}

			// Raised only after all tabs are loaded, so handlers see the complete group.
			rc.RaiseTabGroupDeserialized(new TabGroupDeserializedEventArgs(this));
		}

		/// <summary>
		/// Only non-default values are written: color is omitted for Orange, font only when
		/// non-null, fore color only when not Transparent and always in hex, and the tag only when
		/// it is a string.
		/// </summary>
		internal void Save(XmlWriter writer)
		{
			writer.WriteStartElement("tabGroup");

			XmlUtil.Write(writer, "id", Name, String.Empty);

			XmlUtil.Write(writer, "text", Text, String.Empty);

			if (Tag is string)
			{
				XmlUtil.Write(writer, "tag", (string)Tag, String.Empty);
			}

			if (Color != ContextualTabColor.Orange)
			{
				writer.WriteAttributeString("color", Color.ToString());
			}

			if (Font != null)
			{
				System.ComponentModel.TypeConverter fc = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font));
				string f = fc.ConvertToString(null, CultureInfo.InvariantCulture, Font);
				writer.WriteAttributeString("font", f);
			}
			
			if (ShouldSerializeForeColor())
			{
				writer.WriteAttributeString("foreColor0x", ForeColor.ToArgb().ToString("X8"));
			}

			XmlUtil.Write(writer, "clickable", Clickable, true);

			XmlUtil.Write(writer, "visible", Visible, true);

			XmlUtil.Write(writer, "toolTip", ToolTip, String.Empty);

			foreach (RibbonTab rt in _tabs)
			{
				rt.Save(writer);
			}

			writer.WriteEndElement();
		}


		/// <summary>
		/// Gets the disposed status of this instance.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool IsDisposed
		{
			get { return _disposed; }
		}

		/// <summary>
		/// Gets or sets the name of the <see cref="RibbonContextualTabGroup"/>.
		/// </summary>
		[
		Browsable(false)
		]
		public string Name
		{
			get
			{
				// A sited component takes its name from the Site, and the stored _name is ignored.
				return Site != null ? Site.Name : _name;
			}
			set
			{
				_name = value != null ? value : String.Empty;
			}
		}

		/// <summary>
		/// Indicates if the Name property should be serialized.
		/// </summary>
		protected bool ShouldSerializeName()
		{
			// Name and ID are serialized exclusively of each other, chosen by the control's
			// PermanentIDs; without a control, Name is the one serialized.
			return _ribbonControl == null || !_ribbonControl.PermanentIDs;
		}

		/// <summary>
		/// Gets or sets the ID (= the name) of the <see cref="RibbonContextualTabGroup"/>.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public string ID
		{
			get 
			{
				// Unlike Name, this returns the stored _name even when the component is sited.
				return _name; 
			}
			set 
			{
				Name = value;
			}
		}

		/// <summary>
		/// Indicates if the ID property should be serialized.
		/// </summary>
		protected bool ShouldSerializeID()
		{
			return _ribbonControl != null && _ribbonControl.PermanentIDs;
		}

		/// <summary>
		/// Gets or sets the caption text for the <see cref="RibbonContextualTabGroup"/>. 
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("RibbonContextualTabGroup.Text", "The caption text for the contextual tab group."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text
		{
			get 
			{ 
				return _xTabGroup.Text; 
			}
			set 
			{ 
				_xTabGroup.Text = value; 
			}
		}

		/// <summary>
		/// Gets or sets the color of the <see cref="RibbonContextualTabGroup"/>.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("RibbonContextualTabGroup.Color", "The color of the contextual tab group."),
		DefaultValue(ContextualTabColor.Orange)
		]
		public ContextualTabColor Color
		{
			get
			{
				// Maps RibbonTabColor to ContextualTabColor one for one; any unlisted value maps
				// to Yellow here and in the setter.
				switch (_xTabGroup.TabColor)
				{
					case RibbonTabColor.Blue  : return ContextualTabColor.Blue;
					case RibbonTabColor.Cyan  : return ContextualTabColor.Cyan;
					case RibbonTabColor.Green : return ContextualTabColor.Green;
					case RibbonTabColor.Orange: return ContextualTabColor.Orange;
					case RibbonTabColor.Red   : return ContextualTabColor.Red;
					case RibbonTabColor.Violet: return ContextualTabColor.Violet;
					default                   : return ContextualTabColor.Yellow;
				}
			}
			set
			{
				RibbonTabColor c;
				switch (value)
				{
					case ContextualTabColor.Blue:   c = RibbonTabColor.Blue;   break;
					case ContextualTabColor.Cyan:   c = RibbonTabColor.Cyan;   break;
					case ContextualTabColor.Green:  c = RibbonTabColor.Green;  break;
					case ContextualTabColor.Orange: c = RibbonTabColor.Orange; break;
					case ContextualTabColor.Red:    c = RibbonTabColor.Red;    break;
					case ContextualTabColor.Violet: c = RibbonTabColor.Violet; break;
					default:                        c = RibbonTabColor.Yellow; break;
				}
				_xTabGroup.TabColor = c;
			}
		}

		/// <summary>
		/// Gets or sets the Font to be used by the <see cref="RibbonContextualTabGroup"/>.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("RibbonContextualTabGroup.Font", "The Font used by the RibbonContextualTabGroup."),
		DefaultValue(null),
		Localizable(true)
		]
		public Font Font
		{
			get
			{
				return _xTabGroup.Font;
			}
			set
			{
				_xTabGroup.Font = value;
			}
		}

		/// <summary>
		/// Gets or sets the Color to be used to display text in the <see cref="RibbonContextualTabGroup"/>.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("RibbonContextualTabGroup.ForeColor", "The Color used to display text in the RibbonContextualTabGroup."),
		]
		public Color ForeColor
		{
			get
			{
				return _xTabGroup.ForeColor;
			}
			set
			{
				_xTabGroup.ForeColor = value;
			}
		}

		/// <summary>
		/// Indicates if the ForeColor property value should be serialized.
		/// </summary>
		protected bool ShouldSerializeForeColor()
		{
			// Transparent stands for "no fore color set", which is why ResetForeColor and the Load
			// fallback both use it.
			return ForeColor != System.Drawing.Color.Transparent;
		}

		/// <summary>
		/// Resets the ForeColor property to its default value.
		/// </summary>
		protected void ResetForeColor()
		{
			ForeColor = System.Drawing.Color.Transparent;
		}

		/// <summary>
		/// Gets or sets user-defined data associated with the <see cref="RibbonContextualTabGroup"/>.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("RibbonContextualTabGroup.Tag", "User-defined data associated with the RibbonContextualTabGroup."),
		DefaultValue(null),
		TypeConverter(typeof(StringConverter))
		]
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		/// <summary>
		/// Gets or sets the ToolTip string.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("RibbonContextualTabGroup.ToolTip", "Gets or sets the ToolTip string."),
		Editor("C1.Win.C1Ribbon.Design.ToolTipEditor, C1.Win.C1Ribbon", typeof(UITypeEditor)),
		DefaultValue(""),
		Localizable(true)
		]
		public string ToolTip
		{
			get
			{
				return _xTabGroup.ToolTipText;
			}
			set
			{
				_xTabGroup.ToolTipText = value;
			}
		}

		/// <summary>
		/// Specifies whether it is allowed to click the caption of this <see cref="RibbonContextualTabGroup"/>.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("RibbonContextualTabGroup.Clickable", "Specifies whether it is allowed to click the caption of this tab group."),
		DefaultValue(true)
		]
		public bool Clickable
		{
			get
			{
				return _xTabGroup.Enabled;
			}
			set
			{
				_xTabGroup.Enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the <see cref="RibbonContextualTabGroup"/> is visible.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("RibbonContextualTabGroup.Visible", "Gets or sets whether the contextual tab group is visible."),
		DefaultValue(true)
		]
		public bool Visible
		{
			get
			{
				return _xTabGroup.VisibleComponent;
			}
			set
			{
				if (Visible != value)
				{
					_xTabGroup.VisibleComponent = value;
					UpdateVisible();
				}				
			}
		}

		/// <summary>
		/// Acts only when the element's Visible differs from VisibleComponent, so repeated calls do
		/// nothing. The tabs are notified before the element and tab area change. Once attached and
		/// not initializing, and while the ribbon is not hidden, showing the group with no tab
		/// selected selects the first visible tab, and hiding it while one of its tabs is checked
		/// moves the selection elsewhere.
		/// </summary>
		private void UpdateVisible()
		{
			bool vi = Visible;
			if (_xTabGroup.Visible != vi)
			{
				_tabs.OnParentVisibleUpdated(); 
				
				_xTabGroup.Visible = vi;
				_xTabGroup.TabArea.Visible = vi;

				if (!Initializing)
				{
					// This cast assumes the attached control is a C1Ribbon.
					C1Ribbon r = (C1Ribbon)_ribbonControl;
					XRibbon xr = r.XRibbon;
					if (!xr.IsHidden)
					{
						if (vi)
						{
							if (xr.SelectedTab == null)
							{
								r.SelectFirstVisibleTab(null);
							}
						}
						else
						{
							// Each tab area child is cast to XRibbonTab; a checked tab is the
							// selected one, which would otherwise stay selected while hidden.
							ElementList el = _xTabGroup.TabArea.Children;
							for (int i = 0; i < el.Count; i++)
							{
								if (((XRibbonTab)el[i]).Checked)
								{
									r.SelectFirstVisibleTab(null);
									break;
								}
							}
						}
					}
					// The ribbon state is refreshed twice, with the two flags swapped between the
					// calls.
					r.UpdateState(false, true);
					r.UpdateState(true, false);
				}
			}
		}

		/// <summary>
		/// Gets the collection of tabs in this <see cref="RibbonContextualTabGroup"/>.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("RibbonContextualTabGroup.Tabs", "Gets the collection of tabs in this RibbonContextualTabGroup."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public RibbonTabCollection Tabs
		{
			get
			{
				return _tabs;
			}
		}

		/// <summary>
		/// Indicates if the Tabs property should be serialized.
		/// </summary>
		protected bool ShouldSerializeTabs()
		{
			return _tabs.Count > 0;
		}

		/// <summary>
		/// Gets the <see cref="C1Ribbon"/> that contains this contextual tab group.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public C1Ribbon Ribbon
		{
			get
			{
				return (C1Ribbon)_ribbonControl;
			}
		}

		/// <summary>
		/// Gets the <see cref="RibbonTabGroupCollection"/> that contains this contextual tab group.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public RibbonTabGroupCollection OwnerCollection
		{
			get
			{
				return _ownerCollection;
			}
		}

		/// <summary>
		/// Occurs when the caption of a <see cref="RibbonContextualTabGroup"/> is clicked.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonContextualTabGroup.Click", "Occurs when the caption of a contextual tab group is clicked.")]
		public event System.EventHandler Click;

		/// <summary>
		/// Raises the Click event.
		/// </summary>
		/// <param name="e"><see cref="System.EventArgs"/> object that contains the event data.</param>
		protected virtual void OnClick(System.EventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		/// <summary>
		/// Does nothing once disposed; otherwise the Click event is raised first, then the
		/// ribbon-level Click, which is only forwarded when the group is attached and not
		/// initializing.
		/// </summary>
		internal void RaiseClick()
		{
			if (!IsDisposed)
			{
				OnClick(System.EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.Click);
			}
		}

		internal XRibbonContextualTabGroup XTabGroup
		{
			get 
			{ 
				return _xTabGroup; 
			}
		}

		internal bool Initializing
		{
			get
			{
				// True when the group is unattached, when its control is initializing, or after
				// disposal; it gates every ribbon update and event forwarding in this class.
				return _ribbonControl == null || _ribbonControl.Initializing || _disposed;
			}
		}

		private void RaiseRibbonEvent(RibbonEventType eventType)
        {
            if (!Initializing)
            {
				_ribbonControl.RaiseRibbonEvent(this, eventType);
            }
        }

		System.ComponentModel.IContainer IRibbonItem.Container
		{
			get
			{
				return this.Container;
			}
		}
	}
}
