// Design-time text attributes the sparkline theme (016's SparklineTheme.cs, compiled into the grid)
// marks its properties with; no part holds them. The text given is the text shown.
using System;
using System.ComponentModel;

namespace C1.Win.Sparkline.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description) : base(description) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : CategoryAttribute
	{
		public C1CategoryAttribute(string category) : base(category) { }
	}
}
