/*
 * Exposes message texts as static read-only string properties, each of which forwards to one
 * same-named member of a resource class in BELVIVAN.Report.Resources. The properties are
 * expression-bodied and hold no backing field, so every read goes back to the resource class, and
 * any lookup that class performs happens when the text is read, not when this class loads. The
 * properties from FailedToCreateCustomField through XmlLinkTableNotFound read from one resource
 * class, and the rest read from a second one. Two helper methods build bracketed labels from
 * entries of the second class. Nothing is cached or set up here, so the members can be read in any
 * order from any caller.
 */
namespace BELVIVAN.Report {
    [SmartAssembly.Attributes.DoNotObfuscateTypeAttribute]
    [System.Reflection.Obfuscation(ApplyToMembers=true, Exclude=true)]
    static partial class Strings {
        /// <summary>
        /// Custom field messages open the table; like every property below, the result is fetched
        /// anew on each access, so code that needs a stable text for later comparison should keep
        /// its own copy.
        /// </summary>
        public static string FailedToCreateCustomField => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FailedToCreateCustomField;
        public static string FailedToLoadCustomFieldAssembly => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FailedToLoadCustomFieldAssembly;
        public static string SubreportCanNotRender => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SubreportCanNotRender;
        public static string SubreportParameterNotFound => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SubreportParameterNotFound;
        /// <summary>
        /// Data source messages follow, covering the data source itself, its provider, its
        /// stored-procedure parameters, its expressions, its fields and the kinds of objects it
        /// accepts.
        /// </summary>
        public static string DataSourceCanNotOpen => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceCanNotOpen;
        public static string DataSourceNotFound => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceNotFound;
        public static string DataSourceAdoNetProviderNotRegistered => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceAdoNetProviderNotRegistered;
        /// <summary>
        /// Forwarded unchanged, with no arguments or placeholders filled in; any substitution a
        /// caller needs has to be done by that caller on the returned text.
        /// </summary>
        public static string DataSourceCanNotUseMultiValueParameterInStoredProcedure => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceCanNotUseMultiValueParameterInStoredProcedure;
        public static string DataSourceInvalidCalculatedFieldExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceInvalidCalculatedFieldExpression;
        public static string DataSourceInvalidFilterExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceInvalidFilterExpression;
        public static string DataSourceSortExpressionInvalid => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceSortExpressionInvalid;
        public static string DataSourceGroupingError => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceGroupingError;
        /// <summary>
        /// The group, group sort and group filter messages are three separate resource entries, so
        /// a caller can report which of the three expressions failed.
        /// </summary>
        public static string DataSourceGroupExpressionInvalid => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceGroupExpressionInvalid;
        public static string DataSourceGroupSortExpressionInvalid => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceGroupSortExpressionInvalid;
        public static string DataSourceGroupFilterExpressionInvalid => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceGroupFilterExpressionInvalid;
        /// <summary>
        /// A renamed property here must keep pointing at the matching resource member, because the
        /// compiler checks only that the member exists, not that it holds the intended text.
        /// </summary>
        public static string DataSourceFieldAlreadyExists => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceFieldAlreadyExists;
        public static string DataSourceObjectCannotUsed => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceObjectCannotUsed;
        /// <summary>
        /// The IListSource message is kept as three numbered entries that forward to three distinct
        /// resource members; nothing in this class joins them, so a caller has to combine them
        /// itself.
        /// </summary>
        public static string DataSourceIListSourceCannotUsed1 => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceIListSourceCannotUsed1;
        public static string DataSourceIListSourceCannotUsed2 => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceIListSourceCannotUsed2;
        public static string DataSourceIListSourceCannotUsed3 => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceIListSourceCannotUsed3;
        /// <summary>
        /// Section and layout messages cover render height, section height, label offsets, column
        /// counts and margins.
        /// </summary>
        public static string SubSectionRenderHeightNotCalculated => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SubSectionRenderHeightNotCalculated;
        public static string SectionHeightCanNotBeSet => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SectionHeightCanNotBeSet;
        public static string InvalidValue => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.InvalidValue;
        public static string LabelOffsetCannotBeNegative => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.LabelOffsetCannotBeNegative;
        public static string InvalidColumnCount => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.InvalidColumnCount;
        /// <summary>
        /// Report definition lookup messages; these forward like the rest and add no report name or
        /// other detail to the text.
        /// </summary>
        public static string ReportNotFound => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ReportNotFound;
        public static string NoReportDefinitions => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.NoReportDefinitions;
        public static string InvalidReportDefinition => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.InvalidReportDefinition;
        /// <summary>
        /// Forwarded from the same resource class as the messages around it, even though the name
        /// describes a state rather than a failure.
        /// </summary>
        public static string Busy => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.Busy;
        public static string MarginsCannotBeNegative => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.MarginsCannotBeNegative;
        /// <summary>
        /// Messages for the list of allowed values and for sub-section collections.
        /// </summary>
        public static string ExceptionWhileBuildingListOfAllowedValues => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ExceptionWhileBuildingListOfAllowedValues;
        public static string SubSectionCollectionCanNotBeEmpty => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SubSectionCollectionCanNotBeEmpty;
        /// <summary>
        /// General collection and lookup messages shared by different parts of the report model.
        /// </summary>
        public static string IndexOutOfRange => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.IndexOutOfRange;
        public static string ItemNotFound => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ItemNotFound;
        public static string InvalidFieldDimensions => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.InvalidFieldDimensions;
        /// <summary>
        /// Parent-ownership messages cover a paragraph item and a sub-section that already have a
        /// parent.
        /// </summary>
        public static string ParagraphItemAlreadyHasParentParagraphField => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ParagraphItemAlreadyHasParentParagraphField;
        public static string SubSectionAlreadyHasParentSection => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SubSectionAlreadyHasParentSection;
        public static string FieldNotFound => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FieldNotFound;
        public static string InvalidPictureHolderParameter => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.InvalidPictureHolderParameter;
        /// <summary>
        /// Script engine messages start here and run through the non-empty-string message; the
        /// first group concerns group page values and data scopes.
        /// </summary>
        public static string ScriptEngineInvalidGroupIdentifierUsedInGroupPageValue => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidGroupIdentifierUsedInGroupPageValue;
        public static string ScriptEngineGroupNotFoundForGroupPageValue => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineGroupNotFoundForGroupPageValue;
        public static string ScriptEngineInvalidUsingOfGroupPageValue => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidUsingOfGroupPageValue;
        public static string ScriptEngineDataScopeNotFound => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineDataScopeNotFound;
        public static string ScriptEngineNotGroupDataScope => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineNotGroupDataScope;
        /// <summary>
        /// Type-check messages, one per expected kind of value (bool, number, date-time, color), so
        /// a caller picks the one matching the conversion that failed.
        /// </summary>
        public static string ScriptEngineInvalidValueNotBool => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotBool;
        public static string ScriptEngineInvalidValueNotNumber => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotNumber;
        public static string ScriptEngineInvalidValueNotDateTime => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotDateTime;
        public static string ScriptEngineInvalidValueNotColor => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotColor;
        /// <summary>
        /// Parser expectation messages, one per missing keyword or construct, follow; the member
        /// name is used exactly as the resource class spells it.
        /// </summary>
        public static string ScriptEnginelvalueExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEnginelvalueExpected;
        public static string ScriptEngineEqualExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineEqualExpected;
        public static string ScriptEngineThenExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineThenExpected;
        public static string ScriptEngineEndIfExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineEndIfExpected;
        public static string ScriptEngineWendExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineWendExpected;
        public static string ScriptEngineAssignmentAfterForExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineAssignmentAfterForExpected;
        public static string ScriptEngineToExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineToExpected;
        public static string ScriptEngineNextExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineNextExpected;
        public static string ScriptEngineNameOfSubExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineNameOfSubExpected;
        public static string ScriptEngineEndSubExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineEndSubExpected;
        public static string ScriptEngineNameOfFunctionExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineNameOfFunctionExpected;
        public static string ScriptEngineEndFunctionExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineEndFunctionExpected;
        /// <summary>
        /// There are two execution-failure texts, one for an unnamed script and one for a named
        /// script, so the caller chooses by whether the script has a name.
        /// </summary>
        public static string ScriptEngineUnnamedScriptFailedToExecute => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineUnnamedScriptFailedToExecute;
        public static string ScriptEngineScriptFailedToExecute => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineScriptFailedToExecute;
        /// <summary>
        /// Position texts are separate from the failure texts; a caller appends them to a failure
        /// message itself, since nothing here combines them.
        /// </summary>
        public static string ScriptEngineErrorPos => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineErrorPos;
        public static string ScriptEngineNearErrorPos => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineNearErrorPos;
        /// <summary>
        /// Parse-level messages on parentheses, expressions, constant declarations, syntax and
        /// variable use.
        /// </summary>
        public static string ScriptEngineUnbalancedParenthesis => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineUnbalancedParenthesis;
        public static string ScriptEngineExpressionExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExpressionExpected;
        public static string ScriptEngineInvalidConstantDeclaration => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidConstantDeclaration;
        public static string ScriptEngineSyntaxError => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineSyntaxError;
        public static string ScriptEngineVariableNotInitialized => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineVariableNotInitialized;
        /// <summary>
        /// Assignment restriction messages, for constants and for assignment through IScriptValue.
        /// </summary>
        public static string ScriptEngineCannotAssignNewValueToConstant => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineCannotAssignNewValueToConstant;
        public static string ScriptEngineCannotAssignValueViaIScriptValue => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineCannotAssignValueViaIScriptValue;
        public static string ScriptEngineUnexpectedEndOfExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineUnexpectedEndOfExpression;
        /// <summary>
        /// Expression exception messages, split by phase (parsing, evaluation, general) and then by
        /// specific cause such as parameter count or literal form.
        /// </summary>
        public static string ScriptEngineExceptionParseExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionParseExpression;
        public static string ScriptEngineExceptionEvaluateExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionEvaluateExpression;
        public static string ScriptEngineExceptionExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionExpression;
        public static string ScriptEngineExceptionMissingParameters => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionMissingParameters;
        public static string ScriptEngineExceptionTooManyParameters => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionTooManyParameters;
        /// <summary>
        /// Literal-form messages cover hexadecimal numbers, quotes and date delimiters, each with
        /// its own text.
        /// </summary>
        public static string ScriptEngineExceptionInvalidHEXNumber => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionInvalidHEXNumber;
        public static string ScriptEngineExceptionMatchQuote => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionMatchQuote;
        public static string ScriptEngineExceptionMatchDateDelimiter => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionMatchDateDelimiter;
        public static string ScriptEngineExceptionBadExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionBadExpression;
        public static string ScriptEngineExceptionBadToken => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionBadToken;
        public static string ScriptEngineExceptionPropertyMethodNotFound => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionPropertyMethodNotFound;
        /// <summary>
        /// Runtime guard messages for loops, and for places where a non-empty string is required.
        /// </summary>
        public static string ScriptEngineExceptionInfiniteLoop => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionInfiniteLoop;
        public static string ScriptEngineExceptionNonEmptyStringExpected => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionNonEmptyStringExpected;
        /// <summary>
        /// Chart field messages start here and cover expression evaluation, grouping, rendering,
        /// series data and alarm zones.
        /// </summary>
        public static string ChartFieldEvaluateExpressionFailed => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldEvaluateExpressionFailed;
        public static string ChartFieldGroupingFailed => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldGroupingFailed;
        public static string ChartFieldCanNotRenderMetafile => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldEmptyCategoryGroupExpression;
        /// <summary>
        /// Category and series group expressions have separate empty-expression texts, so the
        /// caller can name which of the two was left blank.
        /// </summary>
        public static string ChartFieldEmptyCategoryGroupExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldEmptyCategoryGroupExpression;
        public static string ChartFieldEmptySeriesGroupExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldEmptySeriesGroupExpression;
        public static string ChartFieldNoSeriesValues => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldNoSeriesValues;
        public static string ChartFieldLessSeriesDataValueLength => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldLessSeriesDataValueLength;
        public static string ChartFieldEmptySeriesDataValueExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldEmptySeriesDataValueExpression;
        /// <summary>
        /// Chart item membership, alarm zone naming and positive-value messages.
        /// </summary>
        public static string ChartFieldExceptionItemNotBelong => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldExceptionItemNotBelong;
        public static string ChartFieldExceptionAlarmZonesUniqueName => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldExceptionAlarmZonesUniqueName;
        public static string ChartFieldExceptionPositiveValues => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldExceptionPositiveValues;
        /// <summary>
        /// Collection argument messages on capacity, index, key type and value type, forwarded from
        /// the same resource class as the report messages.
        /// </summary>
        public static string ExceptionCapacityNonNegative => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ExceptionCapacityNonNegative;
        public static string ExceptionIndexNonNegative => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ExceptionIndexNonNegative;
        public static string ExceptionKeyType => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ExceptionKeyType;
        public static string ExceptionValueType => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ExceptionValueType;
        /// <summary>
        /// Messages for the second chart kind cover rendering, Y expressions, data sources, data
        /// labels and series X/Y expressions.
        /// </summary>
        public static string FlexChartCanNotRender => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartCanNotRender;
        public static string FlexChartSeriesYExpressionsNotSpecified => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartSeriesYExpressionsNotSpecified;
        public static string FlexChartSeriesDataSourceNotFound => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartSeriesDataSourceNotFound;
        public static string FlexChartDataSourceNotFound => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartSeriesDataSourceNotFound;
        /// <summary>
        /// Data label, series X and series Y expressions each have their own invalid-expression
        /// text.
        /// </summary>
        public static string FlexChartFieldInvalidDataLabelExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartFieldInvalidDataLabelExpression;
        public static string FlexChartFieldInvalidSeriesXExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartFieldInvalidSeriesXExpression;
        public static string FlexChartFieldInvalidSeriesYExpression => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartFieldInvalidSeriesYExpression;
        /// <summary>
        /// XML link messages are the last entries read from the first resource class.
        /// </summary>
        public static string XmlLinkCanNotOpenFile => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.XmlLinkCanNotOpenFile;
        public static string XmlLinkTableNotFound => BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.XmlLinkTableNotFound;
        /// <summary>
        /// From here on every property reads from the second resource class; a new entry must be
        /// added to whichever class actually defines that member, or the build fails.
        /// </summary>
        public static string UnsupportedFieldType => BELVIVAN.Report.Resources.C1_FlexReport_Strings.UnsupportedFieldType;
        /// <summary>
        /// Report parameter messages, one for the parameter set as a whole and one for a single
        /// parameter's value.
        /// </summary>
        public static string InvalidReportParameters => BELVIVAN.Report.Resources.C1_FlexReport_Strings.InvalidReportParameters;
        public static string InvalidValueForReportParameter => BELVIVAN.Report.Resources.C1_FlexReport_Strings.InvalidValueForReportParameter;
        /// <summary>
        /// Builds the label by concatenating brackets around None on each call; for example, if
        /// None reads "none", the result is "(none)". It reads the property, not a cached copy, so
        /// it always matches None.
        /// </summary>
        public static string GetNoneInBrackets() { return "(" + Strings.None + ")"; }
        /// <summary>
        /// Plain text used on its own and also by GetNoneInBrackets; changing this entry changes
        /// both.
        /// </summary>
        public static string None => BELVIVAN.Report.Resources.C1_FlexReport_Strings.None;
        /// <summary>
        /// Wraps Picture the same way GetNoneInBrackets wraps None, with the text placed between
        /// "(" and ")" and no spaces added.
        /// </summary>
        public static string GetPictureInBrackets() { return "(" + Strings.Picture + ")"; }
        /// <summary>
        /// Plain text read by GetPictureInBrackets as well as by any direct caller.
        /// </summary>
        public static string Picture => BELVIVAN.Report.Resources.C1_FlexReport_Strings.Picture;
        /// <summary>
        /// The two link-target entries are separate members for the two target kinds in their
        /// names, and both are returned as stored without any substitution.
        /// </summary>
        public static string ReportLinkTagetUrlToStringFmt => BELVIVAN.Report.Resources.C1_FlexReport_Strings.ReportLinkTagetUrlToStringFmt;
        /// <summary>
        /// Last entry of the table, read from the second resource class like the other entries in
        /// this final group.
        /// </summary>
        public static string ReportLinkTagetBookmarkToStringFmt => BELVIVAN.Report.Resources.C1_FlexReport_Strings.ReportLinkTagetBookmarkToStringFmt;
    }
}
