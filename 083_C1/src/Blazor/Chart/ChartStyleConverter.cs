/*
 * Lets a ChartStyle hide chosen properties from property browsing: the converter keeps only the
 * properties its IDynamicConverter value reports as browsable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Blazor.Chart
{
  internal interface IDynamicConverter
  {
    bool IsBrowsable(string name);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ChartStyleConverter : ExpandableObjectConverter
  {
    /// <summary>
    /// Values that do not implement IDynamicConverter get the base property list unchanged.
    /// </summary>
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      PropertyDescriptorCollection ps =  base.GetProperties(context, value, attributes);
      IDynamicConverter converter = value as IDynamicConverter;
      if (converter != null)
      {
        List<PropertyDescriptor> list = new List<PropertyDescriptor>();
        foreach (PropertyDescriptor item in ps)
        {
          if (converter.IsBrowsable(item.Name))
          {
            list.Add(item);
          }
        }
        return new PropertyDescriptorCollection(list.ToArray());
      }
      return ps;
    }
  }
}
