using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

using C1.Win.Calendar.Localization;
using C1.Win.Calendar;
using C1.Win.Calendar.UI;
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Defines a theme for the <see cref="DayTitle"/> element of the <see cref="C1Calendar"/>.
	/// </summary>
	public class DayTheme : BaseC1FrameworkStyle
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="DayTheme"/> class.
		/// </summary>
		internal DayTheme()
		{
			//// initialize styles
			this.Ordinary = new DayStyle();
			// Each day kind gets its own DayStyle instance so the properties never share one
			// object; the Parent lookup in DayStyle relies on these being separate members of this
			// theme.
			this.Trail = new DayStyle();
			this.Selected = new DayStyle();
			this.Bolded = new DayStyle();
			this.Disabled = new DayStyle();
			this.Weekend = new DayStyle();
			// All seven styles are created here, so the ShouldSerialize and Reset methods below
			// may dereference them without a null check as long as no setter is given null.
			this.Today = new DayStyle();
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets Ordinary day style.
		/// </summary>
		[C1Description("DayTheme.Ordinary", "Gets or sets Ordinary day style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Ordinary
		{
			get
			{
				// The value comes from the styled property store under the literal name
				// "Ordinary"; the name must match the setter and the DayStyle name constants, or
				// the lookup and the parent chain disagree.
				return (DayStyle)this.GetProperty("Ordinary");
			}
			set
			{
				this.SetProperty(value, "Ordinary");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Ordinary property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeOrdinary()
		{
			// A nested style is persisted only when some property inside it differs from its
			// default, so an untouched day style writes nothing to the designer code.
			return !this.Ordinary.IsDefault;
		}
		/// <summary>
		/// Resets the Ordinary property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetOrdinary()
		{
			// Resets the contents of the existing style object rather than replacing it, so
			// references held elsewhere stay valid.
			this.Ordinary.Reset();
		}

		/// <summary>
		/// Gets or sets Trail day style.
		/// </summary>
		[C1Description("DayTheme.Trail", "Gets or sets Trail day style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Trail
		{
			get
			{
				return (DayStyle)this.GetProperty("Trail");
			}
			set
			{
				this.SetProperty(value, "Trail");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Trail property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeTrail()
		{
			// Trail is persisted only when one of its own properties has been changed from its
			// default.
			return !this.Trail.IsDefault;
		}
		/// <summary>
		/// Resets the Trail property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetTrail()
		{
			this.Trail.Reset();
		}

		/// <summary>
		/// Gets or sets selected day style.
		/// </summary>
		[C1Description("DayTheme.Selected", "Gets or sets selected day style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Selected
		{
			get
			{
				return (DayStyle)this.GetProperty("Selected");
			}
			set
			{
				this.SetProperty(value, "Selected");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Selected property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeSelected()
		{
			// Selected is persisted only when one of its own properties has been changed from its
			// default.
			return !this.Selected.IsDefault;
		}
		/// <summary>
		/// Resets the Selected property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetSelected()
		{
			this.Selected.Reset();
		}

		/// <summary>
		/// Gets or sets bolded day style.
		/// </summary>
		[C1Description("DayTheme.Bolded", "Gets or sets bolded day style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Bolded
		{
			get
			{
				return (DayStyle)this.GetProperty("Bolded");
			}
			set
			{
				this.SetProperty(value, "Bolded");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Bolded property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBolded()
		{
			// Bolded is persisted only when one of its own properties has been changed from its
			// default.
			return !this.Bolded.IsDefault;
		}
		/// <summary>
		/// Resets the Bolded property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBolded()
		{
			this.Bolded.Reset();
		}

		/// <summary>
		/// Gets or sets disabled day style.
		/// </summary>
		[C1Description("DayTheme.Disabled", "Gets or sets disabled day style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Disabled
		{
			get
			{
				return (DayStyle)this.GetProperty("Disabled");
			}
			set
			{
				this.SetProperty(value, "Disabled");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Disabled property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeDisabled()
		{
			// Disabled is persisted only when one of its own properties has been changed from its
			// default.
			return !this.Disabled.IsDefault;
		}
		/// <summary>
		/// Resets the Disabled property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetDisabled()
		{
			this.Disabled.Reset();
		}

		/// <summary>
		/// Gets or sets base weekend day style.
		/// Determines the appearance of all weekends on the screen if they have no their own definition.
		/// </summary>
		[C1Description("DayTheme.Weekend", "Gets or sets base weekend day style. Determines the appearance of all weekends on the screen if they have no their own definition.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Weekend
		{
			get
			{
				return (DayStyle)this.GetProperty("Weekend");
			}
			set
			{
				this.SetProperty(value, "Weekend");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Weekend property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeWeekend()
		{
			// Weekend is persisted only when one of its own properties has been changed from its
			// default.
			return !this.Weekend.IsDefault;
		}
		/// <summary>
		/// Resets the Weekend property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetWeekend()
		{
			this.Weekend.Reset();
		}

		/// <summary>
		/// Gets or sets style for today date.
		/// </summary>
		[C1Description("DayTheme.Today", "Gets or sets style for today date.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Today
		{
			get
			{
				return (DayStyle)this.GetProperty("Today");
			}
			set
			{
				this.SetProperty(value, "Today");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Today property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeToday()
		{
			// Today is persisted only when one of its own properties has been changed from its
			// default.
			return !this.Today.IsDefault;
		}
		/// <summary>
		/// Resets the Today property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetSecondToday()
		{
			// Resets the contents of the existing Today style in place rather than assigning a new
			// object.
			this.Today.Reset();
		}
		#endregion
	}
}
