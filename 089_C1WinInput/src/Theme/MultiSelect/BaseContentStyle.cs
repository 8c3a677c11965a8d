/*
 * An abstract style that adds a ForeColor, defaulting to black, on top of BasePropStyle. The value
 * is kept in the named property store through GetProperty and SetProperty. The
 * ShouldSerializeForeColor and ResetForeColor pair, found by name by the designer, lets it persist
 * only changed values and restore the default.
 */
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;
using Themes = C1.Win.Themes;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// Defines the appearance of a button.
	/// </summary>
	public abstract class BaseContentStyle : BasePropStyle
	{
		internal BaseContentStyle()
		{
			// Defaults
			this.ForeColor = Color.Black;
		}


		//----------------------------------------------------------------------
		#region ** properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
		public virtual Color ForeColor
		{
			get { return (Color)this.GetProperty("ForeColor"); }
			set { this.SetProperty(value, "ForeColor"); }
		}
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeForeColor()
		{
			return (!this.IsDefaultProperty("ForeColor"));
		}
	
		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetForeColor()
		{
			// Resets to the same black the constructor sets.
			this.ResetProperty("ForeColor", Color.Black);
		}
		#endregion
	}
}
