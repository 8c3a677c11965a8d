// Stand-in for the outside report runtime's data definition model (CrystalDecisions.ReportAppServer.DataDefModel):
// the report's database (tables, their fields and connection, table links), groups, sorts, record and group filters,
// parameter, formula and running-total fields, held as plain objects that a program fills in code. The runtime's COM
// interfaces (ISCR*) are classes here; a concrete class of the runtime derives from its interface's class. Only the
// members that 129 (C1.Win.OblaRex) calls, and those a program needs to build a definition.
using System;
using System.Collections.Generic;
using System.Reflection;

[assembly: AssemblyVersion("13.0.4000.0")]

namespace CrystalDecisions.ReportAppServer.DataDefModel
{
    public enum CeLocale
    {
        ceLocaleUserDefault = 1024,
    }

    public enum CrFieldValueTypeEnum
    {
        crFieldValueTypeInt8sField = 0,
        crFieldValueTypeInt8uField = 1,
        crFieldValueTypeInt16sField = 2,
        crFieldValueTypeInt16uField = 3,
        crFieldValueTypeInt32sField = 4,
        crFieldValueTypeInt32uField = 5,
        crFieldValueTypeNumberField = 6,
        crFieldValueTypeCurrencyField = 7,
        crFieldValueTypeBooleanField = 8,
        crFieldValueTypeDateField = 9,
        crFieldValueTypeTimeField = 10,
        crFieldValueTypeStringField = 11,
        crFieldValueTypeTransientMemoField = 12,
        crFieldValueTypePersistentMemoField = 13,
        crFieldValueTypeBlobField = 14,
        crFieldValueTypeDateTimeField = 15,
        crFieldValueTypeChartField = 20,
        crFieldValueTypeUnknownField = 255,
    }

    public enum CrFieldKindEnum
    {
        crFieldKindDBField = 1,
        crFieldKindFormulaField = 2,
        crFieldKindSummaryField = 3,
        crFieldKindSpecialField = 4,
        crFieldKindGroupNameField = 5,
        crFieldKindParameterField = 6,
        crFieldKindRunningTotalField = 7,
    }

    public enum CrFieldDisplayNameTypeEnum
    {
        crFieldDisplayNameName = 0,
        crFieldDisplayNameFormula = 1,
        crFieldDisplayNameLong = 2,
    }

    public enum CrSortDirectionEnum
    {
        crSortDirectionAscendingOrder = 0,
        crSortDirectionDescendingOrder = 1,
        crSortDirectionNoSortOrder = 2,
        crSortDirectionTopNOrder = 3,
        crSortDirectionBottomNOrder = 4,
    }

    public enum CrSelectionOperationEnum
    {
        crSelectionOperationUnset = 0,
        crSelectionOperationEqual,
        crSelectionOperationNotEqual,
        crSelectionOperationLessThan,
        crSelectionOperationGreaterThan,
        crSelectionOperationLessThanOrEqualTo,
        crSelectionOperationGreaterThanOrEqualTo,
        crSelectionOperationBetween,
        crSelectionOperationNotBetween,
        crSelectionOperationOneOf,
        crSelectionOperationNotOneOf,
        crSelectionOperationInRange,
        crSelectionOperationNotInRange,
        crSelectionOperationTrue,
        crSelectionOperationFalse,
        crSelectionOperationLike,
        crSelectionOperationNotLike,
        crSelectionOperationOneOfLike,
        crSelectionOperationNotOneOfLike,
        crSelectionOperationStartsWith,
        crSelectionOperationNotStartsWith,
        crSelectionOperationOneOfStartsWith,
        crSelectionOperationNotOneOfStartsWith,
        crSelectionOperationIsNull,
        crSelectionOperationNotIsNull,
        crSelectionOperationSoakShape,
        crSelectionOperationNextNPeriods,
        crSelectionOperationLastNPeriods,
    }

    public enum CrTableJoinTypeEnum
    {
        crTableJoinTypeEqualJoin = 4,
        crTableJoinTypeLeftOuterJoin = 5,
        crTableJoinTypeRightOuterJoin = 6,
        crTableJoinTypeOuterJoin = 7,
        crTableJoinTypeGreaterThanJoin = 8,
        crTableJoinTypeAdvance = 13,
    }

    public enum CrConnectionInfoKindEnum
    {
        crConnectionInfoKindCRQE = 5,
        crConnectionInfoKindDBFile = 6,
    }

    /// <summary>A field of the definition: a database column, formula, summary, parameter, special or running-total field.</summary>
    [Serializable]
    public class ISCRField
    {
        public string Name { get; set; }
        /// <summary>The field as a formula names it, for a column "{Table.Column}".</summary>
        public string FormulaForm { get; set; }
        public CrFieldValueTypeEnum Type { get; set; }
        public CrFieldKindEnum Kind { get; set; }
        /// <summary>How many objects of the report use the field.</summary>
        public int UseCount { get; set; }
        /// <summary>The long name, for a column "Table.Column".</summary>
        public string LongName { get; set; }

        public string get_LongName(CeLocale locale)
        {
            return LongName ?? Name;
        }
    }

    /// <summary>A column of a table.</summary>
    [Serializable]
    public class DBField : ISCRField
    {
        public DBField() { Kind = CrFieldKindEnum.crFieldKindDBField; }

        public DBField(string tableAlias, string name, CrFieldValueTypeEnum type) : this()
        {
            Name = name;
            Type = type;
            LongName = tableAlias + "." + name;
            FormulaForm = "{" + LongName + "}";
        }
    }

    /// <summary>A formula field: its Text is the formula, FormulaForm "{@Name}".</summary>
    [Serializable]
    public class FormulaField : ISCRField
    {
        public FormulaField() { Kind = CrFieldKindEnum.crFieldKindFormulaField; }

        public string Text { get; set; }
    }

    /// <summary>A parameter field, FormulaForm "{?Name}".</summary>
    [Serializable]
    public class ISCRParameterField : ISCRField
    {
        public ISCRParameterField() { Kind = CrFieldKindEnum.crFieldKindParameterField; DefaultValues = new Values(); }

        public bool AllowMultiValue { get; set; }
        public string Description { get; set; }
        public Values DefaultValues { get; set; }
    }

    [Serializable]
    public class ISCRFields : List<ISCRField>
    {
        /// <summary>Index of the field whose name (by the name type asked) is the one given, or -1.</summary>
        public int Find(string name, CrFieldDisplayNameTypeEnum nameType, CeLocale locale)
        {
            for (int i = 0; i < Count; i++)
            {
                ISCRField field = this[i];
                string fieldName = nameType == CrFieldDisplayNameTypeEnum.crFieldDisplayNameFormula ? field.FormulaForm
                    : nameType == CrFieldDisplayNameTypeEnum.crFieldDisplayNameLong ? field.get_LongName(locale) : field.Name;
                if (string.Equals(fieldName, name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }

    [Serializable]
    public class Fields : ISCRFields
    {
    }

    [Serializable]
    public class ISCRValue
    {
        public virtual string ComputeText()
        {
            return string.Empty;
        }
    }

    [Serializable]
    public class Values : List<ISCRValue>
    {
    }

    /// <summary>A value as formula text (a number, a quoted string, a date).</summary>
    [Serializable]
    public class ConstantValue : ISCRValue
    {
        public object Value { get; set; }

        public override string ComputeText()
        {
            return Value == null ? string.Empty : Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public class ISCRParameterFieldDiscreteValue : ConstantValue
    {
        public string Description { get; set; }
    }

    [Serializable]
    public class ISCRFilterItem
    {
    }

    /// <summary>An operator between filter items: "and", "or", "(", ")".</summary>
    [Serializable]
    public class ISCROperatorFilterItem : ISCRFilterItem
    {
        public string Operator { get; set; }
    }

    /// <summary>A condition on a field: the operation and its values.</summary>
    [Serializable]
    public class ISCRFieldRangeFilterItem : ISCRFilterItem
    {
        public ISCRField RangeField { get; set; }
        public CrSelectionOperationEnum Operation { get; set; }
        /// <summary>Whether the bounds are included (a boxed bool, as the runtime gives it).</summary>
        public object Inclusive { get; set; }
        public Values Values { get; set; }

        public string ComputeText()
        {
            var values = new List<string>();
            if (Values != null)
                foreach (ISCRValue value in Values)
                    values.Add(value.ComputeText());
            return RangeField.FormulaForm + " " + Operation + " " + string.Join(", ", values);
        }
    }

    [Serializable]
    public class FilterItems : List<ISCRFilterItem>
    {
    }

    [Serializable]
    public class ISCRFilter
    {
        public ISCRFilter() { FilterItems = new FilterItems(); }

        public string Name { get; set; }
        public FilterItems FilterItems { get; set; }
        /// <summary>The filter as formula text, when it is written by hand.</summary>
        public string FreeEditingText { get; set; }

        public string ComputeText()
        {
            return FreeEditingText ?? string.Empty;
        }
    }

    [Serializable]
    public class Filter : ISCRFilter
    {
    }

    [Serializable]
    public class ISCRGroupOptions
    {
    }

    /// <summary>Group options that group records by named filters.</summary>
    [Serializable]
    public class ISCRSpecifiedGroupOptions : ISCRGroupOptions
    {
        public ISCRSpecifiedGroupOptions() { SpecifiedValueFilters = new List<ISCRFilter>(); }

        public List<ISCRFilter> SpecifiedValueFilters { get; set; }
    }

    [Serializable]
    public class ISCRGroup
    {
        public ISCRField ConditionField { get; set; }
        public ISCRGroupOptions Options { get; set; }
    }

    [Serializable]
    public class ISCRSort
    {
        public ISCRField SortField { get; set; }
        public CrSortDirectionEnum Direction { get; set; }
    }

    [Serializable]
    public class ISCRSorts : List<ISCRSort>
    {
    }

    [Serializable]
    public class ISCRPropertyBag : Dictionary<string, object>
    {
        public ISCRPropertyBag() { }

        protected ISCRPropertyBag(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        public bool Contains(string name)
        {
            return ContainsKey(name);
        }

        public new object this[string name]
        {
            get { object value; return TryGetValue(name, out value) ? value : null; }
            set { base[name] = value; }
        }
    }

    [Serializable]
    public class ISCRConnectionInfo
    {
        public ISCRConnectionInfo() { Attributes = new ISCRPropertyBag(); }

        public CrConnectionInfoKindEnum Kind { get; set; }
        public ISCRPropertyBag Attributes { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    [Serializable]
    public class ConnectionInfo : ISCRConnectionInfo
    {
    }

    [Serializable]
    public class ISCRTable
    {
        public ISCRTable() { DataFields = new Fields(); ConnectionInfo = new ConnectionInfo(); }

        public string Name { get; set; }
        public string Alias { get; set; }
        public ConnectionInfo ConnectionInfo { get; set; }
        public Fields DataFields { get; set; }
    }

    [Serializable]
    public class Tables : List<ISCRTable>
    {
        public ISCRTable FindTableByAlias(string alias)
        {
            return Find(table => string.Equals(table.Alias, alias, StringComparison.OrdinalIgnoreCase));
        }
    }

    [Serializable]
    public class ISCRStrings : List<string>
    {
    }

    /// <summary>A join of two tables on pairs of fields.</summary>
    [Serializable]
    public class TableLink
    {
        public TableLink() { SourceFieldNames = new ISCRStrings(); TargetFieldNames = new ISCRStrings(); }

        public CrTableJoinTypeEnum JoinType { get; set; }
        public string SourceTableAlias { get; set; }
        public string TargetTableAlias { get; set; }
        public ISCRStrings SourceFieldNames { get; set; }
        public ISCRStrings TargetFieldNames { get; set; }
    }

    [Serializable]
    public class TableLinks : List<TableLink>
    {
    }

    [Serializable]
    public class ISCRDatabase
    {
        public ISCRDatabase() { Tables = new Tables(); TableLinks = new TableLinks(); }

        public Tables Tables { get; set; }
        public TableLinks TableLinks { get; set; }
    }

    /// <summary>What the report reads and how it groups, sorts and filters it.</summary>
    [Serializable]
    public class ISCRDataDefinition
    {
        public ISCRDataDefinition()
        {
            Groups = new List<ISCRGroup>();
            Sorts = new ISCRSorts();
            ParameterFields = new List<ISCRParameterField>();
            FormulaFields = new Fields();
            RunningTotalFields = new Fields();
            RecordFilter = new Filter();
        }

        public List<ISCRGroup> Groups { get; set; }
        public ISCRSorts Sorts { get; set; }
        public List<ISCRParameterField> ParameterFields { get; set; }
        public Fields FormulaFields { get; set; }
        public Fields RunningTotalFields { get; set; }
        public Filter RecordFilter { get; set; }
    }
}
