using C1.Win.Localization;
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using System.ComponentModel;

namespace C1.Win.SplitContainer.Localization
{
	[AttributeUsage(AttributeTargets.All)]
#if OBFUSCATION
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
#endif
	class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{

		public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description)
		{
		}
	}

	[AttributeUsage(AttributeTargets.All)]
#if OBFUSCATION
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
#endif
	class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName)
			: base(typeof(DesignStrings), categoryName)
		{
		}

		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(DesignStrings), key, categoryName)
		{
		}
	}

#if OBFUSCATION
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
#endif
	[EditorBrowsable(EditorBrowsableState.Never)] // This class isn't meant for public use - just for design-time code.
	public static class DesignStrings
	{

		private static ResourceManager _rm;

		/// <summary>
		/// Gets ResourceManager for this class
		/// </summary>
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
		private static System.Globalization.CultureInfo _ci;
		public static System.Globalization.CultureInfo UICulture
		{
			get
			{
				if (_ci == null)
				{
					_ci = CultureInfo.CurrentUICulture;
				}
				return _ci;
			}
		}



		/// <summary>
		/// The default translated string "Categorized" for &Categorized
		/// </summary>
		public static string Categorized
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Categorized");
			}
		}

		/// <summary>
		/// The default translated string "Alphabetic" for &Alphabetic
		/// </summary>
		public static string Alphabetic
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Alphabetic");
			}
		}

		/// <summary>
		/// The default translated string "Reset" for &Reset
		/// </summary>
		public static string Reset
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Reset");
			}
		}

		/// <summary>
		/// The default translated string "Description" for &Description
		/// </summary>
		public static string Description
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Description");
			}
		}

		/// <summary>
		/// The default translated string "{0}.{1} Collection Editor" for {0}.{1} Collection Editor
		/// </summary>
		public static string CollectionEditorTitle
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0}.{1} Collection Editor");
			}
		}

		/// <summary>
		/// The default translated string "Panel {0}" for Panel {0}
		/// </summary>
		public static string PanelName
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Panel {0}");
			}
		}

		public static string AddNewPanel
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add a new C1SplitterPanel"); }
		}

		public static string EditImageCollection
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Image Collection"); }
		}

		public static class Actions
		{
			public static string AddPanel
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Panel"); }
			}

			public static string EditPanels
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Panels"); }
			}

			public static string VisualStyle
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Visual Style"); }
			}

			public static string SplitterWidth
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Splitter Width"); }
			}

			public static string SplitterColor
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Splitter Color"); }
			}

			public static string FixedLineColor
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Fixed Line Color"); }
			}

			public static string HeaderHeight
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Header Height"); }
			}

			public static string LineBelowHeader
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Line Below Header"); }
			}

			public static string About
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About C1SplitContainer"); }
			}

			public static string DockInParentContainer
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Dock in Parent Container"); }
			}

			public static string UndockInParentContainer
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Undock in Parent Container"); }
			}

			public static string Text
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text"); }
			}

			public static string TextAlign
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text Align"); }
			}

			public static string BorderWidth
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Border Width"); }
			}

			public static string Dock
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Dock"); }
			}

			public static string KeepRelativeSize
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Keep Relative Size"); }
			}

			public static string Resizable
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Resizable"); }
			}

			public static string ResizeWhileDraggingSplitter
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Resize While Dragging Splitter"); }
			}

			public static string Collapsible
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Collapsible"); }
			}

			public static string ShowCloseButton
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Show Close Button"); }
			}
		}
	}

#if OBFUSCATION
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
#endif
	/// <summary>
	/// A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	public static class Strings
	{

		private static System.Resources.ResourceManager s_ResourceManager;

		/// <summary>
		/// Returns the cached ResourceManager instance used by this class.
		/// </summary>
		public static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				return s_ResourceManager;
			}
			set
			{
				s_ResourceManager = value;
			}
		}

		/// <summary>
		/// Overrides the current thread's CurrentUICulture property for all
		/// resource lookups using this strongly typed resource class.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture
		{
			get
			{
				return System.Globalization.CultureInfo.CurrentUICulture;
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Close.
		/// </summary>
		public static string CloseButtonToolTip
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Close");
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Expand {0}.
		/// </summary>
		public static string Expand
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Expand {0}");
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Minimize {0}.
		/// </summary>
		public static string Minimize
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Minimize {0}");
			}
		}
	}
}
