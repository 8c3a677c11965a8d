/*
 * Abstract base for small visual value objects. Subclasses supply a props table, CreateSame,
 * AssignFrom and Compare, and the base builds Clone, serialization and change notification on top
 * of them. Serialize and Deserialize both route through the subclass's props table, and the
 * explicit interface members forward to these virtual methods.
 */
using System.ComponentModel;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Document
{
  // base class for primitive visual structures

    [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class VisualPrimitive : INotifyPropertyChanged, IC1Serializable, ICloneableObject
  {
    // IC1Serializable

    internal abstract IC1PropsTable GetPropsTable();

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract int GetHashCodeInt();

    public abstract VisualPrimitive CreateSame();
    public abstract void AssignFrom(VisualPrimitive source);
    public abstract bool Compare(VisualPrimitive v);

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PropsTable<T> : C1PropsTable<T> where T: VisualPrimitive
    { }

    #region IC1Serializable

    internal virtual void Serialize(C1WriterBase writer)
    {
      // Both directions delegate to the same per-type props table, so writing and reading stay
      // symmetric.
      GetPropsTable().Serialize(writer, this);
    }

    internal virtual void Deserialize(C1ReaderBase reader)
    {
      GetPropsTable().Deserialize(reader, this);
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
      // The event is raised only when there are subscribers.
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    public VisualPrimitive Clone()
    {
      // Clone creates a blank instance of the same type and copies this one into it, so its depth
      // is whatever AssignFrom copies.
      var ret = CreateSame();
      ret.AssignFrom(this);
      return ret;
    }

    #endregion

    #region IC1Object

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region IDeepCloneable2

    void IC1Serializable.Serialize(C1WriterBase writer)
    {
      Serialize(writer);
    }

    void IC1Serializable.Deserialize(C1ReaderBase reader)
    {
      Deserialize(reader);
    }

    /// <summary>
    /// ReadProp has an empty body; the props table handles reading.
    /// </summary>
    void IC1Serializable.ReadProp(C1ReaderBase reader)
    {
    }

    #endregion

    #region ICloneableObject

    object ICloneableObject.CreateSame()
    {
      return CreateSame();
    }

    void ICloneableObject.AssignFrom(object source)
    {
      // The cast throws for a source that is not a VisualPrimitive.
      AssignFrom((VisualPrimitive)source);
    }

    #endregion

    protected VisualPrimitive()
    { }

    #region static members

    public static bool Compare(VisualPrimitive x, VisualPrimitive y)
    {
      // Two nulls count as equal, a single null as unequal; otherwise the virtual Compare of x
      // decides.
      if (ReferenceEquals(x, y))
        return true;
      if (x == null || y == null)
        return false;
      return x.Compare(y);
    }

    #endregion

  }
}
