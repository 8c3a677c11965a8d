/*
 * Offers only None, Alt, Control and Shift as standard choices for a Keys-typed modifier property,
 * while the base EnumConverter handles text conversion.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Chart3D
{
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	internal class ModifierTypeConverter : EnumConverter
	{
		public ModifierTypeConverter() : base(typeof(Keys))
		{
		}

		public override TypeConverter.StandardValuesCollection
			GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(
				new object[]{Keys.None, Keys.Alt, Keys.Control, Keys.Shift});
		}
	}
}
