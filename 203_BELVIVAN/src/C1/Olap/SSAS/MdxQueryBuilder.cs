/*
 * Turns the engine's row, column, value and filter field lists into one MDX SELECT statement
 * against the engine's cube. BuildQuery joins three parts: BuildAxes places hierarchy and measure
 * sets on ROWS and COLUMNS, BuildCubeName wraps the cube in a subselect that carries the field
 * filters, and BuildWhereSection adds a slicer holding the measures and the first filter field.
 * Every fragment is assembled with TextBuilder, whose Wrap and JoinToList add no brackets or
 * separator around empty text, which lets fragments from empty shelves drop out. The only state is
 * the engine reference and the flags passed to the last build.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Globalization;
using C1.Olap;
using Microsoft.AnalysisServices.AdomdClient;
using System.Security.Cryptography;

namespace C1.Olap.SSAS
{
	#region MDX

	// --------------------------------------------------------------
	/// <summary>
	/// Builds MDX queries from a <see cref="C1OlapEngine"/>.
	/// </summary>
	internal sealed class MdxQueryBuilder
	{
		// ----------------------------------------------------------
		#region Object Model

		/// <summary>
		/// Creates a query builder for the <see cref="C1OlapEngine"/> view definition.
		/// </summary>
		/// <param name="pivotEngine">Specifies the <see cref="C1OlapEngine"/> to build a query from.</param>
		public MdxQueryBuilder(C1OlapEngine pivotEngine)
		{
			// A null engine is rejected up front because every build step reads its field lists.
			if (pivotEngine == null)
			{
				throw new ArgumentNullException("viewDefinition");
			}

			_olap = pivotEngine;
		}


		/// <summary>
		/// Builds an MDX query for the current view definition.
		/// </summary>
		public string BuildQuery()
		{
			// The public entry always builds with DefaultFlagsSet; callers cannot pass other
			// options.
			return this.BuildQuery(MdxFlags.DefaultFlagsSet);
		}

		private string BuildQuery(MdxFlags mdxFlags)
		{
			_mdxFlags = mdxFlags;
			TextBuilder textBuilder = new TextBuilder();

			string where = BuildWhereSection(_olap.ValueFields, _olap.FilterFields);

			// The result has the shape SELECT <axes> FROM <[cube] or (SELECT <subcube> FROM
			// [cube])><where>; the WHERE part carries its own leading space or is empty.
			textBuilder.Append("SELECT ", this.BuildAxes(), " FROM ", this.BuildCubeName(), where);			
			textBuilder.Append(" CELL PROPERTIES VALUE, FORMAT_STRING");
			string query = textBuilder;

			return query;
		}
		// --------------------------------------------------------------


		// ----------------------------------------------------------
		#endregion
		
		#region Implementation

		private C1OlapEngine _olap;
		private MdxFlags _mdxFlags;

		// ----------------------------------------------------------
		private string BuildWhereSection(C1OlapFieldList measureShelf, C1OlapFieldList filterShelf)
		{
			// 1st option: Not exactly one measure and no filter fields, no WHERE section needed
 			// 2rd option: One measure with filter fields, need to write out a set of filters
			// 3rd option: More than one measure, could have filter fields, need to write out a set of filters, and a set of measures
			if (measureShelf.Count != 1 && filterShelf.Count == 0)
			{
				return string.Empty;
			}

			TextBuilder text = new TextBuilder();
			// The measure set comes first; it is empty when the value shelf holds no Measure or
			// Kpi field.
			text.Append(this.BuildSetForMeasuresShelf(measureShelf));

			string filterFields = string.Empty;
			if (filterShelf.Count > 0)
			{
				// Only the first filter field goes into the slicer; the remaining active ones are
				// applied in BuildSubcubeExpression. The trailing comma separates its set from
				// what follows.
				var firstField = filterShelf[0] as C1CubeField;
				filterFields += TextBuilder.Wrap("{",BuildFilterSetForAxis(firstField), "},");
			}
			if (measureShelf.Count != 1)
			{
				// With a measure count other than one, the comma after the filter set is cut off
				// and the set is placed after the measure set.
				filterFields = filterFields.Substring(0, filterFields.Length - 1);
				text.Append(filterFields);
				text.Wrap("(",")");
			}
			else
			{
				// With exactly one measure the filter set goes before it in one tuple, e.g.
				// selected members A and B with measure M give ({A,B},{M}).
				text.Wrap("("+ filterFields, ")");
			}
			// Wrap adds the keyword only when something was built, so an empty section returns an
			// empty string.
			return text.Wrap(" WHERE ", "");
		}

		private string GetMeasureMemberUniqueName(C1CubeField field)
		{
			return field.UniqueName;
		}

		private string BuildCubeName()
		{
			// prefix subcube expression, if that is present
			TextBuilder text = new TextBuilder();
			// A non-empty subcube expression turns the cube into a subselect such as (SELECT (...)
			// ON COLUMNS FROM [Sales]); otherwise the result is just [Sales].
			text.Append(this.BuildSubcubeExpression());
			bool hasSubCube = text.Length > 0;
			if (hasSubCube ) {
				text.Wrap("SELECT ", " FROM ");
			}
			// cube name
			text.AppendFormat("[{0}]", _olap._cubeName);

			// wrap in parentheses
			if (hasSubCube)
			{
				text.Wrap("(", ")");
			}

			return text.ToString();
		}

		private string BuildSubcubeExpression()
		{
			TextBuilder text = new TextBuilder();

			// first add axes's filter fields
			string rowFields = this.BuildFilterAttributeSet(_olap.RowFields);
			string columnFields = this.BuildFilterAttributeSet(_olap.ColumnFields);
			string measureFields = this.BuildFilterMeasureSet(_olap.ValueFields);

			// Filter fields after the first feed the subcube only when their filter is active;
			// index 0 is skipped because BuildWhereSection handles it, and a single filter field
			// never enters this block.
			if (_olap.FilterFields.Count > 1)
			{ 
				C1OlapFieldList shelf = new C1OlapFieldList(_olap);
				for(int i = 0; i < _olap.FilterFields.Count;i++)
				{
					if (i > 0)
					{
						if (_olap.FilterFields[i].Filter.IsActive)
						{
							shelf.Add(_olap.FilterFields[i]);
						}
					}
				}
				string shelfFields = BuildFilterAttributeSet(shelf);

				if (shelfFields != string.Empty)
				{
					shelfFields = TextBuilder.Wrap("(", shelfFields, ")");
					shelfFields = TextBuilder.Wrap("", shelfFields, " ON COLUMNS ");
					text.Append(shelfFields);
				}
			}

			// Parts are appended in a fixed order: extra filter fields, measures, columns, rows.
			if (measureFields != string.Empty)
			{
				measureFields = TextBuilder.Wrap("(", measureFields, ")");
				measureFields = TextBuilder.Wrap("", measureFields, " ON COLUMNS ");
				text.Append(measureFields);
			}

			if (columnFields != string.Empty)
			{
				columnFields = TextBuilder.Wrap("(", columnFields, ")");
				columnFields = TextBuilder.Wrap("", columnFields, " ON COLUMNS ");
				text.Append(columnFields);
			}
			if (rowFields != string.Empty)
			{
				rowFields = TextBuilder.Wrap("(", rowFields, ")");
				// Rows get their own ROWS axis, with a separating comma, only when a column
				// restriction precedes them; otherwise they take the COLUMNS axis.
				if (columnFields != string.Empty)
				{
					rowFields = TextBuilder.Wrap(",", rowFields, " ON ROWS ");
				}
				else {
					rowFields = TextBuilder.Wrap("", rowFields, " ON COLUMNS ");
				}
				text.Append(rowFields);
			}

			return text;
		}

		private string BuildFilterAttributeSet(C1OlapFieldList shelf)
		{
			TextBuilder text = new TextBuilder();
			for (int i = 0; i < shelf.Count; i++)
			{
				TextBuilder filterString = new TextBuilder();

				var field = shelf[i] as C1CubeField;
				if (field.Hierarchy != null)
				{
					var levels = field.Hierarchy.Levels;
					// Filtering happens at the first real level: when the hierarchy has more than
					// one level and the top one is the All level, the second level is used,
					// otherwise the top level.
					Microsoft.AnalysisServices.AdomdClient.Level LT = levels.Count > 1 && levels[0].LevelType == LevelTypeEnum.All ? levels[1] : levels[0];

					filterString = BuildFilterString(field, LT);
					// JoinToList inserts a comma only when both the earlier text and the new
					// string are non-empty, so fields whose filter builds nothing leave no gap.
					text.JoinToList(filterString);
				}
			}
			return text;
		}

		private string BuildFilterMeasureSet(C1OlapFieldList shelf)
		{
			TextBuilder text = new TextBuilder();
			for (int i = 0; i < shelf.Count; i++)
			{
				TextBuilder filterString = new TextBuilder();

				var field = shelf[i] as C1CubeField;

				// Measure filters run over the level of the first row field, or of the first
				// column field when there are no row fields; with neither, no measure filter is
				// built.
				var firstRowField = _olap.RowFields.Count > 0 ? _olap.RowFields[0] as C1CubeField : _olap.ColumnFields.Count > 0 ? _olap.ColumnFields[0] as C1CubeField : null;

				if (firstRowField != null && firstRowField.Hierarchy != null)
				{
					var levels = firstRowField.Hierarchy.Levels;
					Microsoft.AnalysisServices.AdomdClient.Level LT = levels.Count > 1 && levels[0].LevelType == LevelTypeEnum.All ? levels[1] : levels[0];

					filterString = BuildFilterString(field, LT);
					text.JoinToList(filterString);
				}
			}
			return text;
		}

		private static string EscapeMdxString(object parameter)
		{
			// Doubling each double quote keeps the value inside an MDX string literal, e.g. a"b
			// becomes a""b.
			return parameter.ToString().Replace("\"", "\"\"");
		}

		private static string FormatMdxValue(object parameter)
		{
			double value;
			string invariant = Convert.ToString(parameter, CultureInfo.InvariantCulture);
			// The invariant form is tried first, then the current culture, so 1.5, and 1,5 under a
			// comma-decimal culture, both render as 1.5 through the round-trip R format; NaN,
			// infinities and non-numbers become quoted, escaped strings.
			if ((double.TryParse(invariant, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ||
				double.TryParse(parameter.ToString(), NumberStyles.Float, CultureInfo.CurrentCulture, out value)) &&
				!double.IsNaN(value) && !double.IsInfinity(value))
			{
				return value.ToString("R", CultureInfo.InvariantCulture);
			}
			return "\"" + EscapeMdxString(parameter) + "\"";
		}

		private TextBuilder BuildFilterString(C1CubeField field, Microsoft.AnalysisServices.AdomdClient.Level level)
		{
			TextBuilder text = new TextBuilder();
			// A field without a hierarchy is compared by its own value; a hierarchy field is
			// compared by the caption of the current member of the level being filtered.
			var isSingleDimension = field.Hierarchy == null;
			var filterLevel = level.UniqueName + ".ALLMEMBERS";
			var itemToFilter = isSingleDimension ? field.UniqueName : field.UniqueName + ".CurrentMember.member_caption";

			// An inactive filter yields empty text.
			if (field.Filter.IsActive)
			{
				if (field.Filter.IsCustomFilterActive)
				{
					// Only Condition1 is turned into MDX; the None operator matches no case and
					// leaves the text empty.
					switch (field.Filter.Condition1.Operator)
					{
						case ConditionOperator.BeginsWith:
							// The prefix length is taken from the unescaped parameter, e.g.
							// parameter Ab gives Filter(<level>.ALLMEMBERS,(Left(<item>,2)="Ab")).
							text.Append("Filter(", filterLevel, ",(Left(", itemToFilter, "," , field.Filter.Condition1.Parameter.ToString().Length + ")=\"", EscapeMdxString(field.Filter.Condition1.Parameter), "\"))");
							break;
						case ConditionOperator.EndsWith:
							text.Append("Filter(", filterLevel, ",(Right(", itemToFilter,",", field.Filter.Condition1.Parameter.ToString().Length +")=\"", EscapeMdxString(field.Filter.Condition1.Parameter), "\"))");
							break;
						case ConditionOperator.Equals:
							// Values of fields without a hierarchy go through FormatMdxValue, so
							// numbers stay unquoted; captions are always compared as quoted
							// strings.
							if (isSingleDimension) 
							{
								text.Append("Filter(", filterLevel, ",(", itemToFilter, ")=", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							}
							else 
							{ 
								text.Append("Filter(", filterLevel, ",(", itemToFilter, ")=\"", EscapeMdxString(field.Filter.Condition1.Parameter), "\")");
							}
							break;
						case ConditionOperator.NotEquals:
							if (isSingleDimension)
							{
								text.Append("Filter(", filterLevel, ",(", itemToFilter, ")<>", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							}
							else
							{
								text.Append("Filter(", filterLevel, ",(", itemToFilter, ")<>\"", EscapeMdxString(field.Filter.Condition1.Parameter), "\")");
							}
							break;
						case ConditionOperator.Contains:
							// InStr returns a 1-based position or 0 when not found, so >0 tests
							// containment and =0 its absence.
							text.Append("Filter(", filterLevel, ",(InStr(1,", itemToFilter, ",\"", EscapeMdxString(field.Filter.Condition1.Parameter), "\")>0))");
							break; 
						case ConditionOperator.DoesNotContain:
							text.Append("Filter(", filterLevel, ",(InStr(1,", itemToFilter, ",\"", EscapeMdxString(field.Filter.Condition1.Parameter), "\")=0))");
							break;
						case ConditionOperator.GreaterThan:
							// The ordering operators always use FormatMdxValue, also for captions
							// of hierarchy fields.
							text.Append("Filter(", filterLevel, ",(", itemToFilter, ")>", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							break;
						case ConditionOperator.LessThan:
							text.Append("Filter(", filterLevel, ",(", itemToFilter, ")<", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							break;
						case ConditionOperator.GreaterThanOrEqualTo:
							text.Append("Filter(", filterLevel, ",(", itemToFilter, ")>=", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							break;
						case ConditionOperator.LessThanOrEqualTo:
							text.Append("Filter(", filterLevel, ",(", itemToFilter, ")<=", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							break;
					}
				}
				else
				{
					// The list-box dictionary maps member captions to a selected flag; a member of
					// the level is kept when its caption maps to true, and its unique name joins
					// the set.
					var selectedDict = field.Filter.GetListBoxValues();
					if (selectedDict.Count > 0)
					{
						foreach (var member in level.GetMembers())
						{
							if (selectedDict.ContainsKey(member.Caption) && selectedDict[member.Caption])
							{
		     					text.JoinToList(member.UniqueName);
							}
						}
					}
					// If no member matched, Wrap leaves the text empty instead of producing {}.
					text.Wrap("{", "}");
				}
			}
			return text;
		}
		
		private string BuildFilterSetForAxis(C1CubeField field)
		{
			// filter members
			TextBuilder text = new TextBuilder();
			// Fields without a hierarchy return empty text.
			if (field.Hierarchy != null)
			{
				var levels = field.Hierarchy.Levels;
				Microsoft.AnalysisServices.AdomdClient.Level LT = levels.Count > 1 && levels[0].LevelType == LevelTypeEnum.All ? levels[1] : levels[0];

				var selectedDict = field.Filter.GetListBoxValues();
				if (selectedDict.Count > 0)
				{
					foreach (var member in LT.GetMembers())
					{
						if (selectedDict.ContainsKey(member.Caption) && selectedDict[member.Caption])
						{
							text.JoinToList(member.UniqueName);
						}
					}
				}
				// When the filter is inactive the member list built above is discarded and the
				// field's unique name is returned in its place.
				if (!field.Filter.IsActive)
				{
					return field.UniqueName;
				}
			}
			return text;
		}


		/// <summary>
		/// Conditional("DEBUG") drops calls to this method from builds where DEBUG is not defined.
		/// </summary>
		[Conditional("DEBUG")]
		private static void DebugQueryString(string message, string query)
		{
			Debug.WriteLine(message + " " + query);
		}

		// --------------------------------------------------------------


		// --------------------------------------------------------------
		/// <summary>
		/// Constructs the ROWS and COLUMNS axes from the Rows, Columns and Values shelves.
		/// </summary>
		private string BuildAxes()
		{
			TextBuilder text = new TextBuilder();

			// attributes on rows
			string rowSet = this.BuildSetForAttributesShelf(_olap.RowFields);
			text.JoinToList(rowSet);
			if (_olap.RowFields.Count > 0)
			{
				// Rows use the ROWS axis only when a second axis follows (column fields, or
				// several measures placed on columns); otherwise the row set itself becomes the
				// COLUMNS axis.
				if (_olap.ColumnFields.Count > 0 || _olap.ValueFields.Count > 1)
				{
					text.Append(" ON ROWS");
				}
				else
				{
					text.Append(" ON COLUMNS");
				}
			}

			// attributes on columns
			rowSet = this.BuildSetForAttributesColumnShelf(_olap.ColumnFields);
			// JoinToList adds the comma between axes only when both sides are non-empty.
			text.JoinToList(rowSet);
			if (_olap.ColumnFields.Count > 0)
			{
				text.Append(" ON COLUMNS");
			}

			// measures on columns if more than one measure and no column fields
			if (_olap.ValueFields.Count > 1 && _olap.ColumnFields.Count == 0)
			{
				// A single measure never goes on an axis because BuildWhereSection puts it in the
				// slicer; with column fields several measures are crossjoined into the column set
				// instead. Example: row field R with measures M1 and M2 gives NON EMPTY
				// HIERARCHIZE({R.ALLMEMBERS}) ON ROWS,{M1,M2} ON COLUMNS.
				rowSet = this.BuildSetForMeasuresShelf(_olap.ValueFields);
				text.JoinToList(rowSet);
				text.Append(" ON COLUMNS");
			}

			return text;
		}

		/// <summary>
		/// Constructs the attributes, and then the measures.
		/// </summary>
		private string BuildVisibleAxisSet(C1OlapFieldList shelf)
		{
			TextBuilder text = new TextBuilder();
			text.Append(this.BuildSetForAttributesShelf(shelf));
			// The attribute part and the measure part are appended with no separator between them.
			text.Append(this.BuildSetForMeasuresShelf(shelf));
			return text;
		}
 

		/// <summary>
		/// Constructs a set of all the attributes in a given axis and fieldbuckets.
		/// </summary>
		private string BuildSetForAttributesShelf(C1OlapFieldList shelf)
		{
			TextBuilder text = new TextBuilder();
			for (int i = 0; i < shelf.Count; i++)
			{
				var field = shelf[i] as C1CubeField;
				// Attribute fields pass this test, but BuildAttributeSetForAxis produces text only
				// for Hierarchy fields.
				if (field.DimensionType == DimensionType.Attribute || field.DimensionType == DimensionType.Hierarchy)
				{
					text.JoinToList(BuildAttributeSetForAxis(field));
				}
				// From the second field on, everything built so far is wrapped again, so fields
				// with sets a, b, c give CrossJoin(CrossJoin(a,b),c).
				if (i > 0)
				{
					text.Wrap("CrossJoin(", ")");
				}
			}
			// NON EMPTY is prefixed only when some set was built.
			text.Wrap("NON EMPTY ", string.Empty);
			return text;
		}


		/// <summary>
		/// Constructs a set of all the attributes in the RowFields and of the Value Fields if there are more than one (pivoted on the columns).
		/// </summary>
		private string BuildSetForAttributesColumnShelf(C1OlapFieldList shelf)
		{
			TextBuilder text = new TextBuilder();
			for (int i = 0; i < shelf.Count; i++)
			{
				var field = shelf[i] as C1CubeField;
				if (field.DimensionType == DimensionType.Attribute || field.DimensionType == DimensionType.Hierarchy)
				{
					text.JoinToList(BuildAttributeSetForAxis(field));
				}
			}

			// Several measures are crossjoined with the column sets in one flat CrossJoin, e.g.
			// column C with measures M1 and M2 gives NON EMPTY
			// CrossJoin(HIERARCHIZE({C.ALLMEMBERS}),{M1,M2}).
			if (_olap.ValueFields.Count > 1 && shelf.Count > 0)
			{
				text.JoinToList(this.BuildSetForMeasuresShelf(_olap.ValueFields));
			}

			if ((_olap.ValueFields.Count > 1 && shelf.Count > 0) || shelf.Count > 1)
			{
				text.Wrap("CrossJoin(", ")");
			}

			text.Wrap("NON EMPTY ", string.Empty);
			return text;
		}

		/// <summary>
		/// Constructs a set of all the dimensions and attributes in the Filters shelf.
		/// </summary>
		private string BuildSetForFiltersShelf(C1OlapFieldList shelf)
		{
			TextBuilder text = new TextBuilder();
			foreach (C1CubeField field in shelf)
			{
				if (field.DimensionType == DimensionType.Hierarchy || field.DimensionType == DimensionType.Attribute)
				{
					// Each field's set is comma-joined and the whole list wrapped in braces;
					// fields whose set is empty add no comma.
					text.JoinToList(",", BuildFilterSetForAxis(field));
				}
			}
			text.Wrap("{", "}");
			return text;
		}


		/// <summary>
		/// Constructs a set of all the measures in the Shelf (Columns/Value).
		/// </summary>
		private string BuildSetForMeasuresShelf(C1OlapFieldList shelf)
		{
			TextBuilder text = new TextBuilder();
			foreach (C1CubeField field in shelf)
			{
				// Only Measure and Kpi fields are listed, e.g. {M1,M2}; with none the result is
				// empty rather than {}.
				if (field.DimensionType == DimensionType.Measure || field.DimensionType == DimensionType.Kpi)
				{
					text.JoinToList(",", this.BuildMeasureSetForAxis(field));
				}
			}
			text.Wrap("{", "}");
			return text;
		}


		/// <summary>
		/// Returns the field name + extensions for attributes in columns and Rows
		/// </summary>
		private string BuildAttributeSetForAxis(C1CubeField field)
		{
			TextBuilder text = new TextBuilder();
			var param = field.UniqueName;
			// Only Hierarchy fields produce text, HIERARCHIZE({name.ALLMEMBERS}), which lists
			// every member in hierarchy order; any other type yields an empty string.
			if (field.DimensionType == DimensionType.Hierarchy)
			{
				text.Append(param);
				text.Append(".ALLMEMBERS");
				text.Wrap("{", "}");
				text.Wrap("HIERARCHIZE(", ")");
			}
			return text;
		}


		/// <summary>
		/// Returns the field name + extensions for measures in columns and Rows
		/// </summary>
		private string BuildMeasureSetForAxis(C1CubeField field)
		{
			TextBuilder text = new TextBuilder();
			var param = field.UniqueName;

			// Measure and Kpi fields yield their unique name; any other type yields empty text,
			// which callers' JoinToList skips.
			if (field.DimensionType == DimensionType.Measure || field.DimensionType == DimensionType.Kpi)
			{
				text.Append(param);
			}
			return text;
		}

		#endregion
	}

	#endregion
}
