// The print style members the theme designer's schedule primitive (080_GardeRel) sets on the styles it shows:
// the name of the style, the document it is loaded from, its preview picture and the context it prints.
// The document engine that reads them is out of the build (see PrintInfo.cs); they are held here.
using System;
using System.Drawing;

namespace C1.Schedule.Printing
{
    /// <summary>
    /// What a print style prints: a range of dates, the selected appointments, or the schedule's notes.
    /// </summary>
    [Flags]
    public enum PrintContextType
    {
        /// <summary>A range of dates.</summary>
        DateRange = 1,
        /// <summary>The selected appointments.</summary>
        Appointment = 2,
        /// <summary>The schedule's notes (a memo page).</summary>
        ScheduleNotes = 4
    }

    public partial class PrintStyle
    {
        private PrintContextType _context = PrintContextType.DateRange;

        /// <summary>The style's name.</summary>
        public string StyleName { get; set; }

        /// <summary>The document the style is loaded from.</summary>
        public string StyleSource { get; set; }

        /// <summary>The picture that shows how the printed page looks.</summary>
        public Image PreviewImage { get; set; }

        /// <summary>What the style prints; a range of dates unless set.</summary>
        public PrintContextType Context
        {
            get { return _context; }
            set { _context = value; }
        }
    }
}
