/*
 * Ribbon container for the top toolbar, backed by an XRibbonTopToolBar element. It loads its Name
 * from the "id" attribute before the base load and saves as a "topToolBar" element. Changing
 * Visible refreshes the ribbon unless the item is initializing. ShouldReserveSpace reads its value
 * from the element.
 */
using System.ComponentModel.Design;
using System.Xml;

using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents the top toolbar container.
	/// </summary>
	public class RibbonTopToolBar : RibbonItemContainer
	{
		public RibbonTopToolBar()
		{
		}

		#region ** element/shared item classes

		internal override void CreateElement()
		{
			_xElement = new XRibbonTopToolBar(this);
		}

		#endregion

		#region ** visibility

		[
		C1Category("Behavior"),
		C1Description("RibbonTopToolBar.Visible", "Gets or sets whether RibbonTopToolBar is visible.")
		]
		public override bool Visible
		{
			get { return base.Visible; }
			set
			{
				// Unchanged values are ignored. Outside initialization Ribbon is used without a
				// null check, so it must be set by then.
				if (Visible != value)
				{
					base.Visible = value;
					if (!Initializing)
						Ribbon.UpdateState(true, true);
				}
			}
		}
		#endregion

		#region ** item type

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.TopToolBar;
		}

		internal override string GetEditorCaption(ItemListType listType)
		{
			if (listType == ItemListType.Items)
				return Strings.MiscStrings.TopToolBarItemsCE;
			return null;
		}
		#endregion

		#region ** internal members

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			// Name is set before the base load runs; a missing "id" gives an empty name.
			Name = XmlUtil.Read(node, "id", string.Empty);
			base.Load(node, rc);
		}

		internal override void Save(XmlWriter writer)
		{
			// The base output is nested inside this element.
			writer.WriteStartElement("topToolBar");

			base.Save(writer);

			writer.WriteEndElement();
		}

		#endregion

		#region ** object model
		/// <summary>
		/// This value is read straight from the element and is not stored on the container.
		/// </summary>
		internal bool ShouldReserveSpace
		{
			get { return ((XRibbonTopToolBar)_xElement).ShouldReserveSpace; }
		}
		#endregion
	}
}
