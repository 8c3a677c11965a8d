using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

using C1.Util.Localization;

namespace AppRoot.Localization
{
	/// <summary>
	/// The culture the program's texts are shown in: the UI culture unless set.
	/// </summary>
	public static class Localizer
	{
		private static CultureInfo _culture;

		public static CultureInfo Culture
		{
			get { return _culture ?? CultureInfo.CurrentUICulture; }
			set { _culture = value; }
		}
	}
}

namespace AppRoot.Design
{
	/// <summary>
	/// Translates a form's texts from a languages file:
	/// &lt;Languages&gt;&lt;Language Name="deu"&gt;&lt;String Text="File"&gt;Datei&lt;/String&gt;...
	/// A language is found by its three-letter ISO name; texts with no entry stay as they are.
	/// </summary>
	public class Localizer
	{
		private readonly Hashtable _table = new Hashtable();

		public Localizer(string fileName, CultureInfo culture)
		{
			XElement language = XDocument.Load(fileName).Root.Elements("Language")
				.FirstOrDefault(l => (string)l.Attribute("Name") == culture.ThreeLetterISOLanguageName);
			if (language != null)
			{
				foreach (XElement s in language.Elements("String"))
				{
					_table[(string)s.Attribute("Text")] = s.Value;
				}
			}
		}

		public void Translate(Control control)
		{
			C1Localizer.LocalizeControl(control, null, _table);
		}
	}
}
