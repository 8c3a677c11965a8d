/*
 * Gives chart objects a name that is stored and serialized with them. A rename goes through
 * SetName, which first lets an owner that implements INamedObjectOwner check the old and new name
 * before the field changes. Clone pairs CreateSame with AssignFrom. The nested property table
 * writes the name only when it is not null or empty, and it reads the name straight into the
 * field, so loading skips the owner check.
 */
using System.ComponentModel;
using C1.Win.Document;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
  public abstract class ChartNamedObject : ChartObject, INamedObject
  {
    #region ** set name

    protected virtual void SetName(string value)
    {
      // Without such an owner, the new name is stored with no check at all.
      INamedObjectOwner nameOwner = Owner as INamedObjectOwner;
      if (nameOwner != null)
      {
        nameOwner.CheckName(this, _name, value);
      }

      _name = value;
    }

    public ChartNamedObject Clone()
    {
      // The cast throws InvalidCastException if an override of CreateSame returns something other
      // than a ChartNamedObject.
      ChartNamedObject res = (ChartNamedObject)CreateSame();
      res.AssignFrom(this);
      return res;
    }

    #endregion

    #region ** fields

    private string _name;

    #endregion

    #region ** constructor

    protected ChartNamedObject()
    {
    }

    #endregion

    #region ** properties

    /// <summary>
    /// Gets or sets the name of the object.
    /// </summary>
    /// <value>
    /// The name of the object.  Default value is null.
    /// </value>
    [DefaultValue(null)]
    [C1Category("Design")]
    [C1Description("FlexChartNamedObject.Name", "Specifies the name of the object.")]
    [ParenthesizePropertyName(true)]
    [MergableProperty(false)]
    public string Name
    {
      get { return _name; }
      set
      {
        // Assigning the current name again returns early, so the owner is not asked to check a
        // name that has not changed.
        if (_name == value) return;
        SetName(value);
      }
    }

    #endregion

    #region ** serialization support

    private static readonly PropsTable<ChartNamedObject> s_PropsTable = new PropsTable<ChartNamedObject>();

    internal class PropsTable<T> : C1PropsTable<T> where T: ChartNamedObject
    {
      #region ** props names

      public const string c_Name = "Name";

      #endregion

      #region ** constructor

      public PropsTable()
      {
        this.RegisterProp(c_Name, (w, o) =>
        {
          w.WriteIfNotNullOrEmpty(c_Name, o._name);
        }, (r, o) =>
        {
          o._name = r.ReadString();
        });
      }

      #endregion
    }

    #endregion

  }
}
