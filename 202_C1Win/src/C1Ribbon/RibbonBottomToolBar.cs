using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml;

using C1.Framework;
using C1.Util.Win;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a panel on the bottom-left part of the <see cref="Ribbon"/>.
	/// </summary>
	public class RibbonBottomToolBar : RibbonItemContainer
    {
        #region RibbonItem overrides
        /// <summary>
        /// Creates new <see cref="XRibbonElement"/> associated with this <see cref="RibbonItem"/>.
        /// </summary>
        internal override void CreateElement()
		{
			_xElement = new XRibbonBottomToolBar(this);
		}

		[C1Category("Behavior")]
		[C1Description("RibbonBottomToolBar.Visible", "Gets or sets whether RibbonBottomToolBar is visible.")]
		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				if (Visible != value)
				{
					base.Visible = value;
					// While the ribbon is initializing, the update is skipped. The full layout
					// runs when initialization ends.
					if (!Initializing)
						Ribbon.UpdateState(true, true);
				}
			}
		}

		/// <summary>
		/// Gets type code of this item.
		/// </summary>
		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.BottomToolBar;
		}

		/// <summary>
		/// Gets caption displayed in collection editor.
		/// </summary>
		/// <param name="listType">To which item container corresponding collection editor will be opened.</param>
		/// <returns>The caption for the Items list; otherwise null.</returns>
		internal override string GetEditorCaption(ItemListType listType)
		{
			if (listType == ItemListType.Items)
				return Strings.MiscStrings.BottomToolBarItemsCE;
			return null;
		}

		/// <summary>
		/// Reads xml node and updates items' properties. Is used to load state.
		/// </summary>
		/// <param name="node">Xml node.</param>
		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			// The id is read before the base load, the same order used by
			// RibbonApplicationMenu.Load.
			Name = XmlUtil.Read(node, "id", string.Empty);
			base.Load(node, rc);
		}

		/// <summary>
		/// Writes xml node for the item. Is used to save state.
		/// </summary>
		/// <param name="writer">Xml writer.</param>
		internal override void Save(XmlWriter writer)
		{
			// The base writes attributes and children into this element, so Load must receive a
			// node with the same structure.
			writer.WriteStartElement("bottomToolBar");
			base.Save(writer);
			writer.WriteEndElement();// bottomToolBar
		}

		#endregion
	}
}
