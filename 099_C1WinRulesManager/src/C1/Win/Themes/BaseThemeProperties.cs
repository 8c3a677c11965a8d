/*
 * Supplies default StyleTemplate values for control, header, content, highlight, clickable and
 * label styling through one shared instance. Each property builds its template on first access and
 * caches it in a field, so later calls return the same object. The Content and Clickable templates
 * carry nested templates for the hot, pressed and hot-pressed states, and Content also carries a
 * disabled state. Solid backgrounds are built by GetSolidBackground. ControlThemeVersion holds two
 * version strings, Min and Current.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using SmartAssembly.Attributes;

namespace C1.Win.Themes
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class ControlThemeVersion
	{
		public static readonly string Min = "1.0 5.0.20133.12";
		public static readonly string Current = "1.1 5.0.20141.20";
	}

	internal class BaseThemeProperties
	{
		private StyleTemplate _control = null;
		private StyleTemplate _header = null;
		private StyleTemplate _content = null;
		private StyleTemplate _highlight = null;
		private StyleTemplate _clickable = null;
		private StyleTemplate _text = null;

		/// <summary>
		/// The constructor is protected, so outside code reaches this class through Instance or a
		/// subclass.
		/// </summary>
		protected BaseThemeProperties()
		{
		}

		private static BaseThemeProperties _instance = null;

		public static BaseThemeProperties Instance
		{
			get
			{
				// The instance is created on the first read of Instance and reused after that.
				return _instance ?? (_instance = new BaseThemeProperties());
			}
		}

		public StyleTemplate Control
		{
			get
			{
				// The template is built only when the field is still null, so every reader shares
				// one cached object.
				if (_control == null)
				{
					_control = new StyleTemplate(GetSolidBackground(Color.FromArgb(0xF0,0xF0,0xF0)),
						Color.FromArgb(100, 100, 100),
						Color.FromArgb(0, 0, 0), 0, 0, null, null, null, null);
				}
				return _control;
			}
		}

		public StyleTemplate Header
		{
			get
			{
				if (_header == null)
				{
					// Unlike Control, the header template passes no background provider.
					_header = new StyleTemplate(null,
						Color.FromArgb(100, 100, 100),
						Color.FromArgb(0, 0, 0), 3, 0, null, null, null, null);
				}
				return _header;
			}
		}

		public StyleTemplate Content
		{
			get
			{
				if (_content == null)
				{
					// The hot, pressed and hot-pressed variants all use a white background and
					// differ only in their other colors; the disabled variant uses the same light
					// gray as Control.
					StyleTemplate hot = new StyleTemplate(GetSolidBackground(Color.FromArgb(0xFF, 0xFF, 0xFF)),
						Color.FromArgb(23, 23, 23),
						Color.FromArgb(0, 0, 0),
						0, 0, null, null, null, null);

					StyleTemplate pressed = new StyleTemplate(GetSolidBackground(Color.FromArgb(0xFF, 0xFF, 0xFF)),
						Color.FromArgb(0, 120, 215),
						Color.FromArgb(0, 0, 0),
						0, 0, null, null, null, null);

					StyleTemplate hotPressed = new StyleTemplate(GetSolidBackground(Color.FromArgb(0xFF, 0xFF, 0xFF)),
						Color.FromArgb(0, 120, 215),
						Color.FromArgb(0, 0, 0),
						0, 0, null, null, null, null);

					StyleTemplate disabled = new StyleTemplate(GetSolidBackground(Color.FromArgb(0xF0, 0xF0, 0xF0)),
						Color.FromArgb(0, 0, 0),
						Color.FromArgb(0xF4, 0xF7, 0xFC),
						0, 0, null, null, null, null);

					_content = new StyleTemplate(GetSolidBackground(Color.FromArgb(0xFF, 0xFF, 0xFF)),
						Color.FromArgb(122, 122, 122),
						Color.FromArgb(0, 0, 0),
						0, 0,
						hot, pressed, hotPressed, disabled);
				}
				return _content;
			}
		}

		public StyleTemplate Highlight
		{
			get
			{
				if (_highlight == null)
				{
					// The system colors are read once, when the template is first built; because
					// the result is cached, later system color changes are not picked up.
					_highlight = new StyleTemplate(GetSolidBackground(SystemColors.Highlight),
						SystemColors.WindowFrame,
						SystemColors.HighlightText, 0, 0, null, null, null, null);
				}
				return _highlight;
			}
		}

		public StyleTemplate Clickable
		{
			get
			{
				if (_clickable == null)
				{
					StyleTemplate hot = new StyleTemplate(GetSolidBackground(Color.FromArgb(0xE5, 0xF1, 0xFB)),
						Color.FromArgb(0, 120, 215),
						Color.FromArgb(0, 0, 0),
						0, 0, null, null, null, null);

					StyleTemplate pressed = new StyleTemplate(GetSolidBackground(Color.FromArgb(0xE1, 0xE1, 0xE1)),
						Color.FromArgb(0, 120, 215),
						Color.FromArgb(0, 0, 0),
						0, 0, null, null, null, null);

					StyleTemplate hotPressed = new StyleTemplate(GetSolidBackground(Color.FromArgb(0xCC, 0xE4, 0xF7)),
						Color.FromArgb(0, 84, 153),
						Color.FromArgb(0, 0, 0),
						0, 0, null, null, null, null);

					// Clickable passes null for the disabled variant, whereas Content supplies
					// one.
					_clickable = new StyleTemplate(GetSolidBackground(Color.FromArgb(0xE1, 0xE1, 0xE1)),
						Color.FromArgb(100, 100, 100),
						Color.FromArgb(0, 0, 0),
						0, 0, hot, pressed, hotPressed, null);
				}
				return _clickable;
			}
		}

		public StyleTemplate Label
		{
			get
			{
				// The Label template is cached in the _text field.
				if (_text == null)
				{
					_text = new StyleTemplate(null,
						Color.FromArgb(100, 100, 100),
						Color.FromArgb(0, 0, 0), 0, 0, null, null, null, null);
				}
				return _text;
			}
		}

		private static BackgroundBrushProvider GetSolidBackground(Color c)
		{
			// Each call creates a new provider, so no two templates share a background provider
			// instance.
			return new BackgroundBrushProvider() { BackColor = c };
		}
	}

}
