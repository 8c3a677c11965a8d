using System.Reflection;
using System.ComponentModel;
using C1.Win.RulesManager.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.RulesManager.Styles
{
	/// <summary>
	/// Defines a style used to paint the layout control header.
	/// </summary>
	public class StringsStyle : C1.Win.Themes.BaseC1FrameworkStyle
	{
		/// <summary>
		/// All three text styles are created here, so Header, Titles and Labels are never null
		/// after construction and the methods below use them unchecked.
		/// </summary>
		internal StringsStyle()
		{
			Header = new TextStyle();
			Titles = new TextStyle();
			Labels = new TextStyle();
		}

		/// <summary>
		/// The TextStyle containing display attributes that determine the general appearance of the control header on the screen.
		/// </summary>
		[C1Description("Style.Header", "The TextStyle containing display attributes that determine the general appearance of the control header on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TextStyle Header
		{
			get { return (TextStyle)GetProperty("Header"); }
			set { SetProperty(value, "Header"); }
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeHeader()
		{
			// The header style is saved as content only when one of its settings has been changed.
			return !Header.IsDefault;
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetHeader()
		{
			// Resets in place, so references to Header stay valid.
			Header.Reset();
		}

		/// <summary>
		/// The TextStyle containing display attributes that determine the general appearance of the titles on the screen.
		/// </summary>
		[C1Description("Style.Titles", "The TextStyle containing display attributes that determine the general appearance of the titles on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TextStyle Titles
		{
			get { return (TextStyle)GetProperty("Titles"); }
			set { SetProperty(value, "Titles"); }
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeTitles()
		{
			// Titles are saved only when changed from their defaults.
			return !Titles.IsDefault;
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetTitles()
		{
			Titles.Reset();
		}

		/// <summary>
		/// The TextStyle containing display attributes that determine the general appearance of the label elements on the screen.
		/// </summary>
		[C1Description("Style.Titles", "The TextStyle containing display attributes that determine the general appearance of the label elements on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TextStyle Labels
		{
			get { return (TextStyle)GetProperty("Labels"); }
			set { SetProperty(value, "Labels"); }
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeLabels()
		{
			// Labels are saved only when changed from their defaults.
			return !Labels.IsDefault;
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetLabels()
		{
			// Resets the existing Labels style in place.
			Labels.Reset();
		}
	}
}
