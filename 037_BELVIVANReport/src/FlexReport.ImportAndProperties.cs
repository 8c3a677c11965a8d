using System;
using System.Globalization;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Export;
using BELVIVAN.Report.Export;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Report.Serialization;
using Strings = BELVIVAN.Report.Rendering.Strings;

namespace BELVIVAN.Report
{
	/// <summary>
	/// Represents a FlexReport.
	/// </summary>
	public partial class FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
	{
		#region ** public properties
		#region Export
		/// <summary>
		/// Renders the <see cref="FlexReport"/> to the given filter.
		/// </summary>
		/// <param name="filter">Filter.</param>
		public void RenderToFilter(ExportFilter filter)
		{
			Export(filter);
		}

		/// <summary>
		/// Renders asynchronously the <see cref="FlexReport"/> to the given filter.
		/// </summary>
		/// <param name="filter">Filter.</param>
		/// <returns>IAsyncActionWithProgress instance.</returns>
		public IAsyncActionWithProgress<double> RenderToFilterAsyncEx(ExportFilter filter)
		{
			return ExportAsyncEx(filter);
		}

		/// <summary>
		/// Renders asynchronously the <see cref="FlexReport"/> to the given filter.
		/// </summary>
		/// <param name="filter">Filter.</param>
		/// <returns>Task instance.</returns>
		public System.Threading.Tasks.Task RenderToFilterAsync(ExportFilter filter)
		{
			return ExportAsync(filter);
		}
		#endregion Export
		#endregion


		#region ** static properties
		/// <summary>
		/// Gets the FlexReport XML format version. 
		/// </summary>
		public static BELVIVAN.Document.Serialization.C1FormatVersion FormatVersion
		{
			get { return s_FormatVersion; }
		}

		/// <summary>
		/// Gets or sets whether the text in the reports that are created without explicit specifying values for RightToLeft should be right to left.
		/// </summary>
		public static bool DefaultRightToLeft
		{
			get { return s_DefaultRightToLeft; }
			set { s_DefaultRightToLeft = value; }
		}

		/// <summary>
		/// Gets or sets the base directory that the report uses to find relative paths. This property allows report authors to store reports and report data in shared folders even when the path to the folder in these reports is relative.
		/// Value set to this static DefaultBasePath has lower precedence then FlexReport.BasePath settings of each individual report. 
		/// </summary>
		public static string DefaultBasePath
		{
			get { return s_DefaultBasePath; }
			set { s_DefaultBasePath = value; }
		}

		/// <summary>
		/// Gets or sets the printer to use for text measurements. 
		/// </summary>
		/// <remarks>
		/// Normally this property should be set to the name of a dot matrix printer (appearing "in production" but used or high quality final layout).
		/// This setting is recommended to avoid difference in text metrics in report editor and in production environment
		/// If the value is an empty string, the report performs all text measurements with Graphics objects created for null (the default) printer.
		/// </remarks>
		public static string MeasurementPrinterName
		{
			get { return s_MeasurementPrinterName; }
			set { s_MeasurementPrinterName = value; }
		}

		/// <summary>
		/// Gets or sets the flavor of the graphics device to use for text measurements. 
		/// </summary>
		/// <remarks>
		/// In the process of measuring text the corecly selected device helps to avoid differences in text metrics in report editor and in production environment.
		/// Typically the FlexReport uses device context of the prinier set to MeasurementPrinterName.
		/// But if the printer is set to ByReportPage or ByDocument then the device context of the default printer is used.
		/// </remarks>
		public static MeasurementDevice MeasurementDevice
		{
			get { return s_MeasurementDevice; }
			set { s_MeasurementDevice = value; }
		}
		#endregion

		#region ** static methods
		/// <summary>
		/// Gets the base directory used to resolve relative paths of the specified report.
		/// </summary>
		/// <param name="report">The report, may be null.</param>
		/// <returns>The report's BasePath, or DefaultBasePath, or the current directory.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetActualBasePath(FlexReport report)
		{
			if (report != null && !string.IsNullOrEmpty(report.BasePath))
			{
				return report.BasePath;
			}
			if (!string.IsNullOrEmpty(DefaultBasePath))
			{
				return DefaultBasePath;
			}
			return Environment.CurrentDirectory;
		}

		/// <summary>
		/// Gets the names of the reports contained in a report definition file.
		/// </summary>
		/// <param name="fileName">Name of the report definition file.</param>
		/// <returns>Array of report names.</returns>
		public static string[] GetReportList(string fileName)
		{
			return GetReportList(CreateXmlDocumentWrapperFromFile(fileName));
		}

		/// <summary>
		/// Gets the names of the reports contained in a report definition stream.
		/// </summary>
		/// <param name="stream">Stream with the report definitions.</param>
		/// <returns>Array of report names.</returns>
		public static string[] GetReportList(Stream stream)
		{
			return GetReportList(CreateXmlDocumentWrapper(stream));
		}

		/// <summary>
		/// Gets the names of the reports contained in an <see cref="XmlDocument"/>.
		/// </summary>
		/// <param name="doc">Document with the report definitions.</param>
		/// <returns>Array of report names.</returns>
		public static string[] GetReportList(XmlDocument doc)
		{
			return GetReportList(XmlDocumentWrapper.FromXmlDocument(doc));
		}

		/// <summary>
		/// Gets the names of the reports contained in an <see cref="XDocument"/>.
		/// </summary>
		/// <param name="doc">Document with the report definitions.</param>
		/// <returns>Array of report names.</returns>
		public static string[] GetReportList(XDocument doc)
		{
			return GetReportList(XDocumentWrapper.FromXDocument(doc));
		}
		#endregion

		#region ** report-specific methods
		#region private methods
		private Field ImportField(XmlNodeWrapperBase fieldNode, string version)
		{
			var field = new Field();
			field.ParentReport = this;
			field.Import(fieldNode);

			// some defaults changed to improve line positions and sizes
			var build = Build.ParseFromString(version);
			if (build == null || Build.Compare(build, s_LineSpacingBuild) < 0)
			{
				field.LineSpacing = 100;
			}

			return field;
		}

		private FieldBase ImportChartField(XmlNodeWrapperBase fieldNode, string typeName)
		{
			// unsupported chart
			return new TextField()
			{
				ParentReport = this,
				Text = string.Format(Strings.UnsupportedFieldType, typeName)
			};
		}

		private BarCodeField ImportQRCodeField(XmlNodeWrapperBase fieldNode)
		{
			// qr code
			var field = new BarCodeField();
			field.ParentReport = this;
			field.Import(fieldNode);
			return field;
		}

		private TextField ImportGradientField(XmlNodeWrapperBase fieldNode)
		{
			// gradient creator
			var field = new TextField();
			field.ParentReport = this;
			field.Import(fieldNode);
			return field;
		}

		private static bool ReadPropertyValue(object obj, PropertyInfo pi, string s)
		{
			object val = null;
			if (pi.PropertyType == typeof(bool))
			{
				// we save bool values differently than .NET serialization
				int i;
				if (!int.TryParse(s, out i))
				{
					return false;
				}
				val = (i != 0);
			}
			else if (pi.PropertyType == typeof(Color))
			{
				Color color;
				if (!Legacy.Utils.TryReadColor(s, out color))
				{
					return false;
				}
				val = color;
			}
			else
			{
				var tc = System.ComponentModel.TypeDescriptor.GetConverter(pi.PropertyType);
				if (tc == null)
				{
					return false;
				}
				try
				{
					if (!tc.CanConvertFrom(typeof(string)))
					{
						return false;
					}
					val = tc.ConvertFromInvariantString(s);
				}
				catch
				{
					return false;
				}
			}

			try
			{
				pi.SetValue(obj, val, null);
				return true;
			}
			catch
			{
				return false;
			}
		}

		internal static void SaveCustomProperties(object obj, System.Xml.XmlWriter xmlWriter)
		{
			foreach (var pi in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (!pi.CanRead || !pi.CanWrite)
					continue;

				if (!pi.PropertyType.IsSerializable)
					continue;	// .net serialization is used, so let's use the same rules for our state engine

				// skip properties marked as non-serializable
				object[] attrs = pi.GetCustomAttributes(typeof(System.ComponentModel.DesignerSerializationVisibilityAttribute), false);
				if (attrs.Length > 0)
				{
					var desAttr = attrs[0] as DesignerSerializationVisibilityAttribute;
					if (desAttr.Visibility == DesignerSerializationVisibility.Hidden)
						continue;
				}

				var val = pi.GetValue(obj, null);
				if (val == null)
					continue;

				object defaultVal = null;
				attrs = pi.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), false);
				if (attrs.Length > 0)
				{
					defaultVal = ((System.ComponentModel.DefaultValueAttribute)attrs[0]).Value;
				}
				else
				{
					var mi = obj.GetType().GetMethod("ShouldSerialize" + pi.Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[0], null);
					if (mi != null && (bool)(mi.Invoke(obj, null)) == false)
						continue;
				}

				if (val.Equals(defaultVal))
					continue;

				// empty strings are written only when a default value is specified
				if (!val.Equals(string.Empty) || defaultVal != null)
				{
					if (val is bool)
						xmlWriter.WriteElementString(pi.Name, ((bool)val) ? "-1" : "0");
					else if (pi.PropertyType.IsEnum)
					{
						if (pi.PropertyType.GetEnumUnderlyingType() == typeof(int))
							xmlWriter.WriteElementString(pi.Name, ((int)val).ToString(CultureInfo.InvariantCulture));
						if (pi.PropertyType.GetEnumUnderlyingType() == typeof(short))
							xmlWriter.WriteElementString(pi.Name, ((short)val).ToString(CultureInfo.InvariantCulture));
					}
					else if (val is Color)
					{
						var c = (Color)val;
						if (defaultVal is string)
						{
							System.Drawing.Color dc = System.Drawing.Color.FromName((string)defaultVal);
							if ((c.R == dc.R) && (c.G == dc.G) && (c.B == dc.B) && (c.A == dc.A))
								continue;
						}
						xmlWriter.WriteElementString(pi.Name, System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B)).ToString(CultureInfo.InvariantCulture));
					}
					else
					{
						var tc = System.ComponentModel.TypeDescriptor.GetConverter(val.GetType());
						xmlWriter.WriteElementString(pi.Name, tc.ConvertToInvariantString(val));
					}
				}
			}
		}

		internal static void LoadCustomProperties(object obj, XmlNodeWrapperBase fieldNode)
		{
			foreach (var pi in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (!pi.CanRead || !pi.CanWrite)
					continue;

				if (!pi.PropertyType.IsSerializable)
					continue;	// .net serialization is used, so let's use the same rules for our state engine

				// skip properties marked as non-serializable
				object[] attrs = pi.GetCustomAttributes(typeof(System.ComponentModel.DesignerSerializationVisibilityAttribute), false);
				if (attrs.Length > 0)
				{
					var desAttr = attrs[0] as DesignerSerializationVisibilityAttribute;
					if (desAttr.Visibility == DesignerSerializationVisibility.Hidden)
						continue;
				}

				var list = fieldNode.SelectNodes(pi.Name);
				if (list != null && list.Count > 0)
				{
					var node = list[0];
					ReadPropertyValue(obj, pi, node.GetInnerText());
				}
			}
		}

		private Assembly LoadCustomFieldAssembly(string assemblyName)
		{
			var asm = Assembly.LoadWithPartialName(assemblyName);
			if (asm == null)
			{
				throw new Exception(string.Format(Strings.FailedToLoadCustomFieldAssembly, assemblyName));
			}
			return asm;
		}

		private Field ImportCustomField(XmlNodeWrapperBase fieldNode, XmlNodeWrapperBase customNode, string assemblyName, string fieldTypeName)
		{
			try
			{
				var asm = LoadCustomFieldAssembly(assemblyName);
				var fieldType = asm.GetType(fieldTypeName, false, true);
				if (fieldType == null || !typeof(Field).IsAssignableFrom(fieldType))
				{
					throw new InvalidCastException(fieldTypeName);
				}
				Field field = (Field)Activator.CreateInstance(fieldType);
				field.ParentReport = this;
				field.Import(fieldNode);

				if (customNode != null)
				{
					LoadCustomProperties(field, customNode);
				}

				return field;
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format(Strings.FailedToCreateCustomField, fieldTypeName, assemblyName, ex.Message));
			}
		}
		#endregion

		#region legacy import
		internal void ImportLegacy(XmlNodeWrapperBase reportNode)
		{
			_reportName = Legacy.Utils.ReadString(reportNode, "Name", null);

			XmlNodeWrapperBase node = reportNode.SelectSingleNode("ReportInfo");
			if (node != null)
			{
				_reportInfo.Import(node);
			}

			node = reportNode.SelectSingleNode("DataSource");
			if (node != null)
			{
				// there is one "default" instance created in collection ctor
				_dataSources[0].Import(node);
			}

			node = reportNode.SelectSingleNode("Layout");
			if (node != null)
			{
				_layout.Import(node);
			}

			Legacy.Utils.ReadFont(_font, reportNode, "Font");

			_onOpen = Legacy.Utils.ReadString(reportNode, "OnOpen", null);
			_onClose = Legacy.Utils.ReadString(reportNode, "OnClose", null);
			_onNoData = Legacy.Utils.ReadString(reportNode, "OnNoData", null);
			_onPage = Legacy.Utils.ReadString(reportNode, "OnPage", null);
			_onError = Legacy.Utils.ReadString(reportNode, "OnError", null);
			_globalScripts = Legacy.Utils.ReadString(reportNode, "GlobalScripts", null);

			_maxPages = Legacy.Utils.ReadInt(reportNode, "MaxPages", 0);

            _doEvents = Legacy.Utils.ReadBool(reportNode, "DoEvents", true);
			_tag = Legacy.Utils.ReadTag(reportNode, "Tag", null);

			_growShrinkMode = Legacy.Utils.ReadEnum<GrowShrinkModeEnum>(reportNode, "GrowShrinkMode",GrowShrinkModeEnum.C1Report);
            _ignoreScriptErrors = Legacy.Utils.ReadBool(reportNode, "IgnoreScriptErrors", true);
			_exposeScriptObjects = Legacy.Utils.ReadBool(reportNode, "ExposeScriptObjects", false);

			_recordsPerPage = Legacy.Utils.ReadInt(reportNode, "RecordsPerPage", 0);

			_rightToLeft = Legacy.Utils.ReadNullableBool(reportNode, "RightToLeft", null);

            BehaviorOptions.EnableAggregatesOnReportFields = true; // true is default.

			node = reportNode.SelectSingleNode("CompatibilityOptions");
			if (node != null)
			{
				_behaviorOptions.Import(node);
			}

			string version = reportNode.GetAttr("version");
			if (version == null)
			{
				version = string.Empty;
			}
			bool summaryCompatibility = reportNode.SelectSingleNode("Fields/Field/BackStyle") != null;

			// we need to load groups first so sections and fields can reference them
			var list = reportNode.SelectNodes("Groups/Group");
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					var group = new Group();
					group.ParentReport = this;
					group.Import(list[i]);
					_groups.Items.Add(group);
				}
			}

			list = reportNode.SelectNodes("Sections/Section");
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					int type;
					var node2 = list[i].SelectSingleNode("Type");
					if (node2 != null)
					{
						if (!int.TryParse(node2.GetInnerText(), NumberStyles.Any, CultureInfo.InvariantCulture, out type))
						{
							type = i;
						}
					}
					else
					{
						type = i;
					}

					Section section;
					if (type < 0 || type >= _sections.Count)
					{
						section = new Section(this, (SectionTypeEnum)type, null, true);
						_sections.Items.Add(section);
					}
					else
					{
						section = _sections[type];
					}

					section.Import(list[i]);
				}
			}

			list = reportNode.SelectNodes("Fields/Field");
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					var fieldNode = list[i];
					FieldBase f;
					var customNode = fieldNode.SelectSingleNode("CustomField");
					// check for custom field
					if (customNode == null || string.IsNullOrEmpty(customNode.GetAttr("asm")) || string.IsNullOrEmpty(customNode.GetAttr("class")))
					{
						f = ImportField(fieldNode, version);
					}
					else
					{
						string assemblyName = customNode.GetAttr("asm").ToLower(CultureInfo.InvariantCulture);
						string fieldTypeName = customNode.GetAttr("class");

						if (fieldTypeName.EndsWith(".Chart"))
						{
							f = ImportChartField(fieldNode, fieldTypeName);
						}
						else if (fieldTypeName.EndsWith(".QRCode"))
						{
							f = ImportQRCodeField(fieldNode);
						}
						else if (fieldTypeName.EndsWith(".Gradient"))
						{
							f = ImportGradientField(fieldNode);
						}
						else
						{
							f = ImportCustomField(fieldNode, customNode, assemblyName, fieldTypeName);
						}
					}

					if (summaryCompatibility)
					{
						// in pre 4.0, summaries wouldn't override the explicitly set backcolor, unless
						// 'transparent' was set. In 4.0 we added a check for backstyle to bypass that.
						// Since we lost the legacy backstyle--if it exists at all--we have to differentiate
						// between 'white' and default values...
						var solidBack = f.Background as BELVIVAN.Document.C1SolidBrush;
						if (solidBack != null && !BELVIVAN.Core.ColorEx.IsTransparent(solidBack.Color) && fieldNode.SelectSingleNode("BackStyle") == null)
						{
							solidBack.SetColor(ColorEx.Transparent);
						}
					}


					_fields.Items.Add(f);
				}
			}

			_sections.Normalize(_groups.Count);

			if (_layout.Columns > 1)
			{
				// Correct old layouts where column layout and section flags disagreed.
				// Old-school layout is down:
				bool down = _layout.ColumnLayout == ColumnLayoutEnum.Down;
				foreach (var section in _sections)
				{
					if (section.Type >= SectionTypeEnum.Group)
					{
						section.SetFlag(8, down);
					}
				}
			}

			// fixup aggregate labels: only visible, nonzero-sized headers can have them
			foreach (var g in _groups)
			{
				var header = g.SectionHeader;
				if (!header.Visible || FC.LEQ(header.Height, 0))
				{
					g.OutlineLabel.Value = null;
				}
			}
		}
		#endregion
		#endregion

		#region ** Events and triggers
		/// <summary>
		/// Occurs when rendering generation has been completed.
		/// </summary>
		[Obsolete("Use GenerateCompleted instead")]
		public event EventHandler<AsyncCompletedEventArgs> RenderCompleted
		{
			add { GenerateCompleted += value; }
			remove { GenerateCompleted -= value; }
		}

		/// <summary>
		/// Occurs when report definition is changed.
		/// </summary>
		public event EventHandler ReportDefinitionChanged;

		/// <summary>
		/// Occurs when a report generation is starting.
		/// </summary>
		public event EventHandler StartReport;

		/// <summary>
		/// Occurs when a report generation has been completed.
		/// </summary>
		public event EventHandler EndReport;

		/// <summary>
		/// Occurs when the report has been generated and contains one or more errors.
		/// </summary>
		public event ReportErrorEventHandler ReportError;

		/// <summary>
		/// Occurs when a value of the specified scripting object name is requested.
		/// </summary>
		public event ReportGetScriptObjectEventHandler GetScriptObject;

		/// <summary>
		/// Occurs when there is no records shown on the report.
		/// </summary>
		public event EventHandler NoData;

		/// <summary>
		/// Occurs after a section is rendered.
		/// </summary>
		public event ReportEventHandler StartSection;

		/// <summary>
		/// Occurs after a section has completed rendering.
		/// </summary>
		public event ReportEventHandler PrintSection;

		/// <summary>
		/// Occurs before the start of a report page.
		/// </summary>
		public event ReportEventHandler StartPage;

		/// <summary>
		/// Occurs after a page has been rendered on the current report.
		/// </summary>
		public event ReportEventHandler EndPage;
		#endregion

		#region ** IC1Serializable
		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			GetPropsTable().Serialize(writer, this);
			Write(writer);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			_sections.ClearInt();
			_dataSources.ClearInt();
			GetPropsTable().Deserialize(reader, this);
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
			ReadProp(reader);
		}


		#region ** props
		// implementation of properties

		/// <summary>
		/// Represents PropsTable for FlexReport
		/// </summary>
		/// <typeparam name="T"></typeparam> to be serialized
		internal partial class PropsTable<T> : C1PropsTable<T> where T : FlexReport
		{
			const string c_Name = "Name";
			const string c_MaxPages = "MaxPages";
			const string c_IgnoreScriptErrors = "IgnoreScriptErrors";
			const string c_ExposeScriptObjects = "ExposeScriptObjects";
			const string c_OnOpen = "OnOpen";
			const string c_OnClose = "OnClose";
			const string c_OnNoData = "OnNoData";
			const string c_OnPage = "OnPage";
			const string c_OnError = "OnError";
			const string c_OnGlobalScripts = "GlobalScripts";
			const string c_Tag = "Tag";
			const string c_LabelOffset = "LabelOffset";
			const string c_GrowShrinkMode = "GrowShrinkMode";
			const string c_RecordsPerPage = "RecordsPerPage";
			const string c_ReportInfo = "ReportInfo"; 
			const string c_FontProcessingOptions = "FontProcessingOptions";
			const string c_BehaviorOptions = "BehaviorOptions";
			const string c_Layout = "Layout";
			const string c_Font = "Font";
			const string c_Groups = "Groups";
			const string c_Sections = "Sections";
			const string c_DataSources = "DataSources";
			const string c_ReportParameters = "ReportParameters";
			const string c_Fields = "Fields";
			const string c_Culture = "Culture";
			const string c_Watermark = "Watermark";
			const string c_Overlay = "Overlay";
			const string c_DataSourceName = "DataSourceName";
			const string c_RightToLeft = "RightToLeft";
		}

		#endregion

		Section IRepeatedFooter.Section
		{
			get { return _sections.Footer; }
		}

		DataScope IRepeatedFooter.DataScope
		{
			get { return _reportDataScope; }
		}
		#endregion ** IC1Serializable
	}
}
