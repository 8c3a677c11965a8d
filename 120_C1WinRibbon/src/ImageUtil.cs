/*
 * Loads images and a cursor embedded as manifest resources in the executing assembly and serves
 * them to the ribbon. A few images are read into static fields when the type's statics are
 * initialized. The rest are pieces of one strip, MiscImages.png, cut out on first request and
 * cached per item. All reads go through GetStream, which learns the common resource-name prefix
 * from the first resource it finds and reuses that prefix on later calls.
 */
using System;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Collections.Generic;

namespace C1.Win.Ribbon
{
	internal static class ImageUtil
	{
		/// <summary>
		/// Each value is the index of its piece in MiscImages.png, and the number of names is
		/// passed as the piece count. Members must therefore stay in the same order and number as
		/// the pieces in the image.
		/// </summary>
		private enum MiscImageItem
		{
			AddLauncher = 0,
			AddToHotItems = 1,
			AddToQat = 2,
			AutomaticColor = 3,
			CopyAction = 4,
			CutAction = 5,
			DefaultImage = 6,
			DeleteAction = 7,
			FloatieActions = 8,
			FloatieColor = 9,
			FloatieImage = 10,
			FloatieLocalize = 11,
			FloatieMisc = 12,
			FloatieText = 13,
			ItemVisibility = 14,
			LoadTemplate = 15,
			MoreColors = 16,
			PasteAction = 17,
			RemoveFromHotItems = 18,
			RemoveFromQat = 19,
			RemoveLauncher = 20,
			RibbonButton = 21,
			RibbonCheckBox = 22,
			RibbonColorPicker = 23,
			RibbonComboBox = 24,
			RibbonContextualTabGroup = 25,
			RibbonControlHost = 26,
			RibbonDatePicker = 27,
			RibbonGallery = 28,
			RibbonGroup = 29,
			RibbonLabel = 30,
			RibbonMenu = 31,
			RibbonNumericBox = 32,
			RibbonProgressBar = 33,
			RibbonSeparator = 34,
			RibbonSplitButton = 35,
			RibbonTab = 36,
			RibbonTextBox = 37,
			RibbonTimePicker = 38,
			RibbonToggleButton = 39,
			RibbonToggleGroup = 40,
			RibbonToolBar = 41,
			RibbonTrackBar = 42,
			SaveTemplate = 43,
		}

		/// <summary>
		/// Each of these initializers reads its resource once, when the static fields are
		/// initialized, and the result is kept for the life of the process.
		/// </summary>
		internal static readonly System.Windows.Forms.Cursor DragMoveCursor =
			ImageUtil.ReadCursorFromResource("DragMove.cur");
		internal static readonly Image GroupGlyph =
			ImageUtil.ReadImageFromResource("GroupGlyph.png");
		internal static readonly Image DefaultLargeImage =
			ImageUtil.ReadImageFromResource("OtherOptions.png");
		internal static readonly Image AppMenuArrow =
			ImageUtil.ReadImageFromResource("AppMenuArrow.png");
		internal static readonly Image AppMenuBackArrow =
			ImageUtil.ReadImageFromResource("AppMenuBackArrow.png");

		/// <summary>
		/// Filled by GetMiscImage and never cleared, so each piece is cut once and the same Image
		/// instance is returned on every later request.
		/// </summary>
		private static Dictionary<MiscImageItem, Image> _imageDictionary =
			new Dictionary<MiscImageItem, Image>();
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

		internal static System.Windows.Forms.Cursor ReadCursorFromResource(string resourceName)
		{
			return new System.Windows.Forms.Cursor(ImageUtil.GetStream(resourceName));
		}

		/// <summary>
		/// The stream is not disposed here, because Image.FromStream needs it open for as long as
		/// the image is used.
		/// </summary>
		internal static Image ReadImageFromResource(string resourceName)
		{
			return Image.FromStream(ImageUtil.GetStream(resourceName));
		}

		// prefix is resource root namespace + assembly resource path.
		private static string _resourcePrefix;

		// retrieves the resource stream on first time.
		private static Stream GetStreamFirstTime(Assembly asm, string resourceName)
		{
			// A leading dot is added so the match covers a whole name segment: GroupGlyph.png will
			// not match a resource ending in LargeGroupGlyph.png.
			resourceName = "." + resourceName;
			string[] resNames = asm.GetManifestResourceNames();
			Stream stream = null;
			for (int i = 0; i < resNames.Length; i++)
			{
				string resName = resNames[i];
				if (resName.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
				{
					// Keeps everything up to and including the dot. For the resource
					// A.Res.GroupGlyph.png and the name .GroupGlyph.png (15 chars), the length 20
					// - 15 + 1 = 6 gives the prefix A.Res., which later calls put before the bare
					// name.
					_resourcePrefix = resName.Substring(0, resName.Length - resourceName.Length + 1);
					// create stream.
					stream = asm.GetManifestResourceStream(resName);
					break;
				}
			}
			// Returns null when no resource name ends with the requested one; _resourcePrefix then
			// stays null and the next call scans again.
			return stream;
		}

		// retrieves the resource stream.
		private static Stream GetStream(string resourceName)
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			// Once a prefix is known, every later name is looked up directly under it, so all
			// resources read through here are expected to share that prefix.
			if (_resourcePrefix == null)
				return ImageUtil.GetStreamFirstTime(asm, resourceName);
			return asm.GetManifestResourceStream(_resourcePrefix + resourceName);
		}

		private static Image GetMiscImage(MiscImageItem item)
		{
			Image img;
			if (!_imageDictionary.TryGetValue(item, out img))
			{
				// The strip is read once, on the first cache miss, and kept for later cuts along
				// with the piece count taken from the enum.
				if (_miscImages == null)
				{
					_miscImages = ImageUtil.ReadImageFromResource("MiscImages.png");
					_miscImageCount = Enum.GetNames(typeof(MiscImageItem)).Length;
				}
				// Cuts piece number item out of _miscImageCount pieces of the strip; with 44 enum
				// names, RibbonButton is piece 21 of 44.
				img = Util.ExtractImageH(_miscImages, (int)item, _miscImageCount);
				_imageDictionary.Add(item, img);
			}
			return img;
		}
		private static Image _miscImages;
		private static int _miscImageCount;
	}
}
