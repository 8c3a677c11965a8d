/*
 * Fills a ribbon combo box with one owner-drawn button per installed font family that has a
 * regular style, so each name can be previewed in its own font. The font list is built in
 * CreateElement rather than CreateCollections and is never serialized. Only the extra menu items
 * are edited, copied or cleared on the design surface. Each button's Tag holds a
 * ShouldDrawFontEventArgs that links the steps: the built-in name check seeds it, ShouldDrawFont
 * rechecks it on every drop-down to set visibility, and measuring updates it when a preview is too
 * wide. Measuring and drawing share one static StringFormat, whose right-to-left flag is reset
 * from the control on each call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a drop-down that contains available fonts.
	/// </summary>
	public class RibbonFontComboBox : RibbonComboBox
	{
		/// <summary>
		/// Shared by every instance; NoWrap and vertical centering are set once, and only the
		/// right-to-left flag changes per call.
		/// </summary>
		private static StringFormat _sf;

		static RibbonFontComboBox()
		{
			_sf = new StringFormat();
			_sf.FormatFlags |= StringFormatFlags.NoWrap;
			_sf.LineAlignment = StringAlignment.Center;
		}

		#region Initialization by User

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonFontComboBox"/> class.
		/// </summary>
		public RibbonFontComboBox() : base()
		{
		}

		#endregion

		#region Internal Methods

		internal override void CreateElement()
		{
			_xElement = new XRibbonComboBox(this);
			_items = new RibbonItemCollection(this, ItemListType.Items);

			_items.BeginUpdate();
			// Families without a regular style are skipped; BeginUpdate and EndUpdate batch the
			// additions.
			foreach (FontFamily family in FontFamily.Families)
			{
				if (family.IsStyleAvailable(FontStyle.Regular))
				{
					RibbonButton button = new RibbonButton(family.Name);
					// The Tag starts with the result of the name check as its default-font flag.
					button.Tag = new ShouldDrawFontEventArgs(family, ShouldDrawUsingDefaultFont(family.Name));
					button.MeasureItem += new MeasureItemEventHandler(MeasureFontItem);
					button.DrawItem += new DrawItemEventHandler(DrawFontItem);
					button.OwnerDraw = true;
					_items.AddDirect(button);
				}
			}
			_items.EndUpdate();
		}

		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedFontComboBox(this.XRibbonComboBox);
		}

		internal override void CreateCollections()
		{
			// Only the extra menu list is created here because CreateElement has already built the
			// font list.
			_menuItems = new RibbonItemCollection(this, ItemListType.ExtraItems);
		}

		internal override void ClearCollectionsOnDesignSurface(IRibbonClientDesigner cd)
		{
			foreach (RibbonItem item in _menuItems)
			{
				item.ClearCollectionsOnDesignSurface(cd);
			}
			PropertyDescriptor pd = TypeDescriptor.GetProperties(this).Find("MenuItems", false);
			cd.Changing(this, pd);
			_menuItems.ClearAndDisposeItemsDirect();
			cd.Changed(this, pd);
		}

		internal override void CopyItemsFrom(RibbonItem sourceItem)
		{
			foreach (RibbonItem item in ((RibbonComboBox)sourceItem).MenuItems)
			{
				RibbonItem newItem = item.Clone();
				if (newItem != null) _menuItems.AddDirect(newItem);
			}
		}

		/// <summary>
		/// A new font combo box starts with an empty label.
		/// </summary>
		internal override void InitializeNew(RibbonItemCollection collection)
		{
			Label = "";
		}

		/// <summary>
		/// Raises the <see cref="RibbonDropDownBase.DropDown"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
		protected override void OnDropDown(EventArgs e)
		{
			// Every entry is a RibbonButton created in CreateElement, so each one's ShouldDrawFont
			// handler can hide it by clearing ShouldDraw before the base raises DropDown.
			foreach (RibbonButton button in _items)
			{
				ShouldDrawFontEventArgs sdfe = (ShouldDrawFontEventArgs)button.Tag;
				OnShouldDrawFont(sdfe);
				button.Visible = sdfe.ShouldDraw;
			}
			base.OnDropDown(e);
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.FontComboBox;
		}

		internal override Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			// The font list itself offers no new item types in the editor; only the menu list
			// does.
			return listType == ItemListType.ExtraItems ?
				base.GetEditorNewItemTypes(listType) : null;
		}

		internal override string GetEditorCaption(ItemListType listType)
		{
			return listType == ItemListType.ExtraItems ?
				Strings.MiscStrings.FontComboBoxMenuCE : null;
		}

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			LoadComboBoxProperties(node, rc, false); // we want to persist items differently
			// A missing previewFonts attribute reads as true, matching the DefaultValue.
			PreviewFonts = XmlUtil.Read(node, "previewFonts", true);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("fontComboBox");
			SaveComboBoxProperties(writer, false);    // we want to persist items differently
			XmlUtil.Write(writer, "previewFonts", PreviewFonts, true);
			writer.WriteEndElement();
		}

		#endregion

		#region Public

		#region PreviewFonts
		
		/// <summary>
		/// Indicates whether font names are drawn using the same fonts in the drop-down list.
		/// </summary>
		[C1Category("Appearance"), C1Description("RibbonFontComboBox.PreviewFonts", "Indicates whether font names are drawn using the same fonts in the drop-down list."), DefaultValue(true)]
		public bool PreviewFonts
		{
			get
			{
				return SharedFontComboBox.PreviewFonts;
			}
			set
			{
				SharedFontComboBox.PreviewFonts = value;
			}
		}

		#endregion

		#region Not Browsable/Serializable

		#region Items

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new RibbonItemCollection Items
		{
			get
			{
				return base.Items;
			}
		}

		/// <summary>
		/// Determines whether to persist the <see cref="Items"/> collection.
		/// </summary>
		/// <returns><b>true</b> if the <see cref="Items"/> collection contains one or more items; otherwise, <b>false</b>.</returns>
		protected override bool ShouldSerializeItems()
		{
			return false;
		}

		#endregion

		#endregion

		#region ShouldDrawFont

		/// <summary>
		/// Allows hiding some fonts in the drop-down list or display their names using the default font.
		/// </summary>
		[C1Category("Appearance"), C1Description("RibbonFontComboBox.ShouldDrawFont", "Allows hiding some fonts in the drop-down list or display their names using the default font.")]
		public event ShouldDrawFontEventHandler ShouldDrawFont
		{
			add
			{
				SharedFontComboBox.ShouldDrawFont += value;
			}
			remove
			{
				if (SharedFontComboBox != null)
					SharedFontComboBox.ShouldDrawFont -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="ShouldDrawFont"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ShouldDrawFontEventArgs"/> containing event data.</param>
		protected virtual void OnShouldDrawFont(ShouldDrawFontEventArgs e)
		{
			ShouldDrawFontEventHandler handler = SharedFontComboBox.GetShouldDrawFontHandler();
			if (handler != null) 
				handler(this, e);
		}

		#endregion

		#endregion

		#region Non-browsable Properties

		private SharedFontComboBox SharedFontComboBox
		{
			get
			{
				return (SharedFontComboBox)_sharedItem;
			}
		}

		#endregion

		#region Private Methods

		private bool ShouldDrawUsingDefaultFont(string fontName)
		{
			// Names matching these checks start out drawn in the default font instead of their
			// own.
			return fontName.Contains("_boot")
				|| fontName == "Cambria Math"
				|| fontName == "Marlett"
				|| fontName == "MS Outlook"
				|| fontName == "MS Reference Specialty"
				|| fontName == "MT Extra"
				|| fontName == "SWGamekeys MT"
				|| fontName.Contains("Symbol")
				|| fontName == "Vijaya"
				|| fontName == "Webdings"
				|| fontName.Contains("Wingdings")
				|| fontName == "ZWAdobeF";
		}

		private void MeasureFontItem(object sender, MeasureItemEventArgs e)
		{
			IRibbonControl rc = _ribbonControl;
			if (!rc.Rtl)
				_sf.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
			else
				_sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

			// Starts above the 500 limit, so the default-font path below also runs when the
			// preview font is skipped, is null or throws.
			int w = 600;
			RibbonButton button = (RibbonButton)sender;
			ShouldDrawFontEventArgs sdfe = (ShouldDrawFontEventArgs)button.Tag;
			Graphics g = e.Graphics;
			XStyleSet styles = null;
			if (rc.CustomStyle)
				styles = rc.XStyleSet;
			if (!sdfe.DrawUsingDefaultFont)
			{
				try
				{
					Font font = RibbonUtil.CreateRegularFont(sdfe.FontFamily, styles != null ? styles.SampleFontSize : 12f);
					if (font != null)
					{
						SizeF size = g.MeasureString(button.Text, font, new PointF(0f, 0f), _sf);
						font.Dispose();
						// For example, a measured width of 310.7 gives w = 314 and keeps the
						// preview; a width of 520.2 gives 524 and falls back below.
						w = (int)size.Width + 4;
					}
				}
				catch
				{
					// ignore the font is bad
				}
			}

			if (w > 500)
			{
				// too wide and not fit dropdown button menu (almost 500 pixels), use the same font to draw
				sdfe.DrawUsingDefaultFont = true;
				SizeF size;
				if (styles != null)
				{
					size = g.MeasureString(button.Text, styles.SampleFont, new PointF(0f, 0f), _sf);
				}
				else
				{
					Font font = RibbonUtil.CreateRegularFont(
						RibbonUtil.GetFont(this).FontFamily, 12f);
					size = g.MeasureString(button.Text, font, new PointF(0f, 0f), _sf);
					font.Dispose();
				}
				w = (int)size.Width + 4;
			}

			// The height is fixed; the width only grows, so the widest entry sets the menu width.
			e.ItemHeight = Util.Scale(24);
			if (w > e.ItemWidth)
				e.ItemWidth = w;
		}

		private void DrawFontItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();

			RectangleF textRect = new RectangleF();
			textRect.X = (float)(e.Bounds.X + 3);
			textRect.Width = (float)(e.Bounds.Width - 3);
			textRect.Y = (float)e.Bounds.Y;
			textRect.Height = (float)e.Bounds.Height;

			IRibbonControl rc = _ribbonControl;
			if (!rc.Rtl)
				_sf.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
			else
				_sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

			RibbonButton button = (RibbonButton)sender;
			ShouldDrawFontEventArgs sdfe = (ShouldDrawFontEventArgs)button.Tag;
			Graphics g = e.Graphics;
			SolidBrush brush = new SolidBrush(e.ForeColor);
			// Stays true until the preview font has drawn the text; while true, the text is drawn
			// with the sample or default font instead.
			bool success = true;
			XStyleSet styles = null;
			if (rc.CustomStyle)
				styles = rc.XStyleSet;
			if (!sdfe.DrawUsingDefaultFont)
			{
				try
				{
					// Uses the same font size as MeasureFontItem, so the drawn text matches the
					// measured width.
					Font font = RibbonUtil.CreateRegularFont(sdfe.FontFamily, styles != null ? styles.SampleFontSize : 12f);
					if (font != null)
					{
						g.DrawString(button.Text, font, brush, textRect, _sf);
						font.Dispose();
						success = false;
					}
				}
				catch
				{
					// ignore the font is bad
				}
			}
			if (success)
			{
				if (styles != null)
					g.DrawString(button.Text, styles.SampleFont, brush, textRect, _sf);
				else
				{
					Font font = RibbonUtil.CreateRegularFont(
						RibbonUtil.GetFont(this).FontFamily, 12f);
					g.DrawString(button.Text, font, brush, textRect, _sf);
					font.Dispose();
				}
			}

			brush.Dispose();
		}

		#endregion
	}
}
