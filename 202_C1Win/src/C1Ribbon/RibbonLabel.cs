using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.C1Ribbon.Localization;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	using C1CategoryAttribute = Localization.C1CategoryAttribute;
	using C1DescriptionAttribute = Localization.C1DescriptionAttribute;

	/// <summary>
	/// Represents an item that displays text.
	/// </summary>
	public class RibbonLabel : RibbonItem
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonLabel"/> class.
		/// </summary>
		public RibbonLabel()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonLabel"/> class.
		/// </summary>
		/// <param name="text">The text of the label.</param>
		public RibbonLabel(string text)
			: this(text, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonLabel"/> class.
		/// </summary>
		/// <param name="text">The text of the label.</param>
		/// <param name="smallImage">The image associated with the label.</param>
		public RibbonLabel(string text, Image smallImage)
		{
			// SmallImage is assigned before Text. A null image is accepted, because the
			// single-argument constructor passes null.
			this.SmallImage = smallImage;
			this.Text = text;
		}

		#endregion constructors

		#region creation methods

		/// <summary>
		/// The label uses its own element type; the XRibbonLabel and SharedLabel casts below rely
		/// on it.
		/// </summary>
		internal override void CreateElement()
		{
			_xElement = new XRibbonLabel(this);
		}

		/// <summary>
		/// Built over the label element, so the shared state and the element describe the same
		/// label.
		/// </summary>
		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedLabel(XRibbonLabel);
		}

		/// <summary>
		/// A label newly created in the designer starts with the localized default caption rather
		/// than empty text.
		/// </summary>
		internal override void InitializeNew(RibbonItemCollection collection)
		{
			this.Text = Strings.MiscStrings.Label;
		}

		#endregion creation methods

		#region miscellaneous methods

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Label;
		}

		internal override string GetTextLabel()
		{
			return this.Text;
		}

		#endregion miscellaneous methods

		#region load and save methods

		/// <summary>
		/// A missing attribute falls back to its default: empty text and widths of 0. These match
		/// the defaults used by Save, so a save followed by a load gives the same values back.
		/// </summary>
		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			LoadCommonProperties(node);
			LoadImageProperties(node);

			this.Text = XmlUtil.Read(node, "text", string.Empty);
			this.MaxTextWidth = XmlUtil.Read(node, "maxTextWidth", 0);
			this.MinTextWidth = XmlUtil.Read(node, "minTextWidth", 0);
		}

		/// <summary>
		/// The element is named labelControl. Attributes whose value equals the default are
		/// omitted.
		/// </summary>
		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("labelControl");
			SaveCommonProperties(writer);

			// Text and the widths are written before the image properties, which does not match
			// the load order. Attributes are matched by name, so the order has no effect.
			XmlUtil.Write(writer, "text", this.Text, string.Empty);
			XmlUtil.Write(writer, "maxTextWidth", this.MaxTextWidth, 0);
			XmlUtil.Write(writer, "minTextWidth", this.MinTextWidth, 0);
			SaveImageProperties(writer);

			writer.WriteEndElement();
		}

		#endregion load and save methods

		#region public

		/// <summary>
		/// Gets or sets the text associated with this <see cref="RibbonLabel"/>.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonLabel.Text", "Gets or sets the text associated with the label.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text
		{
			get { return SharedLabel.Text; }
			set { SharedLabel.Text = value; }
		}

		/// <summary>
		/// Gets or sets the minimal width of the label.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonLabel.MinTextWidth", "The minimum width of label text, in pixels.")]
		[DefaultValue(0)]
		[Localizable(true)]
		public int MinTextWidth
		{
			// A value of 0 is the default. It is stored as given, with no range check.
			get { return SharedLabel.MinTextWidth; }
			set { SharedLabel.MinTextWidth = value; }
		}

		/// <summary>
		/// Gets or sets the maximal width of the label.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonLabel.MaxTextWidth", "The maximum width of label text, in pixels.")]
		[DefaultValue(0)]
		[Localizable(true)]
		public int MaxTextWidth
		{
			get { return SharedLabel.MaxTextWidth; }
			set { SharedLabel.MaxTextWidth = value; }
		}

		#endregion public

		#region hidden properties and events

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image LargeImage
		{
			get { return null; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int LargeImageIndex
		{
			get { return -1; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string LargeImageKey
		{
			get { return string.Empty; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextImageRelation TextImageRelation
		{
			get { return TextImageRelation.Automatic; }
			set { }
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SupportedGroupSizing SupportedGroupSizing
		{
			get { return SupportedGroupSizing.Any; }
			set { }
		}
		#endregion hidden properties and events

		#region privates

		/// <summary>
		/// This cast holds only because CreateElement always assigns an XRibbonLabel.
		/// </summary>
		private XRibbonLabel XRibbonLabel
		{
			get { return (XRibbonLabel)_xElement; }
		}

		/// <summary>
		/// This cast holds only because CreateSharedItem always assigns a SharedLabel.
		/// </summary>
		private SharedLabel SharedLabel
		{
			get { return (SharedLabel)_sharedItem; }
		}

		#endregion privates
	}
}
