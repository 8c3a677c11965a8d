namespace BELVIVAN.BarCode.Design
{
    /// <summary>
    /// Provides the attributes table for the BELVIVANBarCode assembly.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Overrides the base class <see cref="M:C1.Design.C1.AttributeTableHook" /> method in order to provide the attributes applied to the classes.
        /// </summary>
        protected override void AttributeTableHook() 
        {
            // Main is given the name "C1BarCode" and null for its second argument; what both mean
            // is defined in the base class.
            Main("C1BarCode", null);
        }
    }
}
