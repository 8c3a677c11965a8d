/*
 * Holds the designer's process-wide state in static fields. That state covers image lists and
 * single images from embedded resources, the registered theme item types, product sections read
 * from embedded XML, cached preview controls, the persisted application settings with the
 * recent-file list, and the theme applied to designer windows. Init must run before most members
 * are used, because it creates the image lists, reads the sections and loads the settings file
 * that MaxRecentFileCount, DesignerThemeName and SetDesignerTheme read and write. Recent-file
 * edits raise RecentFilesChanged, and SaveApplicationOptions copies the list back into the
 * settings object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Serialization;
using GardeRel.Utils;
using GardeRel.Controls.PreviewControls;
using GardeRel.Forms;

namespace GardeRel.Classes
{
    using Utils = GardeRel.Utils.Utils;

    public static class DesignerData
    {
        /// <summary>
        /// Theme locator string used by Init when the settings file has no designer theme entry.
        /// </summary>
        private const string c_DefDesignerTheme = "builtin:VS2013Light";
        private const string c_ProductsPrefix = "Products";
        public readonly static Size c_ValueStateImageSize = new Size(10, 10);
        public const string c_BaseThemePropertiesNodeName = "BaseThemeProperties";
        /// <summary>
        /// Name registered with the Windows clipboard in the static constructor to obtain a data
        /// format of its own.
        /// </summary>
        private const string c_ClipboardFormatName = "GardeRel";
        /// <summary>
        /// Used by MaxRecentFileCount when the settings hold no value for it.
        /// </summary>
        private const int c_optionDefMaxRecentFileCount = 10;
        /// <summary>
        /// Keys under which values are stored in AppSettings; renaming them makes existing settings
        /// files lose these values.
        /// </summary>
        private const string c_optionRecentFiles = "RecentFiles";
        private const string c_optionMaxRecentFileCount = "MaxRecentFileCount";
        private const string c_optionDesignerTheme = "DesignerTheme";
        private static DataFormats.Format s_ClipboardFormat;
        /// <summary>
        /// Running counter shared by all image lists, so every key AddImage hands out is unique
        /// across the large and small lists; it starts at 1 and advances only when an image is
        /// actually added.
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
        /// <summary>
        /// Filled in Init in a fixed order; ThemeItemTypes returns this same list.
        /// </summary>
        private static ThemeItemTypeInfoList s_ThemeItemTypes = new ThemeItemTypeInfoList();
        private static BaseThemePropertiesSection s_BaseThemeProperties = new BaseThemePropertiesSection();
        /// <summary>
        /// Holds visible sections only, because AddProduct leaves out names found in
        /// HiddenProducts.
        /// </summary>
        private static List<ProductSection> s_Products = new List<ProductSection>();
        private static ThemeHandler s_ThemeHandler;
        private static string s_AppSettingsFileName;
        private static AppSettings s_AppSettings;
        private static Image s_VSIConst;
        private static Image s_VSIDefault;
        private static Image s_VSIDifferentSources;
        private static Image s_VSINoValue;
        private static Image s_VSIReference;
        private static Image s_VSIParentReference;
        private static Image s_VSIReferenceNoValue;
        private static Image s_VSIParentReferenceNoValue;
        /// <summary>
        /// Most recent first; Init replaces it with the list read from settings.
        /// </summary>
        private static List<string> s_RecentFiles = new List<string>();
        private static EventHandler s_RecentFilesChanged;
        private static List<Image> s_BtpImagesSmall = new List<Image>();
        private static List<Image> s_BtpImagesLarge = new List<Image>();
        /// <summary>
        /// Lazy caches filled by GetImage; each stays null until the first lookup for its size.
        /// </summary>
        private static Dictionary<string, Image> s_Images32x32;
        private static Dictionary<string, Image> s_Images16x16;
        private static ThemeItemDesignerInfoList s_ThemeItemDesignerInfoList = new ThemeItemDesignerInfoList();
        /// <summary>
        /// One preview control per control type and preview group, created on demand by GetPreview
        /// and reused afterwards.
        /// </summary>
        private static List<ThemePreviewBase> s_Previews = new List<ThemePreviewBase>();
        /// <summary>
        /// One entry per distinct preview control type, collected in Init from
        /// ThemeItemDesignerInfoList.
        /// </summary>
        private static PreviewInfoList s_AllPreviews = new PreviewInfoList();
        private static ProgramParams s_ProgramParams;
        private static C1Theme s_DesignerTheme;
        /// <summary>
        /// Registers the clipboard format once per process. If registration throws, ClipboardFormat
        /// stays null and callers have to test for that.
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
        /// Loads the theme named by the locator and, only if that succeeds, makes it current,
        /// writes the locator string to settings and pushes the theme to every open form that
        /// implements IDesignerForm and reports itself themeable. An empty locator, or a theme that
        /// fails to load, leaves the current theme and the stored setting as they were.
        /// </summary>
        private static void SetDesignerTheme(C1ThemeLocator themeLocator)
        {
            if (themeLocator.Location == C1ThemeLocator.LocationType.Empty)
                return;

            C1Theme theme = themeLocator.GetTheme();

            if (theme == null)
                return;

            s_DesignerTheme = theme;
            // The locator's string form is what Init reads back and parses on the next start.
            AppSettings.SetValue(c_optionDesignerTheme, themeLocator.ToString());

            // Index loop over the open forms; forms that are not designer forms or are not
            // themeable keep their current look.
            for (int i = 0; i < BaseForm.ActiveForms.Count; i++)
            {
                IDesignerForm designerForm = BaseForm.ActiveForms[i] as IDesignerForm;

                if (designerForm != null && designerForm.Themeable)
                {
                    designerForm.SetDesignerTheme(theme);
                }
            }
        }

        /// <summary>
        /// A 32-bit colour depth keeps the alpha channel of the PNG resources.
        /// </summary>
        private static ImageList CreateImageList(int width, int height)
        {
            return new ImageList() { ImageSize = new Size(width, height), ColorDepth = ColorDepth.Depth32Bit };
        }

        /// <summary>
        /// Loads a resource image and appends it to the list under a fresh string key, returning
        /// both the key and its position. Index is read before Add, so it equals the new image's
        /// position: with 3 images already present the new one gets index 3. A missing resource
        /// returns null and consumes no key.
        /// </summary>
        private static ImageInfo AddImage(ImageList imageList, Assembly assembly, string resourceName)
        {
            Image image = Utils.GetImage(assembly, resourceName);
            if (image == null)
                return null;

            ImageInfo info = new ImageInfo();
            info.Key = s_ImageKey.ToString();
            info.Index = imageList.Images.Count;
            imageList.Images.Add(info.Key, image);
            s_ImageKey++;

            return info;
        }

        private static ImageInfo AddImage(ImageList imageList, string resourceName)
        {
            return AddImage(imageList, null, resourceName);
        }

        /// <summary>
        /// Reads one product section from an embedded XML resource, loads its images and those of
        /// each control it lists, and appends it to Products unless its name is in HiddenProducts.
        /// A SerializerException during the read yields null and adds nothing. A hidden product
        /// also yields null, though its images have already been appended to the image lists by
        /// then.
        /// </summary>
        private static ProductSection AddProduct(Assembly assembly, string productXmlResourceName)
        {
            try
            {
                // Cuts the name at the second dot from the end, so image names in the XML resolve
                // beside it: for GardeRel.ThemeSections.Grid.Product.xml the last dot precedes
                // xml, the search before it finds the dot before Product, and folder becomes
                // GardeRel.ThemeSections.Grid. with its trailing dot.
                string folder = productXmlResourceName.Substring(0, productXmlResourceName.LastIndexOf('.', productXmlResourceName.LastIndexOf('.') - 1) + 1);

                ProductSection product = new ProductSection();
                using (Stream stream = assembly.GetManifestResourceStream(productXmlResourceName))
                    new DesignerSerializer().Read(product, stream);
                product.LargeImage = AddImage(s_LargeImages, assembly, folder + product.LargeImageResourceName);
                product.SmallImage = AddImage(s_SmallImages, assembly, folder + product.SmallImageResourceName);
                foreach (ControlInfo control in product.Controls)
                {
                    control.LargeImage = AddImage(s_LargeImages, assembly, folder + control.LargeImageResourceName);
                    control.SmallImage = AddImage(s_SmallImages, assembly, folder + control.SmallImageResourceName);
                }

                // Checked after reading because the name is only known from the XML; names must be
                // in HiddenProducts before Init runs for them to be left out.
                if (HiddenProducts.IndexOf(product.Name) != -1)
                {
                    return null;
                }

                s_Products.Add(product);

                return product;
            }
            catch (SerializerException)
            {
                return null;
            }
        }

        /// <summary>
        /// Picks where settings live. An existing per-user file under the application data folder
        /// comes first, then an existing file next to the executable. Otherwise the method tries to
        /// create the file next to the executable and uses it if that works, falling back to the
        /// per-user path when creation fails. Without an application data path it returns the file
        /// beside the executable.
        /// </summary>
        private static string GetAppSettingsFileName()
        {
            string folders = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string appfile = Application.ExecutablePath + ".settings";
            if (string.IsNullOrEmpty(folders))
                return appfile;
            folders += "\\GardeRel\\";
            // For an executable named app.exe this gives <application
            // data>\GardeRel\app.exe.settings.
            string userfile = string.Format("{0}{1}.settings", folders, Path.GetFileName(Application.ExecutablePath));
            if (File.Exists(userfile))
                return userfile;
            if (File.Exists(appfile))
                return appfile;
            try
            {
                // Creating and at once disposing the stream acts as a write test; the empty file
                // it leaves becomes the settings file.
                FileStream fs = new FileStream(appfile, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                fs.Dispose();
                return appfile;
            }
            catch { }
            return userfile;
        }

        /// <summary>
        /// Looks up a resource image by key in a lazily created cache and loads
        /// GardeRel.Resources.&lt;folder&gt;.&lt;key&gt; on a miss. The dictionary is passed by ref
        /// so the first call can create it and store it in the caller's field. A null load result
        /// is cached too, so a missing resource is only searched for once.
        /// </summary>
        private static Image GetImage(ref Dictionary<string, Image> images, string folder, string key)
        {
            if (images == null)
                images = new Dictionary<string, Image>();

            Image image;
            if (images.TryGetValue(key, out image))
                return image;
            image = Utils.GetImage(Utils.GardeRelAssembly, "GardeRel.Resources." + folder + "." + key);
            images.Add(key, image);
            return image;
        }
       
        /// <summary>
        /// Returns the shared preview control for the info's control type and preview group,
        /// creating it on first request. The click handler is attached only when the control is
        /// created, so later callers get the existing control with the first caller's handler. The
        /// new control gets the current ThemeHandler, which is null until Init has run.
        /// </summary>
        public static ThemePreviewBase GetPreview(PreviewInfo pi, PreviewAreaClickEventHandler paceh)
        {
            foreach (ThemePreviewBase cntrl in s_Previews)
            {
                // Compares exact types, so an instance of a subclass of ControlType is not reused
                // for it.
                if (cntrl.GetType() == pi.ControlType && cntrl.PreviewGroup == pi.PreviewGroup)
                    return cntrl;
            }

            ThemePreviewBase control = (ThemePreviewBase)Activator.CreateInstance(pi.ControlType);
            control.PreviewAreaClick += paceh;
            control.PreviewGroup = pi.PreviewGroup;
            control.Handler = ThemeHandler;

            s_Previews.Add(control);

            return control;
        }

        /// <summary>
        /// The key is the resource name below GardeRel.Resources.Images32x32: a key of Save.png
        /// loads GardeRel.Resources.Images32x32.Save.png.
        /// </summary>
        public static Image GetImage32x32(string key)
        {
            return GetImage(ref s_Images32x32, "Images32x32", key);
        }
        
        public static Image GetImage16x16(string key)
        {
            return GetImage(ref s_Images16x16, "Images16x16", key);
        }

        /// <summary>
        /// Walks from the given backslash-separated path towards the root and returns the first
        /// designer info with at least one preview, so an item without previews of its own uses
        /// those of its nearest ancestor. For A\B\C it tries A\B\C, then A\B, then A. The loop
        /// stops when no backslash remains or the only one is at position 0. Null or empty input,
        /// and a path with no previewed ancestor, both give null.
        /// </summary>
        public static ThemeItemDesignerInfo GetThemeItemDesignerInfoWithPreviews(string themeItemPath)
        {
            if (string.IsNullOrEmpty(themeItemPath))
                return null;

            string path = themeItemPath;

            while (true)
            {
                ThemeItemDesignerInfo info;
                if (s_ThemeItemDesignerInfoList.TryGetValue(path, out info) && info.Previews.Count > 0)
                    return info;

                int i = path.LastIndexOf('\\');
                if (i <= 0)
                    break;

                path = path.Substring(0, i);
            }

            return null;
        }

        /// <summary>
        /// Linear, case-sensitive match on the section name. Hidden products are not found, because
        /// AddProduct never put them in Products.
        /// </summary>
        public static ProductSection FindProductByName(string name)
        {
            foreach (ProductSection section in Products)
            {
                if (section.Name == name)
                    return section;
            }
            return null;
        }

        public static C1Theme DesignerTheme
        {
            get
            {
                return s_DesignerTheme;
            }
        }

        /// <summary>
        /// Builds all shared data once, in this order: image lists, type registrations, fixed
        /// images, base theme properties, products, the preview index, then settings and the
        /// designer theme. Calling it again appends the type registrations, BTP images and products
        /// a second time.
        /// </summary>
        public static void Init()
        {
            s_ProgramParams = ProgramParams.FromCommandLineArgs();
            s_LargeImages = CreateImageList(32, 32);
            s_SmallImages = CreateImageList(16, 16);
            s_TinyImages = CreateImageList(12, 12);

            // Registration order is the order callers see in ThemeItemTypes.
            s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(ColorProp), "Color", true));
            s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(BackgroundProp), "Background", true));
            s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(FontProp), "Font", true));
            s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(ImageProp), "Image", true));
            s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(IntProp), "Integer", true));
            s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(BoolProp), "Boolean", true));
            s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(StringProp), "String", true));
            s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(ThicknessProp), "Thickness", true));
            s_ThemeItemTypes.Add(new ThemeItemTypeInfo(typeof(ThemeItem), "Property Bag (Container)", true));

            s_ThemePropValueNoneImage = Utils.GetImage("GardeRel.Resources.ValueNone.png");
            s_ThemePropValueDefaultImage = Utils.GetImage("GardeRel.Resources.ValueDefault.png");
            s_ThemePropValueRefImage = Utils.GetImage("GardeRel.Resources.ValueRef.png");
            s_ThemePropValueConstImage = Utils.GetImage("GardeRel.Resources.ValueConst.png");
            s_ThemePropValueMixedImage = Utils.GetImage("GardeRel.Resources.ValueMixed.png");
            s_TrueTypeImage = Utils.GetImage("GardeRel.Resources.TrueType.png");

            s_VSIConst = Utils.GetImage("GardeRel.Resources.ValueStateImages.Const.png");
            s_VSIDefault = Utils.GetImage("GardeRel.Resources.ValueStateImages.Default.png");
            s_VSIDifferentSources = Utils.GetImage("GardeRel.Resources.ValueStateImages.DifferentSources.png");
            s_VSINoValue = Utils.GetImage("GardeRel.Resources.ValueStateImages.NoValue.png");
            s_VSIParentReference = Utils.GetImage("GardeRel.Resources.ValueStateImages.ParentReference.png");
            s_VSIReference = Utils.GetImage("GardeRel.Resources.ValueStateImages.Reference.png");
            s_VSIParentReferenceNoValue = Utils.GetImage("GardeRel.Resources.ValueStateImages.ParentReferenceNoValue.png");
            s_VSIReferenceNoValue = Utils.GetImage("GardeRel.Resources.ValueStateImages.ReferenceNoValue.png");

            s_ExpandedImage = Utils.GetImage("GardeRel.Resources.Expanded.png");
            s_CollapsedImage = Utils.GetImage("GardeRel.Resources.Collapsed.png");

            // The small and large lists hold their images in the same order, so one index selects
            // the matching pair.
            s_BtpImagesSmall.Add(Utils.GetImage("GardeRel.Resources.BTPD.DefaultSmall.png"));
            s_BtpImagesSmall.Add(Utils.GetImage("GardeRel.Resources.BTPD.StylesSmall.png"));
            s_BtpImagesSmall.Add(Utils.GetImage("GardeRel.Resources.BTPD.ClickableStylesSmall.png"));

            s_BtpImagesLarge.Add(Utils.GetImage("GardeRel.Resources.BTPD.DefaultLarge.png"));
            s_BtpImagesLarge.Add(Utils.GetImage("GardeRel.Resources.BTPD.StylesLarge.png"));
            s_BtpImagesLarge.Add(Utils.GetImage("GardeRel.Resources.BTPD.ClickableStylesLarge.png"));

            string btpFolder = "GardeRel.ThemeSections.BaseThemeProperties.";
            // Base theme properties come from their own resource and are excluded from the product
            // scan below.
            using (Stream stream = Utils.GardeRelAssembly.GetManifestResourceStream(btpFolder + "BaseThemeProperties.xml"))
                new DesignerSerializer().Read(s_BaseThemeProperties, stream);

            s_BaseThemeProperties.LargeImage = AddImage(s_LargeImages, btpFolder + s_BaseThemeProperties.LargeImageResourceName);
            s_BaseThemeProperties.SmallImage = AddImage(s_SmallImages, btpFolder + s_BaseThemeProperties.SmallImageResourceName);

            string[] resourceNames = Utils.GardeRelAssembly.GetManifestResourceNames();
            // Sorting makes the product order, and with it the image list indices, follow resource
            // names rather than manifest order.
            Array.Sort(resourceNames);

            foreach (string name in resourceNames)
            {
                // The .xml test ignores case. Only resources inside a ThemeSections namespace
                // count, and the base properties file is skipped so it is not read twice.
                if (name.EndsWith(".xml", true, System.Globalization.CultureInfo.InvariantCulture) && !name.Contains(".BaseThemeProperties.") && name.Contains(".ThemeSections."))
                    AddProduct(Utils.GardeRelAssembly, name);
            }

            // Records each preview control type once; the new entries carry only the type, not the
            // group of the info they came from.
            foreach (ThemeItemDesignerInfo info in ThemeItemDesignerInfoList)
            {
                foreach (PreviewInfo pi in info.Previews)
                {
                    if (s_AllPreviews.IndexByControlType(pi.ControlType) < 0)
                    {
                        s_AllPreviews.Add(new PreviewInfo() { ControlType = pi.ControlType });
                    }
                }
            }

            // Everything from here on depends on s_AppSettings: MaxRecentFileCount reads it, and
            // SetDesignerTheme writes to it.
            s_ThemeHandler = new ThemeHandler();
            s_AppSettingsFileName = GetAppSettingsFileName();
            s_AppSettings = new AppSettings();
            s_AppSettings.Load(s_AppSettingsFileName);
            // A stored list longer than the current maximum is cut from the end, dropping the
            // oldest entries: with 12 stored names and a maximum of 10, the last two go.
            s_RecentFiles = s_AppSettings.GetValue<List<string>>(c_optionRecentFiles, null);
            if (s_RecentFiles != null)
            {
                int count = MaxRecentFileCount;
                while (s_RecentFiles.Count > count)
                    s_RecentFiles.RemoveAt(s_RecentFiles.Count - 1);
            }
            else
                s_RecentFiles = new List<string>();

            // Falls back to the built-in default locator when no theme was saved; if the saved
            // theme cannot be loaded, DesignerTheme stays null.
            SetDesignerTheme(new C1ThemeLocator(s_AppSettings.GetValue(c_optionDesignerTheme, c_DefDesignerTheme)));
        }

        /// <summary>
        /// Copies the recent-file list into the settings object; nothing here writes the settings
        /// file itself.
        /// </summary>
        public static void SaveApplicationOptions()
        {
            s_AppSettings.SetValue(c_optionRecentFiles, s_RecentFiles);
        }

        /// <summary>
        /// Moves or inserts the name at the front of the list, matching existing entries through
        /// IndexOfString, and raises RecentFilesChanged unless the name was already first.
        /// </summary>
        public static void AddRecentFile(string fileName)
        {
            int index = C1.Win.C1Themes.Utils.Utils.IndexOfString(s_RecentFiles, fileName, true);

            // don't change if the file if the same file in the first slot is is opened
            if (index == 0 && s_RecentFiles.Count > 0)
                return;

            // An existing entry is removed before reinsertion, so it appears only once. A new name
            // evicts the last, oldest entry when the list is full: with a maximum of 10 and 10
            // entries, the tenth is dropped and the new name goes to position 0, leaving 10.
            if (index >= 0)
                s_RecentFiles.RemoveAt(index);
            else if (s_RecentFiles.Count >= MaxRecentFileCount)
                s_RecentFiles.RemoveAt(s_RecentFiles.Count - 1);

            s_RecentFiles.Insert(0, fileName);

            // Sender is null because the event is static.
            if (s_RecentFilesChanged != null)
                s_RecentFilesChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Removes the first match, if any, and raises RecentFilesChanged only when something was
        /// removed.
        /// </summary>
        public static void RemoveRecentFile(string fileName)
        {
            int index = C1.Win.C1Themes.Utils.Utils.IndexOfString(s_RecentFiles, fileName, true);

            if (index >= 0)
            {
                s_RecentFiles.RemoveAt(index);

                if (s_RecentFilesChanged != null)
                    s_RecentFilesChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A mutable list exposed for callers to fill; this class does not read it.
        /// </summary>
        private static List<Type> s_HiddenPreviewControls = new List<Type>();
        public static List<Type> HiddenPreviewControls
        {
            get
            {
                return s_HiddenPreviewControls;
            }
        }

        /// <summary>
        /// Consulted by AddProduct only while Init loads products, so names added later do not
        /// remove a product already in Products.
        /// </summary>
        private static List<string> s_HiddenProducts = new List<string>();
        public static List<string> HiddenProducts
        {
            get
            {
                return s_HiddenProducts;
            }
        }

        public static ProgramParams ProgramParams
        {
            get
            {
                return s_ProgramParams;
            }
        }

        public static PreviewInfoList AllPreviews
        {
            get
            {
                return s_AllPreviews;
            }
        }

        public static List<ThemePreviewBase> Previews
        {
            get
            {
                return s_Previews;
            }
        }

        /// <summary>
        /// Null when registration failed in the static constructor.
        /// </summary>
        public static DataFormats.Format ClipboardFormat
        {
            get
            {
                return s_ClipboardFormat;
            }
        }

        public static List<Image> BtpImagesSmall
        {
            get
            {
                return s_BtpImagesSmall;
            }
        }
        
        public static List<Image> BtpImagesLarge
        {
            get
            {
                return s_BtpImagesLarge;
            }
        }
        
        public static AppSettings AppSettings
        {
            get
            {
                return s_AppSettings;
            }
        }

        public static string AppSettingsFileName
        {
            get
            {
                return s_AppSettingsFileName;
            }
        }

        public static BaseThemePropertiesSection BaseThemeProperties
        {
            get
            {
                return s_BaseThemeProperties;
            }
        }

        /// <summary>
        /// Passes through to C1Theme.Template instead of keeping a copy.
        /// </summary>
        public static C1Theme ThemeTemplate
        {
            get
            {
                return C1Theme.Template;
            }
        }

        public static ImageList SmallImages
        {
            get
            {
                return s_SmallImages;
            }
        }

        public static ImageList LargeImages
        {
            get
            {
                return s_LargeImages;
            }
        }

        public static ImageList TinyImages
        {
            get
            {
                return s_TinyImages;
            }
        }

        public static List<ProductSection> Products
        {
            get
            {
                return s_Products;
            }
        }

        public static Image ThemePropValueMixedImage
        {
            get
            {
                return s_ThemePropValueMixedImage;
            }
        }

        public static Image ThemePropValueNoneImage
        {
            get
            {
                return s_ThemePropValueNoneImage;
            }
        }

        public static Image ThemePropValueDefaultImage
        {
            get
            {
                return s_ThemePropValueDefaultImage;
            }
        }

        public static Image ThemePropValueRefImage
        {
            get
            {
                return s_ThemePropValueRefImage;
            }
        }

        public static Image ThemePropValueConstImage
        {
            get
            {
                return s_ThemePropValueConstImage;
            }
        }

        // types registered in designer

        public static ThemeItemTypeInfoList ThemeItemTypes
        {
            get
            {
                return s_ThemeItemTypes;
            }
        }

        public static ThemeHandler ThemeHandler
        {
            get
            {
                return s_ThemeHandler;
            }
        }

        /// <summary>
        /// Reads through the handler, so it throws a NullReferenceException until Init has created
        /// the handler.
        /// </summary>
        public static C1Theme Theme
        {
            get
            {
                return s_ThemeHandler.Theme;
            }
        }

        public static Image TrueTypeImage
        {
            get
            {
                return s_TrueTypeImage;
            }
        }

        public static Image CollapsedImage
        {
            get
            {
                return s_CollapsedImage;
            }
        }

        public static Image ExpandedImage
        {
            get
            {
                return s_ExpandedImage;
            }
        }

        public static ThemeItemDesignerInfoList ThemeItemDesignerInfoList
        {
            get
            {
                return s_ThemeItemDesignerInfoList;
            }
        }

        public static Image VSIConst
        {
            get
            {
                return s_VSIConst;
            }
        }

        public static Image VSIDefault
        {
            get
            {
                return s_VSIDefault;
            }
        }

        public static Image VSIDifferentSources
        {
            get
            {
                return s_VSIDifferentSources;
            }
        }

        public static Image VSINoValue
        {
            get
            {
                return s_VSINoValue;
            }
        }

        public static Image VSIParentReference
        {
            get
            {
                return s_VSIParentReference;
            }
        }

        public static Image VSIReference
        {
            get
            {
                return s_VSIReference;
            }
        }

        public static Image VSIParentReferenceNoValue
        {
            get
            {
                return s_VSIParentReferenceNoValue;
            }
        }

        public static Image VSIReferenceNoValue
        {
            get
            {
                return s_VSIReferenceNoValue;
            }
        }

        public static List<string> RecentFiles
        {
            get
            {
                return s_RecentFiles;
            }
        }

        /// <summary>
        /// Read from settings on every access, defaulting to 10. Setting it stores the value but
        /// does not trim RecentFiles; Init shortens the list on the next start.
        /// </summary>
        public static int MaxRecentFileCount
        {
            get
            {
                return AppSettings.GetValue<int>(c_optionMaxRecentFileCount, c_optionDefMaxRecentFileCount);
            }

            set
            {
                AppSettings.SetValue(c_optionMaxRecentFileCount, value);
            }
        }

        /// <summary>
        /// Returns the stored locator string, or null when none was saved. This is the last theme
        /// that loaded successfully, or the value from the settings file if Init could not load it.
        /// </summary>
        public static string DesignerThemeName
        {
            get
            {
                return AppSettings.GetValue<string>(c_optionDesignerTheme, null);
            }

            set
            {
                // Reapplying an unchanged name is skipped only for themes from the themes folder;
                // a theme from any other location is reloaded even when the name is the same.
                C1ThemeLocator theme = new C1ThemeLocator(value);

                if (DesignerThemeName == value && theme.Location == C1ThemeLocator.LocationType.ThemesFolder)
                    return; // don't change if this is the same file in the settings

                SetDesignerTheme(theme);
            }
        }

        /// <summary>
        /// Explicit accessors keep subscribers in s_RecentFilesChanged, which AddRecentFile and
        /// RemoveRecentFile invoke directly.
        /// </summary>
        public static event EventHandler RecentFilesChanged
        {
            add
            {
                s_RecentFilesChanged += value;
            }

            remove
            {
                s_RecentFilesChanged -= value;
            }
        }
    }
}
