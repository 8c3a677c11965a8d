namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies the element type.
    /// </summary>
    internal enum RtfElementType : byte { 
        /// <summary>
        /// The unknown.
        /// </summary>
        Unknown, 
        /// <summary>
        /// The new line.
        /// </summary>
        NewLine, 
        /// <summary>
        /// The semicolon.
        /// </summary>
        Semicolon, 
        /// <summary>
        /// The ordinary group.
        /// </summary>
        OrdinaryGroup, 
        /// <summary>
        /// The specific group.
        /// </summary>
        SpecificGroup, 
        /// <summary>
        /// The name attribure.
        /// </summary>
        NameAttribure, 
        /// <summary>
        /// The number attribure.
        /// </summary>
        NumberAttribure, 
        /// <summary>
        /// The text attribute.
        /// </summary>
        TextAttribute, 
        /// <summary>
        /// The unicode text.
        /// </summary>
        UnicodeText
    }
}
