/*
 * Defines the style tree behind a bullet graph theme and builds its default values.
 * BulletGraphTheme is the root and holds four fixed groups: Common, Ranges, Marks and Labels. The
 * range and mark groups hold one style object per element, and the groups store them through
 * BaseStyle's GetProperty/SetProperty. Each shape style carries a color, a width and a border.
 * LoadTheme fills a shape style from a theme proxy, but only for properties that still equal the
 * default style's value. ApplyToStyle then copies the result onto a gauge range or mark.
 * BulletGraphThemeProvider.CreateEmptyTheme creates a theme and assigns concrete values to every
 * element.
 */
using System;
using System.Drawing;
using System.Reflection;

using SmartAssembly.Attributes;

using C1.Win.Themes.Shared;
using C1.Win.Gauge.Localization;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.Gauge.BulletGraph
{
    /// <summary>
    /// Holds the target, scale and value mark styles. Each one is created once in the constructor
    /// and has a private setter, so callers can change these instances in place but cannot replace
    /// them.
    /// </summary>
    public class BulletGraphMarkStyles : BaseStyle
	{
		internal BulletGraphMarkStyles()
			: base()
		{
			// Assigning through the private setters puts the sub-styles into BaseStyle's property
			// store from construction on. The getters below cast whatever that store returns.
			Target = new BulletGraphTargetMarkStyle();
			Scale = new BulletGraphScaleMarkStyle();
			Value = new BulletGraphValueMarkStyle();
		}

		#region properties serialization

		/// <summary>
		/// Content visibility tells the designer to serialize the nested style's own properties
		/// rather than the object reference.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphMarkStyles.Target", "Gets style containing display attributes that determine the general appearance of the target mark element on the screen.")]
		public BulletGraphTargetMarkStyle Target
		{
			get
			{
				return (BulletGraphTargetMarkStyle)GetProperty("Target");
			}
			private set
			{
				SetProperty(value, "Target");
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeTarget()
		{
			// The nested style is written out only when IsDefault reports that it differs from its
			// defaults.
			return !Target.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetTarget()
		{
			// Resetting happens inside the existing instance, because the private setter rules out
			// assigning a fresh one.
			Target.Reset();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphMarkStyles.Scale", "Gets style containing display attributes that determine the general appearance of the scale mark element on the screen.")]
		public BulletGraphScaleMarkStyle Scale
		{
			get
			{
				return (BulletGraphScaleMarkStyle)GetProperty("Scale");
			}
			private set
			{
				SetProperty(value, "Scale");
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeScale()
		{
			return !Scale.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetScale()
		{
			Scale.Reset();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphMarkStyles.Value", "Gets style containing display attributes that determine the general appearance of the value mark element on the screen.")]
		public BulletGraphValueMarkStyle Value
		{
			get
			{
				return (BulletGraphValueMarkStyle)GetProperty("Value");
			}
			private set
			{
				SetProperty(value, "Value");
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeValue()
		{
			return !Value.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetValue()
		{
			Value.Reset();
		}

		#endregion
	}

	/// <summary>
	/// Target and scale marks derive from BulletGraphMarkStyle, while the value mark further down
	/// derives from BulletGraphShapeStyle. Only the value mark therefore carries a Border.
	/// </summary>
	public class BulletGraphTargetMarkStyle : BulletGraphMarkStyle
	{
		public BulletGraphTargetMarkStyle()
			: base()
		{
		}
	}

	public class BulletGraphScaleMarkStyle : BulletGraphMarkStyle
	{
		public BulletGraphScaleMarkStyle()
			: base()
		{
		}
	}

	/// <summary>
	/// As a shape style, the value mark gets Color, Width, Border, LoadTheme and ApplyToStyle, the
	/// same as the ranges.
	/// </summary>
	public class BulletGraphValueMarkStyle : BulletGraphShapeStyle
	{
		public BulletGraphValueMarkStyle()
			: base()
		{
		}
	}

	/// <summary>
	/// Holds the four range styles: bar, good, bad and value. It follows the same fixed-instance
	/// and private-setter pattern as the mark group.
	/// </summary>
	public class BulletGraphRangeStyles : BaseStyle
	{
		internal BulletGraphRangeStyles()
			: base()
		{
			Bar = new BulletGraphBarRangeStyle();
			Good = new BulletGraphGoodRangeStyle();
			Bad = new BulletGraphBadRangeStyle();
			// The property is named Value in both this group and the mark group, but the two hold
			// different types.
			Value = new BulletGraphValueRangeStyle();
		}

		#region properties serialization

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphRangeStyles.Bar", "Gets style containing display attributes that determine the general appearance of the bar element on the screen.")]
		public BulletGraphBarRangeStyle Bar
		{
			get
			{
				return (BulletGraphBarRangeStyle)GetProperty("Bar");
			}
			private set
			{
				SetProperty(value, "Bar");
			}
		}

		/// <summary>
		/// The designer pairs ShouldSerializeBar and ResetBar with Bar by name.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeBar()
		{
			return !Bar.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetBar()
		{
			Bar.Reset();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphRangeStyles.Good", "Gets style containing display attributes that determine the general appearance of the good range element on the screen.")]
		public BulletGraphGoodRangeStyle Good
		{
			get
			{
				return (BulletGraphGoodRangeStyle)GetProperty("Good");
			}
			private set
			{
				SetProperty(value, "Good");
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeGood()
		{
			return !Good.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetGood()
		{
			Good.Reset();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphRangeStyles.Bad", "Gets style containing display attributes that determine the general appearance of the bad range element on the screen.")]
		public BulletGraphBadRangeStyle Bad
		{
			get
			{
				return (BulletGraphBadRangeStyle)GetProperty("Bad");
			}
			private set
			{
				SetProperty(value, "Bad");
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeBad()
		{
			return !Bad.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetBad()
		{
			Bad.Reset();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphRangeStyles.Value", "Gets style containing display attributes that determine the general appearance of the value range element on the screen.")]
		public BulletGraphValueRangeStyle Value
		{
			get
			{
				return (BulletGraphValueRangeStyle)GetProperty("Value");
			}
			private set
			{
				SetProperty(value, "Value");
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeValue()
		{
			return !Value.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetValue()
		{
			Value.Reset();
		}

		#endregion
	}

	/// <summary>
	/// Each range gets its own type, so the designer and the theme can tell the elements apart even
	/// though they share all their members.
	/// </summary>
	public class BulletGraphBarRangeStyle : BulletGraphShapeStyle
	{
		public BulletGraphBarRangeStyle()
			: base()
		{
		}
	}

	public class BulletGraphGoodRangeStyle : BulletGraphShapeStyle
	{
		public BulletGraphGoodRangeStyle()
			: base()
		{
		}
	}

	public class BulletGraphBadRangeStyle : BulletGraphShapeStyle
	{
		public BulletGraphBadRangeStyle()
			: base()
		{
		}
	}

	public class BulletGraphValueRangeStyle : BulletGraphShapeStyle
	{
		public BulletGraphValueRangeStyle()
			: base()
		{
		}
	}

	/// <summary>
	/// Base of every element style that is drawn as a filled shape with a border. The constructor
	/// values Black and 40 match the values that ResetColor and ResetWidth restore.
	/// </summary>
	public abstract class BulletGraphShapeStyle : BaseStyle
	{
		internal BulletGraphShapeStyle()
			: base()
		{
			Color = System.Drawing.Color.Black;
			Width = 40;
			// Each instance gets its own border object, so changing one style's border never
			// changes another's.
			Border = new BulletGraphBorder();
		}

		/// <summary>
		/// A prototype that is not a shape style, including null, is ignored without an error. The
		/// border is copied member by member through its own Copy rather than sharing the source's
		/// border object. BeginUpdate and EndUpdate group the three assignments into one update.
		/// </summary>
		public override void Copy(BaseStyle prototype)
		{
			BulletGraphShapeStyle src = prototype as BulletGraphShapeStyle;
			if (src == null)
				return;

			this.BeginUpdate();
			this.Border.Copy(src.Border);
			this.Color = src.Color;
			this.Width = src.Width;
			this.EndUpdate();
		}

		/// <summary>
		/// Nothing happens when there is no proxy, or when DefaultStyle is not a shape style. Each
		/// property is compared with the default style's value, and only a property that still
		/// matches is overwritten, so user changes survive. For example, a Width still at 40 is
		/// replaced by the value found under Root + "\Width", with the current 40 passed as the
		/// second argument.
		/// </summary>
		internal override void LoadTheme(C1.Win.Themes.Shared.C1ThemeProxy tp)
		{
			if (tp == null)
				return;

			var style = DefaultStyle as BulletGraphShapeStyle;
			if (style == null)
				return;

			if (object.Equals(this.Color, style.Color))
				this.Color = tp.GetColor(Root + @"\Color", this.Color);
			if (object.Equals(this.Border.Color, style.Border.Color))
				this.Border.Color = tp.GetColor(Root + @"\Border\Color", this.Border.Color);
			if (object.Equals(this.Border.Thickness, style.Border.Thickness))
				this.Border.Thickness = tp.GetDouble(Root + @"\Border\Thickness", this.Border.Thickness);
			// The border line style is read through GetEnum as a C1GaugeBorderStyle, while color
			// and thickness use GetColor and GetDouble.
			if (object.Equals(this.Border.LineStyle, style.Border.LineStyle))
				this.Border.LineStyle = tp.GetEnum<C1GaugeBorderStyle>(Root + @"\Border\LineStyle", this.Border.LineStyle);
			if (object.Equals(Width, style.Width))
				Width = tp.GetDouble(Root + @"\Width", Width);
		}

		/// <summary>
		/// Copies this style onto a gauge element. A C1GaugeRange is checked first and then a
		/// C1GaugeSingleMark. Any other object, including null, is left untouched.
		/// </summary>
		internal void ApplyToStyle(object dst)
		{
			var range = dst as C1GaugeRange;
			if (range != null)
			{
				range.Filling.Color = this.Color;
				range.Border.LineStyle = this.Border.LineStyle;
				range.Border.Thickness = this.Border.Thickness;
				range.Border.Color = this.Border.Color;
				range.Width = this.Width;
				return;
			}

			var mark = dst as C1GaugeSingleMark;
			if (mark != null)
			{
				mark.Filling.Color = this.Color;
				mark.Border.LineStyle = this.Border.LineStyle;
				mark.Border.Thickness = this.Border.Thickness;
				mark.Border.Color = this.Border.Color;
				mark.Width = this.Width;
				// A mark uses Width for both its width and its length. The default value mark, for
				// example, ends up 25 by 25.
				mark.Length = this.Width;
				return;
			}
		}

		#region properties serialization

		/// <summary>
		/// Unlike the group properties, Border has a public setter, and CreateEmptyTheme replaces
		/// it with a new object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphStyle.Border", "Gets or sets the value that encapsulates properties of a pen used to draw borders of C1BulletGraph element.")]
		public BulletGraphBorder Border
		{
			get
			{
				return (BulletGraphBorder)GetProperty("Border");
			}
			set
			{
				SetProperty(value, "Border");
			}
		}

		protected bool ShouldSerializeBorder()
		{
			return !IsDefaultProperty("Border");
		}

		protected void ResetBorder()
		{
			// Reset passes null as the value to restore, unlike Color and Width, which pass
			// concrete defaults.
			ResetProperty("Border", null);
		}

		[C1Description("Style.Color", "Gets or sets the color of the C1BulletGraph element.")]
		public Color Color
		{
			get
			{
				return (Color)GetProperty("Color");
			}
			set
			{
				SetProperty(value, "Color");
			}
		}

		protected bool ShouldSerializeColor()
		{
			return !IsDefaultProperty("Color");
		}

		/// <summary>
		/// Black here must stay equal to the constructor default. Otherwise a reset value and a new
		/// instance would disagree.
		/// </summary>
		protected void ResetColor()
		{
			ResetProperty("Color", Color.Black);
		}

		[C1Description("Style.Width", "Gets or sets the width of the C1BulletGraph element.")]
		public double Width
		{
			get
			{
				return (double)GetProperty("Width");
			}
			set
			{
				SetProperty(value, "Width");
			}
		}

		protected bool ShouldSerializeWidth()
		{
			return !IsDefaultProperty("Width");
		}

		protected void ResetWidth()
		{
			ResetProperty("Width", 40.0);
		}

		#endregion
	}

	/// <summary>
	/// Root of the bullet graph theme. It is built by a provider and owns the four style groups.
	/// </summary>
	public class BulletGraphTheme : BaseTheme
	{
		internal BulletGraphTheme(BulletGraphThemeProvider provider)
			: base(provider, null, new StyledPropertyInfo[0])
		{
			// LoadTheme in the shape styles builds its proxy keys from Root.
			Root = @"C1Gauge\BulletGraph";

			Common = new BulletGraphCommonStyle();
			Ranges = new BulletGraphRangeStyles();
			Marks = new BulletGraphMarkStyles();
			Labels = new BulletGraphLabelStyles();
		}

		#region properties serialization

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphTheme.Common", "Gets BulletGraphCommonStyle object containing display attributes that determine the general appearance of the control on the screen.")]
		public BulletGraphCommonStyle Common
		{
			get
			{
				return (BulletGraphCommonStyle)GetProperty("Common");
			}
			private set
			{
				SetProperty(value, "Common");
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeCommon()
		{
			return !Common.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetCommon()
		{
			Common.Reset();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphTheme.Ranges", "Gets BulletGraphRangeStyles object containing display attributes that determine the general appearance of the ranges on the screen.")]
		public BulletGraphRangeStyles Ranges
		{
			get
			{
				return (BulletGraphRangeStyles)GetProperty("Ranges");
			}
			private set
			{
				SetProperty(value, "Ranges");
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeRanges()
		{
			return !Ranges.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetRanges()
		{
			Ranges.Reset();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphTheme.Marks", "Gets BulletGraphMarkStyles object containing display attributes that determine the general appearance of the marks on the screen.")]
		public BulletGraphMarkStyles Marks
		{
			get
			{
				return (BulletGraphMarkStyles)GetProperty("Marks");
			}
			private set
			{
				SetProperty(value, "Marks");
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeMarks()
		{
			return !Marks.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetMarks()
		{
			Marks.Reset();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("BulletGraphTheme.Labels", "Gets BulletGraphLabelStyles object containing display attributes that determine the general appearance of the labels on the screen.")]
		public BulletGraphLabelStyles Labels
		{
			get
			{
				return (BulletGraphLabelStyles)GetProperty("Labels");
			}
			private set
			{
				SetProperty(value, "Labels");
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeLabels()
		{
			return !Labels.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetLabels()
		{
			Labels.Reset();
		}

		#endregion
	}

	/// <summary>
	/// Supplies the theme that a control starts from, by overriding CreateEmptyTheme.
	/// </summary>
	internal class BulletGraphThemeProvider : BaseThemeProvider
	{
		public BulletGraphThemeProvider(Control control)
			: base(control)
		{
		}

		protected override BaseStyle CreateEmptyTheme()
		{
			var theme = new BulletGraphTheme(this);

			// The common style starts with a GraphOffset of zero.
			theme.Common.GraphOffset = 0;

			var ranges = theme.Ranges;
			{
				var bar = ranges.Bar;
				// The bar, good and bad ranges are all 60 wide. They are gray shades that get
				// darker from bar (231) through good (179) to bad (128).
				bar.Color = Color.FromArgb(231, 231, 231);
				bar.Width = 60;
				// Each range gets a fresh default border, replacing the one its constructor
				// created.
				bar.Border = new BulletGraphBorder();
			}
			{
				var good = ranges.Good;
				good.Color = Color.FromArgb(179, 179, 179);
				good.Width = 60;
				good.Border = new BulletGraphBorder();
			}
			{
				var bad = ranges.Bad;
				bad.Color = Color.FromArgb(128, 128, 128);
				bad.Width = 60;
				bad.Border = new BulletGraphBorder();
			}

			{
				var val = ranges.Value;
				val.Color = Color.FromArgb(3, 3, 3);
				// The value range is nearly black and only 20 wide, narrower than the 60 used by
				// the other ranges.
				val.Width = 20;
				val.Border = new BulletGraphBorder();
			}

			var marks = theme.Marks;
			{
				var target = marks.Target;
				// Target and scale marks get a Thickness where the shape styles get a border.
				// Target uses 40 and 6, and scale uses 12 and 1.
				target.Color = Color.FromArgb(0, 0, 0);
				target.Width = 40;
				target.Thickness = 6;
			}
			{
				var scale = marks.Scale;
				scale.Color = Color.FromArgb(0, 0, 0);
				scale.Width = 12;
				scale.Thickness = 1;
			}
			{
				var value = marks.Value;
				value.Color = Color.FromArgb(231, 231, 231);
				value.Width = 25;
				// The value mark is a light fill, the same shade as the bar, outlined by a 5.0
				// solid border in the value range's dark color.
				value.Border = new BulletGraphBorder(Color.FromArgb(3, 3, 3), 5.0, C1GaugeBorderStyle.Solid);
			}

			var labels = theme.Labels;
			{
				var val = labels.Value;
				// Every label style gets Color.Empty and a NaN font size instead of concrete
				// values.
				val.Color = Color.Empty;
				val.FontSize = double.NaN;
			}
			{
				var scale = labels.Scale;
				scale.Color = Color.Empty;
				scale.FontSize = double.NaN;
			}
			{
				var caption = labels.Caption;
				caption.Color = Color.Empty;
				caption.FontSize = double.NaN;
			}

			return theme;
		}
	}
}
