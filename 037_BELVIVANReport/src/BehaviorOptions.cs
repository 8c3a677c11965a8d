using System;
using System.ComponentModel;
using BELVIVAN.Document.Serialization;
using IC1S = BELVIVAN.Document.Serialization.IC1Serializable;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Class provides options for different report behaviors.
    /// </summary>
    public class BehaviorOptions : IC1S
    {
        /// <summary>
        /// Every option defaults to false, which is what lets ShouldSerialize treat any true field
        /// as a difference from the defaults and ResetAll restore the state a new instance starts
        /// with.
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
        /// The report that is notified when any option changes; setters dereference it, so an
        /// instance built without an owner throws on the first real change.
        /// </summary>
        private FlexReport _owner;

        private bool _ignoreInvisibleFieldsInGrowShrinkSections;
        private bool _allowHorizontalSplitting;
        private bool _useDefaultPrinterPaperSize;
        private bool _enableAggregatesOnReportFields;
        private bool _ignoreMarginsForEmptyFields;
        private bool _fireOnFormatForEachInstanceOfRepeatedGroupSection;
        private bool _addOperatorAsInC1Report;
        private bool _increaseSubSectionHeightToFitFields;

        #region Object model

        internal BehaviorOptions(FlexReport owner)
        {
            _owner = owner;
        }

        #endregion

        #region Misc

        /// <summary>
        /// Returns true only when at least one option differs from its false default, so an
        /// all-default instance can be skipped when saving. A new option must be added here or it
        /// will never be saved on its own.
        /// </summary>
        internal virtual bool ShouldSerialize()
        {
            return
                _ignoreInvisibleFieldsInGrowShrinkSections ||
                _useDefaultPrinterPaperSize ||
                _allowHorizontalSplitting ||
                _enableAggregatesOnReportFields ||
                _ignoreMarginsForEmptyFields ||
                _fireOnFormatForEachInstanceOfRepeatedGroupSection ||
                _addOperatorAsInC1Report ||
                _increaseSubSectionHeightToFitFields;
        }

        /// <summary>
        /// Reset all values.
        /// </summary>
        public void Reset()
        {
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
        /// Assign values from another instance.
        /// </summary>
        /// <param name="source"></param>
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
        /// Overridden. Returns a string that represents the BehaviorOptions.
        /// </summary>
        /// <returns>A ToString value of BehaviorOptions.</returns>
        public override string ToString()
        {
            return "(" + this.GetType().Name + ")";
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Gets or sets a value that determines whether the height of sub-sections
        /// is increased to fit their fields.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool IncreaseSubSectionHeightToFitFields
        {
            get { return _increaseSubSectionHeightToFitFields; }
            set
            {
                // Returning early on an unchanged value keeps redundant assignments from raising a
                // definition change on the owner.
                if (_increaseSubSectionHeightToFitFields == value)
                {
                    return;
                }

                _increaseSubSectionHeightToFitFields = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the add operator works as in C1Report.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool AddOperatorAsInC1Report
        {
            get { return _addOperatorAsInC1Report; }
            set
            {
                if (_addOperatorAsInC1Report == value)
                {
                    return;
                }

                _addOperatorAsInC1Report = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether empty fields have margins.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool IgnoreMarginsForEmptyFields
        {
            get { return _ignoreMarginsForEmptyFields; }
            set
            {
                if (_ignoreMarginsForEmptyFields == value)
                {
                    return;
                }

                _ignoreMarginsForEmptyFields = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether aggregates can be specified for report fields.
        /// </summary>
        /// <remarks>
        /// If this option is false, aggregates can only be specified on sections.
        /// </remarks>
        [System.ComponentModel.DefaultValue(false)]
        public bool EnableAggregatesOnReportFields
        {
            get { return _enableAggregatesOnReportFields; }
            set
            {
                if (_enableAggregatesOnReportFields == value)
                {
                    return;
                }

                _enableAggregatesOnReportFields = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether horizontal splitting is allowed.
        /// </summary>
        /// <remarks>
        /// Horizontal splitting allows to generate horizontal <see cref="BELVIVAN.Document.Position.PageRange.SubPage" />ers
        /// to fit content that does not fit into page width.
        /// </remarks>
        [System.ComponentModel.DefaultValue(false)]
        public bool AllowHorizontalSplitting
        {
            get { return _allowHorizontalSplitting; }
            set
            {
                if (_allowHorizontalSplitting == value)
                {
                    return;
                }

                _allowHorizontalSplitting = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether printer paper size is used when sections 
        /// are specified in percents and printer paper size is specified explicitly.
        /// </summary>
        /// <remarks>
        /// Use this option if you want to create custom report with paper size different 
        /// from default printer paper size.
        /// </remarks>
        [System.ComponentModel.DefaultValue(false)]
        public bool UseDefaultPrinterPaperSize
        {
            get { return _useDefaultPrinterPaperSize; }
            set
            {
                if (_useDefaultPrinterPaperSize == value)
                {
                    return;
                }

                // Paper size affects page layout, so the layout is notified first and only then
                // the report definition.
                _useDefaultPrinterPaperSize = value;
                _owner.Layout.OnPageLayoutChanged();
                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether sections which are expanded
        /// or shrunk take into account fields with the Visible property set to false.
        /// </summary>
        /// <remarks>
        /// If this option is set to true, sections are shifted by the distance
        /// of the last visible field. If this option is set to false, sections
        /// are shifted by the distance of the lowest field, even if it's not visible.
        /// </remarks>
        [System.ComponentModel.DefaultValue(false)]
        public bool IgnoreInvisibleFieldsInGrowShrinkSections
        {
            get { return _ignoreInvisibleFieldsInGrowShrinkSections; }
            set
            {
                if (_ignoreInvisibleFieldsInGrowShrinkSections == value)
                {
                    return;
                }

                _ignoreInvisibleFieldsInGrowShrinkSections = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the <see cref="FlexGroupHeader.OnFormat"/>
        /// event should be fired for each instance of repeated group header section.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool FireOnFormatForEachInstanceOfRepeatedGroupSection
        {
            get { return _fireOnFormatForEachInstanceOfRepeatedGroupSection; }
            set
            {
                if (_fireOnFormatForEachInstanceOfRepeatedGroupSection == value)
                {
                    return;
                }

                _fireOnFormatForEachInstanceOfRepeatedGroupSection = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        #endregion

        #region Serialization

        private static readonly C1PropsTable<BehaviorOptions> s_PropsTable = new PropsTable();
        /// <summary>
        /// Each option is written under its public property name with false as the default passed
        /// to WriteBool. Reading assigns the fields directly so that loading raises no change
        /// notifications.
        /// </summary>
        class PropsTable : C1PropsTable<BehaviorOptions>
        {
            private const string c_propIgnoreInvisibleFieldsInGrowShrinkSections = "IgnoreInvisibleFieldsInGrowShrinkSections";
            private const string c_propAllowHorizontalSplitting = "AllowHorizontalSplitting";
            private const string c_propUseDefaultPrinterPaperSize = "UseDefaultPrinterPaperSize";
            private const string c_propEnableAggregatesOnReportFields = "EnableAggregatesOnReportFields";
            private const string c_propIgnoreMarginsForEmptyFields = "IgnoreMarginsForEmptyFields";
            /// <summary>
            /// The constant name says Call, but the stored key is
            /// FireOnFormatForEachInstanceOfRepeatedGroupSection; the key string is what saved
            /// reports depend on.
            /// </summary>
            private const string c_propCallOnFormatForEachInstanceOfRepeatedGroupSection = "FireOnFormatForEachInstanceOfRepeatedGroupSection";
            private const string c_propAddOperatorAsInC1Report = "AddOperatorAsInC1Report";
            private const string c_propIncreaseSubSectionHeightToFitFields = "IncreaseSubSectionHeightToFitFields";

            public PropsTable()
            {
                RegisterProp(c_propIgnoreInvisibleFieldsInGrowShrinkSections,
                    (w, o) => w.WriteBool(c_propIgnoreInvisibleFieldsInGrowShrinkSections, o.IgnoreInvisibleFieldsInGrowShrinkSections, false),
                    (r, o) => o._ignoreInvisibleFieldsInGrowShrinkSections = r.ReadBool());
                RegisterProp(c_propAllowHorizontalSplitting,
                    (w, o) => w.WriteBool(c_propAllowHorizontalSplitting, o.AllowHorizontalSplitting, false),
                    (r, o) => o._allowHorizontalSplitting = r.ReadBool());
                RegisterProp(c_propUseDefaultPrinterPaperSize,
                    (w, o) => w.WriteBool(c_propUseDefaultPrinterPaperSize, o.UseDefaultPrinterPaperSize, false),
                    (r, o) => o._useDefaultPrinterPaperSize = r.ReadBool());
                RegisterProp(c_propEnableAggregatesOnReportFields,
                    (w, o) => w.WriteBool(c_propEnableAggregatesOnReportFields, o.EnableAggregatesOnReportFields, false),
                    (r, o) => o._enableAggregatesOnReportFields = r.ReadBool());
                RegisterProp(c_propIgnoreMarginsForEmptyFields,
                    (w, o) => w.WriteBool(c_propIgnoreMarginsForEmptyFields, o.IgnoreMarginsForEmptyFields, false),
                    (r, o) => o._ignoreMarginsForEmptyFields = r.ReadBool());
                RegisterProp(c_propCallOnFormatForEachInstanceOfRepeatedGroupSection,
                    (w, o) => w.WriteBool(c_propCallOnFormatForEachInstanceOfRepeatedGroupSection, o.FireOnFormatForEachInstanceOfRepeatedGroupSection, false),
                    (r, o) => o._fireOnFormatForEachInstanceOfRepeatedGroupSection = r.ReadBool());
                RegisterProp(c_propAddOperatorAsInC1Report,
                    (w, o) => w.WriteBool(c_propAddOperatorAsInC1Report, o.AddOperatorAsInC1Report, false),
                    (r, o) => o._addOperatorAsInC1Report = r.ReadBool());
                RegisterProp(c_propIncreaseSubSectionHeightToFitFields,
                    (w, o) => w.WriteBool(c_propIncreaseSubSectionHeightToFitFields, o.IncreaseSubSectionHeightToFitFields, false),
                    (r, o) => o._increaseSubSectionHeightToFitFields = r.ReadBool());
            }
        }

        void IC1S.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1S.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        void IC1S.ReadProp(C1ReaderBase reader)
        {
        }
        #endregion Serialization

        #region Import
        /// <summary>
        /// Only IgnoreInvisibleFieldsInGrowShrinkSections is imported, and it goes through the
        /// property setter, so a changed value notifies the owner.
        /// </summary>
        internal void Import(Document.Serialization.XmlNodeWrapperBase node)
        {
            IgnoreInvisibleFieldsInGrowShrinkSections = Legacy.Utils.ReadBool(node, "IgnoreInvisibleFieldsInGrowShrinkSections", c_DefIgnoreInvisibleFieldsInGrowShrinkSections);
        }
        #endregion
    }
}
