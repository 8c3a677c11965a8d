using C1.Win.Layout.Styles;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.Layout
{
    /// <summary>
    /// Delegate that represents methods that take an <see cref="ItemContainer"/> as an argument.
    /// </summary>
    /// <param name="sender">The originator of the event.</param>
    /// <param name="id">The string id of ItemContainer being added or removed.</param>
    public delegate void AddRemoveItemContainerDelegate(ILayout sender, string id);

    /// <summary>
    /// Delegate that represents methods that take an <see cref="ItemContainer"/> as an argument.
    /// </summary>
    /// <param name="sender">The originator of the event.</param>
    /// <param name="oldId">The string old id of ItemContainer being synchronized.</param>
    /// <param name="newId">The string new id of ItemContainer being synchronized.</param>
    public delegate void SynchronizeItemContainerDelegate(ILayout sender, string oldId, string newId = null);

    /// <summary>
    /// Defines the type of Mouse Drag operation of the <see cref="ItemContainer"/>.
    /// </summary>
    public enum DragType
    {
        /// <summary>
        /// No drag operation attached.
        /// </summary>
        None = 0,
        /// <summary>
        /// The item is being dragged.
        /// </summary>
        Drag = 1,
        /// <summary>
        /// The left edge of the item is being resized.
        /// </summary>
        ResizeLeft = 2,
        /// <summary>
        /// The top edge of the item is being resized.
        /// </summary>
        ResizeTop = 4,
        /// <summary>
        /// The right edge of the item is being resized.
        /// </summary>
        ResizeRight = 8,
        /// <summary>
        /// The bottom edge of the item is being resized.
        /// </summary>
        ResizeBottom = 16,
    }

    /// <summary>
    /// Defines the layout type.
    /// </summary>
    public enum LayoutType {
        /// <summary>
        /// Flow layout.
        /// </summary>
        Flow,
        /// <summary>
        /// Grid layout.
        /// </summary>
        Grid,
        /// <summary>
        /// Split layout.
        /// </summary>
        Split,
        /// <summary>
        /// Custom layout.
        /// Note: for framework internal use only.
        /// </summary>
        [Browsable(false)]
        Custom
    }

    /// <summary>
    /// Defines the appearance types of <see cref="C1.Win.Layout.HeaderPanel"/>.
    /// </summary>
    [Flags()]
    public enum HeaderAppearance
    {
        /// <summary>
        /// Appear as empty.
        /// </summary>
        Empty = 0x0000,

        /// <summary>
        /// Appear with maximize button.
        /// </summary>
        MaximizeButton = 0x0001,

        /// <summary>
        /// Appear with toolIcon button.
        /// </summary>
        ToolIconButton = 0x0002
    }

    /// <summary>
    /// The <see cref="DashboardPanel"/> ToolIcon Appearance types.
    /// </summary>
    public enum ToolIconAppearance
    {
        /// <summary>
        /// No ToolIcon appearance.
        /// </summary>
        None,

        /// <summary>
        /// ToolIcon appears in the upper left corner of <see cref="DashboardPanel"/>.
        /// </summary>
        UpperLeft,

        /// <summary>
        /// ToolIcon appears in the upper right corner of <see cref="DashboardPanel"/>.
        /// </summary>
        UpperRight,

        /// <summary>
        /// ToolIcon appears in the lower left corner of <see cref="DashboardPanel"/>.
        /// </summary>
        LowerLeft,

        /// <summary>
        /// ToolIcon appears in the lower right corner of <see cref="DashboardPanel"/>.
        /// </summary>
        LowerRight
    }

    /// <summary>
    /// Unlike DragType, this enum has no Flags attribute and takes implicit values 0 through 5 in
    /// declaration order. Each member is a single choice, and members are not meant to be combined
    /// with bitwise OR.
    /// </summary>
    internal enum CueAim
    {
        /// <summary>
        /// None is 0, so it is the value of any CueAim field or array element that is never
        /// assigned.
        /// </summary>
        None,
        Left,
        Right,
        Top,
        Bottom,
        /// <summary>
        /// Center is the last member and has the value 5. Inserting or reordering members shifts
        /// the numeric values of the members after the change, which matters wherever a CueAim is
        /// cast to or from an integer.
        /// </summary>
        Center
    }

    /// <summary>
    /// The types of guides that are shown when dragging an item.
    /// </summary>
    public enum CuesType
    {
        /// <summary>
        /// No guides are shown. Dragged item moves freely.
        /// </summary>
        None,
        /// <summary>
        /// Guides are only shown. Dragged item snaps to the guide on mouse up.
        /// </summary>
        CuesOnly,
        /// <summary>
        /// Guides are shown and dragged item snaps to the guide immediately.
        /// </summary>
        LiveCues
    }

    /// <summary>
    /// Defines the action of the <see cref="ItemContainer"/>.
    /// </summary>
    public enum ItemContainerActions
    {
        /// <summary>
        /// Maximize.
        /// </summary>
        Maximize,
        /// <summary>
        /// Restore.
        /// </summary>
        Restore,
        /// <summary>
        /// Hide.
        /// </summary>
        Hide,
        /// <summary>
        /// Show.
        /// </summary>
        Show
    }

    /// <summary>
    /// Provides general information for the item container action event.
    /// </summary>
    public partial class ItemContainerActionEventArgs : EventArgs
    {
        /// <summary>
        /// String id of the <see cref="ItemContainer"/>.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Action that <see cref="ILayout"/> is about to perform.
        /// </summary>
        public ItemContainerActions ExpectedAction { get; set; }
    }

    /// <summary>
    /// Represents the method that will handle the action event raised for an ILayout.
    /// </summary>
    public delegate void ItemContainerActionEventHandler(object sender, ItemContainerActionEventArgs e);

    /// <summary>
    /// Interface that is implemented by all layout engine types in Dashboard Layout.
    /// </summary>
    public interface ILayout : ISupportInitialize
    {
        /// <summary>
        /// Gets the container.
        /// </summary>
        object Container { get; }

        /// <summary>
        /// Sets the parent.
        /// </summary>
        void SetParent(Control parent, bool attaching);

        /// <summary>
        /// Sets the delegates.
        /// </summary>
        void SetDelegates(AddRemoveItemContainerDelegate add, AddRemoveItemContainerDelegate remove, SynchronizeItemContainerDelegate sync);

        /// <summary>
        /// Gets the layout item containers.
        /// </summary>
        IList LayoutItemContainers { get; }

        /// <summary>
        /// Gets the retained items.
        /// </summary>
        DashboardCollection Items { get; }

        /// <summary>
        /// Gets the item container on point.
        /// </summary>
        object GetItemContainerOnPoint(Point pt);

        /// <summary>
        /// Determines whether this instance can drag the specified item container.
        /// </summary>
        DragType CanDrag(object itemContainer, Point pt);

        /// <summary>
        /// Selects the item container.
        /// </summary>
        void SelectItemContainer(object itemContainer);

        /// <summary>
        /// Deselects the item container.
        /// </summary>
        void DeselectItemContainer(object itemContainer);

        /// <summary>
        /// Gets the face.
        /// </summary>
        Image GetFace(object itemContainer);

        /// <summary>
        /// Sets the placeholder at.
        /// </summary>
        void SetPlaceholderAt(object itemContainer, Point pt);

        /// <summary>
        /// Gets the bounds.
        /// </summary>
        Rectangle GetBounds(object itemContainer);

        /// <summary>
        /// Sets the bounds.
        /// </summary>
        bool SetBounds(object itemContainer, Rectangle bounds, DragType dragType);

        /// <summary>
        /// Attaches item containers to this layout.
        /// </summary>
        void Attach(Dictionary<string, ICollection> itemContainers);

        /// <summary>
        /// Detaches item containers from this layout.
        /// </summary>
        Dictionary<string, ICollection> Detach();

        /// <summary>
        /// Gets the specified item container id.
        /// </summary>
        string GetId(object itemContainer);

        /// <summary>
        /// Sets the item container id.
        /// </summary>
        void SetId(object itemContainer, string id);

        /// <summary>
        /// Checks if an object is item container of this layout.
        /// </summary>
        bool IsItemContainer(object itemContainer);

        /// <summary>
        /// Creates the new item container.
        /// </summary>
        object CreateItemContainer(string id);

        /// <summary>
        /// Populates an existing item container with the components created by another container.
        /// </summary>
        /// <param name="id">Id of the item container to populate.</param>
        /// <param name="source">The source to copy components from.</param>
        object PopulateItemContainer(string id, object source);

        /// <summary>
        /// Removes the item container.
        /// </summary>
        void RemoveItemContainer(string id);

        /// <summary>
        /// Finds the item container.
        /// </summary>
        object FindItemContainer(string id);

        /// <summary>
        /// Applies options from a DashboardOptions.
        /// </summary>
        void UseOptions(DashboardOptions options);

        /// <summary>
        /// Applies theme.
        /// </summary>
        void UseTheme(DashboardTheme theme);

        /// <summary>
        /// Sets the layout native style.
        /// </summary>
        void UpdateStyle();

        /// <summary>
        /// Maximizes the specified item container.
        /// </summary>
        void Maximize(object itemContainer);

        /// <summary>
        /// Restores this instance.
        /// </summary>
        void Restore();

        /// <summary>
        /// Saves the layout.
        /// </summary>
        void SaveLayout(XmlNode node);

        /// <summary>
        /// Loads the layout.
        /// </summary>
        void LoadLayout(XmlNode node);

        /// <summary>
        /// Sets the item container properties.
        /// </summary>
        void SetItemProperties(object itemContainer, ItemContainerProperties properties);

        /// <summary>
        /// Gets the item container properties.
        /// </summary>
        ItemContainerProperties GetItemProperties(object itemContainer);

        /// <summary>
        /// Initializes the layout for a new layout being made.
        /// </summary>
        void InitializeNew();
        /// <summary>
        /// Sets right to left when control is shown. 
        /// </summary>
        /// <param name="rightToLeft"></param>
        void SetRightToLeft(RightToLeft rightToLeft);
    }
}
