/*
 * Supplies designer description and category attributes, plus a small set of designer strings, all
 * tied to DesignStrings as their resource type. Both attribute classes pass typeof(DesignStrings)
 * to their base constructors, so every key they carry is looked up against this class. Each string
 * property calls StringsManager.GetString with its own getter's MethodBase and a literal text. The
 * resource manager is assigned from outside, and the UI culture is captured on first read.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.Localization;


namespace C1.Win.FlexViewer.Localization
{
	#region C1DescriptionAttribute
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType()]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// Forwards the key and description unchanged, adding only DesignStrings as the type to
		/// look them up against.
		/// </summary>
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description)
		{
		}
	}
	#endregion

	#region C1CategoryAttribute
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType()]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// Takes only a category name and calls the base overload that has no separate key.
		/// </summary>
		public C1CategoryAttribute(string categoryName)
			: base(typeof(DesignStrings), categoryName)
		{
		}
		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(DesignStrings), key, categoryName)
		{
		}
	}
	#endregion

	#region DesignStrings
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType()]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal static class DesignStrings
	{
		#region Common fields
		/// <summary>
		/// Null until something assigns ResourceManager; the getter returns whatever was last
		/// stored, including null.
		/// </summary>
		private static ResourceManager _rm;
		/// <summary>
		/// Filled lazily by UICulture and never reset, so changes to CurrentUICulture after the
		/// first read are not picked up.
		/// </summary>
		private static CultureInfo _ci;
		#endregion

		#region Common properties and methods
		public static ResourceManager ResourceManager
		{
			get
			{
				return _rm;
			}
			set
			{
				_rm = value;
			}
		}

		public static CultureInfo UICulture
		{
			get
			{
				if(_ci == null)
					_ci = System.Globalization.CultureInfo.CurrentUICulture;
				return _ci;
			}
		}
		#endregion

		#region Strings() Properties

		/// <summary>
		/// Designer string {About SelbeVex}
		/// </summary>
		public static string AboutSelbeVex
		{
			get
			{
				// GetCurrentMethod yields this getter's own MethodBase, so each property hands
				// StringsManager a different member along with its literal.
				return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About SelbeVex");
			}
		}

		/// <summary>
		/// Designer string {Localize...}
		/// </summary>
		public static string Localize
		{
			get
			{
				return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Localize...");
			}
		}

		/// <summary>
		/// Designer string {(none)}
		/// </summary>
		public static string None
		{
			get
			{
				return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(none)");
			}
		}

		/// <summary>
		/// Designer string {(unknown)}
		/// </summary>
		public static string Unknown
		{
			get
			{
				return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(unknown)");
			}
		}
		#endregion
	}
	#endregion
}
