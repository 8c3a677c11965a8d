/*
 * Describes one print template: where its document comes from, its display name, its preview
 * picture and the tag values read from it. Load clears the document wrapper held by the given
 * PrintInfo, fills it from an embedded resource or a file path, applies page settings, writes
 * PrintInfo's header, footer and legend values into document tags, and reads the tags back into
 * Tags. Three built-in templates are created on first use and then shared. DocumentFormat follows
 * StyleSource's extension only when the property setter is used, so the one-argument constructor
 * leaves it at 0.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Collections.Generic;
using System.IO;

namespace C1.Win.GanttView.Printing
{
	public class PrintStyle
	{
		public PrintStyle()
		{ }

		public PrintStyle(string styleSource)
		{
			_styleSource = styleSource;
		}

		/// <summary>
		/// Empty means no explicit name; the getter then reports the localized custom-style label.
		/// </summary>
		private string _styleName = "";
		public string StyleName
		{
			get
			{
				return string.IsNullOrEmpty(_styleName) ? Localization.Strings.Print.Options_Custom : _styleName;
			}
			set
			{
				_styleName = value;
			}
		}

		/// <summary>
		/// 0 for ordinary sources, 1 for sources ending in .c1dx; only the StyleSource setter
		/// changes it.
		/// </summary>
		private int _documentFormat = 0;
		public int DocumentFormat
		{
			get
			{
				return _documentFormat;
			}
		}

		private Image _previewImage;
		public Image PreviewImage
		{
			get
			{
				return _previewImage;
			}
			set
			{
				_previewImage = value;
			}
		}

		private string _styleSource = "";
		public string StyleSource
		{
			get
			{
				return _styleSource;
			}
			set
			{
				_styleSource = value;
				// The comparison ignores case: "Report.C1DX" gives 1 and "General.c1d" gives 0.
				if (_styleSource.EndsWith(".c1dx", StringComparison.OrdinalIgnoreCase))
				{
					_documentFormat = 1;
				}
				else
				{
					_documentFormat = 0;
				}
			}
		}

		private Dictionary<string, TagInfo> _tags = new Dictionary<string, TagInfo>();
		internal Dictionary<string, TagInfo> Tags
		{
			get
			{
				return _tags;
			}
		}

		/// <summary>
		/// Kept by Load so the tag methods below can read it; they rely on Load having run first.
		/// </summary>
		private PrintInfo _printInfo;

		internal bool Load(PrintInfo printInfo)
		{
			if (string.IsNullOrEmpty(this.StyleSource))
			{
				throw new ArgumentException(Localization.Strings.Print.Exception_StyleSourceIsNullOrEmpty, "StyleSource");
			}

			PrintDocumentWrapper pw = printInfo.PrintDocumentHelper;
			this._printInfo = printInfo;

			// Clear the document
			pw.Clear();

			// If the input stream is an underlying resource stream, using stream to load style.
			if (C1.Framework.ResourceLoader.GetStream(StyleSource) is Stream inStream)
			{
				// A resource with this name wins over a file path, and its stream is disposed as
				// soon as loading returns.
				pw.Load(inStream, DocumentFormat);
				inStream.Dispose();
			}
			else
			{
				// No resource matched, so StyleSource is taken as a path.
				pw.Load(StyleSource, DocumentFormat);
			}

			if (string.IsNullOrEmpty(StyleName))
			{
				StyleName = (string)pw.GetDocumentInfoProperty("Title");
			}

			// Update the pageSettings first to avoid changing page margins when preview
			if (_printInfo.CurrentPageSettings != null)
			{
				pw.SetPageSettings(_printInfo.CurrentPageSettings);
			}

			pw.SetValueToProperty("EmfType", System.Drawing.Imaging.EmfType.EmfPlusDual);
			pw.SetValueToProperty("CreationDevice", MeasurementDeviceEnum.Screen);

			// Tags are pushed into the document before ReadTags, so Tags sees the values just
			// written from PrintInfo.
			UpdateTagsFromStyle();

			// Read tags to fill this._tags
			pw.ReadTags(ref _tags);

			return true;
		}

		/// <summary>
		/// Each name is looked up as a PrintInfo property; a name with no public property of that
		/// name is skipped.
		/// </summary>
		static string[] _tagNames = { 
										"HeaderLeft", "HeaderCenter", "HeaderRight", "HeaderColor","HeaderFont",
										"FooterLeft", "FooterCenter", "FooterRight", "FooterColor", "FooterFont",
										"LegendLeft", "LegendCenter", "LegendRight", "LegendColor", "LegendFont", "LegendLabelColor", "LegendLabelFont", "LegendTextAreaWidth",
									};


		#region General & LegendEveryPage & LegendLastPage template. 
		/// <summary>
		/// Built on first read and then shared, so a change made to it is seen by every later user.
		/// </summary>
		static PrintStyle _general = null;
		internal static PrintStyle General
		{
			get
			{
				if (_general == null)
				{
					_general = new PrintStyle("General.c1d");
					_general.StyleName = Localization.Strings.Print.Options_General;
					_general.PreviewImage = C1.Framework.ResourceLoader.GetImage(typeof(PrintStyle).Assembly, "General.png");
				}
				return _general;
			}
		}

		static PrintStyle _legendEveryPage = null;
		internal static PrintStyle LegendEveryPage
		{
			get
			{
				if (_legendEveryPage == null)
				{
					_legendEveryPage = new PrintStyle("LegendEveryPage.c1d");
					_legendEveryPage.StyleName = Localization.Strings.Print.Options_LegendEveryPages;
					_legendEveryPage.PreviewImage = C1.Framework.ResourceLoader.GetImage(typeof(PrintStyle).Assembly, "LegendEveryPage.png");
				}
				return _legendEveryPage;
			}
		}

		static PrintStyle _legendLastPage = null;
		internal static PrintStyle LegendLastPage
		{
			get
			{
				if (_legendLastPage == null)
				{
					_legendLastPage = new PrintStyle("LegendLastPage.c1d");
					_legendLastPage.StyleName = Localization.Strings.Print.Options_LegendLastPage;
					_legendLastPage.PreviewImage = C1.Framework.ResourceLoader.GetImage(typeof(PrintStyle).Assembly, "LegendLastPage.png");
				}
				return _legendLastPage;
			}
		}

		#endregion

		internal void UpdateTagsFromStyle()
		{
			foreach (string tagName in _tagNames)
			{
				UpdateTagFromStyle(tagName);
			}
		}

		private System.Type _typePrintInfo = typeof(PrintInfo);
		private void UpdateTagFromStyle(string tagName)
		{
			PropertyInfo pi = _typePrintInfo.GetProperty(tagName);
			if (pi != null)
			{
				object value = pi.GetValue(_printInfo, null);
				// Only string values get placeholder replacement; other values go to the document
				// unchanged.
				if (value is string) value = ConvertToPrintDocTags(value.ToString());
				_printInfo.PrintDocumentHelper.SetDocumentTag(tagName, value);
			}
		}

		private string ConvertToPrintDocTags(string source)
		{
			// Replacements run in the dictionary's order, each on the result of the one before, so
			// text produced by one pair can be rewritten by a later pair.
			string result = source;
			foreach (KeyValuePair<string, string> kvp in _printInfo.StandardTags)
			{
				result = result.Replace(kvp.Key, kvp.Value);
			}
			return result;
		}
	}
}
