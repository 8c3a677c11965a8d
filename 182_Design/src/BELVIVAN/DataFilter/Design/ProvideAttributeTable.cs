/*
 * Declares a public class whose only member is an empty public parameterless constructor.
 */
namespace BELVIVAN.DataFilter.Design
{
    public class ProvideAttributeTable
    {
        public ProvideAttributeTable()
        {
        }
    }
}
