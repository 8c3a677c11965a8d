using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Util.Localization
{
	// Localization settings.
	/// <summary>
	/// Lists the supported languages.
	/// </summary>	
	public enum Language
	{
		/// <summary>
		/// Not set.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Arabic
		/// </summary>
		Arabic = 1,
		/// <summary>
		/// Czech
		/// </summary>
		Czech = 2,
		/// <summary>
		/// Danish
		/// </summary>
		Danish = 3,
		/// <summary>
		/// Dutch
		/// </summary>
		Dutch = 4,
		/// <summary>
		/// English
		/// </summary>
		English = 5,
		/// <summary>
		/// Finnish
		/// </summary>
		Finnish = 6,
		/// <summary>
		/// French
		/// </summary>
		French = 7,
		/// <summary>
		/// German
		/// </summary>
		German = 8,
		/// <summary>
		/// Greek
		/// </summary>
		Greek = 9,
		/// <summary>
		/// Hebrew
		/// </summary>
		Hebrew = 10,
		/// <summary>
		/// Italian
		/// </summary>
		Italian = 11,
		/// <summary>
		/// Japanese
		/// </summary>
		Japanese = 12,
		/// <summary>
		/// Norwegian
		/// </summary>
		Norwegian = 13,
		/// <summary>
		/// Polish
		/// </summary>
		Polish = 14,
		/// <summary>
		/// Portuguese
		/// </summary>
		Portuguese = 15,
		/// <summary>
		/// Russian
		/// </summary>
		Russian = 16,
		/// <summary>
		/// Slovak
		/// </summary>
		Slovak = 17,
		/// <summary>
		/// Spanish
		/// </summary>
		Spanish = 18,
		/// <summary>
		/// Swedish
		/// </summary>
		Swedish = 19,
		/// <summary>
		/// Chinese
		/// </summary>
		Chinese = 20,
		/// <summary>
		/// Turkish
		/// </summary>
		Turkish = 21,
		/// <summary>
		/// Persian
		/// </summary>
		Persian = 22,
		/// <summary>
		/// Korean
		/// </summary>
		Korean = 23,
		/// <summary>
		/// Chinese traditional
		/// </summary>
		ChineseTraditional = 24,
		/// <summary>
		/// Hungarian
		/// </summary>
		Hungarian = 25
	};

	/// <summary>
	/// Provides custom localization of grid components.
	/// </summary>	
	internal interface ICustomLocalizer
	{
        /// <summary>
        /// Gets the current language defined in this localizer.
        /// </summary>
        /// <returns>Current language.</returns>
        Language GetLanguage();

		/// <summary>
        /// Gets the localized version of the specified string.
		/// </summary>
        /// <param name="value">The value to be localized.</param>
        /// <param name="componentName">The name of component.</param>
        /// <param name="parent">Parent control.</param>
        /// <param name="component">Object containing the string.</param>
        string GetLocalizedString(string value, string componentName, Control parent, Component component);

	}
}
