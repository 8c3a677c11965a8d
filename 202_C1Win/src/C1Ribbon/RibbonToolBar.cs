/*
 * Ribbon item container that lays its items out as a toolbar. It pairs an XRibbonToolBar element
 * with a SharedToolBar that holds the margins and the border flag, and the public properties read
 * and write those values there. It saves as a "toolBar" XML element. Its container properties use
 * the defaults 5, 3 and true when loading and when saving, matching their DefaultValue attributes.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;

using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents the toolbar container.
	/// </summary>
	public class RibbonToolBar : RibbonItemContainer
	{
		public RibbonToolBar()
		{
		}

		#region ** element/shared item classes

		internal override void CreateElement()
		{
			_xElement = new XRibbonToolBar(this);
		}

		/// <summary>
		/// Passes the element built by CreateElement, so that element must exist before this runs.
		/// </summary>
		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedToolBar(this.XRibbonToolBar);
		}
		#endregion

		#region ** item type

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ToolBar;
		}

		internal override string GetEditorCaption(ItemListType listType)
		{
			if (listType == ItemListType.Items)
				return Strings.MiscStrings.ToolBarItemsCE;
			// Only the Items list has a caption; every other list type gets null.
			return null;
		}
		#endregion

		#region ** saving/loading
		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("toolBar");

			// The base output is written between the start and end tags, so the container's
			// content nests inside "toolBar".
			base.Save(writer);

			writer.WriteEndElement();
		}

		internal override void LoadContainerProperties(XmlNode node)
		{
			// These defaults must stay equal to those in SaveContainerProperties and the
			// DefaultValue attributes, so that a saved value loads back the same.
			MarginTop = XmlUtil.Read(node, "marginTop", 5);
			MarginBottom = XmlUtil.Read(node, "marginBottom", 3);
			HasBorders = XmlUtil.Read(node, "hasBorders", true);
		}

		internal override void SaveContainerProperties(XmlWriter writer)
		{
			XmlUtil.Write(writer, "marginTop", MarginTop, 5);
			XmlUtil.Write(writer, "marginBottom", MarginBottom, 3);
			XmlUtil.Write(writer, "hasBorders", HasBorders, true);
		}
		#endregion

		#region ** properties
		[
		C1Category("Appearance"),
		C1Description("RibbonToolBar.MarginTop", "Gets or sets the top margin for the RibbonToolBar."),
		DefaultValue(5),
		Localizable(true)
		]
		public int MarginTop
		{
			get { return SharedToolBar.MarginTop; }
			set { SharedToolBar.MarginTop = value; }
		}

		[
		C1Category("Appearance"),
		C1Description("RibbonToolBar.MarginBottom", "Gets or sets the bottom margin for the RibbonToolBar."),
		DefaultValue(3),
		Localizable(true)
		]
		public int MarginBottom
		{
			get { return SharedToolBar.MarginBottom; }
			set { SharedToolBar.MarginBottom = value; }
		}

		[
		C1Category("Appearance"),
		C1Description("RibbonToolBar.HasBorders", "Gets or sets whether the toolbar buttons should have borders for Office2007/Windows7 styles."),
		DefaultValue(true)
		]
		public bool HasBorders
		{
			get { return SharedToolBar.HasBorders; }
			set
			{
				// The change test avoids needless refreshes. A real change asks the owning ribbon
				// to update its state, and this step is skipped when the toolbar is not attached
				// to a ribbon.
				if (SharedToolBar.HasBorders != value)
				{
					SharedToolBar.HasBorders = value;
					if (Ribbon != null)
						Ribbon.UpdateState(true, true);
				}
			}
		}

		#endregion

		#region ** object model
		/// <summary>
		/// The cast throws if _xElement holds a different element type.
		/// </summary>
		private XRibbonToolBar XRibbonToolBar
		{
			get { return (XRibbonToolBar)_xElement; }
		}

		private SharedToolBar SharedToolBar
		{
			get { return (SharedToolBar)_sharedItem; }
		}
		#endregion
	}
}
