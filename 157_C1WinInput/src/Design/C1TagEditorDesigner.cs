/*
 * Gives a C1TagEditor control a smart-tag action for editing its Tags collection. Initialize
 * stores the component in TagEditor before the base setup runs. ActionLists places this designer's
 * list ahead of the inherited ones. The EditTags action passes Tags to the base class's Edit,
 * which opens that property's type editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input.Design
{
	internal class C1TagEditorDesigner : C1MultiSelectDesignerBase
	{
		#region Fields

		#endregion

		#region Properties

		internal C1TagEditor TagEditor { get; private set;}

		// designers
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// add custom actions and add base actions
				DesignerActionListCollection lists = new DesignerActionListCollection();
				// The custom list is added before base.ActionLists, so it comes first in the
				// collection.
				lists.Add(new TagEditorActionList(this));
				lists.AddRange(base.ActionLists);
				return lists;
			}
		}
		#endregion
		#region Object Model

		// initialize the designer
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			// EditTags reads TagEditor, so it must be set here; the cast throws if the designer is
			// attached to a component that is not a C1TagEditor.
			TagEditor = (C1TagEditor)component;
			base.Initialize(component);
		}
		internal class TagEditorActionList : DesignerActionList
		{
			#region Fields

			C1TagEditorDesigner _designer;
			#endregion
			#region Constructor and Dispose

			// ctor
			public TagEditorActionList(C1TagEditorDesigner designer)
				: base(designer.Component)
			{
				_designer = designer;
			}

			#endregion

			#region Actions

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				// add custom actions
				DesignerActionItemCollection itemCollection = new DesignerActionItemCollection();
				// The item calls the method named "EditTags" by its string name, so renaming that
				// method breaks the action.
				itemCollection.Add(
					new DesignerActionMethodItem(this, "EditTags", DesignStrings.EditTags, "Behavior", true));
				return itemCollection;
			}
			#endregion

			#region Public Methods (for smart tag)

			// strongly-typed designer action methods
			[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
			public void EditTags() { _designer.Edit("Tags", _designer.TagEditor.Tags); }
			#endregion

		}
		#endregion
	}
}
