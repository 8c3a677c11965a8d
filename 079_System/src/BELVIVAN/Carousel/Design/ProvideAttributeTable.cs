using Microsoft.Windows.Design.Features;
using System.ComponentModel;


namespace BELVIVAN.Carousel.Design
{
    /// <summary>
    /// Provides metadata for VS Designer supporting Browsable attributes.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableCommon 
    {
        
    }
}
