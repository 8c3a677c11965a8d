/*
 * Supplies smart-tag actions for a pane component through its designer. When the designer has no
 * PrintPreviewControl, GetSortedActionItems lists an Integration header and three commands that
 * create the preview, the toolbars and the status bar; otherwise the list is empty. Each command
 * is a public method that DesignerActionMethodItem calls by its name string, so renaming a method
 * breaks its item. Each method forwards to the matching designer handler, passing this list as the
 * sender.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.FenleVel.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class PreviewPaneActionList : DesignerActionList
	{
		private FenleVelPaneDesigner _designer;

		public PreviewPaneActionList(FenleVelPaneDesigner designer)
			: base(designer.Component)
		{
			_designer = designer;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// A list without a designer returns null instead of an empty collection.
			if (_designer == null)
				return null;

			DesignerActionItemCollection items = new DesignerActionItemCollection();

			if (_designer.PrintPreviewControl == null)
			{

				items.Add(new DesignerActionHeaderItem(DesignStrings.PreviewPane.Integration, "Integration"));
				// The final true also lists the item as a designer verb.
				items.Add(new DesignerActionMethodItem(this, "CreatePreview",
					DesignStrings.PreviewPane.CreatePreview, "Integration",
					DesignStrings.PreviewPane.CreatePreviewDesc, true));
				items.Add(new DesignerActionMethodItem(this, "CreateToolBars",
					DesignStrings.PreviewPane.CreateToolBars, "Integration",
					DesignStrings.PreviewPane.CreateToolBarsDesc, true));
				items.Add(new DesignerActionMethodItem(this, "CreateStatusBar",
					DesignStrings.PreviewPane.CreateStatusBar, "Integration", 
					DesignStrings.PreviewPane.CreateStatusBarDesc, true));
			}
			return items;
		}

		public void CreatePreview()
		{
			_designer.CreatePreview(this, EventArgs.Empty);
		}

		public void CreateToolBars()
		{
			_designer.CreateToolbars(this, EventArgs.Empty);
		}
		public void CreateStatusBar()
		{
			_designer.CreateStatusBar(this, EventArgs.Empty);
		}
	}
}
