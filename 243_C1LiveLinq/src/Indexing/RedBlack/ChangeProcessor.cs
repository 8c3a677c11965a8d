/*
 * Declares an empty abstract base class whose protected constructor allows construction only
 * through subclasses.
 */
using System.Linq.Expressions;

using C1.LiveLinq.Expressions;
using C1.LiveLinq.Mapping;

namespace C1.LiveLinq.Indexing.RedBlack
{
    internal abstract class ChangeProcessor
    {
        protected ChangeProcessor()
        {
        }
    }
}
