/*
 * Label is the public face of one ChartLabel: nearly every property reads or writes the wrapped
 * label directly, and the label's own setters raise change notifications. LabelsCollection keeps
 * Label objects for a ChartLabels owner, which supplies the chart and the default label style.
 * _initLabel binds a new label to the chart, gives it a style derived from the default label
 * style, and assigns a unique name. Inserts through Add, Insert or the IList members reach it
 * through OnInsert, while AddNewLabel and InsertNewLabel call it directly and add through
 * InnerList, which skips the collection hooks and their change notification. Removing or clearing
 * disposes the labels' styles and notifies the owner.
 */
#nullable disable
using Localization = C1.Util.Localization;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;
using C1.Util;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
  [TypeConverter(typeof (HiddenPropsTypeConverter))]
  public class Label
  {
    private ChartLabel m_label;
    private Style l_style;
    internal bool _autoPosition;

    /// <summary>
    /// Creates an unowned ChartLabel; _initLabel attaches the chart and style when the label is
    /// added to a collection.
    /// </summary>
    public Label()
    {
      this.m_label = new ChartLabel();
    }

    internal Label(ChartLabel label)
    {
      this.m_label = label;
    }

    internal ChartLabel _label
    {
      get
      {
        return this.m_label;
      }
    }

    /// <summary>
    /// Releases the wrapped label's style; a repeated call returns early inside ChartLabel.Dispose.
    /// </summary>
    public void Dispose()
    {
      if (this.m_label == null)
        return;
      this.m_label.Dispose();
    }

    internal void NotifyChanges()
    {
      if (this.m_label == null)
        return;
      this.m_label.NotifyChanges();
    }

    [Localization.C1Description("Gets or sets the attachment data for the label")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public AttachMethodData AttachMethodData
    {
      get
      {
        return this.m_label.AttachMethodData;
      }
      set
      {
        this.m_label.AttachMethodData = value;
      }
    }

    [Localization.C1Description("Gets or sets the label attachment method")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [XmlAttribute]
    public AttachMethodEnum AttachMethod
    {
      get
      {
        return this.m_label.AttachMethod;
      }
      set
      {
        this.m_label.AttachMethod = value;
      }
    }

    [Localization.C1Description("Gets or sets whether a connecting line is drawn to an associated data point")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [XmlAttribute]
    public bool Connected
    {
      get
      {
        return this.m_label.Connected;
      }
      set
      {
        this.m_label.Connected = value;
      }
    }

    [Localization.C1Description("Gets or sets the offset distance from an associated data point")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [XmlAttribute]
    public int Offset
    {
      get
      {
        return this.m_label.Offset;
      }
      set
      {
        this.m_label.Offset = value;
      }
    }

    [Localization.C1Description("Gets or sets the rotation angle in degrees of the label, overriding the Rotation value set in the style.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [XmlAttribute]
    [DefaultValue(0)]
    public int RotationOverride
    {
      get
      {
        return this.m_label.RotationOverride;
      }
      set
      {
        this.m_label.RotationOverride = value;
      }
    }

    [Localization.C1Description("Gets or sets the position of the label relative it's specified location")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [XmlAttribute]
    public LabelCompassEnum Compass
    {
      get
      {
        return this.m_label.Compass;
      }
      set
      {
        this.m_label.Compass = value;
      }
    }

    internal baseChartStyle _style
    {
      get
      {
        return this.m_label.Style;
      }
    }

    [Localization.C1Description("Gets the Style object of the label.  Inherits from the ChartLabels.DefaultLabelStyle property")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public Style Style
    {
      get
      {
        // The public Style wrapper is created on first access and then reused for this label.
        if (this.l_style == null)
          this.l_style = Style.newStyleFromBaseStyle(this.m_label.Style);
        return this.l_style;
      }
    }

    public bool ShouldSerializeStyle()
    {
      // The style is serialized only when it has specialized settings; ResetStyle removes them.
      return this.Style._style.isSpecialized();
    }

    public void ResetStyle()
    {
      this.Style._style.clearSpecialization();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [XmlAttribute]
    internal string StyleName
    {
      get
      {
        return this.m_label.StyleName;
      }
      set
      {
        this.m_label.StyleName = value;
      }
    }

    [Localization.C1Description("Gets the location of the label in chart control client coordinates.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [XmlAttribute]
    public Point Location
    {
      get
      {
        return this.m_label.Location;
      }
      set
      {
        if (this.m_label == null)
          return;
        // Goes through SetLocationQuiet, so setting Location raises no change notification, and
        // the next layout recomputes the location.
        this.m_label.SetLocationQuiet(value);
      }
    }

    [Localization.C1Description("Gets or sets the size of the label in chart control client coordinates.  Modifying this value will change SizeDefault.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [XmlAttribute]
    public Size Size
    {
      get
      {
        return this.m_label.Size;
      }
      set
      {
        this.m_label.Size = value;
        // Records that an explicit size was set.
        this._autoPosition = true;
      }
    }

    [Localization.C1Description("Gets or sets the default size of the object.  Negative values will allow autopositioning.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [XmlAttribute]
    public Size SizeDefault
    {
      get
      {
        return this.m_label.SizeDefault;
      }
      set
      {
        this.m_label.SizeDefault = value;
      }
    }

    public bool ShouldSerializeSizeDefault()
    {
      // Returns false only when both dimensions are -1, the value ResetSizeDefault writes; (-1,
      // 20) is still serialized.
      if (this.m_label.SizeDefault.Width == -1)
        return this.m_label.SizeDefault.Height != -1;
      return true;
    }

    public void ResetSizeDefault()
    {
      this.m_label.SizeDefault = new Size(-1, -1);
    }

    [Localization.C1Description("Get or sets the text of the label.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public string Text
    {
      get
      {
        return this.m_label.Text;
      }
      set
      {
        this.m_label.Text = value;
      }
    }

    [Localization.C1Description("Gets or sets the label name")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [XmlAttribute]
    public string Name
    {
      get
      {
        if (this.m_label == null)
          return (string) null;
        return this.m_label.Name;
      }
      set
      {
        this.m_label.Name = value;
      }
    }

    [Localization.C1Description("Gets or sets the label visibility")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [XmlAttribute]
    public bool Visible
    {
      get
      {
        return this.m_label.Visible;
      }
      set
      {
        this.m_label.Visible = value;
      }
    }

    [Localization.C1Description("Gets or sets the tooltip text.")]
    public string TooltipText
    {
      get
      {
        return this.m_label.TooltipText;
      }
      set
      {
        this.m_label.TooltipText = value;
      }
    }

    [DefaultValue(null)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Editor(typeof (ImageLabelEditor), typeof (UITypeEditor))]
    public Image Image
    {
      get
      {
        return this.m_label.m_ChartStyle.Image;
      }
      set
      {
        this.m_label.m_ChartStyle.Image = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] GetHiddenProperties()
    {
      // TooltipText is reported as hidden only when the chart has a web chart; otherwise no
      // property is hidden.
      if (this.m_label._chart.m_webChart == null)
        return (string[]) null;
      return new string[1]
      {
        "TooltipText"
      };
    }
  }

  [Editor(typeof (LabelsCollectionEditor), typeof (UITypeEditor))]
  public class LabelsCollection : CollectionBase
  {
    /// <summary>
    /// The owner of this collection; it stays null after the parameterless constructor until
    /// setLabels is called.
    /// </summary>
    private ChartLabels m_labels;
    /// <summary>
    /// When true, OnClear leaves the labels undisposed.
    /// </summary>
    internal bool m_useEditorClearBehavior;

    public LabelsCollection()
    {
    }

    /// <summary>
    /// Replaces the contents with copies. Each source label gets a fresh ChartLabel styled from
    /// this owner's default label style and takes the source's settings through fromOther, then Add
    /// runs _initLabel on it. The owner must be set first.
    /// </summary>
    internal void fromOther(LabelsCollection labs)
    {
      this.Clear();
      foreach (Label label in labs)
      {
          ChartLabel newChartLabel = label._label.createNewChartLabel(this.m_labels._chart, this.m_labels._defaultLabelStyle);
        newChartLabel.fromOther(label._label);
        Label copy = new Label(newChartLabel);
        this.Add(copy);
      }
    }

    public LabelsCollection(ChartLabels labels)
    {
      this.m_labels = labels;
    }

    internal void setLabels(ChartLabels labels)
    {
      this.m_labels = labels;
    }

    internal void NotifyChanges()
    {
      if (this.m_labels == null)
        return;
      this.m_labels.NotifyChanges();
    }

    [Localization.C1Description("Gets the specified label from the collection by numeric index")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public Label this[int index]
    {
      get
      {
        return (Label) this.InnerList[index];
      }
    }

    [Localization.C1Description("Gets the specified label from the collection by name")]
    public Label this[string name]
    {
      get
      {
        // A linear search that returns the first label whose name matches, or null when none does.
        int count = this.Count;
        for (int index = 0; index < count; ++index)
        {
          Label label = this[index];
          if (label.Name == name)
            return label;
        }
        return (Label) null;
      }
    }

    internal C1Chart _chart
    {
      get
      {
        if (this.m_labels == null)
          return (C1Chart) null;
        return this.m_labels._chart;
      }
    }

    internal void _initLabel(ChartLabel label)
    {
      // Without a chart nothing is set up; the label keeps its missing style and name until it is
      // initialized again.
      if ((object) this._chart == null)
        return;
      if ((object) label._chart == null)
        label._chart = this._chart;
      if (label.Style == null)
      {
        baseChartStyle styleFromName = this.m_labels._defaultLabelStyle.createNewStyleFromName((string) null);
        label.StyleName = styleFromName.getStyleName();
        label.setStyle(styleFromName);
      }
      // A label that already has a non-empty name keeps it.
      if (label.m_name != null && label.m_name.Length != 0)
        return;
      // Tries Label0, Label1 and so on, and takes the first candidate whose hash code matches no
      // existing label name's hash; with Label0 and Label1 present, the result is Label2.
      int suffix = 0;
      while (true)
      {
        string str = "Label" + suffix.ToString();
        long hash = (long) str.GetHashCode();
        bool unique = true;
        foreach (Label existing in (IEnumerable) this)
        {
          if (hash == (long) existing.Name.GetHashCode())
          {
            unique = false;
            break;
          }
        }
        if (unique)
        {
          label.m_name = str;
          return;
        }
        ++suffix;
      }
    }

    internal int Add(Label label)
    {
      return this.List.Add((object) label);
    }

    internal void Insert(int index, Label label)
    {
      this.List.Insert(index, (object) label);
    }

    public Label AddNewLabel()
    {
      // Adding through InnerList skips OnInsert and OnInsertComplete, so initialization is done
      // here and no change notification is raised.
      Label label = new Label(new ChartLabel());
      this._initLabel(label._label);
      this.InnerList.Add((object) label);
      return label;
    }

    public Label InsertNewLabel(int index)
    {
      Label label = new Label(new ChartLabel());
      this._initLabel(label._label);
      this.InnerList.Insert(index, (object) label);
      return label;
    }

    public void Remove(Label label)
    {
      this.List.Remove((object) label);
    }

    public void RemoveAll()
    {
      // Disposing before Clear is harmless even if OnClear disposes again, because a disposed
      // label has no style left to release.
      for (int index = this.Count - 1; index >= 0; --index)
        this[index].Dispose();
      this.Clear();
      this.NotifyChanges();
    }

    public int IndexOf(Label lbl)
    {
      return this.List.IndexOf((object) lbl);
    }

    protected override void OnInsert(int index, object value)
    {
      // Runs before the label is stored, so the label is named and styled before it becomes
      // visible in the list.
      this._initLabel(((Label) value)._label);
      base.OnInsert(index, value);
    }

    protected override void OnInsertComplete(int index, object value)
    {
      base.OnInsertComplete(index, value);
      this.NotifyChanges();
    }

    protected override void OnRemove(int index, object value)
    {
      ((Label) value).Dispose();
      this.NotifyChanges();
    }

    protected override void OnClear()
    {
      // The editor flag keeps the labels' styles alive through a clear.
      if (!this.m_useEditorClearBehavior)
      {
        for (int index = this.Count - 1; index >= 0; --index)
          this[index].Dispose();
      }
      base.OnClear();
    }

    protected override void OnClearComplete()
    {
      base.OnClearComplete();
      this.NotifyChanges();
    }
  }
}
