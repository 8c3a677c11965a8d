using System;

namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Specifies border styles
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_BorderStyleEnum
    {
        /// <summary>
        /// Not set border style.
        /// </summary>
        NotSet = 0,
        /// <summary>
        /// Do not use border.
        /// </summary>
        None = 1,
        /// <summary>
        /// Empty border style.
        /// </summary>
        Empty = 2,
        /// <summary>
        /// One-pixel thin solid border.
        /// </summary>
        Solid = 3,
        /// <summary>
        /// Raised border.
        /// </summary>
        Raised = 4,
        /// <summary>
        /// Inset border.
        /// </summary>
        Inset = 5,
        /// <summary>
        /// Raised beveled border.
        /// </summary>
        RaisedBevel = 6,
        /// <summary>
        /// Inset beveled border.
        /// </summary>
        InsetBevel = 7,
        /// <summary>
        /// Border that looks like an etched groove.
        /// </summary>
        Groove = 8,
        /// <summary>
        /// Border group. Includes only border effect, without frame border.
        /// </summary>
        Fillet = 9,
        /// <summary>
        /// Double solid border.
        /// </summary>
		Double = 10,
        /// <summary>
        /// Dashed border.
        /// </summary>
        Dashed = 11,
        /// <summary>
        /// Opaque border.
        /// </summary>
        Opaque = 12
    }
}
