/*
 * Collection editor for selection ranges that lets the user add three range kinds; a nested
 * factory exported as "SelectionRangeUITypeEditor" constructs it.
 */
using Microsoft.DotNet.DesignTools.Editors;
using System;
using System.Reflection;

namespace C1.Win.RulesManager.Design.Server.Editors
{
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class SelectionRangeUITypeEditor : CollectionEditor
	{
		public SelectionRangeUITypeEditor(IServiceProvider serviceProvider, Type collectionType)
		  : base(serviceProvider, collectionType)
		{
		}

		/// <summary>
		/// Maps each offered type to a fresh instance; any other type yields null, so no item is
		/// created for it.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			if (itemType == typeof(FieldRange))
				return new FieldRange();
			if (itemType == typeof(ItemRange))
				return new ItemRange();
			if (itemType == typeof(CustomItemRange))
				return new CustomItemRange();

			return null;
		}

		/// <summary>
		/// These three types fill the editor's list of items it can add, in this order; a new kind
		/// must be added here and in CreateInstance.
		/// </summary>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(FieldRange), typeof(ItemRange), typeof(CustomItemRange) };
		}

		[ExportCollectionEditorFactory("SelectionRangeUITypeEditor")]
		private class Factory : CollectionEditorFactory<SelectionRangeUITypeEditor>
		{
			protected override SelectionRangeUITypeEditor CreateCollectionEditor(
			  IServiceProvider serviceProvider, Type collectionType)
			{
				return new SelectionRangeUITypeEditor(serviceProvider, collectionType);
			}
		}
	}
}
