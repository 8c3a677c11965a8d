using System.ComponentModel;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Specifies the <see cref="Dictionary"/> class which defines a collection of items used by reports.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Dictionary : NamedCollection<DictionaryItem>
    {
        /// <summary>
        /// Returns a unique name that can be assigned to the <see cref="DictionaryItem"/> which is about to be inserted to the collection.
        /// </summary>
        /// <param name="prefix">A prefix from which to generate a name.</param>
        /// <returns></returns>
        public string GetUniqueName(string prefix)
        {
            if (FindByName(prefix) == null)
                return prefix;

            int num = 1;
            string newName;
            do
                newName = prefix + num++;
            while (FindByName(newName) != null);

            return newName;
        }

        /// <summary>
        /// Gets or sets the <see cref="C1Document"/> owner of the dictionary.
        /// </summary>
        public C1Document Document
        {
            get { return (C1Document)Owner; }
            set { Owner = value; }
        }
    }
}
