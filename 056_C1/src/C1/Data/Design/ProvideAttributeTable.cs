/*
 * Empty public class with only a default constructor; it holds no state.
 */
namespace C1.Data.Design
{
    public class ProvideAttributeTable
    {
        // Methods
        public ProvideAttributeTable()
        {
        }
    }
}
