namespace BELVIVAN.Document.Util
{
    /// <summary>
    /// The byte base keeps per-character property tables small, with each member stored in one
    /// byte.
    /// </summary>
    internal enum GraphemeBreak : byte
    {
        Control,
        CR,
        E_Base,
        E_Base_GAZ,
        E_Modifier,
        Extend,
        Glue_After_Zwj,
        L,
        LF,
        LV,
        LVT,
        Prepend,
        Regional_Indicator,
        SpacingMark,
        T,
        V,
        Other,
        ZWJ,
    }

    /// <summary>
    /// The trailing semicolon after the enum body is legal C# and has no effect.
    /// </summary>
    internal enum EastAsianWidth : byte
    {
        A, F, H, N, Na, W
    };

    /// <summary>
    /// The Unicode Bidirectional Algorithm assigns a class to each character based on the 
    /// heavily-augmented value defined by the Unicode Character Database, 
    /// to which extra classes have been added for embeddings and overrides. 
    /// This stuff is used in the UBA.
    /// </summary>
    public enum BidiClass : byte
    {
        AL, AN, B, BN,
        CS, EN, ES, ET,
        FSI, L, LRE, LRI,
        LRO, NSM, ON, PDF,
        PDI, R, RLE, RLI,
        RLO, S, WS,
    }

    /// <summary>
    /// Member order sets the numeric values, with Lu equal to zero, so inserting a member shifts
    /// every later value.
    /// </summary>
    public enum GeneralCategory : byte
    {
        Lu, // uppercase letters
        Ll, // lowercase letters
        Lt, // digraphic letters
        Lm, // modifier letters
        Lo, // other letters
        Mn, // nonspacing marks
        Mc, // spacing combining marks
        Me, // enclosing marks
        Nd, // decimal numbers
        Nl, // letter numbers
        No, // other numbers
        Pc, // connector punctuation
        Pd, // dash punctuation
        Ps, // open punctuation (start quotes)
        Pe, // close punctuation (end quotes)
        Pi, // initial punctuation (start quotes)
        Pf, // final punctuation (dd quotes)
        Po, // other punctuation
        Sm, // mathematical symbols
        Sc, // currency symbols
        Sk, // modifier symbols
        So, // other symbols
        Zs, // all whitespace
        Zl, // line separators
        Zp, // paragraph separators
        Cc, // control codes
        Cf, // invisible format specification
        Cs, // unpaired surrogates, see [Unicode3.0], page 5-7. 
        Co, // private use characters
        Cn  // noncharacters
    }
}
