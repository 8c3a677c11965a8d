using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.DataCollection.AdoNet
#if ASPNETCORE
    .WindowsAzure
#endif
{
  public abstract class AdoNetDataCollectionRecord : IEditableObject, ICloneable
  {
    private object _clone;

    public void BeginEdit()
    {
      if (_clone == null)
        _clone = this.Clone();
    }

    public void EndEdit()
    {
      _clone = null;
    }

    public void CancelEdit()
    {
      if (_clone != null)
      {
        foreach (PropertyInfo prop in this.GetType().GetRuntimeProperties())
        {
          try
          {
            if (prop.CanRead && prop.CanWrite)
            {
              prop.SetValue(this, prop.GetValue(_clone, null), null);
            }
          }
          catch
          {
          }
        }
        _clone = null;
      }
    }

    public virtual object Clone()
    {
      return MemberwiseClone();
    }
  }
}
