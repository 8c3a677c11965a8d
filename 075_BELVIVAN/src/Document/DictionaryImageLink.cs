using System.ComponentModel;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Provides a link to the <see cref="DictionaryImage"/> object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DictionaryImageLink : DictionaryItemLink<C1Image>
    {
        internal DictionaryImageLink()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryImageLink"/> class.
        /// </summary>
        /// <param name="owner">The reference to the object containing the <see cref="DictionaryImageLink"/>.</param>
        public DictionaryImageLink(IDictionaryItemLinkOwner owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Gets a linked <see cref="DictionaryImage"/> item.
        /// </summary>
        protected override C1Image GetItemData()
        {
            // Requires Owner and its Dictionary to be set. A missing item or one of another type
            // yields null.
            var item = Owner.Dictionary[ItemName] as DictionaryImage;
            return item != null ? item.Image : default(C1Image);
        }
    }
}
