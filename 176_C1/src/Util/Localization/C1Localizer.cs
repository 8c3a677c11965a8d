/*
 * Looks up localized descriptions, categories, general strings and form control texts, and layers
 * optional user overrides on top of built-in tables. InitTables fills the four built-in static
 * Hashtables from StringTables for the current UI culture. In the form table, each form name maps
 * to a nested Hashtable of translations. User overrides are held in userLocalizationTables:
 * loading an XML file, stream or byte array fills it, and ResetLocalizations or a null source
 * clears it. Saving writes the loaded overrides or, when none are loaded, a table set built from
 * the built-in tables.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using System.Runtime;
using System.Globalization;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace C1.Util.Localization
{
    internal partial class C1Localizer
    {
        /// <summary>
        /// Keyed by the section constants below, and null when no user overrides are loaded. After
        /// a load it holds all four sections, but a flat section's table may be null.
        /// </summary>
        private static Dictionary<string, Hashtable> userLocalizationTables;

        private const string cDescriptions = "Descriptions";
        private const string cStrings = "Strings";
        private const string cCategories = "Categories";
        private const string cForms = "Forms";
        /// <summary>
        /// Reserved key under which LocalizeForm temporarily stores the user's form table inside a
        /// form's translation table, where Lookup looks for it.
        /// </summary>
        private const string cFrmHashtable = "thisFormName";

        /// <summary>
        /// InitTables creates these four tables together, so code that finds _htDesc or _htForms
        /// null calls InitTables to fill every one of them.
        /// </summary>
        private static Hashtable _htDesc;
        private static Hashtable _htCat;
        private static Hashtable _htGetStr;
        private static Hashtable _htForms;

        private static void processException(Exception e, string msg)
        {
            string estr = e.InnerException?.Message;
        }

        #region Persisting the C1ChartLocalization class

        internal static void ResetLocalizations()
        {
            userLocalizationTables = null;
        }

        /// <summary>
        /// Creates or truncates the file and writes the current tables as UTF-8 XML; an exception
        /// while opening the file is caught and returned as false.
        /// </summary>
        internal static bool SaveLocalizations(string localizationFilename)
        {
            bool result = false;
            Stream strm = null;
            try
            {
                strm = new FileStream(localizationFilename, FileMode.Create, FileAccess.Write);
                result = SaveLocalizations(strm);
            }
            catch (Exception ex)
            {
                processException(ex, "Failed SaveLocalizations creating FileStream");
                result = false;
            }
            if (strm != null)
            {
                strm.Close();
            }
            return result;
        }

        /// <summary>
        /// Serializes into a MemoryStream and then copies its whole contents into a new array.
        /// </summary>
        internal static bool SaveLocalizations(out byte[] byteArray)
        {
            bool result = false;
            byteArray = null;
            Stream strm = null;
            try
            {
                MemoryStream msOut = new MemoryStream();
                strm = msOut;
                SaveLocalizations(strm);
                byte[] ba = new byte[msOut.Length];
                // Writing leaves the position at the end, so the stream is rewound before the
                // bytes are read back.
                msOut.Seek(0, SeekOrigin.Begin);
                msOut.Read(ba, 0, ba.Length);
                byteArray = ba;
                result = true;
            }
            catch (Exception ex)
            {
                processException(ex, "Failed SaveLocalizations to byte array");
            }
            if (strm != null)
            {
                strm.Close();
            }
            return result;
        }

        internal static bool SaveLocalizations(Stream strm)
        {
            bool result = false;
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(strm, Encoding.UTF8);  //caller makes sure Stream open - caller must close Stream
                result = saveLocalizationsToWriter(sw);
            }
            catch { }
            // The writer is flushed and dropped rather than disposed, because disposing a
            // StreamWriter would also close the caller's stream.
            if (sw != null)
            {
                sw.Flush();
                sw = null;
            }
            return result;
        }

        /// <summary>
        /// Splits the table set by section: the three flat sections become sorted translation
        /// arrays and Forms becomes per-form arrays, and then the whole object is serialized. A
        /// section name that matches no case is ignored.
        /// </summary>
        private static bool saveLocalizationsToWriter(StreamWriter sw)
        {
            var localization = new C1ChartLocalization();
            // With no user tables loaded this returns the built-in tables or a blank template, so
            // a save without a prior load still produces every section.
            var dictHt = getUserLocalizationTables();
            foreach (string s in dictHt.Keys)
            {
                Hashtable ht = dictHt[s];
                if (s != cForms)
                {
                    var transArray = C1ChartTranslation.LoadTransArrayFromHashtable(ht);
                    switch (s)
                    {
                        case cDescriptions:
                            localization.Descriptions = transArray;
                            break;
                        case cCategories:
                            localization.Categories = transArray;
                            break;
                        case cStrings:
                            localization.Strings = transArray;
                            break;
                    }
                }
                else
                {
                    localization.Forms = C1ChartFormLocalization.LoadFormLocArrayFromHashtable(ht);
                }
            }
            var ser = new XmlSerializer(typeof(C1ChartLocalization));
            ser.Serialize(sw, localization);
            sw.Flush();
            return true;
        }

        /// <summary>
        /// A null file name clears the user overrides and counts as success. A missing or
        /// unreadable file, or XML that fails to deserialize, returns false and leaves the current
        /// overrides in place.
        /// </summary>
        internal static bool LoadLocalizations(string localizationFilename)
        {
            if (localizationFilename == null)
            {
                ResetLocalizations();
                return true;
            }
            bool result = false;
            try
            {
                // The using block closes the file after the load, including on the early return.
                using (Stream strm = new FileStream(localizationFilename, FileMode.Open, FileAccess.Read))
                {
                    if (strm != null)
                    {
                        return LoadLocalizations(strm);
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// A null array clears the user overrides, the same as a null file name or stream.
        /// </summary>
        internal static bool LoadLocalizations(byte[] byteArray)
        {
            if (byteArray == null)
            {
                ResetLocalizations();
                return true;
            }
            bool result = false;
            Stream strm = null;
            try
            {
                MemoryStream msIn = new MemoryStream(byteArray);
                strm = msIn;
                msIn.Seek(0, SeekOrigin.Begin);
                result = LoadLocalizations(msIn);
            }
            catch (Exception ex)
            {
                processException(ex, "Failed LoadLocalizations from byte array");
                result = false;
            }
            if (strm != null)
            {
                strm.Close();
            }
            return result;
        }

        internal static bool LoadLocalizations(Stream strm)
        {
            if (strm == null)
            {
                ResetLocalizations();
                return true;
            }
            bool result = false;
            try
            {
                // Detects the encoding from a byte-order mark, so the UTF-8 output of
                // SaveLocalizations reads back correctly. The reader is not disposed, so the
                // caller's stream stays open.
                StreamReader sr = new StreamReader(strm, true);
                result = loadLocalizationsFromReader(sr);
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Deserializes a C1ChartLocalization and, if that succeeds, rebuilds
        /// userLocalizationTables from its sections; any exception yields false.
        /// </summary>
        private static bool loadLocalizationsFromReader(StreamReader sr)
        {
            bool result = false;
            C1ChartLocalization localization = null;
            try
            {
                var ser = new XmlSerializer(typeof(C1ChartLocalization));
                localization = ser.Deserialize(sr) as C1ChartLocalization;
                if (localization != null)
                {
                    // Replaces all user tables at once. Sections missing from the file become null
                    // tables (Forms an empty one), meaning no overrides.
                    userLocalizationTables = new Dictionary<string, Hashtable>();
                    userLocalizationTables.Add(cDescriptions, C1ChartTranslation.LoadHashtableFromTransArray(localization.Descriptions));
                    userLocalizationTables.Add(cStrings, C1ChartTranslation.LoadHashtableFromTransArray(localization.Strings));
                    userLocalizationTables.Add(cCategories, C1ChartTranslation.LoadHashtableFromTransArray(localization.Categories));
                    userLocalizationTables.Add(cForms, C1ChartFormLocalization.LoadHashtableFromFormLocArray(localization.Forms));
                    result = true;
                }
            }
            catch { }
            return result;
        }

        #endregion Persisting the C1ChartLocalization class

        #region User Localization Internals

        private static void setDefaultTranslations(Hashtable ht)
        {
            // method to set translations (found in the passed ht) to null,
            // assuming at first that the hashtable is 1 level deep and holds the
            // translations (ex: under 'Descriptions'). If some of the items in 
            // ht are 'subhashtables', set their translations to null as well.
            if (ht != null && ht.Count > 0)
            {
                // Keys are copied to an array first, because changing entries while enumerating
                // Keys would make the enumerator throw.
                string[] keys = new string[ht.Count];
                ht.Keys.CopyTo(keys, 0);
                foreach (string key in keys)
                {
                    object val = ht[key];
                    if (val is string)
                    {
                        ht[key] = null;
                    }
                    else if (val is Hashtable)
                    {
                        var subHt = val as Hashtable;
                        string[] iKeys = new string[subHt.Count];
                        subHt.Keys.CopyTo(iKeys, 0);
                        foreach (string iKey in iKeys)
                        {
                            // Every value in a sub-table becomes null, whatever its type, so only
                            // two levels are handled.
                            subHt[iKey] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the loaded user tables when there are any; otherwise it wraps the built-in
        /// tables in a new dictionary. If the built-in description table is empty, it instead fills
        /// new tables through StringTables.InitChartTables and nulls every translation, which gives
        /// a template of keys with blank values.
        /// </summary>
        private static Dictionary<string, Hashtable> getUserLocalizationTables()
        {
            Dictionary<string, Hashtable> dictHt = null;
            if (userLocalizationTables == null)
            {
                dictHt = new Dictionary<string, Hashtable>();
                if (_htDesc == null)
                {
                    InitTables();
                }
                Hashtable descHt = _htDesc;
                Hashtable catHt = _htCat;
                Hashtable stringHt = _htGetStr;
                Hashtable frmHt = _htForms;
                // On this template path the built-in tables are not modified, because new tables
                // are filled instead.
                if (descHt.Count <= 0)
                {
                    descHt = new Hashtable();
                    catHt = new Hashtable();
                    stringHt = new Hashtable();
                    frmHt = new Hashtable();
                    StringTables.InitChartTables(descHt, catHt, stringHt, frmHt, "saveLocalizations");
                    setDefaultTranslations(descHt);
                    setDefaultTranslations(catHt);
                    setDefaultTranslations(stringHt);
                    setDefaultTranslations(frmHt);
                }
                // On the non-template path these entries refer to the built-in tables themselves,
                // not copies.
                dictHt.Add(cDescriptions, descHt);
                dictHt.Add(cCategories, catHt);
                dictHt.Add(cStrings, stringHt);
                dictHt.Add(cForms, frmHt);
            }
            else
            {
                dictHt = userLocalizationTables;
            }
            return dictHt;
        }
        #endregion User Localization Internals

        /// <summary>
        /// Returns the built-in description for key, replaced by the user override when one exists.
        /// The override is looked up by the built-in text when there is one and by key otherwise;
        /// the result is null when neither table has an entry.
        /// </summary>
        internal static string GetStringDescription(string key)
        {
            string result;
            if (_htDesc == null)
            {
                InitTables();
            }
            result = (string)_htDesc[key];
            string userVal = getUserLocalizedString(cDescriptions, result, key);
            if (userVal != null)
            {
                result = userVal;
            }
            return result;
        }

        /// <summary>
        /// Applies the same layering as GetStringDescription to the category tables; a null result
        /// is turned back into the original name by C1CategoryAttribute.
        /// </summary>
        internal static string GetStringCategory(string key)
        {
            string result;
            if (_htCat == null)
            {
                InitTables();
            }
            result = (string)(_htCat[key]);
            string userVal = getUserLocalizedString(cCategories, result, key);
            if (userVal != null)
            {
                result = userVal;
            }
            return result;
        }

        /// <summary>
        /// Unlike the description and category lookups, a missing built-in entry falls back to the
        /// key itself. The user table is then searched by key, and the result is non-null whenever
        /// key is.
        /// </summary>
        internal static string GetString(string key)
        {
            string result;
            if (_htGetStr == null)
            {
                InitTables();
            }
            result = (string)_htGetStr[key];
            if (result == null)
            {
                result = key;
            }
            string userVal = getUserLocalizedString(cStrings, result, key);
            if (userVal != null)
            {
                result = userVal;
            }
            return result;
        }

        #region LocalizeFormAPIs

        /// <summary>
        /// Localizes frm through LocalizeControl with the built-in table stored under the form's
        /// Name. The user's table for that name is attached under the reserved key for the duration
        /// of the call.
        /// </summary>
        internal static void LocalizeForm(Control frm, IContainer components)
        {
            if (_htForms == null)
            {
                InitTables();
            }
            Hashtable htTrans = null;
            if (_htForms != null && _htForms.Contains(frm.Name))
            {
                htTrans = _htForms[frm.Name] as Hashtable;
            }
            // When there is no built-in table for the form, a temporary table is created, so the
            // user's translations still apply.
            bool addedTempHt = adjustHashtable(frm.Name, ref htTrans);
            if (htTrans != null)
            {
                LocalizeControl(frm, components, htTrans);
                // The reserved entry is removed afterwards because htTrans may be the shared
                // built-in table. Left in place, the entry would stay there, and the next Add for
                // this form would throw on the duplicate key.
                if (addedTempHt)
                {
                    cleanHashtable(htTrans);
                }
            }
        }

        /// <summary>
        /// Applies the table for the form's Name and then the table for each base class up the
        /// hierarchy, so translations stored for a base form also reach derived forms. Each
        /// matching table is applied to the form and to every object in miscObjects. Unlike
        /// LocalizeForm, this does not attach the user's form table.
        /// </summary>
        internal static void LocalizeInheritedForm(Control frm, IContainer components, object[] miscObjects)
        {
            if (_htForms == null)
            {
                InitTables();
            }
            if (_htForms != null)
            {
                Type t = frm.GetType();
                string key = frm.Name;
                while (true)
                {
                    if (_htForms.Contains(key))
                    {
                        var htTrans = (Hashtable)(_htForms[key]);
                        LocalizeControl(frm, components, htTrans);
                        if (miscObjects != null)
                        {
                            foreach (object o in miscObjects)
                            {
                                LocalizeMiscObject(o, htTrans);
                            }
                        }
                    }
                    t = t.BaseType;
                    if (typeof(Control).IsAssignableFrom(t) == false)
                    {
                        break;
                    }
                    // Example: a form named frmMain whose class Ns.Editor derives from
                    // Ns.BaseEditor : Form is looked up as frmMain, then BaseEditor, Form,
                    // ContainerControl, ScrollableControl and Control. The walk stops at
                    // Component, and the form's own class name is never used as a key.
                    key = t.FullName.Replace(t.Namespace + ".", string.Empty);
                }
            }
        }

        internal static void LocalizeInheritedForm(Control frm, IContainer components)
        {
            LocalizeInheritedForm(frm, components, null);
        }
        #endregion LocalizeFormAPIs

        #region helper functions
        /* Localization overview:
         * Always store form name without namespace name.
         */

        internal static string getUserLocalizedString(string tableKey, string val, string key)
        {
            // Searches the named user section by val when val is given and by key otherwise. Null
            // means there is no override: no user tables are loaded, the section was missing from
            // the loaded file, or there is no string entry.
            if (val == null && key == null)
            {
                return null;
            }
            if (userLocalizationTables != null)
            {
                Hashtable ht1 = userLocalizationTables[tableKey];
                if (ht1 != null)
                {
                    string entryKey = (val != null) ? val : key;
                    return ht1[entryKey] as string;
                }
            }
            return null;
        }

        /// <summary>
        /// Attaches the loaded user table for frmName under the reserved key, creating ht when it
        /// is null. Returns true only when something was attached, which tells the caller to remove
        /// it again.
        /// </summary>
        private static bool adjustHashtable(string frmName, ref Hashtable ht)
        {
            bool tempHtAdded = false;
            Hashtable localValHt = null;
            if (userLocalizationTables != null)
            {
                // After a load the Forms section is never null, because
                // LoadHashtableFromFormLocArray always returns a table.
                localValHt = userLocalizationTables[cForms][frmName] as Hashtable;
            }
            if (localValHt != null)
            {
                if (ht == null)
                {
                    ht = new Hashtable();
                }
                ht.Add(cFrmHashtable, localValHt);
                tempHtAdded = true;
            }
            return tempHtAdded;
        }

        private static void cleanHashtable(Hashtable ht)
        {
            if (ht != null && ht.ContainsKey(cFrmHashtable))
            {
                ht.Remove(cFrmHashtable);
            }
        }

        internal static string Lookup(string key, Hashtable ht)
        {
            /* Search order: std hashtable first, then the user's form
             * translations, which override the std value when present.
             */
            string retVal = null;
            // A null or empty key returns null, so callers leave such texts unchanged.
            if (!String.IsNullOrEmpty(key))
            {
                retVal = ht[key] as string;
                Hashtable frmHt = ht[cFrmHashtable] as Hashtable;
                if (frmHt != null)
                {
                    // The user's form table is searched by the built-in text when one exists and
                    // by the key otherwise. For example, key OK with built-in value Accept checks
                    // the user table for Accept.
                    string locVal_key = (retVal == null) ? key : retVal;
                    locVal_key = frmHt[locVal_key] as string;
                    if (locVal_key != null)
                    {
                        retVal = locVal_key;
                    }
                }
            }
            return retVal;
        }

        private static void InitTables()
        {
            // Replaces all four built-in tables with new ones filled for the current UI culture's
            // name, so any earlier contents are discarded.
            CultureInfo ci = CultureInfo.CurrentUICulture;
            _htDesc = new Hashtable();
            _htCat = new Hashtable();
            _htGetStr = new Hashtable();
            _htForms = new Hashtable();

            StringTables.InitTables(_htDesc, _htCat, _htGetStr, _htForms, ci.Name);
        }

        #endregion helper functions

        #region Alternate Control Localizations

        /// <summary>
        /// Localizes miscellaneous objects that can be found off a form, like ContextMenu and its 
        /// items, ListView.ColumnHeader items and common dialogs.  Handling these special objects
        /// seperately from the normal form controls allows them to be seperated into their own
        /// hashtables.
        /// </summary>
        /// <param name="obj">
        /// The object that needs localization handling.
        /// </param>
        /// <param name="ht">
        ///  The Hashtable that has all of the necessary localized information for these items,
        /// </param>
        private static void LocalizeMiscObject(object obj, Hashtable ht)
        {
            // IList is tested last because ListView.ColumnHeaderCollection also implements IList
            // and needs its own branch; objects matching no branch are ignored.
            if (obj is ContextMenuStrip)
            {
                LocalizeContextMenuStipItems(((ContextMenuStrip)obj).Items, ht);
            }
            else if (obj is ListView.ColumnHeaderCollection)
            {
                LocalizeListViewColumnHeaders((ListView.ColumnHeaderCollection)obj, ht);
            }
            else if (obj is FileDialog)
            {
                LocalizeFileDialog((FileDialog)obj, ht);
            }
            else if (obj is IList)
            {
                LocalizeStringIList((IList)obj, ht);
            }
        }

        private static void LocalizeListViewColumnHeaders(ListView.ColumnHeaderCollection headers, Hashtable ht)
        {
            if (headers != null)
            {
                foreach (ColumnHeader header in headers)
                {
                    // A header keeps its text when Lookup finds no translation.
                    string s = Lookup(header.Text, ht);
                    if (s != null)
                    {
                        header.Text = s;
                    }
                }
            }
        }

        private static void LocalizeFileDialog(FileDialog dialog, Hashtable ht)
        {
            if (dialog != null)
            {
                string s = Lookup(dialog.Title, ht);
                if (s != null)
                {
                    dialog.Title = s;
                }
                // Filter is looked up as one whole string, so a translation has to cover the
                // entire filter text.
                s = Lookup(dialog.Filter, ht);
                if (s != null)
                {
                    dialog.Filter = s;
                }
            }
        }

        /// <summary>
        /// Translates the HeaderText of every column.
        /// </summary>
        private static void LocalizeDataGridViewTableStyles(DataGridView view, Hashtable ht)
        {
            if (view != null && view.Columns != null)
            {
                foreach (DataGridViewColumn col in view.Columns)
                {
                    string s = Lookup(col.HeaderText, ht);
                    if (s != null)
                    {
                        col.HeaderText = s;
                    }
                }
            }
        }

        /// <summary>
        /// Translates only Text, recursing into drop-down items so that nested menus are covered at
        /// any depth.
        /// </summary>
        internal static void LocalizeContextMenuStipItems(ToolStripItemCollection items, Hashtable ht)
        {
            foreach (ToolStripItem item in items)
            {
                string s = Lookup(item.Text, ht);
                if (s != null)
                {
                    item.Text = s;
                }
                var sub = item as ToolStripDropDownItem;
                if (sub != null)
                {
                    LocalizeContextMenuStipItems(sub.DropDownItems, ht);
                }
            }
        }

        /// <summary>
        /// Works like the context-menu walk but also translates ToolTipText and the string items of
        /// ToolStripComboBox entries.
        /// </summary>
        private static void LocalizeToolStripItems(ToolStripItemCollection tsic, Hashtable ht)
        {
            if (tsic != null)
            {
                foreach (ToolStripItem tsi in tsic)
                {
                    string s = Lookup(tsi.Text, ht);
                    if (s != null)
                    {
                        tsi.Text = s;
                    }
                    s = Lookup(tsi.ToolTipText, ht);
                    if (s != null)
                    {
                        tsi.ToolTipText = s;
                    }
                    if (tsi is ToolStripDropDownItem)
                    {
                        LocalizeToolStripItems(((ToolStripDropDownItem)tsi).DropDownItems, ht);
                    }
                    else if (tsi is ToolStripComboBox)
                    {
                        LocalizeStringIList(((ToolStripComboBox)tsi).Items, ht);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces string items in place by index; read-only lists and non-string items are left
        /// unchanged.
        /// </summary>
        private static void LocalizeStringIList(IList list, Hashtable ht)
        {
            if (list != null)
            {
                if (!list.IsReadOnly)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        string str = list[i] as string;
                        if (str != null)
                        {
                            str = Lookup(str, ht);
                            if (str != null)
                            {
                                list[i] = str;
                            }
                        }
                    }
                }
            }
        }
        #endregion Alternate Control Localizations
    }
}

namespace C1.Util.Localization
{
    // The description is looked up through C1Localizer the first time it is
    // requested; the key passed to the constructor is used as the lookup key.

    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        /// <summary>
        /// Lookup key still to be resolved; it is null once the description has been localized.
        /// </summary>
        private string _key;

        /// <summary>
        /// Until Description is first read, the key itself serves as the description text.
        /// </summary>
        public C1DescriptionAttribute(string key)
        {
            _key = key;
            this.DescriptionValue = key;
        }

        /// <summary>
        /// The given description is kept if the localizer has no entry for key.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
        {
            _key = key;
            this.DescriptionValue = description;
        }

        // Description - Called through UI in designer, via reflection at runtime.
        public override string Description
        {
            get
            {
                if (_key != null)
                {
                    // call C1Localizer and get localized string;
                    string loc = C1Localizer.GetStringDescription(_key);
                    if (loc != null)
                    {
                        DescriptionValue = loc;
                    }
                    // Cleared after the first read, so the lookup runs once and later reads return
                    // the stored DescriptionValue.
                    _key = null;
                }
                return base.Description;
            }
        }
    }

    /// <summary>
    /// Category names are translated through C1Localizer.GetStringCategory when CategoryAttribute
    /// asks for the localized string, and untranslated names are shown as given.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : System.ComponentModel.CategoryAttribute
    {
        public C1CategoryAttribute(string name)
            : base(name)
        {
        }
        protected override string GetLocalizedString(string value)
        {
            string retval;
            retval = C1Localizer.GetStringCategory(value);
            if (retval == null)
            {
                // no translation found
                retval = value;
            }
            return retval;
        }
    }
}
