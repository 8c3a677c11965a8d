/*
 * Extends the theme serializer with one type table, shared by all instances, that maps three
 * designer data classes to names and factory delegates. The static constructor builds the table
 * once, and the TypeInfoTable override returns it.
 */
using System;
using C1.Win.Themes;
using System.Drawing.Design;
using C1.Win.Themes.Serialization;
using C1.Win.Themes.Utils;

namespace GardeRel
{
	public class DesignerSerializer : C1.Win.Themes.Serialization.Serializer
	{
		#region Fields

		protected static readonly TypeInfoTable s_TypeInfoTable;

		#endregion

		#region Static members

		/// <summary>
		/// The table is filled once per process, before any instance can read it. Each entry pairs
		/// a type with a name string and a delegate that creates a new instance.
		/// </summary>
		static DesignerSerializer()
		{
			s_TypeInfoTable = new TypeInfoTable();
			s_TypeInfoTable.Register(typeof(GardeRel.Classes.ControlInfo), "Control", delegate { return new GardeRel.Classes.ControlInfo(); });
			s_TypeInfoTable.Register(typeof(GardeRel.Classes.PreviewInfo), "PreviewInfo", delegate { return new GardeRel.Classes.PreviewInfo(); });
			s_TypeInfoTable.Register(typeof(GardeRel.Classes.ThemeItemDesignerInfo), "ThemeItemDesignerInfo", delegate { return new GardeRel.Classes.ThemeItemDesignerInfo(); });
		}

		#endregion

		#region Overrides

		protected override string GetReferencePath(object refValue)
		{
			throw new NotImplementedException();
		}

		protected override object GetReferenceValue(string refPath)
		{
			throw new NotImplementedException();
		}

		#endregion

		#region Public members

		public override TypeInfoTable TypeInfoTable { get { return s_TypeInfoTable; } }
		
		#endregion
	}
}
