namespace BELVIVAN.SpellChecker.Design
{
	// Define attributes for the visibility of the design-time properties and events
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
            // Hides the C1SpellDialog member from the property browser at design time.
            NoBrowsable("C1SpellDialog");
        }
    }
}
