/*
 * Supplies the serializer with a type table that all instances share and that the static
 * constructor fills once, so designer data of three kinds maps to and from element names.
 * Reference paths are not supported, and both reference overrides throw.
 */
using C1.Win.C1Themes;
using C1.Win.C1Themes.Utils;
using C1.Win.C1Themes.Serialization;
using GardeRel.Classes;

namespace GardeRel
{
	public class DesignerSerializer : Serializer
	{
		#region Fields (static)

		//---------------------------------------------------------------------
		protected static readonly TypeInfoTable s_TypeInfoTable = new TypeInfoTable();

		//---------------------------------------------------------------------
		static DesignerSerializer()
		{
			// Each Register call pairs a type with its element name and a factory delegate that
			// makes an empty instance to fill while reading.
			s_TypeInfoTable.Register(typeof(ControlInfo), "Control", delegate { return new ControlInfo(); });
			s_TypeInfoTable.Register(typeof(PreviewInfo), "PreviewInfo", delegate { return new PreviewInfo(); });
			s_TypeInfoTable.Register(typeof(ThemeItemDesignerInfo), "ThemeItemDesignerInfo", delegate { return new ThemeItemDesignerInfo(); });
		}

		#endregion

		#region Overrides

		// Designer files hold no references.
		protected override string GetReferencePath(object refValue)
		{
			throw new System.NotImplementedException();
		}

		protected override object GetReferenceValue(string refPath)
		{
			throw new System.NotImplementedException();
		}

		#endregion

		#region Interface (properties)

		//---------------------------------------------------------------------
		public override TypeInfoTable TypeInfoTable
		{
			get { return (s_TypeInfoTable); }
		}

		#endregion
	}
}
