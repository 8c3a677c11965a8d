/*
 * Exposes a ribbon's tooltip options as a designer-editable object whose public properties read
 * and write straight through to a wrapped super-tooltip, so the tooltip itself holds the current
 * values. Internal Default* properties hold fallback values supplied by the owner, and a new
 * default reaches the tooltip only while the matching public property has not been overridden.
 * Overrides are detected in two ways: flags set by the setters for the gradient, border, shadow,
 * rounded corners and fading, and comparison with the stored default for the colors and font. Load
 * and Save move the settings to and from a toolTipSettings XML element. Save writes attributes
 * only when they differ from their defaults, and Load resets anything the element lacks. Both
 * handle the delays first, because other defaults derive from AutomaticDelay.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Globalization;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using System.Resources;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents the tooltip settings of a <see cref="C1Ribbon"/>. 
	/// <para>
	/// The <see cref="ToolTipSettings"/> class also extends the tooltip related settings of the <see cref="C1.Win.C1SuperTooltip.C1SuperToolTip">C1SuperToolTip</see> component. 
	/// Please see <see cref="C1.Win.C1SuperTooltip.C1SuperTooltip">C1SuperTooltip</see> component help 
	/// for the full reference of available tooltip settings.
	/// </para>
	/// </summary>
	[TypeConverter(typeof(GenericExpandableConverter))]
	public class ToolTipSettings
	{
		/// <summary>
		/// The wrapped tooltip. Every public property gets and sets its value here, so this object
		/// keeps no copies of the current settings apart from the defaults and override flags
		/// below.
		/// </summary>
		private C1SuperTooltip.C1SuperTooltipBase _toolTip;
		/// <summary>
		/// Fallback font given by the owner; Font counts as overridden whenever the tooltip font is
		/// not equal to it.
		/// </summary>
		private Font _defaultFont;
		/// <summary>
		/// Fallback values used by the Reset methods and pushed into the tooltip by the Default*
		/// setters; where a ResetDefault* method exists, the starting value here matches what it
		/// restores.
		/// </summary>
		private ToolTipGradient _defaultGradient = ToolTipGradient.Blue;
		private Color _defaultBorderColor = Color.Gray;
		private Color _defaultForeColor = SystemColors.InfoText;
		private Color _defaultBackColor = SystemColors.Info;
		private bool _defaultBorder = true;
		private bool _defaultShadow = true;
		private bool _defaultRoundedCorners = true;
		private bool _defaultUseFading = true;
		/// <summary>
		/// Override flags: each is set to true by its public setter and cleared only by its Reset
		/// method, so assigning a value equal to the default still counts as an override and is
		/// saved.
		/// </summary>
		private bool _serializeGradient = false;
		private bool _serializeBorder = false;
		private bool _serializeShadow = false;
		private bool _serializeRoundedCorners = false;
		private bool _serializeUseFading = false;

		/// <summary>
		/// Pushes the built-in delays and the default border color, gradient and font into the
		/// given tooltip, so those properties start out as they would after a reset. The tooltip is
		/// dereferenced at once and must not be null.
		/// </summary>
		internal ToolTipSettings(C1SuperTooltip.C1SuperTooltipBase toolTip, Font defaultFont)
		{
			_toolTip = toolTip;
			_defaultFont = defaultFont;
			// 900 and 1000000 match the fallbacks the AutomaticDelay and AutoPopDelay setters use
			// for negative input and the defaults used by Load and Save.
			_toolTip.AutomaticDelay = 900;
			_toolTip.AutoPopDelay = 1000000;
			_toolTip.BorderColor = _defaultBorderColor;
			_toolTip.BackgroundGradient = (C1SuperTooltip.BackgroundGradient)_defaultGradient;
			_toolTip.Font = defaultFont;
		}


		/// <summary>
		/// Replaces the settings from the element's attributes and its images child; a missing
		/// attribute falls back to a default or a Reset method rather than keeping the current
		/// value. Malformed numbers, booleans or enumeration names make int.Parse, bool.Parse or
		/// Enum.Parse throw, and properties assigned before that point stay changed.
		/// </summary>
		internal void Load(XmlNode node)
		{
			Active = XmlUtil.Read(node, "active", true);
            // AutomaticDelay must be assigned before AutoPopDelay, because its setter resets
            // AutoPopDelay to 1000000 and would otherwise discard the loaded value.
            AutomaticDelay = XmlUtil.Read(node, "automaticDelay", 900);
            AutoPopDelay = XmlUtil.Read(node, "autoPopDelay", 1000000);
			ShowAlways = XmlUtil.Read(node, "showAlways", false);

			// since here using default values for optional attributes might cause a clash with 
			// the AutomaticDelay and AutoPopDelay settings, so load those attributes first.
            string ns = XmlUtil.Read(node, "initialDelay", string.Empty);
            // A missing or empty attribute resets the delay from the AutomaticDelay just loaded,
            // e.g. an automatic delay of 900 gives an initial delay of 900.
            if (ns.Length > 0)
            {
                InitialDelay = int.Parse(ns);
            }
            else
            {
                this.ResetInitialDelay();
            }

            // A missing reshow delay resets to AutomaticDelay / 5 with integer division, e.g. 900
            // gives 180 and 903 also gives 180.
            ns = XmlUtil.Read(node, "reshowDelay", string.Empty);
            if (ns.Length > 0)
            {
                ReshowDelay = int.Parse(ns);
            }
            else
            {
                this.ResetReshowDelay();
            }

            ns = XmlUtil.Read(node, "backgroundGradient", string.Empty);
            if (ns.Length > 0)
            {
                // Enum.Parse matches the member name that Save wrote with ToString; resetting
                // instead clears the override flag so later DefaultGradient changes show through.
                BackgroundGradient = (ToolTipGradient)Enum.Parse(typeof(ToolTipGradient), ns);
            }
            else
            {
                this.ResetBackgroundGradient();
            }

            // The current format stores the ARGB value as eight hex digits. int.Parse with
            // AllowHexSpecifier reads values above 7FFFFFFF as negative ints, e.g. FF808080
            // becomes -8355712, which is the ToArgb value Save started from.
            ns = XmlUtil.Read(node, "backColor0x", string.Empty);
            if (ns.Length > 0)
            {
                BackColor = RibbonColorPalette.ColorFromArgb(int.Parse(ns, NumberStyles.AllowHexSpecifier));
            }
            else
            {
                // try loading the old value
                ns = XmlUtil.Read(node, "backColor", string.Empty);
                // The older attribute holds the ARGB value as a signed decimal integer.
                if (ns.Length > 0)
                {
                    BackColor = RibbonColorPalette.ColorFromArgb(int.Parse(ns));
                }
                else
                {
                    // With neither attribute present the color returns to the owner's default, so
                    // ShouldSerializeBackColor then reports no override.
                    this.ResetBackColor();
                }
            }

            // Same two-format lookup as the back color, but the ForeColor setter accepts any
            // alpha, unlike BackColor.
            ns = XmlUtil.Read(node, "foreColor0x", string.Empty);
            if (ns.Length > 0)
            {
                ForeColor = RibbonColorPalette.ColorFromArgb(int.Parse(ns, NumberStyles.AllowHexSpecifier));
            }
            else
            {
                // try loading the old value
                ns = XmlUtil.Read(node, "foreColor", string.Empty);
                if (ns.Length > 0)
                {
                    ForeColor = RibbonColorPalette.ColorFromArgb(int.Parse(ns));
                }
                else
                {
                    this.ResetForeColor();
                }
            }

            ns = XmlUtil.Read(node, "font", string.Empty);
            if (ns.Length > 0)
            {
                // Uses the Font type converter with the invariant culture, matching Save, so
                // fractional sizes round-trip regardless of the machine's culture.
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, ns);
            }
            else
            {
                this.ResetFont();
            }

            // Presence is checked directly so that an explicit value, even one equal to the
            // default, goes through the setter and sets the override flag; bool.Parse accepts the
            // True and False that Save writes, in any letter case.
            XmlAttribute attr = node.Attributes["shadow"];
            if (attr != null)
            {
                Shadow = bool.Parse(attr.Value);
            }
            else
            {
                this.ResetShadow();
            }

            attr = node.Attributes["border"];
            if (attr != null)
            {
                Border = bool.Parse(attr.Value);
            }
            else
            {
                this.ResetBorder();
            }

            // Same hex-then-decimal lookup as the back color.
            ns = XmlUtil.Read(node, "borderColor0x", string.Empty);
            if (ns.Length > 0)
            {
                BorderColor = RibbonColorPalette.ColorFromArgb(int.Parse(ns, NumberStyles.AllowHexSpecifier));
            }
            else
            {
                // try loading the old value
                ns = XmlUtil.Read(node, "borderColor", string.Empty);
                if (ns.Length > 0)
                {
                    BorderColor = RibbonColorPalette.ColorFromArgb(int.Parse(ns));
                }
                else
                {
                    this.ResetBorderColor();
                }
            }
            // Assigned whatever ReadImage returns with no presence check, so the previous
            // background image is always replaced.
            BackgroundImage = XmlUtil.ReadImage(node, "backgroundImage");

            ns = XmlUtil.Read(node, "backgroundImageLayout", string.Empty);
            if (ns.Length > 0)
            {
                BackgroundImageLayout = (BackgroundImageLayout)Enum.Parse(typeof(BackgroundImageLayout), ns);
            }
            else
            {
                // TileStretch is the declared DefaultValue and the one value Save leaves out.
                BackgroundImageLayout = BackgroundImageLayout.TileStretch;
            }

            IsBalloon = XmlUtil.Read(node, "isBalloon", false);

            // Same presence rule as shadow and border, so an explicit value keeps its override
            // flag.
            attr = node.Attributes["roundedCorners"];
            if (attr != null)
            {
                RoundedCorners = bool.Parse(attr.Value);
            }
            else
            {
                this.ResetRoundedCorners();
            }

            StripAmpersands = XmlUtil.Read(node, "stripAmpersands", false);

            attr = node.Attributes["useFading"];
            if (attr != null)
            {
                UseFading = bool.Parse(attr.Value);
            }
            else
            {
                this.ResetUseFading();
            }

            // These three pass through without validation, so the XML value reaches the tooltip as
            // written.
            Opacity = XmlUtil.Read(node, "opacity", 1.0);
            HitTestVisible = XmlUtil.Read(node, "hitTestVisible", false);
            MaximumWidth = XmlUtil.Read(node, "maximumWidth", 0);

            // Existing images are cleared first so the collection matches the element; an element
            // with no images child leaves the collection empty.
            Images.Clear();
            // node is reassigned to the images child here, so any further attribute reading must
            // stay above this line.
            node = node.SelectSingleNode("images");
            if (node != null)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    // Non-element children such as comments are skipped, and entries lacking a key
                    // or an image are dropped, matching the filter in Save.
                    if (childNode.NodeType == XmlNodeType.Element)
                    {
                        C1SuperTooltip.ImageEntry e = new C1SuperTooltip.ImageEntry();
                        e.Key = XmlUtil.Read(childNode, "key", string.Empty);
                        e.Image = XmlUtil.ReadImage(childNode, "image");
                        if (e.Key.Length > 0 && e.Image != null)
                            Images.Add(e);
                    }
                }
            }

		}

		/// <summary>
		/// Writes one toolTipSettings element at the writer's current position, holding attributes
		/// that differ from their defaults and, when the collection has entries, an images child;
		/// the caller owns the writer and any surrounding elements.
		/// </summary>
		internal void Save(XmlWriter writer)
		{
			writer.WriteStartElement("toolTipSettings");

            XmlUtil.Write(writer, "active", Active, true);
            // The default arguments here are the same values Load passes to XmlUtil.Read, so a
            // change on one side needs the same change on the other.
            XmlUtil.Write(writer, "automaticDelay", AutomaticDelay, 900);
            XmlUtil.Write(writer, "autoPopDelay", AutoPopDelay, 1000000);
            XmlUtil.Write(writer, "showAlways", ShowAlways, false);

			// since here using default values for optional attributes might cause a clash with 
			// the AutomaticDelay and AutoPopDelay settings, so write those attributes first.
            if (this.ShouldSerializeInitialDelay())
                writer.WriteAttributeString("initialDelay", InitialDelay.ToString());
            // The Load side resets a missing reshowDelay to AutomaticDelay / 5, the same value
            // this check compares against.
            if (this.ShouldSerializeReshowDelay())
                writer.WriteAttributeString("reshowDelay", ReshowDelay.ToString());
            if (this.ShouldSerializeBackgroundGradient())
                writer.WriteAttributeString("backgroundGradient", BackgroundGradient.ToString());
            // X8 always yields eight hex digits including alpha, e.g. Color.Gray becomes FF808080;
            // the older decimal backColor attribute is only read, never written.
            if (this.ShouldSerializeBackColor())
                writer.WriteAttributeString("backColor0x", BackColor.ToArgb().ToString("X8"));
            if (this.ShouldSerializeForeColor())
                writer.WriteAttributeString("foreColor0x", ForeColor.ToArgb().ToString("X8"));
            // Invariant culture keeps the string readable by Load on any machine.
            if (this.ShouldSerializeFont())
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                string s = converter.ConvertToString(null, CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", s);
            }
            // The flag-based checks write these whenever they were set explicitly, even when the
            // value equals the current default.
            if (this.ShouldSerializeShadow())
                writer.WriteAttributeString("shadow", Shadow.ToString());
            if (this.ShouldSerializeBorder())
                writer.WriteAttributeString("border", Border.ToString());
            if (this.ShouldSerializeBorderColor())
                writer.WriteAttributeString("borderColor0x", BorderColor.ToArgb().ToString("X8"));
            // A null image writes nothing, and Load then assigns whatever ReadImage returns for
            // the absent attribute.
            if (this.BackgroundImage != null)
                XmlUtil.WriteImage(writer, "backgroundImage", BackgroundImage);
            if (this.BackgroundImageLayout != BackgroundImageLayout.TileStretch)
                writer.WriteAttributeString("backgroundImageLayout", this.BackgroundImageLayout.ToString());
            XmlUtil.Write(writer, "isBalloon", IsBalloon, false);
            if (this.ShouldSerializeRoundedCorners())
                writer.WriteAttributeString("roundedCorners", RoundedCorners.ToString());
            XmlUtil.Write(writer, "stripAmpersands", StripAmpersands, false);
            if (this.ShouldSerializeUseFading())
                writer.WriteAttributeString("useFading", UseFading.ToString());

            XmlUtil.Write(writer, "opacity", Opacity, 1.0);
            XmlUtil.Write(writer, "hitTestVisible", HitTestVisible, false);
            XmlUtil.Write(writer, "maximumWidth", MaximumWidth, 0);

            // The images element is written whenever the collection has entries, even if the
            // filter below skips them all; Load reads such an empty element back as an empty
            // collection.
            if (Images.Count > 0)
            {
                writer.WriteStartElement("images");
                foreach (C1SuperTooltip.ImageEntry e in Images)
                {
                    // do not attempt to serialize entries with empty keys and/or null images
                    if (!string.IsNullOrEmpty(e.Key) && e.Image!=null)
                    {
                        writer.WriteStartElement("imageEntry");
                        writer.WriteAttributeString("key", e.Key);
                        XmlUtil.WriteImage(writer, "image", e.Image);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }


			// Closes toolTipSettings after the images child, pairing with the WriteStartElement at
			// the top.
			writer.WriteEndElement();
		}



		/// <summary>
		/// The check runs before _defaultFont is replaced, so it compares the tooltip font with the
		/// old default: if they match, the font was not overridden and the tooltip follows the new
		/// default; otherwise the custom font stays. Swapping the two steps would compare against
		/// the new default and could skip the update.
		/// </summary>
		internal Font DefaultFont
		{
			get { return _defaultFont; }
			set 
			{ 
				if (!ShouldSerializeFont())
					_toolTip.Font = value;
				_defaultFont = value; 
			}
		}

		/// <summary>
		/// Unlike the color and font defaults, the gradient uses its flag, so a value assigned
		/// through BackgroundGradient is kept even if it equals the old default.
		/// </summary>
		internal ToolTipGradient DefaultGradient
		{
			get { return _defaultGradient; }
			set 
			{ 
				if (!_serializeGradient)
					_toolTip.BackgroundGradient = (C1SuperTooltip.BackgroundGradient)value;
				_defaultGradient = value; 
			}
		}

		/// <summary>
		/// Same old-default comparison as DefaultFont: the tooltip back color follows only while it
		/// still equals the previous default.
		/// </summary>
		internal Color DefaultBackColor
		{
			get { return _defaultBackColor; }
			set 
			{ 
				if (!ShouldSerializeBackColor())
					_toolTip.BackColor = value;
				_defaultBackColor = value; 
			}
		}

		/// <summary>
		/// Restores the built-in back color default, which reaches the tooltip only when BackColor
		/// has not been overridden.
		/// </summary>
		internal void ResetDefaultBackColor()
		{
			this.DefaultBackColor = SystemColors.Info;
		}

		/// <summary>
		/// Same old-default comparison as the back color.
		/// </summary>
		internal Color DefaultForeColor
		{
			get { return _defaultForeColor; }
			set 
			{ 
				if (!ShouldSerializeForeColor())
					_toolTip.ForeColor = value;
				_defaultForeColor = value; 
			}
		}

		internal void ResetDefaultForeColor()
		{
			this.DefaultForeColor = SystemColors.InfoText;
		}

		/// <summary>
		/// Same old-default comparison as the back color.
		/// </summary>
		internal Color DefaultBorderColor
		{
			get { return _defaultBorderColor; }
			set 
			{ 
				if (!ShouldSerializeBorderColor())
					_toolTip.BorderColor = value;
				_defaultBorderColor = value; 
			}
		}

		internal void ResetDefaultBorderColor()
		{
			this.DefaultBorderColor = Color.Gray;
		}

		/// <summary>
		/// Border, shadow, rounded corners and fading defaults all follow this shape: the new
		/// default is pushed to the tooltip only while no explicit value was set.
		/// </summary>
		internal bool DefaultBorder
		{
			get { return _defaultBorder; }
			set 
			{ 
				if (!_serializeBorder)
					_toolTip.Border = value;
				_defaultBorder = value; 
			}
		}

		/// <summary>
		/// Each ResetDefault* method restores the same built-in value its field starts with.
		/// </summary>
		internal void ResetDefaultBorder()
		{
			this.DefaultBorder = true;
		}

		internal bool DefaultShadow
		{
			get { return _defaultShadow; }
			set 
			{ 
				if (!_serializeShadow)
					_toolTip.Shadow = value;
				_defaultShadow = value; 
			}
		}

		internal void ResetDefaultShadow()
		{
			this.DefaultShadow = true;
		}

		internal bool DefaultRoundedCorners
		{
			get { return _defaultRoundedCorners; }
			set 
			{ 
				if (!_serializeRoundedCorners)
					_toolTip.RoundedCorners = value;
				_defaultRoundedCorners = value; 
			}
		}

		internal void ResetDefaultRoundedCorners()
		{
			this.DefaultRoundedCorners = true;
		}

		internal bool DefaultUseFading
		{
			get { return _defaultUseFading; }
			set 
			{ 
				if (!_serializeUseFading)
					_toolTip.UseFading = value;
				_defaultUseFading = value; 
			}
		}

		internal void ResetDefaultUseFading()
		{
			this.DefaultUseFading = true;
		}



		/// <summary>
		/// Gets or sets a value indicating whether the tooltip is currently active.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.Active", "Gets or sets a value indicating whether the tooltip is currently active.")]
		[DefaultValue(true)]
		public bool Active
		{
			get
			{
				return _toolTip.Active;
			}
			set
			{
				_toolTip.Active = value;
			}
		}


		/// <summary>
		/// The automatic delay for the rich tooltip.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.AutomaticDelay", "The automatic delay for the rich tooltip.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(900)]
		public int AutomaticDelay
		{
			get
			{
				return _toolTip.AutomaticDelay;
			}
			// Negative input falls back to 900. AutoPopDelay is then set to -1, which its setter
			// turns into 1000000, so any custom AutoPopDelay is lost and must be set after this
			// property, as Load does. InitialDelay and ReshowDelay are not touched here, yet their
			// serialization defaults derive from this value, so changing it can make them count as
			// overridden.
			set
			{
				if (value < 0)
					value = 900; // default
				_toolTip.AutomaticDelay = value;
                this.AutoPopDelay = -1;
			}
		}


		/// <summary>
		/// The period of time (in milliseconds) the tooltip remains visible if the mouse pointer is stationary within a control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.AutoPopDelay", "The period of time (in milliseconds) the tooltip remains visible if the mouse pointer is stationary within a control.")]
		[DefaultValue(1000000)]
		public int AutoPopDelay
		{
			get
			{
				return _toolTip.AutoPopDelay;
			}
			// Negative values, including the -1 sent by the AutomaticDelay setter, become 1000000;
			// zero and positive values pass through.
			set
			{
				if (value < 0)
					value = 1000000; // default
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
			get
			{
				return _toolTip.ShowAlways;
			}
			set
			{
				_toolTip.ShowAlways = value;
			}
		}

		/// <summary>
		/// The time that passes before the tooltip appears.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.InitialDelay", "The time that passes before the tooltip appears.")]
		public int InitialDelay
		{
			get
			{
				return _toolTip.InitialDelay;
			}
			// No DefaultValue attribute is declared because the default depends on AutomaticDelay;
			// ShouldSerializeInitialDelay and ResetInitialDelay carry it instead. Negative input
			// resets to AutomaticDelay.
			set
			{
				if (value >= 0)
					_toolTip.InitialDelay = value;
				else
					ResetInitialDelay();
			}
		}

        /// <summary>
        /// True when the initial delay differs from AutomaticDelay, e.g. 500 against 900 gives
        /// true, so Save writes initialDelay="500".
        /// </summary>
        protected bool ShouldSerializeInitialDelay()
		{
			return InitialDelay != AutomaticDelay;
		}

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
			get
			{
				return _toolTip.ReshowDelay;
			}
			// Negative input resets to the derived default rather than being stored.
			set
			{
				if (value >= 0)
					_toolTip.ReshowDelay = value;
				else
					ResetReshowDelay();
			}
		}

        protected bool ShouldSerializeReshowDelay()
		{
			// Integer division: with AutomaticDelay 900 the default reshow delay is 180, so only
			// values other than 180 are saved.
			return ReshowDelay != AutomaticDelay / 5;
		}

        protected void ResetReshowDelay()
		{
			ReshowDelay = AutomaticDelay / 5;
		}



		/// <summary>
		/// Specifies a background gradient for the tooltips.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.BackgroundGradient", "Specifies a background gradient for the tooltips.")]
		public ToolTipGradient BackgroundGradient
		{
			get
			{
				return (ToolTipGradient)_toolTip.BackgroundGradient;
			}
			set
			{
					// The cast maps by underlying value between the two gradient enumerations; the
					// flag then marks an override, so even a value equal to the default is saved.
					_toolTip.BackgroundGradient = (C1SuperTooltip.BackgroundGradient)value; 
					_serializeGradient = true;
			}
		}

        protected bool ShouldSerializeBackgroundGradient()
		{
			return _serializeGradient;
		}

        /// <summary>
        /// Restores the owner's default gradient and clears the flag so later DefaultGradient
        /// changes apply again.
        /// </summary>
        protected void ResetBackgroundGradient()
		{
			_toolTip.BackgroundGradient = (C1SuperTooltip.BackgroundGradient)_defaultGradient;
			_serializeGradient = false;
		}


		/// <summary>
		/// The background color of the tooltip window.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.BackColor", "The background color of the tooltip window.")]
		public Color BackColor
		{
			get
			{
				return _toolTip.BackColor;
			}
			set
			{
				// Partly or fully transparent colors, alpha below 255, are replaced by the owner's
				// default back color, e.g. Color.Transparent becomes SystemColors.Info while that
				// is the default.
				if (value.A < 255) value = _defaultBackColor;
				_toolTip.BackColor = value; 
			}
		}
        /// <summary>
        /// Color.Equals also compares whether a color is named, so a named color and a color built
        /// from the same ARGB value are not equal here.
        /// </summary>
        protected bool ShouldSerializeBackColor()
		{
			return !BackColor.Equals(_defaultBackColor);
		}
        protected void ResetBackColor()
		{
			this.BackColor = _defaultBackColor;
		}


		/// <summary>
		/// The foreground color of the tooltip window.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.ForeColor", "The foreground color of the tooltip window.")]
		public Color ForeColor
		{
			get
			{
				return _toolTip.ForeColor;
			}
			set
			{
				_toolTip.ForeColor = value; 
			}
		}
        protected bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(_defaultForeColor);
		}
        protected void ResetForeColor()
		{
			this.ForeColor = _defaultForeColor;
		}


		/// <summary>
		/// The default font used to display the tooltip.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.Font", "The default font used to display the tooltip.")]
		public Font Font
		{
			get
			{
				return _toolTip.Font;
			}
			set
			{
				_toolTip.Font = value; 
			}
		}
        /// <summary>
        /// Font.Equals compares by value rather than by reference, so an equal font created
        /// separately still counts as the default.
        /// </summary>
        protected bool ShouldSerializeFont()
		{
			return !_defaultFont.Equals(Font);
		}
        protected void ResetFont()
		{
			Font = _defaultFont;
		}



		/// <summary>
		/// Indicates whether the tooltip window should display a shadow.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.Shadow", "Indicates whether the tooltip window should display a shadow.")]
		public bool Shadow
		{
			get
			{
				return _toolTip.Shadow;
			}
			set
			{
					// Marking the flag makes Save write shadow even when the value equals the
					// default.
					_toolTip.Shadow = value; 
					_serializeShadow = true;
			}
		}
        protected bool ShouldSerializeShadow()
		{
			return _serializeShadow;
		}
        /// <summary>
        /// Writes the default straight to the tooltip instead of through Shadow, because that
        /// setter would set the flag this method clears.
        /// </summary>
        protected void ResetShadow()
		{
			_toolTip.Shadow = _defaultShadow;
			_serializeShadow = false;
		}


		/// <summary>
		/// Indicates whether the tooltip window should display a solid border.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.Border", "Indicates whether the tooltip window should display a solid border.")]
		public bool Border
		{
			get
			{
				return _toolTip.Border;
			}
			set
			{
					_toolTip.Border = value; 
					_serializeBorder = true;
			}
		}

        protected bool ShouldSerializeBorder()
		{
			return _serializeBorder;
		}

        protected void ResetBorder()
		{
			// Bypasses the Border setter for the same reason as ResetShadow.
			_toolTip.Border = _defaultBorder;
			_serializeBorder = false;
		}

		/// <summary>
		/// The color of the border drawn around the tooltip when the Border 
		/// property is set to true.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.BorderColor", "The color of the border drawn around the tooltip when the Border property is set to true.")]
		public Color BorderColor
		{
			get
			{
				return _toolTip.BorderColor;
			}
			set
			{
				_toolTip.BorderColor = value; 
			}
		}
        protected bool ShouldSerializeBorderColor()
		{
			return !BorderColor.Equals(_defaultBorderColor);
		}
        /// <summary>
        /// Goes through the setter because border color overrides are found by comparison, not by a
        /// flag.
        /// </summary>
        protected void ResetBorderColor()
		{
			this.BorderColor = _defaultBorderColor;
		}


		/// <summary>
		/// The background image displayed in tooltip window.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.BackgroundImage", "The background image displayed in tooltip window.")]
		[DefaultValue(null)]
		public Image BackgroundImage
		{
			get
			{
				return _toolTip.BackgroundImage;
			}
			set
			{
				_toolTip.BackgroundImage = value; 
			}
		}


		/// <summary>
		/// The background image layout as defined in the 
		/// C1.Win.C1Ribbon.BackgroundImageLayout enumeration.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.BackgroundImageLayout", "The background image layout as defined in the C1.Win.C1Ribbon.BackgroundImageLayout enumeration.")]
		[DefaultValue(BackgroundImageLayout.TileStretch)]
		public BackgroundImageLayout BackgroundImageLayout
		{
			get
			{
				return (BackgroundImageLayout)_toolTip.BackgroundImageLayout;
			}
			set
			{
				// The cast maps by underlying integer value, so each ribbon BackgroundImageLayout
				// member must keep the same value as the Windows Forms ImageLayout member it
				// corresponds to.
				_toolTip.BackgroundImageLayout = (System.Windows.Forms.ImageLayout)value; 
			}
		}


		/// <summary>
		/// Indicates whether the tooltip is shown in a balloon shape.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.IsBalloon", "Indicates whether the tooltip is shown in a balloon shape.")]
		[DefaultValue(false)]
		public bool IsBalloon
		{
			get
			{
				return _toolTip.IsBalloon;
			}
			set
			{
				_toolTip.IsBalloon = value;
			}
		}


		/// <summary>
		/// Indicates whether the tooltip window has rounded corners.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.RoundedCorners", "Indicates whether the tooltip window has rounded corners.")]
		public bool RoundedCorners
		{
			get
			{
				return _toolTip.RoundedCorners;
			}
			set
			{
				_toolTip.RoundedCorners = value; 
				_serializeRoundedCorners = true;
			}
		}

        protected bool ShouldSerializeRoundedCorners()
		{
			return _serializeRoundedCorners;
		}

        protected void ResetRoundedCorners()
		{
			// Bypasses the RoundedCorners setter so the flag stays cleared.
			_toolTip.RoundedCorners = _defaultRoundedCorners;
			_serializeRoundedCorners = false;
		}


		/// <summary>
		/// Indicates whether ampersands in the text should be hidden.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.StripAmpersands", "Indicates whether ampersands in the text should be hidden.")]
		[DefaultValue(false)]
		public bool StripAmpersands
		{
			get
			{
				return _toolTip.StripAmpersands;
			}
			set
			{
				_toolTip.StripAmpersands = value; 
			}
		}


		/// <summary>
		/// Indicates whether a fade effect should be used when displaying the tooltip.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.UseFading", "Indicates whether a fade effect should be used when displaying the tooltip.")]
		public bool UseFading
		{
			get
			{
				return _toolTip.UseFading;
			}
			set
			{
				// Marking the flag makes Save write useFading even when the value equals the
				// default.
				_toolTip.UseFading = value; 
					_serializeUseFading = true;
			}
		}

        protected bool ShouldSerializeUseFading()
		{
			return _serializeUseFading;
		}

        protected void ResetUseFading()
		{
			// Bypasses the UseFading setter so the flag stays cleared.
			_toolTip.UseFading = _defaultUseFading;
			_serializeUseFading = false;
		}

		/// <summary>
		/// Gets or sets the opacity of the tooltips.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.Opacity", "Gets or sets the opacity of the tooltips.")]
        [TypeConverter(typeof(System.Windows.Forms.OpacityConverter))]
		[DefaultValue(1.0)]
		public double Opacity
		{
			get
			{
				return _toolTip.Opacity;
			}
			set
			{
				// Passed through with no range check here; the OpacityConverter on this property
				// lets the designer show it as a percentage.
				_toolTip.Opacity = value;
			}
		}

		/// <summary>
		/// Specifies whether the tooltip is visible to the mouse.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.HitTestVisible", "Specifies whether the tooltip is visible to the mouse.")]
		[DefaultValue(false)]
		public bool HitTestVisible
		{
			get
			{
				return _toolTip.HitTestVisible;
			}
			set
			{
				_toolTip.HitTestVisible = value;
			}
		}

		/// <summary>
		/// The maximum width of the tooltips.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ToolTipSettings.MaximumWidth", "The maximum width of the tooltips.")]
		[DefaultValue(0)]
		public int MaximumWidth
		{
			get
			{
				return _toolTip.MaximumWidth;
			}
			set
			{
				// 0 is the declared default and the value Load uses when the attribute is absent.
				_toolTip.MaximumWidth = value;
			}
		}

		/// <summary>
		/// Collection of images that may be shown in the tooltips.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ToolTipSettings.Images", "Collection of images that may be shown in the tooltips.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1SuperTooltip.ImageCollection Images
		{
			get
			{
				// Returns the tooltip's own collection, so there is no setter; Load and callers
				// change its contents in place.
				return _toolTip.Images;
			}
		}
        /// <summary>
        /// Lets the designer skip the collection when it is empty; Save uses the same Count test.
        /// </summary>
        protected bool ShouldSerializeImages()
		{
			return Images.Count > 0;
		}

	}
}
