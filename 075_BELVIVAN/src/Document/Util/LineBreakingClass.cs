namespace BELVIVAN.Document.Util {
    /// <summary>
    /// The line breaking class.
    /// </summary>
    public enum LineBreakingClass : byte { 
        /// <summary>
        /// Mandatory Break.
        /// </summary>
        BK, 
        /// <summary>
        /// Carriage Return.
        /// </summary>
        CR, 
        /// <summary>
        /// Line Feed.
        /// </summary>
        LF, 
        /// <summary>
        /// Combining Mark.
        /// </summary>
        CM, 
        /// <summary>
        /// Next Line.
        /// </summary>
        NL, 
        /// <summary>
        /// Surrogate.
        /// </summary>
        SG, 
        /// <summary>
        /// Word Joiner.
        /// </summary>
        WJ, 
        /// <summary>
        /// Zero Width Space.
        /// </summary>
        ZW, 
        /// <summary>
        /// Non-breaking (Glue).
        /// </summary>
        GL, 
        /// <summary>
        /// Space.
        /// </summary>
        SP, 
        /// <summary>
        /// Zero Width Joiner.
        /// </summary>
        ZWJ, 
        /// <summary>
        /// Break Opportunity Before and After.
        /// </summary>
        B2, 
        /// <summary>
        /// Break After.
        /// </summary>
        BA, 
        /// <summary>
        /// Break Before.
        /// </summary>
        BB, 
        /// <summary>
        /// Hyphen.
        /// </summary>
        HY, 
        /// <summary>
        /// Contingent Break Opportunity.
        /// </summary>
        CB, 
        /// <summary>
        /// Close Punctuation.
        /// </summary>
        CL, 
        /// <summary>
        /// Close Parenthesis.
        /// </summary>
        CP, 
        /// <summary>
        /// Exclamation/Interrogation.
        /// </summary>
        EX, 
        /// <summary>
        /// Inseparable.
        /// </summary>
        IN, 
        /// <summary>
        /// Nonstarter.
        /// </summary>
        NS, 
        /// <summary>
        /// Open Punctuation.
        /// </summary>
        OP, 
        /// <summary>
        /// Quotation.
        /// </summary>
        QU, 
        /// <summary>
        /// Infix Numeric Separator.
        /// </summary>
        IS, 
        /// <summary>
        /// Numeric.
        /// </summary>
        NU, 
        /// <summary>
        /// Postfix Numeric.
        /// </summary>
        PO, 
        /// <summary>
        /// Prefix Numeric.
        /// </summary>
        PR, 
        /// <summary>
        /// Symbols Allowing Break.
        /// </summary>
        SY, 
        /// <summary>
        /// Ambiguous (Alphabetic or Ideographic).
        /// </summary>
        AI, 
        /// <summary>
        /// Alphabetic.
        /// </summary>
        AL, 
        /// <summary>
        /// Conditional Japanese Starter.
        /// </summary>
        CJ, 
        /// <summary>
        /// Emoji Base.
        /// </summary>
        EB, 
        /// <summary>
        /// Emoji Modifier.
        /// </summary>
        EM, 
        /// <summary>
        /// Hangul LV Syllable.
        /// </summary>
        H2, 
        /// <summary>
        /// Hangul LVT Syllable.
        /// </summary>
        H3, 
        /// <summary>
        /// Hebrew Letter.
        /// </summary>
        HL, 
        /// <summary>
        /// Ideographic.
        /// </summary>
        ID, 
        /// <summary>
        /// Hangul L Jamo.
        /// </summary>
        JL, 
        /// <summary>
        /// Hangul V Jamo.
        /// </summary>
        JV, 
        /// <summary>
        /// Hangul T Jamo.
        /// </summary>
        JT, 
        /// <summary>
        /// Regional Indicator.
        /// </summary>
        RI, 
        /// <summary>
        /// Complex Context Dependent (South East Asian).
        /// </summary>
        SA, 
        /// <summary>
        /// Unknown.
        /// </summary>
        XX,
    }
}
