// Toolbox item class the grid's [ToolboxItem] names; no part of the tree holds it.
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace C1.Win.Util.Toolbox
{
	/// <summary>Toolbox item of a control kept for older projects.</summary>
	[Serializable]
	internal class LegacyItem : ToolboxItem
	{
		public LegacyItem() { }
		public LegacyItem(Type toolType) : base(toolType) { }
		protected LegacyItem(SerializationInfo info, StreamingContext context) { Deserialize(info, context); }
	}
}
