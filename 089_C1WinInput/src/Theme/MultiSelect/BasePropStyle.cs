/*
 * An abstract style holding the background and border: BackColor, Border and BorderColor, which
 * default to white, empty and black. Each is kept in the named property store. Each has a
 * ShouldSerialize and Reset pair that the designer finds by name, so only values that differ from
 * the default are persisted. BackColor also interacts with BackBrushProvider: while a brush
 * provider is set, the getter reports the provider's color. Setting a plain color clears the
 * provider.
 */
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using C1.Win.Themes;
using C1.Win.Input.MultiSelect.Localization;
using C1.Framework;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// Defines the background and border of an element.
	/// </summary>
	public abstract class BasePropStyle : BaseC1FrameworkStyle
	{
		internal BasePropStyle()
		{
			// Defaults
			this.BackColor = Color.White;
			// An empty thickness means no border is drawn by default.
			this.Border = Thickness.Empty;
			this.BorderColor = Color.Black;
		}
		#region ** properties
		/// <summary>
		/// Gets or sets the System.Drawing.Color used to paint the background.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
		public virtual Color BackColor
		{
			get
			{
				// While a brush provider is set, the stored BackColor is ignored on read.
				if (base.BackBrushProvider != null)
				{
					return this.BackBrushProvider.BackColor;
				}
				return (Color)this.GetProperty("BackColor");
			}
			set
			{
				// The provider is cleared first; otherwise the getter would keep returning the
				// provider's color and the new value would not show.
				this.BackBrushProvider = null;
				this.SetProperty(value, "BackColor");
			}
		}

		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeBackColor()
		{
			// Checks only the stored property, so a color coming from a brush provider does not
			// count as a change.
			return (!this.IsDefaultProperty("BackColor"));
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetBackColor()
		{
			// Each Reset here uses the same value the constructor sets as the default.
			this.ResetProperty("BackColor", Color.White);
		}

		/// <summary>
		/// Gets or sets the Thickness of the border around the element.
		/// </summary>
		[C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Thickness Border
		{
			get { return (Thickness)this.GetProperty("Border"); }
			set { this.SetProperty(value, "Border"); }
		}
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeBorder()
		{
			return (!this.IsDefaultProperty("Border"));
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetBorder()
		{
			this.ResetProperty("Border", Thickness.Empty);
		}

		/// <summary>
		/// Gets or sets the System.Drawing.Color used to draw the border around the element.
		/// </summary>
		[C1Description("Style.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Color BorderColor
		{
			get { return (Color)this.GetProperty("BorderColor"); }
			set { this.SetProperty(value, "BorderColor"); }
		}
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeBorderColor()
		{
			return (!this.IsDefaultProperty("BorderColor"));
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetBorderColor()
		{
			this.ResetProperty("BorderColor", Color.Black);
		}
		#endregion
	}
}
