/*
 * Provides design-time support for C1TileControl. It seeds a new control with a sample template,
 * group and tiles, and tracks which tiles and groups are selected in the designer. It also builds
 * a smart-tag action list whose items change with that selection.
 * SelectionService_SelectionChanged is the hub: it clears the old selection marks, records
 * ActiveTile or ActiveGroup when exactly one tile or group of this control is selected, and adds
 * or revokes the client's standard commands by notification. TileControlActionList takes a
 * snapshot of those two values whenever it builds its items, routes property edits to the tile,
 * the group or the control, and sends its commands back into the designer's private edit, select
 * and XML methods. The two nested converters fill the smart-tag drop-downs for a tile's group and
 * template.
 */
using C1.Win.Design.Protocol.Notifications.Tile;
using C1.Win.Tile.Localization;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using Microsoft.DotNet.DesignTools.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Tile.Design.Server.Designers
{
	internal class C1TileControlDesigner : C1.Win.Design.Server.Designers.Generic.C1ParentControlDesigner, ITileControlDesigner
	{
		#region Properties

		/// <summary>
		/// Gets the TileControl control that this designer designs.
		/// </summary>
		public C1TileControl TileControl
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value that indicates whether automatically displays smart tag when an item is selected 
		/// </summary>
		public bool AutoPopupSmartTag { get; set; } = true;

		#endregion

		#region Initialization

		/// <summary>
		/// Initialzes the designer with the specified component.
		/// </summary>
		/// <param name="component">
		/// The control to associate with the designer.
		/// </param>
		public override void Initialize(IComponent component)
		{
			// The control must be stored before base.Initialize runs, because every later member
			// reads TileControl rather than Component.
			TileControl = (C1TileControl)component;
			base.Initialize(component);

			// Inherited read-only controls and hosts without a selection service get no selection
			// tracking and no link back from the control; Dispose and PreFilterProperties test
			// SelectionService in the same way.
			if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly && SelectionService != null)
			{
				SelectionService.SelectionChanged += SelectionService_SelectionChanged;

				var site = TileControl.Site;
				if (site != null)
				{
					// The host, change service and action UI service stay null when the control
					// has no site or no host, so the ITileControlDesigner getters can return null.
					_designerHost = site.GetService<IDesignerHost>();
					if (_designerHost != null)
					{
						_componentChangeService = _designerHost.GetService<IComponentChangeService>();
						_actionUIService = _designerHost.GetService<DesignerActionUIService>();
					}
				}

				// Links the control back to this designer; Dispose passes null here to undo the
				// link.
				TileControl.SetDesigner(this);
			}
		}

		/// <summary>
		/// Initialize a new component.
		/// </summary>
		/// <param name="defaultValues">Collection of default values.</param>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);

			// Runs only for controls freshly dropped on the form, not for loaded ones, so these
			// defaults do not overwrite saved settings.
			TileControl.AllowChecking = true;

			// normal template
			var normalTemplate = TileControl.DefaultTemplate;
			// The default template gets a single panel aligned middle-right with a 10/6/10/6
			// margin, holding an image element followed by a text element.
			var panel = new PanelElement();
			normalTemplate.Elements.Add(panel);
			panel.Alignment = ContentAlignment.MiddleRight;
			panel.Margin = new Padding(10, 6, 10, 6);
			var image = new ImageElement();
			var text = new TextElement();
			panel.Children.Add(image);
			panel.Children.Add(text);

			// sample group & tiles
			var group = new Group();
			// The group is added to the control before its text is set, and each tile is
			// configured before being added to the group, giving one group with three coloured
			// sample tiles.
			TileControl.Groups.Add(group);
			group.Text = DesignStrings.Group1;

			var tile = new Tile();
			tile.BackColor = Color.LightCoral;
			tile.Text = DesignStrings.Tile1;
			group.Tiles.Add(tile);

			tile = new Tile();
			tile.BackColor = Color.Teal;
			tile.Text = DesignStrings.Tile2;
			group.Tiles.Add(tile);

			tile = new Tile();
			tile.BackColor = Color.SteelBlue;
			tile.Text = DesignStrings.Tile3;
			group.Tiles.Add(tile);
		}

		#endregion

		#region Disposing

		/// <summary>
		/// Releases the resources used by the designer.
		/// </summary>
		/// <param name="disposing">Indicates whether resources must be disposed.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && SelectionService != null)
			{
				// Sends the add-commands notification before unhooking, which is the same state
				// the selection handler leaves when nothing of this control is selected.
				AddStdCommands();

				// Drops references to previously marked tiles and groups without unmarking them,
				// then stops listening for selection changes.
				_selection.Clear();
				SelectionService.SelectionChanged -= SelectionService_SelectionChanged;

				TileControl.SetDesigner(null);
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Designer specific

		/// <summary>
		/// Lists the sited ImageList, templates, groups and tiles so the host treats them as
		/// belonging to this control. A tile is visited only through its group, so a sited tile
		/// inside an unsited group is left out.
		/// </summary>
		public override IReadOnlyCollection<IComponent> AssociatedComponents
		{
			get
			{
				var lst = new List<IComponent>();

				var imageList = TileControl.ImageList;
				if (imageList != null && imageList.Site != null)
				{
					lst.Add(imageList);
				}

				foreach (Template template in TileControl.Templates)
				{
					if (template.Site != null)
					{
						lst.Add(template);
					}
				}

				foreach (Group group in TileControl.Groups)
				{
					if (group.Site != null)
					{
						lst.Add(group);
						foreach (Tile tile in group.Tiles)
						{
							if (tile.Site != null)
							{
								lst.Add(tile);
							}
						}
					}
				}

				// Wrapped in a read-only collection because the property type is
				// IReadOnlyCollection.
				return new System.Collections.ObjectModel.ReadOnlyCollection<IComponent>(lst);
			}
		}

		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties(props);

			if (SelectionService != null)
			{
				// Adds a design-only AutoPopupSmartTag property to the designer itself, with a
				// default of true and hidden from code serialization. It is shown only when
				// selection tracking is active, since the property has no effect otherwise.
				props["AutoPopupSmartTag"] = TypeDescriptor.CreateProperty(GetType(), "AutoPopupSmartTag", typeof(bool),
					CategoryAttribute.Design, DesignOnlyAttribute.Yes,
						new DefaultValueAttribute(true),
						new DescriptionAttribute(DesignStrings.AutoPopupSmartTag),
						new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
			}
		}

		protected override bool GetHitTest(Point point)
		{
			// Returns true whenever the control is set, so every design-time mouse message reaches
			// the mouse overrides below instead of being handled only as a drag or select of the
			// control.
			return TileControl != null || base.GetHitTest(point);
		}

		public override bool CanParent(Control control)
		{
			// Refuses every child control, so nothing can be dropped into the tile control on the
			// design surface.
			return false;
		}

		#endregion

		#region Mouse handling

		protected override void OnMouseDown (MouseEventArgs e)
		{
			// Each mouse override runs the base designer handling first, then forwards the same
			// event to the control through C1TileControlEx so the control can react to design-time
			// clicks and moves.
			base.OnMouseDown(e);
			C1TileControlEx.RaiseMouseDown(TileControl, e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			C1TileControlEx.RaiseMouseDoubleClick(TileControl, e);
		}

		protected override void OnMouseEnter()
		{
			base.OnMouseEnter();
			C1TileControlEx.RaiseMouseEnter(TileControl);
		}

		protected override void OnMouseHover()
		{
			base.OnMouseHover();
			C1TileControlEx.RaiseMouseHover(TileControl);
		}

		protected override void OnMouseLeave()
		{
			base.OnMouseLeave();
			C1TileControlEx.RaiseMouseLeave(TileControl);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			C1TileControlEx.RaiseMouseMove(TileControl, e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			C1TileControlEx.RaiseMouseUp(TileControl, e);
		}

		#endregion

		#region Selection

		/// <summary>
		/// Holds the tiles and groups marked as designer-selected by the last selection change, so
		/// that the next change can unmark them. Only Tile or Group instances may be added, because
		/// the handler casts every non-Tile entry to Group.
		/// </summary>
		List<IComponent> _selection = new();

		/// <summary>
		/// Unmarks the previous selection, then marks the new one. Each SetDesignerSelected result
		/// is OR-ed into refresh so the control repaints at most once, and only when some mark
		/// actually changed.
		/// </summary>
		private void SelectionService_SelectionChanged(object sender, EventArgs e)
		{
			// The smart tag is hidden on every selection change; SelectGroup depends on this and
			// shows it again afterwards.
			_actionUIService.HideUI(TileControl);

			bool refresh = false;

			foreach(var item in _selection)
			{
				if (item is Tile tile)
				{
					refresh |= tile.SetDesignerSelected(false, false);
				}
				else
				{
					var group = (Group)item;
					refresh |= group.SetDesignerSelected(false);
				}
			}
			// ActiveTile and ActiveGroup are cleared first and set again below only for a single
			// selection. For example, selecting two tiles marks both, but both values stay null,
			// so CanShowSmartTag is false.
			ActiveTile = null;
			ActiveGroup = null;
			_selection.Clear();

			var collection = SelectionService.GetSelectedComponents();
			bool forceStdCommands = false;
			foreach (var item in collection)
			{
				Tile tile = null;
				Group group = null;
				if (item is Tile)
				{
					// forceStdCommands is set for any Tile or Group in the selection, before the
					// check that it belongs to this control.
					forceStdCommands = true;
					tile = (Tile)item;
					group = tile.Group;
				}
				else if(item is Group)
				{
					forceStdCommands = true;
					group = (Group)item;
				}
				// A tile is matched through its owning group, so tiles and groups of other tile
				// controls on the same form are ignored.
				if (group != null && group.TileControl == TileControl)
				{
					if(tile != null)
					{
						_selection.Add(tile);
						// With several components selected, every tile is marked with a second
						// argument of false; only a lone selected tile passes !AutomaticLayout and
						// becomes ActiveTile.
						if (collection.Count > 1)
						{
							refresh |= tile.SetDesignerSelected(true, false);
						}
						else
						{
							refresh |= tile.SetDesignerSelected(true, !TileControl.AutomaticLayout);
							ActiveTile = tile; // only one can be selected
						}
					}
					else
					{
						_selection.Add(group);
						refresh |= group.SetDesignerSelected(true);
						// A group becomes ActiveGroup only when it is the sole selected component,
						// mirroring the single-tile rule above.
						if(collection.Count == 1)
						{
							ActiveGroup = group;
						}
					}
				}
			}

			// Revokes the client's standard commands while any tile or group is selected, and
			// restores them otherwise.
			if(forceStdCommands)
			{
				RevokeStdCommands();
			}
			else
			{
				AddStdCommands();
			}
			
			if(refresh)
			{
				TileControl.Invalidate();
			}
		}

		/// <summary>
		/// Sends the "Tile/AddCommands" object notification for this component. It returns quietly
		/// when there is no component, site or notification service; RevokeStdCommands follows the
		/// same pattern with "Tile/RevokeCommands".
		/// </summary>
		private void AddStdCommands()
		{
			if (Component == null)
			{
				return;
			}
			var site = Component.Site;
			if (site == null)
			{
				return;
			}
			var notifyService = site.GetRequiredService<INotificationService>();
			if (notifyService == null)
			{
				return;
			}
			notifyService.SendObjectNotification("Tile/AddCommands", Component, RevokeCommandsNotification.Data.Empty);
		}

		private void RevokeStdCommands()
		{
			if (Component == null)
			{
				return;
			}
			var site = Component.Site;
			if (site == null)
			{
				return;
			}
			var notifyService = site.GetRequiredService<INotificationService>();
			if (notifyService == null)
			{
				return;
			}
			notifyService.SendObjectNotification("Tile/RevokeCommands", Component, RevokeCommandsNotification.Data.Empty);
		}

		/// <summary>
		/// Active tile. Can be null. Used by Smart tag for adding template, Designer Action Panel.
		/// </summary>
		public Tile ActiveTile
		{
			get;
			private set;
		}

		/// <summary>
		/// Active group. Can be null. Used by Designer Action Panel.
		/// </summary>
		public Group ActiveGroup
		{
			get;
			private set;
		}
		#endregion Selection

		#region ITileControlDesigner

		private IComponentChangeService _componentChangeService;
		private IDesignerHost _designerHost;
		private DesignerActionUIService _actionUIService;

		bool ITileControlDesigner.CanShowSmartTag
		{
			get
			{
				// hide smart tag for empty structures hoping that a user will start with ActionList Edit...Collection
				return (ActiveTile != null  || ActiveGroup != null) && AutoPopupSmartTag && _actionUIService != null;
			}
		}

		void ITileControlDesigner.ShowSmartTag()
		{
			_actionUIService.ShowUI(TileControl);
		}

		IComponentChangeService ITileControlDesigner.ChangeService
		{
			get { return _componentChangeService; }
		}

		IDesignerHost ITileControlDesigner.DesignerHost
		{
			get { return _designerHost; }
		}

		void ITileControlDesigner.SelectComponent(Component item)
		{
			// SelectionTypes.Auto lets the selection service decide between replacing and toggling
			// the selection.
			SelectionService.SetSelectedComponents(new Component[] {item}, SelectionTypes.Auto);
		}

		void ITileControlDesigner.ShowContextMenu()
		{
			// Make sure the control itself is selected
			SelectionService.SetSelectedComponents(new IComponent[] { TileControl }, SelectionTypes.Replace);
		}

		void ITileControlDesigner.DoDefaultAction(Tile tile)
		{
			// Hides the smart tag, then asks the host for the tile's own designer and runs its
			// default action.
			_actionUIService.HideUI(TileControl);
			var designer = _designerHost.GetDesigner(tile);
			designer.DoDefaultAction();
		}

		#endregion

		#region DesignerActionList

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// A new collection is built on every read: the base lists plus a new
				// TileControlActionList bound to this designer.
				var designerActionLists = new DesignerActionListCollection();
				designerActionLists.AddRange(base.ActionLists);

				designerActionLists.Add(new TileControlActionList(this));

				return designerActionLists;
			}
		}

		private void SelectGroup()
		{
			if(SelectionService != null && ActiveTile != null)
			{
				var activeGroup = ActiveTile.Group;
				// Replacing the selection raises SelectionChanged, which hides the smart tag and
				// makes this group ActiveGroup because it is the only selected component. ShowUI
				// must come after that call, or the handler would hide the group's smart tag
				// again.
				SelectionService.SetSelectedComponents(new IComponent[] { activeGroup }, SelectionTypes.Replace);
				_actionUIService.ShowUI(TileControl);
				// Scrolls the control so the newly selected group is in view.
				TileControl.ScrollToGroup(activeGroup, false);
			}
		}

		private void SelectControl()
		{
			SelectionService?.SetSelectedComponents(new IComponent[] { TileControl }, SelectionTypes.Replace);
			_actionUIService?.ShowUI(TileControl);
		}

		private void EditTemplateElements()
		{
			if (ActiveTile != null)
			{
				var template = ActiveTile.Template;
				// A tile with no template uses the control's DefaultTemplate, matching the
				// null-means-default convention of TemplateRefConverter.
				if(template == null)
				{
					template = TileControl.DefaultTemplate;
				}
				// The smart tag is hidden before the editor opens; each edit method below does the
				// same.
				_actionUIService?.HideUI(TileControl);
				InvokeComponentPropertyEditor(template, "Elements");
			}
		}

		private void EditSlides()
		{
			if (ActiveTile != null)
			{
				var template = ActiveTile.Template;
				if (template == null)
				{
					template = TileControl.DefaultTemplate;
				}
				_actionUIService?.HideUI(TileControl);
				InvokeComponentPropertyEditor(template, "Slides");
			}
		}

		private void EditTemplates()
		{
			_actionUIService?.HideUI(TileControl);
			InvokePropertyEditor("Templates");
		}

		private void EditDefaultTemplateElements()
		{
			var template = TileControl.DefaultTemplate;
			_actionUIService?.HideUI(TileControl);
			InvokeComponentPropertyEditor(template, "Elements");
		}

		private void EditDefaultTemplateSlides()
		{
			var template = TileControl.DefaultTemplate;
			_actionUIService?.HideUI(TileControl);
			InvokeComponentPropertyEditor(template, "Slides");
		}

		private void EditGroups()
		{
			_actionUIService?.HideUI(TileControl);
			InvokePropertyEditor("Groups");
		}

		private void EditTiles()
		{
			// Works only when a single group is active; otherwise nothing happens.
			var group = ActiveGroup;
			if (group != null)
			{
				_actionUIService?.HideUI(TileControl);
				InvokeComponentPropertyEditor(group, "Tiles");
			}
		}

		private void LoadXml()
		{

			// Unlike the other guards in this method, HideUI runs before the component and site
			// checks.
			_actionUIService?.HideUI(TileControl);
			if (Component == null)
			{
				return;
			}
			var site = Component.Site;
			if (site == null)
			{
				return;
			}
			var notifyService = site.GetRequiredService<INotificationService>();
			if (notifyService == null)
			{
				return;
			}
			// Sends a load-XML object notification carrying the file-name pattern and dialog
			// caption from DesignStrings; the file itself is loaded by LoadXml(string).
			notifyService.SendObjectNotification("GanttView/LoadXml", Component, 
				new LoadXmlNotification.Data(DesignStrings.FileNamePattern, DesignStrings.Actions.LoadFromXMLFile));
		}

		/// <summary>
		/// Loads the given file into the control. Any exception is shown through DisplayError with
		/// its message instead of propagating to the caller.
		/// </summary>
		public void LoadXml(string fileName)
		{
			try
			{
				TileControl.LoadXml(fileName);
			}
			catch (Exception ex)
			{
				DisplayError(ex.Message);
			}
		}

		private void SaveXml()
		{
			_actionUIService?.HideUI(TileControl);
			if (Component == null)
			{
				return;
			}
			var site = Component.Site;
			if (site == null)
			{
				return;
			}
			var notifyService = site.GetRequiredService<INotificationService>();
			if (notifyService == null)
			{
				return;
			}
			// Mirrors LoadXml: sends a save-XML notification with the same file-name pattern and
			// the save caption.
			notifyService.SendObjectNotification("GanttView/SaveXml", Component, 
				new SaveXmlNotification.Data(DesignStrings.FileNamePattern, DesignStrings.Actions.SaveAsXMLFile));
		}

		#endregion DesignerActionList

		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		internal class GroupRefConverter : ReferenceConverter
		{
			/// <summary>
			/// Offers the control's groups as drop-down values for TileControlActionList.TileGroup.
			/// </summary>
			public GroupRefConverter()
				: base(typeof(Group))
			{
			}
			/// <summary>
			/// Returning true here, together with GetProperties, lets the property grid expand the
			/// chosen group and show its properties.
			/// </summary>
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
				return TypeDescriptor.GetProperties(value, attributes);
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				if (context != null && context.Instance != null)
				{
					ArrayList arr = new ArrayList();
					// The context instance is the action list, because TileGroup is a property of
					// TileControlActionList. Any other instance yields an empty list rather than
					// the base reference lookup.
					var list = context.Instance as C1TileControlDesigner.TileControlActionList;
					if (list != null && list.TileControl != null)
					{
						arr.AddRange(list.TileControl.Groups);
					}
					return new StandardValuesCollection(arr);
				}
				return base.GetStandardValues(context);
			}
		}

		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		internal class TemplateRefConverter : ReferenceConverter
		{
			/// <summary>
			/// The localized text used to display the null "default template" value.
			/// </summary>
			static readonly string DefaultTemplateText = DesignStrings.DefaultItem;
			public TemplateRefConverter()
				: base(typeof(Template))
			{
			}

			public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
				// Maps the default-item text, with surrounding spaces trimmed, back to null, so
				// choosing it clears the tile's template. Any other string goes to the base
				// reference lookup.
				if (value is string && ((string)value).Trim() == DefaultTemplateText)
				{
					return null; // default Template
				}
				return base.ConvertFrom(context, culture, value);
			}

			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				// The reverse of ConvertFrom: a null template is displayed as the default-item
				// text.
				if (value == null && destinationType == typeof(string))
				{
					return DefaultTemplateText;
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
				return TypeDescriptor.GetProperties(value, attributes);
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				if (context != null && context.Instance != null)
				{
					ArrayList arr = new ArrayList();
					// Null is listed first, so "default template" always appears at the top of the
					// drop-down, ahead of the control's own templates.
					arr.Add(null); // default Template
					var list = context.Instance as C1TileControlDesigner.TileControlActionList;
					if (list != null && list.TileControl != null)
					{
						arr.AddRange(list.TileControl.Templates);
					}
					return new StandardValuesCollection(arr);
				}
				return base.GetStandardValues(context);
			}
		}

		/// <summary>
		/// Provides a list of user interface editing commands for C1TileControl.
		/// </summary>
		internal class TileControlActionList : DesignerActionList
		{
			/// <summary>
			/// The list reads and writes through this designer; _activeTile and _activeGroup are
			/// snapshots of its selection taken each time the items are rebuilt.
			/// </summary>
			readonly C1TileControlDesigner _designer;
			Tile _activeTile;
			Group _activeGroup;

			public TileControlActionList(C1TileControlDesigner designer)
				: base(designer.Component)
			{
				_designer = designer;
			}

			public C1TileControl TileControl
			{
				get
				{
					return _designer.TileControl;
				}
			}

			/// <summary>
			/// Chooses one of three item sets. A single active tile wins, then a single active
			/// group, and otherwise the control's own items. Every property or method name given to
			/// an item must match a public member of this class, because the items are bound by
			/// name.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				var actionItems = new DesignerActionItemCollection();

				// The properties below read these snapshot fields, not the designer's live values,
				// so they act on whatever was selected when the panel was last built.
				_activeTile = _designer.ActiveTile;
				_activeGroup = _designer.ActiveGroup;
				if (_activeTile != null)
				{
					actionItems.Add(new DesignerActionHeaderItem(string.Format("{0}:", _activeTile.Name), "Header"));
					actionItems.Add(new DesignerActionPropertyItem("Text", DesignStrings.Actions.TileText, "View"));
					actionItems.Add(new DesignerActionPropertyItem("ToolTipText", DesignStrings.Actions.ToolTipText, "View"));
					actionItems.Add(new DesignerActionPropertyItem("TileGroup", DesignStrings.Actions.TileGroup, "View"));
					actionItems.Add(new DesignerActionPropertyItem("TileIndex", DesignStrings.Actions.TileIndex, "View"));
					actionItems.Add(new DesignerActionPropertyItem("HorizontalSize", DesignStrings.Actions.HorizontalSize, "View"));
					actionItems.Add(new DesignerActionPropertyItem("VerticalSize", DesignStrings.Actions.VerticalSize, "View"));
					actionItems.Add(new DesignerActionPropertyItem("Template", DesignStrings.Actions.Template, "View"));
					actionItems.Add(new DesignerActionMethodItem(this, "EditTemplateElements",
						DesignStrings.Actions.EditTemplateElements, "View"));
					actionItems.Add(new DesignerActionMethodItem(this, "EditSlides",
						DesignStrings.Actions.EditSlides, "View"));
					actionItems.Add(new DesignerActionPropertyItem("ShowSlides", DesignStrings.Actions.ShowSlides, "View"));
					actionItems.Add(new DesignerActionMethodItem(this, "SelectGroup", DesignStrings.Actions.SelectGroup, "Design"));
					actionItems.Add(new DesignerActionMethodItem(this, "SelectControl", DesignStrings.Actions.SelectC1TileControl, "Design"));

				}
				else if (_activeGroup != null)
				{
					actionItems.Add(new DesignerActionHeaderItem(string.Format("{0}:", _activeGroup.Name), "Header"));
					actionItems.Add(new DesignerActionPropertyItem("Text", DesignStrings.Actions.GroupText, "View"));
					actionItems.Add(new DesignerActionPropertyItem("GroupIndex", DesignStrings.Actions.GroupIndex, "View"));
					actionItems.Add(new DesignerActionMethodItem(this, "EditTiles",
						DesignStrings.Actions.EditTiles, "View", true));
					actionItems.Add(new DesignerActionMethodItem(this, "SelectControl", DesignStrings.Actions.SelectC1TileControl, "Design"));
				}
				else
				{
					actionItems.Add(new DesignerActionPropertyItem("Text", DesignStrings.Actions.Text, "View"));
					actionItems.Add(new DesignerActionMethodItem(this, "EditTemplates",
						DesignStrings.Actions.EditTemplates, "View", true));
					actionItems.Add(new DesignerActionMethodItem(this, "EditDefaultTemplateElements",
						DesignStrings.Actions.EditDefaultTemplateElements, "View", true));
					actionItems.Add(new DesignerActionMethodItem(this, "EditDefaultTemplateSlides",
						DesignStrings.Actions.EditDefaultTemplateSlides, "View", true));
					actionItems.Add(new DesignerActionMethodItem(this, "EditGroups",
						DesignStrings.Actions.EditGroups, "View", true));
					actionItems.Add(new DesignerActionPropertyItem("AllowChecking", DesignStrings.Actions.AllowChecking, "View"));
					actionItems.Add(new DesignerActionPropertyItem("AllowRearranging", DesignStrings.Actions.AllowRearranging, "View"));
					actionItems.Add(new DesignerActionPropertyItem("AutomaticLayout", DesignStrings.Actions.AutomaticLayout, "View"));
					actionItems.Add(new DesignerActionPropertyItem("PassthroughNavigation", DesignStrings.Actions.PassthroughNavigation, "View"));
					actionItems.Add(new DesignerActionPropertyItem("VerticalOrientation", DesignStrings.Actions.VerticalOrientation, "View"));
					actionItems.Add(new DesignerActionMethodItem(this, "LoadXml", DesignStrings.Actions.LoadFromXMLFile, "XML", true));
					actionItems.Add(new DesignerActionMethodItem(this, "SaveXml", DesignStrings.Actions.SaveAsXMLFile, "XML", true));
					// Dock commands appear only for None, which offers DockInParent, or Fill,
					// which offers UndockInParent; any other dock style shows neither.
					if (TileControl.Dock == DockStyle.None)
					{
						actionItems.Add(new DesignerActionMethodItem(this, "DockInParent", DesignStrings.Actions.DockInParentContainer, "Design"));
					}
					else if (TileControl.Dock == DockStyle.Fill)
					{
						actionItems.Add(new DesignerActionMethodItem(this, "UndockInParent", DesignStrings.Actions.UndockInParentContainer, "Design"));
					}
					actionItems.Add(new DesignerActionPropertyItem("AutoPopupSmartTag", DesignStrings.Actions.AutoPopupSmartTag, "Design"));
				}

				return actionItems;
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public string Text
			{
				// Reads the text of the tile, the group or the control, in that order of priority.
				get
				{
					if (_activeTile != null)
					{
						return _activeTile.Text;
					}
					if(_activeGroup != null)
					{
						return _activeGroup.Text;
					}
					return TileControl.Text;
				}
				set
				{
					object obj;
					if (_activeTile != null)
					{
						obj = _activeTile;
					}
					else if (_activeGroup != null)
					{
						obj = _activeGroup;
					}
					else
					{
						obj = TileControl;
					}
					// Writes through the property descriptor of the chosen object, so the
					// designer's component-change notifications fire for the edit. The write is
					// skipped if that object has no Text property.
					var textProp = TypeDescriptor.GetProperties(obj)["Text"];
					if (textProp != null)
					{
						textProp.SetValue(obj, value);
					}
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public string ToolTipText
			{
				get
				{
					if(_activeTile != null)
					{
						return _activeTile.ToolTipText;
					}
					// With no active tile, the getter shows an empty string and the setter ignores
					// the value.
					return string.Empty;
				}
				set
				{
					if (_activeTile != null)
					{
						var textProp = TypeDescriptor.GetProperties(_activeTile)["ToolTipText"];
						if (textProp != null)
						{
							textProp.SetValue(_activeTile, value);
						}
					}
				}
			}

			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			[TypeConverter(typeof(GroupRefConverter))]
			public Group TileGroup
			{
				get
				{
					if (_activeTile != null)
					{
						return _activeTile.Group;
					}
					return null;
				}
				set
				{
					if (_activeTile != null)
					{
						// Assigns the group directly instead of through a property descriptor.
						// With no active tile the getter returns null and the setter does nothing.
						_activeTile.Group = value;
					}
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public int TileIndex
			{
				get
				{
					if (_activeTile != null)
					{
						// Returns 0 with no active tile; the setter assigns Index directly and
						// does nothing in that case.
						return _activeTile.Index;
					}
					return 0;
				}
				set
				{
					if (_activeTile != null)
					{
						_activeTile.Index = value;
					}
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public int HorizontalSize
			{
				get
				{
					if (_activeTile != null)
					{
						return _activeTile.HorizontalSize;
					}
					return 0;
				}
				set
				{
					if (_activeTile != null)
					{
						var hsizeProp = TypeDescriptor.GetProperties(_activeTile)["HorizontalSize"];
						if (hsizeProp != null)
						{
							// After resizing through the descriptor, the control scrolls to the
							// tile so it stays in view; VerticalSize does the same.
							hsizeProp.SetValue(_activeTile, value);
							TileControl.ScrollToTile(_activeTile, false);
						}
					}
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public int VerticalSize
			{
				get
				{
					if (_activeTile != null)
					{
						return _activeTile.VerticalSize;
					}
					return 0;
				}
				set
				{
					if (_activeTile != null)
					{
						var vsizeProp = TypeDescriptor.GetProperties(_activeTile)["VerticalSize"];
						if (vsizeProp != null)
						{
							vsizeProp.SetValue(_activeTile, value);
							TileControl.ScrollToTile(_activeTile, false);
						}
					}
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			[TypeConverter(typeof(TemplateRefConverter))]
			public Template Template
			{
				get
				{
					if (_activeTile != null)
					{
						// Null here means the tile uses the default template, which
						// TemplateRefConverter displays as the default-item text.
						return _activeTile.Template;
					}
					return null;
				}
				set
				{
					if (_activeTile != null)
					{
						var prop = TypeDescriptor.GetProperties(_activeTile)["Template"];
						if (prop != null)
						{
							prop.SetValue(_activeTile, value);
						}
					}
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void EditTemplateElements()
			{
				_designer.EditTemplateElements();
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void EditSlides()
			{
				_designer.EditSlides();
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public bool ShowSlides
			{
				get
				{
					if (_activeTile != null)
					{
						// Returns false with no active tile; the setter then does nothing.
						return _activeTile.ShowSlides;
					}
					return false;
				}
				set
				{
					if (_activeTile != null)
					{
						var prop = TypeDescriptor.GetProperties(_activeTile)["ShowSlides"];
						if (prop != null)
						{
							prop.SetValue(_activeTile, value);
						}
					}
				}
			}
			/// <summary>
			/// Selects organizer group which contains ActiveTile. Useful for quick navigation in Property Grid.
			/// </summary>
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void SelectGroup()
			{
				_designer.SelectGroup();
			}
			/// <summary>
			/// Selects C1TileControl. Useful for quick navigation in Property Grid.
			/// </summary>
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void SelectControl()
			{
				_designer.SelectControl();
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public int GroupIndex
			{
				get
				{
					if (_activeGroup != null)
					{
						// Returns 0 with no active group; the setter assigns Index directly and
						// does nothing in that case.
						return _activeGroup.Index;
					}
					return 0;
				}
				set
				{
					if (_activeGroup != null)
					{
						_activeGroup.Index = value;
					}
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void EditTiles()
			{
				_designer.EditTiles();
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void EditTemplates()
			{
				_designer.EditTemplates();
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void EditDefaultTemplateElements()
			{
				_designer.EditDefaultTemplateElements();
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void EditDefaultTemplateSlides()
			{
				_designer.EditDefaultTemplateSlides();
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void EditGroups()
			{
				_designer.EditGroups();
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public bool AllowChecking
			{
				get
				{
					return TileControl.AllowChecking;
				}
				set
				{
					// Each control-level property writes through its descriptor so the change is
					// tracked; these items are offered only when no tile or group is active.
					var prop = TypeDescriptor.GetProperties(TileControl)["AllowChecking"];
					if (prop != null)
					{
						prop.SetValue(TileControl, value);
					}
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public bool AllowRearranging
			{
				get
				{
					return TileControl.AllowRearranging;
				}
				set
				{
					var prop = TypeDescriptor.GetProperties(TileControl)["AllowRearranging"];
					if (prop != null)
					{
						prop.SetValue(TileControl, value);
					}
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public bool AutomaticLayout
			{
				get
				{
					return TileControl.AutomaticLayout;
				}
				set
				{
					var prop = TypeDescriptor.GetProperties(TileControl)["AutomaticLayout"];
					if (prop != null)
					{
						prop.SetValue(TileControl, value);
					}
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public bool PassthroughNavigation
			{
				get
				{
					return TileControl.PassthroughNavigation;
				}
				set
				{
					var prop = TypeDescriptor.GetProperties(TileControl)["PassthroughNavigation"];
					if (prop != null)
					{
						prop.SetValue(TileControl, value);
					}
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public bool VerticalOrientation
			{
				get
				{
					// Shown as a check box: true only for the Vertical orientation. Setting true
					// writes Vertical, and false writes Horizontal.
					return TileControl.Orientation == LayoutOrientation.Vertical;
				}
				set
				{
					var prop = TypeDescriptor.GetProperties(TileControl)["Orientation"];
					if (prop != null)
					{
						prop.SetValue(TileControl, value ? LayoutOrientation.Vertical : LayoutOrientation.Horizontal);
					}
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void LoadXml()
			{
				_designer.LoadXml();
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void SaveXml()
			{
				_designer.SaveXml();
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public bool AutoPopupSmartTag
			{
				get
				{
					return _designer.AutoPopupSmartTag;
				}
				set
				{
					// Writes the designer's design-only setting directly. It is read by
					// CanShowSmartTag and is not serialized into code.
					_designer.AutoPopupSmartTag = value;
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void DockInParent()
			{
				var dockProp = TypeDescriptor.GetProperties(TileControl)["Dock"];
				if (dockProp != null)
				{
					// Sets Dock to Fill through the descriptor. The next rebuild of the items then
					// offers UndockInParent instead.
					dockProp.SetValue(TileControl, DockStyle.Fill);
				}
			}
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			public void UndockInParent()
			{
				var dockProp = TypeDescriptor.GetProperties(TileControl)["Dock"];
				if (dockProp != null)
				{
					// Sets Dock back to None, after which DockInParent is offered again.
					dockProp.SetValue(TileControl, DockStyle.None);
				}
			}
		}
	}
}
