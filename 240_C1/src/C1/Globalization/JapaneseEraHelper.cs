using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace C1.Globalization
{
	/// <summary>
	/// Provides helper methods for JapaneseCalendarEx
	/// </summary>
	public static class JapaneseEraHelper
	{
		/// <summary>
		/// Clears all JapaneseCalendarEx calendar Era information.
		/// </summary>
		public static void ClearJapaneseEras()
		{
			// DefaultInstance creates the instance on demand, so this test always passes.
			if (JapaneseCalendarEx.DefaultInstance != null)
			{
				JapaneseCalendarEx.DefaultInstance.ClearEras();
			}
		}

		/// <summary>
		/// Adds custom Japanese ERA information to the JapaneseCalendarEx calendar
		/// </summary>
		/// <param name="era">Era number</param>
		/// <param name="startTime">The start time for era period</param>
		/// <param name="endTime">The end time for era period</param>
		/// <param name="eraName">Japanese name for era</param>
		/// <param name="abbreviatedEraName">Japanese abbreviated name for era</param>
		/// <param name="englishEraName">English name for era</param>
		/// <param name="symbolEraName">One letter era name symbol</param>
		public static void AddJapaneseEra(int era, DateTime startTime, DateTime endTime, string eraName, string abbreviatedEraName, string englishEraName, string symbolEraName)
		{
			// Only negative values are refused; 0 is allowed and becomes an era that the calendar
			// ignores in its min/max scans.
			if (era < 0)
			{
				throw new ArgumentOutOfRangeException("era", "The era value must be non-negative integer.");
			}

			EraInfo eraInfo = new EraInfo(era, startTime, endTime, eraName, abbreviatedEraName, englishEraName, symbolEraName);
			JapaneseCalendarEx.DefaultInstance.AddEraInfo(eraInfo);
		}

		/// <summary>
		/// Reads erasInfo from configuration file and adds new ERA entries to default instance of JapaneseCalendarEx.
		/// sectionName parameter must contain name of configuration section, that will contain eras information.
		/// See http://en.wikipedia.org/wiki/List_of_Japanese_era_names for names of new eras.
		/// Input section name must contain Name-value pairs, where name is a new era start date in format "yyyy MM dd",
		/// value is a string that represent era names. Each era info in value must be delimited by comma, each era info must be in format
		/// "{one latin letter name symbol}_{abbreviated name}_{long name}_{era number}". Abbreviated name is a short one letter Japanese name 
		/// (as 平、明、大、昭).
		/// <code language="XML">
		///  <!-- This must be type = System.Configuration.NameValueConfigurationCollection -->
		///  <alternativeEras>																									
		///		<!-- This line define key(start date)/value(era names for era id=4) pair -->
		///		<!-- There can be as many lines as there are new eras -->
		///		<add key="1989 01 08" value="H_平_平成_4"/>
		///  </alternativeEras>
		/// </code>
		/// </summary>
		/// <param name="sectionName">Name of configuration section.</param>
		public static void ReadErasFromGCConfig(string sectionName)
		{
			// GetSection returns null when the section is absent; other types are ignored
			// silently.
			var section = System.Configuration.ConfigurationManager.GetSection(sectionName);
			if (section == null)
			{
				throw new ArgumentException("Configuration section {0} was not found", sectionName);
			}
			else
			{
				if (section is System.Collections.Specialized.NameValueCollection)
				{
					var collection = (System.Collections.Specialized.NameValueCollection)section;
					// Eras are replaced only when at least one entry exists, so an empty section
					// leaves the current eras.
					if (collection.Count > 0)
					{
						ClearJapaneseEras();

						string[] keys = new string[collection.Count];
						collection.AllKeys.CopyTo(keys, 0);

						for (int i = 0; i < keys.Length; i++)
						{
							DateTime start = DateTime.ParseExact(keys[i], "yyyy MM dd", System.Globalization.CultureInfo.InvariantCulture);
							// Each era ends one tick before the next key's date and the last never
							// ends, so keys must be listed in date order.
							DateTime end = (i < keys.Length - 1) ? DateTime.ParseExact(keys[i + 1], "yyyy MM dd", System.Globalization.CultureInfo.InvariantCulture).AddTicks(-1) : DateTime.MaxValue;
							string values = collection[keys[i]];
							// Only the first comma-separated item gives the era number, while the
							// names below come from the whole string.
							int era = int.Parse(values.Split(',')[0].Split('_')[3]);
							// Example "H_平_平成_4" gives symbol H, abbreviated 平, long name 平成, era
							// 4.
							string nameS = values.Split('_')[0];
							string nameM = values.Split('_')[1];
							string nameE = values.Split('_')[2];

							// The English name is always empty for eras read from configuration.
							JapaneseEraHelper.AddJapaneseEra(era, start, end, nameE, nameM, "", nameS);
						}
					}
				}
				else if (section is System.Configuration.NameValueConfigurationCollection)
				{
					var collection = (System.Configuration.NameValueConfigurationCollection)section;
					if (collection.Count > 0)
					{
						ClearJapaneseEras();

						string[] keys = new string[collection.Count];
						collection.AllKeys.CopyTo(keys, 0);

						for (int i = 0; i < keys.Length; i++)
						{
							DateTime start = DateTime.ParseExact(keys[i], "yyyy MM dd", System.Globalization.CultureInfo.InvariantCulture);
							DateTime end = (i < keys.Length - 1) ? DateTime.ParseExact(keys[i + 1], "yyyy MM dd", System.Globalization.CultureInfo.InvariantCulture).AddTicks(-1) : DateTime.MaxValue;
							// Same parsing as the NameValueCollection branch, but values come from
							// NameValueConfigurationElement.Value.
							string values = collection[keys[i]].Value;
							int era = int.Parse(values.Split(',')[0].Split('_')[3]);
							string nameS = values.Split('_')[0];
							string nameM = values.Split('_')[1];
							string nameE = values.Split('_')[2];

							JapaneseEraHelper.AddJapaneseEra(era, start, end, nameE, nameM, "", nameS);
						}
					}
				}
			}
		}
	}
}
