namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Defines coloring algorithm on a particular element.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum CheckBoxStyleEnum
    {
        /// <summary>
        /// System will be drawn with system colors.
        /// </summary>
        System = 0,
        
        /// <summary>
        /// Each Office value selects a palette for the check box; the values are fixed explicitly,
        /// so members can be reordered without changing what is stored.
        /// </summary>
        Office2007Black = 1,

        Office2007Blue = 2,

        Office2007Silver = 3,

        Office2010Black = 4,

        Office2010Blue = 5,

        Office2010Silver = 6,

        Office2013 = 7,

        /// <summary>
        /// Windows10 is the highest value, 8.
        /// </summary>
        Windows10 = 8

    } ;
}
