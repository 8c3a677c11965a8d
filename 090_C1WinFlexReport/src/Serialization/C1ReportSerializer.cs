using System;
using System.Collections.Generic;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexChart;
using System.Globalization;
using System.Reflection;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport.Serialization
{
    internal class C1ReportSerializer : C1Serializer
    {
        /// <summary>
        /// Assembly names are compared in lowercase, so these constants must stay lowercase to
        /// match.
        /// </summary>
        private const string c_CustomFieldsAssembly_4 = "c1.win.flexreport.customfields.4";
        private const string c_CustomFieldsAssembly_45 = "c1.win.flexreport.customfields.4.5";
        private const string c_CustomFieldsAssembly_5 = "c1.win.flexreport.customfields.5";
        private const string c_CustomFieldsAssembly_6 = "c1.win.flexreport.customfields.6";

        private const string c_CustomFieldsAssembly = c_CustomFieldsAssembly_6;

        /// <summary>
        /// Holds the custom-fields assembly names that LoadAssembly redirects to
        /// c_CustomFieldsAssembly.
        /// </summary>
        private static readonly List<string> s_AllCustomFieldsAssemblies = new List<string>();

        private bool _embedImages = true;
        private bool _embedSubReports = true;
        private IList<XmlNodeWrapperBase> _reportNodes;
        private int _pictureCounter;
        internal GetSubreportDelegate GetSubreport;

        static private TypeAliases s_Aliases = new TypeAliases();
        /// <summary>
        /// Registers a fixed name and numeric id for each serialized type. SortDefinition takes two
        /// comma-separated names, so either one maps to it.
        /// </summary>
        static C1ReportSerializer()
        {
            s_AllCustomFieldsAssemblies.Add(c_CustomFieldsAssembly_4);
            s_AllCustomFieldsAssemblies.Add(c_CustomFieldsAssembly_45);
            s_AllCustomFieldsAssemblies.Add(c_CustomFieldsAssembly_5);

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
            // SortDefinition was previously called SortExpression; we use it to be able to serialize earlier versions
            s_Aliases.RegisterTypeAlias(typeof(SortDefinition), "SortDefinition,SortExpression", 25);
            s_Aliases.RegisterTypeAlias(typeof(ReportLabeledValue), "ReportLabeledValue", 26);
            s_Aliases.RegisterTypeAlias(typeof(TextField), "TextField", 27);
            // Ids after ChartField's 23 are written as an offset from 23. (int)9.0 + 23 gives 32
            // for ParagraphField, BarcodeOptions gets 28 and PolygonShape gets 50.
            s_Aliases.RegisterTypeAlias(typeof(ParagraphField), "ParagraphField", (int)9.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(ShapeField), "ShapeField", (int)10.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(SubreportField), "SubreportField", (int)11.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(CheckBoxField), "CheckBoxField", (int)12.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(CheckMark), "CheckMark", (int)13.0 + 23);

            s_Aliases.RegisterTypeAlias(typeof(Watermark), "Watermark", (int)16.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(ReportParameterValue), "SubreportParameterValue", (int)17.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(BarcodeOptions), "BarcodeOptions", (int)5.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetBookmark), "ReportLinkTargetBookmark", (int)18.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetUrl), "ReportLinkTargetUrl", (int)19.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(ParagraphText), "ParagraphText", (int)20.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(RtfField), "RtfField", (int)14.0 + 23);
#if REPORT_CHART // the legacy chart field's types: with -p:ReportChartTrial=true
            s_Aliases.RegisterTypeAlias(typeof(ChartField), "ChartField", 23);

            s_Aliases.RegisterTypeAlias(typeof(ChartDataGroup), "ChartDataGroup", (int)6.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(ChartDataSeries), "ChartDataSeries", (int)7.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(ChartDataValue), "ChartDataValue", (int)8.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(ChartVisualEffectsStyle), "ChartVisualEffectsStyle", (int)15.0 + 23);
#endif
            s_Aliases.RegisterTypeAlias(typeof(FlexChartField), "FlexChartField", (int)21.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(Series), "FlexChartSeries", (int)22.0 + 23);
            s_Aliases.RegisterTypeAlias(typeof(DataGroup), "FlexChartDataGroup", (int)23.0 + 23);

            s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetScript), "ReportLinkTargetScript", (int)24.0 + 23);

            s_Aliases.RegisterTypeAlias(typeof(SortDirection), "SortDirection", (int)25.0 + 23);

            s_Aliases.RegisterTypeAlias(typeof(TrendLine), "FlexChartTrendLine", (int)26.0 + 23);

            s_Aliases.RegisterTypeAlias(typeof(PolygonShape), "Polygon", (int)27.0 + 23);
        }
        
        /// <summary>
        /// Every instance shares the static alias table built in the static constructor.
        /// </summary>
        public C1ReportSerializer()
        {
            Aliases = s_Aliases;
        }

        /// <summary>
        /// A name listed in s_AllCustomFieldsAssemblies, in any letter case, loads
        /// c_CustomFieldsAssembly instead. Other names pass through unchanged.
        /// </summary>
        protected override Assembly LoadAssembly(string assemblyName)
        {
            string name = assemblyName.ToLower(CultureInfo.InvariantCulture);
            if (s_AllCustomFieldsAssemblies.Contains(name))
                assemblyName = c_CustomFieldsAssembly;

            return base.LoadAssembly(assemblyName);
        }

        /// <summary>
        /// Resets the picture counter so each serialize pass numbers pictures from zero.
        /// </summary>
        protected override void InitSerialize()
        {
            base.InitSerialize();
            _pictureCounter = 0;
        }

        /// <summary>
        /// Resets the picture counter so each deserialize pass numbers pictures from zero.
        /// </summary>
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
            get { return (C1FlexReport)base.RootObject; }
        }

        /// <summary>
        /// Serializes a Line through the property table that the subclass supplies. Line must be
        /// set before Serialize or Deserialize is called.
        /// </summary>
        public abstract class LineSerializer : IC1Serializable
        {
            public Line Line;

            internal abstract Line.PropsTable GetPropsTable();

            public void Serialize(C1WriterBase writer)
            {
                GetPropsTable().Serialize(writer, Line);
            }

            public void Deserialize(C1ReaderBase reader)
            {
                GetPropsTable().Deserialize(reader, Line);
            }

            public void ReadProp(C1ReaderBase reader)
            {
            }
        }

        internal delegate XmlNodeWrapperBase GetSubreportDelegate(string reportName);
    }

    internal static class C1WriterReaderExt
    {
        public static void WriteElementSize(this C1WriterBase writer, string name, C1.Chart.ElementSize value)
        {
            // A null size is still written, as a null object, so reading it back gives null.
            if (value == null)
            {
                writer.WriteObject(name, null, false, false);
            }
            else
            {
                writer.WriteObject(name, new ElementSizeSerializer(value), false, false);
            }
        }
        /// <summary>
        /// When value is not null, the serializer wraps that same instance and fills it in place.
        /// When value is null, a new instance is created and returned through the ref.
        /// </summary>
        public static void ReadElementSize(this C1ReaderBase reader, ref C1.Chart.ElementSize value)
        {
            var sr = new ElementSizeSerializer(value);
            sr = (ElementSizeSerializer)reader.ReadObject(sr, null);

            // A null object in the stream clears the caller's value.
            if (sr == null)
            {
                value = null;
                return;
            }

            if (value == null)
                value = sr.ElementSize;
        }

        public static void WriteFont(
            this C1WriterBase writer,
            string name,
            FontHolder fontHolder)
        {
            // Nothing is written when the holder has no font, so the property is absent from the
            // output.
            if (fontHolder._font != null)
            {
                writer.WriteObject(name, fontHolder, false, false);
            }
        }
        public static void ReadFont(this C1ReaderBase reader, FontHolder fontHolder)
        {
            reader.ReadObject(fontHolder, null);
        }

        public static void WriteSubreport(this C1WriterBase writer, string name, C1FlexReport subreport)
        {
            // A null subreport writes nothing at all.
            if (subreport == null)
                return;

            // Embedding writes the whole report. Otherwise only its name is written and the report
            // is resolved by name on load.
            if (((C1ReportSerializer)writer.Serializer).EmbedSubReports)
            {
                writer.WriteObject(name, subreport, false, true);
            }
            else
            {
                writer.WriteObject(name, subreport.ReportName, false, true, true);
            }
        }
        public static C1FlexReport ReadSubreport(this C1ReaderBase reader)
        {
            var ser = (C1ReportSerializer)reader.Serializer;
            object rpt = reader.ReadObject(null, null);

            var report1 = rpt as C1FlexReport;
            // An embedded subreport takes the serializer's base path, so relative paths resolve
            // against the parent report.
            if (report1 != null)
            {
                report1.BasePath = ser.BasePath;
                return report1;
            }

            string reportName = rpt as string;
            if (!string.IsNullOrEmpty(reportName))
            {
                XmlNodeWrapperBase node = null;

                // ReportNodes takes precedence over GetSubreport. When ReportNodes is set but has
                // no match, the callback is never consulted.
                if (ser.ReportNodes != null)
                {
                    foreach (var n in ser.ReportNodes)
                    {
                        // Names match ignoring case. The first match wins, and its parent node is
                        // the report definition.
                        if (string.Compare(n.GetInnerText(), reportName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            node = n.GetParent();
                            break;
                        }
                    }
                }
                else if (ser.GetSubreport != null)
                {
                    node = ser.GetSubreport(reportName);
                }


                if (node != null)
                {
                    var report = new C1FlexReport();
                    report.BasePath = ser.BasePath;
                    // The same format version and node list are passed on, so linked subreports
                    // nested inside resolve from the same set.
                    report.Load(node, ser.BasePath, ser.FormatVersion, ser.ReportNodes, null);
                    return report;
                }
            }
            // An empty name or a name that cannot be resolved yields null rather than an
            // exception.
            return null;
        }

        private class ElementSizeSerializer : IC1Serializable
        {
            private const string c_SizeType = "SizeType";
            private const string c_Value = "Value";

            public C1.Chart.ElementSize ElementSize;
            public ElementSizeSerializer(C1.Chart.ElementSize elementSize)
            {
                // A null argument is replaced with a new instance, so Deserialize always has an
                // object to fill.
                ElementSize = elementSize == null ? new C1.Chart.ElementSize() : elementSize;
            }
            public void Deserialize(C1ReaderBase reader)
            {
                // Unrecognized property names are skipped.
                while (reader.ReadProp())
                {
                    var s = reader.PropName;
                    switch (s)
                    {
                        case c_SizeType:
                            ElementSize.SizeType = reader.ReadEnum<C1.Chart.ElementSizeType>();
                            break;
                        case c_Value:
                            ElementSize.Value = ElementSize.Value = reader.ReadDouble(); ;
                            break;
                    }
                }
            }

            public void ReadProp(C1ReaderBase reader)
            {
            }

            public void Serialize(C1WriterBase writer)
            {
                writer.WriteEnum(c_SizeType, ElementSize.SizeType);
                writer.WriteDouble(c_Value, ElementSize.Value);
            }
        }
    }
}
