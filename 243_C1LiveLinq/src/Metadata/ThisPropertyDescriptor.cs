/*
 * Describes a pseudo-property whose value is the component itself, so a path or binding can refer
 * to the whole item. Reading returns the component unchanged, while writing throws; the descriptor
 * reports itself read-only with no change events. Two instances are equal when both component type
 * and name match, and the hash code combines the same two values.
 */
using System;
using System.Windows;

namespace C1.LiveLinq.Metadata
{
  internal class ThisPropertyDescriptor : PropertyDescriptorBase
  {
    readonly Type _componentType;

		/// <summary>
		/// Property type and component type are the same, because the value is the item itself.
		/// </summary>
		public override Type PropertyType
    {
      get { return _componentType; }
    }

		public override Type ComponentType
    {
      get { return _componentType;  }
    }

    public ThisPropertyDescriptor(Type componentType, string name) : base(name, EmptyArray<Attribute>.Instance)
    {
      _componentType = componentType;
    }

    protected override void SetValueCore(object component, object value)
    {
      throw new NotSupportedException();
    }

    protected override object GetValueCore(object component)
    {
      return component;
    }


    public override bool ShouldSerializeValue(object component)
    {
      return false;
    }

    public override bool SupportsChangeEvents
    {
      get { return false; }
    }

    public override bool IsReadOnly
    {
      get { return true; }
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as ThisPropertyDescriptor);
    }

    public bool Equals(ThisPropertyDescriptor that)
    {
      if (that == null) return false;
      return this.ComponentType == that.ComponentType && that.Name == this.Name;
    }

    public override int GetHashCode()
    {
      return this.ComponentType.GetHashCode() ^ this.Name.GetHashCode();
    }

  }
}
