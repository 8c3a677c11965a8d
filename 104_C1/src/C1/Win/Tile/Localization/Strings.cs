using System;
using System.Collections.Generic;
using System.Text;

namespace C1.Win.Tile.Localization
{
	/// <summary>
	/// Runtime message strings. Unlike DesignStrings, UICulture here is read fresh on each access.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Strings
	{
		private static System.Resources.ResourceManager s_ResourceManager;

		/// <summary>
		/// Gets or sets a resource manager.
		/// </summary>
		public static System.Resources.ResourceManager ResourceManager
		{
			get { return s_ResourceManager; }
			set 
			{ 
				s_ResourceManager = value; 
			}
		}

		/// <summary>
		/// Gets a CurrentUICulture property.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture
		{
			get
			{
				return System.Globalization.CultureInfo.CurrentUICulture;
			}
		}

		/// <summary>
		/// Looks up a localized string similar to "'{0}' is not valid for '{1}'. It must be greater than or equal to {2}.".
		/// </summary>
		public static string MustBeGreaterOrEqual
		{
			// Keep {0}, {1} and {2} in translations; callers supply the value, the property name
			// and the limit.
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "'{0}' is not valid for '{1}'. It must be greater than or equal to {2}."); }
		}

		/// <summary>
		/// Looks up a localized string similar to "'{0}' is not valid for '{1}'. It must be less than or equal to {2}.".
		/// </summary>
		public static string MustBeLessOrEqual
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "'{0}' is not valid for '{1}'. It must be less than or equal to {2}."); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Set Property 'Index'".
		/// </summary>
		public static string SetIndexPropertyTransaction
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Set Property 'Index'"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Move '{0}' from '{1}' to '{2}'".
		/// </summary>
		public static string MoveItemTransaction
		{
			// Keep all three placeholders: the moved item, the source and the target.
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Move '{0}' from '{1}' to '{2}'"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "{0} has already been added to a collection.".
		/// </summary>
		public static string AlreadyAdded
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "{0} has already been added to a collection."); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Tile.{0} property is mapped twice.".
		/// </summary>
		public static string PropertyMappedTwice
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Tile.{0} property is mapped twice."); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Lookup.DataSource must support IList or IListSource interfaces.".
		/// </summary>
		public static string InsufficientDataSource
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Lookup.DataSource must support IList or IListSource interfaces."); }
        }

        /// <summary>
        /// Looks up a localized string similar to "Default Template".
        /// </summary>
        public static string DefaultTemplate
        {
            get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Default Template"); }
        }

        /// <summary>
        /// Looks up a localized string similar to "Load '{0}' from XML file".
        /// </summary>
        public static string LoadTransaction
        {
            get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Load '{0}' from XML file"); }
        }

        /// <summary>
        /// Looks up a localized string similar to "Definition of a C1TileControl is not found.".
        /// </summary>
        public static string XmlDefinitionNotFound
        {
            get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Definition of a C1TileControl is not found."); }
        }
	}
}
