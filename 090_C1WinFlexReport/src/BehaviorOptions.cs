/*
 * Holds the on/off switches that change how a C1FlexReport lays out and runs a report, and all of
 * them default to false. Each property setter ignores a write of the current value. Otherwise it
 * stores the new value and tells the owning report that its definition changed, and the paper-size
 * option also tells the owner's layout first. A single static property table writes and reads the
 * options by name, and its readers set the backing fields directly, so loading raises no change
 * notifications. ShouldSerialize, Reset and AssignFrom work on the fields as a group, and Import
 * reads one option from a legacy XML node.
 */
using System.ComponentModel;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.Document.Layout;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a set of properties that define behavior of the <see cref="C1FlexReport"/> component.
	/// </summary>
    public class BehaviorOptions : IC1Serializable
	{
		#region internals
		/// <summary>
		/// Defaults for the options, one per backing field below. Every one is false, the same
		/// value named in each property's DefaultValue attribute and passed as the default to
		/// WriteBool in the property table.
		/// </summary>
		internal const bool c_DefIgnoreInvisibleFieldsInGrowShrinkSections = false;
		internal const bool c_DefAllowHorizontalSplitting = false;
		internal const bool c_DefUseDefaultPrinterPaperSize = false;
		internal const bool c_DefEnableAggregatesOnReportFields = false;
		internal const bool c_DefIgnoreMarginsForEmptyFields = false;
		internal const bool c_DefFireOnFormatForEachInstanceOfRepeatedGroupSection = false;
		internal const bool c_DefAddOperatorAsInC1Report = false;
		internal const bool c_DefIncreaseSubSectionHeightToFitFields = false;

		/// <summary>
		/// The report that owns these options, and every setter calls back into it on a real
		/// change. With a null owner, a setter that changes its value throws a
		/// NullReferenceException, while setting a property to its current value returns before the
		/// owner is used.
		/// </summary>
		private C1FlexReport _owner;
		/// <summary>
		/// Backing fields, all false on construction. Reset, AssignFrom and the table's read
		/// delegates write them directly instead of going through the properties.
		/// </summary>
		private bool _ignoreInvisibleFieldsInGrowShrinkSections;
		private bool _allowHorizontalSplitting;
		private bool _useDefaultPrinterPaperSize;
		private bool _enableAggregatesOnReportFields;
		private bool _ignoreMarginsForEmptyFields;
		private bool _fireOnFormatForEachInstanceOfRepeatedGroupSection;
		private bool _addOperatorAsInC1Report;
		private bool _increaseSubSectionHeightToFitFields;

		/// <summary>
		/// Only the owning report can create this object, and the constructor binds it to that
		/// report. No option is set here, so every one starts at its false default.
		/// </summary>
		internal BehaviorOptions(C1FlexReport owner)
		{
			_owner = owner;
		}
		/// <summary>
		/// Returns true when at least one option differs from its false default, so an object left
		/// entirely at defaults can be skipped when saving. For example, with only
		/// AllowHorizontalSplitting set, the chain of ORs yields true. The method is virtual, so a
		/// derived class can widen the test.
		/// </summary>
		internal virtual bool ShouldSerialize()
		{
			return _ignoreInvisibleFieldsInGrowShrinkSections || _useDefaultPrinterPaperSize ||
				_allowHorizontalSplitting || _enableAggregatesOnReportFields || _ignoreMarginsForEmptyFields ||
				_fireOnFormatForEachInstanceOfRepeatedGroupSection || _addOperatorAsInC1Report || _increaseSubSectionHeightToFitFields;
		}
		/// <summary>
		/// Puts every option back to false by writing the fields directly. Unlike the setters, it
		/// raises neither OnReportDefinitionChanged nor OnPageLayoutChanged, so the owning report
		/// is not told about the change.
		/// </summary>
		public void Reset()
		{
			_ignoreInvisibleFieldsInGrowShrinkSections = false;
			_useDefaultPrinterPaperSize = false;
			_allowHorizontalSplitting = false;
			_enableAggregatesOnReportFields = false;
			_ignoreMarginsForEmptyFields = false;
			_fireOnFormatForEachInstanceOfRepeatedGroupSection = false;
			_addOperatorAsInC1Report = false;
			_increaseSubSectionHeightToFitFields = false;
		}
		/// <summary>
		/// Copies all eight option values from source field by field, keeping this object's own
		/// owner and raising no change notifications. A null source throws a NullReferenceException
		/// at the first field access.
		/// </summary>
		public void AssignFrom(BehaviorOptions source)
		{
			_ignoreInvisibleFieldsInGrowShrinkSections = source._ignoreInvisibleFieldsInGrowShrinkSections;
			_useDefaultPrinterPaperSize = source._useDefaultPrinterPaperSize;
			_allowHorizontalSplitting = source._allowHorizontalSplitting;
			_enableAggregatesOnReportFields = source._enableAggregatesOnReportFields;
			_ignoreMarginsForEmptyFields = source._ignoreMarginsForEmptyFields;
			_fireOnFormatForEachInstanceOfRepeatedGroupSection = source._fireOnFormatForEachInstanceOfRepeatedGroupSection;
			_addOperatorAsInC1Report = source._addOperatorAsInC1Report;
			_increaseSubSectionHeightToFitFields = source._increaseSubSectionHeightToFitFields;
		}
		/// <summary>
		/// Shows the runtime type name in parentheses, such as (BehaviorOptions), rather than
		/// listing option values; a derived type shows its own name.
		/// </summary>
		public override string ToString()
		{
			return "(" + GetType().Name + ")";
		}
		#endregion

		#region public
		/// <summary>
		/// Increase SubSection height to fit all fields.
		/// The default is false.
		/// Setting this to true improves compatibility with C1Report.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("BehaviorOptions.IncreaseSubSectionHeightToFitFields", "Increase SubSection height to fit all fields. The default is false. Setting this to true improves compatibility with C1Report.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IncreaseSubSectionHeightToFitFields
		{
			get
			{
				return _increaseSubSectionHeightToFitFields;
			}
			set
			{
				// The equality guard keeps a repeated assignment from raising
				// OnReportDefinitionChanged, so only an actual change of value is stored and
				// reported to the owner. The other option setters follow the same pattern.
				if (_increaseSubSectionHeightToFitFields == value)
					return;
				_increaseSubSectionHeightToFitFields = value;
				_owner.OnReportDefinitionChanged();
			}
		}
        /// <summary>
        /// Specifies whether ADD script operator should work as in C1Report.
        /// The default is false.
        /// Setting this to true improves compatibility with C1Report.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("BehaviorOptions.AddOperatorAsInC1Report", "Specifies whether ADD script operator should work as in C1Report. The default is false. Setting this to true improves compatibility with C1Report.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool AddOperatorAsInC1Report
        {
            get
            {
                return _addOperatorAsInC1Report;
            }
            set
            {
                if (_addOperatorAsInC1Report == value)
                    return;
                _addOperatorAsInC1Report = value;
                _owner.OnReportDefinitionChanged();
            }
        }
        /// <summary>
		/// Specifies whether for empty fields with <see cref="FieldBase.AutoHeight"/> or
		/// <see cref="FieldBase.AutoWidth"/> set to <see cref="AutoSizeBehavior.CanShrink"/>,
        /// margins and borders will have zero heights or widths in the generated report layout.
		/// The default is false.
		/// Setting this to true improves compatibility with C1Report.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("BehaviorOptions.IgnoreMarginsForEmptyFields", "Specifies whether for empty fields with FieldBase.AutoHeight or FieldBase.AutoWidth set to AutoSizeBehavior.CanShrink, margins and borders will have zero heights or widths in the generated report layout.The default is false.Setting this to true improves compatibility with C1Report.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IgnoreMarginsForEmptyFields
		{
			get
			{
				return _ignoreMarginsForEmptyFields;
			}
			set
			{
				if (_ignoreMarginsForEmptyFields == value)
					return;
				_ignoreMarginsForEmptyFields = value;
				_owner.OnReportDefinitionChanged();
			}
		}
		/// <summary>
		/// Specifies whether report fields can be used in aggregate functions.
		/// False by default.
		/// True improves compatibility with C1Report.
		/// </summary>
        [DefaultValue(false)]
        [C1Description("BehaviorOptions.EnableAggregatesOnReportFields", "Specifies whether report fields can be used in aggregate functions. False by default. True improves compatibility with C1Report.")]
        [RefreshProperties(RefreshProperties.Repaint)]
		public bool EnableAggregatesOnReportFields
		{
			get
			{
				return _enableAggregatesOnReportFields;
			}
			set
			{
				if (_enableAggregatesOnReportFields == value)
					return;
				_enableAggregatesOnReportFields = value;
				_owner.OnReportDefinitionChanged();
			}
		}
		/// <summary>
		/// Specifies whether the report content can be split when it is
		/// too wide to fit in the horizontal space available on the page.
		/// </summary>
		[DefaultValue(false)]
        [C1Description("BehaviorOptions.AllowHorizontalSplitting", "Specifies whether the report content can be split when it is too wide to fit in the horizontal space available on the page.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool AllowHorizontalSplitting
		{
			get
			{
				return _allowHorizontalSplitting;
			}
			set
			{
				if (_allowHorizontalSplitting == value)
					return;
				_allowHorizontalSplitting = value;
				_owner.OnReportDefinitionChanged();
			}
		}
		/// <summary>
        /// Specifies whether the paper size of default printer is used when PaperKind is Custom and both CustomWidth and CustomHeight are 0 (unspecified). 
		/// </summary>
		[DefaultValue(false)]
        [C1Description("BehaviorOptions.UseDefaultPrinterPaperSize", "Specifies whether the paper size of default printer is used when PaperKind is Custom and both CustomWidth and CustomHeight are 0 (unspecified).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool UseDefaultPrinterPaperSize
		{
			get
			{
				return _useDefaultPrinterPaperSize;
			}
			set
			{
				if (_useDefaultPrinterPaperSize == value)
					return;
				_useDefaultPrinterPaperSize = value;
				// Unlike the other options, this one also notifies the owner's Layout through
				// OnPageLayoutChanged, and does so before the general definition change. Per its
				// description, this option selects the paper size used when PaperKind is Custom
				// with zero CustomWidth and CustomHeight.
				_owner.Layout.OnPageLayoutChanged();
				_owner.OnReportDefinitionChanged();
			}
		}
		/// <summary>
		/// Indicates whether invisible fields should be ignored when calculating
		/// the heights of CanGrow/CanShrink sections.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections", "Indicates whether invisible fields should be ignored when calculating the heights of CanGrow/CanShrink sections.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IgnoreInvisibleFieldsInGrowShrinkSections
		{
			get
			{
				return _ignoreInvisibleFieldsInGrowShrinkSections;
			}
			set
			{
				if (_ignoreInvisibleFieldsInGrowShrinkSections == value)
					return;
				_ignoreInvisibleFieldsInGrowShrinkSections = value;
				_owner.OnReportDefinitionChanged();
			}
		}

		/// <summary>
		/// Indicates whether the OnFormat script is fired for each instance of a repeated group footer section,
		/// or just once for the first instance.
		/// Applies only to groups with Repeat property set to true.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("BehaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection", "Indicates whether the OnFormat script is fired for each instance of a repeated group footer section, or just once for the first instance.Applies only to groups with Repeat property set to true.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool FireOnFormatForEachInstanceOfRepeatedGroupSection
		{
			get
			{
				return _fireOnFormatForEachInstanceOfRepeatedGroupSection;
			}
			set
			{
				if (_fireOnFormatForEachInstanceOfRepeatedGroupSection == value)
					return;
				_fireOnFormatForEachInstanceOfRepeatedGroupSection = value;
				_owner.OnReportDefinitionChanged();
			}
		}
		#endregion
		#region IC1Serializable members
		#region props
		/// <summary>
		/// One table shared by all BehaviorOptions instances, created once when the type is
		/// initialized. IC1Serializable.Serialize and Deserialize both hand the current object to
		/// it.
		/// </summary>
		private static readonly C1PropsTable<BehaviorOptions> s_PropsTable = new PropsTable();
		private class PropsTable : C1PropsTable<BehaviorOptions>
		{
			#region Props
			/// <summary>
			/// The names under which the options are written and read. Each equals its property
			/// name, including the one held in
			/// c_propCallOnFormatForEachInstanceOfRepeatedGroupSection, whose value is
			/// FireOnFormatForEachInstanceOfRepeatedGroupSection.
			/// </summary>
			private const string c_propIgnoreInvisibleFieldsInGrowShrinkSections = "IgnoreInvisibleFieldsInGrowShrinkSections";
			private const string c_propAllowHorizontalSplitting = "AllowHorizontalSplitting";
			private const string c_propUseDefaultPrinterPaperSize = "UseDefaultPrinterPaperSize";
			private const string c_propEnableAggregatesOnReportFields = "EnableAggregatesOnReportFields";
			private const string c_propIgnoreMarginsForEmptyFields = "IgnoreMarginsForEmptyFields";
			private const string c_propCallOnFormatForEachInstanceOfRepeatedGroupSection = "FireOnFormatForEachInstanceOfRepeatedGroupSection";
            private const string c_propAddOperatorAsInC1Report = "AddOperatorAsInC1Report";
            private const string c_propIncreaseSubSectionHeightToFitFields = "IncreaseSubSectionHeightToFitFields";

			/// <summary>
			/// Registers a write delegate and a read delegate for each of the eight options.
			/// Writers read through the public getters and pass false as the default value. Readers
			/// assign the private fields directly, so deserializing never calls
			/// OnReportDefinitionChanged or OnPageLayoutChanged on the owner.
			/// </summary>
			public PropsTable()
				: base()
			{
				RegisterProp(c_propIgnoreInvisibleFieldsInGrowShrinkSections, 
					delegate(C1WriterBase w, BehaviorOptions o) { w.WriteBool(c_propIgnoreInvisibleFieldsInGrowShrinkSections, o.IgnoreInvisibleFieldsInGrowShrinkSections, false); },
					delegate(C1ReaderBase r, BehaviorOptions o) { o._ignoreInvisibleFieldsInGrowShrinkSections = r.ReadBool(); }
				);
				RegisterProp(c_propAllowHorizontalSplitting,
					delegate(C1WriterBase w, BehaviorOptions o) { w.WriteBool(c_propAllowHorizontalSplitting, o.AllowHorizontalSplitting, false); },
					delegate(C1ReaderBase r, BehaviorOptions o) { o._allowHorizontalSplitting = r.ReadBool(); }
				);
				RegisterProp(c_propUseDefaultPrinterPaperSize,
					delegate(C1WriterBase w, BehaviorOptions o) { w.WriteBool(c_propUseDefaultPrinterPaperSize, o.UseDefaultPrinterPaperSize, false); },
					delegate(C1ReaderBase r, BehaviorOptions o) { o._useDefaultPrinterPaperSize = r.ReadBool(); }
				);
				RegisterProp(c_propEnableAggregatesOnReportFields,
					delegate(C1WriterBase w, BehaviorOptions o) { w.WriteBool(c_propEnableAggregatesOnReportFields, o.EnableAggregatesOnReportFields, false); },
					delegate(C1ReaderBase r, BehaviorOptions o) { o._enableAggregatesOnReportFields = r.ReadBool(); }
				);
				RegisterProp(c_propIgnoreMarginsForEmptyFields,
					delegate(C1WriterBase w, BehaviorOptions o) { w.WriteBool(c_propIgnoreMarginsForEmptyFields, o.IgnoreMarginsForEmptyFields, false); },
					delegate(C1ReaderBase r, BehaviorOptions o) { o._ignoreMarginsForEmptyFields = r.ReadBool(); }
				);
				RegisterProp(c_propCallOnFormatForEachInstanceOfRepeatedGroupSection,
					 delegate(C1WriterBase w, BehaviorOptions o) { w.WriteBool(c_propCallOnFormatForEachInstanceOfRepeatedGroupSection, o.FireOnFormatForEachInstanceOfRepeatedGroupSection, false); },
					 delegate(C1ReaderBase r, BehaviorOptions o) { o._fireOnFormatForEachInstanceOfRepeatedGroupSection = r.ReadBool(); }
				 );
                RegisterProp(c_propAddOperatorAsInC1Report,
                    delegate (C1WriterBase w, BehaviorOptions o) { w.WriteBool(c_propAddOperatorAsInC1Report, o.AddOperatorAsInC1Report, false); },
                    delegate (C1ReaderBase r, BehaviorOptions o) { o._addOperatorAsInC1Report = r.ReadBool(); }
                );
                RegisterProp(c_propIncreaseSubSectionHeightToFitFields,
                    delegate (C1WriterBase w, BehaviorOptions o) { w.WriteBool(c_propIncreaseSubSectionHeightToFitFields, o.IncreaseSubSectionHeightToFitFields, false); },
                    delegate (C1ReaderBase r, BehaviorOptions o) { o._increaseSubSectionHeightToFitFields = r.ReadBool(); }
                );
            }
			#endregion
		}
		#endregion
		/// <summary>
		/// Saving is left entirely to the shared property table, which runs the registered write
		/// delegates against this object.
		/// </summary>
		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			s_PropsTable.Serialize(writer, this);
		}
		/// <summary>
		/// Loading goes through the same table, whose read delegates set the backing fields without
		/// raising change notifications.
		/// </summary>
		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			s_PropsTable.Deserialize(reader, this);
		}
		/// <summary>
		/// Left empty, because this class reads its properties through s_PropsTable in Deserialize
		/// rather than through this member.
		/// </summary>
		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}
		#endregion
		#region load/save
		/// <summary>
		/// Loads settings from a legacy XML node, reading only
		/// IgnoreInvisibleFieldsInGrowShrinkSections and passing false as the default. The value
		/// goes through the property setter, so a changed value does notify the owner, and every
		/// other option keeps its current value.
		/// </summary>
		internal void Import(XmlNodeWrapperBase node)
		{
			IgnoreInvisibleFieldsInGrowShrinkSections = Legacy.Utils.ReadBool(node, "IgnoreInvisibleFieldsInGrowShrinkSections", false);
		}
		#endregion
	}
}
