/*
 * Holds the designer's user-visible text as static properties in the nested classes Action, Form
 * and Misc. Each getter passes StringsManager its own MethodBase together with English default
 * text and returns the result. Nothing is cached here, so every read calls StringsManager again.
 * The ResourceManager and UICulture properties hold the shared lookup state, and the localization
 * attributes in this namespace refer to this type through typeof(DesignStrings).
 */
#region Using directives

using System;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using C1.Win.Localization;

#endregion

namespace C1.Win.Gauge.Localization
{
	/// <summary>
	/// EditorBrowsable(Never) hides the class from code-completion lists, but it stays public so
	/// other code can reach it.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		static ResourceManager _rm;
		static CultureInfo _ci;

		/// <summary>
		/// Returns whatever ResourceManager has been assigned, and null until a caller sets one.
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

		/// <summary>
		/// Captures CultureInfo.CurrentUICulture on first read and keeps it. A later change to the
		/// thread's UI culture is not picked up, and with no setter the first read fixes the value
		/// for the lifetime of the type.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				if(_ci == null)
				{
					_ci = CultureInfo.CurrentUICulture;
				}
				return _ci;
			}
		}

		public static class Action
		{
			public static string StrAboutVerbCaption
			{
				get
				{
					// Contains a {0} placeholder, so callers format it with one argument before it
					// is displayed.
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}");
				}
			}

			public static string AboutC1Gauge
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About C1Gauge");
				}
			}

			public static string AddNewGauge
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add New Gauge");
				}
			}

			public static string ClearAndReset
			{
				get
				{
					// In Windows Forms text, && shows a single literal ampersand, while a lone &
					// marks a mnemonic key.
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Clear && Reset");
				}
			}

			public static string EditCoverShapes
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Cover Shapes");
				}
			}

			public static string EditDecorators
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Decorators");
				}
			}

			public static string EditFaceShapes
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Face Shapes");
				}
			}

			public static string EditGauges
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Gauges");
				}
			}

			public static string EditPointers
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Pointers");
				}
			}

			public static string LaunchItemEditor
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Launch Item Editor");
				}
			}

			public static string LoadAppearance
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load Appearance");
				}
			}

			public static string LoadFromTemplate
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load From Template");
				}
			}

			public static string SaveAppearance
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save Appearance");
				}
			}

			public static string SaveToXml
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save To XML File");
				}
			}

			/// <summary>
			/// Nested one level deeper, so the MethodBase passed for Value and ValueDescription has
			/// BulletGraph as its declaring type, which tells them apart from properties with the
			/// same names elsewhere.
			/// </summary>
			public static class BulletGraph
			{
				public static string Value
				{
					get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value"); }
				}

				public static string ValueDescription
				{
					get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Current value of the graph."); }
				}
			}
		}

		/// <summary>
		/// Holds button captions, view-mode labels and gallery titles.
		/// </summary>
		public static class Form
		{
			public static string OK
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "OK");
				}
			}

			public static string Cancel
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel");
				}
			}

			/// <summary>
			/// The same word as Misc.Categorized but without the &amp; mnemonic marker. The two
			/// getters are distinct methods, so each passes its own MethodBase.
			/// </summary>
			public static string Categorized
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Categorized");
				}
			}

			public static string Alphabetical
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Alphabetical");
				}
			}

			public static string TheBuiltInGallery
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The Built-in Gallery");
				}
			}

			public static string BuiltInGallery
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Built-in Gallery");
				}
			}

			public static string ChangePath
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change path to the templates folder...");
				}
			}


			public static string SelectItem
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select an item from the list:");
				}
			}

			public static string ItemGroup
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Item Group");
				}
			}

			public static string GroupsAreSubfolders
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "*groups are subfolders");
				}
			}

			public static string LoadTemplate
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load Template");
				}
			}

			public static string RadialGauges
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Radial Gauges");
				}
			}

			public static string LinearGauges
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Linear Gauges");
				}
			}

			public static string NewGaugeGallery
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "New Gauge Gallery");
				}
			}
		}

		/// <summary>
		/// Mixes captions marked with &amp; mnemonics, such as &amp;Alphabetic and &amp;Reset, with
		/// format templates whose {0} and {1} placeholders the caller fills.
		/// </summary>
		public static class Misc
		{
			public static string Alphabetic
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Alphabetic"); }
			}

			public static string Categorized
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Categorized"); }
			}

			public static string Description
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Description"); }
			}

			public static string Reset
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Reset"); }
			}

			public static string DefaultItem
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(default)");
				}
			}

			public static string EmptyItem
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(empty)");
				}
			}

			public static string XProperties
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} properties:");
				}
			}

			public static string CollectionEditorTitle
			{
				get
				{
					// Two placeholders, filled in order. For example, the arguments "C1Gauge" and
					// "Gauges" produce "C1Gauge.Gauges Collection Editor".
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0}.{1} Collection Editor");
				}
			}

			public static string ResetConfirmation
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Are you sure you want to reset the contents of {0}?");
				}
			}

			public static string DecoratorValueColors
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Decorator Value Colors");
				}
			}

			public static string DecoratorValueImages
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Decorator Value Images");
				}
			}

			public static string DeleteXGauges
			{
				get
				{
					// The count goes into {0}, and "(s)" lets one string cover both singular and
					// plural; for example, 3 gives "Delete 3 Gauge(s)".
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete {0} Gauge(s)");
				}
			}

			public static string DuplicateItem
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Duplicate the selected item");
				}
			}

			public static string GaugeItemEditor
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gauge Item Editor");
				}
			}

			public static string LoadFromTemplate
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load {0} From Template");
				}
			}

			public static string LoadFromXml
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load {0} from XML file");
				}
			}

			public static string LoadViewFromXml
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load {0} View From XML File");
				}
			}

			public static string LoadContainer
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load C1Gauge From Template");
				}
			}

			public static string ModifyX
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Modify {0}");
				}
			}

			public static string MoveItemDown
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move the selected item down");
				}
			}

			public static string MoveItemUp
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move the selected item up");
				}
			}

			public static string ResettingX
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Resetting {0}");
				}
			}

			public static string SaveContainer
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save C1Gauge To XML File");
				}
			}

			public static string SaveToXml
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save {0} To XML File");
				}
			}

			public static string SaveViewToXml
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save {0} View To XML File");
				}
			}

			public static string SelectTemplatesFolder
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select a Folder with Gauge Templates");
				}
			}

			public static string ShapeClippings
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Shape Clippings");
				}
			}

			public static string BuiltInGallery
			{
				get
				{
					// Returns the same default text as Form.TheBuiltInGallery, not
					// Form.BuiltInGallery. It is a separate getter with its own MethodBase.
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The Built-in Gallery");
				}
			}

			public static string FrozenWhileRunning
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unable to modify C1Gauge while the debugger is running.");
				}
			}

			public static string XmlFilePattern
			{
				get
				{
					// A file-dialog Filter string in which descriptions and patterns alternate,
					// separated by |, giving two entries. A translation must keep the pipes and
					// patterns intact, because an invalid value makes setting FileDialog.Filter
					// throw.
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "XML files|*.xml|All files|*.*");
				}
			}
		}
	}
}
