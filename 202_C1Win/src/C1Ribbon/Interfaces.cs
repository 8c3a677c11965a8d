using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.SuperTooltip;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Provides an interface which is used by RibbonDesigner to get information
	/// for menu designer about associated items with current Ribbon
	/// </summary>
	internal interface IRibbonClientDesigner
	{
		/// <summary>
		/// Gets a value indicating whether the ribbon is the initialization stage.
		/// </summary>
		bool Initialized { get;}

		/// <summary>
		/// Gets a value indicating whether any undo changes are occuring.
		/// </summary>
		bool UndoInProgress{ get;}

		/// <summary>
		/// Gets a component change service.
		/// </summary>
		IComponentChangeService ChangeService{ get;}

		/// <summary>
		/// Gets a component designer host.
		/// </summary>
		IDesignerHost DesignerHost{ get;}

		/// <summary>
		/// Gets a selection service.
		/// </summary>
		ISelectionService SelectionService{ get;}

		/// <summary>
		/// Prepares when a component changes.
		/// </summary>
		/// <param name="component">The component change.</param>
		/// <param name="pd">The property descriptor</param>
		bool Changing(Component component, PropertyDescriptor pd);

		/// <summary>
		/// Invokes after a component change.
		/// </summary>
		/// <param name="component">The component that is changing.</param>
		/// <param name="pd">The property descriptor </param>
		void Changed(Component component, PropertyDescriptor pd);

		/// <summary>
		/// Reset glyphs if mouse is not over The Ribbon.
		/// </summary>
		void ResetGlyphsIfNotHovered();

		/// <summary>
		/// Removes the item from QatItems collection.
		/// </summary>
		/// <param name="item">The item to remove.</param>
        void DeselectQatItem(Object item);

		/// <summary>
		/// Invalidates Designer's special adornments.
		/// </summary>
		/// <param name="group"></param>
		void SmartClear(RibbonGroup group);

		/// <summary>
		/// Invalidates Designer's special adornments.
		/// </summary>
		/// <param name="tab"></param>
		void SmartClear(RibbonTab tab);

		/// <summary>
		/// Invalidates Designer's special adornments.
		/// </summary>
		/// <param name="tabGroup"></param>
		void SmartClear(RibbonContextualTabGroup tabGroup);

		/// <summary>
		/// Invalidates Designer's special adornments.
		/// </summary>
		void ClearFloatieOwners();

		/// <summary>
		/// Adds RibbonQat into floatie owners collection.
		/// </summary>
		/// <param name="qat"></param>
		void AddQatFloatieOwner(RibbonQat qat);

		/// <summary>
		/// Adds RibbonTopToolBar into floatie owners collection.
		/// </summary>
		/// <param name="topToolBar"></param>
		void AddTopToolBarFloatieOwner(RibbonTopToolBar topToolBar);

		/// <summary>
		/// Adds RibbonBottomToolBar into floatie owners collection.
		/// </summary>
		/// <param name="bottomToolBar"></param>
		void AddBottomToolBarFloatieOwner(RibbonBottomToolBar bottomToolBar);

		/// <summary>
		/// Adds RibbonConfigToolBar into floatie owners collection.
		/// </summary>
		/// <param name="configToolBar"></param>
		void AddConfigToolBarFloatieOwner(RibbonConfigToolBar configToolBar);

		/// <summary>
		/// Adds RibbonApplicationMenu into floatie owners collection.
		/// </summary>
		/// <param name="appMenu"></param>
		void AddAppMenuFloatieOwner(RibbonApplicationMenu appMenu);

		/// <summary>
		/// Adds a status bar pane into floatie owners collection.
		/// </summary>
		/// <param name="isRightPane">True for the right pane, false for the left pane.</param>
		void AddStatusBarPaneFloatieOwner(bool isRightPane);

		/// <summary>
		/// Add C1RibbonTabGroup into floatie owners collection.
		/// </summary>
		/// <param name="tabGroup">The group.</param>
		void AddTabGroupFloatieOwner(RibbonContextualTabGroup tabGroup);

		/// <summary>
		/// Add C1RibbonTab into floatie owners collection.
		/// </summary>
		/// <param name="tab">The tab.</param>
		void AddTabFloatieOwner(RibbonTab tab);

		/// <summary>
		/// Add C1RibbonGroup into floatie owners collection.
		/// </summary>
		/// <param name="group">The group.</param>
		void AddGroupFloatieOwner(RibbonGroup group);

		/// <summary>
		/// Add C1RibbonBaseItem into floatie owners collection.
		/// </summary>
		/// <param name="item">The base item.</param>
		void AddItemFloatieOwner(RibbonItem item);

		/// <summary>
		/// Removes a specified element from floatie owners collection.
		/// </summary>
		/// <param name="element">The element to remove.</param>
		void RemoveFloatieOwner(Object element);
	}

	/// <summary>
	/// Represents a ribbon control interface.
	/// </summary>
	internal interface IRibbonControl
	{
		/// <summary> 
		/// Gets a value indicating whether the ribbon is initializing.
		/// </summary>
		bool Initializing { get; }

		/// <summary> 
		/// Gets a value indicating whether the ribbon is updating suppressed.
		/// </summary>
		bool UpdatingSuppressed { get; }

		/// <summary>
		/// Gets a value indicating whether is in a design mode.
		/// </summary>
		bool DesignMode { get; }

		/// <summary>
		/// Gets a value indicating whether the text display from right to left.
		/// </summary>
		bool Rtl { get; }

		/// <summary>
		/// Gets a value indicating whether the ribbon is selectable.
		/// </summary>
		bool Selectable { get; }

		/// <summary>
		/// Gets the ribbon font.
		/// </summary>
		Font Font { get; }

		/// <summary>
		/// Gets a value indicating whether the ribbon style is custom.
		/// </summary>
		bool CustomStyle { get; }

		/// <summary>
		/// Gets a ribbon style.
		/// </summary>
		RibbonStyle RibbonStyle { get; }

		/// <summary>
		/// Gets the ribbon theme.
		/// </summary>
		RibbonTheme Theme { get; }

		/// <summary>
		/// Gets the images for ribbon items.
		/// </summary>
		XStyleSet XStyleSet { get; }

		/// <summary>
		/// Gets a value representing ahe small image list.
		/// </summary>
		ImageList SmallImageList { get; }

		/// <summary>
		/// Gets a value representing the large image list.
		/// </summary>
		ImageList LargeImageList { get; }

		/// <summary>
		/// Gets the ribbon's designer object.
		/// </summary>
		IRibbonClientDesigner ClientDesigner { get; }

		/// <summary>
		/// Gets a value indicating whether external tooltip exists.
		/// </summary>
		bool IsExternalTooltip { get; }

		/// <summary>
		/// Gets a tooltip.
		/// </summary>
		C1SuperTooltipBase EffectiveTooltip{ get; }

		/// <summary>
		/// Gets tooltip settings.
		/// </summary>
		ToolTipSettings ToolTipSettings{ get; }

		/// <summary>
		/// Gets a value indicating whether a permanent ID is in use instead of temporary ID.
		/// </summary>
		bool PermanentIDs { get; }

		/// <summary>
		/// Gets and sets a previous focus.
		/// </summary>
        Control PreviousFocus { get; set;}

		/// <summary>
		/// Adds a shortcut.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="key">The short cut.</param>
		void AddShortcut(SharedItem item, Keys key);

		/// <summary>
		/// Removes a shortcut.
		/// </summary>
		/// <param name="item">The shared item.</param>
		void RemoveShortcut(SharedItem item);

		/// <summary>
		/// Updates a ribbon elements.
		/// </summary>
		/// <param name="forceReapplyTheme">Flag to apply a theme.</param>
		void Update(bool forceReapplyTheme);

		/// <summary>
		/// Updates a ribbon with apperance and layout.
		/// </summary>
		/// <param name="updateAppearance">Appearance.</param>
		/// <param name="updateLayout">Layout.</param>
		void Update(bool updateAppearance, bool updateLayout);

		/// <summary>
		/// Updates a ribbon state.
		/// </summary>
		void UpdateState();

		/// <summary>
		/// Raises a ribbon event.
		/// </summary>
		/// <param name="item">The ribbon item.</param>
		/// <param name="eventType">Indicates ribbon element which was the source of a ribbon event.</param>
		void RaiseRibbonEvent(IRibbonItem item, RibbonEventType eventType);

		/// <summary>
		/// Raises a link clicked event.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">A <see cref="C1SuperLabelLinkClickedEventArgs"/> that contains the event data.</param>
		void RaiseLinkClickedEvent(object sender, C1SuperLabelLinkClickedEventArgs e);

		/// <summary>
		/// Raises a ControlHostFormXml event.
		/// </summary>
		/// <param name="e">A <see cref="ControlHostFromXmlNodeEventArgs"/> that contains the event data.</param>
		void RaiseControlHostFromXml(ControlHostFromXmlNodeEventArgs e);

		/// <summary>
		/// Raises an ItemDeserialized event.
		/// </summary>
		/// <param name="e">A <see cref="ItemDeserializedEventArgs"/> that contains the event data.</param>
		void RaiseItemDeserialized(ItemDeserializedEventArgs e);

		/// <summary>
		/// Raises a GroupDeserialized event.
		/// </summary>
		/// <param name="e">A <see cref="GroupDeserializedEventArgs"/> that contains the event data.</param>
		void RaiseGroupDeserialized(GroupDeserializedEventArgs e);

		/// <summary>
		/// Raises a TabDeserialized event.
		/// </summary>
		/// <param name="e">A <see cref="TabDeserializedEventArgs"/> that contains the event data.</param>
		void RaiseTabDeserialized(TabDeserializedEventArgs e);

		/// <summary>
		/// Raises a TabGroupDeserialized event.
		/// </summary>
		/// <param name="e">A <see cref="TabGroupDeserializedEventArgs"/> that contains the event data.</param>
		void RaiseTabGroupDeserialized(TabGroupDeserializedEventArgs e);

		/// <summary>
		/// Ensures that mouse pointer enters a hot area.
		/// </summary>
		void EnsureMouseEntered();

		/// <summary>
		/// Ensures that mouse pointer leaves a hot area.
		/// </summary>
		void EnsureMouseLeaved();
	}

	/// <summary>
	/// Represents an element that is associated with C1Ribbon item.
	/// </summary>
	internal interface IRibbonElement
	{
		/// <summary>
		/// Gets a value representing a ribbon item.
		/// </summary>
		IRibbonItem RibbonItem { get;}
	}

	/// <summary>
	/// Represents a ribbon item interface.
	/// </summary>
	internal interface IRibbonItem
	{
		/// <summary>
		/// Gets a value indicating whether the ribbon item is initializing.
		/// </summary>
		bool Initializing { get;}

		/// <summary>
		/// Gets a string representing the name of the item.
		/// </summary>
		string Name { get;}

		/// <summary>
		/// Gets or sets an <see cref="IRibbonControl"/> circulary associated with this item.
		/// </summary>
		IRibbonControl RibbonControl{ get; set;}

		/// <summary>
		/// Gets a value indicating whether the parent of the ribbon item is visible.
		/// </summary>
		bool ParentVisible{ get;}

		/// <summary>
		/// Updates the ribbon item when it's parent is visible.
		/// </summary>
		void OnParentVisibleUpdated();

		/// <summary>
		/// Gets an owner item.
		/// </summary>
		IRibbonItem Owner{ get;}

		/// <summary>
		/// Gets the item type code value.
		/// </summary>
		RibbonItemTypeCode TypeCode { get; }

		/// <summary>
		/// Gets an <see cref="C1.Framework.Element"/> object associated with this item.
		/// </summary>
		Element ThisElement{ get;}

		/// <summary>
		/// Gets a string that can be displayed as a label for this item.
		/// </summary>
		string TextLabel { get;}

		/// <summary>
		/// Gets the ribbon item font.
		/// </summary>
		Font Font { get;}

		/// <summary>
		/// Gets font padding.
		/// </summary>
		FontPadding FontPadding { get;}

		/// <summary>
		/// Gets a value representing a disabled color.
		/// </summary>
		Color ForeColorDisabled { get;}

		/// <summary>
		/// Gets a value representing a color for inner text.
		/// </summary>
		Color ForeColorInner { get;}

		/// <summary>
		/// Gets a value representing a color for an item in menu.
		/// </summary>
		Color ForeColorMenuItem { get;}

		/// <summary>
		/// Gets a value representing a color for outer text.
		/// </summary>
		Color ForeColorOuter { get;}

		/// <summary>
		/// Gets a value representing a color.
		/// </summary>
		Color ForeColorTextBox { get;}

		/// <summary>
		/// Sets an owner item.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="ownerCollection"></param>
		void SetOwner(IRibbonItem owner, CollectionBase ownerCollection);

		/// <summary>
		/// Returns a collection of <see cref="RibbonItemCollectionBase"/> that contains items of specifies list type.
		/// </summary>
		/// <param name="listType">The list type.</param>
		/// <returns>Returns a collection of <see cref="RibbonItemCollectionBase"/>.</returns>
		RibbonItemCollectionBase GetItems(ItemListType listType);

		/// <summary>
		/// Returns an <see cref="ElementList"/> that contains elements of specified list type.
		/// </summary>
		/// <param name="listType">The list type.</param>
		/// <returns>Returned an <see cref="ElementList"/>.</returns>
		ElementList GetElements(ItemListType listType);

		/// <summary>
		/// Gets a ribbon item container.
		/// </summary>
		IContainer Container { get; }

		/// <summary>
		/// Returns an array of <see cref="Type"/> objects whose values are types for
		/// specified item type collection NewItem entries.
		/// </summary>
		/// <param name="listType">The item type.</param>
		/// <returns>An array of <see cref="Type"/>.</returns>
		Type[] GetEditorNewItemTypes(ItemListType listType);

		/// <summary>
		/// Checks if a specified item is in specified item type collection.
		/// </summary>
		/// <param name="item">The item to be searched.</param>
		/// <param name="listType">The item type.</param>
		/// <returns>True if it's valid, false otherwise.</returns>
		bool IsValidItem(IRibbonItem item, ItemListType listType);

		/// <summary>
		/// Returns a caption string that would be used by a CollectionEditor
		/// for specified item type collection.
		/// </summary>
		/// <param name="listType">The item type.</param>
		/// <returns>The Caption string.</returns>
		string GetEditorCaption(ItemListType listType);
	}

	/// <summary>
	/// Represents a text box holder interface.
	/// </summary>
	internal interface ITextBoxHolder
	{
		/// <summary>
		/// Gets a value indicating whether an object has input focus.
		/// </summary>
		bool Focused { get;}

		/// <summary>
		/// Gets the ribbon item.
		/// </summary>
		RibbonItem RibbonItem { get;}
	}

	/// <summary>
	/// Represents a keytip generator interface.
	/// </summary>
	internal interface IKeyTipGenerator
	{
		/// <summary>
		/// Enumerates the keytip elements.
		/// </summary>
		/// <param name="list">The list of keytips.</param>
		void EnumerateElements(List<IKeyTipOwner> list);

		/// <summary>
		/// Closes the keytip popup.
		/// </summary>
		void ClosePopup();
	}

	/// <summary>
	/// Represents a keytip owner interface.
	/// </summary>
	internal interface IKeyTipOwner
	{
		/// <summary>
		/// Gets a string representing the keytip element.
		/// </summary>
		/// <returns>Returns a string.</returns>
		string GetKeyTip();

		/// <summary>
		/// Gets the <see cref="Point"/> from keytip bounds.
		/// </summary>
		/// <param name="size">The Size.</param>
		/// <param name="rc">The Rectangle.</param>
		/// <returns>Returns a Point.</returns>
		Point GetLocation(Size size, Rectangle rc);

		/// <summary>
		/// Performs an action for the keytip element.
		/// </summary>
		/// <returns>Returns an <see cref="IKeyTipGenerator"/>.</returns>
		IKeyTipGenerator PerformAction();
	}

	/// <summary>
	/// Defines an interface for controls owned by <see cref="RibbonPopup"/>.
	/// </summary>
	internal interface IPopupOwner
	{
		/// <summary>
		/// Displays a drop-down list.
		/// </summary>
		void DropDown();

		/// <summary>
		/// Applies changes.
		/// </summary>
		void PostChanges(Element clickedElement);

		/// <summary>
		/// Cancels changes.
		/// </summary>
		void CancelChanges();

		/// <summary>
		/// Closes a drop-down list.
		/// </summary>
		void CloseUp();

		/// <summary>
		/// Returns a focusable control.
		/// </summary>
		/// <returns>A control.</returns>
		Control GetFocusableControl();
	}

	/// <summary>
	/// Defines accessibility properties and behavior of Ribbon items.
	/// </summary>
	internal interface IRibbonAccessibleElement
	{
		/// <summary>
		/// Gets a value indicating the underlying element.
		/// </summary>
		Element Element { get; }

		/// <summary>
		/// Gets the accessible object.
		/// </summary>
		AccessibleObject AccessibleObject { get; }

		/// <summary>
		/// Gets the accessible role of the accessibility object.
		/// </summary>
		AccessibleRole Role { get; }

		/// <summary>
		/// Gets the accessible name. The name is a string used by accessibility
		/// client programs to identify an accessible object.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// A value indicating the accessible value. The value of an accessible
		/// object is a string that can be read and modified.
		/// </summary>
		string Value { get; set; }

		/// <summary>
		/// Gets the current state of the accessible object.
		/// </summary>
		AccessibleStates State { get; }

		/// <summary>
		/// Gets the child accessible objects.
		/// </summary>
		ArrayList Children { get; }

		/// <summary>
		/// Gets the default action of an accessible object. A default action
		/// describes visually what occurs on a user's double-click, or
		/// defines the action.
		/// </summary>
		string DefaultAction { get; }

		/// <summary>
		/// Performs the object's default action.
		/// </summary>
		void DoDefaultAction();
		
		/// <summary>
		/// Sets the keyboard focus to the Ribbon item.
		/// </summary>
		void Focus();
	}

	/// <summary>
	/// Public interface for status bars hosted by C1 Ribbon controls.
	/// </summary>
	public interface IC1StatusBarHolder
	{
		/// <summary>
		/// Returns associated C1StatusBar control.
		/// </summary>
		/// <returns>The <see cref="C1StatusBar"/> control.</returns>
		C1StatusBar GetStatusBarControl();
	}

	/// <summary>
	/// This is the internal counterpart of the public IC1StatusBarHolder. Ribbon forms use it to
	/// lay out and restyle a status bar without depending on its concrete class.
	/// </summary>
	internal interface IC1StatusBar
	{
		/// <summary>
		/// Visible is read-only through this interface, so a ribbon form can check visibility here
		/// but cannot change it.
		/// </summary>
		bool Visible { get; }
		/// <summary>
		/// SizingGripBounds gives the rectangle of the grip. A rectangle is returned even when the
		/// status bar is hidden, so callers should check Visible before using it.
		/// </summary>
		Rectangle SizingGripBounds { get; }
		/// <summary>
		/// AttachToRibbonForm and DetachFromRibbonForm form a pair. Attaching a second form without
		/// detaching first leaves the earlier link in place.
		/// </summary>
		void AttachToRibbonForm(IC1RibbonForm form);
		/// <summary>
		/// DetachFromRibbonForm takes no argument, so a status bar is linked to at most one form at
		/// a time.
		/// </summary>
		void DetachFromRibbonForm();
		/// <summary>
		/// Visual style and ribbon style are passed in separate calls. Changing one does not apply
		/// the other.
		/// </summary>
		void UpdateVisualStyle(VisualStyle visualStyle);
		void SetRibbonStyle(RibbonStyle rs);
	}
}
