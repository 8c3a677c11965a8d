#pragma warning disable 1591

namespace C1.Win.Schedule.Localization
{
	/// <summary>Describes the attribute for localization purposes.</summary>
	[System.AttributeUsage(System.AttributeTargets.All)]
	[global::System.Reflection.Obfuscation(Exclude=true,ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// The key and the English description are passed with typeof(DesignStrings), so the key is
		/// looked up in the string tables that belong to this class.
		/// </summary>
		public C1DescriptionAttribute(string key, string description) : base(typeof(DesignStrings), key, description) { }
	}

	/// <summary>Describes the attribute for localization purposes.</summary>
	[System.AttributeUsage(System.AttributeTargets.All)]
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// The category name is tied to typeof(DesignStrings), so it is resolved in the same string
		/// tables as the description attribute above.
		/// </summary>
		public C1CategoryAttribute(string categoryName) : base(typeof(DesignStrings), categoryName) { }
	}

	/// <exclude/>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		/// <summary>
		/// Gets or sets the resource manager container.
		/// </summary>
		public static System.Resources.ResourceManager ResourceManager
		{
			// This is null until a caller assigns a manager. No default is created here.
			get { return _rm; }
			// Whatever is assigned here replaces the previous manager for every reader of this
			// static class.
			set { _rm = value; }
		}

		/// <summary>
		/// This field is static, so one manager is shared by every use of this class in the
		/// process.
		/// </summary>
		private static System.Resources.ResourceManager _rm;

		/// <summary>
		/// Gets or sets the UI culture.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture
		{
			// The culture is captured once, on the first read. If CurrentUICulture changes later,
			// it is not picked up. There is no setter, so this cached value can only be reset from
			// inside this class.
			get { if (_ci == null) { _ci = System.Globalization.CultureInfo.CurrentUICulture; } return _ci; }
		}

		/// <summary>
		/// The value stays null until UICulture is first read.
		/// </summary>
		private static System.Globalization.CultureInfo _ci;

		/// <summary>
		/// Each getter below passes its own method, obtained through reflection, to StringsManager
		/// together with an English fallback. The lookup therefore depends on the property and
		/// class names as written. Renaming a property or a nested class changes what is looked up,
		/// and can silently fall back to English.
		/// </summary>
		public static class DesignActions
		{
			/// <summary>
			///  Looks up a localized string similar to 'Reset Appearance'.
			///  </summary>
			public static string ResetAppearance
			{
				get
				{
					// GetCurrentMethod must run inside this getter itself. Moving the call into a
					// shared helper would pass the helper's method instead, so every string would
					// resolve to the same lookup.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Reset Appearance");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Reset properties to default'.
			///  </summary>
			public static string ResetProperties
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Reset properties to default");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Enable Smart Designer'.
			///  </summary>
			public static string EnableUI
			{
				get
				{
					// The visible text differs from the property name EnableUI. Translators work
					// from the text, while the code refers to the name.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enable Smart Designer");
				}
			}
		}

		/// <summary>
		/// About.AboutFmt is a format string whose {0} receives an argument. A translation must
		/// keep the {0} placeholder, or the argument is lost. An unbalanced brace makes
		/// string.Format throw.
		/// </summary>
		public static class About
		{
			/// <summary>
			///  Looks up a localized string similar to 'About {0}'.
			///  </summary>
			public static string AboutFmt
			{
				get
				{
					// "About {0}" needs exactly one format argument.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About {0}");
				}
			}
		}

		/// <summary>
		/// Many Misc captions contain '&amp;'. In Windows Forms labels this marks the following
		/// letter as the access key, so "C&amp;olor" shows Color with the o underlined. A
		/// translation should keep a single '&amp;' before a letter that no other caption on the
		/// same form uses.
		/// </summary>
		public static class Misc
		{
			/// <summary>
			///  Looks up a localized string similar to 'C&amp;olor Mapping: *'.
			///  </summary>
			public static string ColorMapping
			{
				get
				{
					// The trailing " *" is part of the text and is not added by code here. A
					// translation that drops it changes what the label shows.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "C&olor Mapping: *");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '&amp;Caption Mapping: *'.
			///  </summary>
			public static string CaptionMapping
			{
				get
				{
					// The ampersand sits before C, so the access key here is C.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Caption Mapping: *");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '&amp;Text Mapping:'.
			///  </summary>
			public static string TextMapping
			{
				get
				{
					// Unlike the mapping captions above, this caption has no trailing asterisk.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Text Mapping:");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Sub&amp;ject:'.
			///  </summary>
			public static string Subject
			{
				get
				{
					// The '&' is in the middle of the word, so the access key is j rather than the
					// first letter.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Sub&ject:");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '&amp;Owner Id: *'.
			///  </summary>
			public static string OwnerId
			{
				get
				{
					// The access key is O. OwnerIndex uses w, so the two labels do not collide.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Owner Id: *");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'O&amp;wner Index: *'.
			///  </summary>
			public static string OwnerIndex
			{
				get
				{
					// The access key is w, chosen so it differs from OwnerId's O.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "O&wner Index: *");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'S&amp;tart:'.
			///  </summary>
			public static string Start
			{
				get
				{
					// The access key is t, which leaves S free.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "S&tart:");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '&amp;Location:'.
			///  </summary>
			public static string Location
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Location:");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '&amp;End:'.
			///  </summary>
			public static string End
			{
				get
				{
					// The access key is E.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&End:");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '&amp;Body:'.
			///  </summary>
			public static string Body
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Body:");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '&amp;Properties: *'.
			///  </summary>
			public static string Properties
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Properties: *");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'I&amp;d mapping: *'.
			///  </summary>
			public static string IdMapping
			{
				get
				{
					// The access key is d, after the capital I.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "I&d mapping: *");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Inde&amp;x mapping: *'.
			///  </summary>
			public static string IndexMapping
			{
				get
				{
					// The access key is x.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Inde&x mapping: *");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '(none)'.
			///  </summary>
			public static string None
			{
				get
				{
					// The parentheses are part of the displayed text. This marks the "no
					// selection" entry in a list.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(none)");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Bound mode'.
			///  </summary>
			public static string Bound
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Bound mode");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Unbound mode'.
			///  </summary>
			public static string Unbound
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unbound mode");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '(Customize...)'.
			///  </summary>
			public static string Customize
			{
				get
				{
					// The parentheses and the ellipsis are part of the text.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Customize...)");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to ' List Instances'.
			///  </summary>
			public static string ListInstances
			{
				get
				{
					// The leading space is part of the default text and is kept as written, so the
					// string can be appended to other text. A translation should keep it too.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), " List Instances");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '{0} Storage Properties'.
			///  </summary>
			public static string StorageProperties
			{
				get
				{
					// {0} is filled in by the caller with a name. For example, passing
					// "Appointment" gives "Appointment Storage Properties".
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} Storage Properties");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Calendar Dimensions should be a number from 1 to 12.'.
			///  </summary>
			public static string InvalidCalendarDimensions
			{
				get
				{
					// The range 1 to 12 is stated in the text only. If the accepted range changes,
					// this message has to be edited by hand.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Calendar Dimensions should be a number from 1 to 12.");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Calendar Dimensions'.
			///  </summary>
			public static string CalendarDimensions
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Calendar Dimensions");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Show Navigation Buttons'.
			///  </summary>
			public static string ShowNavigationButtons
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Navigation Buttons");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Show Week Numbers'.
			///  </summary>
			public static string ShowWeekNumbers
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Week Numbers");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Previous Month'.
			///  </summary>
			public static string PreviousMonth
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Previous Month");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Next Month'.
			///  </summary>
			public static string NextMonth
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Next Month");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Day Header Format'.
			///  </summary>
			public static string DayHeaderFormat
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Day Header Format");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Month Header Format'.
			///  </summary>
			public static string MonthHeaderFormat
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Month Header Format");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'First Date'.
			///  </summary>
			public static string FirstDate
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "First Date");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Week Start'.
			///  </summary>
			public static string WeekStart
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Week Start");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Visual Style'.
			///  </summary>
			public static string VisualStyle
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Visual Style");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Base Font'.
			///  </summary>
			public static string BaseFont
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Base Font");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Choose {0} Data Source'.
			///  </summary>
			public static string ChooseDataSource
			{
				get
				{
					// This needs one format argument. For example, "Resource" gives "Choose
					// Resource Data Source".
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Choose {0} Data Source");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Set {0} Mappings...'.
			///  </summary>
			public static string SetMappings
			{
				get
				{
					// This needs one format argument. The trailing "..." is part of the text.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Set {0} Mappings...");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Default View'.
			///  </summary>
			public static string DefaultView
			{
				get
				{
					// Floaties also has a DefaultView with different text. Both are told apart
					// only by their declaring class, so the two nested classes must keep distinct
					// names.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Default View");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Week View Style'.
			///  </summary>
			public static string WeekViewStyle
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Week View Style");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Time Line Style'.
			///  </summary>
			public static string TimeLineStyle
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Time Line Style");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Display Work Time Only'.
			///  </summary>
			public static string DisplayWorkTimeOnly
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Display Work Time Only");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Display All-Day Area'.
			///  </summary>
			public static string DisplayAllDayArea
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Display All-Day Area");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Show Title'.
			///  </summary>
			public static string ShowTitle
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Title");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Title Text'.
			///  </summary>
			public static string TitleText
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Title Text");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Time Interval'.
			///  </summary>
			public static string TimeInterval
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Time Interval");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Edit Options'.
			///  </summary>
			public static string EditOptions
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Options");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Show Reminder Form'.
			///  </summary>
			public static string ShowReminderForm
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Reminder Form");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Show Context Menu'.
			///  </summary>
			public static string ShowContextMenu
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Context Menu");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Show Appointment ToolTip'.
			///  </summary>
			public static string ShowAppointmentToolTip
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Appointment ToolTip");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Show Appointment Status'.
			///  </summary>
			public static string ShowAppointmentStatus
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Appointment Status");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Not all required mappings are set. Please, review red labels and correct mistakes.'.
			///  </summary>
			public static string NotAllMappings
			{
				get
				{
					// This message refers to red labels, so it depends on the form marking missing
					// mappings in red. The wording should change if that marking changes.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Not all required mappings are set. Please, review red labels and correct mistakes.");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '{0} is not valid for {1}.'.
			///  </summary>
			public static string NotValidValue
			{
				get
				{
					// This needs two format arguments: {0} is the value and {1} is what it is
					// checked against. A translation may reorder the placeholders but must keep
					// both.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} is not valid for {1}.");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Holidays'.
			///  </summary>
			public static string Holidays
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Holidays");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Exception from weekends'.
			///  </summary>
			public static string WeekendExceptions
			{
				get
				{
					// The property name and the default text differ. The text is what the user
					// sees.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Exception from weekends");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Please, correct mistakes.'.
			///  </summary>
			public static string Warning
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Please, correct mistakes.");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Enable Column Reordering'.
			///  </summary>
			public static string EnableColumnReordering
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enable Column Reordering");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Enable Column Filtering'.
			///  </summary>
			public static string EnableColumnFiltering
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enable Column Filtering");
				}
			}
		}

		/// <summary>
		/// VisualStyle is both this nested class and a property in Misc. Lookups stay apart only
		/// through the declaring type carried by the reflected method.
		/// </summary>
		public static class VisualStyle
		{
			/// <summary>
			///  Looks up a localized string similar to 'Please, enter not empty unique name.'.
			///  </summary>
			public static string VisualStyleName
			{
				get
				{
					// This text is shown when a style name is empty or already in use.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Please, enter not empty unique name.");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'There is no custom Visual Style to save.'.
			///  </summary>
			public static string NoCustomStyles
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "There is no custom Visual Style to save.");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Save all custom Visual Style definitions to file'.
			///  </summary>
			public static string SaveToFile
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Save all custom Visual Style definitions to file");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Import Visual Styles'.
			///  </summary>
			public static string Import
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Import Visual Styles");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Common'.
			///  </summary>
			public static string Common
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Common");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Navigation Buttons'.
			///  </summary>
			public static string NavigationButtons
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Navigation Buttons");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Month Header'.
			///  </summary>
			public static string MonthHeader
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Month Header");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Day Header'.
			///  </summary>
			public static string DayHeader
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Day Header");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Day View'.
			///  </summary>
			public static string DayView
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Day View");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Time Line View'.
			///  </summary>
			public static string TimeLineView
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Time Line View");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Days'.
			///  </summary>
			public static string Days
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Days");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Ordinary Day'.
			///  </summary>
			public static string OrdinaryDay
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Ordinary Day");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Today'.
			///  </summary>
			public static string Today
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Today");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Selected Day'.
			///  </summary>
			public static string SelectedDay
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Selected Day");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Bold Day'.
			///  </summary>
			public static string BoldDay
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Bold Day");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Selected Bold Day'.
			///  </summary>
			public static string SelectedBoldDay
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Selected Bold Day");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Trail Day'.
			///  </summary>
			public static string TrailDay
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Trail Day");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'No suitable Visual Style found.'.
			///  </summary>
			public static string NoStylesImported
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "No suitable Visual Style found.");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to '{0} Visual Style(s) loaded.'.
			///  </summary>
			public static string StylesLoaded
			{
				get
				{
					// {0} receives the number of styles loaded. For example, 3 gives "3 Visual
					// Style(s) loaded."; the "(s)" avoids separate singular and plural texts.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} Visual Style(s) loaded.");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Appearance'.
			///  </summary>
			public static string Appearance
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Appearance");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Title'.
			///  </summary>
			public static string Title
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Title");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Palette'.
			///  </summary>
			public static string Palette
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Palette");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Current Date'.
			///  </summary>
			public static string CurrentDate
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Current Date");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Time Ruler'.
			///  </summary>
			public static string TimeRuler
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Time Ruler");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Current Time'.
			///  </summary>
			public static string CurrentTime
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Current Time");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'All-Day Area'.
			///  </summary>
			public static string AllDay
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "All-Day Area");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Selected Day Header'.
			///  </summary>
			public static string SelectedDayHeader
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Selected Day Header");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Grid Header'.
			///  </summary>
			public static string GridHeader
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Grid Header");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Week Day Header'.
			///  </summary>
			public static string WeekDayHeader
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Week Day Header");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Selected Week Day Header'.
			///  </summary>
			public static string SelectedWeekDayHeader
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Selected Week Day Header");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Week Tab'.
			///  </summary>
			public static string WeekTab
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Week Tab");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Navigation Panel'.
			///  </summary>
			public static string NavPanel
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Navigation Panel");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Month Day Header'.
			///  </summary>
			public static string MonthDayHeader
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Month Day Header");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Selected Month Day Header'.
			///  </summary>
			public static string SelectedMonthDayHeader
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Selected Month Day Header");
				}
			}
		}

		/// <summary>
		/// Floaties reuses the member names DefaultView and StorageProperties from Misc, each with
		/// different text. Renaming this class could merge their lookups with the Misc ones.
		/// </summary>
		public static class Floaties
		{
			/// <summary>
			///  Looks up a localized string similar to 'Choose default view'.
			///  </summary>
			public static string DefaultView
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Choose default view");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Change C1Schedule settings'.
			///  </summary>
			public static string C1ScheduleSettings
			{
				get
				{
					// The control name C1Schedule appears literally in the text. A translation
					// should keep it unchanged.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Change C1Schedule settings");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Set appearance options'.
			///  </summary>
			public static string AppearanceOptions
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Set appearance options");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Set calendar parameters'.
			///  </summary>
			public static string CalendarParameters
			{
				get
				{
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Set calendar parameters");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Set DataStorage properties'.
			///  </summary>
			public static string StorageProperties
			{
				get
				{
					// This member shares its name with Misc.StorageProperties, but the text here
					// has no format placeholder and needs no argument.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Set DataStorage properties");
				}
			}

			/// <summary>
			///  Looks up a localized string similar to 'Set calendar dimensions and the parent C1Schedule control'.
			///  </summary>
			public static string CalendarProperties
			{
				get
				{
					// This text names the parent C1Schedule control literally.
					return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Set calendar dimensions and the parent C1Schedule control");
				}
			}
		}
	}
}
