/*
 * Groups the user-facing texts of the C1.Win.Schedule code into nested static classes by area:
 * reminders, recurrence, views, time spans, appointments, printing, context menus, categories,
 * labels, statuses, exception messages and recurrence descriptions. Each text is handed out
 * through C1.Win.Localization.StringsManager with an English default beside it. A text can be read
 * in two ways. A named getter passes its own reflection info and an inline default, while
 * Item(key, culture) builds a dotted key from the class name and takes the default from that
 * class's private Hashtable. Each table is filled once by its class's static constructor on first
 * use, and the shown code only reads it afterwards. PrintingStrings and PrintStyleTagStrings can
 * also turn an English default back into its localized form through TryFindValue.
 */
namespace C1.Win.Schedule.Localization
{
  using System;
  using System.Collections;
  using System.Globalization;
  using C1.Win.Localization;
  
  
  [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
  [global::SmartAssembly.Attributes.DoNotObfuscateType()]
  public static class Strings
  {
    /// <summary>
    /// Backing field shared by the whole process, since the class is static. It stays null until a
    /// caller assigns ResourceManager, and no member here assigns it.
    /// </summary>
    private static System.Resources.ResourceManager s_ResourceManager = null;
    
    /// <summary>
    /// Plain get and set over s_ResourceManager with no checks, so null may be stored again and
    /// each assignment replaces the earlier one for every reader. None of the getters or Item
    /// methods below read this property; they call StringsManager directly.
    /// </summary>
    public static System.Resources.ResourceManager ResourceManager
    {
      get { return s_ResourceManager; }
      set { s_ResourceManager = value; }
    }

    /// <summary>
    /// Reads CultureInfo.CurrentUICulture on each access instead of caching it, so the value
    /// follows the calling thread's UI culture, including changes made after startup. The Item
    /// methods take their culture as an argument, so a caller may pass this value or any other
    /// culture.
    /// </summary>
    public static CultureInfo UICulture { get { return CultureInfo.CurrentUICulture; } }
    
    /// <summary>
    /// Texts about reminders: the snooze-time error, reminder counts and overdue durations. Counts
    /// and durations come in two forms. The One form has the digit 1 written into it and takes no
    /// argument. The N or Number form has a {0} slot, so the caller chooses the form by the count.
    /// </summary>
    public static class Reminder
    {
      /// <summary>
      /// Every getter in the nested classes has the same shape. It hands StringsManager.GetString
      /// the reflection info of the running accessor together with its own inline English default.
      /// That inline default is separate from the copy in _strings, which serves Item only, so
      /// editing one text does not change the other.
      /// </summary>
      [EndUserLocalizeOptions]
      public static System.String InvalidTime
      {
        // MethodInfo.GetCurrentMethod inside a property accessor returns the accessor method
        // get_InvalidTime, not the property, and it runs on every read, so each access costs a
        // reflection call before the lookup. The {0} sits between escaped double quotes, so
        // formatting with 7x gives a message that quotes 7x.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "The snooze time \"{0}\" is invalid. Please enter a valid snooze time."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String RemindersNumber
      {
        // A composite-format template: string.Format with 4 gives "4 Reminders". OneReminder below
        // is the fixed singular form and takes no argument.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "{0} Reminders"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String OneReminder
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "1 Reminder"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String SelectedRemindersNumber
      {
        // Formatting with 2 gives "Selected reminders - 2". Here the count follows a dash instead
        // of coming before a noun, so the same text serves one selected reminder or many.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Selected reminders - {0}"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Now
      {
        // A single word with no placeholder, usable as it stands.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Now"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String OneDayOverdue
      {
        // The three One...Overdue texts have the number fixed at 1 and no placeholder. Each is the
        // singular partner of the matching N...Overdue template further down.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "1 day overdue"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String OneHourOverdue
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "1 hour overdue"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String OneMinuteOverdue
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "1 minute overdue"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NDaysOverdue
      {
        // Formatting NDaysOverdue with 3 gives "3 days overdue". NHoursOverdue and NMinutesOverdue
        // below follow the same pattern with hours and minutes.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "{0} days overdue"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NHoursOverdue
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "{0} hours overdue"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NMinutesOverdue
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "{0} minutes overdue"); }
      }
      
      /// <summary>
      /// Maps each bare property name to an English default for Item. Keys are compared
      /// case-sensitively, because a Hashtable built without a comparer compares string keys with
      /// string.Equals. So Item("now", c) does not find the "Now" entry.
      /// </summary>
      private static Hashtable _strings;
      /// <summary>
      /// A static constructor runs once, before the first access to any static member of Reminder,
      /// so the table is filled before any getter or Item call. Hashtable.Add throws
      /// ArgumentException on a repeated key. That would surface as a TypeInitializationException
      /// and leave the whole class unusable, so each key may be added only once.
      /// </summary>
      static Reminder(){
        _strings = new Hashtable();
        _strings.Add("InvalidTime","The snooze time \"{0}\" is invalid. Please enter a valid snooze time.");
        _strings.Add("RemindersNumber","{0} Reminders");
        _strings.Add("OneReminder","1 Reminder");
        _strings.Add("SelectedRemindersNumber","Selected reminders - {0}");
        _strings.Add("Now","Now");
        _strings.Add("OneDayOverdue","1 day overdue");
        _strings.Add("OneHourOverdue","1 hour overdue");
        _strings.Add("OneMinuteOverdue","1 minute overdue");
        _strings.Add("NDaysOverdue","{0} days overdue");
        _strings.Add("NHoursOverdue","{0} hours overdue");
        _strings.Add("NMinutesOverdue","{0} minutes overdue");
        
        }
      
      /// <summary>
      /// Unlike the getters, Item lets the caller name the text at run time and choose the culture
      /// explicitly. It passes typeof(Strings), the outer class, as the type argument rather than
      /// this nested class.
      /// </summary>
      public static string Item(string key, CultureInfo culture)
      {
        // Builds the resource key from the class name and the caller's key. Item("NDaysOverdue",
        // culture) asks for "Reminder.NDaysOverdue" with "{0} days overdue" as the default. For a
        // key missing from the table, the Hashtable indexer returns null, which the cast passes on
        // as the default. A null key makes the indexer throw ArgumentNullException.
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "Reminder."+key, (string)_strings[key], culture);
      }
      
      
    }
    /// <summary>
    /// Texts for the recurrence form. They cover the pattern words Day, Last, Weekday and Weekend,
    /// error messages for a wrong start, end, duration or pattern, a yes/no question about losing
    /// exceptions and a warning about short months.
    /// </summary>
    public static class RecurrenceFormStrings
    {
      [EndUserLocalizeOptions]
      public static System.String Day
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Day"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String IncorrectDuration
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "The duration is incorrect."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String IncorrectEnd
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "The end time is incorrect."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String IncorrectPattern
      {
        // The error texts in this class take no arguments and end with a period, so they can be
        // used as complete sentences.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Incorrect pattern."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String IncorrectStart
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "The start time is incorrect."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Last
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Last"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String RemoveExceptionsConfirmation
      {
        // Phrased as a question and taking no argument, so the text can be used directly as a
        // confirmation prompt.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Any exceptions associated with this recurring appointment will be lost. Is this OK?"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String ShortMonthWarning
      {
        // Formatting with 31 gives "Some months have fewer than 31 days. For these days, the
        // occurrence will fall on the last day of the month."
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Some months have fewer than {0} days. For these days, the occurrence will fall on the last day of the month."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Weekday
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Weekday"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Weekend
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Weekend"); }
      }
      
      /// <summary>
      /// The same role as Reminder._strings, with ten entries that match the ten getters above one
      /// for one, all with distinct keys.
      /// </summary>
      private static Hashtable _strings;
      /// <summary>
      /// Runs once on first use of RecurrenceFormStrings. A repeated key here would make the type
      /// fail to initialize.
      /// </summary>
      static RecurrenceFormStrings(){
        _strings = new Hashtable();
        _strings.Add("Day","Day");
        _strings.Add("IncorrectDuration","The duration is incorrect.");
        _strings.Add("IncorrectEnd","The end time is incorrect.");
        _strings.Add("IncorrectPattern","Incorrect pattern.");
        _strings.Add("IncorrectStart","The start time is incorrect.");
        _strings.Add("Last","Last");
        _strings.Add("RemoveExceptionsConfirmation","Any exceptions associated with this recurring appointment will be lost. Is this OK?");
        _strings.Add("ShortMonthWarning","Some months have fewer than {0} days. For these days, the occurrence will fall on the last day of the month.");
        _strings.Add("Weekday","Weekday");
        _strings.Add("Weekend","Weekend");
        
        }
      
      /// <summary>
      /// Prefixes "RecurrenceFormStrings.", so Item("Last", c) asks for
      /// "RecurrenceFormStrings.Last" with "Last" as the default. C1Schedule.Strings also has a
      /// Last key but uses a different prefix, so the capitalized "Last" here and the lower-case
      /// "last" there are separate resources.
      /// </summary>
      public static string Item(string key, CultureInfo culture)
      {
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "RecurrenceFormStrings."+key, (string)_strings[key], culture);
      }
      
      
    }
    /// <summary>
    /// Assorted texts: the names of the five views, the import and export captions, the import
    /// error, the message for a printing setup failure and the prompts for opening or removing one
    /// occurrence of a recurring appointment.
    /// </summary>
    public static class MiscStrings
    {
      [EndUserLocalizeOptions]
      public static System.String DayView
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Day View"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String MoreAppointments
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Click for more appointments."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String MonthView
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Month View"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String TimeLineView
      {
        // The key is TimeLineView while the default text is "Time Line". Item must be given the
        // key, not the text.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Time Line"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String WeekView
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Week View"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String WorkWeekView
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Work Week View"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Export
      {
        // This Export text and Import below are longer captions than the Export... and Import...
        // menu items in ContextMenu. The class prefix keeps the two pairs apart.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Export Data to File"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Import
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Import Data"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String ImportError
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Unable to import data. File is in incorrect format or damaged."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String PrintdocInitializationFailed
      {
        // Contains \n escapes, so the message runs over four lines. {0} takes the name of whatever
        // could not be initialized. The text also names C1Schedule.PrintInfo.IsPrintingEnabled
        // literally, so renaming that member leaves this message naming the old name.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Could not initialize {0}.\nThis assembly is required for printing support.\nPlease make sure that dll is available and properly installed.\nOr set C1Schedule.PrintInfo.IsPrintingEnabled to false to disable embedded printing support."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String OpenSeries
      {
        // {0} is quoted: formatting with Team meeting gives a message that starts with "Team
        // meeting" in double quotes. OpenSeries and RemoveSeries differ only in the verb and share
        // the same single argument.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "\"{0}\" is a recurring appointment. Do you want to open only this occurrence or the series?"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String RemoveSeries
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "\"{0}\" is a recurring appointment. Do you want to remove only this occurrence or the series?"); }
      }
      
      /// <summary>
      /// Twelve entries, one for each getter above.
      /// </summary>
      private static Hashtable _strings;
      /// <summary>
      /// The keys are added in a different order than the getters are declared. This has no effect,
      /// because a Hashtable keeps no insertion order and lookups go by key.
      /// </summary>
      static MiscStrings(){
        _strings = new Hashtable();
        _strings.Add("DayView","Day View");
        _strings.Add("MonthView","Month View");
        _strings.Add("WeekView","Week View");
        _strings.Add("WorkWeekView","Work Week View");
        _strings.Add("TimeLineView","Time Line");
        _strings.Add("Export","Export Data to File");
        _strings.Add("Import","Import Data");
        _strings.Add("ImportError","Unable to import data. File is in incorrect format or damaged.");
        _strings.Add("OpenSeries","\"{0}\" is a recurring appointment. Do you want to open only this occurrence or the series?");
        _strings.Add("RemoveSeries","\"{0}\" is a recurring appointment. Do you want to remove only this occurrence or the series?");
        _strings.Add("PrintdocInitializationFailed","Could not initialize {0}.\nThis assembly is required for printing support.\nPlease make sure that dll is available and properly installed.\nOr set C1Schedule.PrintInfo.IsPrintingEnabled to false to disable embedded printing support.");
        _strings.Add("MoreAppointments","Click for more appointments.");
        
        }
      
      public static string Item(string key, CultureInfo culture)
      {
        // Item("ImportError", c) asks for "MiscStrings.ImportError" with "Unable to import data.
        // File is in incorrect format or damaged." as the default.
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "MiscStrings."+key, (string)_strings[key], culture);
      }
      
      
    }
    /// <summary>
    /// Time-span wording in lower case. It has bare unit nouns in singular and plural (day, days,
    /// hour, hours, minute, minutes, week, weeks) for a caller that places the number itself. It
    /// also has ready phrases with the count inside: the One forms fixed at 1, and the N forms with
    /// a {0} slot.
    /// </summary>
    public static class TimeSpanStrings
    {
      [EndUserLocalizeOptions]
      public static System.String Day
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "day"); }
      }
      
      /// <summary>
      /// The Description argument notes that the plural is the form that follows a number, as in 7
      /// days. Hours, Minutes and Weeks carry the same kind of note, while their singulars have
      /// none.
      /// </summary>
      [EndUserLocalizeOptions(Description="in the same form as in phrase \"7 days\"")]
      public static System.String Days
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "days"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Hour
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "hour"); }
      }
      
      [EndUserLocalizeOptions(Description="in the same form as in phrase \"5 hours\"")]
      public static System.String Hours
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "hours"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Minute
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "minute"); }
      }
      
      [EndUserLocalizeOptions(Description="in the same form as in phrase \"6 minutes\"")]
      public static System.String Minutes
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "minutes"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NWeeks
      {
        // Formatting with 3 gives "3 weeks". OneWeek below is the fixed singular and takes no
        // argument.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "{0} weeks"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String OneWeek
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "1 week"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Week
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "week"); }
      }
      
      [EndUserLocalizeOptions(Description="in the same form as in phrase \"4 weeks\"")]
      public static System.String Weeks
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "weeks"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String OneDay
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "1 day"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String OneHour
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "1 hour"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String OneMinute
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "1 minute"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NDays
      {
        // NDays, NHours and NMinutes take the count as {0}. Formatting NHours with 5 gives "5
        // hours", and OneHour is the text for exactly one.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "{0} days"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NHours
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "{0} hours"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NMinutes
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "{0} minutes"); }
      }
      
      /// <summary>
      /// Sixteen entries, one per getter, in a different order than the getters are declared. The
      /// order does not matter for lookups by key.
      /// </summary>
      private static Hashtable _strings;
      /// <summary>
      /// Runs once on first use of TimeSpanStrings and fills the table used by Item.
      /// </summary>
      static TimeSpanStrings(){
        _strings = new Hashtable();
        _strings.Add("Day","day");
        _strings.Add("Days","days");
        _strings.Add("Hour","hour");
        _strings.Add("Hours","hours");
        _strings.Add("Minute","minute");
        _strings.Add("Minutes","minutes");
        _strings.Add("NWeeks","{0} weeks");
        _strings.Add("OneWeek","1 week");
        _strings.Add("Week","week");
        _strings.Add("Weeks","weeks");
        _strings.Add("OneDay","1 day");
        _strings.Add("OneHour","1 hour");
        _strings.Add("OneMinute","1 minute");
        _strings.Add("NDays","{0} days");
        _strings.Add("NHours","{0} hours");
        _strings.Add("NMinutes","{0} minutes");
        
        }
      
      public static string Item(string key, CultureInfo culture)
      {
        // Item("Minutes", c) asks for "TimeSpanStrings.Minutes" with "minutes" as the default. The
        // key Day here resolves to "TimeSpanStrings.Day" ("day"), which is separate from the
        // capitalized Day in RecurrenceFormStrings and PrintingStrings.
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "TimeSpanStrings."+key, (string)_strings[key], culture);
      }
      
      
    }
    /// <summary>
    /// Texts for the appointment form: the words Appointment and Event, the end-before-start error,
    /// the save caption, the sound texts and the word Untitled.
    /// </summary>
    public static class AppointmentFormStrings
    {
      [EndUserLocalizeOptions]
      public static System.String Appointment
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Appointment"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Event
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Event"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String InvalidTimeError
      {
        // A complete sentence with no placeholder.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "The end date you entered occurs before the start date."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String SaveAppointment
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Save Appointment"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Sound
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Sound"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String SoundFiles
      {
        // Lower case and plural, unlike the neighbouring captions, so it reads as a phrase rather
        // than a title.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "sound files"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Untitled
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Untitled"); }
      }
      
      /// <summary>
      /// Seven entries, one per getter.
      /// </summary>
      private static Hashtable _strings;
      static AppointmentFormStrings(){
        _strings = new Hashtable();
        _strings.Add("Appointment","Appointment");
        _strings.Add("Event","Event");
        _strings.Add("InvalidTimeError","The end date you entered occurs before the start date.");
        _strings.Add("SaveAppointment","Save Appointment");
        _strings.Add("Sound","Sound");
        _strings.Add("SoundFiles","sound files");
        _strings.Add("Untitled","Untitled");
        
        }
      
      public static string Item(string key, CultureInfo culture)
      {
        // Item("InvalidTimeError", c) asks for "AppointmentFormStrings.InvalidTimeError" with "The
        // end date you entered occurs before the start date." as the default.
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "AppointmentFormStrings."+key, (string)_strings[key], culture);
      }
      
      
    }
    /// <summary>
    /// Two captions for moving to the next or previous appointment. The keys Next and Previous are
    /// shorter than their texts, and Item needs the keys.
    /// </summary>
    public static class NavigationElements
    {
      [EndUserLocalizeOptions]
      public static System.String Next
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Next Appointment"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Previous
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Previous Appointment"); }
      }
      
      /// <summary>
      /// Only two entries, matching the two getters.
      /// </summary>
      private static Hashtable _strings;
      static NavigationElements(){
        _strings = new Hashtable();
        _strings.Add("Next","Next Appointment");
        _strings.Add("Previous","Previous Appointment");
        
        }
      
      public static string Item(string key, CultureInfo culture)
      {
        // Item("Next", c) asks for "NavigationElements.Next" with "Next Appointment" as the
        // default.
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "NavigationElements."+key, (string)_strings[key], culture);
      }
      
      
    }
    /// <summary>
    /// Texts for printing options: the page-break choice with Day, Week and Month, the include
    /// options, the workdays-only option, the start and end time fields, the print style names, the
    /// progress caption and the preview caption. Together with PrintStyleTagStrings, it is one of
    /// the two classes that also offer a reverse lookup through TryFindValue.
    /// </summary>
    public static class PrintingStrings
    {
      [EndUserLocalizeOptions]
      public static System.String StartNewPage
      {
        // The text ends without a noun. Day, Week and Month below are separate texts, each looked
        // up under its own key.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Start a new page each"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Day
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Day"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Week
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Week"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Month
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Month"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String IncludeTasks
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Include Tasks"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String IncludeBlankNotes
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Include Notes (blank)"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String IncludeLinedNotes
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Include Notes (lined)"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String WorkDaysOnly
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Only Print Workdays"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String StartTime
      {
        // StartTime and EndTime keep the trailing colon in the default, so a translation supplies
        // its own colon or equivalent mark.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Start Time:"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String EndTime
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "End Time:"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String UnknownStyle
      {
        // UnknownStyle sits beside the five named style texts below. Their English values are all
        // distinct, and TryFindValue relies on that.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Unknown Style"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String DailyStyle
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Daily Style"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String WeeklyStyle
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Weekly Style"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String MonthlyStyle
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Monthly Style"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String DetailsStyle
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Details Style"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String MemoStyle
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Memo Style"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Printing
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Printing..."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String PrintPreview
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Print Preview"); }
      }
      
      /// <summary>
      /// Eighteen entries, one per getter, and all eighteen values are different strings. That
      /// keeps the reverse search in TryFindValue unambiguous.
      /// </summary>
      private static Hashtable _strings;
      /// <summary>
      /// Runs once on first use of PrintingStrings, so the table is full before either Item or
      /// TryFindValue runs.
      /// </summary>
      static PrintingStrings(){
        _strings = new Hashtable();
        _strings.Add("StartNewPage","Start a new page each");
        _strings.Add("Day","Day");
        _strings.Add("Week","Week");
        _strings.Add("Month","Month");
        _strings.Add("IncludeTasks","Include Tasks");
        _strings.Add("IncludeBlankNotes","Include Notes (blank)");
        _strings.Add("IncludeLinedNotes","Include Notes (lined)");
        _strings.Add("WorkDaysOnly","Only Print Workdays");
        _strings.Add("StartTime","Start Time:");
        _strings.Add("EndTime","End Time:");
        _strings.Add("UnknownStyle","Unknown Style");
        _strings.Add("DailyStyle","Daily Style");
        _strings.Add("WeeklyStyle","Weekly Style");
        _strings.Add("MonthlyStyle","Monthly Style");
        _strings.Add("DetailsStyle","Details Style");
        _strings.Add("MemoStyle","Memo Style");
        _strings.Add("Printing","Printing...");
        _strings.Add("PrintPreview","Print Preview");
        
        }
      
      public static string Item(string key, CultureInfo culture)
      {
        // Item("DailyStyle", c) asks for "PrintingStrings.DailyStyle" with "Daily Style" as the
        // default. An unknown key passes a null default.
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "PrintingStrings."+key, (string)_strings[key], culture);
      }
      
      /// <summary>
      /// Reverse lookup: given an English default, it finds the key whose value equals it and
      /// returns that key's text for the given culture. TryFindValue("Memo Style", c) matches
      /// MemoStyle and asks for "PrintingStrings.MemoStyle". TryFindValue("Memo style", c) differs
      /// in case, matches nothing and comes back unchanged. Each call scans the whole table in the
      /// worst case.
      /// </summary>
      public static string TryFindValue(string value, CultureInfo culture)
      {
        // Hashtable key enumeration has no defined order. The result does not depend on that order
        // only while the values stay distinct. If two keys shared a value, which key's translation
        // is returned would depend on the order.
        foreach(string k in _strings.Keys)
        {
          // Every stored value is a non-null string, so this is string.Equals: ordinal and
          // case-sensitive, with no culture rules and no trimming. A null value matches nothing.
          if(_strings[k].Equals(value))
            return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "PrintingStrings."+k, (string)_strings[k], culture);
        }
        // Without a match the input is returned as given, untranslated. This includes null and any
        // text that is already in another language.
        return value;
      }
      
    }
    /// <summary>
    /// Field captions for appointment details in printed output: subject, location, start, end,
    /// show time as, recurrence, categories, resources, contacts and importance. Each of these
    /// keeps a trailing colon, and the lower-case word none stands without one.
    /// </summary>
    public static class PrintStyleTagStrings
    {
      [EndUserLocalizeOptions]
      public static System.String Subject
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Subject:"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Location
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Location:"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Start
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Start:"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String End
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "End:"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String ShowTimeAs
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Show Time As:"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Recurrence
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Recurrence:"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String None
      {
        // Lower case here, while Labels.None is "None". The different class prefixes keep the two
        // resources apart.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "none"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Categories
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Categories:"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Resources
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Resources:"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Contacts
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Contacts:"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Importance
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Importance:"); }
      }
      
      /// <summary>
      /// Eleven entries with distinct values. TryFindValue below depends on that distinctness.
      /// </summary>
      private static Hashtable _strings;
      /// <summary>
      /// Runs once on first use of PrintStyleTagStrings.
      /// </summary>
      static PrintStyleTagStrings(){
        _strings = new Hashtable();
        _strings.Add("Subject","Subject:");
        _strings.Add("Location","Location:");
        _strings.Add("Start","Start:");
        _strings.Add("End","End:");
        _strings.Add("ShowTimeAs","Show Time As:");
        _strings.Add("Recurrence","Recurrence:");
        _strings.Add("None","none");
        _strings.Add("Categories","Categories:");
        _strings.Add("Resources","Resources:");
        _strings.Add("Contacts","Contacts:");
        _strings.Add("Importance","Importance:");
        
        }
      
      public static string Item(string key, CultureInfo culture)
      {
        // Item("ShowTimeAs", c) asks for "PrintStyleTagStrings.ShowTimeAs" with "Show Time As:" as
        // the default.
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "PrintStyleTagStrings."+key, (string)_strings[key], culture);
      }
      
      /// <summary>
      /// Works like PrintingStrings.TryFindValue but over these eleven entries and with the
      /// "PrintStyleTagStrings." prefix. "Location:" resolves to the key Location. "Location"
      /// without the colon matches nothing and is returned unchanged, so callers must pass the
      /// exact default including the colon.
      /// </summary>
      public static string TryFindValue(string value, CultureInfo culture)
      {
        foreach(string k in _strings.Keys)
        {
          if(_strings[k].Equals(value))
            return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "PrintStyleTagStrings."+k, (string)_strings[k], culture);
        }
        return value;
      }
      
    }
    /// <summary>
    /// Context menu texts for appointment and calendar commands, view shortcuts and time scale
    /// choices. Several defaults end in an ellipsis that is part of the text, so a translation
    /// supplies its own.
    /// </summary>
    public static class ContextMenu
    {
      [EndUserLocalizeOptions]
      public static System.String BackgroundColor
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Background Color..."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Categories
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Categories..."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Contacts
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Contacts..."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Export
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Export..."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String GoToDate
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Go to Date..."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String GoToThisDate
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Go to this date"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Import
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Import..."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Label
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Label"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NewAppointment
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "New Appointment"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NewEvent
      {
        // The key is NewEvent but the text reads "New All Day Event". Item must be given NewEvent.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "New All Day Event"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NewRecurringAppointment
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "New Recurring Appointment"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NewRecurringEvent
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "New Recurring Event"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Open
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Open"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Remove
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Remove"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Resources
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Resources..."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String SaveAs
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Save As..."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String ShowTimeAs
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Show time as"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String TimeScale
      {
        // A {0} template with a capital M, unlike TimeSpanStrings.NMinutes. Formatting with 15
        // gives "15 Minutes".
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "{0} Minutes"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Today
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Today"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Next7Days
      {
        // The 7 is literal text, not a placeholder, so this text takes no argument.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Next 7 Days"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Print
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Print..."); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String PrintPreview
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Print Preview..."); }
      }
      
      /// <summary>
      /// Twenty-two entries, one per getter.
      /// </summary>
      private static Hashtable _strings;
      /// <summary>
      /// Runs once on first use of ContextMenu. A repeated key would throw during type
      /// initialization.
      /// </summary>
      static ContextMenu(){
        _strings = new Hashtable();
        _strings.Add("BackgroundColor","Background Color...");
        _strings.Add("Categories","Categories...");
        _strings.Add("Contacts","Contacts...");
        _strings.Add("Export","Export...");
        _strings.Add("GoToDate","Go to Date...");
        _strings.Add("GoToThisDate","Go to this date");
        _strings.Add("Import","Import...");
        _strings.Add("Label","Label");
        _strings.Add("NewAppointment","New Appointment");
        _strings.Add("NewEvent","New All Day Event");
        _strings.Add("NewRecurringAppointment","New Recurring Appointment");
        _strings.Add("NewRecurringEvent","New Recurring Event");
        _strings.Add("Open","Open");
        _strings.Add("Remove","Remove");
        _strings.Add("Resources","Resources...");
        _strings.Add("SaveAs","Save As...");
        _strings.Add("ShowTimeAs","Show time as");
        _strings.Add("TimeScale","{0} Minutes");
        _strings.Add("Today","Today");
        _strings.Add("Next7Days","Next 7 Days");
        _strings.Add("Print","Print...");
        _strings.Add("PrintPreview","Print Preview...");
        
        }
      
      public static string Item(string key, CultureInfo culture)
      {
        // Item("GoToDate", c) asks for "ContextMenu.GoToDate" with "Go to Date..." as the default.
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "ContextMenu."+key, (string)_strings[key], culture);
      }
      
      
    }
    /// <summary>
    /// Default category names, each a plain text with no placeholder.
    /// </summary>
    public static class Categories
    {
      [EndUserLocalizeOptions]
      public static System.String Business
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Business"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Competition
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Competition"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Favorites
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Favorites"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Gifts
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Gifts"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Goals
      {
        // The key is Goals while the text is "Goals/Objectives". The slash is literal text, not a
        // separator the code splits on.
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Goals/Objectives"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Holiday
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Holiday"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String HolidayCards
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Holiday Cards"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String HotContacts
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Hot Contacts"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Ideas
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Ideas"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String International
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "International"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String KeyCustomer
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Key Customer"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Miscellanneous
      {
        // The property and table key are spelled Miscellanneous, and the default text reads
        // Miscellaneous. Item needs the key exactly as spelled, which gives
        // "Categories.Miscellanneous".
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Miscellaneous"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Personal
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Personal"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String PhoneCalls
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Phone Calls"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Status
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Status"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Strategies
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Strategies"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Suppliers
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Suppliers"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Time
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Time & Expenses"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String VIP
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "VIP"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Waiting
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Waiting"); }
      }
      
      /// <summary>
      /// Twenty entries, one per getter.
      /// </summary>
      private static Hashtable _strings;
      /// <summary>
      /// Runs once on first use of Categories.
      /// </summary>
      static Categories(){
        _strings = new Hashtable();
        _strings.Add("Business","Business");
        _strings.Add("Competition","Competition");
        _strings.Add("Favorites","Favorites");
        _strings.Add("Gifts","Gifts");
        _strings.Add("Goals","Goals/Objectives");
        _strings.Add("Holiday","Holiday");
        _strings.Add("HolidayCards","Holiday Cards");
        _strings.Add("HotContacts","Hot Contacts");
        _strings.Add("Ideas","Ideas");
        _strings.Add("International","International");
        _strings.Add("KeyCustomer","Key Customer");
        _strings.Add("Miscellanneous","Miscellaneous");
        _strings.Add("Personal","Personal");
        _strings.Add("PhoneCalls","Phone Calls");
        _strings.Add("Status","Status");
        _strings.Add("Strategies","Strategies");
        _strings.Add("Suppliers","Suppliers");
        _strings.Add("Time","Time");
        _strings.Add("VIP","VIP");
        _strings.Add("Waiting","Waiting");
        
        }
      
      public static string Item(string key, CultureInfo culture)
      {
        // Item("HotContacts", c) asks for "Categories.HotContacts" with "Hot Contacts" as the
        // default.
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "Categories."+key, (string)_strings[key], culture);
      }
      
      
    }
    /// <summary>
    /// Appointment label names, including None. Business and Personal also exist in Categories, but
    /// with the "Labels." prefix here they are separate resources.
    /// </summary>
    public static class Labels
    {
      [EndUserLocalizeOptions]
      public static System.String Anniversary
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Anniversary"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Birthday
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Birthday"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Business
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Business"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Deadline
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Deadline"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Important
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Important"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String MustAttend
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Must Attend"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String NeedsPreparation
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Needs Preparation"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String None
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "None"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Personal
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Personal"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String PhoneCall
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Phone Call"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String TravelRequired
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Travel Required"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Vacation
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Vacation"); }
      }
      
      /// <summary>
      /// Twelve entries, one per getter.
      /// </summary>
      private static Hashtable _strings;
      /// <summary>
      /// Runs once on first use of Labels.
      /// </summary>
      static Labels(){
        _strings = new Hashtable();
        _strings.Add("Anniversary","Anniversary");
        _strings.Add("Birthday","Birthday");
        _strings.Add("Business","Business");
        _strings.Add("Deadline","Deadline");
        _strings.Add("Important","Important");
        _strings.Add("MustAttend","Must Attend");
        _strings.Add("NeedsPreparation","Needs Preparation");
        _strings.Add("None","None");
        _strings.Add("Personal","Personal");
        _strings.Add("PhoneCall","Phone Call");
        _strings.Add("TravelRequired","Travel Required");
        _strings.Add("Vacation","Vacation");
        
        }
      
      public static string Item(string key, CultureInfo culture)
      {
        // Item("MustAttend", c) asks for "Labels.MustAttend" with "Must Attend" as the default.
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "Labels."+key, (string)_strings[key], culture);
      }
      
      
    }
    /// <summary>
    /// The five availability statuses: busy, free, out of office, tentative and working elsewhere.
    /// </summary>
    public static class Statuses
    {
      [EndUserLocalizeOptions]
      public static System.String Busy
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Busy"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Free
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Free"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String OutOfOffice
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Out of Office"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String Tentative
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Tentative"); }
      }
      
      [EndUserLocalizeOptions]
      public static System.String WorkingElsewhere
      {
        get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Working Elsewhere"); }
      }
      
      /// <summary>
      /// Five entries, one per getter.
      /// </summary>
      private static Hashtable _strings;
      /// <summary>
      /// Runs once on first use of Statuses.
      /// </summary>
      static Statuses(){
        _strings = new Hashtable();
        _strings.Add("Busy","Busy");
        _strings.Add("Free","Free");
        _strings.Add("OutOfOffice","Out of Office");
        _strings.Add("Tentative","Tentative");
        _strings.Add("WorkingElsewhere","Working Elsewhere");
        
        }
      
      public static string Item(string key, CultureInfo culture)
      {
        // Item("OutOfOffice", c) asks for "Statuses.OutOfOffice" with "Out of Office" as the
        // default.
        return C1.Win.Localization.StringsManager.GetString(typeof(Strings), "Statuses."+key, (string)_strings[key], culture);
      }
      
      
    }
    /// <summary>
    /// Only a container. It has no table or Item of its own and holds the Exceptions and Strings
    /// classes, whose Item keys start with "C1Schedule.".
    /// </summary>
    public static class C1Schedule
    {
      /// <summary>
      /// Message texts for errors: a missing mapping, a value below 1, an unsupported format,
      /// invalid VCALENDAR data, a partial import, an end before the start, a missing XML node and
      /// an unsupported method.
      /// </summary>
      public static class Exceptions
      {
        /// <summary>
        /// MappingRequired and ValueLessThan1 lack the EndUserLocalizeOptions attribute that the
        /// other getters carry. {0} takes whatever lacks a MappingName.
        /// </summary>
        public static System.String MappingRequired
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "The required MappingName for the {0} is not specified."); }
        }
        
        public static System.String ValueLessThan1
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "The value is less than 1."); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String FormatNotSupported
        {
          // Formatting with csv gives "Format csv is not supported".
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Format {0} is not supported"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String InvalidVCALInformation
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "It is not valid VCALENDAR information"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String NotAllInforImported
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Not all information was imported due to not valid data."); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String StartEndValidationFailed
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "The End value should be greater than Start value."); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String XmlImportError
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cannot find C1Schedule node."); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String MethodNotSupported
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "This method is not supported on this operating system"); }
        }
        
        /// <summary>
        /// Seven entries keyed by getter name.
        /// </summary>
        private static Hashtable _strings;
        /// <summary>
        /// Runs once on first use of Exceptions.
        /// </summary>
        static Exceptions(){
          _strings = new Hashtable();
          _strings.Add("FormatNotSupported","Format {0} is not supported");
          _strings.Add("ValueLessThan1","The value is less than 1.");
          _strings.Add("InvalidVCALInformation","It is not valid VCALENDAR information");
          _strings.Add("NotAllInforImported","Not all information was imported due to not valid data.");
          _strings.Add("StartEndValidationFailed","The End value should be greater than Start value.");
          _strings.Add("XmlImportError","Cannot find C1Schedule node.");
          _strings.Add("MethodNotSupported","This method is not supported on this operating system");
          
          }
        
        public static string Item(string key, CultureInfo culture)
        {
          // Inside C1Schedule the simple name Strings resolves to the nested C1Schedule.Strings,
          // not the outer class, so the type is written out in full. The type argument here is
          // that nested class. Item("XmlImportError", c) asks for
          // "C1Schedule.Exceptions.XmlImportError" with "Cannot find C1Schedule node." as the
          // default.
          return C1.Win.Localization.StringsManager.GetString(typeof(C1.Win.Schedule.Localization.Strings.C1Schedule.Strings), "C1Schedule.Exceptions."+key, (string)_strings[key], culture);
        }
        
        
      }
      /// <summary>
      /// Words and sentence templates for describing a recurrence pattern in prose. Ordinals and
      /// day kinds fill the slots of the Occurs templates, and a Since text can follow one of them.
      /// </summary>
      public static class Strings
      {
        [EndUserLocalizeOptions]
        public static System.String Last
        {
          // The ordinals are in lower case so they fit mid-sentence. With MonthlyOnTheNWeekday,
          // formatting with "first" and Friday gives "Occurs the first Friday of every 1 month".
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "last"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String First
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "first"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String Second
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "second"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String Third
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "third"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String Fourth
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "fourth"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String Day
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "day"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String Weekday
        {
          // Two words and lower case ("week day"), unlike RecurrenceFormStrings.Weekday, which is
          // "Weekday".
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "week day"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String Weekend
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "weekend"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String Daily
        {
          // Daily is the fixed text for an interval of one day. EveryNDay below covers other
          // intervals.
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Occurs every day"); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \"Occurs every 3 days\"")]
        public static System.String EveryNDay
        {
          // Formatting with 3 gives "Occurs every 3 days".
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Occurs every {0} days"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String OnWorkingDays
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Occurs every week day"); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \"Occurs day 24 of ever 1 month\"")]
        public static System.String Monthly
        {
          // "every 1 month" is literal and {0} is the day. Formatting with 24 gives "Occurs day 24
          // of every 1 month".
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Occurs day {0} of every 1 month"); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \"Occurs day 24 of every 2 months\"")]
        public static System.String EveryNMonth
        {
          // The arguments are in reverse order: {0} is the month count and {1} is the day.
          // Format(EveryNMonth, 2, 24) gives "Occurs day 24 of every 2 months". A translation may
          // reorder the slots, but each index keeps its meaning.
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Occurs day {1} of every {0} months"); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \"Occurs the first Friday of every 1 month\"")]
        public static System.String MonthlyOnTheNWeekday
        {
          // {0} takes an ordinal and {1} a day name. Formatting with "last" and Monday gives
          // "Occurs the last Monday of every 1 month".
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Occurs the {0} {1} of every 1 month"); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \"Occurs the first Friday of every 2 months\"")]
        public static System.String EveryNMonthOnTheNWeekday
        {
          // {0} is the month count, {1} the ordinal and {2} the day. Format with 2, "first" and
          // Friday gives "Occurs the first Friday of every 2 months".
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Occurs the {1} {2} of every {0} months"); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \"Occurs every Monday\"")]
        public static System.String Weekly
        {
          // {0} takes the day text. Formatting with Monday gives "Occurs every Monday".
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Occurs every {0}"); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \"Occurs every 2 weeks on Monday\"")]
        public static System.String EveryNWeek
        {
          // {0} is the week count and {1} the day text. Formatting with 2 and Monday gives "Occurs
          // every 2 weeks on Monday".
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Occurs every {0} weeks on {1}"); }
        }
        
        [EndUserLocalizeOptions]
        public static System.String IncorrectPattern
        {
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "incorrect recurrence pattern"); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \"Occurs every December 31\"")]
        public static System.String Yearly
        {
          // {1} comes before {0}. Format(Yearly, 31, "December") gives "Occurs every December 31".
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Occurs every {1} {0}"); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \"Occurs the 2 Friday of December\"")]
        public static System.String YearlyNth
        {
          // Formatting with "first", Friday and December gives "Occurs the first Friday of
          // December".
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Occurs the {0} {1} of {2}"); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \" effective 4.12.2007 from 8:00 to 8:20.\"")]
        public static System.String Since
        {
          // Starts with a space and ends with a period. Appended directly after an Occurs text, it
          // completes the sentence, for example "Occurs every day effective ... from 8:00 to
          // 8:20." {0} takes the start date and {1} and {2} take the times.
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), " effective {0} from {1} to {2}."); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \" effective 4.12.2007 from 8:00 to 8:20, 5 times.\"")]
        public static System.String SinceNTimes
        {
          // Same as Since with a count in {3}. Formatting 5 into {3} ends the sentence with ", 5
          // times."
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), " effective {0} from {1} to {2}, {3} times."); }
        }
        
        [EndUserLocalizeOptions(Description="template for phrases such as \" effective 4.12.2007 until 10.12.2007 from 8:00 to 8:20.\"")]
        public static System.String SinceUntil
        {
          // Four slots: {0} and {1} take the first and last dates, and {2} and {3} take the start
          // and end times.
          get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), " effective {0} until {1} from {2} to {3}."); }
        }
        
        /// <summary>
        /// Twenty-three entries, one per getter.
        /// </summary>
        private static Hashtable _strings;
        /// <summary>
        /// Runs once on first use of C1Schedule.Strings. A repeated key here would throw during
        /// type initialization.
        /// </summary>
        static Strings(){
          _strings = new Hashtable();
          _strings.Add("First","first");
          _strings.Add("Second","second");
          _strings.Add("Third","third");
          _strings.Add("Fourth","fourth");
          _strings.Add("Last","last");
          _strings.Add("Day","day");
          _strings.Add("Weekday","week day");
          _strings.Add("Weekend","weekend");
          _strings.Add("Daily","Occurs every day");
          _strings.Add("EveryNDay","Occurs every {0} days");
          _strings.Add("OnWorkingDays","Occurs every week day");
          _strings.Add("Monthly","Occurs day {0} of every 1 month");
          _strings.Add("EveryNMonth","Occurs day {1} of every {0} months");
          _strings.Add("MonthlyOnTheNWeekday","Occurs the {0} {1} of every 1 month");
          _strings.Add("EveryNMonthOnTheNWeekday","Occurs the {1} {2} of every {0} months");
          _strings.Add("Weekly","Occurs every {0}");
          _strings.Add("EveryNWeek","Occurs every {0} weeks on {1}");
          _strings.Add("IncorrectPattern","incorrect recurrence pattern");
          _strings.Add("Yearly","Occurs every {1} {0}");
          _strings.Add("YearlyNth","Occurs the {0} {1} of {2}");
          _strings.Add("Since"," effective {0} from {1} to {2}.");
          _strings.Add("SinceNTimes"," effective {0} from {1} to {2}, {3} times.");
          _strings.Add("SinceUntil"," effective {0} until {1} from {2} to {3}.");
          
          }
        
        public static string Item(string key, CultureInfo culture)
        {
          // Item("EveryNWeek", c) asks for "C1Schedule.Strings.EveryNWeek" with "Occurs every {0}
          // weeks on {1}" as the default. The fully qualified typeof names this same nested class.
          return C1.Win.Localization.StringsManager.GetString(typeof(C1.Win.Schedule.Localization.Strings.C1Schedule.Strings), "C1Schedule.Strings."+key, (string)_strings[key], culture);
        }
        
        
      }
    }
  }
}
