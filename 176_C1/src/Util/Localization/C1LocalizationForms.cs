/*
 * Defines the XML-serializable shape of a chart localization file and converts between its arrays
 * and the Hashtables the localizer uses at run time. C1ChartLocalization holds three flat sections
 * of key/translation pairs and a list of per-form sections, each being a form name with its own
 * pairs. The static helpers work in both directions. Saving turns Hashtables into sorted arrays,
 * and loading turns arrays back into Hashtables, with a null table standing for a section that has
 * no entries.
 */
using System;
using System.Collections;

namespace C1.Util.Localization
{
    /// <summary>
    /// Root object handed to XmlSerializer; a section left out of the file deserializes as a null
    /// array.
    /// </summary>
    public class C1ChartLocalization
    {
        public C1ChartLocalization()
        {
        }

        public C1ChartTranslation[] Descriptions
        { get; set; }

        public C1ChartTranslation[] Categories
        { get; set; }

        public C1ChartTranslation[] Strings
        { get; set; }

        public C1ChartFormLocalization[] Forms
        { get; set; }
    }

    public class C1ChartFormLocalization
    {
        public C1ChartFormLocalization()
        {
        }

        public C1ChartFormLocalization(string formName, C1ChartTranslation[] translations)
        {
            this.FormName = formName;
            this.Translations = translations;
        }

        public string FormName
        { get; set; }

        public C1ChartTranslation[] Translations
        { get; set; }

        // static methods for traversing C1ChartFormLocalization array & hashtable, used in
        // both loading & saving.
        public static C1ChartFormLocalization[] LoadFormLocArrayFromHashtable(Hashtable ht)
        {
            // The array is sized from Count up front and each key fills one slot, giving exactly
            // one entry per form.
            var transArray = new C1ChartFormLocalization[ht.Count];
            int idx = 0;
            foreach (string fName in ht.Keys)
            {
                // A form value that is not a Hashtable becomes null here and therefore an empty
                // translation array.
                C1ChartTranslation[] trans = C1ChartTranslation.LoadTransArrayFromHashtable(ht[fName] as Hashtable);
                var formLoc = new C1ChartFormLocalization(fName, trans);
                transArray[idx++] = formLoc;
            }
            return transArray;
        }

        public static Hashtable LoadHashtableFromFormLocArray(C1ChartFormLocalization[] formLocArray)
        {
            var ht = new Hashtable();
            // A file without a Forms section gives an empty table.
            foreach (C1ChartFormLocalization fl in formLocArray ?? new C1ChartFormLocalization[0])
            {
                // A repeated FormName makes Hashtable.Add throw an ArgumentException.
                ht.Add(fl.FormName, C1ChartTranslation.LoadHashtableFromTransArray(fl.Translations));
            }
            return ht;
        }
    }

    public class C1ChartTranslation : IComparable
    {
        public C1ChartTranslation()
        {
        }

        public C1ChartTranslation(string keystr, string trans)
        {
            this.KeyStr = keystr;
            this.Trans = trans;
        }

        public string KeyStr
        { get; set; }

        public string Trans
        { get; set; }

        #region Static Methods
        // Static helper methods for traversing C1ChartTranslation arrays and Hashtables.
        // Used in both loading & saving.
        public static C1ChartTranslation[] LoadTransArrayFromHashtable(Hashtable ht)
        {
            // A null table yields an empty array.
            var transArray = new C1ChartTranslation[ht == null ? 0 : ht.Count];
            int idx = 0;
            if (ht != null)
            {
                foreach (string key in ht.Keys)
                {
                    // Non-string values, including the null placeholders of a blank template, are
                    // written as empty strings, so every saved entry has a Trans value.
                    string trans = ht[key] as string;
                    if (trans == null)
                    {
                        trans = "";
                    }
                    var t = new C1ChartTranslation(key, trans);
                    transArray[idx++] = t;
                }
            }
            // Sorting by KeyStr through CompareTo makes the saved order independent of Hashtable
            // enumeration order.
            Array.Sort(transArray);
            return transArray;
        }

        public static Hashtable LoadHashtableFromTransArray(C1ChartTranslation[] trans)
        {
            Hashtable ht = null;
            // An empty array returns null rather than an empty table, the same as a missing
            // section, so getUserLocalizedString treats both as having no overrides.
            if (trans != null && trans.Length != 0)
            {
                ht = new Hashtable();
                foreach (C1ChartTranslation t in trans)
                {
                    // Duplicate keys may occur in the serialized data; keep the first one.
                    if (!ht.ContainsKey(t.KeyStr))
                    {
                        ht.Add(t.KeyStr, t.Trans);
                    }
                }
            }
            return ht;
        }
        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Uses the culture-sensitive string.Compare, so a null KeyStr sorts before any other
            // key; comparing with any other object type throws InvalidCastException.
            return string.Compare(this.KeyStr, ((C1ChartTranslation)obj).KeyStr);
        }

        #endregion
    }
}
