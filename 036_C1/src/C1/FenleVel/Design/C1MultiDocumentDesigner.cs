/*
 * Supplies the design-time smart-tag panel for a C1MultiDocument component. The ActionLists getter
 * builds three action lists on its first call and caches them, so later calls return the same
 * collection.
 */
using System.ComponentModel.Design;
using System.Windows.Controls;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Windows;
using C1.Win.Localization.Design;
using C1.Util.Design;

using C1.FenleVel.Localization;

namespace C1.FenleVel.Design
{
	/// <summary>
	/// Represents the designer for the C1MultiDocument.
	/// </summary>
	public class C1MultiDocumentDesigner : ComponentDesigner
	{
		private DesignerActionListCollection _actionLists;
		/// <summary>
		/// Returns the smart action list collection
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The collection is built only once. Later changes to the component do not rebuild
				// it. The order of the Add calls sets the order of the lists.
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					// The as cast yields null when the component is not a C1MultiDocument, and
					// that null is passed on as it is.
					_actionLists.Add(new DocumentViewersActionList(this.Component as C1MultiDocument));
					_actionLists.Add(new LocalizeActionList(this.Component, this));
					// The about caption is the localized format string filled with the component's
					// type name.
					string name = string.Format(C1.FenleVel.Localization.Strings.About.AboutFmt, "C1MultiDocument");
					_actionLists.Add(new C1AboutActionList(this.Component, this.Component, name));
				}
				return _actionLists;
			}
		}

		/// <summary>
		/// Initializes designer
		/// </summary>
		/// <param name="component">Component</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
		}
	}
}
