/*
 * Base for chart parts owned by a chart field: each subclass names its field and its property
 * table, and serialization in both directions is handed to that table. Change notices and the
 * parent report are forwarded through the field; when the field is null the notice is dropped and
 * the report is null.
 */
using C1.Win.Document;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
  public abstract class ChartObject : OwnedObject, IC1Serializable
  {
    #region ** serialization support

    internal abstract IC1PropsTable GetPropsTable();

    #endregion

    #region ** properties

    public abstract FlexChartFieldBase Field { get; }

    protected virtual void OnPropertyChanged()
    {
      FlexChartFieldBase _field = this.Field;
      if (_field != null)
        _field.OnPropertyChanged();
    }

    public C1FlexReport ParentReport
    {
      get
      {
        FlexChartFieldBase @field = this.Field;
        if (@field != null)
          return @field.ParentReport;
        return null;
      }
    }

    #endregion ** properties

    #region IC1Serializable members

    void IC1Serializable.Deserialize(C1ReaderBase reader)
    {
      GetPropsTable().Deserialize(reader, this);
    }

    void IC1Serializable.ReadProp(C1ReaderBase reader)
    {
    }

    void IC1Serializable.Serialize(C1WriterBase writer)
    {
      GetPropsTable().Serialize(writer, this);
    }

    #endregion IC1Serializable members

  }
}
