using C1.Blazor.Core;
using C1.DataCollection;

namespace C1.Blazor.Accordion
{
    /// <summary>
    /// Represents a collection of accordion items.
    /// </summary>
    public class AccordionItemsCollection : ItemsCollection
    {
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="AccordionItemsCollection"/> class.
        /// </summary>
        /// <param name="collection">Collection serving as a surface for <see cref="AccordionItemsCollection"/>.</param>
        public AccordionItemsCollection(IDataCollection<object> collection) : base(collection)
        {
        }

        #endregion ctor
    }
}
