namespace BELVIVAN.DxToolkit
{
    /// <summary>
    /// The cursors the toolkit's elements ask for (in no part; written from DxCursors, which loads one handle per value:
    /// the system cursors first, then the cursors embedded as resources). Values run from zero without gaps.
    /// </summary>
    internal enum DxCursor
    {
        Arrow,
        IBeam,
        Wait,
        Cross,
        UpArrow,
        SizeNWSE,
        SizeNESW,
        SizeWE,
        SizeNS,
        SizeAll,
        No,
        Hand,
        AppStarting,
        Help,
        HSplit,
        VSplit,
        HandGrab,
        HandHover,
        NoMove2D,
        NoMoveHorizotal,
        NoMoveVertical,
        PanEast,
        PanNE,
        PanNorth,
        PanNW,
        PanSE,
        PanSouth,
        PanSW,
        PanWest,
    }
}
