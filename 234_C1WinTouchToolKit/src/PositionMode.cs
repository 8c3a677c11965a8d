namespace C1.Win.TouchToolKit {
    /// <summary>
    /// Contains values which defines the position of the control within the parent.
    /// </summary>
    public enum PositionMode {
        /// <summary>
        /// Control will automatically resize according to <see cref="System.Windows.Forms.DockStyle"/> value.
        /// </summary>
        Dock,
        /// <summary>
        /// The control will be surrounded by a top window border and can be moved freely across the parent window.
        /// </summary>
        Floating,
        /// <summary>
        /// The control will have the same effect as floating without the border.
        /// </summary>
        Fixed
    }
}
