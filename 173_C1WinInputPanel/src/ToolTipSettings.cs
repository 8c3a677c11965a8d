/*
 * Wraps a C1SuperTooltipBase and exposes its settings as one expandable property object. Every
 * public value lives on the wrapped tooltip, and this class keeps only host-supplied defaults plus
 * flags that decide which values count as explicitly set. Save writes only those explicit values
 * as attributes of one XML element, and Load reads them back, resetting every absent attribute to
 * its default. The owner changes defaults through the internal Default* properties, which update
 * the tooltip only while the user has not overridden that value. AmbientProperty<T> resolves a
 * value from the first ancestor control that exposes a property of the same name, unless the value
 * was set explicitly, and reaches descendant controls through ShouldSerialize and OnAmbientChanged
 * methods found by reflection.
 */
using C1.Framework;
using C1.Win.SuperTooltip;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Collections.ObjectModel;
using C1.Win.InputPanel.Localization;
using C1.Win.InputPanel.Design;
using System.Drawing.Design;
using System.Reflection;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Specifies the ToolTip settings of the Smart Tag.
	/// </summary>
	[TypeConverter(typeof(GenericExpandableConverter))]
	public class ToolTipSettings
	{
		#region members.
		/// <summary>
		/// All public getters read from this tooltip, so it is the single store of live values; the
		/// fields below hold only defaults and persistence flags.
		/// </summary>
		private C1SuperTooltipBase			_toolTip;
		/// <summary>
		/// Host-supplied defaults: the value each property returns to on Reset, and the baseline
		/// that decides whether the property is saved. The owner changes them through the internal
		/// Default* properties.
		/// </summary>
		private Font						_defaultFont;
		private ToolTipGradient				_defaultGradient	= ToolTipGradient.Blue;
		private Color						_defaultBorderColor	= Color.Gray;
		private Color						_defaultForeColor   = SystemColors.InfoText;
		private Color						_defaultBackColor   = SystemColors.Info;
		private bool						_defaultBorder		= true;
		private bool						_defaultShadow		= true;
		private bool						_defaultRoundedCorners = true;
		private bool						_defaultUseFading	= true;
		/// <summary>
		/// These flags mark the gradient, border, shadow, rounded corners and fading as explicitly
		/// set. Unlike colors and font, these settings are persisted whenever flagged, even if the
		/// value equals the default, and the Default* setters leave the tooltip alone while a flag
		/// is set.
		/// </summary>
		private bool						_serializeGradient	= false;
		private bool						_serializeBorder	= false;
		private bool						_serializeShadow	= false;
		private bool						_serializeRoundedCorners = false;
		private bool						_serializeUseFading = false;
		#endregion members.
		//==============================================================================
		#region constructor.
		internal ToolTipSettings(C1SuperTooltipBase toolTip, Font defaultFont)
        {
			_toolTip						= toolTip;
			_defaultFont					= defaultFont;

			// Seeds the same 500 and 5000 ms delays that Load and Save treat as defaults.
			_toolTip.AutomaticDelay			= 500;
			_toolTip.AutoPopDelay			= 5000;
			_toolTip.BorderColor			= _defaultBorderColor;
			_toolTip.BackgroundGradient		= (BackgroundGradient)_defaultGradient;
			_toolTip.Font					= defaultFont;
		}
		#endregion constructor.
		//==================================================================================
		#region internal implementation.
		internal void Load(XmlNode node)
		{
			// Every property is reassigned, and absent attributes reset to their defaults instead
			// of keeping the current value, so loading an element replaces the whole state.
			Active							= XmlUtil.Read(node, "active", true);
			// AutomaticDelay must be assigned before AutoPopDelay, because its setter overwrites
			// AutoPopDelay. It must also come before InitialDelay and ReshowDelay, whose reset
			// values are derived from it.
			AutomaticDelay					= XmlUtil.Read(node, "automaticDelay", 500);
			AutoPopDelay					= XmlUtil.Read(node, "autoPopDelay", 5000);
			ShowAlways						= XmlUtil.Read(node, "showAlways", false);

			// An empty string means the attribute is absent, and the delay then follows
			// AutomaticDelay. A value that is present but not numeric makes int.Parse throw.
			string tmp = XmlUtil.Read(node, "initialDelay", string.Empty);
			if (tmp.Length > 0) InitialDelay = int.Parse(tmp); else ResetInitialDelay();

			tmp = XmlUtil.Read(node, "reshowDelay", string.Empty);
			if (tmp.Length > 0) ReshowDelay = int.Parse(tmp); else ResetReshowDelay();

			// Enum.Parse expects the member name that Save writes and throws on an unknown name.
			// Assigning the property marks the gradient as explicit, while the reset clears that
			// mark.
			tmp = XmlUtil.Read(node, "backgroundGradient", string.Empty);
			if (tmp.Length > 0) BackgroundGradient = (ToolTipGradient)Enum.Parse(typeof(ToolTipGradient), tmp);
			else ResetBackgroundGradient();

			// The hex ARGB form is tried first and the decimal form second. Example: "FFFFFFFF"
			// parses to -1 under AllowHexSpecifier, and Color.FromArgb(-1) is opaque white,
			// matching what Save writes with ToArgb().ToString("X8").
			tmp = XmlUtil.Read(node, "backColor0x", string.Empty);
			if (tmp.Length > 0) BackColor = Color.FromArgb(int.Parse(tmp, NumberStyles.AllowHexSpecifier));
			else
            {
				tmp = XmlUtil.Read(node, "backColor", string.Empty);
				if (tmp.Length > 0) BackColor = Color.FromArgb(int.Parse(tmp));
				else ResetBackColor();
            }

			tmp = XmlUtil.Read(node, "foreColor0x", string.Empty);
			if (tmp.Length > 0) ForeColor = Color.FromArgb(int.Parse(tmp, NumberStyles.AllowHexSpecifier));
			else
            {
				tmp = XmlUtil.Read(node, "foreColor", string.Empty);
				if (tmp.Length > 0) ForeColor = Color.FromArgb(int.Parse(tmp));
				else ResetForeColor();
			}

			// The invariant culture is used both here and in Save, so the font string does not
			// depend on the machine's locale, for example the decimal separator in the size.
			tmp = XmlUtil.Read(node, "font", string.Empty);
			if (tmp.Length > 0)
			{
				TypeConverter fontConverter = TypeDescriptor.GetConverter(typeof(Font));
				Font = (Font)fontConverter.ConvertFromString(null, CultureInfo.InvariantCulture, tmp);
			}
			else ResetFont();

			// This is read as a raw attribute so that absence can be told apart from a value.
			// Presence sets the explicit flag even when the value equals the default, and absence
			// clears it. bool.Parse accepts "True" or "False" in any case and throws on anything
			// else.
			XmlAttribute attr = node.Attributes["shadow"];
			if (attr != null) Shadow = bool.Parse(attr.Value); else ResetShadow();

			attr = node.Attributes["border"];
			if (attr != null) Border = bool.Parse(attr.Value); else ResetBorder();

			tmp = XmlUtil.Read(node, "borderColor0x", string.Empty);
			if (tmp.Length > 0) BorderColor = Color.FromArgb(int.Parse(tmp, NumberStyles.AllowHexSpecifier));
			else
			{
				tmp = XmlUtil.Read(node, "borderColor", string.Empty);
				if (tmp.Length > 0) BorderColor = Color.FromArgb(int.Parse(tmp));
				else ResetBorderColor();
			}

			BackgroundImage					= XmlUtil.ReadImage(node, "backgroundImage");

			tmp = XmlUtil.Read(node, "backgroundImageLayout", string.Empty);
			// TileStretch is a fixed default, both here and in Save, and does not go through the
			// Default* mechanism.
			if (tmp.Length > 0)	BackgroundImageLayout = (InputImageLayout)Enum.Parse(typeof(InputImageLayout), tmp);
			else BackgroundImageLayout		= InputImageLayout.TileStretch;
			IsBalloon						= XmlUtil.Read(node, "isBalloon", false);

			attr = node.Attributes["roundedCorners"];
			if (attr != null) RoundedCorners = bool.Parse(attr.Value); else ResetRoundedCorners();

			StripAmpersands					= XmlUtil.Read(node, "stripAmpersands", false);

			attr = node.Attributes["useFading"];
			if (attr != null) UseFading = bool.Parse(attr.Value); else ResetUseFading();

			Opacity							= XmlUtil.Read(node, "opacity", 1.0);
			HitTestVisible					= XmlUtil.Read(node, "hitTestVisible", false);
			MaximumWidth					= XmlUtil.Read(node, "maximumWidth", 0);

			// The images are cleared first, so loaded entries replace the current ones rather than
			// merge with them. Because node is reassigned to the images child next, any attribute
			// read must stay above this point.
			Images.Clear();
			node = node.SelectSingleNode("images");
			if (node != null)
			{
				foreach (XmlNode child in node.ChildNodes)
				{
					if (child.NodeType != XmlNodeType.Element) continue;
					ImageEntry entry = new ImageEntry();
					entry.Key = XmlUtil.Read(child, "key", string.Empty);
					entry.Image = XmlUtil.ReadImage(child, "image");
					// Entries without a key or an image are dropped without error, and Save
					// applies the same filter.
					if (entry.Key.Length > 0 && entry.Image != null) Images.Add(entry);
				}
			}
		}

		/// <summary>
		/// Writes one toolTipSettings element. The ShouldSerialize checks, based on flags or
		/// comparisons, decide which attributes appear, and Load treats each missing attribute as
		/// its default, so the two methods mirror each other.
		/// </summary>
		internal void Save(XmlWriter writer)
		{
			string tmp;
			writer.WriteStartElement("toolTipSettings");
			XmlUtil.Write(writer, "active", Active, true);
			XmlUtil.Write(writer, "automaticDelay", AutomaticDelay, 500);
			XmlUtil.Write(writer, "autoPopDelay", AutoPopDelay, 5000);
			XmlUtil.Write(writer, "showAlways", ShowAlways, false);
			// The delays are written only when they differ from the values derived from
			// AutomaticDelay. For example, with AutomaticDelay 500, an InitialDelay of 500 and a
			// ReshowDelay of 100 are omitted.
			if (ShouldSerializeInitialDelay()) writer.WriteAttributeString("initialDelay", InitialDelay.ToString());
			if (ShouldSerializeReshowDelay()) writer.WriteAttributeString("reshowDelay", ReshowDelay.ToString());
			if (ShouldSerializeBackgroundGradient()) writer.WriteAttributeString("backgroundGradient", BackgroundGradient.ToString());
			// Colors are always written in hex form. X8 keeps all eight digits, including leading
			// zeros, so Load's hex parse restores the exact ARGB value.
			if (ShouldSerializeBackColor()) writer.WriteAttributeString("backColor0x", BackColor.ToArgb().ToString("X8"));
			if (ShouldSerializeForeColor()) writer.WriteAttributeString("foreColor0x", ForeColor.ToArgb().ToString("X8"));
			if (ShouldSerializeFont())
			{
				tmp = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, CultureInfo.InvariantCulture, Font);
				writer.WriteAttributeString("font", tmp);
			}
			if (ShouldSerializeShadow()) writer.WriteAttributeString("shadow", Shadow.ToString());
			if (ShouldSerializeBorder()) writer.WriteAttributeString("border", Border.ToString());
			if (ShouldSerializeBorderColor()) writer.WriteAttributeString("borderColor0x", BorderColor.ToArgb().ToString("X8"));

			if (BackgroundImage != null)	XmlUtil.WriteImage(writer, "backgroundImage", BackgroundImage);
			if(BackgroundImageLayout != InputImageLayout.TileStretch) writer.WriteAttributeString("backgroundImageLayout", BackgroundImageLayout.ToString());
			XmlUtil.Write(writer, "isBalloon", IsBalloon, false);

			if (ShouldSerializeRoundedCorners()) writer.WriteAttributeString("roundedCorners", RoundedCorners.ToString());
			XmlUtil.Write(writer, "stripAmpersands", StripAmpersands, false);
			if (ShouldSerializeUseFading()) writer.WriteAttributeString("useFading", UseFading.ToString());

			XmlUtil.Write(writer, "opacity", Opacity, 1.0);
			XmlUtil.Write(writer, "hitTestVisible", HitTestVisible, false);
			XmlUtil.Write(writer, "maximumWidth", MaximumWidth, 0);

			// The images child element comes after every attribute because XmlWriter does not
			// accept attributes once child content has started.
			if (Images.Count > 0)
			{
				writer.WriteStartElement("images");
				foreach (ImageEntry entry in Images)
				{
					// Entries that Load would drop are skipped here, so a saved document never
					// holds an entry that Load cannot restore.
					if (string.IsNullOrEmpty(entry.Key) || entry.Image == null) continue;
					writer.WriteStartElement("imageEntry");
					writer.WriteAttributeString("key", entry.Key);
					XmlUtil.WriteImage(writer, "image", entry.Image);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}
		#endregion internal implementation.
		//================================================================================
		#region internal interface.
		internal Font DefaultFont
		{
			get { return _defaultFont; }
			set
			{
				// The override check must run before the default is replaced, because
				// ShouldSerializeFont compares against the old default. Example: the font and the
				// old default are both Arial and the new default is Tahoma. The check finds no
				// override, applies Tahoma, then stores it. With the order reversed, Arial would
				// differ from Tahoma and the change would be skipped.
				if (!ShouldSerializeFont()) _toolTip.Font = value;
				_defaultFont = value;
			}
		}

		internal ToolTipGradient DefaultGradient
		{
			get { return _defaultGradient; }
			set
			{
				// The gradient uses its explicit flag instead of a comparison, so a new default
				// reaches the tooltip only if the gradient was never set or has been reset.
				if (!_serializeGradient) _toolTip.BackgroundGradient = (BackgroundGradient)value;
				_defaultGradient = value;
			}
		}

		internal Color DefaultBackColor
		{
			get { return _defaultBackColor; }
			set
			{
				// Same order as DefaultFont: the comparison against the old default comes first,
				// so a color that still matches it follows the new default while a user-chosen
				// color stays.
				if (!ShouldSerializeBackColor()) _toolTip.BackColor = value;
				_defaultBackColor = value;
			}
		}
		internal void ResetDefaultBackColor()
        {
			// Restores the system tooltip background as the default, and a back color that matched
			// the previous default follows along.
			DefaultBackColor = SystemColors.Info;
        }

		internal Color DefaultForeColor
		{
			get { return _defaultForeColor; }
			set
			{
				if (!ShouldSerializeForeColor()) _toolTip.ForeColor = value;
				_defaultForeColor = value;
			}
		}
		internal void ResetDefaultForeColor()
        {
			DefaultForeColor = SystemColors.InfoText;
        }

		internal Color DefaultBorderColor
		{
			get { return _defaultBorderColor; }
			set 
			{
				if (!ShouldSerializeBorderColor()) _toolTip.BorderColor = value;
				_defaultBorderColor = value;
			}
		}
		internal void ResetDefaultBorderColor()
        {
			DefaultBorderColor = Color.Gray;
        }

		internal bool DefaultBorder
		{
			get { return _defaultBorder; }
			set
			{
				// Border, shadow, rounded corners and fading use their explicit flags. Once set
				// through the public property, the tooltip keeps the user's value until the
				// matching Reset method runs.
				if (!_serializeBorder) _toolTip.Border = value;
				_defaultBorder = value;
			}
		}
		internal void ResetDefaultBorder()
        {
			DefaultBorder = true;
        }

		internal bool DefaultShadow
		{
			get { return _defaultShadow; }
			set
			{
				if (!_serializeShadow) _toolTip.Shadow = value;
				_defaultShadow = value;
			}
		}
		internal void ResetDefaultShadow()
        {
			DefaultShadow = true;
        }

		internal bool DefaultRoundedCorners
		{
			get { return _defaultRoundedCorners; }
			set
			{
				if (!_serializeRoundedCorners) _toolTip.RoundedCorners = value;
				_defaultRoundedCorners = value;
			}
		}
		internal void ResetDefaultRoundedCorners()
        {
			DefaultRoundedCorners = true;
        }

		internal bool DefaultUseFading
		{
			get { return _defaultUseFading; }
			set
			{
				if (!_serializeUseFading) _toolTip.UseFading = value;
				_defaultUseFading = value;
			}
		}
		internal void ResetDefaultUseFading()
        {
			DefaultUseFading = true;
        }
		#endregion internal interface.
		//================================================================================
		#region public interface.
		// Behavior
		/// <summary>
		/// Gets or sets a value indicating whether the tooltip is currently active.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.Active", "Gets or sets a value indicating whether the tooltip is currently active.")]
		[DefaultValue(true)]
		public bool Active
		{
			get { return _toolTip.Active; }
			set { _toolTip.Active = value; }
		}

		/// <summary>
		/// The automatic delay for the rich tooltip.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.AutomaticDelay", "The automatic delay for the rich tooltip.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(500)]
		public int AutomaticDelay
		{
			get { return _toolTip.AutomaticDelay; }
			set
            {
				// A negative value is treated as a request for the 500 ms default rather than
				// rejected.
				if (value < 0) value = 500;
				_toolTip.AutomaticDelay = value;
				AutoPopDelay = -1; // this will invoke automatic adjustment of other delay properties.
            }
		}

		/// <summary>
		/// The period of time (in milliseconds) the tooltip remains visible if the mouse pointer is stationary within a control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.AutoPopDelay", "The period of time (in milliseconds) the tooltip remains visible if the mouse pointer is stationary within a control.")]
		[DefaultValue(5000)]
		public int AutoPopDelay
		{
			get { return _toolTip.AutoPopDelay; }
			set
            {
				// Negative values fall back to 5000 ms, the same default that Load and Save use.
				if (value < 0) value = 5000;
				_toolTip.AutoPopDelay = value;
            }
		}

		/// <summary>
		/// Indicates whether a tooltip window is displayed even when its parent control is not active.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.ShowAlways", "Indicates whether a tooltip window is displayed even when its parent control is not active.")]
		[DefaultValue(false)]
		public bool ShowAlways
		{
			get { return _toolTip.ShowAlways; }
			set { _toolTip.ShowAlways = value; }
		}

		/// <summary>
		/// The time that passes before the tooltip appears.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.InitialDelay", "The time that passes before the tooltip appears.")]
		public int InitialDelay
		{
			get { return _toolTip.InitialDelay; }
            set
			{
				// A negative value resets the delay, which ties it back to AutomaticDelay.
				if (value >= 0) _toolTip.InitialDelay = value; else ResetInitialDelay();
			}
		}
		/// <summary>
		/// Indicates whether the InitialDelay property should be persisted.
		/// </summary>
		protected bool ShouldSerializeInitialDelay()
		{
			// No flag is stored: the delay counts as default whenever it equals AutomaticDelay.
			// Changing AutomaticDelay can therefore turn an explicit value into a default, or the
			// reverse.
			return InitialDelay != AutomaticDelay;
		}
		/// <summary>
		/// Resets the InitialDelay property to its default value.
		/// </summary>
		protected void ResetInitialDelay()
		{
			InitialDelay = AutomaticDelay;
		}

		/// <summary>
		/// The length of time that must transpire before subsequent tooltip windows appear as the mouse pointer moves from one control to another.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.ReshowDelay", "The length of time that must transpire before subsequent tooltip windows appear as the mouse pointer moves from one control to another.")]
		public int ReshowDelay
		{
			get { return _toolTip.ReshowDelay; }
			set
            {
				if (value >= 0) _toolTip.ReshowDelay = value; else ResetReshowDelay();
            }
		}
		/// <summary>
		/// Indicates whether the ReshowDelay property should be persisted.
		/// </summary>
		protected bool ShouldSerializeReshowDelay()
		{
			// The default is one fifth of AutomaticDelay using integer division; for example, both
			// 500 and 503 give 100.
			return ReshowDelay != AutomaticDelay / 5;
		}
		/// <summary>
		/// Resets the ReshowDelay property to its default value.
		/// </summary>
		protected void ResetReshowDelay()
		{
			ReshowDelay = AutomaticDelay / 5;
		}

		// Appearance
		/// <summary>
		/// Specifies a background gradient for the tooltips.
		/// </summary>
		[C1Description("ToolTipSettings.BackgroundGradient", "Specifies a background gradient for the tooltips.")]
		[C1Category("Appearance")]
		public ToolTipGradient BackgroundGradient
		{
			// The two gradient enums are converted by underlying value, so members that correspond
			// must share the same numbers.
			get { return (ToolTipGradient)_toolTip.BackgroundGradient; }
			set
			{
				_toolTip.BackgroundGradient = (BackgroundGradient)value;
				// Any assignment, even of the current default, marks the gradient as explicit. It
				// is then saved and stops following DefaultGradient.
				_serializeGradient = true;

			}
		}
		/// <summary>
		/// Indicates whether the BackgroundGradient property should be persisted.
		/// </summary>
		protected bool ShouldSerializeBackgroundGradient()
		{
			return _serializeGradient;
		}
		/// <summary>
		/// Resets the BackgroundGradient property to its default value.
		/// </summary>
		protected void ResetBackgroundGradient()
		{
			_toolTip.BackgroundGradient = (BackgroundGradient)_defaultGradient;
			_serializeGradient = false;
		}

		/// <summary>
		/// The background color of the tooltip window.
		/// </summary>
		[C1Description("ToolTipSettings.BackColor", "The background color of the tooltip window.")]
		[C1Category("Appearance")]
		public Color BackColor
		{
			get { return _toolTip.BackColor; }
			set
            {
				// Only fully opaque back colors are accepted. For example, Color.Transparent, with
				// alpha 0, is replaced by the current default back color.
				if (value.A < 255) value = _defaultBackColor;
				_toolTip.BackColor = value;
			}
		}
		/// <summary>
		/// Indicates whether the BackColor property should be persisted.
		/// </summary>
		protected bool ShouldSerializeBackColor()
		{
			return BackColor != _defaultBackColor;
		}
		/// <summary>
		/// Resets the BackColor property to its default value.
		/// </summary>
		protected void ResetBackColor()
		{
			BackColor = _defaultBackColor;
		}

		/// <summary>
		/// The foreground color of the tooltip window.
		/// </summary>
		[C1Description("ToolTipSettings.ForeColor", "The foreground color of the tooltip window.")]
		[C1Category("Appearance")]
		public Color ForeColor
		{
			get { return _toolTip.ForeColor; }
			set { _toolTip.ForeColor = value; }
		}
		/// <summary>
		/// Indicates whether the ForeColor property should be persisted.
		/// </summary>
		protected bool ShouldSerializeForeColor()
		{
			return ForeColor != _defaultForeColor;
		}
		/// <summary>
		/// Resets the ForeColor property to its default value.
		/// </summary>
		protected void ResetForeColor()
		{
			ForeColor = _defaultForeColor;
		}

		/// <summary>
		/// The default font used to display the tooltip.
		/// </summary>
		[C1Description("ToolTipSettings.Font", "The default font used to display the tooltip.")]
		[C1Category("Appearance")]
		public Font Font
		{
			get { return _toolTip.Font; }
			set { _toolTip.Font = value; }
		}
		/// <summary>
		/// Indicates whether the Font property should be persisted.
		/// </summary>
		protected bool ShouldSerializeFont()
		{
			// Font.Equals compares the fonts' attributes rather than identity, so a separate but
			// equivalent Font instance still counts as the default.
			return _defaultFont.Equals(Font) == false;
		}
		/// <summary>
		/// Resets the Font property to its default value.
		/// </summary>
		protected void ResetFont()
		{
			Font = _defaultFont;
		}

		/// <summary>
		/// Indicates whether the tooltip window should display a shadow.
		/// </summary>
		[C1Description("ToolTipSettings.Shadow", "Indicates whether the tooltip window should display a shadow.")]
		[C1Category("Appearance")]
		public bool Shadow
		{
			get { return _toolTip.Shadow; }
			set
            {
				_toolTip.Shadow = value;
				// As with the gradient, any assignment sets the flag, and ResetShadow is the only
				// way back to following DefaultShadow.
				_serializeShadow = true;
            }
		}
		/// <summary>
		/// Indicates whether the Shadow property should be persisted.
		/// </summary>
		protected bool ShouldSerializeShadow()
		{
			return _serializeShadow;
		}
		/// <summary>
		/// Resets the Shadow property to its default value.
		/// </summary>
		protected void ResetShadow()
		{
			_toolTip.Shadow = _defaultShadow;
			_serializeShadow = false;
		}

		/// <summary>
		/// Indicates whether the tooltip window should display a solid border.
		/// </summary>
		[C1Description("ToolTipSettings.Border", "Indicates whether the tooltip window should display a solid border.")]
		[C1Category("Appearance")]
		public bool Border
		{
			get { return _toolTip.Border; }
			set
            {
				_toolTip.Border = value;
				_serializeBorder = true;
            }
		}
		/// <summary>
		/// Indicates whether the Border property should be persisted.
		/// </summary>
		protected bool ShouldSerializeBorder()
		{
			return _serializeBorder;
		}
		/// <summary>
		/// Resets the Border property to its default value.
		/// </summary>
		protected void ResetBorder()
		{
			_toolTip.Border = _defaultBorder;
			_serializeBorder = false;
		}

		/// <summary>
		/// The color of the border drawn around the tooltip when the Border property is set to true.
		/// </summary>
		[C1Description("ToolTipSettings.BorderColor", "The color of the border drawn around the tooltip when the Border property is set to true.")]
		[C1Category("Appearance")]
		public Color BorderColor
		{
			get { return _toolTip.BorderColor; }
			set { _toolTip.BorderColor = value; }
		}
		/// <summary>
		/// Indicates whether the BorderColor property should be persisted.
		/// </summary>
		protected bool ShouldSerializeBorderColor()
		{
			// This check compares values, like BackColor and ForeColor, so setting BorderColor
			// equal to the default makes it count as unset again.
			return BorderColor != _defaultBorderColor;
		}
		/// <summary>
		/// Resets the BorderColor property to its default value.
		/// </summary>
		protected void ResetBorderColor()
		{
			BorderColor = _defaultBorderColor;
		}

		/// <summary>
		/// The background image displayed in tooltip window.
		/// </summary>
		[C1Description("ToolTipSettings.BackgroundImage", "The background image displayed in tooltip window.")]
		[C1Category("Appearance")]
		[DefaultValue(null)]
		public Image BackgroundImage
		{
			get { return _toolTip.BackgroundImage; }
			set { _toolTip.BackgroundImage = value; }
		}

		/// <summary>
		/// The background image layout as defined in the InputImageLayout enumeration.
		/// </summary>
		[C1Description("ToolTipSettings.BackgroundImageLayout", "The background image layout as defined in the InputImageLayout enumeration.")]
		[C1Category("Appearance")]
		[DefaultValue(InputImageLayout.TileStretch)]
		public InputImageLayout BackgroundImageLayout
		{
			// Converted by underlying value between InputImageLayout and ImageLayout, so the
			// members must share the same numbers.
			get { return (InputImageLayout)_toolTip.BackgroundImageLayout; }
			set { _toolTip.BackgroundImageLayout = (ImageLayout)value; }
		}

		/// <summary>
		/// Indicates whether the tooltip is shown in a balloon shape.
		/// </summary>
		[C1Description("ToolTipSettings.IsBalloon", "Indicates whether the tooltip is shown in a balloon shape.")]
		[C1Category("Appearance")]
		[DefaultValue(false)]
		public bool IsBalloon
		{
			get { return _toolTip.IsBalloon; }
			set { _toolTip.IsBalloon = value; }
		}

		/// <summary>
		/// Indicates whether the tooltip window has rounded corners.
		/// </summary>
		[C1Description("ToolTipSettings.RoundedCorners", "Indicates whether the tooltip window has rounded corners.")]
		[C1Category("Appearance")]
		public bool RoundedCorners
		{
			get { return _toolTip.RoundedCorners; }
			set
            {
				_toolTip.RoundedCorners = value;
				_serializeRoundedCorners = true;
            }
		}
		/// <summary>
		/// Indicates whether the RoundedCorners property should be persisted.
		/// </summary>
		protected bool ShouldSerializeRoundedCorners()
		{
			return _serializeRoundedCorners;
		}
		/// <summary>
		/// Resets the RoundedCorners property to its default value.
		/// </summary>
		protected void ResetRoundedCorners()
		{
			_toolTip.RoundedCorners = _defaultRoundedCorners;
			_serializeRoundedCorners = false;
		}

		/// <summary>
		/// Indicates whether ampersands in the text should be hidden.
		/// </summary>
		[C1Description("ToolTipSettings.StripAmpersands", "Indicates whether ampersands in the text should be hidden.")]
		[C1Category("Appearance")]
		[DefaultValue(false)]
		public bool StripAmpersands
		{
			get { return _toolTip.StripAmpersands; }
			set { _toolTip.StripAmpersands = value; }
		}

		/// <summary>
		/// Indicates whether a fade effect should be used when displaying the tooltip.
		/// </summary>
		[C1Description("ToolTipSettings.UseFading", "Indicates whether a fade effect should be used when displaying the tooltip.")]
		[C1Category("Appearance")]
		public bool UseFading
		{
			get { return _toolTip.UseFading; }
			set
            {
				_toolTip.UseFading = value;
				_serializeUseFading = true;
            }
		}
		/// <summary>
		/// Indicates whether the UseFading property should be persisted.
		/// </summary>
		protected bool ShouldSerializeUseFading()
		{
			return _serializeUseFading;
		}
		/// <summary>
		/// Resets the UseFading property to its default value.
		/// </summary>
		protected void ResetUseFading()
		{
			_toolTip.UseFading = _defaultUseFading;
			_serializeUseFading = false;
		}

		/// <summary>
		/// Gets or sets the opacity of the tooltips.
		/// </summary>
		[C1Description("ToolTipSettings.Opacity", "Gets or sets the opacity of the tooltips.")]
		[C1Category("Behavior")]
		[TypeConverter(typeof(System.Windows.Forms.OpacityConverter))]
		[DefaultValue(1.0)]
		public double Opacity
		{
			// The value is forwarded without a range check. The OpacityConverter attribute only
			// makes the designer show and parse it as a percentage.
			get { return _toolTip.Opacity; }
			set { _toolTip.Opacity = value; }
		}

		/// <summary>
		/// Specifies whether the tooltip is visible to the mouse.
		/// </summary>
		[C1Description("ToolTipSettings.HitTestVisible", "Specifies whether the tooltip is visible to the mouse.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool HitTestVisible
		{
			get { return _toolTip.HitTestVisible; }
			set { _toolTip.HitTestVisible = value; }
		}

		/// <summary>
		/// The maximum width of the tooltips.
		/// </summary>
		[C1Description("ToolTipSettings.MaximumWidth", "The maximum width of the tooltips.")]
		[C1Category("Behavior")]
		[DefaultValue(0)]
		public int MaximumWidth
		{
			get { return _toolTip.MaximumWidth; }
			set { _toolTip.MaximumWidth = value; }
		}

		/// <summary>
		/// Collection of images that may be shown in the tooltips.
		/// </summary>
		[C1Description("ToolTipSettings.Images", "Collection of images that may be shown in the tooltips.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ImageCollection Images
		{
			// There is only a getter: callers change the tooltip's collection in place. Content
			// serialization visibility makes the designer write the collection's entries rather
			// than assign a new collection.
			get { return _toolTip.Images; }
		}
		/// <summary>
		/// Indicates whether the Images property should be persisted.
		/// </summary>
		protected bool ShouldSerializeImages()
		{
			return Images.Count > 0;
		}
		#endregion public interface.
		//================================================================================
	}

	//--------------------------------------------------------------------------------
	// helper class for the ambient properties
	internal class AmbientProperty<T>
	{
		/// <summary>
		/// This must match the name of a public property on ancestor controls, and the suffix of
		/// their ShouldSerialize and OnAmbientChanged methods.
		/// </summary>
		private string _propertyName;
		private T _value;
		private T _defaultValue;
		private Control _owner;
		/// <summary>
		/// True from SetValue until ResetValue. While it is false, GetValue ignores the stored
		/// value and looks up the parent chain on every call.
		/// </summary>
		private bool _setByUser;
		/// <summary>
		/// NonPublic is included so that protected or private ShouldSerialize and OnAmbientChanged
		/// methods are found, such as the protected ShouldSerialize pattern in ToolTipSettings.
		/// </summary>
		private const BindingFlags _bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Initializes a new instance of the AmbientProperty class using the
		/// specified owner and property name.
		/// </summary>
		public AmbientProperty(Control owner, string propertyName, T defaultValue)
		{
			_propertyName = propertyName;
			_value = _defaultValue = defaultValue;
			_owner = owner;
			// Re-parenting can change the inherited value, so the owner and its descendants are
			// notified whenever the owner's parent changes.
			_owner.ParentChanged += new EventHandler(owner_ParentChanged);
		}

		/// <summary>
		/// Sets the value of the AmbientProperty to the specified value.
		/// </summary>
		public void SetValue(T value)
		{
			// Only descendants are notified here, not the owner itself.
			_setByUser = true;
			_value = value;

			// notify children of this ambient change.
			NotifyChildrenOfAmbientChange(_owner, _propertyName);
		}

		/// <summary>
		/// Returns the current value of the AmbientProperty, even if this value
		/// is defined explicitly by the user or if it is the inherited from the parent.
		/// </summary>
		public T GetValue()
		{
			// Nothing is cached: each call walks the parent chain, so an inherited value always
			// reflects the current ancestors.
			if (!_setByUser) return GetAmbientValue(_owner, _propertyName, _defaultValue);
			return _value;
		}

		public bool ShouldSerializeValue()
		{
			return _setByUser;
		}

		public void ResetValue()
		{
			// From here on, GetValue resolves the value from the ancestors again.
			_setByUser = false;
			_value = GetAmbientValue(_owner, _propertyName, _defaultValue);
		}

		private void owner_ParentChanged(object sender, EventArgs e)
		{
			// The owner itself is checked here, unlike in SetValue, because its inherited value
			// may have changed with the new parent.
			NotifyControlOfAmbientChange(_owner, _propertyName);
		}

		/// <summary>
		/// Notifies the children of Control ctl of a change in its ambient property
		/// propertyName.
		/// </summary>
		private static void NotifyChildrenOfAmbientChange(Control ctl, string propertyName)
		{
			// The recursion depth equals the depth of the control tree below ctl.
			foreach (Control child in ctl.Controls) NotifyControlOfAmbientChange(child, propertyName);
		}

		/// <summary>
		/// If the Control has a non-null value for strPropName, and if it doesn't have
		/// a user-specified value, then notify the control object that the ambient
		/// property has changed, and notify all of its children recursively
		/// of the change to the ambient.
		/// </summary>
		private static void NotifyControlOfAmbientChange(Control ctl, string propertyName)
		{
			Type ctlType = ctl.GetType();
			// GetProperty without binding flags finds only public properties, so a control
			// exposing the name only non-publicly is treated as not having it.
			if (ctlType.GetProperty(propertyName) == null)
			{
				// no ambient property found on this particular control, propagate event
				// notification to its children instead
				NotifyChildrenOfAmbientChange(ctl, propertyName);
			}
			else
			{
				// control has an ambient, now notify it and its children of change, if they
				// are not user-defined.
				MethodInfo shouldSerializeStub = ctlType.GetMethod("ShouldSerialize" + propertyName, _bindingFlags);
				// The ShouldSerialize method must return bool and take no parameters, because it
				// is invoked with no arguments. If none matches, this control is not notified, but
				// its children still are.
				if (shouldSerializeStub != null && shouldSerializeStub.ReturnType == typeof(bool))
				{
					bool shouldSerialize = (bool)shouldSerializeStub.Invoke(ctl, null);
					if (!shouldSerialize)
					{
						// we call a stub to notify the object that this
						// value has changed. this is preferred over exposing explicit event because
						// it doesn't require code in the host class
						MethodInfo notifyStub = ctlType.GetMethod("OnAmbientChanged" + propertyName, _bindingFlags);
						if (notifyStub != null) notifyStub.Invoke(ctl, null);
					}
				}
				// Regardless of whether the ctl's prop was user-defined or not, we
				// propagate event notification recursively because ctl's children might
				// be user-defined.
				NotifyChildrenOfAmbientChange(ctl, propertyName);
			}
		}

		/// <summary>
		/// Walks up the parent chain looking for the specified ambient property, returning
		/// the first value obtained, or the default value if no ambient property was found.
		/// </summary>
		private static T GetAmbientValue(Control ctl, string propertyName, T defaultValue)
		{
			// The search starts at the parent, so the owner's own property never supplies its
			// ambient value. The first ancestor whose value converts to T wins, and an ancestor
			// whose value does not convert is skipped.
			ctl = ctl.Parent;
			while (ctl != null)
			{
				Type t = ctl.GetType();
				PropertyInfo pInfo = t.GetProperty(propertyName);
				if (pInfo != null)
				{
					T value;
					if (TryCastFrom(pInfo.GetValue(ctl, null), defaultValue, out value))
					{
						return value;
					}
				}
				ctl = ctl.Parent;
			}
			return defaultValue;
		}

		private static bool TryCastFrom(object value, T defaultValue, out T tValue)
		{
			tValue = defaultValue;
			// One enum converts to another by member name, so an ancestor's enum of a different
			// type maps whenever T has a member with the same name. Example: a value named Blue
			// maps to T's Blue, while a combined flags value such as "A, B" matches no single name
			// and fails.
			if (value != null && value.GetType().IsEnum && typeof(T).IsEnum)
			{
				string sValue = value.ToString();
				string[] names = Enum.GetNames(typeof(T));
				foreach (string name in names)
				{
					if (sValue == name)
					{
						tValue = (T)Enum.Parse(typeof(T), sValue);
						return true;
					}
				}
				return false;
			}

			try
			{
				// A direct cast with unboxing: a boxed long does not cast to int, so it fails. A
				// null value succeeds for a reference-type T. For a value-type T it throws, and
				// the catch turns that into false.
				tValue = (T)value;
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
