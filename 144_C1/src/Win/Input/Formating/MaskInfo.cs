/*
 * Implements a character-mask engine for a text-input host. The EditMask setter, or
 * ApplyRegexpMask for field-based regexp masks, compiles the mask into parallel per-position
 * arrays: literals, placeholder kinds, case conversion, left padding and optionality. Most
 * conversion and editing code then reads those arrays. Text moves between three forms: the
 * displayed text held by the IMaskInfoHolder, the raw content with one character per editable
 * position and blanks as StoredEmptyChar, and the stored text shaped by SaveLiterals and
 * SaveBlanks. GetContent parses displayed or stored text into content, and GetDisplayText and
 * GetStoredText render content back. The key, clear and clipboard handlers first call
 * FillSelectionInfo to map the selection onto editable positions. A plain-regex mode instead
 * validates the whole text with a compiled .NET Regex.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design;
using System.Collections.Generic;
using C1.Win.Input.Localization;
using C1.Win.Input.Validation;
using C1.Win.Input.GrapeCity.Editors.Fields;

namespace C1.Win.Input.Formating
{	
	/// <summary>
	/// Advanced mask formatting settings: MaskFormat PropertyGrid dialog allows to specify these settings.
	/// </summary>
	[TypeConverter(typeof(GenericInheritConverter))]
	public class MaskInfo : ISupportInitialize
	{
		/// <summary>
		/// Placeholder kinds for the built-in mask characters. A built-in character at index n of
		/// the 19-character _specialChars string gets spec index n - 19, so these values run from
		/// -19 to -1 in the order of that string. For example, '9' at index 11 becomes -8
		/// (SC_DGTOPT), '0' at index 10 becomes -9 (SC_DGT) and 'C' at index 18 becomes -1.
		/// Non-negative spec indexes refer to CustomPlaceholders instead.
		/// </summary>
		const int SC_ALLSBCS = -19;
		const int SC_SBCSKATAKANA = -18;
		const int SC_DIGITDBCS = -17;
		const int SC_DBCSKATAKANA = -16;
		const int SC_HIRAGANA = -15;
		const int SC_AllDBCS = -14;
		const int SC_SBCSBIGKATAKANA = -13;
		const int SC_DBCSBIGKATAKANA = -12;
		const int SC_BIGHIRAGANA = -11;
		const int SC_SURROGATE = -10;
		const int SC_DGT = -9;
		const int SC_DGTOPT = -8;
		const int SC_DGTSGNOPT = -7;
		const int SC_LTR = -6;
		const int SC_LTROPT = -5;
		const int SC_LTRDGT = -4;
		const int SC_LTRDGTOPT = -3;
		const int SC_ANY = -2;
		const int SC_ANYOPT = -1;

		// Character case specification
		const int CV_DONTCARE = 0;
		/// <summary>
		/// Case values stored per position in _charCase. ConvertCase maps 1 to upper case, 0 to no
		/// change and any other value, including -1, to lower case.
		/// </summary>
		const int CV_TOUPPER = 1;
		const int CV_TOLOWER = -1;

		/// <summary>
		/// Null whenever no character mask is set; IsAnyMaskedMode and IsAnyInputMaskedMode test
		/// this field for null.
		/// </summary>
		private string _maskString;			// unformatted mask string

		private bool _saveBlanks;
		private LiteralDisplayMode _showLiterals;
		private bool _emptyAsNull;
		private bool _caseSensitive;
		private IMaskInfoHolder _holder;

		/// <summary>
		/// Taken from the holder's culture each time a mask is compiled. It drives the case
		/// conversions and the upper-case forms used for case-insensitive literal comparison.
		/// </summary>
		private TextInfo _textInfo;
		/// <summary>
		/// Number of display positions after compilation: modifiers and quotes are removed and
		/// separators expanded. While a mask is being compiled it also serves as the write cursor
		/// for AddLiteral and for placeholders.
		/// </summary>
		private int _maskLen;
		private char[] _editMask;		// it's the same to the formated mask string
		/// <summary>
		/// This array and the ones below it are parallel, indexed by display position and sized to
		/// the compiled length. _upCaseMask holds upper-case literals for case-insensitive
		/// matching, _isLiteral marks literals, and _specIndex holds the placeholder kind.
		/// _isLeftPadded holds the '!' state, _isOptional marks optional placeholders and _charCase
		/// holds the case conversion.
		/// </summary>
		private char[] _upCaseMask;
		private bool[] _isLiteral;
		private int[] _specIndex;
		private bool[] _isLeftPadded;
		private bool[] _isOptional;
		private int[] _charCase;
		/// <summary>
		/// Maps each editable position number (0 to EditablePositionCount - 1) to its display
		/// index; for mask "(99)" it holds {1, 2}. Content strings are indexed by editable
		/// position, so this array converts between content and display coordinates.
		/// </summary>
		private int[] _positions;

		/// <summary>
		/// Built-in placeholder characters; a character's index here fixes its SC_ value as
		/// described at the SC_ constants.
		/// </summary>
		private readonly string _specialChars = "HK９ＫＪＺNＮＧＴ09#L?Aa&C";
		private string _initMaskString;
		/// <summary>
		/// True between BeginInit and EndInit. During that time mask assignments are parked in
		/// _initMaskString and compiled only at EndInit.
		/// </summary>
		private bool _initStage;
		private bool _readOnly;

		/// <summary>
		/// Selection snapshot filled by FillSelectionInfo and read by the key and clipboard
		/// handlers: editable positions before, inside and after the selection, plus tab targets.
		/// -1 means none.
		/// </summary>
		private int _selStart;
		private int _selLen;
		private int _maskPlaceCount;
		private int _prevPlace;
		private int _firstPlace;
		private int _nextPlace;
		private int _nextBeyond;
		private int _prevTabPlace;
		private int _nextTabPlace;
		/// <summary>
		/// Parsed fields of a field-based regexp mask. A field's index doubles as the spec index of
		/// its positions, so MatchChar finds the filter by indexing this array.
		/// </summary>
		private Field[] _fields;
		/// <summary>
		/// Records that an auto-tab was due while an IME composition was open, so the tab is
		/// performed when ImeComposition is later set to false.
		/// </summary>
		private bool _imeComposition;
		private bool _tabAfterImeComposition;

		/// <summary>
		/// Escape-keyword table used by ConvertToMSRegexpEditMask: each two-character key is
		/// replaced by the character-class body in its value.
		/// </summary>
		private static Dictionary<string, string> _keywordsReplacements;

		private char _promptChar = '_';
		private char _storedEmptyChar = '_';
		private bool _saveLiterals = true;
		private string _errorMessage = string.Empty;

		/// <summary>
		/// The last regexp-style mask text as given. RegexpMaskType reparses it when the type
		/// changes, and MaskException reports it in regexp mode.
		/// </summary>
		private RegexpMaskType _regexpMaskType;
		private string _regexpEditMask = "";

		/// <summary>
		/// Manages inheritance of the MaskInfo properties from the host control properties.
		/// </summary>
		[C1Description("MaskInfo.Inherit", "Manages inheritance of the MaskInfo properties from the host control properties.")]
		[DefaultValue(MaskInfoInheritProperties.All)]
		[Browsable(false)]
		public MaskInfoInheritProperties Inherit { get; set; } = MaskInfoInheritProperties.All;

		/// <summary>
		/// Indicates whether the text copied to the clipboard includes literals.
		/// </summary>
		[C1Description("MaskInfo.CopyWithLiterals", "Indicates whether the text copied to the clipboard includes literals.")]
		[DefaultValue(true)]
		public bool CopyWithLiterals { get; set; } = true;

		/// <summary>
		/// Indicates whether optional mask positions are automatically skipped until
		/// the first position allowing the typed character.
		/// </summary>
		[C1Description("MaskInfo.SkipOptional", "Indicates whether optional mask positions are automatically skipped until the first position allowing the typed character.")]
		[DefaultValue(true)]
		public bool SkipOptional { get; set; } = true;

		/// <summary>
		/// Starts true, so IsMaskedMode is false until the holder calls Suppress(false). While
		/// suppressed, the content getters parse the text as having no prompt characters.
		/// </summary>
		internal bool Suppressed { get;  private set; } = true;

		/// <summary>
		/// Verifies is regexp mask pattern is recognized.
		/// </summary>
		[Browsable(false)]
		public bool IsRegexpPatternRecognized { get; private set; } = true;

		/// <summary>
		/// Regex used by IsValid for a plain-regex mask. It starts as an empty pattern and is
		/// replaced by ConvertToMSRegexpEditMask.
		/// </summary>
		internal System.Text.RegularExpressions.Regex _msRegexMask = new System.Text.RegularExpressions.Regex("");

		internal MaskInfo(IMaskInfoHolder holder, bool readOnly)
		{
			// The placeholder collection receives _reservedChars, the built-in placeholder,
			// modifier and separator characters. The static keyword table is rebuilt on each
			// construction.
			CustomPlaceholders = new PlaceholderCollection(_reservedChars);
			_holder = holder;
			_readOnly = readOnly;
			ImeComposition = false;
			BuildReplacementsDictionary();
		}

		/// <summary>
		/// Clears any parked mask so that only a mask assigned inside the current init block is
		/// applied at EndInit.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_initStage = true;
			_initMaskString = null;
		}

		/// <summary>
		/// Init stage is left before the assignment; otherwise the EditMask setter would park the
		/// value again instead of compiling it. An empty mask set during init is parked as null and
		/// is therefore not applied here.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			_initStage = false;
			if (_initMaskString != null)
			{
				EditMask = _initMaskString;
			}
		}

		/// <summary>
		/// Text counts as empty when it is null, empty, or equal to the rendering of empty content,
		/// such as "(__)" for mask "(99)" in ShowAlways mode with default characters. The
		/// comparison is case-sensitive.
		/// </summary>
		internal bool IsValueEmpty(string text)
		{
			return (string.IsNullOrEmpty(text) || string.Compare(text, GetDisplayText("", false), false) == 0);
		}

		/// <summary>
		/// The edit mask string restricting user input.
		/// </summary>
		[C1Description("MaskInfo.EditMask", "The edit mask string restricting user input.")]
		public string EditMask
		{
			get
			{
				// During init the parked value is returned, so readers see the pending mask rather
				// than null.
				if (_initStage)
				{
					return _initMaskString;
				}
				return _maskString;
			}
			set
			{
				// Assigning a character mask leaves regexp mode: the fields are emptied and
				// RegexpMaskMode is turned off before compilation.
				_fields = new Field[0];//Will create fields by POST
				RegexpMaskMode = false;
				IsRegexpPatternRecognized = false;
				// The current value is captured in the old mask's terms and re-applied after
				// compilation: raw content if SaveBlanks is on, otherwise the effective text. If
				// reading it throws or the text is already erroneous, nothing is carried over.
				string storedContent = null;
				if (!TextErroneous)
				{
					try
					{
						storedContent = _saveBlanks ? Content : EffectiveText;
					}
					catch (Exception)
					{
					}
				}
				// An empty string is normalised to null, meaning no mask.
				_maskString = (value != null && value.Length > 0) ? value : null;
				EditablePositionCount = 0;
				// Without a mask, or during init, the arrays are not rebuilt and _maskLen is zero.
				// In init stage the value is parked for EndInit and _maskString stays null, so
				// IsAnyMaskedMode is false until then.
				if (_maskString == null || _initStage)
				{
					_maskLen = 0;
					if (_initStage)
					{
						_initMaskString = _maskString;
						_maskString = null;
					}
					return;
				}
				CultureInfo culture = _holder.CultureInfo;
				NumberFormatInfo numberFormat = culture.NumberFormat;
				DateTimeFormatInfo dateTimeFormat = culture.DateTimeFormat;
				_textInfo = _holder.CultureInfo.TextInfo;
				// First pass computes the compiled length. Modifiers and quotes add nothing, a
				// backslash escape yields one character (two for \n), and each separator yields
				// its culture string's length. Example: the mask "\">\"99" has five raw
				// characters, minus two quotes, so it compiles to three positions, a literal '>'
				// and two digits.
				int actualMaskLen = _maskString.Length;
				_maskLen = actualMaskLen;
				bool specChars = false;
				int cv = CV_DONTCARE;
				bool lp = false;
				for (int i = 0; i < _maskLen; i++)
				{
					if (!specChars)
					{
						switch (_maskString[i])
						{
							case '!':
							case '<':
							case '>':
							case '^':
							case '~':
								actualMaskLen--;
								break;
							// '.' and ',' take the currency decimal and group separators, ':' the
							// time separator and '/' the date separator. A two-character separator
							// adds one position over the raw length.
							case '.':
								actualMaskLen += numberFormat.CurrencyDecimalSeparator.Length - 1;
								break;
							case ',':
								actualMaskLen += numberFormat.CurrencyGroupSeparator.Length - 1;
								break;
							case ':':
								actualMaskLen += dateTimeFormat.TimeSeparator.Length - 1;
								break;
							case '/':
								actualMaskLen += dateTimeFormat.DateSeparator.Length - 1;
								break;
							// Text between double quotes is taken literally; inside the quotes
							// only the closing quote is special.
							case '"':
								actualMaskLen--;
								specChars = true;
								break;
							case '\\':
								actualMaskLen--;
								if (i < _maskLen - 1)
								{
									i++;
									if (_maskString[i] == 'n')
									{
										actualMaskLen++;
									}
								}
								break;
						}
					}
					else
					{
						if (_maskString[i] == '"')
						{
							actualMaskLen--;
							specChars = false;
						}
					}
				}
				// Arrays are sized from the first pass. The second pass must write exactly that
				// many positions, so both passes have to agree on every mask character.
				_editMask = new char[actualMaskLen];
				_upCaseMask = new char[actualMaskLen];
				_isLiteral = new bool[actualMaskLen];
				_specIndex = new int[actualMaskLen];
				_isLeftPadded = new bool[actualMaskLen];
				_isOptional = new bool[actualMaskLen];
				_charCase = new int[actualMaskLen];
				// The raw mask length is kept for the second loop, and _maskLen restarts at zero
				// as the write cursor.
				actualMaskLen = _maskLen;
				_maskLen = 0;
				specChars = false;
				cv = CV_DONTCARE;
				lp = false;
				char x;
				int j;
				// Second pass. '!' and '^' switch left padding on and off, and '<', '>' and '~'
				// set lower case, upper case or no conversion. These states stay in force across
				// literals and apply to every placeholder that follows until changed.
				for (int i = 0; i < actualMaskLen; i++)
				{
					x = _maskString[i];
					if (!specChars)
					{
						switch (x)
						{
							case '!':
								lp = true;
								break;
							case '<':
								cv = CV_TOLOWER;
								break;
							case '>':
								cv = CV_TOUPPER;
								break;
							case '^':
								lp = false;
								break;
							case '~':
								cv = CV_DONTCARE;
								break;
							// Separators are copied from the culture one character at a time, so a
							// multi-character separator occupies several literal positions.
							case '.':
								string cds = numberFormat.CurrencyDecimalSeparator;
								for (j = 0; j < cds.Length; j++)
								{
									x = cds[j];
									AddLiteral(x);
								}
								break;
							case ',':
								string cgs = numberFormat.CurrencyGroupSeparator;
								for (j = 0; j < cgs.Length; j++)
								{
									x = cgs[j];
									AddLiteral(x);
								}
								break;
							case ':':
								string ts = dateTimeFormat.TimeSeparator;
								for (j = 0; j < ts.Length; j++)
								{
									x = ts[j];
									AddLiteral(x);
								}
								break;
							case '/':
								string ds = dateTimeFormat.DateSeparator;
								for (j = 0; j < ds.Length; j++)
								{
									x = ds[j];
									AddLiteral(x);
								}
								break;
							case '"':
								specChars = true;
								break;
							// A backslash makes the next character a literal, and "\n" becomes CR
							// followed by LF. A trailing backslash with nothing after it adds
							// nothing.
							case '\\':
								if (i < actualMaskLen - 1)
								{
									i++;
									if (_maskString[i] == 'n')
									{
										AddLiteral('\r');
										AddLiteral('\n');
									}
									else
									{
										AddLiteral(_maskString[i]);
									}
								}
								break;
							default:
								// Built-in characters are looked up first, so a custom placeholder
								// cannot redefine one. Built-in 'C', 'a', '?', '#' and '9' are
								// optional and the rest required. A custom placeholder's
								// optionality comes from its own settings, and its index is
								// shifted by the built-in count so the subtraction below yields
								// its collection index (0, 1, ...).
								int csi = _specialChars.IndexOf(x);
								bool optional;
								if (csi != -1)
								{
									switch (x)
									{
										case 'C':
										case 'a':
										case '?':
										case '#':
										case '9':
											optional = true;
											break;
										default:
											optional = false;
											break;
									}
								}
								else if ((csi = CustomPlaceholders.IndexOf(x)) != -1)
								{
									optional = CustomPlaceholders[csi].Optional;
									csi += _specialChars.Length;
								}
								else
								{
									AddLiteral(x);
									continue;
								}
								// Counts this placeholder as an editable position.
								j = EditablePositionCount++;
								_isLiteral[_maskLen] = false;
								_specIndex[_maskLen] = csi - _specialChars.Length;
								// The current case and padding states are stamped onto this
								// placeholder; literals get neither.
								_charCase[_maskLen] = cv;
								_isLeftPadded[_maskLen] = lp;
								_isOptional[_maskLen] = optional;
								_maskLen++;
								break;
						}
					}
					else
					{
						// An unterminated quote makes the rest of the mask literal.
						if (x == '"')
						{
							specChars = false;
						}
						else
						{
							AddLiteral(x);
						}
					}
				}
				// _positions is rebuilt only when the mask has at least one editable position.
				if (EditablePositionCount > 0)
				{
					_positions = new int[EditablePositionCount];
					j = 0;
					for (int i = 0; i < _maskLen; i++)
					{
						if (!_isLiteral[i])
						{
							_positions[j++] = i;
						}
					}
				}
				// The captured value is re-applied through the new mask. If it no longer fits,
				// ResetContent puts the empty rendering in place instead.
				if (storedContent != null)
				{
					try
					{
						if (_saveBlanks)
						{
							Content = storedContent;
						}
						else
						{
							EffectiveText = storedContent;
						}
					}
					catch (Exception)
					{
						ResetContent();
					}
				}
			}
		}

		/// <summary>
		/// Marks EditMask is serialized and cannot be serialized once more.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeEditMask()
		{
			// Serialized only when a mask is set and the holder reports it has not already
			// serialized the mask itself.
			return !_holder.IsEditMaskSerialized() && _maskString != null;
		}

		/// <summary>
		/// Appends a literal at the write cursor _maskLen and advances it. Literals get no case
		/// conversion, padding or optionality.
		/// </summary>
		private void AddLiteral(char x)
		{
			_editMask[_maskLen] = x;
			_upCaseMask[_maskLen] = _textInfo.ToUpper(x);
			_charCase[_maskLen] = CV_DONTCARE;
			_isLiteral[_maskLen] = true;
			_isOptional[_maskLen] = false;
			_isLeftPadded[_maskLen] = false;
			_maskLen++;
		}

		/// <summary>
		/// Switches to a field-based regexp mask. The pattern is split into fields, a non-empty
		/// field list turns RegexpMaskMode on, and ApplyRegexpMask rebuilds the per-position
		/// arrays. The current value is read before the switch and re-applied afterwards. An
		/// exception from parsing turns the mode off and marks the pattern unrecognised.
		/// </summary>
		internal void SetOldRegexpEditMask(string value)
		{
			_regexpEditMask = value;
			string storedContent = _saveBlanks ? Content : EffectiveText;
			try
			{
				_fields = MaskFieldsBuilder.BuildFields(value);
				RegexpMaskMode = _fields.Length != 0;
				// An empty pattern counts as recognised even though it leaves the mode off.
				IsRegexpPatternRecognized = RegexpMaskMode || value == "";
				ApplyRegexpMask();
				if (storedContent != null)
				{
					try
					{
						if (_saveBlanks)
						{
							Content = storedContent;
						}
						else
						{
							EffectiveText = storedContent;
						}
					}
					catch (Exception)
					{
						ResetContent();
					}
				}
			}
			catch
			{
				RegexpMaskMode = false;
				IsRegexpPatternRecognized = false;
			}
		}
		
		/// <summary>
		/// Indicates whether string comparisons within the mask literals are case-sensitive.
		/// Normally this property is inherited from the host control.
		/// </summary>
		[C1Description("MaskInfo.CaseSensitive", "Indicates whether string comparisons within the mask literals are case-sensitive.")]
		public bool CaseSensitive
		{
			// Returns the holder's value while the CaseSensitive inherit flag is set. Assigning a
			// value stores it and clears that flag, so from then on the local value is used.
			// EmptyAsNull and ErrorMessage follow the same scheme with their own flags.
			get
			{
				if ((this.Inherit & MaskInfoInheritProperties.CaseSensitive) != 0)
				{
					return _holder.CaseSensitive;
				}
				return _caseSensitive;
			}
			set
			{
				_caseSensitive = value;
				Inherit &= ~MaskInfoInheritProperties.CaseSensitive;
			}
		}
		
		/// <summary>
		/// Marks CaseSensitive is serialized and cannot be serialized once more.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeCaseSensitive()
		{
			// Serialized only when the setting is local and differs from the holder's current
			// value.
			return (((this.Inherit & MaskInfoInheritProperties.CaseSensitive) == 0) && 
				(_caseSensitive != _holder.CaseSensitive));
		}

		/// <summary>
		/// Removes CaseSensitive is serialized mark.
		/// </summary>
		protected void ResetCaseSensitive()
		{
			// Copies the holder's current value and restores inheritance, so the next read comes
			// from the holder again.
			_caseSensitive = _holder.CaseSensitive;
			Inherit |= MaskInfoInheritProperties.CaseSensitive;
		}

		/// <summary>
		/// Indicates whether empty strings are interpreted as null values (DbNull).
		/// Normally this property is inherited from the host control.
		/// </summary>
		[C1Description("MaskInfo.EmptyAsNull", "Indicates whether empty strings are interpreted as null values (DbNull).")]
		public bool EmptyAsNull
		{
			get
			{
				if ((this.Inherit & MaskInfoInheritProperties.EmptyAsNull) != 0)
				{
					return _holder.EmptyAsNull;
				}
				return _emptyAsNull;
			}
			set
			{
				_emptyAsNull = value;
				Inherit &= ~MaskInfoInheritProperties.EmptyAsNull;
			}
		}

		/// <summary>
		/// Marks EmptyAsNull is serialized and cannot be serialized once more.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeEmptyAsNull()
		{
			return (((this.Inherit & MaskInfoInheritProperties.EmptyAsNull) == 0) &&
				(_emptyAsNull != _holder.EmptyAsNull));
		}

		/// <summary>
		/// Removes EmptyAsNull is serialized mark.
		/// </summary>
		protected void ResetEmptyAsNull()
		{
			_emptyAsNull = _holder.EmptyAsNull;
			Inherit |= MaskInfoInheritProperties.EmptyAsNull;
		}

		/// <summary>
		/// Indicates whether a error message shown in the standard message box and/or if an exception occurs.
		/// Normally this property is inherited from the host control.
		/// </summary>
		[C1Description("MaskInfo.ErrorMessage", "Indicates whether a error message shown in the standard message box and/or if an exception occurs.")]
		public string ErrorMessage
		{
			get
			{
				if ((this.Inherit & MaskInfoInheritProperties.ErrorMessage) != 0)
				{
					return _holder.GetErrorMessage();
				}
				return _errorMessage;
			}
			set
			{
				// A null message is stored as empty. An empty local message makes MaskException
				// fall back to a built-in text that names the text and the mask.
				_errorMessage = value == null ? "" : value;
				Inherit &= ~MaskInfoInheritProperties.ErrorMessage;
			}
		}

		/// <summary>
		/// Marks ErrorMessage is serialized and cannot be serialized once more.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeErrorMessage()
		{
			// Unlike CaseSensitive and EmptyAsNull, serialization here depends only on the local
			// message being non-empty, not on a comparison with the holder.
			return (((this.Inherit & MaskInfoInheritProperties.ErrorMessage) == 0) &&
				(!string.IsNullOrEmpty(_errorMessage)));
		}

		/// <summary>
		/// Removes ErrorMessage is serialized mark.
		/// </summary>
		protected void ResetErrorMessage()
		{
			_errorMessage = "";
			Inherit |= MaskInfoInheritProperties.ErrorMessage;
		}

		/// <summary>
		/// indicates whether the focus automatically moves to the next 
		/// control when the mask is filled.
		/// </summary>
		[C1Description("MaskInfo.AutoTabWhenFilled", "indicates whether the focus automatically moves to the next control when the mask is filled.")]
		[DefaultValue(false)]
		public bool AutoTabWhenFilled { get; set; }

		/// <summary>
		/// Character displayed on empty mask positions in edit mode.
		/// Normally input mask creates instances and uses underscore '_' by default you can change
		/// the prompt character to your need to change it.
		/// </summary>
		[C1Description("MaskInfo.PromptChar", "Character displayed on empty mask positions in edit mode.")]
		[DefaultValue('_')]
		public char PromptChar
		{
			get { return _promptChar; }
			set
			{
				// Control characters below space are rejected before anything else changes.
				if (value < ' ')
				{
					throw new ArgumentException(Strings.ExceptionMessages.NonPrintablePromptChar);
				}
				if (_promptChar != value)
				{
					// When the display contains prompts, the content is read with the old prompt
					// and redrawn with the new one. With mask "(99)" showing "(1_)" and new prompt
					// '*', content "1_" is redrawn as "(1*)". If reading fails, only the character
					// changes and the text is left as it is.
					if (IsMaskedMode() && GetShowLiterals() != LiteralDisplayMode.FreeFormatEntry && 
						!TextErroneous)
					{
						try
						{
							string content = GetContent(_holder.Text, true, true, _promptChar);
							_promptChar = value;
							InternalSetText(GetDisplayText(content, false));
						}
						catch (Exception)
						{
							_promptChar = value;
						}
					}
					else
					{
						_promptChar = value;
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the stored text includes literals.
		/// </summary>
		[C1Description("MaskInfo.SaveLiterals", "Indicates whether the stored text includes literals.")]
		[DefaultValue(true)]
		public bool SaveLiterals
		{
			get { return _saveLiterals; }
			set
			{
				// Only the stored form depends on this setting, so the holder is notified of a
				// changed stored value and the display is not redrawn.
				if (_saveLiterals != value)
				{
					_saveLiterals = value;
					if (IsMaskedMode() && !TextErroneous)
					{
						_holder.StoredValueChanged();
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the stored text includes blank positions as StoredEmptyChar.
		/// Normally,the blank position is represented with the underscore '_'
		/// by default  you use static character to store in the empty position instead of underscore 
		/// by the SaveBlanks property.
		/// </summary>
		[C1Description("MaskInfo.SaveBlanks", "Indicates whether the stored text includes blank positions as StoredEmptyChar.")]
		[DefaultValue(false)]
		public bool SaveBlanks
		{
			get { return _saveBlanks; }
			set
			{
				if (_saveBlanks != value)
				{
					_saveBlanks = value;
					if (IsMaskedMode() && !TextErroneous)
					{
						_holder.StoredValueChanged();
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the сharacter stored in empty mask positions.
		/// </summary>
		[C1Description("MaskInfo.StoredEmptyChar", "Indicates whether the сharacter stored in empty mask positions.")]
		[DefaultValue('_')]
		public char StoredEmptyChar
		{
			get { return _storedEmptyChar; }
			set
			{
				if (_storedEmptyChar != value)
				{
					_storedEmptyChar = value;
					// The empty character appears in the stored text only when SaveBlanks is on,
					// so the holder is notified only in that case.
					if (IsMaskedMode() && _saveBlanks && !TextErroneous)
					{
						_holder.StoredValueChanged();
					}
				}
			}
		}

		/// <summary>
		/// Literal display method.
		/// </summary>
		[C1Description("MaskInfo.ShowLiterals", "Literal display method.")]
		[DefaultValue(LiteralDisplayMode.ShowAlways)]
		public LiteralDisplayMode ShowLiterals
		{
			get { return _showLiterals; }
			set
			{
				if (_showLiterals != value)
				{
					// With a character mask in effect, content is read under the old mode and
					// rendered under the new one. Prompts are expected unless the old mode was
					// FreeFormatEntry. While suppressed, only the mode changes and the holder is
					// asked to update.
					if (_maskString != null && !TextErroneous && 
						!IsRegexInputMode)
					{
						if (!Suppressed)
						{
							try
							{
								string content = GetContent(_holder.Text, true, 
									!(_showLiterals == LiteralDisplayMode.FreeFormatEntry), _promptChar);
								_showLiterals = value;
								InternalSetText(GetDisplayText(content, false));
							}
							catch (Exception)
							{
								_showLiterals = value;
							}
						}
						else
						{
							_showLiterals = value;
							_holder.Update();
						}
					}
					else
					{
						_showLiterals = value;
					}
				}
			}
		}

		/// <summary>
		/// A plain-regex mask always behaves as FreeFormatEntry regardless of the ShowLiterals
		/// setting. Display and editing decisions read the mode through this method rather than the
		/// property.
		/// </summary>
		internal LiteralDisplayMode GetShowLiterals()
		{
			if (RegexpMaskMode && RegexpMaskType == RegexpMaskType.RegexpMask)
			{
				return LiteralDisplayMode.FreeFormatEntry;
			}
			return this.ShowLiterals;
		}

		/// <summary>
		/// The collection of user-defined mask characters. The input mask features special characters
		/// to customize the input. You can use the following special characters in the format mask string :
		/// 
		/// &amp;   -  required, any character or a space
		/// C      - optional, any character or a space
		/// A      - required, alphanumerical (A-Z, 0-9)
		/// a       - optional, alphanumerical (A-Z, 0-9)
		/// 9       - optional, digit (0-9)
		/// #       -  optional, digit, plus or minus
		/// L      - required, letter
		/// ?      - optional, letter               
		/// </summary>
		[C1Description("MaskInfo.CustomPlaceholders", "The collection of user-defined mask characters.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PlaceholderCollection CustomPlaceholders { get; }

		/// <summary>
		/// Marks CustomPlaceHolder is serialized and cannot be serialized once more.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeCustomPlaceholders()
		{
			return CustomPlaceholders.Count > 0;
		}

		/// <summary>
		/// Removes CustomPlaceHolder is serialized mark.
		/// </summary>
		protected void ResetCustomPlaceholders()
		{
			CustomPlaceholders.Clear();
		}

		/// <summary>
		/// Number of editable positions defined in the current edit mask.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public int EditablePositionCount { get; private set; }

		/// <summary>
		/// Set when the holder's text cannot be parsed against the mask. While set, property
		/// setters skip redrawing, IsValid reports false, and OnKeyDown and Clear first reset the
		/// content. Assigning Content, EffectiveText or StoredContent, or calling ResetContent,
		/// clears it.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		internal bool TextErroneous { get; set; }
		
		/// <summary>
		/// Content string without literal characters.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public string Content
		{
			get
			{
				// Parses the holder's text into raw content, one character per editable position.
				// Prompts are expected only when not suppressed and not free-format. A parse
				// failure marks the text erroneous and returns the text unchanged.
				string text = _holder.Text;
				if (IsAnyInputMaskedMode)
				{
					try
					{
						return GetContent(text, true, !Suppressed && 
							!(GetShowLiterals() == LiteralDisplayMode.FreeFormatEntry), _promptChar);
					}
					catch
					{
						TextErroneous = true;
					}
				}
				return text;
			}
			set
			{
				// Ignored unless the mask is active. The value is taken as raw content and
				// rendered with prompts.
				if (IsMaskedMode())
				{
					SetText(GetDisplayText(value, false));
					TextErroneous = false;
				}
			}
		}

		/// <summary>
		/// Content string affected by literal settings and removed blank characters.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public string EffectiveText
		{
			get
			{
				// Same parse as Content, then rendered with blank positions dropped. In ShowAlways
				// mode, mask "(99)" showing "(1_)" reads back as "(1)".
				string text = _holder.Text;
				if (IsAnyInputMaskedMode)
				{
					try
					{
						return GetDisplayText(GetContent(text, true, !Suppressed && 
							!(GetShowLiterals() == LiteralDisplayMode.FreeFormatEntry), _promptChar), true);
					}
					catch
					{
						TextErroneous = true;
					}
				}
				return text;
			}
			set
			{
				// Accepts text with literals and without prompts. It is parsed by
				// RetrieveContentL1B0's alignment search and then rendered with prompts.
				if (IsMaskedMode())
				{
					SetText(GetDisplayText(GetContent(value, true, false, '\x00'), false));
					TextErroneous = false;
				}
			}
		}

		/// <summary>
		/// Stored string, can contain StoredEmptyChar and literals if SaveLiterals = true.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public string StoredContent
		{
			get
			{
				// The parsed content is converted to the stored form governed by SaveLiterals,
				// SaveBlanks and StoredEmptyChar.
				string text = _holder.Text;
				if (IsAnyInputMaskedMode)
				{
					try
					{
						return GetStoredText(GetContent(text, true, !Suppressed && 
							!(GetShowLiterals() == LiteralDisplayMode.FreeFormatEntry), _promptChar));
					}
					catch
					{
						TextErroneous = true;
					}
				}
				return text;
			}
			set
			{
				// Parses the value as stored text, expecting literals and blanks according to the
				// same settings, then renders it.
				if (IsMaskedMode())
				{
					SetText(GetDisplayText(GetContent(value, 
						_saveLiterals, _saveBlanks, _storedEmptyChar), false));
					TextErroneous = false;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool TrimEnd { get; set; }

		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ReplacePromptWithSpace { get; set; }

		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool LiteralsRequired { get; set; }
		
		internal bool ImeComposition
		{
			get { return _imeComposition; }
			set
			{
				// Starting a composition cancels a pending auto-tab. Ending one performs the tab
				// deferred by LookForFurtherChar or OnKeyPress while the composition was open.
				if (value)
				{
					_tabAfterImeComposition = false;
				}
				else if (_imeComposition && _tabAfterImeComposition)
				{
					_holder.TabToNextControl(true, false);
					_tabAfterImeComposition = false;
				}
				_imeComposition = value;
			}
		}

		internal bool IsAnyMaskedMode
		{
			get { return _maskString != null || RegexpMaskMode; }
		}

		/// <summary>
		/// True with a character mask or a field-based regexp mask, that is, whenever the
		/// per-position arrays describe the input. A plain-regex mask is validated as a whole
		/// instead.
		/// </summary>
		internal bool IsAnyInputMaskedMode
		{
			get { return _maskString != null || RegexpMaskMode &&
					RegexpMaskType == RegexpMaskType.C1RegexpEditMask; }
		}

		/// <summary>
		/// Regexp masks always skip optional positions, whatever SkipOptional says.
		/// </summary>
		internal bool SkipOptionalActual
		{
			get { return SkipOptional || RegexpMaskMode; }
		}

		internal bool RegexpMaskMode { get; private set; }

		internal bool PromptAtOpional
		{
			get { return !RegexpMaskMode; }
		}

		/// <summary>
		/// This method calculates text having all literals substituted and returned text 
		/// adapted to stored text sample string.
		/// </summary>
		/// <param name="storedContent">Populates property of stored content to format literals and 
		/// return formatted string based on saver by regular expression.</param>
		/// <returns>Returns content string without literals.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string FormatStoredContent(string storedContent)
		{
			// When a character mask starts with whitespace and the value is non-empty, one space
			// is prepended for each space among the first _maskLen raw mask characters. The value
			// is then parsed as stored text and rendered, skipping blanks only while suppressed.
			if (IsAnyInputMaskedMode)
			{
				if (!RegexpMaskMode && _maskString.TrimStart() != _maskString &&
					!string.IsNullOrEmpty(storedContent))
				{
					// must be no too much spaces, not more then matches to space count in the mask
					for (int i = 0; i < _maskLen; i++)
					{
						if (_maskString[i] == ' ')
						{
							storedContent = " " + storedContent;
						}
					}
				}
				return GetDisplayText(GetContent(storedContent, _saveLiterals, _saveBlanks, _storedEmptyChar), Suppressed);
			}
			return storedContent;
		}

		/// <summary>
		/// Determines whether input mask is applied.
		/// </summary>
		/// <returns>True if input mask applied.</returns>
		public bool IsMaskedMode()
		{
			// Requires a mask of either kind and an unsuppressed state; most editing and property
			// paths check this first.
			return IsAnyMaskedMode && !Suppressed;
		}
			
		/// <summary>
		/// Resets all formatting settings.
		/// </summary>
		public void Reset()
		{
			// Restores defaults through the backing fields, so no redraw or StoredValueChanged
			// notification happens. The character mask and RegexpMaskType are left as they are.
			this.Inherit = MaskInfoInheritProperties.All;
			AutoTabWhenFilled = false;
			_promptChar = '_';
			SkipOptional = true;
			_saveLiterals = true;
			_saveBlanks = false;
			CopyWithLiterals = true;
			_storedEmptyChar = '_';
			_showLiterals = LiteralDisplayMode.ShowAlways;
			_errorMessage = "";
			CustomPlaceholders.Clear();
			_regexpEditMask = "";
			RegexpMaskMode = false;
		}

		/// <summary>
		/// Sets empty format string, or with prompts if required, depending on the current ShowLiterals setting.
		/// </summary>
		public void ResetContent()
		{
			if (!IsMaskedMode())
			{
				return;
			}
			// FreeFormatEntry and WhenNextStarted start from empty text. ShowAlways shows every
			// literal with prompts and selects the first editable position.
			switch (GetShowLiterals())
			{
				case LiteralDisplayMode.FreeFormatEntry:
				case LiteralDisplayMode.WhenNextStarted:
					SetText("");
					break;
				case LiteralDisplayMode.ShowAlways:
					string text = GetDisplayText("", false);
					SetText(text);
					if (EditablePositionCount > 0)
					{
						_holder.Select(_positions[0], 1);
					}
					break;
				// Shows only the literals before the first editable position, for example "(" for
				// mask "(99)", with the caret after them. A mask that begins with an editable
				// position starts empty, and a mask with no editable positions shows all its
				// literals.
				case LiteralDisplayMode.WhenPrevFilled:
					int nextPlace = _maskLen;
					if (EditablePositionCount > 0)
					{
						nextPlace = _positions[0];
					}
					if (nextPlace > 0)
					{
						SetText(new string(_editMask, 0, nextPlace));
						_holder.Select(nextPlace, 0);
					}
					else
					{
						SetText("");
					}
					break;
			}
			TextErroneous = false;
		}

		/// <summary>
		/// Gets a edit mask-conforming version of a raw string.
		/// </summary>
		/// <param name="content">Unformatted content</param>
		/// <param name="skipBlanks">Prompt blank positions</param>
		/// <returns>Formatted string according to edit mask</returns>
		public string GetDisplayText(string content, bool skipBlanks)
		{
			// Without per-position arrays the content is returned as given. A mask with no
			// editable positions renders as its literals alone.
			if (!IsAnyInputMaskedMode)
			{
				return content;
			}
			if (EditablePositionCount == 0)
			{
				return new string(_editMask, 0, _maskLen);
			}
			// Pads the content with StoredEmptyChar to one character per editable position; longer
			// content throws.
			content = AdjustContentLen(content);
			StringBuilder sb = new StringBuilder(_maskLen);
			// showLiterals selects the rendering: 2 renders every position, 1 (WhenPrevFilled)
			// renders up to the last filled position plus the literals directly after it, and 0
			// renders up to the last filled position only. FreeFormatEntry always drops blank
			// positions and uses 2 only when SaveBlanks is on.
			int showLiterals = 0;
			LiteralDisplayMode curLiteralMode = GetShowLiterals();
			if (curLiteralMode == LiteralDisplayMode.ShowAlways)
			{
				showLiterals = 2;
			}
			else if (curLiteralMode == LiteralDisplayMode.FreeFormatEntry)
			{
				skipBlanks = true;
				if (_saveBlanks)
				{
					showLiterals = 2;
				}
			}
			else if (curLiteralMode == LiteralDisplayMode.WhenPrevFilled)
			{
				showLiterals = 1;
			}
			int i, j;
			if (showLiterals == 2)
			{
				j = 0;
				for (i = 0; i < _maskLen; i++)
				{
					if (_isLiteral[i])
					{
						sb.Append(_editMask[i]);
					}
					else
					{
						if (content[j] != _storedEmptyChar)
						{
							sb.Append(content[j]);
						}
						else if (!skipBlanks)
						{
							sb.Append(this._promptChar);
						}
						j++;
					}
				}
			}
			else
			{
				// Finds the last non-blank content position. For "(99)-99" with content "11__",
				// WhenPrevFilled renders "(11)-" and WhenNextStarted renders "(11". Blanks before
				// that position still get prompts unless skipBlanks is set.
				j = EditablePositionCount - 1;
				while (j >= 0)
				{
					if (content[j] != _storedEmptyChar)
					{
						break;
					}
					j--;
				}
				int lastFilled = j + 1;
				i = j = 0;
				while (j < lastFilled)
				{
					if (_isLiteral[i])
					{
						sb.Append(_editMask[i]);
					}
					else
					{
						if (content[j] != _storedEmptyChar)
						{
							sb.Append(content[j]);
						}
						else if (!skipBlanks)
						{
							sb.Append(this._promptChar);
						}
						j++;
					}
					i++;
				}
				// Full content appends every remaining literal. Otherwise WhenPrevFilled appends
				// the literals up to the next placeholder, which must exist because at least one
				// editable position is unfilled.
				if (lastFilled == EditablePositionCount)
				{
					sb.Append(_editMask, i, _maskLen - i);
				}
				else if (showLiterals == 1)
				{
					while (_isLiteral[i])
					{
						sb.Append(_editMask[i++]);
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Gets string with blank positions stored according to the
		/// current SaveLiterals and SaveBlanks settings.
		/// </summary>
		/// <param name="content">Unformatted content</param>
		/// <returns></returns>
		public string GetStoredText(string content)
		{
			if (!IsAnyInputMaskedMode)
			{
				return content;
			}
			if (EditablePositionCount == 0)
			{
				return _saveLiterals ? new string(_editMask, 0, _maskLen) : "";
			}
			content = AdjustContentLen(content);
			// Without literals, the content is returned as is when blanks are saved, or with blank
			// positions removed otherwise.
			if (!_saveLiterals)
			{
				if (_saveBlanks)
				{
					return content;
				}
				StringBuilder stb = new StringBuilder(content.Length);
				for (int i = 0; i < content.Length; i++)
				{
					if (content[i] != _storedEmptyChar)
					{
						stb.Append(content[i]);
					}
				}
				return stb.ToString();
			}
			int len = _maskLen;
			StringBuilder sb = new StringBuilder(_maskLen);
			int j = 0;
			for (int i = 0; i < len; i++)
			{
				if (_isLiteral[i])
				{
					sb.Append(_editMask[i]);
				}
				else
				{
					if (_saveBlanks || content[j] != _storedEmptyChar)
					{
						sb.Append(content[j]);
					}
					j++;
				}
			}
			string result = sb.ToString();
			NumberFormatInfo numberFormat = _holder.CultureInfo.NumberFormat;
			// With literals, every literal is kept and blanks only if SaveBlanks is on; for "(99)"
			// and content "1_" that gives "(1_)" or "(1)". A result equal to the culture's number
			// decimal separator is treated as empty.
			if (result == numberFormat.NumberDecimalSeparator)
			{
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Strips out literal characters and replaces blank positions with
		/// StoredEmptyChar (only when textContainsBlanks = False).
		/// </summary>
		/// <param name="text">Formatted content</param>
		/// <param name="textContainsLiterals">True - if the text contains literal characters</param>
		/// <param name="textContainsBlanks">True - if the text contains blank positions stored as StoredEmptyChar</param>
		/// <param name="blankCharacter">The character representing blank position in text</param>
		/// <returns>Unformatted content</returns>
		public string GetContent(string text, bool textContainsLiterals, bool textContainsBlanks, char blankCharacter)
		{
			// Dispatches on what the input contains. L1B1 (literals and blanks) maps by display
			// position, L1B0 (literals only) needs a search, L0B1 (blanks only) maps by editable
			// position, and L0B0 (neither) fits characters in order. Null or empty input yields
			// all blanks, and a mask without editable positions yields empty content.
			if (!IsAnyInputMaskedMode)
			{
				return text;
			}
			if (EditablePositionCount == 0)
			{
				return "";
			}
			int textLen = 0;
			if (text != null)
			{
				textLen = text.Length;
			}
			if (textLen == 0)
			{
				return new string(this._storedEmptyChar, EditablePositionCount);
			}
			if (textContainsLiterals)
			{
				if (textContainsBlanks)
				{
					return RetrieveContentL1B1(text, textLen, blankCharacter);
				}
				return RetrieveContentL1B0(text, textLen);
			}
			if (textContainsBlanks)
			{
				return RetrieveContentL0B1(text, textLen, blankCharacter);
			}
			return RetrieveContentL0B0(text, textLen);
		}

		/// <summary>
		/// Determines whether the text contained in the host control matches
		/// the edit mask.
		/// </summary>
		/// <returns>True when the text is valid (or no mask is applied)</returns>
		public bool IsValid()
		{
			// Always true without an active mask, and false for text already marked erroneous.
			if (!IsMaskedMode())
			{
				return true;
			}
			if (TextErroneous)
			{
				return false;
			}
			string text = _holder.Text;
			string content = null;
			if (IsAnyInputMaskedMode)
			{
				try
				{
					// For a per-position mask the text is parsed, then CheckRequiredPositions
					// requires every required position to be filled and may shift left-padded
					// input. On success the corrected content is written back to the holder.
					content = GetContent(text, true, !(GetShowLiterals() == LiteralDisplayMode.FreeFormatEntry), _promptChar);
				}
				catch (Exception)
				{
					return false;
				}
				// note: no check for readonly inputbox necessary -> validation may be performed and corrected text applied in any case
				content = CheckRequiredPositions(content);
				// Null means a required position is blank or left-padded input could not be
				// repacked.
				if (content != null)
				{
					SetText(GetDisplayText(content, false));
					return true;
				}
			}
			else
			{
				//C1 Regular expression mode, no input mask
				try
				{
					// A plain-regex mask accepts empty text, or text whose first regex match is
					// the whole text; a partial match or no match fails.
					if (text == "")
					{
						return true;
					}

					System.Text.RegularExpressions.Match m = _msRegexMask.Match(text);
					if (m.Success)
					{
						if (m.Value == text)
						{
							SetText(text);
							return true;
						}
						return false;
					}
				}
				catch (ArgumentException)
				{
					return false;
				}
			}
			return false;
		}

		private string AdjustContentLen(string content)
		{
			// Normalises content to exactly EditablePositionCount characters. Null becomes all
			// blanks, short content is padded at the end with StoredEmptyChar, and longer content
			// throws with a message naming the content and the mask.
			if (content == null)
			{
				return new string(_storedEmptyChar, EditablePositionCount);
			}
			int len = content.Length;
			if (len < EditablePositionCount)
			{
				return content + new string(_storedEmptyChar, EditablePositionCount - len);
			}
			if (len > EditablePositionCount)
			{
				throw new ApplicationException(string.Format(CultureInfo.CurrentCulture, Strings.ExceptionMessages.LongContentError,
					content, _maskString));
			}
			return content;
		}

		internal void Suppress(bool value)
		{
			Suppressed = value;
		}

		internal void UpdateContent()
		{
			// Recompiles the current mask by reassigning it, so culture separators and case data
			// are read again from the holder. The setter carries the displayed value over.
			if (!_initStage)
			{
				EditMask = _maskString;
			}
		}

		internal string GetParsingText(string content)
		{
			// Returns only the filled characters, in order, with literals and blanks removed.
			// Blanks are recognised by StoredEmptyChar in the text, which equals the prompt only
			// when both characters are the same (both default to '_'). For "(99)-99" showing
			// "(1_)-2_" it returns "12".
			if (!IsAnyInputMaskedMode)
			{
				return content;
			}
			if (EditablePositionCount == 0)
			{
				return "";
			}
			content = GetContent(content, true, !(GetShowLiterals() == LiteralDisplayMode.FreeFormatEntry), _storedEmptyChar);
			content = AdjustContentLen(content);
			StringBuilder sb = new StringBuilder(content.Length);
			for (int i = 0; i < content.Length; i++)
			{
				if (content[i] != _storedEmptyChar)
				{
					sb.Append(content[i]);
				}
			}
			return sb.ToString();
		}

		private string RetrieveContentL1B1(string text, int textLen, char blankCharacter)
		{
			// Text with literals and blanks aligns with display positions one to one. Each
			// editable position holds either the blank character or a character that matches its
			// placeholder after case conversion; literal positions are not checked. Positions
			// beyond shorter text are blank, and text longer than the mask throws.
			if (textLen > _maskLen)
			{
				MaskException(text);
			}
			char[] result = new char[EditablePositionCount];
			int k = 0;
			for (int j = 0; j < textLen; j++)
			{
				if (!_isLiteral[j])
				{
					char c = text[j];
					if (c == blankCharacter)
					{
						result[k] = _storedEmptyChar;
					}
					else
					{
						c = ConvertCase(c, _charCase[j]);
						if (!MatchChar(c, _specIndex[j]))
						{
							MaskException(text);
						}
						result[k] = c;
					}
					k++;
				}
			}
			for (; k < EditablePositionCount; k++)
			{
				result[k] = _storedEmptyChar;
			}
			return new string(result);
		}

		/// <summary>
		/// Aligns text that has literals but omits blanks with a depth-first search that
		/// backtracks. Each character must land after the previous one's mask position, may skip
		/// only optional placeholders to get there, and must match a placeholder or equal a literal
		/// (ignoring case unless CaseSensitive). For "(99)" and text "(1)", '1' goes to position 1
		/// and ')' skips the optional position 2, giving content "1_".
		/// </summary>
		private string RetrieveContentL1B0(string text, int textLen)
		{
			if (textLen > _maskLen)
			{
				MaskException(text);
			}
			// Per text character: testPos caches whether it fits each mask position (0 unknown, 1
			// fits, -1 not), bestPos lists its candidate positions and posCount their number. test
			// is the candidate index being tried, with -1 meaning not yet computed, and best is
			// the chosen mask position.
			int[][] testPos = new int[textLen][];
			int[][] bestPos = new int[textLen][];
			int[] posCount = new int[textLen];
			int[] test = new int[textLen];
			int[] best = new int[textLen];
			for (int i = 0; i < textLen; i++)
			{
				testPos[i] = new int[_maskLen];
				bestPos[i] = new int[_maskLen];
				test[i] = -1;
			}
			string upCaseText = null;
			bool calcUpCaseText = !CaseSensitive;
			if (calcUpCaseText)
			{
				upCaseText = _textInfo.ToUpper(text);
			}
			int pI = 0;
			while (true)
			{
				// Candidates are computed once per visit. The cache in testPos stays valid across
				// backtracking because a fit depends only on the character and the position.
				if (test[pI] == -1)
				{
					char c = text[pI];
					posCount[pI] = 0;
					// The scan starts right after the previous character's chosen position.
					int mI = pI > 0 ? best[pI - 1] + 1 : 0;
					for (; mI < _maskLen; mI++)
					{
						int m = testPos[pI][mI];
						if (m == 0)
						{
							m = !_isLiteral[mI] ?
								(MatchChar(ConvertCase(c, _charCase[mI]), _specIndex[mI]) ? 1 : -1) :
								(c == _editMask[mI] || calcUpCaseText && upCaseText[pI] == _upCaseMask[mI] ? 1 : -1);
							testPos[pI][mI] = m;
						}
						if (m > 0)
						{
							AddTestPos(posCount, bestPos, pI, mI);
						}
						// Literals and required placeholders cannot be skipped, so the scan ends
						// at the first one whether or not it matched.
						if (!_isOptional[mI]) break;
					}
				}
				// Tries the next candidate. When they are exhausted, the search backs up to the
				// previous character; exhausting the first character means no alignment exists and
				// MaskException throws.
				test[pI]++;
				if (test[pI] == posCount[pI])
				{
					if (pI == 0)
					{
						MaskException(text);
					}
					test[pI] = -1;
					pI--;
					continue;
				}
				best[pI] = bestPos[pI][test[pI]];
				pI++;
				if (pI == textLen)
				{
					break;
				}
			}
			// Builds content from the chosen positions: matched placeholders get the
			// case-converted character, and unmatched placeholders get StoredEmptyChar.
			int tI = 0;
			int j = 0;
			char[] result = new char[EditablePositionCount];
			for (int i = 0; i < _maskLen; i++)
			{
				if (tI < textLen && best[tI] == i)
				{
					if (!_isLiteral[i])
					{
						result[j++] = ConvertCase(text[tI], _charCase[i]);
					}
					tI++;
				}
				else if (!_isLiteral[i])
				{
					result[j++] = _storedEmptyChar;
				}
			}
			return new string(result);
		}

		/// <summary>
		/// Appends a candidate mask position for a text character. When the candidate is a
		/// left-padded placeholder directly after another left-padded placeholder already listed,
		/// it is inserted before that one. A run of left-padded positions is therefore tried
		/// rightmost first: for "!999" and text "5" the candidates are [2, 1, 0] and the content
		/// becomes "__5".
		/// </summary>
		private void AddTestPos(int[] posCount, int[][] testPos, int pI, int maskPos)
		{
			int k = posCount[pI];
			posCount[pI]++;
			if (k > 0 && !_isLiteral[maskPos] && _isLeftPadded[maskPos])
			{
				int maskPosLP = maskPos - 1;
				if (!_isLiteral[maskPosLP] && _isLeftPadded[maskPosLP])
				{
					for (int n = k - 1; n >= 0; n--)
					{
						if (testPos[pI][n] == maskPosLP)
						{
							for (int o = k; o > n; o--)
							{
								testPos[pI][o] = testPos[pI][o - 1];
							}
							k = n;
							break;
						}
					}
				}
			}
			testPos[pI][k] = maskPos;
		}

		private string RetrieveContentL0B1(string text, int textLen, char blankCharacter)
		{
			// Text with blanks but without literals maps one character per editable position in
			// order. The display positions are walked to find each placeholder's kind and case;
			// for "(99)", text "1_" yields "1_". Text longer than the editable count throws.
			if (textLen > EditablePositionCount)
			{
				MaskException(text);
			}
			char[] result = new char[EditablePositionCount];
			int j = 0;
			int i = 0;
			while (i < textLen)
			{
				if (!_isLiteral[j])
				{
					char c = text[i];
					if (c == blankCharacter)
					{
						result[i] = _storedEmptyChar;
					}
					else
					{
						c = ConvertCase(c, _charCase[j]);
						if (!MatchChar(c, _specIndex[j]))
						{
							MaskException(text);
						}
						result[i] = c;
					}
					i++;
				}
				j++;
			}
			for (; i < EditablePositionCount; i++)
			{
				result[i] = _storedEmptyChar;
			}
			return new string(result);
		}

		/// <summary>
		/// Fits raw characters, with no literals or blanks, onto editable positions from left to
		/// right. A character that fits the current position is placed there; otherwise the
		/// position is blanked and an optional one passes the same character on. If a required
		/// first position rejects the character the scan stops, and any characters left unused
		/// throw.
		/// </summary>
		private string RetrieveContentL0B0(string text, int textLen)
		{
			char[] result = new char[EditablePositionCount];
			char[] resOrgText = new char[EditablePositionCount];
			char[] resultNew = new char[EditablePositionCount];
			char[] resOrgTextNew = new char[EditablePositionCount];
			// When a required position rejects its character, the content is flagged for
			// reshuffling. Before the next position is filled, TryShiftL0B0 repacks the earlier
			// characters rightwards onto a copy. For mask "90L" and text "5A", '5' first lands on
			// the optional '9', then moves to the required '0', giving "_5A".
			bool shiftedContent = false;
			int k = 0;
			for (int j = 0; j < EditablePositionCount; j++)
			{
				if (k < textLen)
				{
					// A failed repack leaves this position blank and keeps the flag, so the repack
					// is tried again at the next position.
					if (shiftedContent)
					{
						Array.Copy(result, 0, resultNew, 0, j);
						Array.Copy(resOrgText, 0, resOrgTextNew, 0, j);
						if (!TryShiftL0B0(resultNew, resOrgTextNew, j - 1))
						{
							result[j] = _storedEmptyChar;
							resOrgText[j] = _storedEmptyChar;
							continue;
						}
						(resultNew, result) = (result, resultNew);
						(resOrgTextNew, resOrgText) = (resOrgText, resOrgTextNew);
						shiftedContent = false;
					}
					char c = ConvertCase(text[k], _charCase[_positions[j]]);
					if (MatchChar(c, _specIndex[_positions[j]]))
					{
						result[j] = c;
						resOrgText[j] = text[k];
						k++;
					}
					else
					{
						result[j] = _storedEmptyChar;
						resOrgText[j] = _storedEmptyChar;
						// resOrgText keeps the unconverted characters so a repack can re-apply a
						// different position's case conversion.
						if (!_isOptional[_positions[j]])
						{
							if (j == 0)
							{
								break;
							}
							shiftedContent = true;
						}
					}
				}
				else
				{
					result[j] = _storedEmptyChar;
					resOrgText[j] = _storedEmptyChar;
				}
			}
			// Characters left over mean the text does not fit the mask.
			if (k < textLen)
			{
				MaskException(text);
			}
			// Finally moves characters placed on optional left-padded positions as far right as
			// their padded run allows.
			AdjustLeftPadded(result, resOrgText);
			return new string(result);
		}

		/// <summary>
		/// Repacks the characters in positions 0 to j rightwards, scanning from the right and
		/// matching original characters against positions. An optional position that rejects the
		/// current character is blanked. When a required position cannot be filled, the latest
		/// placement on an optional position is undone via the padI/padK stack and the scan resumes
		/// with that position blank. Returns false when the stack is empty.
		/// </summary>
		private bool TryShiftL0B0(char[] arr, char[] arrOrg, int j)
		{
			int i = j - 1;
			int k = j;
			int[] padI = new int[j];
			int[] padK = new int[j];
			int padCount = 0;
			while (k >= 0)
			{
				while (i >= 0 && arrOrg[i] == _storedEmptyChar)
				{
					i--;
				}
				// Characters are used up, so the remaining positions must all be optional;
				// otherwise the scan backtracks or fails.
				if (i < 0)
				{
					while (k >= 0 && _isOptional[_positions[k]])
					{
						arr[k] = _storedEmptyChar;
						arrOrg[k] = _storedEmptyChar;
						k--;
					}
					if (k < 0)
					{
						break;//success
					}
					if (padCount > 0)
					{
						padCount--;
						i = padI[padCount];
						k = padK[padCount];
						arr[k] = _storedEmptyChar;
						arrOrg[k] = _storedEmptyChar;
						k--;
					}
					else
					{
						return false;
					}
				}
				char c = ConvertCase(arrOrg[i], _charCase[_positions[k]]);
				if (MatchChar(c, _specIndex[_positions[k]]))
				{
					arr[k] = c;
					arrOrg[k] = arrOrg[i];
					// Placements on optional positions are recorded as backtrack points, since
					// such a position can be given up to move the character further left.
					if (_isOptional[_positions[k]])
					{
						padI[padCount] = i;
						padK[padCount] = k;
						padCount++;
					}
					i--;
				}
				else if (_isOptional[_positions[k]])
				{
					arr[k] = _storedEmptyChar;
				}
				else if (padCount > 0)
				{
					padCount--;
					i = padI[padCount];
					k = padK[padCount];
					arr[k] = _storedEmptyChar;
					arrOrg[k] = _storedEmptyChar;
				}
				else
				{
					return false;
				}
				k--;
			}
			return true;
		}

		/// <summary>
		/// Moves each filled optional left-padded character right across the directly adjacent
		/// blank left-padded positions that also accept it, landing on the last of them. For "!999"
		/// holding "5__" the result is "__5". Scanning from the right lets "55_" become "_55",
		/// because the rightmost character moves first and frees room.
		/// </summary>
		private void AdjustLeftPadded(char[] arr, char[] arrOrg)
		{
			for (int i = EditablePositionCount - 2; i >= 0; i--)
			{
				if (arr[i] != _storedEmptyChar && _isOptional[_positions[i]] && _isLeftPadded[_positions[i]])
				{
					int j = i + 1;
					for (; j < EditablePositionCount; j++)
					{
						if (_positions[j] - 1 != _positions[j - 1] || arr[j] != _storedEmptyChar || !_isLeftPadded[_positions[j]])
						{
							break;
						}
						if (!MatchChar(ConvertCase(arrOrg[i], _charCase[_positions[j]]), _specIndex[_positions[j]]))
						{
							break;
						}
					}
					j--;
					if (j > i)
					{
						arr[j] = arr[i];
						arr[i] = this._storedEmptyChar;
					}
				}
			}
		}

		/// <summary>
		/// Returns null if a required editable position is blank. Each run of consecutive
		/// left-padded positions that starts at an optional one is handed to TryShiftFromCheck for
		/// right alignment, and a failed repack also returns null. Otherwise the possibly adjusted
		/// content is returned; for "!999", content "5__" becomes "__5".
		/// </summary>
		internal string CheckRequiredPositions(string content)
		{
			char[] charDisplayArr = content.ToCharArray();
			for (int i = 0; i < EditablePositionCount; i++)
			{
				if (!_isOptional[_positions[i]])
				{
					if (content[i] == _storedEmptyChar)
					{
						return null;
					}
				}
				else if (_isLeftPadded[_positions[i]])
				{
					// The run extends while positions are adjacent in the display and left-padded,
					// whether optional or not; the run is then skipped as a whole.
					int j = i + 1;
					for (; j < EditablePositionCount; j++)
					{
						if (_positions[j] - 1 != _positions[j - 1] || !_isLeftPadded[_positions[j]])
						{
							break;
						}
					}
					j--;
					if (i < j)
					{
						if (!TryShiftFromCheck(charDisplayArr, content, i, j))
						{
							return null;
						}
						i = j;
					}
				}
			}
			return new string(charDisplayArr);
		}

		/// <summary>
		/// Same right-to-left repack with backtracking as TryShiftL0B0, restricted to editable
		/// positions i through j. It reads characters from the unmodified content and writes into
		/// arr; the backtrack stack is sized to the run length.
		/// </summary>
		private bool TryShiftFromCheck(char[] arr, string content, int i, int j)
		{
			// try to shift input when there exist leftpanded positions and field is not filled.
			int k = j;
			int m = j;
			int[] padK = new int[j - i + 1];
			int[] padM = new int[j - i + 1];
			int padCount = 0;
			while (m >= i)
			{
				while (k >= i && content[k] == _storedEmptyChar)
				{
					k--;
				}
				if (k < i)
				{
					while (m >= i && _isOptional[_positions[m]])
					{
						arr[m] = _storedEmptyChar;
						m--;
					}
					if (m < i)
					{
						break;//success
					}
					if (padCount > 0)
					{
						padCount--;
						k = padK[padCount];
						m = padM[padCount];
						arr[m] = _storedEmptyChar;
						m--;
					}
					else
					{
						return false;
					}
				}
				char c = ConvertCase(content[k], _charCase[_positions[m]]);
				if (MatchChar(c, _specIndex[_positions[m]]))
				{
					arr[m] = c;
					if (_isOptional[_positions[m]])
					{
						padK[padCount] = k;
						padM[padCount] = m;
						padCount++;
					}
					k--;
				}
				else if (_isOptional[_positions[m]])
				{
					arr[m] = _storedEmptyChar;
				}
				else if (padCount > 0)
				{
					padCount--;
					k = padK[padCount];
					m = padM[padCount];
					arr[m] = _storedEmptyChar;
				}
				else
				{
					return false;
				}
				m--;
			}
			return true;
		}

		/// <summary>
		/// Scans display positions below textLen once, relative to the selection. _prevPlace is the
		/// last editable position before it, _firstPlace and _maskPlaceCount cover those inside,
		/// _nextPlace is the second one inside or else the first after, and _nextBeyond is the
		/// first after. A group is a run of editable positions between literals, and the tab places
		/// are the starts of the neighbouring groups. Example: "(99)-99" showing "(12)-34", caret
		/// at 2: prev 1, next and beyond 2, prev tab -1, next tab 5.
		/// </summary>
		private void FillSelectionInfo(int textLen)
		{
			_selStart = _holder.SelectionStart;
			_selLen = _holder.SelectionLength;
			_maskPlaceCount = 0;
			_prevPlace = -1;
			_firstPlace = -1;
			_nextPlace = -1;
			_nextBeyond = -1;
			_prevTabPlace = -1;
			_nextTabPlace = -1;
			bool literals = true;
			bool prevTabPlaceSet = false;
			bool nextTabPlaceSet = false;
			int prevTab = -1;
			int curTab = -1;
			int i = 0;
			for (; i < textLen; i++)
			{
				if (!_isLiteral[i])
				{
					if (literals)
					{
						literals = false;
						curTab = i;
						if (i > _selStart && !nextTabPlaceSet)
						{
							_nextTabPlace = i;
							nextTabPlaceSet = true;
						}
					}
					if (i < _selStart)
					{
						_prevPlace = i;
						continue;
					}
					if (!prevTabPlaceSet)
					{
						_prevTabPlace = prevTab;
						prevTabPlaceSet = true;
					}
					if (i < _selStart + _selLen)
					{
						if (_firstPlace == -1)
						{
							_firstPlace = i;
						}
						else if (_nextPlace == -1)
						{
							_nextPlace = i;
						}
						_maskPlaceCount++;
						continue;
					}
					if ((_selLen == 0) && !nextTabPlaceSet && _selStart <= curTab)
					{
						_nextTabPlace = curTab;
						nextTabPlaceSet = true;
					}
					if (_nextPlace == -1)
					{
						_nextPlace = i;
					}
					if (_nextBeyond != -1)
					{
						break;
					}
					_nextBeyond = i;
					break;
				}//if (!_isLiteral[i])
				if (!literals)
				{
					literals = true;
					prevTab = curTab;
				}
			}//for i++
			// If no editable position at or after the caret was reached, the Shift+Tab target is
			// the start of the last group seen when the caret is at the end of the mask or on a
			// literal, and otherwise the group before it.
			if (!prevTabPlaceSet)
			{
				if (_selStart == _maskLen || _isLiteral[_selStart])
				{
					_prevTabPlace = curTab;
				}
				else
				{
					_prevTabPlace = prevTab;
				}
			}
			// The next group can lie past the displayed text, so the scan continues through the
			// rest of the mask.
			if (!nextTabPlaceSet)
			{
				for (; i < _maskLen; i++)
				{
					if (_isLiteral[i])
					{
						literals = true;
					}
					else if (literals)
					{
						if (i != _selStart)
						{
							_nextTabPlace = i;
							break;
						}
						literals = false;
					}
				}
			}
		}

		/// <summary>
		/// Handles navigation and deletion keys for the active mask, marking handled keys so the
		/// host does not apply its own behaviour. Free-format mode, Ctrl or Alt combinations, and
		/// Shift with any key but Tab are left to the host.
		/// </summary>
		internal void OnKeyDown(KeyEventArgs e)
		{
			if (!IsMaskedMode())
			{
				return;
			}
			// Erroneous text is replaced by the empty rendering before any key is processed.
			if (TextErroneous)
			{
				ResetContent();
			}
			Keys key = e.KeyCode;
			if ((GetShowLiterals() == LiteralDisplayMode.FreeFormatEntry)
				|| ((e.Modifiers & (Keys.Control | Keys.Alt)) != 0) ||
				(((e.Modifiers & Keys.Shift) == Keys.Shift) && key != Keys.Tab))
			{
				return;
			}
			switch (key)
			{
				case Keys.Back:		// handle regular controls (backspace, shift+tab)
				case Keys.Tab:
				case Keys.Enter:
				case Keys.Prior:
				case Keys.Next:
				case Keys.End:
				case Keys.Home:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.Delete:
					string text = _holder.Text;
					int textLen = text.Length;
					// On empty text, Tab leaves the control (backwards with Shift). Other keys
					// first render the empty mask, except in WhenNextStarted, where empty text is
					// already its empty rendering.
					if (textLen == 0)
					{
						if (key == Keys.Tab)
						{
							if ((e.Modifiers & Keys.Shift) == 0)
							{
								_holder.TabToNextControl(true, true);
							}
							else
							{
								_holder.TabToNextControl(false, true);
							}
							e.Handled = true;
							break;
						}
						else if (GetShowLiterals() != LiteralDisplayMode.WhenNextStarted)
						{
							ResetContent();
							_holder.Select(0, 0);
							text = _holder.Text;
							textLen = text.Length;
							e.Handled = true;
						}
					}
					// In the partial-display modes, End with the caret at the end of the text
					// completes the display to the full mask with prompts. The key is not marked
					// handled, so the host still moves the caret.
					if (key == Keys.End)
					{
						if (textLen < _maskLen && (GetShowLiterals() == LiteralDisplayMode.WhenPrevFilled ||
							GetShowLiterals() == LiteralDisplayMode.WhenNextStarted))
						{
							_selStart = _holder.SelectionStart;
							if (_selStart == textLen)
							{
								StringBuilder sb = new StringBuilder(text, _maskLen);
								while (textLen < _maskLen)
								{
									if (_isLiteral[textLen])
									{
										sb.Append(_editMask[textLen]);
									}
									else
									{
										sb.Append(_promptChar);
									}
									textLen++;
								}
								SetText(sb.ToString());
							}
						}
						break;
					}
					// Home, Up, Down, PageUp and PageDown are left entirely to the host.
					if (key == Keys.Home || key == Keys.End ||
							key == Keys.Up || key == Keys.Down ||
							key == Keys.PageUp || key == Keys.PageDown)
					{
						break;
					}
					// Selection positions are computed against the current text before arrows,
					// deletion and Tab are handled.
					FillSelectionInfo(textLen);
					// Left selects the previous editable position or moves to the start. Right
					// selects the next editable position, or the first one beyond a multi-position
					// selection, or moves to the end of the text.
					if (key == Keys.Left || key == Keys.Right)
					{
						// arrows
						if (key == Keys.Left)
						{
							if (_prevPlace != -1)
							{
								_holder.Select(_prevPlace, 1);
							}
							else
							{
								_holder.Select(0, 0);
							}
						}
						else if (_selStart < textLen)
						{
							// key == Keys.Right
							if (_selLen > 1 && _maskPlaceCount > 0)
							{
								if (_nextBeyond != -1)
								{
									_holder.Select(_nextBeyond, 1);
								}
								else
								{
									_holder.Select(textLen, 0);
								}
							}
							else
							{
								if (_nextPlace != -1)
								{
									_holder.Select(_nextPlace, 1);
								}
								else
								{
									_holder.Select(textLen, 0);
								}
							}
						}
						else if (textLen < this._maskLen && (GetShowLiterals() == LiteralDisplayMode.WhenPrevFilled ||
								GetShowLiterals() == LiteralDisplayMode.WhenNextStarted))
						{
							// Right at the end of partially displayed text extends it by one
							// position. WhenPrevFilled adds a prompt and then the literals after
							// it; WhenNextStarted adds the leading literals and a prompt, plus
							// trailing literals if only literals remain. For "(99)-99", "(12)-"
							// becomes "(12)-_" with the caret after the prompt.
							StringBuilder sb = new StringBuilder(text, _maskLen);
							if (GetShowLiterals() == LiteralDisplayMode.WhenPrevFilled)
							{
								sb.Append(this._promptChar);
								textLen++;
								while (textLen < _maskLen)
								{
									if (!_isLiteral[textLen])
									{
										break;
									}
									sb.Append(_editMask[textLen]);
									textLen++;
								}
							}
							else
							{
								while (textLen < _maskLen)
								{
									if (!_isLiteral[textLen])
									{
										break;
									}
									sb.Append(_editMask[textLen]);
									textLen++;
								}
								sb.Append(this._promptChar);
								textLen++;
								if (textLen < _maskLen)
								{
									int nextLiteralPos = textLen;
									while (nextLiteralPos < _maskLen)
									{
										if (!_isLiteral[nextLiteralPos])
										{
											break;
										}
										nextLiteralPos++;
									}
									if (nextLiteralPos == _maskLen)
									{
										sb.Append(_editMask, textLen, nextLiteralPos - textLen);
										textLen = nextLiteralPos;
									}
								}
							}
							SetText(sb.ToString());
							_holder.Select(textLen, 0);
						}
					}
					else if (key == Keys.Delete || key == Keys.Back)
					{
						// With the whole text selected, Delete empties the text and Backspace
						// renders the empty mask.
						if (_selLen == textLen)
						{
							if (key == Keys.Delete)
							{
								SetText("");
							}
							else
							{
								ResetContent();
							}
						}
						else if ((_selStart + _selLen == textLen) && 
							(GetShowLiterals() == LiteralDisplayMode.WhenNextStarted ||
							GetShowLiterals() == LiteralDisplayMode.WhenPrevFilled) && 
							((key == Keys.Delete && _maskPlaceCount > 0) ||
							(key == Keys.Back && ((_selLen == 0 && _prevPlace != -1) || _maskPlaceCount > 1))))
						{
							// A selection reaching the end of partially displayed text truncates
							// instead of blanking, and Backspace without a selection deletes the
							// previous editable position. For "(99)-99" showing "(12)-3",
							// Backspace gives "(12)-" in WhenPrevFilled but "(12" in
							// WhenNextStarted, which also drops the literals before the deleted
							// position.
							int charDeletionPos = _selStart;
							if (_selLen == 0)
							{
								charDeletionPos = _prevPlace;
							}
							if (GetShowLiterals() == LiteralDisplayMode.WhenNextStarted)
							{
								charDeletionPos--;
								while (charDeletionPos >= 0 && _isLiteral[charDeletionPos])
								{
									charDeletionPos--;
								}
								charDeletionPos++;
							}
							else
							{
								while (charDeletionPos < textLen)
								{
									if (!_isLiteral[charDeletionPos])
									{
										break;
									}
									charDeletionPos++;
								}
							}
							SetText(text.Substring(0, charDeletionPos));
							_holder.Select(charDeletionPos, 0);
						}
						else if (_maskPlaceCount > 1 || 
							(key == Keys.Delete && _maskPlaceCount == 1 && text[_selStart] != _promptChar))
						{
							// A selection covering several editable positions, or Delete on a
							// single filled one, turns the selected editable positions into
							// prompts and selects the first. Later characters are not shifted.
							char[] charDisplayArr = text.ToCharArray();
							for (int i = _firstPlace; i < _selStart + _selLen; i++)
							{
								if (!_isLiteral[i])
								{
									charDisplayArr[i] = this._promptChar;
								}
							}
							SetText(new string(charDisplayArr));
							_holder.Select(_firstPlace, 1);
						}
						else if (key == Keys.Back && _prevPlace != -1)
						{
							char[] charDisplayArr = text.ToCharArray();
							charDisplayArr[_prevPlace] = _promptChar;
							SetText(new string(charDisplayArr));
							_holder.Select(_prevPlace, 1);
						}
						else if (key == Keys.Delete && _nextPlace != -1)
						{
							char[] charDisplayArr = text.ToCharArray();
							charDisplayArr[_nextPlace] = _promptChar;
							SetText(new string(charDisplayArr));
							_holder.Select(_nextPlace, 1);
						}
					}
					else if (key == Keys.Tab)
					{
						// Tab moves to the start of the next group, padding a partial display with
						// literals and prompts up to it. With no further group, a caret short of
						// the end goes to the end of the mask and one already there leaves the
						// control. Shift+Tab selects the previous group's start or leaves the
						// control backwards.
						if ((e.Modifiers & Keys.Shift) == 0)
						{
							if (_nextTabPlace == -1 && _selStart < _maskLen)
							{
								_nextTabPlace = _maskLen;
							}
							if (_nextTabPlace == -1)
							{
								_holder.TabToNextControl(true, true);
							}
							else
							{
								if (_nextTabPlace > textLen)
								{
									StringBuilder sb = new StringBuilder(text, _maskLen);
									while (textLen < _nextTabPlace)
									{
										if (_isLiteral[textLen])
										{
											sb.Append(_editMask[textLen]);
										}
										else
										{
											sb.Append(_promptChar);
										}
										textLen++;
									}
									SetText(sb.ToString());
								}
								_holder.Select(_nextTabPlace, _nextTabPlace < textLen ? 1 : 0);
							}
						}
						else if (_prevTabPlace != -1)
						{
							_holder.Select(_prevTabPlace, 1);
						}
						else
						{
							_holder.TabToNextControl(false, true);
						}
					}
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Repacks already-typed characters when a typed character jumps past a required position.
		/// Positions j through i form the left-padded run ending at i; characters before firstPos
		/// are packed into the builder right-aligned, with prompts counting as empty. It uses the
		/// same backtracking as TryShiftL0B0, but on display positions.
		/// </summary>
		private bool TryShiftPrevious(string text, int textLen, int firstPos, StringBuilder sb, int i)
		{
			int j = i;
			for (; j >= 0 && _isLeftPadded[j]; j--);
			j++;
			// Returns false unless position i lies in a left-padded run that starts before
			// firstPos.
			if (j < firstPos)
			{
				// try to shift input when there exist leftpanded positions and field is not filled.
				int k = firstPos - 1;
				int l = i;
				int[] padK = new int[i - j];
				int[] padM = new int[i - j];
				int padCount = 0;
				while (l >= j)
				{
					while (k >= j && text[k] == _promptChar)
					{
						k--;
					}
					if (k < j)
					{
						while (l >= j && _isOptional[l])
						{
							sb[l] = _promptChar;
							l--;
						}
						if (l < j)
						{
							break;//success
						}
						if (padCount > 0)
						{
							padCount--;
							k = padK[padCount];
							l = padM[padCount];
							sb[l] = _promptChar;
							l--;
						}
						else
						{
							return false;
						}
					}
					char c = ConvertCase(text[k], _charCase[l]);
					if (MatchChar(c, _specIndex[l]))
					{
						sb[l] = c;
						if (_isOptional[l])
						{
							padK[padCount] = k;
							padM[padCount] = l;
							padCount++;
						}
						k--;
					}
					else if (_isOptional[l])
					{
						sb[l] = _promptChar;
					}
					else if (padCount > 0)
					{
						padCount--;
						k = padK[padCount];
						l = padM[padCount];
						sb[l] = _promptChar;
					}
					else
					{
						return false;
					}
					l--;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called when a typed character does not fit the position at firstPos and skipping is
		/// allowed. Moving forward, each position is blanked with a prompt until a placeholder
		/// accepts the character or a literal equal to it is reached. Whitespace literals are
		/// passed over; other non-matching literals stop the search. For "(1_)-__", typing ')' at
		/// position 2 blanks it and selects position 5.
		/// </summary>
		private bool LookForFurtherChar(string text, int textLen, char keyChar, int firstPos)
		{
			StringBuilder sb = new StringBuilder(text, _maskLen);
			// Once a required position has been skipped, a jump succeeds only if TryShiftPrevious
			// can refill the skipped required positions from the characters already typed.
			bool fixedPos = !_isOptional[firstPos];
			if (firstPos < textLen)
			{
				sb[firstPos] = _promptChar;
			}
			else
			{
				sb.Append(_promptChar);
			}
			bool success = false;
			int i = firstPos + 1;
			for (; i < _maskLen; i++)
			{
				// A literal ends the search. On a match the caret moves past the run of literals,
				// and literals beyond the current text are appended.
				if (_isLiteral[i])
				{
					if (fixedPos && !TryShiftPrevious(text, textLen, firstPos, sb, i - 1))
					{
						return false;
					}
					bool cl = false;
					do
					{
						if (!cl)
						{
							if ((keyChar == _editMask[i]) ||
								(!CaseSensitive && _textInfo.ToUpper(keyChar) == _upCaseMask[i]))
							{
								cl = true;
							}
							else if (!char.IsWhiteSpace(_editMask[i]))
							{
								break;
							}
						}
						if (i >= textLen)
						{
							sb.Append(_editMask[i]);
						}
						i++;
					} while (i < _maskLen && _isLiteral[i]);
					if (!cl)
					{
						return false;
					}
					SetText(sb.ToString());
					textLen = sb.Length;
					if (i < textLen)
					{
						_holder.Select(i, 1);
					}
					else
					{
						_holder.Select(textLen, 0);
					}
					success = true;
					break;
				}
				char c = ConvertCase(keyChar, _charCase[i]);
				if (MatchChar(c, _specIndex[i]))
				{
					if (!fixedPos || TryShiftPrevious(text, textLen, firstPos, sb, i - 1))
					{
						if (i < textLen)
						{
							sb[i] = c;
						}
						else
						{
							sb.Append(c);
						}
						_nextPlace = -1;
						i++;
						for (int j = i; j < _maskLen; j++)
						{
							if (!_isLiteral[j])
							{
								_nextPlace = j;
								break;
							}
						}
						// After placement the next editable position is selected. With none left,
						// trailing literals are appended and the caret goes to the end. Past the
						// end of partial text, WhenPrevFilled appends literals up to the next
						// position, while WhenNextStarted leaves the caret right after the
						// character.
						if (_nextPlace == -1)
						{
							_selStart = _maskLen;
							_selLen = 0;
							if (i >= textLen)
							{
								sb.Append(_editMask, i, _maskLen - i);
							}
						}
						else if (_nextPlace < textLen)
						{
							_selStart = _nextPlace;
							_selLen = 1;
						}
						else if (GetShowLiterals() == LiteralDisplayMode.WhenPrevFilled)
						{
							_selStart = _nextPlace;
							_selLen = 0;
							sb.Append(_editMask, i, _nextPlace - i);
						}
						else if (GetShowLiterals() == LiteralDisplayMode.WhenNextStarted)
						{
							_selStart = i;
							_selLen = 0;
						}
						SetText(sb.ToString());
						_holder.Select(_selStart, _selLen);
						success = true;
						break;
					}
				}
				// A placeholder that rejected the character is blanked. Skipping a required one
				// makes any later success depend on shifting.
				if (!_isOptional[i])
				{
					fixedPos = true;
				}
				if (i < textLen)
				{
					sb[i] = _promptChar;
				}
				else
				{
					sb.Append(_promptChar);
				}
			}
			// A successful jump that ends at the end of the mask may auto-tab, deferred while an
			// IME composition is open.
			if (success && i == _maskLen && AutoTabWhenFilled)
			{
				if (!ImeComposition)
				{
					_holder.TabToNextControl(true, false);
				}
				else
				{
					_tabAfterImeComposition = true;
				}
			}
			return success;
		}

		internal void OnKeyPress(KeyPressEventArgs e)
		{
			if (!IsMaskedMode() || (GetShowLiterals() == LiteralDisplayMode.FreeFormatEntry))
			{
				return;
			}
			// The event is always marked handled, so the host never inserts characters itself;
			// control characters are then dropped.
			e.Handled = true;
			if (e.KeyChar < ' ')
			{
				return;
			}
			string text = _holder.Text;
			int textLen = text.Length;
			FillSelectionInfo(textLen);
			// Typing over the whole text starts from the empty rendering, with the first editable
			// position selected in ShowAlways mode.
			if (_selStart == 0 && _selLen == textLen)
			{
				ResetContent();
				text = _holder.Text;
				textLen = text.Length;
				if (GetShowLiterals() == LiteralDisplayMode.ShowAlways)
				{
					for (int i = 0; i < textLen; i++)
					{
						if (!_isLiteral[i])
						{
							_holder.Select(i, 1);
							break;
						}
					}
				}
				FillSelectionInfo(textLen);
			}
			// With only a caret inside the text, or a full-length text, the next editable position
			// is selected so typing overwrites it. At the end of a full mask the key is dropped.
			if (_selLen == 0)
			{
				if (textLen == _maskLen || _selStart < textLen)
				{
					if (_nextPlace != -1)
					{
						_holder.Select(_nextPlace, 1);
					}
					else
					{
						_holder.Select(textLen, 0);
						if (textLen == _maskLen)
						{
							return;
						}
					}
					FillSelectionInfo(textLen);
				}
			}
			// A selection without editable positions only moves the selection to the next one; the
			// key is still consumed.
			if (_selLen > 0)
			{
				if (_maskPlaceCount == 0)
				{
					if (_nextPlace != -1)
					{
						_holder.Select(_nextPlace, 1);
					}
					else
					{
						_holder.Select(textLen, 0);
					}
				}
				else
				{
					// The character is converted to the position's case and checked. A mismatch
					// tries a forward jump when SkipOptional is on and raises the holder's
					// invalid-input notification whether or not the jump succeeded.
					char c = ConvertCase(e.KeyChar, _charCase[_firstPlace]);
					if (!MatchChar(c, _specIndex[_firstPlace]))
					{
						if (SkipOptional)
						{
							LookForFurtherChar(text, textLen, e.KeyChar, _firstPlace);
						}
						_holder.RaiseInvalidInput();
					}
					else
					{
						// A match replaces the first selected editable position, turns the other
						// selected editable positions into prompts and selects the next one.
						// Filling the last position of a full-length text may auto-tab.
						char[] charDisplayArr = text.ToCharArray();
						charDisplayArr[_firstPlace] = c;
						if (_maskPlaceCount > 1)
						{
							for (int i = _firstPlace + 1; i < _selStart + _selLen; i++)
							{
								if (!_isLiteral[i])
								{
									charDisplayArr[i] = this._promptChar;
								}
							}
						}
						SetText(new string(charDisplayArr));
						if (_nextPlace != -1)
						{
							_holder.Select(_nextPlace, 1);
						}
						else
						{
							_holder.Select(textLen, 0);
							if (textLen == _maskLen && AutoTabWhenFilled)
							{
								if (!ImeComposition)
								{
									_holder.TabToNextControl(true, false);
								}
								else
								{
									_tabAfterImeComposition = true;
								}
							}
						}
					}
				}
			}
			else if (GetShowLiterals() == LiteralDisplayMode.WhenPrevFilled ||
				GetShowLiterals() == LiteralDisplayMode.WhenNextStarted)
			{
				// Caret at the end of partially displayed text. WhenPrevFilled treats position
				// textLen as the one being typed and appends the character plus the literals after
				// it. WhenNextStarted first appends the literals before the next editable
				// position, then the character, plus trailing literals when no editable position
				// remains.
				StringBuilder sb = null;
				bool changed = false;
				if (GetShowLiterals() == LiteralDisplayMode.WhenPrevFilled)
				{
					char c = ConvertCase(e.KeyChar, _charCase[textLen]);
					if (MatchChar(c, _specIndex[textLen]))
					{
						sb = new StringBuilder(text, _maskLen);
						sb.Append(c);
						textLen++;
						while (textLen < _maskLen)
						{
							if (!_isLiteral[textLen])
							{
								break;
							}
							sb.Append(_editMask[textLen]);
							textLen++;
						}
						changed = true;
					}
					else if (SkipOptional)
					{
						LookForFurtherChar(text, textLen, e.KeyChar, textLen);
					}
				}
				else
				{
					sb = new StringBuilder(text, _maskLen);
					while (textLen < _maskLen)
					{
						if (!_isLiteral[textLen])
						{
							break;
						}
						sb.Append(_editMask[textLen]);
						textLen++;
						changed = true;
					}
					if (textLen < _maskLen)
					{
						char c = ConvertCase(e.KeyChar, _charCase[textLen]);
						if (MatchChar(c, _specIndex[textLen]))
						{
							sb.Append(c);
							textLen++;
							if (textLen < _maskLen)
							{
								int nextLiteralPos = textLen;
								while (nextLiteralPos < _maskLen)
								{
									if (!_isLiteral[nextLiteralPos])
									{
										break;
									}
									nextLiteralPos++;
								}
								if (nextLiteralPos == _maskLen)
								{
									sb.Append(_editMask, textLen, nextLiteralPos - textLen);
									textLen = nextLiteralPos;
								}
							}
							changed = true;
						}
						else if (SkipOptional)
						{
							// A successful jump has already written the text, including the
							// literals appended here, so the local write is skipped.
							if (LookForFurtherChar(changed ? sb.ToString() : text, textLen, e.KeyChar, textLen))
							{
								changed = false;
							}
						}
					}
				}
				if (changed)
				{
					SetText(sb.ToString());
					_holder.Select(textLen, 0);
					if (textLen == _maskLen && AutoTabWhenFilled)
					{
						if (!ImeComposition)
						{
							_holder.TabToNextControl(true, false);
						}
						else
						{
							_tabAfterImeComposition = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the per-position arrays from the fields of a field-based regexp mask. A literal
		/// field contributes its text as literal positions. A pattern field contributes MaxLength
		/// editable positions whose spec index is the field's index in _fields; the first MinLength
		/// are required. A field with min 1 and max 3 yields one required and two optional
		/// positions.
		/// </summary>
		private void ApplyRegexpMask()
		{
			CultureInfo culture = _holder.CultureInfo;
			_textInfo = culture.TextInfo;

			int actualMaskLen = 0;
			foreach (Field field in _fields)
			{
				if (field is MaskLiteralField)
				{
					actualMaskLen += (field as MaskLiteralField).Text.Length;
				}
				else if (field is MaskPatternField)
				{
					actualMaskLen += (field as MaskPatternField).MaxLength;
				}
			}
			EditablePositionCount = 0;
			_editMask = new char[actualMaskLen];
			_upCaseMask = new char[actualMaskLen];
			_isLiteral = new bool[actualMaskLen];
			_specIndex = new int[actualMaskLen];
			_isLeftPadded = new bool[actualMaskLen];
			_isOptional = new bool[actualMaskLen];
			_charCase = new int[actualMaskLen];
			// Field types other than literal and pattern take no positions but still advance
			// curFieldIndex, keeping spec indexes aligned with _fields.
			int curPos = 0;
			int curFieldIndex = 0;
			foreach (Field field in _fields)
			{
				if (field is MaskLiteralField)
				{
					var textField = field as MaskLiteralField;
					string text = textField.Text;
					for (int j = 0; j < text.Length; j++)
					{
						char x = text[j];
						_editMask[curPos] = x;
						_upCaseMask[curPos] = _textInfo.ToUpper(x);
						_charCase[curPos] = CV_DONTCARE;
						_isLiteral[curPos] = true;
						_isOptional[curPos] = false;
						_isLeftPadded[curPos] = false;
						curPos++;
					}
				}
				else if (field is MaskPatternField)
				{
					var patternField = field as MaskPatternField;
					for (int j = 0; j < patternField.MaxLength; j++)
					{
						int k = EditablePositionCount++;
						_isLiteral[curPos] = false;
						_specIndex[curPos] = curFieldIndex;
						_charCase[curPos] = CV_DONTCARE;
						_isLeftPadded[curPos] = false;
						// No case conversion or left padding is used in this mode.
						_isOptional[curPos] = (j >= patternField.MinLength);
						curPos++;
					}
				}
				curFieldIndex++;
			}
			_maskLen = actualMaskLen;

			if (EditablePositionCount > 0)
			{
				_positions = new int[EditablePositionCount];
				int k = 0;
				for (int j = 0; j < actualMaskLen; j++)
				{
					if (!_isLiteral[j])
					{
						_positions[k++] = j;
					}
				}
			}
		}

		private char ConvertCase(char c, int charCase)
		{
			switch (charCase)
			{
				case CV_TOUPPER:
					return _textInfo.ToUpper(c);
				case CV_DONTCARE:
					return c;
				default:
					return _textInfo.ToLower(c);
			}
		}

		private int GetHowManyCharToSelect(int index)
		{
			return GetHowManyCharToSelect(index, _holder.Text);
		}

		private int GetHowManyCharToSelect(int index, string content)
		{
			if (PromptAtOpional)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// In field-based regexp mode the spec index selects a field, and the character is checked
		/// by that pattern field's filter; an index past the end or a non-pattern field rejects.
		/// Otherwise negative indexes are built-in kinds and non-negative ones index
		/// CustomPlaceholders.
		/// </summary>
		private bool MatchChar(char c, int specIndex)
		{
			if (RegexpMaskMode && RegexpMaskType == RegexpMaskType.C1RegexpEditMask)
			{
				if (_fields.Length <= specIndex)
					return false;

				return (_fields[specIndex] is MaskPatternField) && 
					(_fields[specIndex] as MaskPatternField).Filter.IsValid(c);
			}
			if (specIndex < 0)
			{
				switch (specIndex)
				{
					case SC_ALLSBCS:
						return JpnHelper.IsSBCS(c);
					case SC_SBCSKATAKANA:
						return JpnHelper.IsSBCS(c) && JpnHelper.IsKatakana(c);
					case SC_DIGITDBCS:
						return JpnHelper.IsDBCS(c) && CharHelper.IsDigit(c);
					case SC_DBCSKATAKANA:
						return JpnHelper.IsDBCS(c) && JpnHelper.IsKatakana(c);
					case SC_HIRAGANA:
						return JpnHelper.IsHiragana(c);
					case SC_AllDBCS:
						return JpnHelper.IsDBCS(c);
					case SC_SBCSBIGKATAKANA:
						return JpnHelper.IsSBCS(c) && JpnHelper.IsKatakana(c) && CharHelper.IsBigKana(c);
					case SC_DBCSBIGKATAKANA:
						return JpnHelper.IsDBCS(c) && JpnHelper.IsKatakana(c) && CharHelper.IsBigKana(c);
					case SC_BIGHIRAGANA:
						return JpnHelper.IsDBCS(c) && JpnHelper.IsHiragana(c) && CharHelper.IsBigKana(c);
					case SC_SURROGATE://UCS-4 character
						return JpnHelper.IsSurrogate(c);
					// Required and optional variants of a kind accept the same characters;
					// optionality is tracked separately in _isOptional.
					case SC_DGT:
					case SC_DGTOPT://Numeric character 0-9
						return char.IsDigit(c);
					case SC_DGTSGNOPT:	// Character including plus and mimus
						return char.IsDigit(c) || c == '+' || c == '-';
					case SC_LTR:
					case SC_LTROPT:	// Alphabet 
						return char.IsLetter(c);
					case SC_LTRDGT:
					case SC_LTRDGTOPT://Alphanumeric character
						return char.IsLetterOrDigit(c);
					case SC_ANY:
					case SC_ANYOPT://Any character
						return true;
					default:
						return false;
				}
			}
			else
			{
				// A custom placeholder accepts characters found in LookupChars, or characters
				// outside it when Excluding is set, because the XOR flips the lookup result. When
				// it is not case-sensitive, the lower-case form is looked up first, then the
				// upper-case one.
				CustomPlaceholder ph = this.CustomPlaceholders[specIndex];
				if (ph.CaseSensitive)
				{
					return ph.Excluding ^ (ph.LookupChars.IndexOf(c) != -1);
				}
				else
				{
					string lookup = ph.LookupChars;
					int index = lookup.IndexOf(_textInfo.ToLower(c));
					if (index == -1)
					{
						index = lookup.IndexOf(_textInfo.ToUpper(c));
					}
					return ph.Excluding ^ (index != -1);
				}
			}
		}

		/// <summary>
		/// Assigning text equal to the holder's current text makes no holder call. InternalSetText
		/// follows the same rule through the holder's other setter.
		/// </summary>
		private void SetText(string text)
		{
			if (text != _holder.Text)
			{
				_holder.SetText(text);
			}
		}

		private void InternalSetText(string text)
		{
			if (text != _holder.Text)
			{
				_holder.InternalSetText(text);
			}
		}

		/// <summary>
		/// Clears the selection for the active mask; with no selection nothing happens, and
		/// erroneous text is reset instead.
		/// </summary>
		internal void Clear()
		{
			if (!IsMaskedMode())
			{
				return;
			}
			this._selLen = _holder.SelectionLength;
			if (this._selLen == 0)
			{
				return;
			}
			if (TextErroneous)
			{
				ResetContent();
				return;
			}
			string text = _holder.Text;
			int textLen = text.Length;
			_selStart = _holder.SelectionStart;
			// A full selection or free-format mode removes the selected characters outright and
			// leaves the caret at the selection start.
			if ((this._selLen == textLen) || (GetShowLiterals() == LiteralDisplayMode.FreeFormatEntry))
			{
				SetText(text.Remove(_selStart, this._selLen));
				_holder.Select(_selStart, 0);
				return;
			}
			FillSelectionInfo(textLen);
			// In partial-display modes a selection reaching the end truncates the text in the same
			// way as Backspace in OnKeyDown. Otherwise the selected editable positions become
			// prompts and literals stay.
			if (_selStart + _selLen == textLen && _maskPlaceCount > 0 &&
				(GetShowLiterals() == LiteralDisplayMode.WhenNextStarted || 
				GetShowLiterals() == LiteralDisplayMode.WhenPrevFilled))
			{
				int i = _selStart;
				if (GetShowLiterals() == LiteralDisplayMode.WhenNextStarted)
				{
					i--;
					while (i > 0 && _isLiteral[i])
					{
						i--;
					}
					i++;
				}
				else
				{
					while (i < textLen)
					{
						if (!_isLiteral[i])
						{
							break;
						}
						i++;
					}
				}
				SetText(text.Substring(0, i));
				_holder.Select(i, 0);
			}
			else if (this._maskPlaceCount > 0)
			{
				char[] charDisplayArr = text.ToCharArray();
				for (int i = this._firstPlace; i < this._selStart + this._selLen; i++)
				{
					if (!_isLiteral[i])
					{
						charDisplayArr[i] = this._promptChar;
					}
				}
				SetText(new string(charDisplayArr));
				_holder.Select(this._firstPlace, 1);
			}
		}

		/// <summary>
		/// Copy runs before Clear, and both read the same selection from the holder.
		/// </summary>
		internal void Cut()
		{
			Copy();
			Clear();
		}

		/// <summary>
		/// Copies the selection to the clipboard. With an active, non-free-format mask, prompts are
		/// dropped and literals kept only when CopyWithLiterals is set, so a fully selected "(1_)"
		/// gives "(1)" or "1". An empty result is not copied.
		/// </summary>
		internal void Copy()
		{
			this._selLen = _holder.SelectionLength;
			if (this._selLen == 0)
			{
				return;
			}
			string text = _holder.Text;
			if (!IsMaskedMode() || (GetShowLiterals() == LiteralDisplayMode.FreeFormatEntry) || TextErroneous)
			{
				text = text.Substring(_holder.SelectionStart, this._selLen);
			}
			else
			{
				FillSelectionInfo(text.Length);
				StringBuilder stb = new StringBuilder(this._selLen);
				bool withLiterals = CopyWithLiterals;
				for (int i = _selStart; i < _selStart + _selLen; i++)
				{
					if (withLiterals)
					{
						if (_isLiteral[i] || text[i] != _promptChar)
						{
							stb.Append(text[i]);
						}
					}
					else
					{
						if (!_isLiteral[i] && text[i] != _promptChar)
						{
							stb.Append(text[i]);
						}
					}
				}
				text = stb.ToString();
			}
			if (text.Length > 0)
			{
				try
				{
					// The second argument keeps the data on the clipboard after the application
					// exits; clipboard exceptions are swallowed.
					Clipboard.SetDataObject(text, true);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Never returns: it throws with the configured error message if non-empty, otherwise with
		/// a formatted message naming the text and the active mask. The Retrieve methods continue
		/// past a failed check only because this call always throws.
		/// </summary>
		private void MaskException(string text)
		{
			string message = this.ErrorMessage;
			string mask = RegexpMaskMode ? _regexpEditMask : _maskString;
			if (string.IsNullOrEmpty(message))
			{
				message = string.Format(CultureInfo.CurrentCulture, Strings.ExceptionMessages.EditMaskError, text, mask);
			}
			throw new ApplicationException(message);
		}

		/// <summary>
		/// The built-in placeholder characters followed by the mask's separator, escape, modifier
		/// and quote characters; the custom placeholder collection receives it at construction.
		/// </summary>
		private static readonly string _reservedChars = "HK９ＫＪＺNＮＧＴ09#L?Aa&C.,:/\\><~!^\"";

		private static void BuildReplacementsDictionary()
		{
			_keywordsReplacements = new Dictionary<string, string>() {								
				{ @"\A",  @"\u0041-\u005a"},				
				{ @"\a",  @"\u0061-\u007a"},				
				{ @"\D",	@"\u0030-\u0039"},				
				{ @"\W", @"\u0030-\u0039\u0041-\u005a\u0061-\u007a\uff3f"},								
				{ @"\Ａ",	@"\uff21-\uff3a"},
				{ @"\ａ",	@"\uff41-\uff5a"},
				{ @"\Ｄ",	@"\uff10-\uff19"},
				{ @"\Ｗ",	@"\uff10-\uff19\uff21-\uff3a\uff41-\uff5a\uff3f"},
				{ @"\K",	@"\uff65-\uff9f"},
				{ @"\Ｋ", @"\u30a0-\u30ff" },
				{ @"\H", @"\u0020-\u005e\u0060-\u10ff\u1200-\u2e7f\u2f00-\u2fff\u3200-\u32ff\ua000-\uabff\ufb00-\ufe2f\ufe50-\ufeff\uff61-\uffdf\uffe8-\uffff"},
				{ @"\Ｊ", @"\u30fc\u3040-\u309f" },
				{ @"\Ｚ", @"\u1100-\u11ff\u2e80-\u2eff\u3000-\u31ff\u3300-\u9fff\uac00-\ufaff\ufe30-\ufe4f\uff00-\uff60\uffe0-\uffe7"},
				{ @"\N",	@"\uff65-\uff66\uff70-\uff9f"},
				{ @"\Ｎ", @"\u30a2\u30a4\u30a6\u30a8\u30aa-\u30c2\u30c4-\u30e2\u30e4\u30e6\u30e8-\u30ed\u30ef-\u30f4\u30f7-\u30ff" },
				{ @"\Ｇ", @"\u3040\u3042\u3044\u3046\u3048\u304a-\u3062\u3064-\u3082\u3084\u3086\u3088-\u308d\u308f-\u3094\u3097-\u309f\u30fc" },
				{ @"\Ｔ", @"\ud800-\udfff"}
			};
		}

		#region [MicroSoft regular expression mask implementation]

		/// <summary>
		/// Converts a regexp-style mask into a .NET pattern for whole-text validation. Unbalanced
		/// brackets throw, and the catch turns any failure into an unrecognised pattern with the
		/// mode off. On success the regex is compiled, the mode turned on and ShowLiterals forced
		/// to FreeFormatEntry. An empty mask simply turns the mode off and counts as recognised.
		/// </summary>
		private void ConvertToMSRegexpEditMask(string value)
		{
			try
			{
				_regexpEditMask = value;
				if (value == "")
				{
					RegexpMaskMode = false;
					IsRegexpPatternRecognized = true;
					return;
				}
				string curpat = "";
				int squareBracketsCounter = 0;
				int figureBracketsCounter = 0;
				int maskLength = value.Length;
				int i = 0;
				while (i < maskLength)
				{
					bool keyStringProcessed = false;
					// Depth of unescaped square and curly brackets is tracked. A bracket preceded
					// by two backslashes is not counted.
					if (value[i] == '[')
					{
						if (i <= 1 || value[i - 1] != '\\' || value[i - 2] != '\\')
						{
							squareBracketsCounter++;
						}
						curpat = curpat + value[i];
					}
					else if (value[i] == ']')
					{
						if (i <= 1 || value[i - 1] != '\\' || value[i - 2] != '\\')
						{
							squareBracketsCounter--;
						}
						curpat += value[i];
					}
					else if (value[i] == '{')
					{
						if (i <= 1 || value[i - 1] != '\\' || value[i - 2] != '\\')
						{
							figureBracketsCounter++;
						}
						curpat += value[i];
					}
					else if (value[i] == '}')
					{
						if (i <= 1 || value[i - 1] != '\\' || value[i - 2] != '\\')
						{
							figureBracketsCounter--;
						}
						curpat += value[i];
					}
					else if (value[i] == '\\' && i + 1 < maskLength)
					{
						// A keyword escape is replaced by its character class: bare ranges inside
						// square brackets, wrapped in brackets outside, so "\D{3}" becomes "["
						// plus the \D value plus "]{3}". A backslash not starting a keyword is
						// copied alone, and the next character is handled on the following step.
						foreach (KeyValuePair<string, string> kv in _keywordsReplacements)
						{
							if (value.Substring(i, 2) == kv.Key)
							{
								if (squareBracketsCounter == 0)
								{
									curpat = curpat + "[" + kv.Value + "]";
								}
								else
								{
									curpat += kv.Value;
								}
								keyStringProcessed = true;
								break;
							}
						}
						if (!keyStringProcessed)
						{
							curpat += value[i];
						}
					}
					else if (value[i] == '.' && i >= 1 && value[i - 1] != '\\')
					{
						// An unescaped '.' after the first character becomes a literal dot, so
						// "1.5" becomes "1\.5"; a '.' at the very start is kept as is.
						curpat += "\\.";
					}
					else
					{
						curpat += value[i];
					}
					if (keyStringProcessed)
					{
						i += 2;
					}
					else
					{
						i++;
					}
					// A closing bracket without an opening one fails at once; leftover open
					// brackets are rejected after the loop.
					if (squareBracketsCounter < 0)
					{
						throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, Localization.Strings.ExceptionMessages.RegexpMaskSquareBracketsError, value));
					}
					if (figureBracketsCounter < 0)
					{
						throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, Localization.Strings.ExceptionMessages.RegexpMaskFigureBracketsError, value));
					}
				}//for
				if (squareBracketsCounter != 0)
				{
					throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, Localization.Strings.ExceptionMessages.RegexpMaskSquareBracketsError, value));
				}
				if (figureBracketsCounter != 0)
				{
					throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, Localization.Strings.ExceptionMessages.RegexpMaskFigureBracketsError, value));
				}
				// The pattern is compiled with RegexOptions.Compiled; an invalid pattern throws
				// here and leaves the previous regex in place.
				_msRegexMask = new System.Text.RegularExpressions.Regex(curpat, System.Text.RegularExpressions.RegexOptions.Compiled);
				System.Text.RegularExpressions.Match m = _msRegexMask.Match("");
				RegexpMaskMode = true;
				this.ShowLiterals = LiteralDisplayMode.FreeFormatEntry;
				IsRegexpPatternRecognized = true;
			}
			catch
			{
				RegexpMaskMode = false;
				IsRegexpPatternRecognized = false;
			}
		}

		/// <summary>
		/// True when the compiled .NET regex validates the text instead of the per-position arrays.
		/// </summary>
		internal bool IsRegexInputMode
		{
			get
			{
				return RegexpMaskMode && RegexpMaskType == RegexpMaskType.RegexpMask;
			}
		}

		/// <summary>
		/// Type of processing and valdation of the mask in regular expression style.
		/// </summary>
		[C1Description("MaskInfo.RegexpMaskType", "Type of processing and valdation of the mask in regular expression style.")]
		[DefaultValue(RegexpMaskType.RegexpMask)]
		public RegexpMaskType RegexpMaskType
		{
			get
			{
				return _regexpMaskType;
			}
			set
			{
				// Changing the type while a regexp mask is active re-parses the stored regexp text
				// under the new type.
				if (_regexpMaskType != value)
				{
					_regexpMaskType = value;
					if (RegexpMaskMode)
					{
						//Reinitialize new type
						if (RegexpMaskType == RegexpMaskType.RegexpMask)
						{
							ConvertToMSRegexpEditMask(_regexpEditMask);
						}
						else
						{
							SetOldRegexpEditMask(_regexpEditMask);
						}
					}
				}

			}
		}

		/// <summary>
		/// The edit mask in regexp style with custom keywords.
		/// </summary>
		[C1Description("MaskInfo.RegexpEditMask", "The edit mask in regexp style with custom keywords.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		public string RegexpEditMask
		{
			get
			{
				return _regexpEditMask;
			}
			set
			{
				// Reassigning the same text does nothing. Otherwise the text goes to the parser
				// for the current RegexpMaskType, and each parser leaves RegexpMaskMode off on
				// failure.
				if (_regexpEditMask != value)
				{
					if (this.RegexpMaskType == RegexpMaskType.C1RegexpEditMask)
					{
						SetOldRegexpEditMask(value);
					}
					else
					{
						ConvertToMSRegexpEditMask(value);
					}
				}
			}
		}
		#endregion		
	}
}
