using System;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Design;
using System.Drawing.Text;
using C1.Win.TreeView.Localization;

#if DESIGN
namespace C1.Win.TreeView.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class ColumnCollectionEditor : CollectionEditor
	{
		public ColumnCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(C1TreeColumn);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1TreeColumn) };
		}

		protected override object CreateInstance(Type itemType)
		{
			object column = base.CreateInstance(itemType);

			C1TreeColumn col = column as C1TreeColumn;
			if (col != null && Context != null && Context.Instance is C1TreeView)
			{
				col.Name = DesignStrings.NewColName;
				col.HeaderText = DesignStrings.NewColName;
			}
			return column;
		}
	}
}
#endif
