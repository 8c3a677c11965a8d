using System;

namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Values that specify a style and a position of task bars.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_BarShape
	{
		/// <summary>
		/// Task bars are not displayed.
		/// </summary>
		None,

		/// <summary>
		/// A thick bar on the vertical middle of a row.
		/// </summary>
		ThickBar,

		/// <summary>
		/// A thick bar on the top of a row.
		/// </summary>
		TopBar,

		/// <summary>
		/// A thick bar on the vertical middle of a row.
		/// </summary>
		MiddleBar,

		/// <summary>
		/// A thick bar on the bottom of a row.
		/// </summary>
		BottomBar,

		/// <summary>
		/// A thin line on the top of a row.
		/// </summary>
		TopLine,

		/// <summary>
		/// A thin line on the vertical middle of a row.
		/// </summary>
		MiddleLine,

		/// <summary>
		/// A thin line on the bottom of a row.
		/// </summary>
		BottomLine,

		/// <summary>
		/// A full frame.
		/// </summary>
		Frame,

		/// <summary>
		/// Half a frame.
		/// </summary>
		HalfFrame
	} ;
}
