using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;

using C1.Win.Input.Localization;

namespace C1.Win.Input.Validation
{
	/// <summary>
	/// Provides a means for validating programmatic input strings.
	/// </summary>
	[TypeConverter(typeof(GenericInheritConverter))]
	public class PreValidation
	{
		/// <summary>
		/// Trimming defaults differ: leading spaces are kept, trailing spaces are removed. These
		/// fields only apply once the matching Inherit flag is cleared.
		/// </summary>
		private bool _trimStart;
		private bool _trimEnd = true;
		private string _errorMessage = "";
		private static readonly string _reservedChars = @"?#*\";
		private string _patternString = "";
		private string _itemSeparator = "|";
		/// <summary>
		/// Each set flag makes the matching property read from the holder instead of from its own
		/// field.
		/// </summary>
		private PreValidationInheritProperties _inherit = PreValidationInheritProperties.All;
		private ValidationRegexOptions _regexOptions;
		private IPreValidationHolder _holder;
		private bool _caseSensitive;
		/// <summary>
		/// Creates a <see cref="PreValidation"/>.
		/// </summary>
		/// <param name="holder">The <see cref="IPreValidationHolder"/>.</param>
		internal PreValidation(IPreValidationHolder holder)
		{
			_holder = holder;
			// '?', '#', '*' and '\' are reserved because the wildcard matcher gives them fixed
			// meanings, so they cannot be custom placeholders.
			CustomPlaceholders = new PlaceholderCollection(_reservedChars);
		}
		/// <summary>
		/// The validation method.
		/// </summary>
		[C1Description("PostValidation.Validation", "Indicates the validation method."), DefaultValue(PreValidationType.ExactList), RefreshProperties(RefreshProperties.Repaint)]
		public PreValidationType Validation
		{
			get;
			set;
		}

		#region Properties inherited from the parent control
		/// <summary>
		/// Indicates which properties should be inherited from the parent control.
		/// </summary>
		[DefaultValue(PreValidationInheritProperties.All), Browsable(false)]
		public PreValidationInheritProperties Inherit
		{
			get
			{
				return _inherit;
			}
			set
			{
				_inherit = value;
			}
		}
		/// <summary>
		/// Indicates whether string comparisons are case-sensitive.
		/// </summary>
		[C1Description("C1TextBox.CaseSensitive", "Indicates whether string comparisons are case-sensitive."), RefreshProperties(RefreshProperties.Repaint)]
		public bool CaseSensitive
		{
			get
			{
				// While the flag is set, the holder's value wins and _caseSensitive is ignored.
				if ((_inherit & PreValidationInheritProperties.CaseSensitive) != 0)
					return _holder.CaseSensitive;
				return _caseSensitive;
			}
			set
			{
				// Assigning any value, even one equal to the holder's, detaches this property from
				// the holder.
				_caseSensitive = value;
				_inherit &= ~PreValidationInheritProperties.CaseSensitive;
			}
		}
		/// <summary>
		/// Determines whether the <see cref="CaseSensitive"/> property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, false otherwise.</returns>
		protected bool ShouldSerializeCaseSensitive()
		{
			// Persisted only when detached and actually different from the holder, so a detached
			// but equal value is not written.
			return (_inherit & PreValidationInheritProperties.CaseSensitive) == 0 && _caseSensitive != _holder.CaseSensitive;
		}
		/// <summary>
		/// Resets the <see cref="CaseSensitive"/> property value to default.
		/// </summary>
		protected void ResetCaseSensitive()
		{
			// Copies the holder's value before re-attaching, so the field holds no stale value if
			// the flag is cleared again.
			_caseSensitive = _holder.CaseSensitive;
			_inherit |= PreValidationInheritProperties.CaseSensitive;
		}
		/// <summary>
		/// Error message shown in the standard message box and/or in the exception.
		/// </summary>
		[C1Description("ErrorInfo.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
		public string ErrorMessage
		{
			get
			{
				if ((_inherit & PreValidationInheritProperties.ErrorMessage) != 0)
					return _holder.GetErrorMessage();
				return _errorMessage;
			}
			set
			{
				// Null is stored as "", so the getter never returns null once detached.
				_errorMessage = value ?? "";
				_inherit &= ~PreValidationInheritProperties.ErrorMessage;
			}
		}
		/// <summary>
		/// Determines whether the <see cref="ErrorMessage"/> property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, false otherwise.</returns>
		protected bool ShouldSerializeErrorMessage()
		{
			return (_inherit & PreValidationInheritProperties.ErrorMessage) == 0 && !string.IsNullOrEmpty(_errorMessage);
		}
		/// <summary>
		/// Resets the <see cref="ErrorMessage"/> property value to default.
		/// </summary>
		protected void ResetErrorMessage()
		{
			_errorMessage = "";
			_inherit |= PreValidationInheritProperties.ErrorMessage;
		}

		#endregion

		/// <summary>
		/// Indicates whether leading spaces are removed before validation.
		/// </summary>
		[C1Description("PreValidation.TrimStart", "Indicates whether leading spaces are removed before validation."), C1Category("Format"), RefreshProperties(RefreshProperties.Repaint)]
		public bool TrimStart
		{
			get
			{
				if ((_inherit & PreValidationInheritProperties.TrimStart) != 0)
					return _holder.TrimStart;
				return _trimStart;
			}
			set
			{
				_trimStart = value;
				_inherit &= ~PreValidationInheritProperties.TrimStart;
				// The holder is told to refresh because trimming changes the text that gets
				// validated.
				_holder.Update();
			}
		}
		/// <summary>
		/// Determines whether the <see cref="TrimStart"/> property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, false otherwise.</returns>
		protected bool ShouldSerializeTrimStart()
		{
			return (_inherit & PreValidationInheritProperties.TrimStart) == 0 && _trimStart != _holder.TrimStart;
		}
		/// <summary>
		/// Resets the <see cref="TrimStart"/> property value to default.
		/// </summary>
		protected void ResetTrimStart()
		{
			_trimStart = _holder.TrimStart;
			_inherit |= PreValidationInheritProperties.TrimStart;
		}
		/// <summary>
		/// Indicates whether trailing spaces are removed before validation.
		/// </summary>
		[C1Description("PreValidation.TrimEnd", "Indicates whether trailing spaces are removed before validation."), RefreshProperties(RefreshProperties.Repaint)]
		public bool TrimEnd
		{
			get
			{
				if ((_inherit & PreValidationInheritProperties.TrimEnd) != 0)
					return _holder.TrimEnd;
				return _trimEnd;
			}
			set
			{
				_trimEnd = value;
				_inherit &= ~PreValidationInheritProperties.TrimEnd;
				_holder.Update();
			}
		}
		/// <summary>
		/// Determines whether the <see cref="TrimEnd"/> property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, false otherwise.</returns>
		protected bool ShouldSerializeTrimEnd()
		{
			return (_inherit & PreValidationInheritProperties.TrimEnd) == 0 && _trimEnd != _holder.TrimEnd;
		}
		/// <summary>
		/// Resets the <see cref="TrimEnd"/> property value to default.
		/// </summary>
		protected void ResetTrimEnd()
		{
			_trimEnd = _holder.TrimEnd;
			_inherit |= PreValidationInheritProperties.TrimEnd;
		}
		/// <summary>
		/// String containing the validation pattern.
		/// </summary>
		[C1Description("PreValidation.PatternString", "String containing the validation pattern."), DefaultValue("")]
		public string PatternString
		{
			get
			{
				return _patternString;
			}
			set
			{
				_patternString = value ?? "";
			}
		}
		/// <summary>
		/// String separating list items in <see cref="PatternString"/>.
		/// </summary>
		[C1Description("PreValidation.ItemSeparator", "String separating list items in PatternString."), DefaultValue("|")]
		public string ItemSeparator
		{
			get
			{
				return _itemSeparator;
			}
			set
			{
				// An empty separator would make the splitting loops below never advance.
				if (string.IsNullOrEmpty(value))
					throw new ArgumentException(Strings.ExceptionMessages.EmptyItemSeparator);
				_itemSeparator = value;
			}
		}
		/// <summary>
		/// The collection of user-defined characters to use in a wildcard pattern.
		/// </summary>
		[C1Description("PreValidation.CustomPlaceholders", "The collection of user-defined characters to use in a wildcard pattern."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PlaceholderCollection CustomPlaceholders
		{
			get;
		}
		/// <summary>
		/// Determines whether the <see cref="CustomPlaceholders"/> property should be serialized.
		/// </summary>
		/// <returns>True if the property should be persisted, false otherwise.</returns>
		protected bool ShouldSerializeCustomPlaceholders()
		{
			// Persisted only when the collection has entries; Reset empties it.
			return CustomPlaceholders.Count > 0;
		}
		/// <summary>
		/// Reestablishes the default value for the <see cref="CustomPlaceholders"/> property.
		/// </summary>
		protected void ResetCustomPlaceholders()
		{
			CustomPlaceholders.Clear();
		}
		/// <summary>
		/// Settings affecting regular expression matching.
		/// </summary>
		[C1Description("PreValidation.RegexOptions", "Settings affecting regular expression matching."), DefaultValue(ValidationRegexOptions.None)]
		public ValidationRegexOptions RegexOptions
		{
			get
			{
				return _regexOptions;
			}
			set
			{
				_regexOptions = value;
			}
		}
		/// <summary>
		/// Occurs when programmatic input string validating.
		/// </summary>
		[C1Description("C1TextBox.PreValidating", "Occurs when programmatic input string validating.")]
		public event EventHandler<PreValidationEventArgs> Validating;
		/// <summary>
		/// Raises the <see cref="E:Validating"/> event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnValidating(PreValidationEventArgs e)
		{
			if (Validating != null)
				Validating(this, e);
		}
		/// <summary>
		/// Occurs after the input string value has been validated.
		/// </summary>
		[C1Description("C1TextBox.PreValidated", "Occurs after the input string value has been validated.")]
		public event EventHandler<PreValidationEventArgs> Validated;
		/// <summary>
		/// Raises the <see cref="E:Validated"/> event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnValidated(PreValidationEventArgs e)
		{
			if (Validated != null)
				Validated(this, e);
		}

		/// <summary>
		/// Sets all properties to their default values.
		/// </summary>
		public void Reset()
		{
			// This sets every Inherit flag again, so the trim, case and error-message fields below
			// are used only if a flag is later cleared.
			Inherit = PreValidationInheritProperties.All;
			Validation = PreValidationType.ExactList;
			_patternString = "";
			_itemSeparator = "|";
			_trimStart = false;
			_trimEnd = true;
			_regexOptions = ValidationRegexOptions.None;
			CustomPlaceholders.Clear();
			_errorMessage = "";
			_caseSensitive = false;
		}
        /// <summary>
        /// Examines if the text matches that of one from the list created from values defined in the <see cref="ItemSeparator"/> property.
        /// </summary>
        /// <param name="text">Validated text.</param>
        /// <param name="errorInfo">Information about error.</param>
        /// <returns>True if successful, False otherwise.</returns>
        public bool MatchExactList(string text, ErrorInfo errorInfo)
		{
			// With no pattern, any text is accepted, including null and empty.
			if (string.IsNullOrEmpty(_patternString))
				return true;
			ArrayList list = new ArrayList(16);
			int startIndex = 0;
			int sepLength = _itemSeparator.Length;
			int patternStringLength = _patternString.Length;
			// Splits on the separator with no escaping. For example, "a||b" gives "a", "", "b".
			while (startIndex != patternStringLength)
			{
				int num = _patternString.IndexOf(_itemSeparator, startIndex);
				if (num == -1)
				{
					list.Add(_patternString.Substring(startIndex));
					break;
				}
				else
				{
					list.Add(_patternString.Substring(startIndex, num - startIndex));
					startIndex = num + sepLength;
				}
			}
			// A pattern ending in the separator adds a trailing empty item. For example, "a|"
			// gives "a" and "", so empty text is then accepted.
			if (startIndex == patternStringLength)
				list.Add("");
			if (!string.IsNullOrEmpty(text))
			{
				// The comparison follows the holder's culture, so case folding can differ between
				// cultures.
				CompareOptions opts = CaseSensitive ? 0 : CompareOptions.IgnoreCase;
				CompareInfo compareInfo = _holder.CultureInfo.CompareInfo;
				foreach (string item in list)
					if (compareInfo.Compare(text, item, opts) == 0) return true;
			}
			else
			{
				// Null or empty text matches only an empty list item.
				foreach (string item in list)
					if (string.IsNullOrEmpty(item)) return true;
			}
			// An error message already set by the caller is never overwritten.
			if (errorInfo != null && string.IsNullOrEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = Strings.Errors.ExactListError;
			return false;
		}

		/// <summary>
		/// Handles only non-literal pattern positions. '?' and '*' match any character, '#' matches
		/// a digit, and a custom placeholder matches its lookup characters, or every other
		/// character when Excluding is set.
		/// </summary>
		private bool MatchChar(char c, char p, TextInfo textInfo)
		{
			if (p == '?' || p == '*')
				return true;
			if (p == '#')
				return char.IsDigit(c);
			int id = CustomPlaceholders.IndexOf(p);
			if (id >= 0)
			{
				CustomPlaceholder cp = CustomPlaceholders[id];
				if (cp.CaseSensitive)
					return (cp.Excluding ^ (cp.LookupChars.IndexOf(c) != -1));
				else
				{
					// A case-insensitive placeholder tries the upper-case form first and then the
					// lower-case form, so lookup characters may be listed in either case.
					int ip = cp.LookupChars.IndexOf(textInfo.ToUpper(c));
					if (ip == -1) ip = cp.LookupChars.IndexOf(textInfo.ToLower(c));
					return (cp.Excluding ^ (ip != -1));
				}
			}
			return false;
		}
        /// <summary>
        /// Searches the post-validated text for a single given pattern.
        /// </summary>
        /// <param name="text">The text to search.</param>
        /// <param name="pattern">The pattern to find.</param>
        /// <returns>True if the <paramref name="text"/> parameter contains the <paramref name="pattern"/> parameter, False otherwise.</returns>
        public bool MatchWildcardPattern(string text, string pattern)
		{
			// An empty pattern matches everything. Null text is treated as empty.
			if (string.IsNullOrEmpty(pattern))	return true;
			if (text == null) text = "";
			TextInfo textInfo = _holder.CultureInfo.TextInfo;
			int patternLength = pattern.Length;
			//	arrays storing pattern's absolute positions of regular, extended & multiple characters
			char[] patternPos = new char[patternLength],
				patternPosUp = new char[patternLength];
			bool[] isLiteralCharAt = new bool[patternLength],
				isMultiCharAt = new bool[patternLength];
			//	convert to array of corresponding absolute positions (fold '\-escapes as well)
			int j = 0;
			bool escapeOn = false;					// active '\-escape indicator
			// '\' makes the next character literal and is removed, so j counts pattern positions
			// and can end up less than the pattern length. For example, "a\*b" gives three literal
			// positions. A lone '\' at the end is dropped.
			for (int i = 0, ie = patternLength; i < ie; i++)
			{
				if (pattern[i] == '\\' && !escapeOn)
				{	// current char is '\-escape and no char is escaped
					escapeOn = true;					// so indicate that next char IS escaped
					continue;													// and move to the next char
				}
				char p = pattern[i];
				patternPos[j] = p;
				patternPosUp[j] = textInfo.ToUpper(p);
				if (!escapeOn)
				{	// current char is an absolute position: check whether is an extended or multiple character...
					switch (p)
					{
						case '?':
						case '#':
						case '*':
							isLiteralCharAt[j] = false;
							// Only '*' and optional custom placeholders are multi positions. A
							// multi position may also be skipped, so it can match zero characters.
							isMultiCharAt[j] = (p == '*');
							break;
						default:
							int id = CustomPlaceholders.IndexOf(p);
							isLiteralCharAt[j] = true;
							isMultiCharAt[j] = false;
							if (id >= 0)
							{
								CustomPlaceholder cp = CustomPlaceholders[id];
								isLiteralCharAt[j] = (cp == null);
								isMultiCharAt[j] = (cp != null) && cp.Optional;
							}
							break;
					}
				}
				else
				{	// current char is an escaped position: so indicate that it is neither extended nor multiple character
					escapeOn = false;
					isLiteralCharAt[j] = true;
					isMultiCharAt[j] = false;
				}
				j++;
			}
			// A pattern made only of a trailing '\' has no positions and matches everything.
			if (j == 0) return true;
			patternLength = j;

			int textLength = text.Length;
			// searching for the last appearance of a character not allowed to missing
			int lastNotEndStar = -1;
			// Text matches only if every pattern position after the last non-multi one may stay
			// unmatched.
			for (j = patternLength - 1; j >= 0; j--)
			{
				if (!isMultiCharAt[j])
				{
					lastNotEndStar = j;
					break;
				}
			}

			// Empty text matches only when every position is a multi position, for example "*".
			if (textLength == 0)
				return (lastNotEndStar == -1);
			// arrays for storing indices
			// satisfying Text[k] == PatternPos[j] or satisfying Text[k] is extended character & Pattern[j] is extended character
			int[][] matrix = new int[textLength][];
			// arrays for storing indices satisfing Text[i] == PatternPos[matrix[i][j]]
			int[][] indices = new int[textLength][];
			// matrixNum[i] contains number of entries in indices[i]
			int[] matrixNum = new int[textLength];
			// indicesCur[d] is the candidate being tried for text character d, with -1 meaning
			// candidates are not yet computed. indicesEnd[d] is the pattern position chosen for
			// it.
			int[] indicesCur = new int[textLength], indicesEnd = new int[textLength];

			for (int k = 0; k < textLength; k++)
			{
				matrix[k] = new int[patternLength];
				indices[k] = new int[patternLength];
				indicesCur[k] = -1;
			}
			// This is a depth-first search with backtracking over text positions d. Match results
			// are cached in matrix as 0 for unknown, 1 for a match and -1 for no match.
			int d = 0;
			string textUp = null;
			bool caseInsens = !CaseSensitive;
			if (caseInsens)
				textUp = textInfo.ToUpper(text);
			while (true)
			{
				if (indicesCur[d] == -1)
				{
					char ti = text[d];
					int b = 0;
					matrixNum[d] = 0;
					if (d > 0)
					{
						// After an unescaped '*', the next character may stay on the same '*'.
						// Otherwise it must move to a later position, so an optional placeholder
						// consumes at most one character.
						b = indicesEnd[d - 1];
						if (patternPos[b] != '*' || isLiteralCharAt[b])
							b++;
					}
					for (j = b; j < patternLength; j++)
					{
						int q = matrix[d][j];
						if (q == 0)
						{
							if (!isLiteralCharAt[j])
								q = MatchChar(ti, patternPos[j], textInfo) ? 1 : -1;
							else
								q = (ti == patternPos[j] || (caseInsens && textUp[d] == patternPosUp[j])) ? 1 : -1;
							matrix[d][j] = q;
						}
						if (q > 0)
						{
							indices[d][matrixNum[d]] = j;
							matrixNum[d]++;
						}
						// Scanning stops at the first position that cannot be skipped. Multi
						// positions before it are both candidates and skippable.
						if (!isMultiCharAt[j])
							break;
					}
				}
				indicesCur[d]++;
				if (indicesCur[d] == matrixNum[d])
				{
					// When the first character runs out of candidates, no alignment exists.
					if (d == 0)
						return false;
					indicesCur[d] = -1;
					d--;
				}
				else
				{
					indicesEnd[d] = indices[d][indicesCur[d]];
					if (d + 1 == textLength)
					{
						// On the last character, success also requires that no required pattern
						// position remains after the chosen one.
						if (indicesEnd[d] >= lastNotEndStar)
							break;
					}
					else
						d++;
				}
			}
			return true;
		}
        /// <summary>
        /// Analyzes the input text using wildcard pattern matching provided by the <see cref="MatchWildcardPattern"/> method.
        /// </summary>
        /// <param name="text">C1TextBox.Text property value.</param>
        /// <param name="errorInfo">Error information.</param>
        /// <returns>True if successfull, False otherwise.</returns>
        public bool MatchWildcardPatterns(string text, ErrorInfo errorInfo)
		{
			if (string.IsNullOrEmpty(_patternString))
				return true;
			bool escapeOn = false;
			int startIndex = 0;
			int patternStringLength = _patternString.Length;
			int sepLength = _itemSeparator.Length;
			// Splits the pattern list on the separator, but a separator preceded by '\' is part of
			// the pattern. The escape itself is passed on so MatchWildcardPattern treats that
			// character as literal.
			for (int i = 0; i < patternStringLength; i++)
			{
				if (escapeOn == false)
				{
					if (_patternString[i] == '\\')
						escapeOn = true;
					else
					{
						if (((patternStringLength - i) >= sepLength) &&
							(string.CompareOrdinal(_patternString, i, _itemSeparator, 0, sepLength) == 0))
						{
							// Empty items are skipped, so "a||b" tests only "a" and "b". This
							// differs from MatchExactList, which keeps empty items.
							if (startIndex < i)
							{
								if (MatchWildcardPattern(text, _patternString.Substring(startIndex, i - startIndex)))
									return true;
							}
							startIndex = i + sepLength;
							// Jumps past the separator. The loop's i++ lands exactly on
							// startIndex.
							i = startIndex - 1;
						}
					}
				}
				else
					escapeOn = false;
			}
			// A trailing lone '\' is excluded from the last item.
			if (escapeOn)
				patternStringLength--;
			if (startIndex < patternStringLength &&
				MatchWildcardPattern(text, _patternString.Substring(startIndex, patternStringLength - startIndex)))
				return true;
			if (errorInfo != null && string.IsNullOrEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = Strings.Errors.WildcardError;
			return false;
		}
		/// <summary>
		/// Determines whether the input text matches a regular expression.
		/// </summary>
		/// <param name="text">C1TextBox.Text property value.</param>
		/// <param name="errorInfo">Error information.</param>
		/// <returns>True if successful, False otherwise.</returns>
		public bool MatchRegex(string text, ErrorInfo errorInfo)
		{
			if (string.IsNullOrEmpty(_patternString))
				return true;
			// The cast carries the flag values over bit for bit. IgnoreCase is added unless the
			// comparison is case-sensitive.
			RegexOptions regexOpts = (RegexOptions)_regexOptions;
			if (!CaseSensitive)
				regexOpts |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;
			if ((_regexOptions & ValidationRegexOptions.Multiline) == 0)
				return Regex.IsMatch(text, _patternString, regexOpts);
			// In Multiline mode, every CRLF-separated line must match on its own. Lines separated
			// only by "\n" are tested as one line.
			string[] lines = Regex.Split(text, "\r\n");
			bool result = true;
			for (int i = 0; i < lines.Length; i++)
			{
				Match matchResult = Regex.Match(lines[i], _patternString, regexOpts);
				result = result && matchResult.Success;
				if (!result)
					break;
			}
			if (result)
				return true;
			if (errorInfo != null && string.IsNullOrEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = Strings.Errors.RegularExpressionError;
			return false;
		}
		/// <summary>
		/// Validates the text using the <see cref="Validation"/> property settings.
		/// </summary>
		/// <param name="text">The C1TextBox.Text property value.</param>
		/// <param name="errorInfo">Information about error.</param>
		/// <returns>True if success, False otherwise.</returns>
		public bool Validate(string text, ErrorInfo errorInfo)
		{
			bool result = false;
			// Trimming happens before any check, so lists, patterns and event handlers all see the
			// trimmed text.
			text = StringEx.TrimSpaces(text, TrimStart, TrimEnd);
			switch (Validation)
			{
				case PreValidationType.ExactList:
					result = MatchExactList(text, errorInfo);
					break;
				case PreValidationType.PreValidatingEvent:
					// Handlers decide the result through e.Succeeded. This branch returns
					// directly, so the general Validated raise below does not run a second time.
					PreValidationEventArgs e = new PreValidationEventArgs(text, this, errorInfo);
					OnValidating(e);
					if (e.Succeeded)
						OnValidated(e);
					else if (errorInfo != null && string.IsNullOrEmpty(errorInfo.ErrorMessage))
						errorInfo.ErrorMessage = Strings.Errors.PreValidationError;
					return e.Succeeded;
				case PreValidationType.Wildcards:
					result = MatchWildcardPatterns(text, errorInfo);
					break;
				case PreValidationType.RegexPattern:
					result = MatchRegex(text, errorInfo);
					break;
			}
			// Validated is raised only on success. A failure without a specific message gets the
			// generic one.
			if (result)
				OnValidated(new PreValidationEventArgs(text, this, errorInfo));
			else if (errorInfo != null && string.IsNullOrEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = Strings.Errors.PreValidationError;
			return result;
		}
	}
}
