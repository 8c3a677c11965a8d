using System.Xml.Linq;
using C1.FlexMap;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents a method that is called when a vector item is saved to an XML element.
    /// </summary>
    /// <param name="vector">The <see cref="VectorItem"/> being saved.</param>
    /// <param name="element">The <see cref="XElement"/> created for the vector item.</param>
    /// <returns>The <see cref="XElement"/> to save.</returns>
    public delegate XElement SaveElementCallback(VectorItem vector, XElement element);
}
