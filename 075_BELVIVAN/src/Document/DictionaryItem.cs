using System.ComponentModel;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Specifies the abstract base class for items that can be inserted to the <see cref="Dictionary"/>'s collection.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    abstract public class DictionaryItem : NamedObject
    {
        /// <summary>
        /// Lets derived types build an item without a name. The public constructor requires one.
        /// </summary>
        internal DictionaryItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryItem"/> class.
        /// </summary>
        public DictionaryItem(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new System.Exception(string.Format(Strings.NameCantBeNullOrEmpty, GetType().FullName));
            }

            Name = name;
        }

        /// <summary>
        /// Any later rename must also be non-empty. Null or empty throws.
        /// </summary>
        protected override void SetName(string newName)
        {
            if (string.IsNullOrEmpty(newName))
            {
                throw new System.Exception(string.Format(Strings.NameCantBeNullOrEmpty, GetType().FullName));
            }

            base.SetName(newName);
        }

        /// <summary>
        /// Gets or sets the <see cref="Dictionary"/>'s object owner of the <see cref="DictionaryItem"/>.
        /// </summary>
        public Dictionary Owner
        {
            get { return (Dictionary)base.Owner; }
            set { base.Owner = value; }
        }
    }
}
