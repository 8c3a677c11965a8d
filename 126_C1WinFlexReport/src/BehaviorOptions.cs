using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using System.ComponentModel;
using C1.Win.FlexReport.Legacy;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Specifies some behaviors in the generated report layout.
    /// </summary>
    public class BehaviorOptions : IC1Serializable
    {
        /// <summary>
        /// Every default is false, so a freshly constructed instance matches these constants and
        /// ShouldSerialize can test the fields directly instead of comparing each with its default.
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
        /// The owning report is notified from every setter, so it must be non-null before any
        /// property is assigned; deserialization writes the fields directly and raises no
        /// notifications.
        /// </summary>
        private C1FlexReport _owner;
        bool _ignoreInvisibleFieldsInGrowShrinkSections;
        bool _allowHorizontalSplitting;
        bool _useDefaultPrinterPaperSize;
        bool _enableAggregatesOnReportFields;
        bool _ignoreMarginsForEmptyFields;
        bool _fireOnFormatForEachInstanceOfRepeatedGroupSection;
        bool _addOperatorAsInC1Report;
        bool _increaseSubSectionHeightToFitFields;

        /// <summary>
        /// Only the report creates these options, and the owner is kept for the object's whole life
        /// so changes can be pushed back to it.
        /// </summary>
        internal BehaviorOptions(C1FlexReport owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// True as soon as any flag is set; this works only because every default is false, so
        /// adding an option whose default is true would need an explicit comparison here.
        /// </summary>
        internal virtual bool ShouldSerialize()
        {
            return _ignoreInvisibleFieldsInGrowShrinkSections ||
                _useDefaultPrinterPaperSize ||
                _allowHorizontalSplitting ||
                _enableAggregatesOnReportFields ||
                _ignoreMarginsForEmptyFields ||
                _fireOnFormatForEachInstanceOfRepeatedGroupSection ||
                _addOperatorAsInC1Report ||
                _increaseSubSectionHeightToFitFields;
        }

        /// <summary>
        /// Resets all properties to their default values.
        /// </summary>
        public void Reset()
        {
            // Fields are assigned directly, so Reset raises no change notification on the owner,
            // unlike the public setters.
            _ignoreInvisibleFieldsInGrowShrinkSections = c_DefIgnoreInvisibleFieldsInGrowShrinkSections;
            _useDefaultPrinterPaperSize = c_DefUseDefaultPrinterPaperSize;
            _allowHorizontalSplitting = c_DefAllowHorizontalSplitting;
            _enableAggregatesOnReportFields = c_DefEnableAggregatesOnReportFields;
            _ignoreMarginsForEmptyFields = c_DefIgnoreMarginsForEmptyFields;
            _fireOnFormatForEachInstanceOfRepeatedGroupSection = c_DefFireOnFormatForEachInstanceOfRepeatedGroupSection;
            _addOperatorAsInC1Report = c_DefAddOperatorAsInC1Report;
            _increaseSubSectionHeightToFitFields = c_DefIncreaseSubSectionHeightToFitFields;
        }

        /// <summary>
        /// Assigns all property values from the specified BehaviorOptions object to this object.
        /// </summary>
        /// <param name="source">BehaviorOptions whose property values are to be copied to this object.</param>
        public void AssignFrom(BehaviorOptions source)
        {
            // Fields are copied directly, bypassing the setters, so the owner is not notified and
            // the page layout is not refreshed even if UseDefaultPrinterPaperSize changes. The
            // source must not be null.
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
        /// Returns a string representation of the BehaviorOptions object.
        /// </summary>
        /// <returns>A string representation of the BehaviorOptions object.</returns>
        public override string ToString()
        {
            // Only the type name is returned, in parentheses, for example "(BehaviorOptions)", no
            // matter which flags are set.
            return "(" + this.GetType().Name + ")";
        }

        /// <summary>
        /// Gets or sets a value indicating whether the SubSection height could be
        /// increased to fit all fields when redering (default is false). Setting
        /// this to true improves compatibility with C1Report.
        /// </summary>
        /// <return>True if the SubSection height could be
        /// increased to fit all fields; otherwise, false.</return>
        [DefaultValue(c_DefIncreaseSubSectionHeightToFitFields)]
        [C1Description("BehaviorOptions.IncreaseSubSectionHeightToFitFields", "Increase SubSection height to fit all fields. The default is false. Setting this to true improves compatibility with C1Report.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool IncreaseSubSectionHeightToFitFields
        {
            get { return _increaseSubSectionHeightToFitFields; }
            set
            {
                // Assigning the current value returns early, so repeated assignments never raise a
                // definition change on the owner.
                if (_increaseSubSectionHeightToFitFields == value)
                    return;

                _increaseSubSectionHeightToFitFields = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether ADD script operator should work exactly as 
        /// in C1Report (default is false). Setting this to true improves compatibility with C1Report.
        /// </summary>
        /// <return>True if the ADD script operator should work as in C1Report; otherwise, false.</return>
        [DefaultValue(c_DefAddOperatorAsInC1Report)]
        [C1Description("BehaviorOptions.AddOperatorAsInC1Report", "Specifies whether ADD script operator should work as in C1Report. The default is false. Setting this to true improves compatibility with C1Report.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool AddOperatorAsInC1Report
        {
            get { return _addOperatorAsInC1Report; }
            set
            {
                if (_addOperatorAsInC1Report == value)
                    return;

                _addOperatorAsInC1Report = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether for empty fields with <see cref="FieldBase.AutoHeight"/>
        /// or <see cref="FieldBase.AutoWidth"/> set to <see cref="AutoSizeBehavior.CanShrink"/>,
        /// margins and borders will have zero heights or widths in the generated report layout.
        /// The default is false. Setting this to true improves compatibility with C1Report.
        /// </summary>
        /// <return>True if for empty fields with <see cref="FieldBase.AutoHeight"/>
        /// or <see cref="FieldBase.AutoWidth"/> set to <see cref="AutoSizeBehavior.CanShrink"/>,
        /// margins and borders will have zero heights or widths in the generated report layout;
        /// otherwise, false.</return>
        [DefaultValue(c_DefIgnoreMarginsForEmptyFields)]
        [C1Description("BehaviorOptions.IgnoreMarginsForEmptyFields", "Specifies whether for empty fields with FieldBase.AutoHeight or FieldBase.AutoWidth set to AutoSizeBehavior.CanShrink, margins and borders will have zero heights or widths in the generated report layout.The default is false.Setting this to true improves compatibility with C1Report.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool IgnoreMarginsForEmptyFields
        {
            get { return _ignoreMarginsForEmptyFields; }
            set
            {
                if (_ignoreMarginsForEmptyFields == value)
                    return;

                _ignoreMarginsForEmptyFields = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether report fields can be used in aggregate functions
        /// (default is false). Setting this to true improves compatibility with C1Report.
        /// </summary>
        /// <return>True if report fields can be used in aggregate functions; otherwise, false.</return>
        [DefaultValue(c_DefEnableAggregatesOnReportFields)]
        [C1Description("BehaviorOptions.EnableAggregatesOnReportFields", "Specifies whether report fields can be used in aggregate functions. False by default. True improves compatibility with C1Report.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool EnableAggregatesOnReportFields
        {
            get { return _enableAggregatesOnReportFields; }
            set
            {
                if (_enableAggregatesOnReportFields == value)
                    return;

                _enableAggregatesOnReportFields = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the report content can be
        /// split when it is too wide to fit in the horizontal space available on the page.
        /// </summary>
        /// <return>True if the report content can be split when it is too wide
        /// to fit in the horizontal space available on the page; otherwise, false.</return>
        [DefaultValue(c_DefAllowHorizontalSplitting)]
        [C1Description("BehaviorOptions.AllowHorizontalSplitting", "Specifies whether the report content can be split when it is too wide to fit in the horizontal space available on the page.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool AllowHorizontalSplitting
        {
            get { return _allowHorizontalSplitting; }
            set
            {
                if (_allowHorizontalSplitting == value)
                    return;

                _allowHorizontalSplitting = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the paper size of default
        /// printer is used when <see cref="PageLayout.PaperKind"/> is Custom and
        /// both <see cref="PageLayout.CustomWidth"/> and <see cref="PageLayout.CustomHeight"/> are 0 (unspecified).
        /// </summary>
        /// <return>True if the paper size of default printer is used
        /// when <see cref="PageLayout.PaperKind"/> is Custom and both
        /// <see cref="PageLayout.CustomWidth"/> and <see cref="PageLayout.CustomHeight"/> are 0 (unspecified);
        /// otherwise, false.</return>
        [DefaultValue(c_DefUseDefaultPrinterPaperSize)]
        [C1Description("BehaviorOptions.UseDefaultPrinterPaperSize", "Specifies whether the paper size of default printer is used when PaperKind is Custom and both CustomWidth and CustomHeight are 0 (unspecified).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool UseDefaultPrinterPaperSize
        {
            get { return _useDefaultPrinterPaperSize; }
            set
            {
                // The page layout is notified before the report definition, because the effective
                // paper size depends on this flag when PaperKind is Custom and both custom sizes
                // are 0.
                if (_useDefaultPrinterPaperSize == value)
                    return;

                _useDefaultPrinterPaperSize = value;

                _owner.Layout.OnPageLayoutChanged();

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether invisible fields should be
        /// ignored when calculating the heights of CanGrow/CanShrink sections.
        /// </summary>
        /// <return>True if invisible fields should be ignored
        /// when calculating the heights of CanGrow/CanShrink sections;
        /// otherwise, false.</return>
        [DefaultValue(c_DefIgnoreInvisibleFieldsInGrowShrinkSections)]
        [C1Description("BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections", "Indicates whether invisible fields should be ignored when calculating the heights of CanGrow/CanShrink sections.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool IgnoreInvisibleFieldsInGrowShrinkSections
        {
            get { return _ignoreInvisibleFieldsInGrowShrinkSections; }
            set
            {
                if (_ignoreInvisibleFieldsInGrowShrinkSections == value)
                    return;

                _ignoreInvisibleFieldsInGrowShrinkSections = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the OnFormat script is fired
        /// for each instance of a repeated group footer section, or just once for the first instance.
        /// <para>Applies only to groups with <see cref="Group.Repeat"/> property set to true.</para>
        /// </summary>
        /// <return>True if the OnFormat script is fired for each instance of a repeated group footer section;
        /// false if OnFormat is fired just once for the first instance.</return>
        [DefaultValue(c_DefFireOnFormatForEachInstanceOfRepeatedGroupSection)]
        [C1Description("BehaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection", "Indicates whether the OnFormat script is fired for each instance of a repeated group footer section, or just once for the first instance.Applies only to groups with Repeat property set to true.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool FireOnFormatForEachInstanceOfRepeatedGroupSection
        {
            get { return _fireOnFormatForEachInstanceOfRepeatedGroupSection; }
            set
            {
                if (_fireOnFormatForEachInstanceOfRepeatedGroupSection == value)
                    return;

                _fireOnFormatForEachInstanceOfRepeatedGroupSection = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        #region IC1Serializable

        /// <summary>
        /// Writing goes through the shared property table, which passes each flag's default to
        /// WriteBool, so flags still at their default need not be written.
        /// </summary>
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        /// <summary>
        /// Left empty because every property is handled by the registered readers in the property
        /// table.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
        #endregion IC1Serializable

        #region Legacy deserialization
        /// <summary>
        /// A single static table is shared by all instances; property names are registered once,
        /// when the type is initialized.
        /// </summary>
        static readonly C1PropsTable<BehaviorOptions> s_PropsTable = new PropsTable();

        /// <summary>
        /// Only IgnoreInvisibleFieldsInGrowShrinkSections is read from a legacy node. It is
        /// assigned through the setter, so the owner is notified if the value changes, and the
        /// default is used when the node has no such value.
        /// </summary>
        internal void Import(XmlNodeWrapperBase node)
        {
            // This method is used to load legacy C1Report files.
            this.IgnoreInvisibleFieldsInGrowShrinkSections = Legacy.Utils.ReadBool(node, "IgnoreInvisibleFieldsInGrowShrinkSections", c_DefIgnoreInvisibleFieldsInGrowShrinkSections);
        }
        #endregion

        private class PropsTable : C1PropsTable<BehaviorOptions>
        {
            private const string c_propIgnoreInvisibleFieldsInGrowShrinkSections = "IgnoreInvisibleFieldsInGrowShrinkSections";
            private const string c_propAllowHorizontalSplitting = "AllowHorizontalSplitting";
            private const string c_propUseDefaultPrinterPaperSize = "UseDefaultPrinterPaperSize";
            private const string c_propEnableAggregatesOnReportFields = "EnableAggregatesOnReportFields";
            private const string c_propIgnoreMarginsForEmptyFields = "IgnoreMarginsForEmptyFields";
            /// <summary>
            /// The constant name differs from the property name, but the stored string is
            /// "FireOnFormatForEachInstanceOfRepeatedGroupSection". The string is the persisted key
            /// and must stay stable.
            /// </summary>
            private const string c_propCallOnFormatForEachInstanceOfRepeatedGroupSection = "FireOnFormatForEachInstanceOfRepeatedGroupSection";
            private const string c_propAddOperatorAsInC1Report = "AddOperatorAsInC1Report";
            private const string c_propIncreaseSubSectionHeightToFitFields = "IncreaseSubSectionHeightToFitFields";

            public PropsTable()
            {
                RegisterProp(c_propIgnoreInvisibleFieldsInGrowShrinkSections,
                    delegate(C1WriterBase w, BehaviorOptions o)
                    {
                        w.WriteBool(c_propIgnoreInvisibleFieldsInGrowShrinkSections, o.IgnoreInvisibleFieldsInGrowShrinkSections, c_DefIgnoreInvisibleFieldsInGrowShrinkSections);
                    },
                    delegate(C1ReaderBase r, BehaviorOptions o)
                    {
                        // Readers assign backing fields directly so loading a definition does not
                        // raise a change notification for each flag.
                        o._ignoreInvisibleFieldsInGrowShrinkSections = r.ReadBool();
                    });
                RegisterProp(c_propAllowHorizontalSplitting,
                    delegate(C1WriterBase w, BehaviorOptions o)
                    {
                        w.WriteBool(c_propAllowHorizontalSplitting, o.AllowHorizontalSplitting, c_DefAllowHorizontalSplitting);
                    },
                    delegate(C1ReaderBase r, BehaviorOptions o)
                    {
                        o._allowHorizontalSplitting = r.ReadBool();
                    });
                RegisterProp(c_propUseDefaultPrinterPaperSize,
                    delegate(C1WriterBase w, BehaviorOptions o)
                    {
                        w.WriteBool(c_propUseDefaultPrinterPaperSize, o.UseDefaultPrinterPaperSize, c_DefUseDefaultPrinterPaperSize);
                    },
                    delegate(C1ReaderBase r, BehaviorOptions o)
                    {
                        o._useDefaultPrinterPaperSize = r.ReadBool();
                    });
                RegisterProp(c_propEnableAggregatesOnReportFields,
                    delegate(C1WriterBase w, BehaviorOptions o)
                    {
                        w.WriteBool(c_propEnableAggregatesOnReportFields, o.EnableAggregatesOnReportFields, c_DefEnableAggregatesOnReportFields);
                    },
                    delegate(C1ReaderBase r, BehaviorOptions o)
                    {
                        o._enableAggregatesOnReportFields = r.ReadBool();
                    });
                RegisterProp(c_propIgnoreMarginsForEmptyFields,
                    delegate(C1WriterBase w, BehaviorOptions o)
                    {
                        w.WriteBool(c_propIgnoreMarginsForEmptyFields, o.IgnoreMarginsForEmptyFields, c_DefIgnoreMarginsForEmptyFields);
                    },
                    delegate(C1ReaderBase r, BehaviorOptions o)
                    {
                        o._ignoreMarginsForEmptyFields = r.ReadBool();
                    });
                RegisterProp(c_propCallOnFormatForEachInstanceOfRepeatedGroupSection,
                    delegate(C1WriterBase w, BehaviorOptions o)
                    {
                        w.WriteBool(c_propCallOnFormatForEachInstanceOfRepeatedGroupSection, o.FireOnFormatForEachInstanceOfRepeatedGroupSection, c_DefFireOnFormatForEachInstanceOfRepeatedGroupSection);
                    },
                    delegate(C1ReaderBase r, BehaviorOptions o)
                    {
                        o._fireOnFormatForEachInstanceOfRepeatedGroupSection = r.ReadBool();
                    });
                RegisterProp(c_propAddOperatorAsInC1Report,
                    delegate(C1WriterBase w, BehaviorOptions o)
                    {
                        w.WriteBool(c_propAddOperatorAsInC1Report, o.AddOperatorAsInC1Report, c_DefAddOperatorAsInC1Report);
                    },
                    delegate(C1ReaderBase r, BehaviorOptions o)
                    {
                        o._addOperatorAsInC1Report = r.ReadBool();
                    });
                RegisterProp(c_propIncreaseSubSectionHeightToFitFields,
                    delegate(C1WriterBase w, BehaviorOptions o)
                    {
                        w.WriteBool(c_propIncreaseSubSectionHeightToFitFields, o.IncreaseSubSectionHeightToFitFields, c_DefIncreaseSubSectionHeightToFitFields);
                    },
                    delegate(C1ReaderBase r, BehaviorOptions o)
                    {
                        o._increaseSubSectionHeightToFitFields = r.ReadBool();
                    });
            }
        }
    }
}
