namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// The part of a complex field a field character marks (WordprocessingML w:fldChar and the
    /// field code and result runs between them).
    /// </summary>
    internal enum FieldCharType
    {
        Begin,
        Code,
        Separate,
        Text,
        End
    }

    /// <summary>
    /// What a floating drawing canvas is positioned against (\shpbx*, \shpby* words).
    /// </summary>
    internal enum RtfCanvasRelationEnum
    {
        Margin = 0,
        Page = 1,
        Column = 2,
        Para = 3
    }

    /// <summary>
    /// How text flows around a drawing canvas: the \shpwr value (3: no wrap) or in line with the
    /// text (written as \shpwrk1).
    /// </summary>
    internal enum RtfCanvasFlowEnum
    {
        InText = 0,
        Default = 3,
        /// <summary>No wrapping, the canvas in front of the text (\shpwr3).</summary>
        InFrontOfText = 3,
        /// <summary>No wrapping, the canvas behind the text (\shpwr3; the canvas's IsBehindDocument says which).</summary>
        BehindText = 3
    }
}
