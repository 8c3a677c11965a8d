/*
 * Stores the settings of one chart data group: its name, grouping, label, filter and sort
 * expressions, the name for filtered-out data, and a sort type. Each setter ignores a value equal
 * to the current one and otherwise calls OnPropertyChanged with the property's key constant.
 * IsDefault, AssignFrom and the static serialization table each handle all seven fields, so a new
 * field has to be added to each of them. The expressions are only held here as strings; this class
 * does not evaluate them.
 */
using System;
using System.Linq;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// Defines a data grouping for <see cref="ChartData"/>.
  /// </summary>
  public class ChartDataGroup : ChartObject
  {
    #region Properties Constants
    /// <summary>
    /// These keys are both the names passed to OnPropertyChanged and the keys registered in the
    /// serialization table, so renaming one changes both the notification and the stored property
    /// name.
    /// </summary>
    private const string c_Name = "Name";
    private const string c_GroupExpression = "GroupExpression";
    private const string c_FilterExpression = "FilterExpression";
    private const string c_SortExpression = "SortExpression";
    private const string c_FilterOutName = "FilterOutName";
    private const string c_SortType = "SortType";
    private const string c_LabelExpression = "LabelExpression";
    #endregion
    #region Properties Default Values
    /// <summary>
    /// Each default appears in the field initializer, the DefaultValue attribute and the IsDefault
    /// comparison, and the sort type default is also passed to WriteEnum. Change all of these
    /// places together.
    /// </summary>
    private const string c_DefName = "";
    private const string c_DefGroupExpression = "";
    private const string c_DefSortExpression = "";
    private const string c_DefFilterExpression = "";
    private const string c_DefFilterOutName = "";
    private const ChartSortType c_DefSortType = ChartSortType.Ascending;
    private const string c_DefLabelExpression = "";
    #endregion
    /// <summary>
    /// Because every field starts at its default, a new group reports IsDefault as true whenever
    /// the base object does.
    /// </summary>
    private ChartSortType _sortType = c_DefSortType;
    private string _name = c_DefName;
    private string _groupExpression = c_DefGroupExpression;
    private string _filterExpression = c_DefFilterExpression;
    private string _sortExpression = c_DefSortExpression;
    private string _filterOutName = c_DefFilterOutName;
    private string _labelExpression = c_DefLabelExpression;

    internal ChartDataGroupsCollection Parent { get; set; }
    
    /// <summary>
    /// Gets or sets the sort type of the data group.
    /// </summary>
    [C1Description("ChartDataGroup.SortType", "The sort type of the data group.")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.NotifyParentProperty(true)]
    [System.ComponentModel.DefaultValue(c_DefSortType)]
    public ChartSortType SortType
    {
      get { return _sortType; }
      set
      {
        // The equality guard means assigning the current value raises no notification. String ==
        // compares content case-sensitively, so changing "Asc" to "asc" still notifies.
        if (_sortType == value)
          return;

        _sortType = value;
        OnPropertyChanged(c_SortType);
      }
    }

    /// <summary>
    /// Gets or sets the name of the data group. The name should be unique within the data groups collection.
    /// </summary>
    [C1Description("ChartDataGroup.Name", "The name of the data group. The name should be unique within the data groups collection.")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.NotifyParentProperty(true)]
    [System.ComponentModel.DefaultValue(c_DefName)]
    public string Name
    {
      get { return _name; }
      set
      {
        // This setter does not check that the name is unique, and it accepts duplicate names and
        // null.
        if (_name == value)
          return;

        _name = value;
        OnPropertyChanged(c_Name);
      }
    }

    /// <summary>
    /// Gets or sets the expression for grouping.
    /// </summary>
    [C1Description("ChartDataGroup.GroupExpression", "The expression for grouping.")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.NotifyParentProperty(true)]
    [System.ComponentModel.DefaultValue(c_DefGroupExpression)]
    public string GroupExpression
    {
      get { return _groupExpression; }
      set
      {
        if (_groupExpression == value)
          return;

        _groupExpression = value;
        OnPropertyChanged(c_GroupExpression);
      }
    }

    /// <summary>
    /// Gets or sets the expression for label. If empty, the label is specfied by GroupExpression.
    /// </summary>
    [C1Description("ChartDataGroup.LabelExpression", "The expression for label. If empty, the label is specfied by GroupExpression.")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.NotifyParentProperty(true)]
    [System.ComponentModel.DefaultValue(c_DefLabelExpression)]
    public string LabelExpression
    {
      get { return _labelExpression; }
      set
      {
        if (_labelExpression == value)
          return;

        _labelExpression = value;
        OnPropertyChanged(c_LabelExpression);
      }
    }

    /// <summary>
    /// Gets or sets the expression for filtering. After grouping by GroupExpression, data is filtered by FilterExpression.
    /// </summary>
    [C1Description("ChartDataGroup.FilterExpression", "The expression for filtering. After grouping by GroupExpression, data is filtered by FilterExpression.")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.NotifyParentProperty(true)]
    [System.ComponentModel.DefaultValue(c_DefFilterExpression)]
    public string FilterExpression
    {
      get { return _filterExpression; }
      set
      {
        if (_filterExpression == value)
          return;

        _filterExpression = value;
        OnPropertyChanged(c_FilterExpression);
      }
    }

    /// <summary>
    /// Gets or sets the sorting expression. Applied after filtering.
    /// </summary>
    [C1Description("ChartDataGroup.SortExpression", "The sorting expression. Applied after filtering.")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.NotifyParentProperty(true)]
    [System.ComponentModel.DefaultValue(c_DefSortExpression)]
    public string SortExpression
    {
      get { return _sortExpression; }
      set
      {
        if (_sortExpression == value)
          return;

        _sortExpression = value;
        OnPropertyChanged(c_SortExpression);
      }
    }

    /// <summary>
    /// Gets or sets the name of a new group which combines all filtered out data. If empty, filtered out data is discarded.
    /// </summary>
    [C1Description("ChartDataGroup.FilterOutName", "The name of a new group which combines all filtered out data. If empty, filtered out data is discarded.")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.NotifyParentProperty(true)]
    [System.ComponentModel.DefaultValue(c_DefFilterOutName)]
    public string FilterOutName
    {
      get { return _filterOutName; }
      set
      {
        if (_filterOutName == value)
          return;

        _filterOutName = value;
        OnPropertyChanged(c_FilterOutName);
      }
    }

    internal override bool IsDefault
    {
      get
      {
        // A field set to null counts as changed, because null is not equal to the "" default. For
        // example, assigning Name = null makes IsDefault false even though ToString treats the
        // name as empty.
        return base.IsDefault
               && _name == c_DefName
               && _filterExpression == c_DefFilterExpression
               && _filterOutName == c_DefFilterOutName
               && _groupExpression == c_DefGroupExpression
               && _labelExpression == c_DefLabelExpression
               && _sortExpression == c_DefSortExpression
               && _sortType == c_DefSortType;
      }
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      // When Name is null or "", the result comes from the base ToString. With Name "Region", the
      // result is "Region".
      return string.IsNullOrEmpty(Name) ? base.ToString() : Name;
    }

    /// <summary>
    /// Assigns from another ChartObject.
    /// </summary>
    /// <param name="source">The source object.</param>
    public override void AssignFrom(ChartObject source)
    {
      // The base state is always copied first. If the source is not a ChartDataGroup, only that
      // base state is taken.
      base.AssignFrom(source);
      var g = source as ChartDataGroup;
      if (g == null) 
        return;

      // The fields are assigned directly rather than through the setters, so AssignFrom raises no
      // OnPropertyChanged for these seven properties.
      _name = g._name;
      _groupExpression = g._groupExpression;
      _labelExpression = g._labelExpression;
      _filterExpression = g._filterExpression;
      _sortExpression = g._sortExpression;
      _filterOutName = g._filterOutName;
      _sortType = g._sortType;
    }

    #region Serialization
    /// <summary>
    /// A single static table is shared by all groups, and GetPropsTable returns that same instance
    /// each time.
    /// </summary>
    static readonly PropsTable s_PropsTable = new PropsTable();
    internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    private class PropsTable : C1.Win.C1Document.Serialization.C1PropsTable<ChartDataGroup>
    {
      public PropsTable()
      {
        // Each registration pairs a key with a writer and a reader lambda. The readers assign the
        // fields directly, bypassing the setters, so loading raises no change notifications.
        // String values are written through WriteIfNotNullOrEmpty.
        RegisterProp(c_Name, 
          (w, o) => w.WriteIfNotNullOrEmpty(c_Name, o._name),
          (r, o) => o._name = r.ReadString());
        RegisterProp(c_SortExpression, 
          (w, o) => w.WriteIfNotNullOrEmpty(c_SortExpression, o._sortExpression), 
          (r, o) => o._sortExpression = r.ReadString());
        RegisterProp(c_FilterExpression, 
          (w, o) => w.WriteIfNotNullOrEmpty(c_FilterExpression, o._filterExpression),
          (r, o) => o._filterExpression = r.ReadString());
        RegisterProp(c_FilterOutName, 
          (w, o) => w.WriteIfNotNullOrEmpty(c_FilterOutName, o._filterOutName),
          (r, o) => o._filterOutName = r.ReadString());
        RegisterProp(c_GroupExpression, 
          (w, o) => w.WriteIfNotNullOrEmpty(c_GroupExpression, o._groupExpression), 
          (r, o) => o._groupExpression = r.ReadString());
        RegisterProp(c_LabelExpression, 
          (w, o) => w.WriteIfNotNullOrEmpty(c_LabelExpression, o._labelExpression),
          (r, o) => o._labelExpression = r.ReadString());
        // The sort type is the only property whose writer receives its default value, together
        // with the current value.
        RegisterProp(c_SortType, (w, o) => w.WriteEnum(c_SortType, o._sortType, c_DefSortType), 
          (r, o) => o._sortType = r.ReadEnum<ChartSortType>());
      }
    }
    #endregion
  }
}
