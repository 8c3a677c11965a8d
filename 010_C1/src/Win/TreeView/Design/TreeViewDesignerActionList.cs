using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;

#if DESIGN
using C1.Win.TreeView.Localization;
namespace C1.Win.TreeView.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class TreeViewDesignerActionList : DesignerActionList
	{
		#region ** fields

		private C1TreeViewDesigner _designer;
		private DesignerActionItemCollection _actions;
		private C1TreeView _tv;

		#endregion

		#region ** ctor

		public TreeViewDesignerActionList(C1TreeViewDesigner designer)
			: base(designer.Component)
		{
			_designer = designer;
			_tv = designer.Component as C1TreeView;
		}
		#endregion

		#region ** interface overrides

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_actions == null)
			{
				_actions = new DesignerActionItemCollection();
				_actions.Add(new DesignerActionMethodItem(this, "EditNodes", DesignStrings.EditNodes, "Edit"));
				_actions.Add(new DesignerActionMethodItem(this, "EditColumns", DesignStrings.EditColumns, "Edit"));
				_actions.Add(new DesignerActionMethodItem(this, "CheckAll", DesignStrings.CheckAll, "CheckBoxes"));
				_actions.Add(new DesignerActionMethodItem(this, "UncheckAll", DesignStrings.UncheckAll, "CheckBoxes"));
				_actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", 
					C1TreeViewDesigner.GetAboutVerbCaption(_tv.GetType().Name), "Information"));
			}
			return _actions;
		}

		private void ShowAboutBox()
		{
			_tv.ShowAboutBox();
		}

		private void EditNodes()
		{
			_designer.EditNodes();
		}

		private void EditColumns()
		{
			_designer.EditColumns();
		}

		private void CheckAll()
		{
			_designer.CheckAll();
		}

		private void UncheckAll()
		{
			_designer.UncheckAll();
		}

		#endregion
	}
}
#endif
