namespace BELVIVAN.Document.Util {
    /// <summary>
    /// Arabic joining types.
    /// </summary>
    /// <remarks>
    /// Arabic characters may undergo joining by conjoining with other Arabic characters.
    /// </remarks>
    public enum JoiningType : byte { 
        /// <summary>
        /// C.
        /// </summary>
        C, 
        /// <summary>
        /// D.
        /// </summary>
        D, 
        /// <summary>
        /// L.
        /// </summary>
        L, 
        /// <summary>
        /// R.
        /// </summary>
        R, 
        /// <summary>
        /// T.
        /// </summary>
        T, 
        /// <summary>
        /// U.
        /// </summary>
        U,
    }
}
