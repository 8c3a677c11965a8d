namespace C1.ElbeLio
{
    /// <summary>
    /// The Windows character sets of fonts (GDI's LOGFONT lfCharSet, RTF's \fcharsetN) that the
    /// RTF formatter maps to code pages (RtfElementFormater.GetEncoding).
    /// </summary>
    internal enum C1FontCharSets
    {
        Ansi = 0,
        Default = 1,
        Symbol = 2,
        Mac = 77,
        Japan = 128,
        Korea = 129,
        Jhng = 130,
        China = 134,
        ChineseTw = 136,
        Greek = 161,
        Turkish = 162,
        Vietnamese = 163,
        Hebrew = 177,
        Arabic = 178,
        Baltic = 186,
        Russian = 204,
        Thai = 222,
        EastEurope = 238,
        Oem = 255
    }
}
