/*
 * Exposes the base layer's item collection publicly and extends the layer's serialization check
 * and reset to cover those items.
 */
using System;
using System.ComponentModel;
using Drawing = System.Drawing;
using C1.FlexMap;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
  /// <summary>
  /// Provides a layer of vector elements which are scaled independent of zoom level.
  /// </summary>
  public class VectorLayer : VectorLayerBase
  {
    /// <summary>
    /// Gets the collection of vector items displayed in this layer.
    /// </summary>
    [C1Category("Data")]
    [C1Description("VectorLayer.Items", "Gets the collection of vector items displayed in this layer.")]
    [NotifyParentProperty(true)]
    [Editor("C1.Win.Map.Design.VectorItemsCollectionEditor, C1.Win.Map.6.Design, Version=6.0.20223.584", typeof(Drawing.Design.UITypeEditor))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public VectorItemsCollection Items
    {
      get { return InternalItems; }
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeItems()
    {
      // Items are serialized only when the collection holds at least one item.
      return (InternalItems != null && InternalItems.Count > 0); 
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetItems()
    {
      // The notification after clearing is suppressed by the base class while BeginUpdate is in
      // effect.
      InternalItems.Clear();
      NotifyChanges();
    }

    internal override bool ShouldSerialize()
    {
      return (base.ShouldSerialize() || ShouldSerializeItems());
    }

    internal override void Reset()
    {
      // Base settings are reset first, then all items are removed.
      base.Reset();
      ResetItems();
    }
  }
}
