/*
 * Snapshots the writable property values of one object so Restore can write them back later.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.LiveLinq.Utils
{
  class ItemPropertyValueBackup
  {
    private object _item;
    private Dictionary<PropertyDescriptor, object> _origValues;

    public ItemPropertyValueBackup(object item, IEnumerable<PropertyDescriptor> properties)
    {
      _item = item;
      // Read-only properties are skipped because Restore sets each saved value; duplicate
      // descriptors make ToDictionary throw.
      _origValues = properties.Where(p => !p.IsReadOnly).ToDictionary(p => p, p => p.GetValue(item));
    }

    public void Restore()
    {
      foreach (var kvp in _origValues)
        kvp.Key.SetValue(_item, kvp.Value);
    }
  }
}
