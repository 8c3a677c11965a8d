using System;

namespace BELVIVAN.Document.Util {
    /// <summary>
    /// The word breaking class.
    /// </summary>
    internal enum WordBreak : byte { 
        /// <summary>
        /// CR.
        /// </summary>
        CR, 
        /// <summary>
        /// Double Quote.
        /// </summary>
        Double_Quote, 
        /// <summary>
        /// E Base.
        /// </summary>
        E_Base, 
        /// <summary>
        /// E Base and GAZ.
        /// </summary>
        E_Base_GAZ, 
        /// <summary>
        /// E Modifier.
        /// </summary>
        E_Modifier, 
        /// <summary>
        /// Numeric Underscore.
        /// </summary>
        ExtendNumLet, 
        /// <summary>
        /// Extended.
        /// </summary>
        Extend, 
        /// <summary>
        /// Format.
        /// </summary>
        Format, 
        /// <summary>
        /// Glue After ZWJ.
        /// </summary>
        Glue_After_Zwj, 
        /// <summary>
        /// Hebrew Letter.
        /// </summary>
        Hebrew_Letter, 
        /// <summary>
        /// Katakana.
        /// </summary>
        Katakana, 
        /// <summary>
        /// A Letter.
        /// </summary>
        ALetter, 
        /// <summary>
        /// LF.
        /// </summary>
        LF, 
        /// <summary>
        /// Mid Number Letter.
        /// </summary>
        MidNumLet, 
        /// <summary>
        /// Mid Letter.
        /// </summary>
        MidLetter, 
        /// <summary>
        /// Mid Number.
        /// </summary>
        MidNum, 
        /// <summary>
        /// Newline.
        /// </summary>
        Newline, 
        /// <summary>
        /// Numeric.
        /// </summary>
        Numeric, 
        /// <summary>
        /// Regional Indicator.
        /// </summary>
        Regional_Indicator, 
        /// <summary>
        /// Single Quote.
        /// </summary>
        Single_Quote, 
        /// <summary>
        /// Other.
        /// </summary>
        Other,
        
        /// <summary>
        /// zero width joiner.
        /// </summary>
        ZWJ 

    }
}
