/*
 * Shared base for the tile control's design-time collection editors. A static constructor loads
 * the duplicate-button bitmap once from the control assembly's resources, the overrides allow
 * single selection and label items by short type name plus any Name value, and ExtractNumber
 * returns a name's trailing digits for derived editors' default captions. DestroyPrevItems,
 * SetInCollectionEditor and IsCanceled are empty hooks here that derived editors override and the
 * endpoint handlers call.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using C1.Win.Tile.Localization;
using Microsoft.DotNet.DesignTools.Editors;

namespace C1.Win.Tile.Design.Server
{
    /// <summary>
    /// Base collection editor for the tile control's collections
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal abstract class BaseCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// Null when no embedded resource name ends with the suffix searched below;
        /// DuplicateButtonImage then returns null.
        /// </summary>
        private static Image _duplicateButtonImage;

        static BaseCollectionEditor()
        {
            // Searches the assembly that defines C1TileControl, not this one; EndsWith ignores the
            // resource name's namespace prefix, and break keeps the first match.
            Assembly asm = Assembly.GetAssembly(typeof(C1TileControl));
            foreach (string s in asm.GetManifestResourceNames())
            {
                if (s.EndsWith(".DuplicateButtonImage.png"))
                {
                    _duplicateButtonImage = new Bitmap(asm.GetManifestResourceStream(s));
                    break;
                }
            }
        }

        public static Image DuplicateButtonImage
        {
            get { return _duplicateButtonImage; }
        }

        public BaseCollectionEditor(IServiceProvider serviceProvider, Type collectionType) :
            base(serviceProvider, collectionType)
        {
        }

        /// <summary>
        /// A non-null instance comes back as a one-item list; null gives null, not an empty list.
        /// </summary>
        protected override IList GetObjectsFromInstance(object instance)
        {
            ArrayList objects = null;
            if (instance != null)
            {
                objects = new ArrayList();
                objects.Add(instance);
            }
            return objects;
        }

        protected override bool CanSelectMultipleInstances()
        {
            return false;
        }

        protected override string GetDisplayText(object value)
        {
            if (value != null)
            {
                // Keeps the text after the last dot, so a type X.Y.TextElement with Name "title"
                // shows as "TextElement [title]"; with no dot, -1 + 1 keeps the whole string.
                string s = value.GetType().ToString();
                s = s.Substring(s.LastIndexOf('.') + 1);

                // The match is case-sensitive and goes through TypeDescriptor, so a Name property
                // added by a designer also counts; a missing, null or empty Name leaves just the
                // type name.
                var pd = System.ComponentModel.TypeDescriptor.GetProperties(value).Find("Name", false);
                if (pd != null)
                {
                    string n = pd.GetValue(value)?.ToString();
                    if (!string.IsNullOrEmpty(n))
                    {
                        return string.Format("{0} [{1}]", s, n);
                    }
                }

                return s;
            }

            return base.GetDisplayText(value);
        }

        /// <summary>Extracts the numeric portion of a name string.</summary>
        /// <param name="s"> string</param>
        /// <returns>numeric portion of a name string</returns>
        protected static string ExtractNumber(String s)
        {
            if (s != null)
            {
                // Walks back over trailing ASCII digits only: "group12" stops at end = 5 with num
                // = 2, giving "12"; "12a", an empty string or null all give String.Empty.
                int end = s.Length;
                int num = 0;
                while (end > 0)
                {
                    char c1 = s[end - 1];
                    if (c1 < '0' || c1 > '9')
                        break;

                    --end;
                    ++num;
                }

                if (num > 0)
                {
                    s = s.Substring(end, num);

                    if (DesignStrings.UICulture.Name.StartsWith("ja"))
                    {
                        s = ToFullwidthDigits(s);
                    }

                    return s;
                }
            }
            return String.Empty;
        }

        private static string ToFullwidthDigits(string s)
        {
            char[] halfwidthDigits = s.ToCharArray();
            // 65248 (0xFEE0) is the distance from '0' (U+0030) to fullwidth '０' (U+FF10), so '1'
            // becomes U+FF11; only digits reach here from ExtractNumber.
            const int offset = 65248;

            for (int i = 0; i < halfwidthDigits.Length; i++)
            {
                halfwidthDigits[i] = (char)(halfwidthDigits[i] + offset);
            }
            return new string(halfwidthDigits);
        }

        #region OD team Additional methods
        /// <summary>
        /// The base versions do nothing and IsCanceled stays false.
        /// </summary>
        public virtual void DestroyPrevItems(object value)
        {
        }

        public virtual void SetInCollectionEditor(object collection)
        {
        }

        public virtual bool IsCanceled { get; }
        #endregion
    }
}
