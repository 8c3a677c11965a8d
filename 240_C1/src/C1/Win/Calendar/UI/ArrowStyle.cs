using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.Calendar.Localization;
using C1.Win.Themes;
using C1.Win.Calendar;
using C1.Win.Calendar.UI;
using C1.Framework;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Defines appearance of the arrow.
	/// </summary>
	public class ArrowStyle : BaseArrowStyle
	{
		#region ** fields
		/// <summary>
		/// Identification name of nested arrow layout.
		/// </summary>
		const string c_paretArrowName = "ArrowNext";
		#endregion

		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="ArrowStyle"/> class.
		/// </summary>
		internal ArrowStyle() : base()
		{
			// The hot state is created with the arrow so ApplyToStyle and the Hot serialization
			// methods can use it without a null check.
			this.Hot = new BaseArrowStyle();
		}
		#endregion

		#region ** properties
		/// <summary>
		/// Gets a reference to the parent style.
		/// </summary>
		[ExcludeFromStyledProperty()]
		protected override StyledPropertyCollection Parent
		{
			get
			{
				// Every arrow other than the one named "ArrowNext" inherits unset values from the
				// theme's ArrowNext; ArrowNext itself has no parent, which keeps the chain from
				// looping.
				if (this.Name != c_paretArrowName)
				{
					NavigationButtonsTheme owner = this.Owner as NavigationButtonsTheme;
					if (owner != null)
					{
						return owner.ArrowNext;
					}
				}
				return null;
			}
		}
		#endregion

		#region ** interface
		/// <summary>
		/// Apply properties of this object to style.
		/// </summary>
		/// <param name="dst">Style to be applied.</param>
		/// <returns>True if all properties were applied successfully.</returns>
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			base.ApplyToStyle(dst);
			// create hot state
			if (dst.Hot == null)
			{
				// The destination needs a hot style before the hot settings can be written into
				// it; an existing one is reused.
				dst.Hot = new C1.Framework.Style();
			}
			// Hot settings are applied after the base settings, into the separate hot style of the
			// destination.
			this.Hot.ApplyToStyle(dst.Hot);
			return true;
		}

		/// <summary>
		/// Gets or sets the style to be used when the ArrowButton element is hot.
		/// </summary>
		[C1Description("ArrowStyle.Hot", "Gets or sets the style to be used when the ArrowButton element is hot.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseArrowStyle Hot
		{
			get
			{
				return (BaseArrowStyle)this.GetProperty("Hot");
			}
			set
			{
				this.SetProperty(value, "Hot");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Hot property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHot()
		{
			return !this.Hot.IsDefault;
		}
		/// <summary>
		/// Resets the Hot property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHot()
		{
			this.Hot.Reset();
		}
		#endregion
	}
}
