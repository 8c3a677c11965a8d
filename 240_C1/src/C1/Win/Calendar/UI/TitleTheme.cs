using System.ComponentModel;
using System.Reflection;
using C1.Win.Calendar;
using C1.Win.Calendar.UI;
using C1.Win.Calendar.Localization;
using C1.Win.Themes;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Defines a theme for the <see cref="TitlePart"/> element of the <see cref="C1Calendar"/>.
	/// </summary>
	public class TitleTheme : BaseC1FrameworkStyle
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="TitleTheme"/> class.
		/// </summary>
		internal TitleTheme()
		{
			//// initalization styles
			this.Day = new DayTitleStyle();
			// Weekend gets its own DayTitleStyle instance, separate from Day, so the two can be
			// styled independently.
			this.Weekend = new DayTitleStyle();
			this.Week = new WeekTitleStyle();
			this.Month = new MonthTitleStyle();
			// All five title styles are created here so the ShouldSerialize and Reset methods
			// below can use them without a null check.
			this.Today = new TodayCaptionStyle();
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets day title style.
		/// </summary>
		[C1Description("TitleTheme.Day", "Gets or sets day title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayTitleStyle Day
		{
			get
			{
				return (DayTitleStyle)this.GetProperty("Day");
			}
			set
			{
				this.SetProperty(value, "Day");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Day property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeDay()
		{
			// Day is persisted only when one of its own properties differs from default.
			return !this.Day.IsDefault;
		}
		/// <summary>
		/// Resets the Day property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetDay()
		{
			// Resets the existing style in place rather than assigning a new object.
			this.Day.Reset();
		}

		/// <summary>
		/// Gets or sets Weekend title style.
		/// </summary>
		[C1Description("TitleTheme.Weekend", "Gets or sets Weekend title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayTitleStyle Weekend
		{
			get
			{
				return (DayTitleStyle)this.GetProperty("Weekend");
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
			// Weekend is persisted only when one of its own properties differs from default.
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
		/// Gets or sets week title style.
		/// </summary>
		[C1Description("TitleTheme.Week", "Gets or sets week title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WeekTitleStyle Week
		{
			get
			{
				return (WeekTitleStyle)this.GetProperty("Week");
			}
			set
			{
				this.SetProperty(value, "Week");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Week property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeWeek()
		{
			// Week is persisted only when one of its own properties differs from default.
			return !this.Week.IsDefault;
		}
		/// <summary>
		/// Resets the Week property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetWeek()
		{
			this.Week.Reset();
		}

		/// <summary>
		/// Gets or sets month title style.
		/// </summary>
		[C1Description("TitleTheme.Month", "Gets or sets month title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MonthTitleStyle Month
		{
			get
			{
				return (MonthTitleStyle)this.GetProperty("Month");
			}
			set
			{
				this.SetProperty(value, "Month");
			}
		}
		/// <summary>
		/// Gets a value indicating whether the Month property should be persisted.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeMonth()
		{
			// Month is persisted only when one of its own properties differs from default.
			return !this.Month.IsDefault;
		}
		/// <summary>
		/// Resets the Month property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetMonth()
		{
			this.Month.Reset();
		}

		/// <summary>
		/// Gets or sets today caption style.
		/// </summary>
		[C1Description("TitleTheme.Today", "Gets or sets today caption style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TodayCaptionStyle Today
		{
			get
			{
				return (TodayCaptionStyle)this.GetProperty("Today");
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
			// Today is persisted only when one of its own properties differs from default.
			return !this.Today.IsDefault;
		}
		/// <summary>
		/// Resets the Today property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetToday()
		{
			// Resets the existing caption style in place rather than assigning a new object.
			this.Today.Reset();
		}
		#endregion
	}
}
