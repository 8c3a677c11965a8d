using System;
using System.Xml;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// A ribbon element that displays a group of arbitrary standard (non-button,-menu,-split-button,-gallery) 
	/// RibbonItems (e.g. RibbonComboBox, RibbonSeparator, RibbonCheckBox, etc.) in corresponding size combination.
	/// </summary>
	public class RibbonConfigToolBar : RibbonItemContainer
	{
		/// <summary>
		/// Creates new <see cref="RibbonConfigToolBar"/> instance.
		/// </summary>
		public RibbonConfigToolBar()
		{
		}

		internal override void CreateElement()
		{
			_xElement = new XRibbonConfigToolBar(this);
		}
		
		/// <summary>
		/// Gets or sets whether the <see cref="RibbonConfigToolBar"/> is visible.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("RibbonConfigToolBar.Visible", "Gets or sets whether RibbonConfigToolBar is visible.")
		]
		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				// Assigning the same value is a no-op, so a repeated set never triggers a ribbon
				// relayout.
				if (Visible != value)
				{
					base.Visible = value;					

					// While the ribbon is loading or disposing, the full state refresh is skipped;
					// only the stored flag changes.
					if (!Initializing)
					{
						Ribbon.UpdateState(true, true);
					}
				}
			}
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ConfigToolBar;
		}

		internal override string GetEditorCaption(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.RibbonConfigToolBarItemsEditor:
					return Localization.Strings.MiscStrings.ConfigToolBarItemsCE;
			}

			return null;
		}

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			// The id attribute is applied before the base class loads the child items, so the name
			// is already set while they load.
			Name = XmlUtil.Read(node, "id", String.Empty);

			base.Load(node, rc);
		}

		internal override void Save(XmlWriter writer)
		{
			// The element name must match the one the loader selects for a config toolbar, or
			// saved layouts will not load back.
			writer.WriteStartElement("configToolBar");

			base.Save(writer);

			writer.WriteEndElement();
		}
	}
}
