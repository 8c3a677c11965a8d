// Written for the build: the ready-made icons the WPF grid (BELVIVAN.Grid, read from the WinUI grid 163/096) shows in
// its headers, new row, filter and selection menu. 180's are SVG files that no part holds; these are path icons drawn
// on the same 16 x 16 box as the other WPF icons.
namespace BELVIVAN.Core
{
    public partial class C1IconTemplate
    {
        /// <summary>
        /// A chevron pointing up.
        /// </summary>
        public static C1IconTemplate ChevronUp { get; private set; } = CreatePathIconTemplate("M2,10.6 L3.1,11.7 L8,6.8 L12.9,11.7 L14,10.6 L8,4.6 Z");

        /// <summary>
        /// A six-armed star (the new row's marker).
        /// </summary>
        public static C1IconTemplate Asterisk { get; private set; } = CreatePathIconTemplate(
            "F1 M7.25,2 H8.75 V6.7 L12.8,4.35 L13.55,5.65 L9.5,8 L13.55,10.35 L12.8,11.65 L8.75,9.3 V14 H7.25 V9.3 L3.2,11.65 L2.45,10.35 L6.5,8 L2.45,5.65 L3.2,4.35 L7.25,6.7 Z");

        /// <summary>
        /// A funnel (a filtered column).
        /// </summary>
        public static C1IconTemplate Funnel { get; internal set; } = CreatePathIconTemplate("M2,3 H14 L9.5,8.5 V14 L6.5,12.5 V8.5 Z");

        /// <summary>
        /// A pencil (the row being edited).
        /// </summary>
        public static C1IconTemplate Edit { get; private set; } = CreatePathIconTemplate("M11,2 L14,5 L6,13 L2,14 L3,10 Z");

        /// <summary>
        /// A framed square.
        /// </summary>
        public static C1IconTemplate SelectAll { get; private set; } = CreatePathIconTemplate("M2,2 H14 V14 H2 Z M3.5,3.5 V12.5 H12.5 V3.5 Z M5.5,5.5 H10.5 V10.5 H5.5 Z");

        /// <summary>
        /// Scissors.
        /// </summary>
        public static C1IconTemplate Cut { get; private set; } = CreatePathIconTemplate(
            "F1 M4.5,10 A2,2 0 1 0 4.5,14 A2,2 0 1 0 4.5,10 Z M11.5,10 A2,2 0 1 0 11.5,14 A2,2 0 1 0 11.5,10 Z M5.5,9.5 L11,2 L12,2.6 L6.8,10.3 Z M10.5,9.5 L5,2 L4,2.6 L9.2,10.3 Z");

        /// <summary>
        /// Two overlapping sheets.
        /// </summary>
        public static C1IconTemplate Copy { get; private set; } = CreatePathIconTemplate("M5,1 H14 V11 H5 Z M6.5,2.5 V9.5 H12.5 V2.5 Z M2,4 H3.5 V13.5 H11 V15 H2 Z");

        /// <summary>
        /// A clipboard.
        /// </summary>
        public static C1IconTemplate Paste { get; private set; } = CreatePathIconTemplate("M3,3 H6 V2 H10 V3 H13 V15 H3 Z M4.5,4.5 V13.5 H11.5 V4.5 Z");

        /// <summary>
        /// An arrow turning back to the left.
        /// </summary>
        public static C1IconTemplate Undo { get; private set; } = CreatePathIconTemplate("F1 M2,6 L6,2 V4.5 H9.5 A4.5,4.5 0 0 1 9.5,13.5 H6 V12 H9.5 A3,3 0 0 0 9.5,6 H6 V10 Z");

        /// <summary>
        /// A cross.
        /// </summary>
        public static C1IconTemplate Delete { get; private set; } = CreatePathIconTemplate(
            "M3.1,2 L8,6.9 L12.9,2 L14,3.1 L9.1,8 L14,12.9 L12.9,14 L8,9.1 L3.1,14 L2,12.9 L6.9,8 L2,3.1 Z");
    }
}
