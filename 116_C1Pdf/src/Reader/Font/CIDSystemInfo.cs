/*
 * Holds the Registry, Ordering and Supplement that identify a character collection, read from a
 * PDF dictionary and compared by value over all three fields.
 */
using System;
using System.Collections.Generic;

namespace C1.Pdf.Reader.Font
{
    internal class CIDSystemInfo
    {
        public string Registry;
        public string Ordering;
        public Int32 Supplement;

        /// <summary>
        /// Only keys that are present are read; missing ones keep their prior values, which are
        /// null or 0 on a new instance.
        /// </summary>
        public void Init(Dictionary<string, System.Object> dictionary)
        {
            Object value;

            if (dictionary.TryGetValue("/Registry", out value))
            {
                Registry = Util.ParseString(value);
            }

            if (dictionary.TryGetValue("/Ordering", out value))
            {
                Ordering = Util.ParseString(value);
            }

            if (dictionary.TryGetValue("/Supplement", out value))
            {
                Supplement = Util.ParseInt(value);
            }            
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            CIDSystemInfo other = obj as CIDSystemInfo;
            if (other == null)
                return false;

            return (this.Registry == other.Registry && this.Ordering == other.Ordering && this.Supplement == other.Supplement);
        }

        /// <summary>
        /// XORs the fields' hashes, so objects that are equal under Equals hash alike; a null
        /// string contributes nothing.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = (int)Supplement;
            if (Registry != null)
                hashCode ^= Registry.GetHashCode();

            if (Ordering != null)
                hashCode ^= Ordering.GetHashCode();

            return hashCode;
        }

        #endregion
    }
}
