namespace C1.Win.RulesManager {
    /// <summary>
    /// A key that determines an icon set to be used inside the Conditional Formatting dialog.
    /// </summary>
    public enum IconListKey {
        /// <summary>
        /// Icons are hidden in the Conditional Formatting dialog.
        /// </summary>
        None,
        
        /// <summary>
        /// Use set of triangular icons.
        /// </summary>
        Triangle,
        
        /// <summary>
        /// Use set of 3 arrows icons.
        /// </summary>
        Arrow3,
        
        /// <summary>
        /// Use set of 4 arrows icons.
        /// </summary>
        Arrow4,
        
        /// <summary>
        /// Use set of 5 arrows icons.
        /// </summary>
        Arrow5,
        
        /// <summary>
        /// Use set of 3 traffic light icons.
        /// </summary>
        TrafficLight,
        
        /// <summary>
        /// Use set of 3 traffic light icons surrounded with boxes.
        /// </summary>
        RimmedTrafficLight,
        
        /// <summary>
        /// Use set of 3 mark icons inside circles.
        /// </summary>
        Sign,
        
        /// <summary>
        /// Use set of 3 mark icons inside differently colored circles.
        /// </summary>
        /// <remarks>
        /// There is an exception for the first (corresponding to bad) icon that still has a red circle,
        /// so check, exclamation, and question marks are placed inside circles almost of the same color.
        /// </remarks>
        Symbol,
        
        /// <summary>
        /// Use set of 3 mark icons with different color not surrounded by circles.
        /// </summary>
        UncircledSymbol,
        
        /// <summary>
        /// Use set of 3 flag icons.
        /// </summary>
        Flag,

        /// <summary>
        /// Use set of 5 star icons colored with yellow.
        /// </summary>
        Star,
        
        /// <summary>
        /// Use set of 5 partially filled circle icons.
        /// </summary>
        Quarter,

        /// <summary>
        /// Use set of 5 partially filled square icons.
        /// </summary>
        Box,
        
        /// <summary>
        /// Use set of 5 star icons having shape of boxes with partition.
        /// </summary>
        Rating
    }
}
