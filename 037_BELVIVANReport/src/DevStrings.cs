using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BELVIVAN.Report
{
	/// <summary>
	/// Extensibility classes use this class to localize their exceptions.
	/// </summary>
	internal static class DevStrings
	{
		/// <summary>
		/// Text: 'Failed to create an instance of the '{0}' class.'
		/// </summary>
		public static string FailedToCreateCustomField
		{
			// Each getter here reads the resource property on every access and keeps no copy, so a
			// caller always gets whatever the resource table returns at that moment. The text
			// holds one placeholder, so callers pass exactly one argument to string.Format, e.g.
			// the class name.
			get
			{
				// The fully qualified global:: path keeps the lookup bound to the resource class
				// even if a nested type or namespace named C1 is added under BELVIVAN.Report.
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FailedToCreateCustomField;
			}
		}

		/// <summary>
		/// Text: 'Failed to load the '{0}' assembly.'
		/// </summary>
		public static string FailedToLoadCustomFieldAssembly
		{
			// One placeholder, filled with the assembly name. Formatting with no argument throws a
			// FormatException.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FailedToLoadCustomFieldAssembly;
			}
		}

		/// <summary>
		/// Text: 'Subreport can not be rendered {0}'
		/// </summary>
		public static string SubreportCanNotRender
		{
			// The placeholder comes straight after the word "rendered" with only a space, so the
			// argument supplies its own wording, e.g. a reason or an inner message.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SubreportCanNotRender;
			}
		}

		/// <summary>
		/// Text: 'Subreport parameter '{0}' not found.'
		/// </summary>
		public static string SubreportParameterNotFound
		{
			// {0} is the name of the parameter that was not found.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SubreportParameterNotFound;
			}
		}

		/// <summary>
		/// Text: 'Data source can not be opened. {0}'
		/// </summary>
		public static string DataSourceCanNotOpen
		{
			// The placeholder follows the full stop and a space, so the argument is appended
			// detail, e.g. an inner exception message.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceCanNotOpen;
			}
		}

		/// <summary>
		/// Text: 'Data source '{0}' is not found.'
		/// </summary>
		public static string DataSourceNotFound
		{
			// {0} is the name of the data source that was not found.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceNotFound;
			}
		}

		/// <summary>
		/// Text: 'ADO.NET provider '{0}' is not registered.'
		/// </summary>
		public static string DataSourceAdoNetProviderNotRegistered
		{
			// {0} is the provider name that is not registered.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceAdoNetProviderNotRegistered;
			}
		}

		/// <summary>
		/// Text: 'This ADO.NET provider does not allow to use list of semicolon separated values in parameter in case of calling Stored Procedure.'
		/// </summary>
		public static string DataSourceCanNotUseMultiValueParameterInStoredProcedure
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceCanNotUseMultiValueParameterInStoredProcedure;
			}
		}

		/// <summary>
		/// Text: 'Invalid calculated field expression '{0}' of table '{1}'.'
		/// </summary>
		public static string DataSourceInvalidCalculatedFieldExpression
		{
			// Two placeholders in fixed order: {0} is the expression and {1} is the table name.
			// Swapping the arguments produces a misleading message without any error.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceInvalidCalculatedFieldExpression;
			}
		}

		/// <summary>
		/// Text: 'Invalid filter expression '{0}' in table '{1}'.'
		/// </summary>
		public static string DataSourceInvalidFilterExpression
		{
			// Same argument order as the other table messages: {0} is the expression, {1} is the
			// table.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceInvalidFilterExpression;
			}
		}

		/// <summary>
		/// Text: 'Sort expression '{0}' in table '{1}' is invalid.'
		/// </summary>
		public static string DataSourceSortExpressionInvalid
		{
			// {0} is the sort expression and {1} is the table; the order matches the calculated
			// field and filter messages.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceSortExpressionInvalid;
			}
		}

		/// <summary>
		/// Text: 'There is no data to group.'
		/// </summary>
		public static string DataSourceGroupingError
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceGroupingError;
			}
		}

		/// <summary>
		/// Text: 'Invalid group expression '{0}' in table '{1}'.'
		/// </summary>
		public static string DataSourceGroupExpressionInvalid
		{
			// {0} is the group expression and {1} is the table.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceGroupExpressionInvalid;
			}
		}

		/// <summary>
		/// Text: 'Group sort expression '{0}' in table '{1}' is invalid.'
		/// </summary>
		public static string DataSourceGroupSortExpressionInvalid
		{
			// {0} is the group sort expression and {1} is the table.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceGroupSortExpressionInvalid;
			}
		}

		/// <summary>
		/// Text: 'Invalid group filter expression '{0}' in table '{1}'.'
		/// </summary>
		public static string DataSourceGroupFilterExpressionInvalid
		{
			// {0} is the group filter expression and {1} is the table.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceGroupFilterExpressionInvalid;
			}
		}

		/// <summary>
		/// Text: 'The data field '{0}' already exists.'
		/// </summary>
		public static string DataSourceFieldAlreadyExists
		{
			// {0} is the name of the field that already exists.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceFieldAlreadyExists;
			}
		}

		/// <summary>
		/// Text: 'Data source can not rebuild because object used by this data source is unknown (original object is not specified).'
		/// </summary>
		public static string DataSourceObjectCannotUsed
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceObjectCannotUsed;
			}
		}

		/// <summary>
		/// Text: 'IListSource '{0}' can not be used.{1}'
		/// </summary>
		public static string DataSourceIListSourceCannotUsed1
		{
			// {1} sits directly after the full stop with no space, so the second argument brings
			// its own leading text, e.g. a newline followed by a longer explanation.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceIListSourceCannotUsed1;
			}
		}

		/// <summary>
		/// Text: 'You are attempting to use an IListSource object that is declared as ParameterService in an assembly named ExtensionsLibrary.dllas the data source for your report.\nComponents declared as ParameterService usually are not instantiated at run-time by an application.\nThe FlexReport engine cannot use an IListSource object from an assembly.\nIf the ExtensionsLibrary is custom assembly then you can instantiate an IListSource object from this custom assembly in your customcode and add the IListSource object to the Components property of the Report.'
		/// </summary>
		public static string DataSourceIListSourceCannotUsed2
		{
			// This text has no placeholders but contains literal \n escapes, so it spans several
			// lines when shown. Passing it to string.Format is harmless only while it keeps no
			// braces.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceIListSourceCannotUsed2;
			}
		}

		/// <summary>
		/// Text: 'The IListSource number {0} with the name of '{1}' cannot be used because this IListSource doesn't implement IComponent interface. This means that this IListSource can be used only as ParameterService, not as data source. To remove this data source, set its Site property to null. To use this IListSource as data source, this must implement IComponent interface.'
		/// </summary>
		public static string DataSourceIListSourceCannotUsed3
		{
			// Two placeholders: {0} is the position of the IListSource and {1} is its name.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.DataSourceIListSourceCannotUsed3;
			}
		}

		/// <summary>
		/// Text: '{0} section height is not correctly calculated.'
		/// </summary>
		public static string SubSectionRenderHeightNotCalculated
		{
			// {0} stands at the start of the sentence, so the argument is the section's name or
			// kind, e.g. "Detail".
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SubSectionRenderHeightNotCalculated;
			}
		}

		/// <summary>
		/// Text: 'Section height can not be set.'
		/// </summary>
		public static string SectionHeightCanNotBeSet
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SectionHeightCanNotBeSet;
			}
		}

		/// <summary>
		/// Text: 'Invalid Value'
		/// </summary>
		public static string InvalidValue
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.InvalidValue;
			}
		}

		/// <summary>
		/// Text: 'Label offset cannot be negative.'
		/// </summary>
		public static string LabelOffsetCannotBeNegative
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.LabelOffsetCannotBeNegative;
			}
		}

		/// <summary>
		/// Text: 'Column count must be more than 0.'
		/// </summary>
		public static string InvalidColumnCount
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.InvalidColumnCount;
			}
		}

		/// <summary>
		/// Text: 'The '{0}' report definition was not found.'
		/// </summary>
		public static string ReportNotFound
		{
			// {0} is the report name that was looked up.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ReportNotFound;
			}
		}

		/// <summary>
		/// Text: 'Report does not contain any report definition.'
		/// </summary>
		public static string NoReportDefinitions
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.NoReportDefinitions;
			}
		}

		/// <summary>
		/// Text: 'Invalid report definition.'
		/// </summary>
		public static string InvalidReportDefinition
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.InvalidReportDefinition;
			}
		}

		/// <summary>
		/// Text: 'Busy'
		/// </summary>
		public static string Busy
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.Busy;
			}
		}

		/// <summary>
		/// Text: 'Margins cannot be less than 0.'
		/// </summary>
		public static string MarginsCannotBeNegative
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.MarginsCannotBeNegative;
			}
		}

		/// <summary>
		/// Text: 'An exception was thrown while building the list of allowed parameter values. {0}: {1}'
		/// </summary>
		public static string ExceptionWhileBuildingListOfAllowedValues
		{
			// Two placeholders separated by a colon: {0} and {1}, e.g. an exception type name and
			// its message.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ExceptionWhileBuildingListOfAllowedValues;
			}
		}

		/// <summary>
		/// Text: 'SubSectionCollection cannot be empty collection.'
		/// </summary>
		public static string SubSectionCollectionCanNotBeEmpty
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SubSectionCollectionCanNotBeEmpty;
			}
		}

		/// <summary>
		/// Text: 'The range has to be throught the collection.'
		/// </summary>
		public static string IndexOutOfRange
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.IndexOutOfRange;
			}
		}

		/// <summary>
		/// Text: 'Item not found.'
		/// </summary>
		public static string ItemNotFound
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ItemNotFound;
			}
		}

		/// <summary>
		/// Text: 'Invalid dimensions for the field.'
		/// </summary>
		public static string InvalidFieldDimensions
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.InvalidFieldDimensions;
			}
		}

		/// <summary>
		/// Text: 'ParagraphItem already has parent paragraph field.'
		/// </summary>
		public static string ParagraphItemAlreadyHasParentParagraphField
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ParagraphItemAlreadyHasParentParagraphField;
			}
		}

		/// <summary>
		/// Text: '{0} already has a parent section.'
		/// </summary>
		public static string SubSectionAlreadyHasParentSection
		{
			// {0} opens the sentence and names the item that already has a parent.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.SubSectionAlreadyHasParentSection;
			}
		}

		/// <summary>
		/// Text: 'The '{0}' field was not found.'
		/// </summary>
		public static string FieldNotFound
		{
			// {0} is the field name that was looked up.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FieldNotFound;
			}
		}

		/// <summary>
		/// Text: '{0}'
		/// </summary>
		public static string InvalidPictureHolderParameter
		{
			// The whole text is the single placeholder, so the formatted message is exactly the
			// argument passed in.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.InvalidPictureHolderParameter;
			}
		}

		/// <summary>
		/// Text: 'Invalid group identifier used in GroupPageValue expression.'
		/// </summary>
		public static string ScriptEngineInvalidGroupIdentifierUsedInGroupPageValue
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidGroupIdentifierUsedInGroupPageValue;
			}
		}

		/// <summary>
		/// Text: 'Group not found for groupPageValue expression.'
		/// </summary>
		public static string ScriptEngineGroupNotFoundForGroupPageValue
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineGroupNotFoundForGroupPageValue;
			}
		}

		/// <summary>
		/// Text: 'Invalid using of group page value expression.'
		/// </summary>
		public static string ScriptEngineInvalidUsingOfGroupPageValue
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidUsingOfGroupPageValue;
			}
		}

		/// <summary>
		/// Text: 'Data cope not found.'
		/// </summary>
		public static string ScriptEngineDataScopeNotFound
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineDataScopeNotFound;
			}
		}

		/// <summary>
		/// Text: 'Scope is not group scope.'
		/// </summary>
		public static string ScriptEngineNotGroupDataScope
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineNotGroupDataScope;
			}
		}

		/// <summary>
		/// Text: 'Value not bool.'
		/// </summary>
		public static string ScriptEngineInvalidValueNotBool
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotBool;
			}
		}

		/// <summary>
		/// Text: 'Value not number.'
		/// </summary>
		public static string ScriptEngineInvalidValueNotNumber
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotNumber;
			}
		}

		/// <summary>
		/// Text: 'Value not dateTime.'
		/// </summary>
		public static string ScriptEngineInvalidValueNotDateTime
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotDateTime;
			}
		}

		/// <summary>
		/// Text: 'Value not color.'
		/// </summary>
		public static string ScriptEngineInvalidValueNotColor
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidValueNotColor;
			}
		}

		/// <summary>
		/// Text: 'lvalue expected'
		/// </summary>
		public static string ScriptEnginelvalueExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEnginelvalueExpected;
			}
		}

		/// <summary>
		/// Text: '= expected'
		/// </summary>
		public static string ScriptEngineEqualExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineEqualExpected;
			}
		}

		/// <summary>
		/// Text: 'Then expected'
		/// </summary>
		public static string ScriptEngineThenExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineThenExpected;
			}
		}

		/// <summary>
		/// Text: 'End If expected'
		/// </summary>
		public static string ScriptEngineEndIfExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineEndIfExpected;
			}
		}

		/// <summary>
		/// Text: 'End While expected'
		/// </summary>
		public static string ScriptEngineWendExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineWendExpected;
			}
		}

		/// <summary>
		/// Text: 'Assignment after For expected'
		/// </summary>
		public static string ScriptEngineAssignmentAfterForExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineAssignmentAfterForExpected;
			}
		}

		/// <summary>
		/// Text: 'To expected'
		/// </summary>
		public static string ScriptEngineToExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineToExpected;
			}
		}

		/// <summary>
		/// Text: 'Next expected'
		/// </summary>
		public static string ScriptEngineNextExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineNextExpected;
			}
		}

		/// <summary>
		/// Text: 'Sub expected'
		/// </summary>
		public static string ScriptEngineNameOfSubExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineNameOfSubExpected;
			}
		}

		/// <summary>
		/// Text: 'End Sub expected'
		/// </summary>
		public static string ScriptEngineEndSubExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineEndSubExpected;
			}
		}

		/// <summary>
		/// Text: 'Function expected'
		/// </summary>
		public static string ScriptEngineNameOfFunctionExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineNameOfFunctionExpected;
			}
		}

		/// <summary>
		/// Text: 'End Function expected'
		/// </summary>
		public static string ScriptEngineEndFunctionExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineEndFunctionExpected;
			}
		}

		/// <summary>
		/// Text: 'Failed to execute the unnamed script.'
		/// </summary>
		public static string ScriptEngineUnnamedScriptFailedToExecute
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineUnnamedScriptFailedToExecute;
			}
		}

		/// <summary>
		/// Text: 'Failed to execute the script "{0}"'
		/// </summary>
		public static string ScriptEngineScriptFailedToExecute
		{
			// {0} is placed inside double quotes in the text, so the argument is the script name
			// without quotes.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineScriptFailedToExecute;
			}
		}

		/// <summary>
		/// Text: 'error position: '{0}error token: '{1}''
		/// </summary>
		public static string ScriptEngineErrorPos
		{
			// Two placeholders. No space or separator comes between {0} and "error token", so the
			// first argument is expected to end with its own separator, e.g. a newline.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineErrorPos;
			}
		}

		/// <summary>
		/// Text: 'near '{0}' error position: '{1}error token: '{2}''
		/// </summary>
		public static string ScriptEngineNearErrorPos
		{
			// Three placeholders in order: {0} is the text near the error, {1} the position and
			// {2} the token. As with the shorter form, {1} runs straight into the next words, so
			// it supplies its own separator.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineNearErrorPos;
			}
		}

		/// <summary>
		/// Text: 'unbalanced parenthesis'
		/// </summary>
		public static string ScriptEngineUnbalancedParenthesis
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineUnbalancedParenthesis;
			}
		}

		/// <summary>
		/// Text: 'expression expected'
		/// </summary>
		public static string ScriptEngineExpressionExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExpressionExpected;
			}
		}

		/// <summary>
		/// Text: 'invalid constant declaration'
		/// </summary>
		public static string ScriptEngineInvalidConstantDeclaration
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineInvalidConstantDeclaration;
			}
		}

		/// <summary>
		/// Text: 'Invalid syntax'
		/// </summary>
		public static string ScriptEngineSyntaxError
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineSyntaxError;
			}
		}

		/// <summary>
		/// Text: 'The variable '{0}' was not initialized.'
		/// </summary>
		public static string ScriptEngineVariableNotInitialized
		{
			// {0} is the variable name.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineVariableNotInitialized;
			}
		}

		/// <summary>
		/// Text: 'Failed to assign {0} to the constant '{1}'.'
		/// </summary>
		public static string ScriptEngineCannotAssignNewValueToConstant
		{
			// {0} is the value and {1} is the constant's name; the value comes first in the
			// sentence.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineCannotAssignNewValueToConstant;
			}
		}

		/// <summary>
		/// Text: 'Failed to assign {0} to the field '{1}'.'
		/// </summary>
		public static string ScriptEngineCannotAssignValueViaIScriptValue
		{
			// {0} is the value and {1} is the field name, in the same order as the constant
			// message.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineCannotAssignValueViaIScriptValue;
			}
		}

		/// <summary>
		/// Text: 'unexpected end of expression'
		/// </summary>
		public static string ScriptEngineUnexpectedEndOfExpression
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineUnexpectedEndOfExpression;
			}
		}

		/// <summary>
		/// Text: 'Exception while parsing expression '{0}'.'
		/// </summary>
		public static string ScriptEngineExceptionParseExpression
		{
			// One placeholder holding the expression text; this is often followed by the "
			// Exception: {0}" message.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionParseExpression;
			}
		}

		/// <summary>
		/// Text: 'Exception while evaluating expression '{0}'.'
		/// </summary>
		public static string ScriptEngineExceptionEvaluateExpression
		{
			// One placeholder holding the expression text; it pairs with the " Exception: {0}"
			// suffix in the same way as the parse message.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionEvaluateExpression;
			}
		}

		/// <summary>
		/// Text: ' Exception: {0}'
		/// </summary>
		public static string ScriptEngineExceptionExpression
		{
			// The text begins with a space so it can be appended directly after another message,
			// e.g. after the parse or evaluate message, without adding a separator.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionExpression;
			}
		}

		/// <summary>
		/// Text: 'Missing required function parameters.'
		/// </summary>
		public static string ScriptEngineExceptionMissingParameters
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionMissingParameters;
			}
		}

		/// <summary>
		/// Text: 'Too many function parameters.'
		/// </summary>
		public static string ScriptEngineExceptionTooManyParameters
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionTooManyParameters;
			}
		}

		/// <summary>
		/// Text: 'Invalid hex number.'
		/// </summary>
		public static string ScriptEngineExceptionInvalidHEXNumber
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionInvalidHEXNumber;
			}
		}

		/// <summary>
		/// Text: 'Match quote exception.'
		/// </summary>
		public static string ScriptEngineExceptionMatchQuote
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionMatchQuote;
			}
		}

		/// <summary>
		/// Text: 'Match date delimiter.'
		/// </summary>
		public static string ScriptEngineExceptionMatchDateDelimiter
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionMatchDateDelimiter;
			}
		}

		/// <summary>
		/// Text: 'Invalid expression.'
		/// </summary>
		public static string ScriptEngineExceptionBadExpression
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionBadExpression;
			}
		}

		/// <summary>
		/// Text: 'Invalid token.'
		/// </summary>
		public static string ScriptEngineExceptionBadToken
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionBadToken;
			}
		}

		/// <summary>
		/// Text: 'Property {0}.{1} or a method supporting input {2} not found'
		/// </summary>
		public static string ScriptEngineExceptionPropertyMethodNotFound
		{
			// Three placeholders: {0}.{1} form a type and member pair, and {2} describes the
			// input. The dot between them is part of the text, so the arguments carry no dot.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionPropertyMethodNotFound;
			}
		}

		/// <summary>
		/// Text: 'Script transaction fails due to potential infinite looping.'
		/// </summary>
		public static string ScriptEngineExceptionInfiniteLoop
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionInfiniteLoop;
			}
		}

		/// <summary>
		/// Text: 'Non-empty string expected.'
		/// </summary>
		public static string ScriptEngineExceptionNonEmptyStringExpected
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ScriptEngineExceptionNonEmptyStringExpected;
			}
		}

		/// <summary>
		/// Text: 'ChartField: Failed to evaluate expression : {0}'
		/// </summary>
		public static string ChartFieldEvaluateExpressionFailed
		{
			// One placeholder, separated by " : ", which holds the failure detail.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldEvaluateExpressionFailed;
			}
		}

		/// <summary>
		/// Text: 'ChartField: Grouping failed : {0}'
		/// </summary>
		public static string ChartFieldGroupingFailed
		{
			// One placeholder, separated by " : ", which holds the grouping failure detail.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldGroupingFailed;
			}
		}

		/// <summary>
		/// Text: 'ChartField must have non-empty CategoryGroupExpression.'
		/// </summary>
		public static string ChartFieldCanNotRenderMetafile
		{
			// This property reads the ChartFieldEmptyCategoryGroupExpression resource, not a
			// resource of its own name, so it yields the same text as
			// ChartFieldEmptyCategoryGroupExpression. Editing or translating that one entry
			// changes both messages.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldEmptyCategoryGroupExpression;
			}
		}

		/// <summary>
		/// Text: 'ChartField must have non-empty CategoryGroupExpression.'
		/// </summary>
		public static string ChartFieldEmptyCategoryGroupExpression
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldEmptyCategoryGroupExpression;
			}
		}

		/// <summary>
		/// Text: 'ChartField must have non-empty SeriesGroupExpression.'
		/// </summary>
		public static string ChartFieldEmptySeriesGroupExpression
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldEmptySeriesGroupExpression;
			}
		}

		/// <summary>
		/// Text: 'ChartField must have SeriesData with length more than 0'
		/// </summary>
		public static string ChartFieldNoSeriesValues
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldNoSeriesValues;
			}
		}

		/// <summary>
		/// Text: 'The ChartField's Values count less than 3'
		/// </summary>
		public static string ChartFieldLessSeriesDataValueLength
		{
			// The number 3 is literal text in the resource. If the required count changes in code,
			// this text does not follow it automatically.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldLessSeriesDataValueLength;
			}
		}

		/// <summary>
		/// Text: 'ChartField must have non-empty Value expressions.'
		/// </summary>
		public static string ChartFieldEmptySeriesDataValueExpression
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldEmptySeriesDataValueExpression;
			}
		}

		/// <summary>
		/// Text: 'Item '{0}' does not belong to the collection.'
		/// </summary>
		public static string ChartFieldExceptionItemNotBelong
		{
			// {0} names the item that does not belong to the collection.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldExceptionItemNotBelong;
			}
		}

		/// <summary>
		/// Text: 'AlarmZone.UniqueName must be unique within AlarmLimit instance.'
		/// </summary>
		public static string ChartFieldExceptionAlarmZonesUniqueName
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldExceptionAlarmZonesUniqueName;
			}
		}

		/// <summary>
		/// Text: 'Negative values not allowed.'
		/// </summary>
		public static string ChartFieldExceptionPositiveValues
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ChartFieldExceptionPositiveValues;
			}
		}

		/// <summary>
		/// Text: 'Non-negative number required.'
		/// </summary>
		public static string ExceptionCapacityNonNegative
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ExceptionCapacityNonNegative;
			}
		}

		/// <summary>
		/// Text: 'Index must be a non-negative number.'
		/// </summary>
		public static string ExceptionIndexNonNegative
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ExceptionIndexNonNegative;
			}
		}

		/// <summary>
		/// Text: 'Input key type does not match with the type defined in the underlying data source.'
		/// </summary>
		public static string ExceptionKeyType
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ExceptionKeyType;
			}
		}

		/// <summary>
		/// Text: 'Input object type does not match with the type defined in the underlying data source.'
		/// </summary>
		public static string ExceptionValueType
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.ExceptionValueType;
			}
		}

		/// <summary>
		/// Text: 'FlexChart will appear if C1Chart assembly is loaded correctly.'
		/// </summary>
		public static string FlexChartCanNotRender
		{
			// The text names the chart assembly that must load before the chart can appear. It
			// takes no arguments.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartCanNotRender;
			}
		}

		/// <summary>
		/// Text: 'The Y expression is not specified for the FlexChart's series.'
		/// </summary>
		public static string FlexChartSeriesYExpressionsNotSpecified
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartSeriesYExpressionsNotSpecified;
			}
		}

		/// <summary>
		/// Text: 'The separate data source is not specified for the FlexChart's series and the shared data source does not exists.'
		/// </summary>
		public static string FlexChartSeriesDataSourceNotFound
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartSeriesDataSourceNotFound;
			}
		}

		/// <summary>
		/// Text: 'The separate data source is not specified for the FlexChart's series and the shared data source does not exists.'
		/// </summary>
		public static string FlexChartDataSourceNotFound
		{
			// This property reads the FlexChartSeriesDataSourceNotFound resource, so it shares its
			// text with FlexChartSeriesDataSourceNotFound. A change to that entry shows up under
			// both names.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartSeriesDataSourceNotFound;
			}
		}

		/// <summary>
		/// Text: 'The DataLabel expression can not be empty string'
		/// </summary>
		public static string FlexChartFieldInvalidDataLabelExpression
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartFieldInvalidDataLabelExpression;
			}
		}

		/// <summary>
		/// Text: 'The series X expression can not be empty string.'
		/// </summary>
		public static string FlexChartFieldInvalidSeriesXExpression
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartFieldInvalidSeriesXExpression;
			}
		}

		/// <summary>
		/// Text: 'An Y expression can not be empty string.'
		/// </summary>
		public static string FlexChartFieldInvalidSeriesYExpression
		{
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.FlexChartFieldInvalidSeriesYExpression;
			}
		}

		/// <summary>
		/// Text: 'File '{0}' does not exist.'
		/// </summary>
		public static string XmlLinkCanNotOpenFile
		{
			// {0} is the file path.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.XmlLinkCanNotOpenFile;
			}
		}

		/// <summary>
		/// Text: 'Table '{0}' is not found in the ado.net table collection.'
		/// </summary>
		public static string XmlLinkTableNotFound
		{
			// {0} is the table name that was looked up.
			get
			{
				return global::BELVIVAN.Report.Resources.C1_FlexReport_DevStrings.XmlLinkTableNotFound;
			}
		}
	}
}
