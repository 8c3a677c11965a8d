using System;

namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Type of form separator border.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BorderType
    {
        /// <summary>
        /// No border to be drawn.
        /// </summary>
        None,

        /// <summary>
        /// Four pixels wide flat border with no special effects.
        /// </summary>
        Flat,

        /// <summary>
        /// Four pixels wide raised border with light and shadow sides.
        /// </summary>
        Raised,

        /// <summary>
        /// Four pixels wide inset border with dark and shine sides.
        /// </summary>
        Inset,

        /// <summary>
        /// Two pixels wide inset border with gray-white sides.
        /// </summary>
        Groove,

        /// <summary>
        /// Two pixels wide raised border with light and shadow sides.
        /// </summary>
        Fillet,

        /// <summary>
        /// Four pixels wide raised border with light and shadow sides and corners sloped by 45 degrees.
        /// </summary>
        RaisedBevel,

        /// <summary>
        /// Four pixels wide inset border with dark and shine sides and corners sloped by 45 degrees.
        /// </summary>
        InsetBevel
    } ;
}
