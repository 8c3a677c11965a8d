/*
 * Holds the designer's process-wide shared state in static fields: image lists, value-state
 * images, registered theme item types, the base theme properties, product sections read from
 * embedded XML, cached preview controls, the recent-files list and application settings. Init must
 * run once at startup, after the static constructor. It loads resources, finds products by
 * scanning manifest resource names, loads the settings file and applies the stored designer theme.
 * Many public members are plain getters over these fields, so they return null or empty values
 * until Init has run. Recent files and the designer theme persist through AppSettings, and a theme
 * change is pushed to every open themeable form.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Themes;
using C1.Win.Themes.Serialization;
using GardeRel.Utils;
using C1.Win.Themes.Utils;
using GardeRel.Controls.PreviewControls;
using System.Reflection;
using System.Windows.Forms.Design;
using System.Configuration.Assemblies;
using GardeRel.Forms;
#endregion

namespace GardeRel.Classes
{
	public static class DesignerData
	{
		#region constants
		/// <summary>
		/// Locator string used when the settings hold no designer theme entry; Init passes it to
		/// C1ThemeLocator.
		/// </summary>
		private const string c_DefDesignerTheme = "builtin:VS2013Light";
		private const string c_ProductsPrefix = "Products";
		static public readonly Size c_ValueStateImageSize = new Size(10, 10);
		#endregion
		#region static readonly fields
#pragma warning disable 1591 // Missing XML comment for publicly visible type or member

		public const string c_BaseThemePropertiesNodeName = "BaseThemeProperties";
#pragma warning restore 1591 // Missing XML comment for publicly visible type or member
		/// <summary>
		/// Name handed to DataFormats in the static constructor to obtain the clipboard format.
		/// </summary>
		const string c_ClipboardFormatName = "GardeRel";
		#endregion

		#region static fields
		private static DataFormats.Format s_ClipboardFormat;
		/// <summary>
		/// Next key handed out by AddImage, starting at "1". It is shared by all image lists, so
		/// keys stay unique across them.
		/// </summary>
		private static int s_ImageKey = 1;
		private static ImageList s_LargeImages;
		private static ImageList s_SmallImages;
		private static ImageList s_TinyImages;

		private static Image s_ThemePropValueNoneImage;
		private static Image s_ThemePropValueDefaultImage;
		private static Image s_ThemePropValueRefImage;
		private static Image s_ThemePropValueConstImage;
		private static Image s_ThemePropValueMixedImage;
		private static Image s_ExpandedImage;
		private static Image s_CollapsedImage;
		private static Image s_TrueTypeImage;
		private static ThemeItemTypeInfoList s_ThemeItemTypes = new ThemeItemTypeInfoList();
		private static BaseThemePropertiesSection s_BaseThemeProperties = new BaseThemePropertiesSection();
		/// <summary>
		/// Filled by AddProduct during Init in sorted resource-name order; products named in
		/// HiddenProducts are not added.
		/// </summary>
		private static List<ProductSection> s_Products = new List<ProductSection>();
		private static ThemeHandler s_ThemeHandler;
		private static string s_AppSettingsFileName;
		/// <summary>
		/// Created and loaded in Init; MaxRecentFileCount, DesignerThemeName and SetDesignerTheme
		/// read and write through it.
		/// </summary>
		private static AppSettings s_AppSettings;

		private static Image s_VSIConst;
		private static Image s_VSIDefault;
		private static Image s_VSIDifferentSources;
		private static Image s_VSINoValue;
		private static Image s_VSIReference;
		private static Image s_VSIParentReference;
		private static Image s_VSIReferenceNoValue;
		private static Image s_VSIParentReferenceNoValue;
		#endregion

		#region application settings static fields
		private const int c_optionDefMaxRecentFileCount = 10;
		private const string c_optionRecentFiles = "RecentFiles";
		private const string c_optionMaxRecentFileCount = "MaxRecentFileCount";
		private const string c_optionDesignerTheme = "DesignerTheme";
		/// <summary>
		/// Ordered most recent first. Init replaces it with the list read from settings.
		/// </summary>
		private static List<string> s_RecentFiles = new List<string>();
		/// <summary>
		/// Backing delegate for the RecentFilesChanged event; invoked with a null sender.
		/// </summary>
		private static EventHandler s_RecentFilesChanged;
		#endregion

		#region extension fields
		/// <summary>
		/// Filled in Init with three images each, in the same order for the small and large lists.
		/// </summary>
		private static List<Image> s_BtpImagesSmall = new List<Image>();
		private static List<Image> s_BtpImagesLarge = new List<Image>();
		/// <summary>
		/// Created lazily by GetImage on the first lookup, then used as a cache by key.
		/// </summary>
		private static Dictionary<string, Image> s_Images32x32;
		private static Dictionary<string, Image> s_Images16x16;
		private static ThemeItemDesignerInfoList s_ThemeItemDesignerInfoList = new ThemeItemDesignerInfoList();
		private static List<ThemePreviewBase> s_Previews = new List<ThemePreviewBase>();
		/// <summary>
		/// Holds one placeholder PreviewInfo per distinct control type, built in Init.
		/// </summary>
		private static PreviewInfoList s_AllPreviews = new PreviewInfoList();
		#endregion
		private static ProgramParams s_ProgramParams;
		/// <summary>
		/// Stays null until SetDesignerTheme resolves a theme.
		/// </summary>
		private static C1Theme s_DesignerTheme;
		/// <summary>
		/// Registers or looks up the clipboard format once per process. If DataFormats throws,
		/// ClipboardFormat stays null, so clipboard code has to expect a null format.
		/// </summary>
		static DesignerData()
		{
			try
			{
				s_ClipboardFormat = DataFormats.GetFormat(c_ClipboardFormatName);
			}
			catch
			{
				s_ClipboardFormat = null;
			}
		}

		/// <summary>
		/// Ignores empty locators and locators whose theme cannot be resolved, leaving both the
		/// current theme and the stored setting unchanged. Otherwise it stores the theme and
		/// persists the locator's string form so Init restores it on the next start. It then
		/// applies the theme to each active form that implements IDesignerForm and reports
		/// Themeable.
		/// </summary>
		private static void SetDesignerTheme(C1ThemeLocator themeLocator)
		{
			if (themeLocator.Location == C1ThemeLocator.LocationType.Empty)
				return;
			var theme = themeLocator.GetTheme();
			if (theme == null)
				return;
			s_DesignerTheme = theme;
			AppSettings.SetValue(c_optionDesignerTheme, themeLocator.ToString());
			for(int i = 0; i < BaseForm.ActiveForms.Count; i++)
			{
				var form = BaseForm.ActiveForms[i] as IDesignerForm;
				if (form != null && form.Themeable)
					form.SetDesignerTheme(theme);
			}
		}
		/// <summary>
		/// Picks the settings file in this order: the per-user file under ApplicationData\GardeRel
		/// if it exists, then the file beside the executable if it exists. Failing both, it tries
		/// to create an empty file beside the executable and falls back to the per-user path if
		/// that fails. If ApplicationData resolves to empty, the executable-side path is returned
		/// without any checks. Example: for Tool.exe with neither file present and a writable
		/// program folder, the result is Tool.exe.settings beside the executable.
		/// </summary>
		private static string GetAppSettingsFileName()
		{
			string dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string exeSettings = Application.ExecutablePath + ".settings";
			if (string.IsNullOrEmpty(dir))
				return exeSettings;
			// The trailing separator lets the file name be appended directly by the Format call
			// below.
			dir += @"\GardeRel\";
			string localSettings = string.Format("{0}{1}.settings", dir, Path.GetFileName(Application.ExecutablePath));
			if (File.Exists(localSettings))
				return localSettings;
			if (File.Exists(exeSettings))
				return exeSettings;
			try
			{
				// create empty file under executable
				var f = new FileStream(exeSettings, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
				// Only the file's existence matters here, so the handle is released at once,
				// leaving the file free for AppSettings to open.
				f.Dispose();
				return exeSettings;
			}
			catch
			{
				// Creation failed, so settings go to the per-user location.
				return localSettings;
			}
		}

		// called after static constructor
		#region Init
        public static void Init() 
		{
			// The image lists are created first because the AddImage calls for base theme
			// properties and products fill them.
			s_ProgramParams = Classes.ProgramParams.FromCommandLineArgs();
			s_LargeImages = CreateImageList(32, 32);
			s_SmallImages = CreateImageList(16, 16);
			s_TinyImages = CreateImageList(12, 12);

			// Registers the editable property kinds in this order, each with a display name and
			// the flag set to true.
			s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(ColorProp), "Color", true));
			s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(BackgroundProp), "Background", true));
			s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(FontProp), "Font", true));
			s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(ImageProp), "Image", true));
			s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(IntProp), "Integer", true));
			s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(BoolProp), "Boolean", true));
			s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(StringProp), "String", true));
			s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(ThicknessProp), "Thickness", true));
			s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(ThemeItem), "Property Bag (Container)", true));

			s_ThemePropValueNoneImage = Utils.Utils.GetImage("GardeRel.Resources.ValueNone.png");
			s_ThemePropValueDefaultImage = Utils.Utils.GetImage("GardeRel.Resources.ValueDefault.png");
			s_ThemePropValueRefImage = Utils.Utils.GetImage("GardeRel.Resources.ValueRef.png");
			s_ThemePropValueConstImage = Utils.Utils.GetImage("GardeRel.Resources.ValueConst.png");
			s_ThemePropValueMixedImage = Utils.Utils.GetImage("GardeRel.Resources.ValueMixed.png");
			s_TrueTypeImage = Utils.Utils.GetImage("GardeRel.Resources.TrueType.png");

			s_VSIConst = Utils.Utils.GetImage("GardeRel.Resources.ValueStateImages.Const.png");
			s_VSIDefault = Utils.Utils.GetImage("GardeRel.Resources.ValueStateImages.Default.png");
			s_VSIDifferentSources = Utils.Utils.GetImage("GardeRel.Resources.ValueStateImages.DifferentSources.png");
			s_VSINoValue = Utils.Utils.GetImage("GardeRel.Resources.ValueStateImages.NoValue.png");
			s_VSIParentReference = Utils.Utils.GetImage("GardeRel.Resources.ValueStateImages.ParentReference.png");
			s_VSIReference = Utils.Utils.GetImage("GardeRel.Resources.ValueStateImages.Reference.png");
			s_VSIParentReferenceNoValue = Utils.Utils.GetImage("GardeRel.Resources.ValueStateImages.ParentReferenceNoValue.png");
			s_VSIReferenceNoValue = Utils.Utils.GetImage("GardeRel.Resources.ValueStateImages.ReferenceNoValue.png");

			s_ExpandedImage = Utils.Utils.GetImage("GardeRel.Resources.Expanded.png");
			s_CollapsedImage = Utils.Utils.GetImage("GardeRel.Resources.Collapsed.png");
			// Both lists are filled in the same order, so index i names the same kind of image in
			// each.
			s_BtpImagesSmall.Add(Utils.Utils.GetImage("GardeRel.Resources.BTPD.DefaultSmall.png"));
			s_BtpImagesSmall.Add(Utils.Utils.GetImage("GardeRel.Resources.BTPD.StylesSmall.png"));
			s_BtpImagesSmall.Add(Utils.Utils.GetImage("GardeRel.Resources.BTPD.ClickableStylesSmall.png"));
			s_BtpImagesLarge.Add(Utils.Utils.GetImage("GardeRel.Resources.BTPD.DefaultLarge.png"));
			s_BtpImagesLarge.Add(Utils.Utils.GetImage("GardeRel.Resources.BTPD.StylesLarge.png"));
			s_BtpImagesLarge.Add(Utils.Utils.GetImage("GardeRel.Resources.BTPD.ClickableStylesLarge.png"));

			// Image resource names inside the base section's XML are resolved relative to this
			// namespace prefix.
			string pathPrefix = "GardeRel.ThemeSections.BaseThemeProperties.";
			// The XML must be read first, because the serializer sets the image resource names
			// used on the next two lines.
			using (var stream = Utils.Utils.GardeRelAssembly.GetManifestResourceStream(pathPrefix + "BaseThemeProperties.xml"))
			{
				new DesignerSerializer().Read(s_BaseThemeProperties, stream);
			}
			s_BaseThemeProperties.LargeImage = AddImage(s_LargeImages, pathPrefix + s_BaseThemeProperties.LargeImageResourceName);
			s_BaseThemeProperties.SmallImage = AddImage(s_SmallImages, pathPrefix + s_BaseThemeProperties.SmallImageResourceName);

			//add products
			string[] resNames = Utils.Utils.GardeRelAssembly.GetManifestResourceNames();
			// Sorting makes product order, and with it image keys and indices, the same on every
			// run.
			Array.Sort(resNames);
			foreach (string s in resNames)
			{
				// Takes every embedded .xml resource (extension matched case-insensitively) under
				// a ThemeSections namespace, except the base theme properties already read.
				// Example: "X.ThemeSections.P.P.xml" qualifies;
				// "X.ThemeSections.BaseThemeProperties.BaseThemeProperties.xml" does not.
				if (s.EndsWith(".xml", true, System.Globalization.CultureInfo.InvariantCulture) &&
					!s.Contains(".BaseThemeProperties.") && s.Contains(".ThemeSections."))
				{
					AddProduct(Utils.Utils.GardeRelAssembly, s);
				}
			}

			//add empty previews to AllPreviews property
			foreach (ThemeItemDesignerInfo tidi in ThemeItemDesignerInfoList)
			{
				foreach (PreviewInfo pi in tidi.Previews)
				{
					// IndexByControlType returns a negative value when the type is absent, so each
					// control type is added once, with only ControlType set.
					if (s_AllPreviews.IndexByControlType(pi.ControlType) < 0) s_AllPreviews.Add(new PreviewInfo() { ControlType = pi.ControlType });
				}
			}

			s_ThemeHandler = new ThemeHandler();
			// The file name has to be known before Load, and AppSettings must be loaded before
			// MaxRecentFileCount and SetDesignerTheme use it below.
			s_AppSettingsFileName = GetAppSettingsFileName();
			s_AppSettings = new AppSettings();
			s_AppSettings.Load(s_AppSettingsFileName);
			// recent files
			s_RecentFiles = s_AppSettings.GetValue<List<string>>(c_optionRecentFiles, null);
			// A missing entry yields null and is replaced by an empty list. A stored list longer
			// than the limit is trimmed from the end, keeping the most recent entries. Example: 12
			// stored with a limit of 10 removes the last 2.
			if (s_RecentFiles != null)
			{
				// sanitize
				int maxCount = MaxRecentFileCount;
				while (s_RecentFiles.Count > maxCount)
					s_RecentFiles.RemoveAt(s_RecentFiles.Count - 1);
			}
			else
				s_RecentFiles = new List<string>();

			// Applies the stored theme, or the default one. If neither resolves, s_DesignerTheme
			// stays null.
			SetDesignerTheme(new C1ThemeLocator(s_AppSettings.GetValue<string>(c_optionDesignerTheme, c_DefDesignerTheme)));
		}
		#endregion

		/// <summary>
		/// Copies the in-memory recent-files list back into AppSettings under the RecentFiles key.
		/// </summary>
		public static void SaveApplicationOptions()
		{
			s_AppSettings.SetValue(c_optionRecentFiles, s_RecentFiles);
		}
		/// <summary>
		/// Keeps the list most recent first and without duplicates, matching names through
		/// IndexOfString with its flag set to true. A file already at the top returns early without
		/// raising the event. An existing entry elsewhere moves to the front. A new entry goes to
		/// the front, after the last entry is dropped if the list is full. Example: limit 3 and
		/// [a,b,c]: adding d gives [d,a,b], while adding b instead gives [b,a,c].
		/// </summary>
		public static void AddRecentFile(string fileName)
		{
			int i = C1.Win.Themes.Utils.Utils.IndexOfString(s_RecentFiles, fileName, true);
			// handle the simple case of the top item in a list being re-opened
			if (i == 0 && s_RecentFiles.Count > 0)
				return;
			if (i >= 0)
				s_RecentFiles.RemoveAt(i);	// remove existing item
			else
			if (s_RecentFiles.Count >= MaxRecentFileCount)
				s_RecentFiles.RemoveAt(s_RecentFiles.Count - 1);	// remove the last item to keep fit into a list of the limited length
			// put latest file in the beginning
			s_RecentFiles.Insert(0, fileName);
			if (s_RecentFilesChanged != null)
				s_RecentFilesChanged(null, EventArgs.Empty);
		}
		/// <summary>
		/// Raises RecentFilesChanged only when an entry was actually found and removed.
		/// </summary>
		public static void RemoveRecentFile(string fileName)
		{
			int i = C1.Win.Themes.Utils.Utils.IndexOfString(s_RecentFiles, fileName, true);
			if (i >= 0)
			{
				s_RecentFiles.RemoveAt(i);
				if (s_RecentFilesChanged != null)
					s_RecentFilesChanged(null, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Explicit accessors route subscriptions to the private delegate that AddRecentFile and
		/// RemoveRecentFile invoke.
		/// </summary>
		public static event EventHandler RecentFilesChanged
		{
			add { s_RecentFilesChanged += value; }
			remove { s_RecentFilesChanged -= value; }
		}

		private static List<Type> s_HiddenPreviewControls = new List<Type>();
		public static List<Type> HiddenPreviewControls { get { return s_HiddenPreviewControls; } }
		/// <summary>
		/// AddProduct checks this list by exact name, so entries must be added before Init to have
		/// any effect.
		/// </summary>
		private static List<string> s_HiddenProducts = new List<string>();
		public static List<string> HiddenProducts { get { return s_HiddenProducts; } }

		#region расширения
		public static ProgramParams ProgramParams { get { return s_ProgramParams; } }
		public static PreviewInfoList AllPreviews { get { return s_AllPreviews; } }
		public static List<ThemePreviewBase> Previews { get { return s_Previews; } }

		/// <summary>
		/// 32-bit colour depth keeps the alpha channel of the PNG resources.
		/// </summary>
		private static ImageList CreateImageList(int width, int height)
		{
			return new ImageList() { ImageSize = new Size(width, height), ColorDepth = ColorDepth.Depth32Bit };
		}

		/// <summary>
		/// Returns null when the resource yields no image, and in that case no key is consumed.
		/// Otherwise the image is stored under the next global key, and Index records its position,
		/// which equals the list count before the add. Example: with s_ImageKey at 5 and 3 images
		/// in the list, the result is Key "5" and Index 3, and s_ImageKey becomes 6.
		/// </summary>
		private static ImageInfo AddImage(ImageList imageList, Assembly assembly, string resourceName)
		{
			var image = Utils.Utils.GetImage(assembly, resourceName);
			if (image == null)
				return null;
			var imageInfo = new ImageInfo();
			imageInfo.Key = s_ImageKey.ToString();
			imageInfo.Index = imageList.Images.Count;
			imageList.Images.Add(imageInfo.Key, image);
			s_ImageKey++;
			return imageInfo;
		}
		/// <summary>
		/// Overload used for the base theme properties; it passes a null assembly to
		/// Utils.GetImage.
		/// </summary>
		private static ImageInfo AddImage(ImageList imageList, string resourceName)
		{
			return AddImage(imageList, null, resourceName);
		}
		/// <summary>
		/// Reads one product section from embedded XML, assigns images to the product and to each
		/// of its controls, and adds the product to Products unless its name is in HiddenProducts.
		/// A SerializerException skips the product and returns null; other exceptions propagate to
		/// Init.
		/// </summary>
		private static ProductSection AddProduct(Assembly assembly, string productXmlResourceName)
		{
			try
			{
				// Cuts the name after its second-to-last dot to get the namespace the XML lives
				// in, so image names in the XML resolve relative to it. Example:
				// "X.ThemeSections.P.P.xml" gives "X.ThemeSections.P.".
				string resFolder = productXmlResourceName.Substring(0, productXmlResourceName.LastIndexOf('.', productXmlResourceName.LastIndexOf('.') - 1) + 1);
				var product = new ProductSection();
				using (Stream imageStream = assembly.GetManifestResourceStream(productXmlResourceName))
				{
					new DesignerSerializer().Read(product, imageStream);
				}
				product.LargeImage = AddImage(s_LargeImages, assembly, resFolder + product.LargeImageResourceName);
				product.SmallImage = AddImage(s_SmallImages, assembly, resFolder + product.SmallImageResourceName);
				foreach (ControlInfo ci in product.Controls)
				{
					ci.LargeImage = AddImage(s_LargeImages, assembly, resFolder + ci.LargeImageResourceName);
					ci.SmallImage = AddImage(s_SmallImages, assembly, resFolder + ci.SmallImageResourceName);
				}
				if (HiddenProducts.IndexOf(product.Name) != -1) return null;
				s_Products.Add(product);
				return product;
			}
			catch (SerializerException)
			{
				return null;
			}
		}
		/// <summary>
		/// Linear search by exact, case-sensitive name. The first match wins, and null is returned
		/// when there is no match or the product was hidden.
		/// </summary>
		public static ProductSection FindProductByName(string name)
		{
			foreach (ProductSection ps in s_Products)
			{
				if (ps.Name == name) return ps;
			}
			return null;
		}
		/// <summary>
		/// Creates the cache through the ref parameter so that the caller's static field is the one
		/// assigned. Whatever Utils.GetImage returns is stored under the key, so each resource is
		/// loaded at most once. Example: GetImage32x32("Open.png") loads
		/// "GardeRel.Resources.Images32x32.Open.png".
		/// </summary>
		private static Image GetImage(ref Dictionary<string, Image> images, string folder, string key)
		{
			if (images == null)
			{
				images = new Dictionary<string, Image>();
			}
			Image image;
			if (images.TryGetValue(key, out image))
				return image;
			image = Utils.Utils.GetImage(Utils.Utils.GardeRelAssembly, "GardeRel.Resources." + folder + "." + key);
			images.Add(key, image);
			return image;
		}
		/// <summary>
		/// инициализирует, добавляет в список и возвращает объект превью.
		/// </summary>
		public static ThemePreviewBase GetPreview(PreviewInfo pi, PreviewAreaClickEventHandler paceh)
		{
			// Reuses a cached preview only when both its exact runtime type and its PreviewGroup
			// match; in that case paceh is not attached again.
			foreach (ThemePreviewBase tpb in s_Previews)
			{
				if (tpb.GetType() == pi.ControlType && tpb.PreviewGroup == pi.PreviewGroup)
				{
					return tpb;
				}
			}
			// Needs a public parameterless constructor on ControlType and a type deriving from
			// ThemePreviewBase; otherwise the activation or the cast throws.
			var tp = (ThemePreviewBase)Activator.CreateInstance(pi.ControlType);
			tp.PreviewAreaClick += paceh;
			tp.PreviewGroup = pi.PreviewGroup;
			tp.Handler = ThemeHandler;
			s_Previews.Add(tp);
			return tp;
		}
		public static Image GetImage32x32(string key)
		{
			return GetImage(ref s_Images32x32, "Images32x32", key);
		}
		public static Image GetImage16x16(string key)
		{
			return GetImage(ref s_Images16x16, "Images16x16", key);
		}
		public static C1Theme DesignerTheme { get { return s_DesignerTheme; } }
		#endregion

		#region static properties
		public static DataFormats.Format ClipboardFormat { get { return s_ClipboardFormat; } }
		public static List<Image> BtpImagesSmall { get { return s_BtpImagesSmall; } }
		public static List<Image> BtpImagesLarge { get { return s_BtpImagesLarge; } }

		/// <summary>
		/// Walks up a backslash-separated path until it finds a designer info with at least one
		/// preview; null or empty input returns null. Example: "A\B\C" tries "A\B\C", then "A\B",
		/// then "A", and returns null if none of them has previews.
		/// </summary>
		public static ThemeItemDesignerInfo GetThemeItemDesignerInfoWithPreviews(string themeItemPath)
		{
			if (string.IsNullOrEmpty(themeItemPath))
				return null;

			string defaultThemeItemPath = themeItemPath;
			do
			{
				ThemeItemDesignerInfo designerInfo;
				if (s_ThemeItemDesignerInfoList.TryGetValue(defaultThemeItemPath, out designerInfo) && designerInfo.Previews.Count > 0)//категірия содержит превью
					return designerInfo;
				int dotPos = defaultThemeItemPath.LastIndexOf('\\');
				// Stops when no separator is left, and also at a leading backslash, so an empty
				// prefix is never looked up.
				if (dotPos <= 0)
					break;
				defaultThemeItemPath = defaultThemeItemPath.Substring(0, dotPos);
			} while (true);

			//nothing found
			return null;
		}
		public static AppSettings AppSettings { get { return s_AppSettings; } }
		public static string AppSettingsFileName { get { return s_AppSettingsFileName; } }
		public static BaseThemePropertiesSection BaseThemeProperties { get { return s_BaseThemeProperties; } }
		public static C1Theme ThemeTemplate { get { return C1Theme.Template; } }
		public static ImageList SmallImages { get { return s_SmallImages; } }
		public static ImageList LargeImages { get { return s_LargeImages; } }
		public static ImageList TinyImages { get { return s_TinyImages; } }
		public static List<ProductSection> Products { get { return s_Products; } }
		public static Image ThemePropValueMixedImage { get { return s_ThemePropValueMixedImage; } }
		public static Image ThemePropValueNoneImage { get { return s_ThemePropValueNoneImage; } }
		public static Image ThemePropValueDefaultImage { get { return s_ThemePropValueDefaultImage; } }
		public static Image ThemePropValueRefImage { get { return s_ThemePropValueRefImage; } }
		public static Image ThemePropValueConstImage { get { return s_ThemePropValueConstImage; } }
		public static ThemeItemTypeInfoList ThemeItemTypes { get { return s_ThemeItemTypes; } }
		public static ThemeHandler ThemeHandler { get { return s_ThemeHandler; } }
		public static C1Theme Theme { get { return ThemeHandler.Theme; } }
		public static Image TrueTypeImage { get { return s_TrueTypeImage; } }
		public static Image CollapsedImage { get { return s_CollapsedImage; } }
		public static Image ExpandedImage { get { return s_ExpandedImage; } }

		public static ThemeItemDesignerInfoList ThemeItemDesignerInfoList { get { return s_ThemeItemDesignerInfoList; } }
		public static Image VSIConst { get { return s_VSIConst; } }
		public static Image VSIDefault { get { return s_VSIDefault; } }
		public static Image VSIDifferentSources { get { return s_VSIDifferentSources; } }
		public static Image VSINoValue { get { return s_VSINoValue; } }
		public static Image VSIParentReference { get { return s_VSIParentReference; } }
		public static Image VSIReference { get { return s_VSIReference; } }
		public static Image VSIParentReferenceNoValue { get { return s_VSIParentReferenceNoValue; } }
		public static Image VSIReferenceNoValue { get { return s_VSIReferenceNoValue; } }

		public static List<string> RecentFiles { get { return s_RecentFiles; } }
		/// <summary>
		/// Read from settings on every access, defaulting to 10. Setting it does not trim
		/// RecentFiles right away; Init trims the list on the next start.
		/// </summary>
		public static int MaxRecentFileCount 
		{
			get { return AppSettings.GetValue<int>(c_optionMaxRecentFileCount, c_optionDefMaxRecentFileCount); }
			set { AppSettings.SetValue(c_optionMaxRecentFileCount, value); }
		}
		/// <summary>
		/// The getter returns the stored locator string, or null if no theme has been saved yet.
		/// The setter skips reapplying only when the same name is a built-in theme; any other
		/// location is resolved and applied again.
		/// </summary>
		public static string DesignerThemeName
		{
			get { return AppSettings.GetValue<string>(c_optionDesignerTheme, null); }
			set
			{
				var dt = new C1ThemeLocator(value);
				if (DesignerThemeName == value && dt.Location == C1ThemeLocator.LocationType.Builtin)
					return;
				SetDesignerTheme(dt);
			}
		}
		#endregion
	}
}
