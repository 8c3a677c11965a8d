/*
 * Overrides the base class hook and passes two part names, in order, to the inherited Part method.
 */
#region Using directives
#endregion

namespace BELVIVAN.Legacy.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // Misc
            Part("C1Cube");
            Part("C1CubePanel");
        }
    }
}
