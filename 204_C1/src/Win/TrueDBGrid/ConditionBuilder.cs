/*
 * Builds one filter expression string for a grid from the filter settings of its columns. It uses
 * bracketed field names, # date literals, IN lists, LIKE patterns and CONVERT(..., System.String).
 * The caller creates one builder for a grid and calls AddColumn once per display column. Each call
 * joins that column's condition to the shared builder with " AND ", and ToString returns the
 * combined text. Per column, AddValues turns the chosen filter values into OR terms or an IN list
 * and may add a null check. The active filter's own GetCondition text is appended after it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using C1.Win.TrueDBGrid.Util;

namespace C1.Win.TrueDBGrid
{
	internal class ConditionBuilder
	{
		private C1TrueDBGrid _grid;
		/// <summary>
		/// Collects the conditions of every added column. It is never cleared, so one instance
		/// yields one combined expression.
		/// </summary>
		private StringBuilder _sb = new StringBuilder();

		internal ConditionBuilder(C1TrueDBGrid grid)
		{
			_grid = grid;
		}

        /// <summary>
        /// Appends the raw filter values of a column to list; it does not clear it first.
        /// Multi-select splits FilterMultiTextEscaped on FilterSeparator, or FilterText when that
        /// is empty, so with separator ',' the text "a,b" gives two entries. Single-select adds
        /// FilterText, translated through ValueItems when enabled. A non-null ActiveFilter
        /// overrides all of this.
        /// </summary>
        internal static void GetFilterValues(C1DataColumn dataColumn, List<object> list)
        {
            string filterText = dataColumn.FilterText;
            if (dataColumn.FilterMultiSelect)
            {
                string s = dataColumn.FilterMultiTextEscaped;
                if (!string.IsNullOrEmpty(s))
                {
                    list.AddRange(s.Split(dataColumn.FilterSeparator));
                }
                else if (!string.IsNullOrEmpty(filterText))
                {
                    list.AddRange(filterText.Split(dataColumn.FilterSeparator));
                }
            }
            else if (!string.IsNullOrEmpty(filterText))
            {
                if (dataColumn.ValueItems.Translate)
                {
                    // If the translation or its display value is null, the typed text is kept
                    // unchanged.
                    filterText = dataColumn.ValueItems.TranslateValue(filterText)?.DisplayValue?.ToString() ?? filterText;
                }
                list.Add(filterText);
            }

            // The active filter's values replace everything gathered above. For a ConditionFilter
            // the list ends up empty, because its GetValues adds nothing.
            if (dataColumn.ActiveFilter != null)
            {
                list.Clear();
                dataColumn.ActiveFilter.GetValues(list);
            }
        }

        /// <summary>
        /// A format counts as date-only when its mapped form is "d", or holds y, d or M without h,
        /// H, m or s. The checks are case-sensitive, so "m" means minutes and "M" means months.
        /// "dd/MM/yyyy" qualifies, while "MM/dd HH:mm" does not because of H.
        /// </summary>
        internal static bool IsOnlyDateFormat(string format)
        {
            var mapFormat = NumberFormat.MapFormat(format);
            return mapFormat == "d" ||
                ((mapFormat.Contains("y") || mapFormat.Contains("d") || mapFormat.Contains("M")) &&
                !mapFormat.Contains("h") && !mapFormat.Contains("H") && !mapFormat.Contains("m") && !mapFormat.Contains("s"));
        }

        /// <summary>
        /// This is the mirror of IsOnlyDateFormat, except that t and T also count as time parts.
        /// For example, "HH:mm" is time-only, but "dd HH:mm" is not.
        /// </summary>
        internal static bool IsOnlyTimeFormat(string format)
        {
            var mapFormat = NumberFormat.MapFormat(format);
            return !mapFormat.Contains("y") && !mapFormat.Contains("d") && !mapFormat.Contains("M") &&
                (mapFormat.Contains("h") || mapFormat.Contains("H") || mapFormat.Contains("m") || mapFormat.Contains("s") || mapFormat.Contains("t") || mapFormat.Contains("T"));
        }

        /// <summary>
        /// Writes the span as a quoted ISO 8601 duration, and each part is left out when it is
        /// zero. For 1 day, 2 h, 30 min and 1.5 s the result is "'P1DT2H30M1.5S'". For minus 1 h 30
        /// min it is "'-PT1H30M'": the parts are negative, so Math.Abs is applied and the sign is
        /// written once. A zero span gives "'P'".
        /// </summary>
        internal static string GetTimeSpanExpression(TimeSpan ts)
        {
            string sign = ts.Ticks < 0 ? "-" : string.Empty;
            string timeSpan = string.Empty;
            if (ts.Days != 0)
                timeSpan += $"{Math.Abs(ts.Days)}D";
            if (ts.Hours != 0 || ts.Minutes != 0 || ts.Seconds != 0 || ts.Milliseconds != 0)
            {
                timeSpan += "T";
                if (ts.Hours != 0)
                    timeSpan += $"{Math.Abs(ts.Hours)}H";
                if (ts.Minutes != 0)
                    timeSpan += $"{Math.Abs(ts.Minutes)}M";
                double seconds = ts.Seconds;
                seconds += (double)ts.Milliseconds / 1000D;
                if (seconds != 0)
                    timeSpan += string.Format(CultureInfo.InvariantCulture, "{0}S", Math.Abs(seconds));
            }

            return $"'{sign}P{timeSpan}'";
        }

		/// <summary>
		/// The value part and the condition part of a column are added independently. When both are
		/// active, they end up joined by " AND " in _sb. The cast to IColumn gives access to the
		/// column's active filter.
		/// </summary>
		internal void AddColumn(C1DisplayColumn vc)
		{
            IColumn column = vc;

            var filterText = vc.DataColumn?.FilterText;
            if (!string.IsNullOrEmpty(filterText) || (column.HasActiveFilter && column.ActiveFilter.ValuesFilterActive))
			{
				AddValues(vc);
			}

			// The active filter formats its own condition text, such as a ConditionFilter pairing
			// two conditions.
			if (column.HasActiveFilter && column.ActiveFilter.ConditionFilterActive)
			{
				String fieldCondition = column.ActiveFilter.GetCondition(vc.DataColumn.DataField, vc.DataColumn.DataType);
				if (!String.IsNullOrEmpty(fieldCondition))
				{
					if (_sb.Length > 0)
						_sb.Append(" AND ");

					_sb.Append(fieldCondition);
				}
			}
		}

		/// <summary>
		/// Matches the four LIKE variants case-insensitively. The % signs mark which side of the
		/// pattern gets a wildcard in GetLikeCondition.
		/// </summary>
		private bool IsLikeOperator(String filterOperator)
		{
			return (String.Compare(filterOperator, "like", true, CultureInfo.InvariantCulture) == 0 ||
				String.Compare(filterOperator, "%like", true, CultureInfo.InvariantCulture) == 0 ||
				String.Compare(filterOperator, "like%", true, CultureInfo.InvariantCulture) == 0 ||
				String.Compare(filterOperator, "%like%", true, CultureInfo.InvariantCulture) == 0);
		}

        /// <summary>
        /// If the item is in the cachedValues list then it was displayed with List,
        /// so we need to retrieve a corresponding key from the cached items and use that key in the filter expression.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="dc"></param>
        /// <param name="filter"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private string GetFilterByValue(HashSet<string> values, C1DisplayColumn dc, string filter, object value)
        {
            // Values shown in a List or drop-down are stored as key to display text. A string
            // value is searched among the display texts, and IndexOfValue returns the first match
            // when texts repeat. Any other value is searched among the keys.
            SortedList<object, string> cachedValues = dc.m_owner.m_cachedValues;
            if (cachedValues != null && values.Contains(filter))
            {
                int i = -1;
                string stringValue = value as string;
                if (stringValue != null)
                {
                    i = cachedValues.IndexOfValue(stringValue);
                }
                else
                {
                    i = cachedValues.IndexOfKey(value);
                }
                if (i >= 0)
                {
                    return Convert.ToString(cachedValues.Keys[i]);
                }
            }
            return filter;
        }

        /// <summary>
        /// Turns the column's filter values into one condition and appends it to _sb. Each value is
        /// normalised by data type and yields either its own OR term or an IN-list item. Values
        /// that fail to convert are silently skipped. Null-like values are removed first and come
        /// back as a separate IS NULL alternative.
        /// </summary>
        private void AddValues(C1DisplayColumn displayColumn)
        {
            // The grid's text for null cells. A chosen value equal to it means the user wants rows
            // with no value.
            string nullString = displayColumn.m_owner.GetNullString();
            C1DataColumn dataColumn = displayColumn.DataColumn;
            List<object> filters = new List<object>();
            GetFilterValues(dataColumn, filters);

            // True when any null, DBNull, empty or null-string entry was removed from filters.
            bool nullAllowed = RemoveNulls(filters, nullString);

            StringBuilder fieldCondition = new StringBuilder();

            // IN-list mode applies to multi-select columns with no operator, or to an explicit
            // "in" operator. It needs at least one value left after null removal.
            bool usePhrase = filters.Count > 0 &&
                ((dataColumn.FilterMultiSelect && dataColumn.FilterOperator.Length == 0)
                || String.Compare(dataColumn.FilterOperator, "in", true, CultureInfo.InvariantCulture) == 0);

            bool likeOperator = IsLikeOperator(dataColumn.FilterOperator);

            string filterOperator = "=";

            if (dataColumn.FilterOperator.Length > 0)
            {
                filterOperator = dataColumn.FilterOperator;
            }

            // With no values left, "FALSE" makes the value part match nothing. If nulls were
            // chosen, AppendNullCondition then turns it into "((FALSE) OR ([F] IS NULL))".
            if (filters.Count == 0)
            {
                fieldCondition.Append("FALSE");
            }
            else
            {
                var cachedValues = displayColumn.m_owner.m_cachedValues; //cached values as the source for the drop-down list box
                HashSet<string> values = cachedValues?.GetUniqueValues();

                foreach (object filtrVal in filters)
                {
                    // A null entry becomes "", which the typed conversions below reject.
                    string filt = filtrVal?.ToString() ?? string.Empty;

                    //filt here is a display text - a name of display column
                    filt = filt.Replace(dataColumn.FilterSeparatorEscaping, dataColumn.FilterSeparator.ToString());

                    // Keeps the text before translation, so the decimal-separator test below also
                    // sees what the user typed.
                    string originalFilprVal = filt; //hardly necessary variable, temomorary save value

                    //apply translation only if Translate property of filter is not disabled
                    if (dataColumn.ValueItems.Translate)
                    {
                        //perform operations with filter value if it exists in ValueItems list by corresponding key
                        //then, we work with a ValueItems value as filter column
                        bool translated = dataColumn.ValueItems.getValue(filt, out filt);
                        //otherwise use an item in List or in the dropdown
                        //it's necessary to use a cached value instead of a display text
                        if (!translated && _grid?.AllowFilter == true)
                        {
                            filt = GetFilterByValue(values, displayColumn, filt, filtrVal);
                        }
                        // A translation to an empty value on a non-string column is read as a
                        // request for nulls. The empty text itself then fails the typed conversion
                        // and is skipped.
                        if (translated && string.IsNullOrEmpty(filt)
                            && System.Type.GetTypeCode(dataColumn.DataType) != TypeCode.String)
                        {
                            nullAllowed = true;
                        }
                    }
                    //just use a cached value instead of a display text
                    else
                    {
                        filt = GetFilterByValue(values, displayColumn, filt, filtrVal);
                    }

                    // When filtering is allowed, the drop-down's own placeholder text is not a
                    // real value and is skipped.
                    if (!dataColumn.IsFilterAllowed || (filt != dataColumn.FilterDropdownText))
                    {
                        // Each case does one of three things: appends a full condition itself and
                        // continues, skips an unparsable value with continue, or rewrites filt as
                        // an invariant literal for the shared append after the switch.
                        switch (System.Type.GetTypeCode(dataColumn.DataType))
                        {
                            case TypeCode.String:
                                {
                                    if (!usePhrase)
                                    {
                                        AppendStringFieldCondition(fieldCondition, dataColumn, filt, likeOperator);
                                        continue;
                                    }

                                    // In IN-list mode a string becomes a quoted item, with
                                    // brackets escaped and quotes doubled by FixFilter.
                                    filt = "'" + FixFilter(filt, dataColumn.FilterEscape, likeOperator) + "'";
                                }
                                break;
                            case TypeCode.DateTime:
                                {
                                    if (!usePhrase)
                                    {
                                        AppendDateTimeFieldCondition(fieldCondition, dataColumn, filtrVal, filt, likeOperator);
                                        continue;
                                    }

                                    DateTime dt;
                                    try
                                    {
                                        // Parsed in the current culture but written in the
                                        // invariant culture with # delimiters. Midnight values or
                                        // date-only formats use the short date pattern only.
                                        dt = Convert.ToDateTime(filt, CultureInfo.CurrentCulture);
                                    }
                                    catch
                                    {
                                        continue;
                                    }

                                    String dateString = dt.ToString(CultureInfo.InvariantCulture);
                                    if (IsOnlyDateFormat(dataColumn.NumberFormat) || (dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0 && dt.Millisecond == 0))
                                        dateString = dt.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);

                                    filt = "#" + dateString + "#";
                                }
                                break;
                            case TypeCode.Boolean:
                                try
                                {
                                    // Only checks that the text parses; the original text is used
                                    // unchanged as the literal.
                                    Convert.ToBoolean(filt, CultureInfo.CurrentCulture);
                                }
                                catch
                                {
                                    continue;
                                }
                                break;
                            case TypeCode.Decimal:
                                {
                                    Decimal curr;
                                    try
                                    {
                                        curr = Convert.ToDecimal(filt, CultureInfo.CurrentCulture);
                                    }
                                    catch
                                    {
                                        continue;
                                    }
                                    // The separator is looked for in both the translated and the
                                    // original text, so a whole number typed by the user can be
                                    // told apart from a fraction.
                                    bool hasDecimalSeparator = filt.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) ||
                                        (originalFilprVal != null && originalFilprVal.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                                    // An equality on a whole number matches the whole unit
                                    // interval starting at its ceiling. "5" becomes "([Price] >= 5
                                    // AND [Price] < 6)", which matches 5.25 as well. "-3" gives >=
                                    // -3 and < -2.
                                    if (!usePhrase && filterOperator == "=" && !hasDecimalSeparator)
                                    {
                                        filt = Convert.ToString(curr, CultureInfo.InvariantCulture);
                                        if (fieldCondition.Length != 0)
                                            fieldCondition.Append(" OR ");

                                        fieldCondition.AppendFormat("([{0}] >= {1}  AND [{0}] < {2})", dataColumn.DataField,
                                            Convert.ToString(decimal.Ceiling(curr), CultureInfo.InvariantCulture),
                                            Convert.ToString(decimal.Add(decimal.Ceiling(curr), decimal.One), CultureInfo.InvariantCulture));

                                        continue;
                                    }

                                    filt = Convert.ToString(curr, CultureInfo.InvariantCulture);
                                }
                                break;
                            case TypeCode.Double:
                                {
                                    Double db;
                                    try
                                    {
                                        db = Convert.ToDouble(filt, CultureInfo.CurrentCulture);
                                    }
                                    catch
                                    {
                                        continue;
                                    }
                                    bool hasDecimalSeparator = filt.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) ||
                                        (originalFilprVal != null && originalFilprVal.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                                    // Same unit-interval rule as for decimal, using Math.Ceiling
                                    // on the double.
                                    if (!usePhrase && filterOperator == "=" && !hasDecimalSeparator)
                                    {
                                        filt = Convert.ToString(db, CultureInfo.InvariantCulture);
                                        if (fieldCondition.Length != 0)
                                            fieldCondition.Append(" OR ");

                                        fieldCondition.AppendFormat("([{0}] >= {1} AND [{0}] < {2})", dataColumn.DataField,
                                            Convert.ToString(Math.Ceiling(db), CultureInfo.InvariantCulture),
                                            Convert.ToString(Math.Ceiling(db) + 1, CultureInfo.InvariantCulture));

                                        continue;
                                    }

                                    filt = Convert.ToString(db, CultureInfo.InvariantCulture);
                                }
                                break;
                            // Int16 values go through Int32 parsing, which accepts every Int16
                            // text.
                            case TypeCode.Int16:
                            case TypeCode.Int32:
                                {
                                    Int32 int32;
                                    try
                                    {
                                        int32 = Convert.ToInt32(filt, CultureInfo.CurrentCulture);
                                    }
                                    catch
                                    {
                                        continue;
                                    }

                                    filt = Convert.ToString(int32, CultureInfo.InvariantCulture);
                                }
                                break;
                            case TypeCode.Single:
                                {
                                    Single sing;
                                    try
                                    {
                                        // Text with the culture's decimal separator is parsed in
                                        // that culture, and other text in the invariant culture.
                                        // The unit-interval test below checks only filt, not the
                                        // original text.
                                        if (filt.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                                        {
                                            sing = Convert.ToSingle(filt, CultureInfo.CurrentCulture);
                                        }
                                        else
                                        {
                                            sing = Convert.ToSingle(filt, CultureInfo.InvariantCulture);
                                        }
                                    }
                                    catch
                                    {
                                        continue;
                                    }

                                    if (!usePhrase && filterOperator == "=" && !filt.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                                    {
                                        filt = Convert.ToString(sing, CultureInfo.InvariantCulture);
                                        if (fieldCondition.Length != 0)
                                            fieldCondition.Append(" OR ");

                                        fieldCondition.AppendFormat("([{0}] >= {1} AND [{0}] < {2})", dataColumn.DataField,
                                            Convert.ToString(Math.Ceiling(sing), CultureInfo.InvariantCulture),
                                            Convert.ToString(Math.Ceiling(sing) + 1, CultureInfo.InvariantCulture));

                                        continue;
                                    }

                                    filt = Convert.ToString(sing, CultureInfo.InvariantCulture);
                                }
                                break;
                            case TypeCode.Int64:
                                {
                                    Int64 int64;
                                    try
                                    {
                                        int64 = Convert.ToInt64(filt, CultureInfo.CurrentCulture);
                                    }
                                    catch
                                    {
                                        continue;
                                    }

                                    filt = Convert.ToString(int64, CultureInfo.InvariantCulture);
                                }
                                break;
                            default:
                                {
                                    // A TimeSpan column accepts a span, or a date and time whose
                                    // time of day is taken. Otherwise the text becomes a quoted
                                    // literal with its quotes doubled. Other types reaching this
                                    // branch keep filt unchanged.
                                    if (dataColumn.DataType == typeof(TimeSpan))
                                    {
                                        if (TimeSpan.TryParse(filt, out TimeSpan newTS))
                                        {
                                            filt = GetTimeSpanExpression(newTS);
                                        }
                                        else if (DateTime.TryParse(filt, out DateTime filterDT))
                                        {
                                            filt = GetTimeSpanExpression(filterDT.TimeOfDay);
                                        }
                                        else
                                        {
                                            filt = string.Format("'{0}'", filt.Replace("'", "''"));
                                        }
                                    }
                                }
                                break;
                        }

                        // Outside IN-list mode each value adds one OR term. LIKE on a non-string
                        // column and any TimeSpan comparison match the field's string conversion.
                        if (!usePhrase)
                        {
                            if (fieldCondition.Length != 0)
                                fieldCondition.Append(" OR ");

                            if (likeOperator && dataColumn.DataType != typeof(string))
                            {
                                fieldCondition.AppendFormat("CONVERT([{0}], System.String) {1}", dataColumn.DataField, GetLikeCondition(dataColumn, filt));
                            }
                            else if (dataColumn.DataType != typeof(TimeSpan))
                            {
                                //valid for both numbers and numbers being strings
                                fieldCondition.AppendFormat("[{0}] {1} {2}", dataColumn.DataField, filterOperator, filt);
                            }
                            else
                            {
                                fieldCondition.AppendFormat("CONVERT([{0}], System.String) {1} {2}", dataColumn.DataField, filterOperator, filt);
                            }
                        }
                        else
                        {
                            if (fieldCondition.Length != 0)
                                fieldCondition.Append(",");

                            //valid for both numbers and numbers being strings
                            fieldCondition.Append(filt);
                        }
                    }
                }
            }

            // Several OR terms are wrapped so the later " AND " join with other columns cannot
            // split them. The test counts input values, not the terms actually written.
            if (!usePhrase)
            {
                if (filters.Count > 1)
                {
                    fieldCondition.Insert(0, "(");
                    fieldCondition.Append(")");
                }
            }
            else if (fieldCondition.Length != 0)
            {
                if (dataColumn.DataType != typeof(TimeSpan))
                {
                    fieldCondition.Insert(0, string.Format("[{0}] IN (", dataColumn.DataField));
                }
                else
                {
                    fieldCondition.Insert(0, string.Format("CONVERT([{0}], System.String) IN (", dataColumn.DataField));
                }
                fieldCondition.Append(")");
            }

            // Chosen nulls become an OR alternative around whatever was built so far.
            if (nullAllowed)
            {
                AppendNullCondition(fieldCondition, dataColumn);
            }

            string condition = fieldCondition.ToString();
            if (!string.IsNullOrEmpty(condition))
            {
                if (_sb.Length > 0)
                {
                    _sb.Append(" AND ");
                }

                _sb.Append(condition);
            }
        }

		/// <summary>
		/// Adds one OR term for a string value. An explicit non-LIKE operator compares against the
		/// text with only quotes doubled. A LIKE operator defers to GetLikeCondition. With no
		/// operator and a filter bar on the grid, non-blank text becomes a prefix match, so "ab"
		/// gives "[Name] LIKE 'ab*'". Otherwise it becomes an exact '=' match.
		/// </summary>
		private void AppendStringFieldCondition(StringBuilder fieldCondition, C1DataColumn dataColumn, String filt, bool likeOperator)
		{
			if (fieldCondition.Length > 0)
				fieldCondition.Append(" OR ");

			fieldCondition.AppendFormat("[{0}]", dataColumn.DataField);

			if (dataColumn.FilterOperator.Length > 0 && !likeOperator)
			{
				fieldCondition.AppendFormat(" {0} '{1}'", dataColumn.FilterOperator, filt.Replace("'", "''"));
			}
			else
			{
				if (likeOperator)
				{
					fieldCondition.Append(GetLikeCondition(dataColumn, filt));
				}
				else
				{
					var useLike = _grid?.FilterBar == true && !string.IsNullOrWhiteSpace(filt);
					if (useLike)
					{
						filt = FixFilter(filt, dataColumn.FilterEscape, true);
						filt = filt.TrimEnd();
						fieldCondition.AppendFormat(" LIKE '{0}*'", filt);
					}
					else
					{
						filt = FixFilter(filt, dataColumn.FilterEscape, false);
						fieldCondition.AppendFormat(" = '{0}'", filt);
					}
				}
			}
		}

		/// <summary>
		/// Adds one OR term for a date value, matching a time window rather than an exact instant.
		/// If the text parses neither with the column format nor in the current culture, nothing is
		/// added.
		/// </summary>
		private void AppendDateTimeFieldCondition(StringBuilder fieldCondition, C1DataColumn dataColumn, object filtrVal, String filt, bool likeOperator)
		{
			String filterOperator = dataColumn.FilterOperator == "" ? "=" : dataColumn.FilterOperator;

			DateTime dt;
			try
			{
                // The exact parse with the column's display format comes first, so text shown in
                // that format is read back. The general culture parse is the fallback.
                if (!DateTime.TryParseExact(filt, dataColumn.NumberFormat, CultureInfo.CurrentCulture,
                    DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dt))
                {
                    dt = Convert.ToDateTime(filt, CultureInfo.CurrentCulture);
				}
			}
			catch
			{
				return;
			}
            String dateString = dt.ToString(CultureInfo.InvariantCulture);
            if (IsOnlyDateFormat(dataColumn.NumberFormat) || !DateHasTime(filt, dt))
                dateString = dt.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);

            String dtMax;
            // The upper bound is the next day when no time was typed, or when the format is
            // date-only and the operator is "=". Otherwise it is one second later. The operator is
            // not used in the expression itself.
            if ((IsOnlyDateFormat(dataColumn.NumberFormat) && filterOperator == "=") || !DateHasTime(filt, dt))
                dtMax = dt.AddDays(1).ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);
            else
                dtMax = dt.AddSeconds(1).ToString(CultureInfo.InvariantCulture);

            if (fieldCondition.Length > 0)
                fieldCondition.Append(" OR ");

            // For time-only formats the stored value is matched as text. For example, a filter
            // "14:05" with "HH:mm" gives "LIKE '%14:05%'".
            if (IsOnlyTimeFormat(dataColumn.NumberFormat))
            {
                string format = dataColumn.NumberFormat;
                // Replaced by the entry mapped for this format in the date picker's table, when
                // there is one.
                if (GridEditorDatePicker._format.ContainsKey(format))
                    format = GridEditorDatePicker._format[format]?.ToString();
                string formattedFilter = dt.ToString(format, CultureInfo.CurrentCulture);
                // If the culture's long time pattern is 24-hour, 12-hour "h" specifiers are
                // switched to "H".
                if (CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.Contains('H'))
                    formattedFilter = dt.ToString(format.Replace('h', 'H'), CultureInfo.CurrentCulture);
                // When the column format starts with a doubled specifier, a leading zero is
                // dropped, so "09:05" becomes "9:05".
                if (formattedFilter.Length > 0 && formattedFilter[0] == '0' && dataColumn.NumberFormat.Length > 1 && dataColumn.NumberFormat[0] == dataColumn.NumberFormat[1])
                    formattedFilter = formattedFilter.Substring(1);
                fieldCondition.AppendFormat("CONVERT([{0}], System.String) LIKE '%{1}%'", dataColumn.DataField, formattedFilter);
            }
            else
            {
                fieldCondition.AppendFormat("([{0}] >= #{1}# AND [{0}] < #{2}#)", dataColumn.DataField, dateString, dtMax);
            }

        }

		/// <summary>
		/// Adds "value is null" as an OR alternative and brackets the whole result. For string
		/// columns, an empty string also counts as null. Given "[A] = 1" on an int column, it
		/// yields "(([A] = 1) OR ([A] IS NULL))".
		/// </summary>
		private void AppendNullCondition(StringBuilder fieldCondition, C1DataColumn dataColumn)
		{
			var notEmpty = false;
			if (fieldCondition.Length != 0)
			{
				fieldCondition.Insert(0, "(");
				fieldCondition.Append(") OR ");
				notEmpty = true;
			}

			if (System.Type.GetTypeCode(dataColumn.DataType) == TypeCode.String)
			{
				fieldCondition.AppendFormat("([{0}] IS NULL OR [{0}] = '')", dataColumn.DataField, fieldCondition);
			}
			else
			{
				fieldCondition.AppendFormat("([{0}] IS NULL)", dataColumn.DataField, fieldCondition);
			}

			if (notEmpty)
			{
				fieldCondition.Insert(0, "(");
				fieldCondition.Append(")");
			}
		}

		/// <summary>
		/// Builds " LIKE '...'" with % wildcards. They are taken from the operator (a leading or
		/// trailing % in "%like", "like%" or "%like%"), otherwise from the text's own leading or
		/// trailing %. With operator "like", "%abc%" keeps both wildcards, and a lone "%" gives "
		/// LIKE '%'". The inner text is escaped by FixFilter.
		/// </summary>
		private String GetLikeCondition(C1DataColumn dataColumn, String filt)
		{
			String f = filt;

			String left = "";
			String right = "";
			if (f.Length > 0)
			{
				left = dataColumn.FilterOperator.StartsWith("%") ? "%" : "";
				right = dataColumn.FilterOperator.EndsWith("%") ? "%" : "";

				if (f.StartsWith("%") && left == "")
				{
					left = "%";
					f = f.Substring(1);
				}

				if (f.Length > 1 && f.EndsWith("%") && right == "")
				{
					right = "%";
					f = f.Substring(0, f.Length - 1);
				}
			}

			String filter = String.Format(" LIKE '{0}{1}{2}'", left, FixFilter(f, dataColumn.FilterEscape, true), right);
			return filter;
		}

		/// <summary>
		/// Decides whether the user typed a time, even midnight. It checks the parsed time, then
		/// any space-separated piece containing ':' that parses as a TimeSpan, then any piece
		/// around a 'T'.
		/// </summary>
		private bool DateHasTime(String filt, DateTime dt)
		{
			if (dt.Hour != 0 || dt.Minute != 0 || dt.Second != 0 || dt.Millisecond != 0) return true;
			foreach (var s in filt.Split(' '))
			{
				TimeSpan ts;
				if (s.Contains(":") && TimeSpan.TryParse(s, CultureInfo.InvariantCulture, out ts))
					return true;
			}
			foreach (var s in filt.Split('T'))
			{
				TimeSpan ts;
				if (TimeSpan.TryParse(s, CultureInfo.InvariantCulture, out ts))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Escapes a value for a quoted literal. For LIKE, square brackets become [[] and []].
		/// Every character listed in escape is then wrapped in brackets, so escape "%" turns "5%"
		/// into "5[%]". Finally single quotes are doubled, so "O'Neil" becomes "O''Neil".
		/// </summary>
		internal static String FixFilter(String filt, String escape, bool likeOperator)
		{
			StringBuilder sb = new StringBuilder(filt);
			int i;
			string st;

			if (likeOperator)
			{
				for (i = 0; i < sb.Length; i++)
				{
					st = string.Empty;
					switch (sb[i])
					{
						case '[': st = "[[]"; break;
						case ']': st = "[]]"; break;
					}

					if (st.Length > 0)
					{
						sb.Remove(i, 1);
						sb.Insert(i, st);
						// Skips the two characters just inserted, so the new brackets are not
						// escaped again.
						i += 2;
					}
				}
			}

			for (i = 0; i < escape.Length; i++)
			{
				char c = escape[i];
				sb.Replace(c.ToString(), "[" + c.ToString() + "]");
			}

			sb.Replace("'", "''");

			return sb.ToString();
		}

		/// <summary>
		/// Removes null, DBNull, empty-text and null-string entries in place. It returns true if
		/// anything was removed, and false for a null list.
		/// </summary>
		internal static bool RemoveNulls(List<object> list, string nullString)
		{
			if (list == null)
			{
				return false;
			}
			int count = list.Count;
			list.RemoveAll(x => string.IsNullOrEmpty(x?.ToString()) || (x?.ToString() == nullString) || (x == DBNull.Value));
			return count != list.Count;
		}

		/// <summary>
		/// The combined expression of all added columns, or an empty string if none contributed.
		/// </summary>
		public override string ToString()
		{
			return _sb.ToString();
		}
	}
}
