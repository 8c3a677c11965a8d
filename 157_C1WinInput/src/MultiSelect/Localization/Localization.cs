/*
 * Supplies localized strings for this control's designer and runtime messages. The two attribute
 * subclasses bind their key and text to DesignStrings as the resource type. Each string property
 * asks StringsManager.GetString for its text, passing its own getter's method info and an English
 * literal. DesignStrings and Strings each keep a ResourceManager slot that outside code can
 * assign, but the two handle culture differently.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using SmartAssembly.Attributes;
using System.Resources;
using System.Text;
using C1.Win.Localization;

namespace C1.Win.Input.MultiSelect.Localization
{
	[AttributeUsage(AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// Fixes the resource type to DesignStrings, so callers give only the key and the fallback
		/// description.
		/// </summary>
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description) { }
	}

	[AttributeUsage(AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// Only the category name is given, so the base overload is left to pick the key.
		/// </summary>
		public C1CategoryAttribute(string categoryName)
			: base(typeof(DesignStrings), categoryName) { }

		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(DesignStrings), key, categoryName) { }
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		#region Local Members

		/// <summary>
		/// Backing field for ResourceManager. It stays null until something assigns the property.
		/// </summary>
		static ResourceManager _rm;
		static System.Globalization.CultureInfo _ci;

		public static ResourceManager ResourceManager
		{
			get { return _rm; }
			set { _rm = value; }
		}

		public static System.Globalization.CultureInfo UICulture
		{
			get
			{
				// Reads CurrentUICulture once and caches it. After the first read, later changes
				// to the thread's UI culture are not seen here.
				if (_ci == null)
					_ci = System.Globalization.CultureInfo.CurrentUICulture;
				return _ci;
			}
		}
		#endregion Local Members

		/// <summary>
		/// Localized resource of Edit items.
		/// </summary>
		public static string EditItems
		{
			// GetCurrentMethod returns this getter, so the lookup is tied to the EditItems member.
			// The literal goes along as the English text.
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"Edit items"); }
		}

		/// <summary>
		/// Localized resource of Edit tags.
		/// </summary>
		public static string EditTags
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"Edit tags"); }
		}
	}
}
namespace C1.Win.Input.MultiSelect.Localization
{
	/// <summary>
	/// Contains a strongly typed references for the string resources.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	public static class Strings
	{
		#region Local Members

		static ResourceManager s_ResourceManager;

		public static ResourceManager ResourceManager
		{
			get { return s_ResourceManager; }
			set { s_ResourceManager = value; }
		}

		public static System.Globalization.CultureInfo UICulture
		{
			// Unlike DesignStrings.UICulture, nothing is cached: each read returns the thread's
			// current UI culture.
			get { return System.Globalization.CultureInfo.CurrentUICulture; }
		}
		#endregion Local Members

		/// <summary>
		/// Localized resource of Separator must be not empty string..
		/// </summary>
		public static string SeparatorMustBeNotEmptyString
		{
			// Same lookup pattern as DesignStrings. The getter's own method info and the English
			// literal are passed to StringsManager.
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"Separator must be not empty string."); }
		}
	}
}
