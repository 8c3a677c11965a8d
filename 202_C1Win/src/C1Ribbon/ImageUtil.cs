/*
 * Loads cursors and images embedded in this assembly's manifest resources and hands them out as
 * shared static values. The cursor and glyph fields are read once, when the class is first used.
 * The many icon properties draw instead on one strip image, MiscImages.png. That strip is loaded
 * on the first icon request, each icon is extracted from it on demand, and the results are kept in
 * a dictionary. Every resource lookup goes through GetStream, whose first successful match records
 * the name prefix that later lookups reuse, while ConvertToSmallImage brings any image to the
 * scaled small-icon size.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using System.Collections.Generic;

namespace C1.Win.C1Ribbon
{
#region ImageUtil

	static internal class ImageUtil
	{
		/// <summary>
		/// These initializers run in textual order when the class is first touched, so DragMove.cur
		/// is the first lookup; if it is found, it is the one that sets _resourcePrefix. A resource
		/// that is not embedded leaves its field null, or the default cursor for the cursor field.
		/// </summary>
		internal static readonly Cursor DragMoveCursor = ReadCursorFromResource("DragMove.cur");
		internal static readonly Image GroupGlyph = ReadImageFromResource("GroupGlyph.png");
		internal static readonly Image DefaultLargeImage = ReadImageFromResource("OtherOptions.png");
		internal static readonly Image AppMenuArrow = ReadImageFromResource("AppMenuArrow.png");
		internal static readonly Image AppMenuBackArrow = ReadImageFromResource("AppMenuBackArrow.png");

		/// <summary>
		/// Everything up to and including the dot before a resource file name, for example
		/// "X.Resources." for "X.Resources.GroupGlyph.png". It stays null until a lookup matches,
		/// so unmatched lookups keep rescanning the whole resource list.
		/// </summary>
		private static string _resourcePrefix;
		private static Image _miscImages;

		/// <summary>
		/// Number of MiscImageItem members, passed with each item's index to Util.ExtractImageH;
		/// set at the same moment as _miscImages.
		/// </summary>
		private static int _miscImageCount;
		/// <summary>
		/// Icons already extracted from the strip, keyed by item, so each icon is extracted once
		/// and every later request gets the same Image instance.
		/// </summary>
		private static Dictionary<MiscImageItem, Image> _imageDictionary = new Dictionary<MiscImageItem, Image>();

		/// <summary>
		/// Each member's ordinal is the index passed when extracting its icon, and the member count
		/// is the total passed alongside it. Members must therefore stay in the same order as the
		/// icons in MiscImages.png, since adding, removing or reordering one shifts the index of
		/// every icon after it.
		/// </summary>
		enum MiscImageItem
		{
			AddLauncher,
			AddToHotItems,
			AddToQat,
			AutomaticColor,
			CopyAction,
			CutAction,
			DefaultImage,
			DeleteAction,
			FloatieActions,
			FloatieColor,
			FloatieImage,
			FloatieLocalize,
			FloatieMisc,
			FloatieText,
			ItemVisibility,
			LoadTemplate,
			MoreColors,
			PasteAction,
			RemoveFromHotItems,
			RemoveFromQat,
			RemoveLauncher,
			RibbonButton,
			RibbonCheckBox,
			RibbonColorPicker,
			RibbonComboBox,
			RibbonContextualTabGroup,
			RibbonControlHost,
			RibbonDatePicker,
			RibbonGallery,
			RibbonGroup,
			RibbonLabel,
			RibbonMenu,
			RibbonNumericBox,
			RibbonProgressBar,
			RibbonSeparator,
			RibbonSplitButton,
			RibbonTab,
			RibbonTextBox,
			RibbonTimePicker,
			RibbonToggleButton,
			RibbonToggleGroup,
			RibbonToolBar,
			RibbonTrackBar,
			SaveTemplate,
		}

		/// <summary>
		/// Each icon property below forwards its enum member to GetMiscImage, so all callers share
		/// one cached Image per icon, and disposing it would break every later caller.
		/// </summary>
		internal static Image AddLauncher
		{
			get { return GetMiscImage(MiscImageItem.AddLauncher); }
		}

		internal static Image AddToHotItems
		{
			get { return GetMiscImage(MiscImageItem.AddToHotItems); }
		}

		internal static Image AddToQat
		{
			get { return GetMiscImage(MiscImageItem.AddToQat); }
		}

		internal static Image AutomaticColor
		{
			get { return GetMiscImage(MiscImageItem.AutomaticColor); }
		}

		internal static Image CopyAction
		{
			get { return GetMiscImage(MiscImageItem.CopyAction); }
		}

		internal static Image CutAction
		{
			get { return GetMiscImage(MiscImageItem.CutAction); }
		}

		internal static Image DefaultImage
		{
			get { return GetMiscImage(MiscImageItem.DefaultImage); }
		}

		internal static Image DeleteAction
		{
			get { return GetMiscImage(MiscImageItem.DeleteAction); }
		}

		internal static Image FloatieActions
		{
			get { return GetMiscImage(MiscImageItem.FloatieActions); }
		}

		internal static Image FloatieColor
		{
			get { return GetMiscImage(MiscImageItem.FloatieColor); }
		}

		internal static Image FloatieImage
		{
			get { return GetMiscImage(MiscImageItem.FloatieImage); }
		}

		internal static Image FloatieLocalize
		{
			get { return GetMiscImage(MiscImageItem.FloatieLocalize); }
		}

		internal static Image FloatieMisc
		{
			get { return GetMiscImage(MiscImageItem.FloatieMisc); }
		}

		internal static Image FloatieText
		{
			get { return GetMiscImage(MiscImageItem.FloatieText); }
		}

		internal static Image ItemVisibility
		{
			get { return GetMiscImage(MiscImageItem.ItemVisibility); }
		}

		internal static Image LoadTemplate
		{
			get { return GetMiscImage(MiscImageItem.LoadTemplate); }
		}

		internal static Image MoreColors
		{
			get { return GetMiscImage(MiscImageItem.MoreColors); }
		}

		internal static Image PasteAction
		{
			get { return GetMiscImage(MiscImageItem.PasteAction); }
		}

		internal static Image RemoveFromHotItems
		{
			get { return GetMiscImage(MiscImageItem.RemoveFromHotItems); }
		}

		internal static Image RemoveFromQat
		{
			get { return GetMiscImage(MiscImageItem.RemoveFromQat); }
		}

		internal static Image RemoveLauncher
		{
			get { return GetMiscImage(MiscImageItem.RemoveLauncher); }
		}

		internal static Image RibbonButton
		{
			get { return GetMiscImage(MiscImageItem.RibbonButton); }
		}

		internal static Image RibbonCheckBox
		{
			get { return GetMiscImage(MiscImageItem.RibbonCheckBox); }
		}

		internal static Image RibbonColorPicker
		{
			get { return GetMiscImage(MiscImageItem.RibbonColorPicker); }
		}

		internal static Image RibbonComboBox
		{
			get { return GetMiscImage(MiscImageItem.RibbonComboBox); }
		}

		internal static Image RibbonContextualTabGroup
		{
			get { return GetMiscImage(MiscImageItem.RibbonContextualTabGroup); }
		}

		internal static Image RibbonControlHost
		{
			get { return GetMiscImage(MiscImageItem.RibbonControlHost); }
		}

		internal static Image RibbonDatePicker
		{
			get { return GetMiscImage(MiscImageItem.RibbonDatePicker); }
		}

		internal static Image RibbonGallery
		{
			get { return GetMiscImage(MiscImageItem.RibbonGallery); }
		}

		internal static Image RibbonGroup
		{
			get { return GetMiscImage(MiscImageItem.RibbonGroup); }
		}

		internal static Image RibbonLabel
		{
			get { return GetMiscImage(MiscImageItem.RibbonLabel); }
		}

		internal static Image RibbonMenu
		{
			get { return GetMiscImage(MiscImageItem.RibbonMenu); }
		}

		internal static Image RibbonNumericBox
		{
			get { return GetMiscImage(MiscImageItem.RibbonNumericBox); }
		}

		internal static Image RibbonProgressBar
		{
			get { return GetMiscImage(MiscImageItem.RibbonProgressBar); }
		}

		internal static Image RibbonSeparator
		{
			get { return GetMiscImage(MiscImageItem.RibbonSeparator); }
		}

		internal static Image RibbonSplitButton
		{
			get { return GetMiscImage(MiscImageItem.RibbonSplitButton); }
		}

		internal static Image RibbonTab
		{
			get { return GetMiscImage(MiscImageItem.RibbonTab); }
		}

		internal static Image RibbonTextBox
		{
			get { return GetMiscImage(MiscImageItem.RibbonTextBox); }
		}

		internal static Image RibbonTimePicker
		{
			get { return GetMiscImage(MiscImageItem.RibbonTimePicker); }
		}

		internal static Image RibbonToggleButton
		{
			get { return GetMiscImage(MiscImageItem.RibbonToggleButton); }
		}

		internal static Image RibbonToggleGroup
		{
			get { return GetMiscImage(MiscImageItem.RibbonToggleGroup); }
		}

		internal static Image RibbonToolBar
		{
			get { return GetMiscImage(MiscImageItem.RibbonToolBar); }
		}

		internal static Image RibbonTrackBar
		{
			get { return GetMiscImage(MiscImageItem.RibbonTrackBar); }
		}

		internal static Image SaveTemplate
		{
			get { return GetMiscImage(MiscImageItem.SaveTemplate); }
		}

		internal static Cursor ReadCursorFromResource(string resourceName)
		{
			// An assembly built without the resource gets the default cursor.
			Stream stream = GetStream(resourceName);
			return stream == null ? Cursors.Default : new Cursor(stream);
		}

		internal static Image ReadImageFromResource(string resourceName)
		{
			// Image.FromStream needs the stream to stay open for the life of the image, so it is
			// not disposed here. An assembly built without the resource gets no image.
			Stream stream = GetStream(resourceName);
			return stream == null ? null : Image.FromStream(stream);
		}

		/// <summary>
		/// Returns null for null, and the same instance when the image is already iconSize square;
		/// otherwise it returns a new Bitmap stretched to that size, so the caller owns the result
		/// only when it differs from the argument. For example, if Util.Scale(16) returns 24, a
		/// 32x32 image becomes a new 24x24 bitmap, while a 24x24 image is returned as is.
		/// </summary>
		internal static Image ConvertToSmallImage(Image image)
		{
			#region Convert to small image

			int iconSize = Util.Scale(16);
			if (image != null)
			{
				if (image.Width != iconSize || image.Height != iconSize)
				{
					image = new Bitmap(image, new Size(iconSize, iconSize));
				}
			}
			return image;

			#endregion
		}

		/// <summary>
		/// Scans all manifest resource names for one that ends, ignoring case, with a dot followed
		/// by resourceName, so "GroupGlyph.png" matches "X.Resources.GroupGlyph.png" but not
		/// "X.Resources.MyGroupGlyph.png". The first match wins and its prefix is stored; with no
		/// match it returns null and leaves the prefix unset.
		/// </summary>
		private static Stream GetStreamFirstTime(Assembly asm, string resourceName)
		{
			#region GetStreamFirstTime
			resourceName = "." + resourceName;
			string[] A = asm.GetManifestResourceNames();
			Stream result = null;
			for (int i = 0; i < A.Length; i++)
			{
				string name = A[i];
				if (name.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
				{
					// Keeps the dot: subtracting the length of ".GroupGlyph.png" (15) and adding
					// one ends the substring just after it.
					_resourcePrefix = name.Substring(0, name.Length - resourceName.Length + 1);
					result = asm.GetManifestResourceStream(name);
					break;
				}
			}
			return result;
			#endregion
		}

		/// <summary>
		/// Once a prefix is known, the name is requested directly as prefix plus resourceName
		/// without rescanning, so every later resource must live under the same prefix as the first
		/// match; a name not found yields null.
		/// </summary>
		private static Stream GetStream(string resourceName)
		{
			#region GetStream
			Assembly asm = Assembly.GetExecutingAssembly();
			if (_resourcePrefix == null)
			{
				return GetStreamFirstTime(asm, resourceName);
			}
			return asm.GetManifestResourceStream(_resourcePrefix + resourceName);
			#endregion
		}

		/// <summary>
		/// A cache hit returns at once. On a miss, the strip is loaded (only the first time), and
		/// the item's icon is extracted and stored before it is returned.
		/// </summary>
		private static Image GetMiscImage(MiscImageItem item)
		{
			Image img;
			if (!_imageDictionary.TryGetValue(item, out img))
			{
				if (_miscImages == null)
				{
					_miscImages = ReadImageFromResource("MiscImages.png");
					// Counting the enum names keeps the total in step with MiscImageItem, which
					// currently has 44 members.
					_miscImageCount = Enum.GetNames(typeof(MiscImageItem)).Length;
				}
				img = Util.ExtractImageH(_miscImages, (int)item, _miscImageCount);
				_imageDictionary.Add(item, img);
			}
			return img;
		}
	}
#endregion
}
