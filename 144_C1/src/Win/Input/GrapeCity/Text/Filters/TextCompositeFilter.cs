/*
 * Splits a filter format at its single unescaped '^' into an include part and an exclude part, and
 * builds one sub-filter for each through the overridable CreateSubTextFilter. Setting Format
 * parses the new text and keeps the old sub-filters if parsing throws. IsValid lets tab, CR and LF
 * follow Include, rejects what the exclude filter accepts, and otherwise defers to the include
 * filter. GetChildFilters walks both sub-filters, and PreConvert uses it to merge every Unicode
 * 6.0 filter beneath into one converter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using C1.Win.Input.GrapeCity.Text.Filters;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	internal class TextCompositeFilter : CharacterFilter
	{
		private TextFilterEx _includeTextFilter;
		private TextFilterEx _excludeTextFilter;
		private string _format = string.Empty;

		/// <summary>
		/// This formatless include filter stays until Format is set to a value other than the
		/// initial empty string.
		/// </summary>
		public TextCompositeFilter()
		{
			_includeTextFilter = new TextFilterEx();
		}


		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				if (Format != value)
				{
					TextFilterEx oldInclude = IncludeTextFilter;
					TextFilterEx oldExclude = ExcludeTextFilter;

					// Both sub-filters are cleared first so that ParseFormat fills only the ones
					// the new format needs; if parsing throws, the previous pair is restored and
					// _format keeps its old text.
					try
					{
						IncludeTextFilter = null;
						ExcludeTextFilter = null;

						ParseFormat(value);
					}
					catch
					{
						IncludeTextFilter = oldInclude;
						ExcludeTextFilter = oldExclude;
						throw;
					}
					_format = value;
				}
			}
		}

		private TextFilterEx IncludeTextFilter
		{
			get { return _includeTextFilter; }
			set { _includeTextFilter = value; }
		}

		private TextFilterEx ExcludeTextFilter
		{
			get { return _excludeTextFilter; }
			set { _excludeTextFilter = value; }
		}

		private bool HasIncludeTextFilter
		{
			get { return IncludeTextFilter != null; }
		}

		private bool HasExcludeTextFilter
		{
			get { return ExcludeTextFilter != null; }
		}

		public override bool IsValid(string text, int index, out int charLength)
		{
			charLength = 1;
			switch (text[index])
			{
				case '\t':
				case '\r':
				case '\n':
					return Include;
			}
			if (HasExcludeTextFilter)
			{
				// A character the exclude filter accepts is rejected, keeping the charLength that
				// filter reported.
				bool ret = ExcludeTextFilter.IsValid(text, index, out charLength);
				if (ret == true)
				{
					return false;
				}
			}
			if (HasIncludeTextFilter)
			{
				return IncludeTextFilter.IsValid(text, index, out charLength);
			}
			// Reached only when there is no include filter, so this is always true: with only an
			// exclude filter, every character it does not accept passes.
			return !HasExcludeTextFilter || !HasIncludeTextFilter;
		}

		public override string PreConvert(string text, int index, ref int convertedCharacterNumber, out bool isHandled)
		{
			// Each call builds a fresh TextFilterForUnicode6_0 whose format holds the Emoji and
			// IVS symbols for the flags found across all descendant Unicode 6.0 filters.
			string format = TextFilterForUnicode6_0.GetUnicode6Format(GetChildFilters<TextFilterForUnicode6_0>().ToArray());
			TextFilterForUnicode6_0 subFilter = new TextFilterForUnicode6_0() { Format = format };
			return subFilter.PreConvert(text, index, ref convertedCharacterNumber, out isHandled);
		}

		public override List<T> GetChildFilters<T>()
		{
			List<T> results = base.GetChildFilters<T>();

			if (IncludeTextFilter != null)
			{
				results.AddRange(IncludeTextFilter.GetChildFilters<T>());
			}

			if (ExcludeTextFilter != null)
			{
				results.AddRange(ExcludeTextFilter.GetChildFilters<T>());
			}
			return results;
		}

		protected virtual void ParseFormat(string format)
		{
			if (String.IsNullOrEmpty(format))
			{
				IncludeTextFilter = CreateSubTextFilter(format);
			}
			else if (format == "^")
			{
				ExcludeTextFilter = CreateSubTextFilter(format);
			}
			else
			{
				string includeFormat = string.Empty;
				string excludeFormat = string.Empty;
				// Example: "abc^xyz" gives include "abc" and exclude "^xyz"; "abc" gives include
				// only; "^xyz" gives exclude only, because its include part is empty.
				SplitFormat(format, ref includeFormat, ref excludeFormat);
				if (!string.IsNullOrEmpty(excludeFormat))
				{
					ExcludeTextFilter = CreateSubTextFilter(excludeFormat);
					if (!string.IsNullOrEmpty(includeFormat))
					{
						IncludeTextFilter = CreateSubTextFilter(includeFormat);
					}
				}
				else
				{
					IncludeTextFilter = CreateSubTextFilter(includeFormat);
				}
			}
		}

		/// <summary>
		/// Escaped pairs are copied whole into the part being built, so an escaped '^' stays
		/// literal and does not switch parts. A trailing backslash or a second unescaped '^' throws
		/// ArgumentException. The '^' is put back at the front of the exclude part, so "abc^"
		/// yields "abc" and "^".
		/// </summary>
		private static void SplitFormat(string format, ref string includeFormat, ref string excludeFormat)
		{
			if (String.IsNullOrEmpty(format))
			{
				return;
			}
			int phaseFlag = 0;
			StringBuilder sb1 = new StringBuilder();
			StringBuilder sb2 = new StringBuilder();

			for (int index = 0; index < format.Length; index++)
			{
				char ch = format[index];
				if (ch == '\\')
				{
					if (index != format.Length - 1)
					{
						if (phaseFlag == 0)
						{
							sb1.Append(ch);
							sb1.Append(format[index + 1]);
						}
						else
						{
							sb2.Append(ch);
							sb2.Append(format[index + 1]);
						}
						index++;
					}
					else
					{
						throw new ArgumentException(C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>.GetString(CultureInfo.CurrentUICulture, "Exception.TextFilter.Format.Invalid"));
					}
				}
				else if (ch == '^')
				{
					phaseFlag++;
					if (phaseFlag > 1)
					{
						throw new ArgumentException(C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>.GetString(CultureInfo.CurrentUICulture, "Exception.TextFilter.Format.DuplicatedChar", new object[] { '^' }));
					}
				}
				else
				{
					if (phaseFlag == 0)
					{
						sb1.Append(ch);
					}
					else
					{
						sb2.Append(ch);
					}
				}
			}
			if (phaseFlag == 1)
			{
				sb2.Insert(0, '^');
			}
			includeFormat = sb1.ToString();
			excludeFormat = sb2.ToString();
		}

		/// <summary>
		/// Subclasses override this factory to change the sub-filter type; an exception from the
		/// Format assignment reaches the Format setter, which then rolls back.
		/// </summary>
		protected virtual TextFilterEx CreateSubTextFilter(string format)
		{
			TextFilterEx subFilterEx = new TextFilterEx();
			subFilterEx.Format = format;
			return subFilterEx;
		}
	}
}
