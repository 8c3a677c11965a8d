/*
 * Named collection of dictionary items whose owner is a C1Document, with a helper that picks an
 * unused item name.
 */
using System.Collections.Generic;
using C1.FenleVel;
using System.ComponentModel;
using C1.Win.Interop;
using FC = C1.Win.Document.FloatExtensions;

namespace C1.Win.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Dictionary : NamedCollection<DictionaryItem>
    {
        /// <summary>
        /// Returns prefix when it is free; otherwise it appends 1, 2, ... until FindByName finds
        /// nothing. For example, with "Img" and "Img1" taken, it returns "Img2".
        /// </summary>
        public string GetUniqueName(string prefix)
        {
            if (FindByName(prefix) == null)
                return prefix;

            int i = 1;
            string str;
            do
            {
                str = prefix + i.ToString();
                i++;
            } while (FindByName(str) != null);
            return str;
        }

        public C1Document Document
        {
            get
            {
                return (C1Document)Owner;
            }
            set
            {
                Owner = value;
            }
        }

    }
}
