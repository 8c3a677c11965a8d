/*
 * Subclasses Resources.Resources, adding only a public constructor that calls the base one.
 */
using BELVIVAN.ColorPicker.Resources;

namespace BELVIVAN.ColorPicker
{
    public class ColorPickerResources : Resources.Resources
    {
        public ColorPickerResources() : base() { }
    }
}
