namespace C1.Win.Input.DbNavigator.Items
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using C1.Win.Input.DbNavigator.Localization;
  using C1.Win.Input.DbNavigator.Model;
  using C1.Win.Input.DbNavigator.Util;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// Defines the collection of items that are assigned to a <see cref="NavControl"/>.
  /// </summary>
  [Editor("C1.Win.Input.DbNavigator.Design.NavItemsCollectionEditor, C1.Win.Input.DbNavigator.6.Design, Version=6.0.20223.584", typeof(System.Drawing.Design.UITypeEditor))]
  public class NavItemsCollection : BindingList<NavItem>
  {
    private INavModel _owner;

    /// <summary>
    /// Initializes a new instance of the <see cref="NavItemsCollection"/> class.
    /// </summary>
    /// <param name="owner">The owner of the collection.</param>
    internal NavItemsCollection(INavModel owner)
    {
      // The owner must be non-null, because OnAddingNew reads its ImageList.
      _owner = owner;
    }

    /// <summary>
    /// Adds the items of the specified collection to the end of the <see cref="NavItemsCollection"/>.
    /// </summary>
    /// <param name="items">A <see cref="IEnumerable{T}"/> items to be added to the end of the <see cref="NavItemsCollection"/>.</param>
    public void AddRange(IEnumerable<NavItem> items)
    {
      // Each Add raises its own ListChanged notification.
      items.ForEach(item => this.Add(item));
    }

    /// <summary>
    /// Adds the items of the specified collection to the end of the <see cref="NavItemsCollection"/>.
    /// </summary>
    /// <param name="items">A <see cref="NavItemsCollection"/> items to be added to the end of the <see cref="NavItemsCollection"/>.</param>
    public void AddRange(NavItemsCollection items)
    {
      items.ForEach(item => this.Add(item));
    }

    /// <inheritdoc />
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Argument is checked")]
    protected override void OnAddingNew(AddingNewEventArgs e)
    {
      base.OnAddingNew(e);

      // BindingList raises AddingNew only from AddNew, so items added through Add or AddRange do
      // not get DefaultImageList here. The base call runs first so a handler can supply NewObject.
      // If that object is not a NavItem, nothing is assigned. The owner's list is captured at this
      // moment and is not updated later.
      if (e.NewObject is NavItem item)
      {
        item.DefaultImageList = _owner.ImageList;
      }
    }
  }
}
