/*
 * Maps report types to fixed alias names and numeric ids shared by every serializer instance. It
 * redirects older custom-field assembly names to one assembly when types are loaded, and carries
 * per-run options and state: embedding flags, a picture counter reset at the start of each pass,
 * and report nodes for subreport lookup. The extension class writes and reads chart element sizes,
 * fonts and subreports. Reading a subreport either takes an embedded report or resolves a stored
 * name against ReportNodes, or failing that the GetSubreport callback, and loads that node into a
 * new report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Reflection;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Serialization
{
  /// <summary>
  /// Implements the <see cref="C1.Win.C1Document.Serialization.C1Serializer"/> class 
  /// for serializing the <see cref="C1FlexReport"/> into the FLEXRPT report format. 
  /// </summary>
  internal class C1ReportSerializer : C1Serializer
  {
    private const string c_CustomFieldsAssembly_4 = "c1.win.flexreport.customfields.4";
    private const string c_CustomFieldsAssembly_45 = "c1.win.flexreport.customfields.4.5";
    private const string c_CustomFieldsAssembly_5 = "c1.win.flexreport.customfields.5";
    private const string c_CustomFieldsAssembly_6 = "c1.win.flexreport.customfields.6";
    private const string c_CustomFieldsAssembly = "c1.win.flexreport.customfields.4.5";
    /// <summary>
    /// Lower-case assembly names redirected by LoadAssembly; it holds only the two names added in
    /// the static constructor.
    /// </summary>
    private static readonly List<string> s_AllCustomFieldsAssemblies;

    /// <summary>
    /// Builds the alias table once for all instances; the numeric ids are not registered in order
    /// and skip nothing from 1 to 50, so a new type needs an id that is still unused.
    /// </summary>
    static C1ReportSerializer()
    {
      s_AllCustomFieldsAssemblies = new List<string>();
      s_Aliases = new TypeAliases();

      s_AllCustomFieldsAssemblies.Add(c_CustomFieldsAssembly_4);
      s_AllCustomFieldsAssemblies.Add(c_CustomFieldsAssembly_45);

      // type aliases (no changes are allowed):

      s_Aliases.RegisterTypeAlias(typeof(C1FlexReport), "Report", 1);
      s_Aliases.RegisterTypeAlias(typeof(DataSource), "DataSource", 2);
      s_Aliases.RegisterTypeAlias(typeof(ReportParameter), "ReportParameter", 3);
      s_Aliases.RegisterTypeAlias(typeof(Section), "Section", 4);
      s_Aliases.RegisterTypeAlias(typeof(SubSection), "SubSection", 5);
      s_Aliases.RegisterTypeAlias(typeof(Field), "Field", 6);
      s_Aliases.RegisterTypeAlias(typeof(C1SolidBrush), "Solid", 7);
      s_Aliases.RegisterTypeAlias(typeof(LineShape), "LineShape", 8);
      s_Aliases.RegisterTypeAlias(typeof(IsoscelesTriangleShape), "IsoscelesTriangle", 9);
      s_Aliases.RegisterTypeAlias(typeof(RightTriangleShape), "RightTriangle", 10);
      s_Aliases.RegisterTypeAlias(typeof(RectangleShape), "Rectangle", 11);
      s_Aliases.RegisterTypeAlias(typeof(EllipseShape), "Ellipse", 12);
      s_Aliases.RegisterTypeAlias(typeof(ArcShape), "Arc", 13);
      s_Aliases.RegisterTypeAlias(typeof(PieShape), "Pie", 14);
      s_Aliases.RegisterTypeAlias(typeof(Group), "Group", 15);
      s_Aliases.RegisterTypeAlias(typeof(C1LinearBrush), "Linear", 16);
      s_Aliases.RegisterTypeAlias(typeof(C1RadialBrush), "Radial", 17);
      s_Aliases.RegisterTypeAlias(typeof(GradientStop), "GradientStop", 18);
      s_Aliases.RegisterTypeAlias(typeof(Line), "Line", 19);
      s_Aliases.RegisterTypeAlias(typeof(Border), "Border", 20);
      s_Aliases.RegisterTypeAlias(typeof(BarCodeField), "BarCodeField", 21);
      s_Aliases.RegisterTypeAlias(typeof(ImageField), "ImageField", 22);
      s_Aliases.RegisterTypeAlias(typeof(CalculatedField), "CalculatedField", 24);
      s_Aliases.RegisterTypeAlias(typeof(SortDefinition), "SortDefinition,SortExpression", 25);
      s_Aliases.RegisterTypeAlias(typeof(ReportLabeledValue), "ReportLabeledValue", 26);
      s_Aliases.RegisterTypeAlias(typeof(TextField), "TextField", 27);

      s_Aliases.RegisterTypeAlias(typeof(ParagraphField), "ParagraphField", 32);
      s_Aliases.RegisterTypeAlias(typeof(ShapeField), "ShapeField", 33);
      s_Aliases.RegisterTypeAlias(typeof(SubreportField), "SubreportField", 34);
      s_Aliases.RegisterTypeAlias(typeof(CheckBoxField), "CheckBoxField", 35);
      s_Aliases.RegisterTypeAlias(typeof(CheckMark), "CheckMark", 36);
      s_Aliases.RegisterTypeAlias(typeof(Watermark), "Watermark", 39);
      s_Aliases.RegisterTypeAlias(typeof(ReportParameterValue), "SubreportParameterValue", 40);

      s_Aliases.RegisterTypeAlias(typeof(BarcodeOptions), "BarcodeOptions", 28);

      s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetBookmark), "ReportLinkTargetBookmark", 41);
      s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetUrl), "ReportLinkTargetUrl", 42);
      s_Aliases.RegisterTypeAlias(typeof(ParagraphText), "ParagraphText", 43);

      s_Aliases.RegisterTypeAlias(typeof(RtfField), "RtfField", 37);

      s_Aliases.RegisterTypeAlias(typeof(ChartField), "ChartField", 23);
      s_Aliases.RegisterTypeAlias(typeof(Chart.ChartDataGroup), "ChartDataGroup", 29);
      s_Aliases.RegisterTypeAlias(typeof(Chart.ChartDataSeries), "ChartDataSeries", 30);
      s_Aliases.RegisterTypeAlias(typeof(Chart.ChartDataValue), "ChartDataValue", 31);
      s_Aliases.RegisterTypeAlias(typeof(Chart.ChartVisualEffectsStyle), "ChartVisualEffectsStyle", 38);

      s_Aliases.RegisterTypeAlias(typeof(FlexChartField), "FlexChartField", 44);
      s_Aliases.RegisterTypeAlias(typeof(C1.Win.FlexReport.FlexChart.Series), "FlexChartSeries", 45);
      s_Aliases.RegisterTypeAlias(typeof(C1.Win.FlexReport.FlexChart.DataGroup), "FlexChartDataGroup", 46);

      s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetScript), "ReportLinkTargetScript", 47);
      s_Aliases.RegisterTypeAlias(typeof(SortDirection), "SortDirection", 48);

      s_Aliases.RegisterTypeAlias(typeof(C1.Win.FlexReport.FlexChart.TrendLine), "FlexChartTrendLine", 49);

      s_Aliases.RegisterTypeAlias(typeof(PolygonShape), "Polygon", 50);
    }

    // Type alias cache (no changes are allowed)
    private static TypeAliases s_Aliases;

    /// <summary>
    /// Candidate nodes whose inner text is a report name; ReadSubreport loads the parent of a
    /// matching node.
    /// </summary>
    private IList<XmlNodeWrapperBase> _reportNodes;

    /// <summary>
    /// Both embedding flags default to true.
    /// </summary>
    private bool _embedImages = true;
    private bool _embedSubReports = true;
    /// <summary>
    /// Reset to zero at the start of each serialize and deserialize pass, so numbering restarts per
    /// document.
    /// </summary>
    private int _pictureCounter;

    public C1ReportSerializer()
      : base()
    {
      // Every instance shares the one static alias table rather than building its own.
      Aliases = s_Aliases;
    }



    protected override Assembly LoadAssembly(string assemblyName)
    {
      // Comparison is exact after invariant lower-casing, so "C1.Win.FlexReport.CustomFields.4"
      // becomes the lower-case 4.5 name; any other name, including the 5 and 6 names, passes
      // through unchanged.
      string lowerName = assemblyName.ToLower(CultureInfo.InvariantCulture);
      if (s_AllCustomFieldsAssemblies.Contains(lowerName))
        assemblyName = c_CustomFieldsAssembly;

      return base.LoadAssembly(assemblyName);
    }

    protected override void InitSerialize()
    {
      base.InitSerialize();

      _pictureCounter = 0;
    }

    protected override void InitDeserialize()
    {
      base.InitDeserialize();

      _pictureCounter = 0;
    }

    public bool EmbedImages
    {
      get { return _embedImages; }
      set { _embedImages = value; }
    }

    public bool EmbedSubReports
    {
      get { return _embedSubReports; }
      set { _embedSubReports = value; }
    }

    public IList<XmlNodeWrapperBase> ReportNodes
    {
      get { return _reportNodes; }
      set { _reportNodes = value; }
    }

    public int PictureCounter
    {
      get { return _pictureCounter; }
      set { _pictureCounter = value; }
    }

    public new C1FlexReport RootObject
    {
      // Throws InvalidCastException if the root object is not a C1FlexReport.
      get { return (C1FlexReport)base.RootObject; }
    }

    internal delegate XmlNodeWrapperBase GetSubreportDelegate(string reportName);

    /// <summary>
    /// Consulted by ReadSubreport only when ReportNodes is null.
    /// </summary>
    internal GetSubreportDelegate GetSubreport;


    /// <summary>
    /// Subclasses choose the property table; both directions run through that same table, which
    /// keeps written and read properties in step.
    /// </summary>
    public abstract class LineSerializer : IC1Serializable
    {
      public Line Line;

      internal abstract Line.PropsTable GetPropsTable();

      #region IC1Serializable

      /// <summary>
      /// Serializes the object proprties to the <see cref="C1WriterBase"/> specified. 
      /// Please note; this code has to remain in sync with the Deserialize one.
      /// </summary>
      /// <param name="writer"><see cref="C1WriterBase"/> to serialize to. </param>
      public void Serialize(C1WriterBase writer)
      {
        GetPropsTable().Serialize(writer, Line);
      }

      public void Deserialize(C1ReaderBase reader)
      {
        GetPropsTable().Deserialize(reader, Line);
      }

      #endregion

      /// <summary>
      /// Intentionally does nothing; properties are read only through Deserialize.
      /// </summary>
      public void ReadProp(C1ReaderBase reader)
      {
      }
    }
  }

  /// <summary>
  /// Helper class with extension methods for reading and writing report values.
  /// </summary>
  internal static class C1WriterReaderExt
  {
    public static void WriteElementSize(this C1WriterBase writer, string name, C1.Chart.ElementSize value)
    {
      // A null size is still written as a null object, so reading it back yields null.
      if (value == null)
      {
        writer.WriteObject(name, null, false, false);
        return;
      }

      writer.WriteObject(name, new ElementSizeSerializer(value), false, false);
    }

    public static void ReadElementSize(this C1ReaderBase reader, ref C1.Chart.ElementSize value)
    {
      // When value is non-null the converter wraps that same instance; when null it starts from a
      // new ElementSize.
      var converter = new ElementSizeSerializer(value);
      converter = (ElementSizeSerializer)reader.ReadObject(converter, null);
      // A null result means a null was stored, and the caller's size is cleared.
      if (converter == null)
      {
        value = null;
        return;
      }

      // Only a caller that passed null needs the size the converter created; otherwise value
      // already refers to the wrapped instance.
      if (value == null)
        value = converter.ElementSize;
    }

    private class ElementSizeSerializer : IC1Serializable
    {
      private const string c_SizeType = "SizeType";
      private const string c_Value = "Value";

      /// <summary>
      /// Never null: the constructor substitutes a new ElementSize for a null argument.
      /// </summary>
      public C1.Chart.ElementSize ElementSize;

      public ElementSizeSerializer(C1.Chart.ElementSize elementSize)
      {
        ElementSize = elementSize == null ? new C1.Chart.ElementSize() : elementSize;
      }

      public void Deserialize(C1ReaderBase reader)
      {
        // Unknown property names are skipped, and properties absent from the input keep their
        // current values.
        while (reader.ReadProp())
        {
          string propName = reader.PropName;
          switch (propName)
          {
            case c_SizeType:
              ElementSize.SizeType = reader.ReadEnum<C1.Chart.ElementSizeType>();
              break;
            case c_Value:
              ElementSize.Value = ElementSize.Value = reader.ReadDouble();
              break;
          }
        }
      }

      public void ReadProp(C1ReaderBase reader)
      {
      }

      /// <summary>
      /// Writes the same two property names that Deserialize reads.
      /// </summary>
      public void Serialize(C1WriterBase writer)
      {
        writer.WriteEnum(c_SizeType, ElementSize.SizeType);
        writer.WriteDouble(c_Value, ElementSize.Value);
      }
    }

    public static void WriteFont(this C1WriterBase writer, string name, FontHolder fontHolder)
    {
      // A holder without a font writes no element at all, so ReadFont sees nothing and the holder
      // keeps its state.
      if (fontHolder._font != null)
        writer.WriteObject(name, fontHolder, false, false);
    }

    public static void ReadFont(this C1ReaderBase reader, FontHolder fontHolder)
    {
      reader.ReadObject(fontHolder, null);
    }

    public static void WriteSubreport(this C1WriterBase writer, string name, C1FlexReport subreport)
    {
      // A null subreport writes nothing.
      if (subreport == null) return;

      // Embedding writes the whole report; otherwise only its ReportName is stored and must be
      // resolvable when reading.
      if (((C1ReportSerializer)writer.Serializer).EmbedSubReports)
        writer.WriteObject(name, subreport, false, true);
      else
        writer.WriteObject(name, subreport.ReportName, false, true, true);
    }

    public static C1FlexReport ReadSubreport(this C1ReaderBase reader)
    {
      C1ReportSerializer ser = (C1ReportSerializer)reader.Serializer;

      // The stored value is either an embedded report or a report name string.
      var val = reader.ReadObject(null, null);
      C1FlexReport subreport = val as C1FlexReport;
      if (subreport != null)
      {
        // Embedded subreports take the serializer's base path so their relative resources resolve
        // against the parent's location.
        subreport.BasePath = ser.BasePath;
        return subreport;
      }

      string subrName = val as string;
      if (!string.IsNullOrEmpty(subrName))
      {
        XmlNodeWrapperBase subreportNode = null;
        if (ser.ReportNodes != null)
        {
          foreach (var node in ser.ReportNodes)
          {
            // Names match ignoring case, so "Details" finds a node whose text is "details"; the
            // first match wins, and its parent node is the one that gets loaded.
            if (string.Compare(node.GetInnerText(), subrName, StringComparison.OrdinalIgnoreCase) == 0)
            {
              subreportNode = node.GetParent();
              break;
            }
          }
        }
        else if (ser.GetSubreport != null)
        {
          subreportNode = ser.GetSubreport(subrName);
        }

        if (subreportNode != null)
        {
          // The node is loaded with the parent's base path, format version and node list, so
          // nested subreports resolve the same way.
          subreport = new C1FlexReport();
          subreport.BasePath = ser.BasePath;
          subreport.Load(subreportNode, ser.BasePath, ser.FormatVersion, ser.ReportNodes, null);
          return subreport;
        }
      }

      // Reached for a null or empty name, or when neither ReportNodes nor the callback yields a
      // node.
      return null;
    }
  }
}
