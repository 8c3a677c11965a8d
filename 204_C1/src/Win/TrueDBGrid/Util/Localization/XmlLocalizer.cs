/*
 * Translates UI text using XML documents embedded as manifest resources alongside the type being
 * localized. SetResource stores a culture code and the document's shared strings element in static
 * fields. GetString then reads those fields to map an English string to the chosen language, and
 * returns its input unchanged until SetResource runs. LocalizeControl instead looks up a
 * per-culture element for the control's type, sets Text and list items on named descendants, and
 * repeats this for child controls. All lookups go through GetLocalizationDocument, which loads a
 * fresh XmlDocument on each call.
 */
using System.Xml;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

namespace C1.Win.TrueDBGrid.Util.Localization
{
	class XmlLocalizer
	{
		#region Properties and Fields

        /// <summary>
        /// Holds the strings element from the last SetResource call, or null when no matching
        /// resource or element exists; every GetString caller shares it.
        /// </summary>
        static private XmlNode s_localizationNode = null;

		/// <summary>
		/// Two-letter code chosen by SetResource; the initial "en" makes GetString return its keys
		/// untranslated.
		/// </summary>
		static private string s_culture = "en";

		/// <summary>
		/// Replaces both static fields together, so a later call redirects every following
		/// GetString lookup to the new language and resource type.
		/// </summary>
		public static void SetResource(System.Type resourceType, Language language)
		{
			s_culture = GetCulture(language);
			s_localizationNode = GetLocalizationResources(resourceType);
		}

        #endregion Properties and Fields

        #region Methods

        /// <summary>
        /// The English text itself is the key. With culture "de", index "Cancel" selects the string
        /// element whose en child is "Cancel" and returns the text of its de child. Any missing
        /// step (no resource, no entry, no child for the culture, or empty text) falls back to
        /// returning index.
        /// </summary>
        public static string GetString(string index)
		{
			if (s_culture == "en" || s_localizationNode == null)
			{
				return index;
			}

			string xpath = string.Format("string[en = \"{0}\"]", index);

			XmlNode node = s_localizationNode.SelectSingleNode(xpath);
			if (node == null)
			{
				return index;
			}

			node = node.SelectSingleNode(s_culture);

			if (node == null || string.IsNullOrEmpty(node.InnerText))
			{
				return index;
			}

			return node.InnerText;
		}

		private static string GetCulture(Language language)
		{
			// Languages without a case below, such as Default, keep the current UI culture's
			// two-letter code.
			string culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			switch (language)
			{
				case Language.Arabic:
					culture = "ar";
					break;
				case Language.Czech:
					culture = "cs";
					break;
				case Language.Danish:
					culture = "da";
					break;
				case Language.Dutch:
					culture = "nl";
					break;
				case Language.English:
					culture = "en";
					break;
                case Language.Finnish:
                    culture = "fi";
                    break;
				case Language.French:
					culture = "fr";
					break;
				case Language.German:
					culture = "de";
					break;
				case Language.Greek:
					culture = "el";
					break;
				case Language.Hebrew:
					culture = "he";
					break;
				case Language.Italian:
					culture = "it";
					break;
                case Language.Japanese:
                    culture = "ja";
                    break;
				case Language.Norwegian:
					culture = "no";
					break;
				case Language.Polish:
					culture = "pl";
					break;
				case Language.Portuguese:
					culture = "pt";
					break;
				case Language.Russian:
					culture = "ru";
					break;
				case Language.Slovak:
					culture = "sk";
					break;
				case Language.Spanish:
					culture = "es";
					break;
				case Language.Swedish:
					culture = "sv";
					break;
				case Language.Chinese:
					culture = "zh";
					break;
                case Language.Turkish:
                    culture = "tr";
                    break;
            }
			return culture;
		}

		/// <summary>
		/// Return CultureInfo for specified Language.
		/// </summary>
		/// <param name="language">language to return CultureInfo for.</param>
        /// <returns>The name of the windows culture given name as standard abbreviation.</returns>
		public static CultureInfo GetCultureInfo(Language language)
		{
			// Throws CultureNotFoundException when the mapped code is not a culture known to the
			// system. The invariant UI culture's code ("iv") is no culture name, so it maps to the
			// invariant culture itself.
			if (language == Language.Default && CultureInfo.CurrentUICulture.Equals(CultureInfo.InvariantCulture))
				return CultureInfo.InvariantCulture;
			return CultureInfo.GetCultureInfo(GetCulture(language));
		}

        /// <summary>
        /// Maps language to a culture code, then localizes control and its same-assembly
        /// descendants; returns false when the control's type has no resource or no element for
        /// that culture.
        /// </summary>
        public static bool LocalizeControl(Control control, Language language)
        {
            string culture = GetCulture(language);
            return LocalizeControl(control, culture);
        }

		private static bool LocalizeControl(Control control, string culture)
		{
			// Looks for culture[@id=code] under the root of the resource named after the control's
			// runtime type.
			XmlNode controlTextNode = GetLocalizationResources(control, culture);
			if (controlTextNode == null)
			{
				return false;
			}

			// Each child is expected to carry a name attribute naming the target, plus optional
			// text and items attributes; names that match nothing are skipped.
			foreach (XmlNode node in controlTextNode.ChildNodes)
			{
				string name = node.Attributes["name"].Value;

				// find control
				ControlItem ctl = FindControl(control, name);
			
				if (ctl != null)
				{
					XmlAttribute textAttribute = node.Attributes["text"];
					if (textAttribute != null)
					{
						ctl.Text = textAttribute.Value;
					}

					XmlAttribute itemsAttribute = node.Attributes["items"];
					if (itemsAttribute != null)
					{
						ctl.SetItems(itemsAttribute.Value);
					}
				}

			}

			// localize child controls too
			Assembly dllAssembly = control.GetType().Assembly;

			// Only children whose type lives in the same assembly as this control are visited, and
			// each recursion looks up the resource for the child's own type. The children's
			// results are ignored, so true means only that this control's culture element was
			// found.
			foreach (Control childControl in control.Controls)
			{
				if (childControl.GetType().Assembly == dllAssembly)
				{
					LocalizeControl(childControl, culture);
				}
			}
			return true;
		}


		/// <summary>
		/// Perform localization of C1 control based on localization XML resources.
		/// </summary>
		/// <param name="control">C1 control to localize.</param>
        /// <returns>True if control was localized.</returns>
		private static bool LocalizeControl(Control control)
		{
			string culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

			// Norwegian is tagged "nb" or "nn"
			if (culture == "nb" || culture == "nn")
				culture = "no";

			if (culture == "en")
			{
				return false;
			}

			return LocalizeControl(control, culture);
		}

		/// <summary>
		/// Controls.Find with true searches all descendants by Name, and the first hit wins. Only
		/// when nothing matches does it look at tool strip items, and then only in ToolStrips that
		/// are direct children and one level of drop-down items; returns null if none is found.
		/// </summary>
		private static ControlItem FindControl(Control control, string name)
		{
			Control[] controls = control.Controls.Find(name, true);
			if (controls.Length != 0)
			{
				return new ControlItem(controls[0]);
			}
			else
			{
				foreach (Control child in control.Controls)
				{
					ToolStrip toolStrip = child as ToolStrip;
					if (toolStrip != null)
					{
						ToolStripItem tsi = toolStrip.Items[name];
						if (tsi != null)
						{
							return new ControlItem(tsi);
						}

						foreach (ToolStripItem item in toolStrip.Items)
						{
							ToolStripDropDownItem dditem = item as ToolStripDropDownItem;
							if (dditem != null)
							{
								ToolStripItem subitem = dditem.DropDownItems[name];
								if (subitem != null)
								{
									return new ControlItem(subitem);
								}
							}
						}
					}
				}
			} 

			return null;
		}

		/// <summary>
		/// Wraps exactly one of a Control or a ToolStripItem so the localization loop can set text
		/// on either.
		/// </summary>
		class ControlItem
		{
			Control _ctl;
			ToolStripItem _tsi;

			public ControlItem(Control ctl)
			{
				_ctl = ctl;
			}

			public ControlItem(ToolStripItem tsi)
			{
				_tsi = tsi;
			}

			public string Text
			{
				set
				{
					if (_ctl != null)
					{
						_ctl.Text = value;
					}
					else
					{
						_tsi.Text = value;
					}
				}
			}

			/// <summary>
			/// Replaces the list contents of a ComboBox or ListBox with the '|'-separated parts;
			/// for example, "Yes|No|Maybe" gives three entries. Wrapped tool strip items and other
			/// controls are left unchanged.
			/// </summary>
			public void SetItems(string items)
			{
				ComboBox combobox = _ctl as ComboBox;

				if (combobox != null)
				{
					combobox.Items.Clear();

					foreach (string item in items.Split('|'))
					{
						combobox.Items.Add(item);
					}

					return;
				}

				ListBox listbox = _ctl as ListBox;

				if (listbox != null)
				{
					listbox.Items.Clear();

					foreach (string item in items.Split('|'))
					{
						listbox.Items.Add(item);
					}

					return;
				}
			}
		}

		/// <summary>
		/// Search hard in localization file for string for particular culture.
		/// </summary>
		/// <param name="instance">Object we give resources for.</param>
		/// <param name="culture">Culture we give resources for.</param>
		/// <returns>XmlNode or null.</returns>
		private static XmlNode GetLocalizationResources(object instance, string culture)
		{
			return GetLocalizationResources(instance.GetType(), culture);
		}

		private static XmlNode GetLocalizationResources(System.Type instanceType, string culture)
		{
			XmlDocument xmlDoc = GetLocalizationDocument(instanceType);

			if (xmlDoc != null)
			{
				// With culture "de" this selects culture[@id="de"] directly under the document
				// element.
				string xpath = string.Format("culture[@id=\"{0}\"]", culture);
				XmlNode languageNode = xmlDoc.DocumentElement.SelectSingleNode(xpath);
				if (languageNode != null)
				{
					return languageNode;
				}
			}
			return null;
		}

		/// <summary>
		/// Search hard in localization file for string that is common for all languages.
		/// </summary>
		/// <param name="instanceType">Type we give resources for.</param>
		/// <returns>XmlNode or null.</returns>
		private static XmlNode GetLocalizationResources(System.Type instanceType)
		{
			XmlDocument xmlDoc = GetLocalizationDocument(instanceType);

			if (xmlDoc != null)
			{
				XmlNode stringsNode = xmlDoc.DocumentElement.SelectSingleNode("strings");
				if (stringsNode != null)
				{
					return stringsNode;
				}
			}
			return null;
		}

		private static XmlDocument GetLocalizationDocument(object instance)
		{
			return GetLocalizationDocument(instance.GetType());
		}

        private static XmlDocument GetLocalizationDocument(System.Type instanceType)
		{
			// Uses the short type name only, so a type Grid matches any resource whose name ends
			// in "Grid.Localize.xml", whatever its namespace prefix; the first such name in the
			// manifest list is loaded.
			string resourceFileName = string.Format("{0}.Localize.xml", instanceType.Name);

			Assembly a = instanceType.Assembly;

			foreach (string resourceName in a.GetManifestResourceNames())
			{
				if (resourceName.EndsWith(resourceFileName))
				{
					// The stream is disposed after Load has read the whole document into memory.
					using (Stream resourceXml = a.GetManifestResourceStream(resourceName))
					{
						XmlDocument xmlDoc = new XmlDocument();
						xmlDoc.Load(resourceXml);
						return xmlDoc;
					}
				}
			}
			return null;
		}

		#endregion Methods
	}
}
