/*
 * Builds the shared base for gallery entries and a header-label variant of it. The base creates a
 * text element and an image element that both start hidden; setting Text shows the text only when
 * it is non-empty. Applying a theme reloads the image from the source gallery item, first
 * disposing an image this item owns. The label subclass attaches only the text element, reports
 * itself read-only to accessibility, and takes its look either from a style set's menu header
 * styles or from a theme's drop-down label style.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal abstract class XRibbonGalleryBaseItem : XRibbonElement
	{
		private TextElement _textElement;
		private ImageElement _imageElement;
		
		internal XRibbonGalleryBaseItem(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
		}

		/// <summary>
		/// Neither element is added to Children here, so each subclass decides which ones it hosts;
		/// the label hosts only the text.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			_textElement = new TextElement();
			_imageElement = new ImageElement();

			_textElement.Visible = false;
			_imageElement.Visible = false;
		}
		protected override AccessibleRole AccRole
		{
			get { return AccessibleRole.ListItem; }
		}

		protected override string AccName
		{
			get
			{
				string name = Text;
				// When the text is empty, the base accessible name is used; otherwise the hotkey
				// prefix is stripped from the text.
				name = name.Length > 0 ? Util.RemoveHotKeyPrefix(name) : base.AccName;

				return name;
			}
		}

		protected override AccessibleStates AccState
		{
			get
			{
				AccessibleStates state = base.AccState;

				return state;
			}
		}


		protected ImageElement ImageElement
		{
			get { return _imageElement; }
		}

		protected TextElement TextElement
		{
			get { return _textElement; }
		}


		internal string Text
		{
			get { return _textElement.Text; }
			set { _textElement.Text = value; _textElement.Visible = (value.Length > 0); }
		}

		
		internal override Rectangle GetTextRect(XView xView)
		{			
			return xView.GetBounds(_textElement);
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			ApplyThemeInner(theme, false, true);
		}

		internal virtual void ApplyThemeInner(RibbonTheme theme, bool selected, bool updateImage)
		{
			if (updateImage)
			{
				// The flag is cleared and the current image disposed before a new one is fetched,
				// so an owned image is released when it is replaced.
				if (DisposeLargeImage)
				{
					DisposeLargeImage = false;
					ImageElement.Image.Dispose();
				}

				// No ribbon style is passed on this path, whereas the derived item's ApplyStyleSet
				// passes one.
				Image image = GetSourceGalleryItemImage(null);
				ImageElement.Image = image;
				if (image == null)
                    ImageElement.Visible = false;
				else
				{
					// The element takes the image's own size, so no scaling happens here.
					ImageElement.Size = image.Size;
					ImageElement.Visible = true;
				}
			}
		}
	}

	internal class XRibbonGalleryLabel : XRibbonGalleryBaseItem
	{
		internal XRibbonGalleryLabel(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			Children.Add(TextElement);
		}

		protected override AccessibleStates AccState
		{
			get
			{
				AccessibleStates state = base.AccState;

				state |= AccessibleStates.ReadOnly;

				return state;
			}
		}

		/// <summary>
		/// Returns true only for the two header style names it fills in; any other name returns
		/// false without touching the style.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle style = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet colors = (StyleColorSet)style.ColorSet;

			switch (ds.Name)
			{
				case "HeaderPanel":
					ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.MenuHeader);
					break;
				case "HeaderText":
					ds.ForeColor = colors[StyleColor.MenuHeaderText];
					break;
				default:
					return false;
			}
			return true;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;

			this.Style = xss[XMenuStyles.HeaderPanel];
			TextElement.Style = xss[XMenuStyles.HeaderText];
			// The text height comes from the style set's menu header font height, run through the
			// header text style's InflateHeight.
			TextElement.Height = TextElement.Style.InflateHeight(xss.MenuHeaderFontHeight);
		}

		internal override void ApplyThemeInner(RibbonTheme theme, bool selected, bool updateImage)
		{
			base.ApplyThemeInner(theme, selected, updateImage);

			// A fixed height of 20, scaled by Util.Scale, is used on the theme path instead of a
			// height derived from the font.
			TextElement.Height = Util.Scale(20);
			this.Style = CustomizeMenuBoldStyle(theme[DropDownStyles.Label]);
			TextElement.Style = theme[RibbonStyles.Content];
            // Font padding is turned on for both the normal and the disabled state of the text
            // style.
            if (HasFontPadding)
            {
                TextElement.Style.FontPadding = true;
                TextElement.Style.Disabled.FontPadding = true;
            }
		}
	}
}
