namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Specifies predefined colors. 
    /// </summary>
    public enum ColoredButton
    {
        /// <summary>
        /// Specifies the color azure.
        /// </summary>
        Azure,
        /// <summary>
        /// Specifies the color brown.
        /// </summary>
        Brown,
        /// <summary>
        /// Specifies the color cyan.
        /// </summary>
        Cyan,
        /// <summary>
        /// Specifies the color dark blue.
        /// </summary>
        DarkBlue,
        /// <summary>
        /// Specifies the type of default color.
        /// </summary>
        Default,
        /// <summary>
        /// Specifies the color green.
        /// </summary>
        Green,
        /// <summary>
        /// Specifies the color olive.
        /// </summary>
        Olive,
        /// <summary>
        /// Specifies the color orange.
        /// </summary>
        Orange,
        /// <summary>
        /// Specifies the color purple.
        /// </summary>
        Purple,
        /// <summary>
        /// Specifies the color rose.
        /// </summary>
        Rose,
        /// <summary>
        /// Specifies the color rust.
        /// </summary>
        Rust,
        /// <summary>
        /// Specifies the color violet.
        /// </summary>
        Violet
    }
}
