/*
 * Holds a legend's layout, title and item collection, and hooks the title and the collection to
 * report changes to this legend, so an edit in either reaches the legend's own container. The
 * ShouldSerialize and Reset pairs drive designer serialization. The legend is saved when any part
 * differs from its default value or is non-empty, and Reset puts every part back to its default.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using C1.FlexMap;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Map
{
  /// <summary>
  /// Defines the legend of the map.
  /// </summary>
  public class MapLegend : MapSubItem
  {
    private const MapLegendLayout DefLayout = MapLegendLayout.AutoTable;
    private MapLegendLayout _layout;
    private readonly MapSubItemTitle _title = new MapSubItemTitle();
    private readonly MapLegendItemsCollection _items = new MapLegendItemsCollection();

    /// <summary>
    /// Initializes a new instance of the <see cref="MapLegend"/> class.
    /// </summary>
    public MapLegend()
    {
      // Legend items notify the collection once they are inserted, and the collection forwards to
      // this legend, so an edit to a single item also reaches the legend.
      _title.SetNotify(this);
      _items.SetNotify(this);
    }

    /// <summary>
    /// Gets the title of this legend.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapLegend.Title", "Gets the title of this legend.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MapSubItemTitle Title
    {
      get { return _title; }
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeTitle()
    {
      return _title.ShouldSerialize();
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetTitle()
    {
      _title.Reset();
      NotifyChanges();
    }

    /// <summary>
    /// Gets or sets the layout method of legend items.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("MapLegend.Layout", "Gets or sets the layout method of legend items.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefLayout)]
    public MapLegendLayout Layout
    {
      get { return _layout; }
      set
      {
        if (_layout == value) return;
        _layout = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets the collection of legend items.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("MapLegend.Items", "Gets the collection of legend items.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Editor("C1.Win.Map.Design.MapLegendItemsCollectionEditor, C1.Win.Map.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
    public MapLegendItemsCollection Items
    {
      get { return _items; }
    }

    #region Serialization
    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeItems()
    {
      // An empty collection is left out of serialization, and any item at all makes it saved.
      return _items != null && _items.Count > 0;
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetItems()
    {
      // Clear unhooks each item from the collection before it empties the list, so the removed
      // items stop notifying this legend.
      _items.Clear();
      NotifyChanges();
    }
  

    internal override bool ShouldSerialize()
    {
      // This is true as soon as one part differs, so a legend whose only change is its title or
      // its items still counts as changed.
      return base.ShouldSerialize() || _layout != DefLayout || ShouldSerializeTitle() || ShouldSerializeItems();
    }

    internal override void Reset()
    {
      base.Reset();
      _layout = DefLayout;
      // ResetTitle and ResetItems each call NotifyChanges, so one Reset of the legend can raise
      // several change notifications.
      ResetTitle();
      ResetItems();
    }
#endregion Serialization
  }
}
