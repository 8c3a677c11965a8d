using System;

namespace C1.Win.Tile.Localization
{
	#region DesignDescriptionAttribute
	/// <summary>
	/// Description attribute that resolves its key against DesignStrings. The given description is
	/// used when the key has no resource.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]

	class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the C1DescriptionAttribute for a property or 
		/// event using a description read from the global resource file.
		/// </summary>
		/// <param name="key">Resource key name.</param>
		/// <param name="description">Resource description, displayed when the resource key was not found.</param>
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description)
		{ 
		}

	}
	#endregion DesignDescriptionAttribute

	#region DesignCategoryAttribute
	/// <summary>
	/// Category attribute that resolves against DesignStrings. The one-argument form uses the
	/// category name as its own key.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]

	class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the C1CategoryAttribute for a property or event 
		/// using the default category read from the global resource file.
		/// </summary>
		/// <param name="categoryName">Default category name.</param>
		public C1CategoryAttribute(string categoryName)
			: base(typeof(DesignStrings), categoryName)
		{
		}

		/// <summary>
		/// Initializes a new instance of the C1CategoryAttribute for a property or event
		/// using the localizable category read from the attached global resource file.
		/// </summary>
		/// <param name="key">Resource key name.</param>
		/// <param name="categoryName">Default category name.</param>
		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(DesignStrings), key, categoryName)
		{
		}
	}
	#endregion DesignCategoryAttribute

	#region DesignStrings
	/// <summary>
	/// Provides localized design-time strings.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DesignStrings
	{
		#region Resources
		/// <summary>
		/// Both fields are static and shared across all designers in the process.
		/// </summary>
		private static System.Resources.ResourceManager _rm;
		private static System.Globalization.CultureInfo _ci;

		/// <summary>
		/// Gets or sets a resource manager.
		/// </summary>
        public static System.Resources.ResourceManager ResourceManager
		{
			get { return _rm; }
			set
            {
                _rm = value;
            }
		}

		/// <summary>
		/// Gets a CurrentUICulture property.
		/// </summary>
        public static System.Globalization.CultureInfo UICulture
		{
			get
			{
				// The culture is captured on first access and cached. Later changes to
				// CurrentUICulture are not seen here, unlike Strings.UICulture.
				if (_ci == null)
				{
					_ci = System.Globalization.CultureInfo.CurrentUICulture;
				}
				return _ci;
			}
		}
		#endregion

		#region Common string constants

		/// <summary>
		/// Gets a localized string similar to "(default)".
		/// </summary>
		public static string DefaultItem
		{
			// Each property looks up its string by its own getter method through GetCurrentMethod.
			// Renaming a property therefore changes its resource key, and the literal becomes the
			// fallback. The literals are not kept as named constants, so each one must stay inside
			// its own getter.
			get { return
				C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "(default)"); }
        }

		#endregion

		/// <summary>
		/// Looks up a localized string similar to "Indicates whether the smart tag panel 
		/// should appear when a Tile or Group is selected.".
		/// </summary>
		public static string AutoPopupSmartTag
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Indicates whether the smart tag panel should appear when a Tile or Group is selected."); }
		}

		/// <summary>
		/// Looks up a localized string similar to "&Categorized".
		/// </summary>
		public static string Categorized
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "&Categorized"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "&Alphabetic".
		/// </summary>
		public static string Alphabetic
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "&Alphabetic"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "&Reset".
		/// </summary>
		public static string Reset
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "&Reset"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "&Description".
		/// </summary>
		public static string Description
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "&Description"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Move the selected item up".
		/// </summary>
		public static string MoveItemUp
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Move the selected item up"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Move the selected item down".
		/// </summary>
		public static string MoveItemDown
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Move the selected item down"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Duplicate the selected item".
		/// </summary>
		public static string DuplicateItem
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Duplicate the selected item"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "{0}.{1} Collection Editor".
		/// </summary>
		public static string CollectionEditor
		{
			// Format placeholders {0} and {1} must stay in every translation, because callers
			// format this string.
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "{0}.{1} Collection Editor"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Tile {0}".
		/// </summary>
		public static string TileX
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Tile {0}"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Group {0}".
		/// </summary>
		public static string GroupX
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Group {0}"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Template {0}".
		/// </summary>
		public static string TemplateX
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Template {0}"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "New Tile".
		/// </summary>
		public static string NewTile
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "New Tile"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "New Group".
		/// </summary>
		public static string NewGroup
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "New Group"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "New Template".
		/// </summary>
		public static string NewTemplate
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "New Template"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Group 1".
		/// </summary>
		public static string Group1
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Group 1"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Tile 1".
		/// </summary>
		public static string Tile1
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Tile 1"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Tile 2".
		/// </summary>
		public static string Tile2
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Tile 2"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "Tile 3".
		/// </summary>
		public static string Tile3
		{
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Tile 3"); }
		}

		/// <summary>
		/// Looks up a localized string similar to "XML files|*.xml|All files|*.*".
		/// </summary>
		public static string FileNamePattern
		{
			// This is a file-dialog filter made of description and pattern pairs separated by '|'.
			// A translation must keep an even number of pipe-separated fields.
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "XML files|*.xml|All files|*.*"); }
		}

        /// <summary>
        /// Provides information about design actions.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
        [SmartAssembly.Attributes.DoNotObfuscateType]
        public static class Actions
        {
            /// <summary>
            /// Looks up a localized string similar to "Tile Text".
            /// </summary>
            public static string TileText
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Tile Text"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "ToolTip Text".
            /// </summary>
            public static string ToolTipText
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "ToolTip Text"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Tile Group".
            /// </summary>
            public static string TileGroup
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Tile Group"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Tile Index".
            /// </summary>
            public static string TileIndex
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Tile Index"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Horizontal Size".
            /// </summary>
            public static string HorizontalSize
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Horizontal Size"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Vertical Size".
            /// </summary>
            public static string VerticalSize
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Vertical Size"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Show Slides".
            /// </summary>
            public static string ShowSlides
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Show Slides"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Template".
            /// </summary>
            public static string Template
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Template"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Edit Template Elements".
            /// </summary>
            public static string EditTemplateElements
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Edit Template Elements"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Edit Slides".
            /// </summary>
            public static string EditSlides
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Edit Slides"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Select Group".
            /// </summary>
            public static string SelectGroup
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Select Group"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Select C1TileControl".
            /// </summary>
            public static string SelectC1TileControl
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Select C1TileControl"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Group Text".
            /// </summary>
            public static string GroupText
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Group Text"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Group Index".
            /// </summary>
            public static string GroupIndex
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Group Index"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Edit Tiles".
            /// </summary>
            public static string EditTiles
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Edit Tiles"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Text".
            /// </summary>
            public static string Text
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Text"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Edit Templates".
            /// </summary>
            public static string EditTemplates
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Edit Templates"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Edit Default Template Elements".
            /// </summary>
            public static string EditDefaultTemplateElements
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Edit Default Template Elements"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Edit Default Template Slides".
            /// </summary>
            public static string EditDefaultTemplateSlides
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Edit Default Template Slides"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Edit Groups".
            /// </summary>
            public static string EditGroups
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Edit Groups"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Automatic Layout".
            /// </summary>
            public static string AutomaticLayout
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Automatic Layout"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Passthrough Navigation".
            /// </summary>
            public static string PassthroughNavigation
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Passthrough Navigation"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Vertical Orientation".
            /// </summary>
            public static string VerticalOrientation
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Vertical Orientation"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Allow Checking Tiles".
            /// </summary>
            public static string AllowChecking
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Allow Checking Tiles"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Allow Rearranging Tiles".
            /// </summary>
            public static string AllowRearranging
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Allow Rearranging Tiles"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Load From XML File".
            /// </summary>
            public static string LoadFromXMLFile
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Load From XML File"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Save As XML File".
            /// </summary>
            public static string SaveAsXMLFile
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Save As XML File"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Dock in Parent Container".
            /// </summary>
            public static string DockInParentContainer
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Dock in Parent Container"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Undock in Parent Container".
            /// </summary>
            public static string UndockInParentContainer
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Undock in Parent Container"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "About C1TileControl".
            /// </summary>
            public static string AboutC1TileControl
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "About C1TileControl"); }
            }

            /// <summary>
            /// Looks up a localized string similar to "Auto Popup SmartTag".
            /// </summary>
            public static string AutoPopupSmartTag
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Auto Popup SmartTag"); }
            }
        }
    }
	#endregion DesignStrings
}
