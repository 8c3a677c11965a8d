/*
 * Localized user-interface text for the pickers. Each property passes its own getter, from
 * MethodBase.GetCurrentMethod(), to StringsManager together with the English text to use by
 * default. The nested classes group the text by use: miscellaneous labels, validation errors,
 * exception messages and color picker labels. Several exception messages are composite format
 * strings whose numbered placeholders the caller fills in. ResourceManager is a plain settable
 * static slot, and UICulture reports the current thread's UI culture.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace C1.Win.Input.Pickers.Localization
{
	/// <summary>
	/// A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public static class Strings
	{
		/// <summary>
		/// Null until something assigns it through the ResourceManager setter.
		/// </summary>
		private static ResourceManager s_ResourceManager;

		/// <summary>
		/// Returns the cached ResourceManager instance used by this class.
		/// </summary>
        public static ResourceManager ResourceManager
        {
            // No lazy creation: the getter returns whatever was last assigned, possibly null.
            get { return s_ResourceManager; }
			set { s_ResourceManager = value; }
        }

		/// <summary>
		/// Gets CurrentMessagesCulture used by underlying  
		/// localization mechanism for current thread. 
		/// </summary>
        public static CultureInfo UICulture
        {
            // Read on every call, so it follows changes to the thread's UI culture.
            get { return CultureInfo.CurrentUICulture; }
        }

        /// <summary>
        /// Short labels for the empty placeholder and for the yes/no and on/off display pairs.
        /// </summary>
        public static class MiscStrings
        {
			public static string StrEmptyPlaceholderName
            {
                get
                {
                    // Inside a property getter, GetCurrentMethod returns that get accessor, which
                    // identifies this property to StringsManager; the second argument is the
                    // default text.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Empty");
                }
            }

			/// <summary>
			/// Yes and No form a pair, as do On and Off below; each entry is looked up on its own.
			/// </summary>
			public static string StrFormatYesNo_Yes
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Yes");
                }
            }

			public static string StrFormatYesNo_No
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "No");
                }
            }

			public static string StrFormatOnOff_On
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "On");
                }
            }

			public static string StrFormatOnOff_Off
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Off");
                }
            }

			/// <summary>
			/// Looks up a localized string from MiscStrings resource table.
			/// </summary>
			/// <returns>Localized string.</returns>
			public static string GetString(string baseName, int index, string defaultValue)
			{
				// Builds a dotted key instead of using the calling method: baseName "Format" with
				// index 2 gives "MiscStrings.Format.2", and defaultValue is the text used when no
				// custom string exists.
				return C1.Win.Localization.StringsManager.GetCustomString(typeof(MiscStrings), "MiscStrings." + baseName + "." + index, defaultValue);
			}
        }

		/// <summary>
		/// Validation messages; none of them contains format placeholders.
		/// </summary>
		public static class Errors
		{
			public static string ExactListError
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "String not found in the ExactList.");
                }
            }

			public static string WildcardError
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Wildcard Error");
                }
            }

			public static string RegularExpressionError
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "String does not match the specified Regular expression.");
                }
            }

			public static string PreValidationError
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "String rejected by validation before parsing.");
                }
            }

			public static string DbNullNotAllowed
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Null value is not allowed for this field.");
                }
            }

			public static string ValuesIntervalsError
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value is out of range or does not belong to the list of possible values.");
                }
            }

			public static string PostValidationError
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Entered value rejected by validation after parsing.");
                }
            }

			public static string ForbiddenValue
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value is not allowed, excluded from range.");
                }
            }

			public static string ParsingError
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The entered string cannot be parsed.");
                }
            }
		}

		/// <summary>
		/// Messages for exceptions. Some are composite format strings, so the caller must supply
		/// one argument for each numbered placeholder.
		/// </summary>
		public static class ExceptionMessages
		{
			public static string ValueNotFoundInItems
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The specified value was not found in the Items collection.");
                }
            }

			public static string MaxLengthCantBeLess0
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The MaxLength property value cannot be less than 0.");
                }
            }

			public static string WrongMaxDropDownItems
            {
                get
                {
                    // One placeholder, {0}, for the rejected value; the text names 0 to 100 as the
                    // allowed range.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value of '{0}' is not valid for 'MaxDropDownItems'. 'MaxDropDownItems' should be between 0 and 100.");
                }
            }

			public static string CantChangeComboboxItem
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Changing the item is not possible if the ItemsDataSource property is set.");
                }
            }

			public static string CantChangeComboboxItemsCollection
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Changing the item collection is not possible if the ItemsDataSource property is set.");
                }
            }

			public static string TryToConvertNull
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Nothing (null) cannot be converted to any type.");
                }
            }

			public static string NoTypeConverter
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "TypeConverter not found for the type \"{0}\".");
                }
            }

			public static string ParsingFormatTypeError
            {
                get
                {
                    // Three placeholders, for the value, the destination type and the format; the
                    // embedded \n characters split the message over three lines.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Parsing error: Value \"{0}\" cannot be converted\nto the destination type {1}\nusing format \"{2}\".");
                }
            }

			public static string NonPrintablePromptChar
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "PromptChar must be a printable character.");
                }
            }

			public static string LongContentError
            {
                get
                {
                    // {0} takes the content and {1} takes the mask.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The content \"{0}\" is too long for the mask: \"{1}\".");
                }
            }

			public static string InvalidRFormat
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Formats 'r' and 'R' are used with Single and Double types only.");
                }
            }

			public static string InvalidXFormat
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hexadecimal formats apply to integer numbers only.");
                }
            }

			public static string DBNullArg
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Increment is DbNull.");
                }
            }

			public static string ValidationError
            {
                get
                {
                    // {0} takes the error text.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error occurred: {0}");
                }
            }

			public static string DuplicatePlaceholder
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "There are duplicate placeholders in the collection.");
                }
            }

			public static string EmptyPlaceholder
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Placeholders with empty PlaceHolder char are not allowed.");
                }
            }

			public static string ReservedPlaceholder
            {
                get
                {
                    // {0} takes the reserved placeholder character.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The placeholder '{0}' is reserved as a special character.");
                }
            }

			public static string LookupCharsWanted
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Placeholders with empty LookupChars are not allowed.");
                }
            }

			public static string EmptyItemSeparator
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Item separator cannot be an empty string.");
                }
            }

			public static string ValidatonErrorCaption
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Validation Error");
                }
            }

			public static string ValueOnErrorCaption
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Data Type Conversion Error");
                }
            }

			public static string ValueOnErrorSetToDbNull
            {
                get
                {
                    // Two lines, separated by the embedded \n.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unable to convert ValueOnError to the destination type.\nErrorInfo.ValueOnError will be set to DbNull.");
                }
            }

			public static string EditMaskError
            {
                get
                {
                    // {0} takes the text and {1} takes the mask, as in LongContentError.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"{0}\" does not conform to the mask: \"{1}\".");
                }
            }
		}


		/// <summary>
		/// Labels for the color picker: the empty-color choice, the apply button, the channel
		/// fields and the preview captions.
		/// </summary>
		public static class ColorPicker
		{
			public static string EmptyColor
			{
				get
				{
					// The default text for the empty color is "Auto".
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Auto");
				}
			}

            public static string Apply
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Apply");
                }
            }

			/// <summary>
			/// Each channel label, here and in the next three, ends with a colon.
			/// </summary>
			public static string Red
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Red:");
				}
			}

			public static string Green
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Green:");
				}
			}

			public static string Blue
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Blue:");
				}
			}

			public static string Alpha
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Alpha:");
				}
			}

			/// <summary>
			/// Initial and Current caption the preview of the starting color and the edited color.
			/// </summary>
			public static string PreviewControlInitial
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Initial");
				}
			}

			public static string PreviewControlCurrent
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Current");
				}
			}
		}
	}
}
