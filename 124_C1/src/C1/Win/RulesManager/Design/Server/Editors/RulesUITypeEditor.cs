/*
 * Collection editor for Rules that starts each new rule with a style and gradient already created,
 * plus a nested factory exported under the name "RulesUITypeEditor".
 */
using Microsoft.DotNet.DesignTools.Editors;
using System;
using System.Reflection;

namespace C1.Win.RulesManager.Design.Server.Editors
{
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class RulesUITypeEditor : CollectionEditor
	{
		public RulesUITypeEditor(IServiceProvider serviceProvider, Type collectionType)
		  : base(serviceProvider, collectionType)
		{
		}

		/// <summary>
		/// itemType is ignored: every added item is a Rule whose Style and Style.Gradient are
		/// non-null from the start.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			return new Rule
			{
				Style = new ItemStyle
				{
					Gradient = new GradientSettings()
				}
			};
		}

		[ExportCollectionEditorFactory("RulesUITypeEditor")]
		private class Factory : CollectionEditorFactory<RulesUITypeEditor>
		{
			protected override RulesUITypeEditor CreateCollectionEditor(
			  IServiceProvider serviceProvider, Type collectionType)
			{
				return new RulesUITypeEditor(serviceProvider, collectionType);
			}
		}
	}
}
