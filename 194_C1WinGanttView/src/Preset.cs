/*
 * Loads the embedded cursors and images in a static constructor by matching the last two
 * dot-separated segments of each manifest resource name. Numbered bar and shape images are filed
 * into inner and outer arrays, keyed by the digits in their names. Default colors and link-arrow
 * dimensions are set in the same constructor. After that the constructor builds a table with one
 * default BarStyle for each BarType. The drawing helpers take a numbered outer image, fill the
 * background with a caller-chosen color and draw the image over it. They then hand the result to
 * Util.MagentaToTransparent and either draw it centred in a rectangle or return it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.GanttView
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class Preset
    {
        // C1.Win.GanttView resources
        internal static readonly Bitmap[] InnerBars;
        internal static readonly Bitmap[] OuterBars;
        /// <summary>
        /// Slots are indexed by the two digits in names like Shape07i.png.
        /// </summary>
        internal static readonly Bitmap[] InnerShapes;
        internal static readonly Bitmap[] OuterShapes;

        /// <summary>
        /// Filled by FillStyleSet; GetBarStyle reads it.
        /// </summary>
        internal static Dictionary<BarType, BarStyle> _barStyles;

        /// <summary>
        /// These colors are not readonly, so other code in the assembly can replace the defaults
        /// after the static constructor has run.
        /// </summary>
        internal static Color DefaultMarqueeColor;
        internal static Color DraggedDeadlineColor;
        internal static Color DefaultSplitterColor;
        internal static Color DefaultStartFinishColor;
        internal static Color DefaultTodayColor;
        internal static Color DefaultNWTColor;
        internal static Color DefaultGroupBackColor;

        // Cursors for operations
        internal static readonly Cursor AddLinkCursor;
        internal static readonly Cursor ChangePercentCursor;
        internal static readonly Cursor CreateTaskCursor;
        internal static readonly Cursor MoveTaskCursor;
        internal static readonly Cursor StretchLeftCursor;
        internal static readonly Cursor StretchRightCursor;
        internal static readonly Cursor TaskMovingCursor;
        internal static readonly Cursor SplitTaskCursor;
        internal static readonly Bitmap LinkArrDown;
        internal static readonly Bitmap LinkArrLeft;
        internal static readonly Bitmap LinkArrRight;
        internal static readonly Bitmap LinkArrUp;
        internal static readonly Bitmap Palette;
        internal static readonly Bitmap LargeAim;
        internal static readonly Bitmap SmallAim;
        internal static readonly Bitmap LargeSel;
        internal static readonly Bitmap SmallSel;
        /// <summary>
        /// Both link-arrow dimensions are taken from the LinkArrUp image.
        /// </summary>
        internal static readonly int LinkArrowDepth;
        internal static readonly int LinkArrowWidth;

        static Preset()
        {
            // Bar arrays hold indices 0 to 9, matching one parsed digit. Shape arrays hold 0 to
            // 25, although two parsed digits could reach 99, so shape resources must be numbered
            // below 26 or the store throws IndexOutOfRangeException.
            InnerBars = new Bitmap[10];
            OuterBars = new Bitmap[10];
            InnerShapes = new Bitmap[26];
            OuterShapes = new Bitmap[26];

            DefaultMarqueeColor = Color.Red;
            DraggedDeadlineColor = Color.FromArgb(240, 106, 106);
            DefaultSplitterColor = Color.FromArgb(160, 160, 180);
            DefaultStartFinishColor = Color.Silver;
            DefaultTodayColor = Color.Orange;
            DefaultNWTColor = Color.WhiteSmoke;
            DefaultGroupBackColor = Color.LemonChiffon;

            Assembly myAssembly = Assembly.GetExecutingAssembly();

            foreach (string resName in myAssembly.GetManifestResourceNames())
            {
                // Finds the second-to-last dot. For "A.B.Resources.AddLink.cur" this gives name
                // "AddLink.cur". With no dot, or with a single dot, i ends at -1 and the whole
                // resource name is kept.
                int i = resName.LastIndexOf('.');
                if (i > 0) i = resName.LastIndexOf('.', i - 1);
                string name = resName.Substring(i + 1);
                // Matching is exact and case-sensitive on the last two segments.
                switch (name)
                {
                    case "AddLink.cur":
                        AddLinkCursor = new Cursor(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "ChangePercent.cur":
                        ChangePercentCursor = new Cursor(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "CreateTask.cur":
                        CreateTaskCursor = new Cursor(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "MoveTask.cur":
                        MoveTaskCursor = new Cursor(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "SplitTask.cur":
                        SplitTaskCursor = new Cursor(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "StretchLeft.cur":
                        StretchLeftCursor = new Cursor(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "StretchRight.cur":
                        StretchRightCursor = new Cursor(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "TaskMoving.cur":
                        TaskMovingCursor = new Cursor(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "LinkArrDown.png":
                        LinkArrDown = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "LinkArrLeft.png":
                        LinkArrLeft = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "LinkArrRight.png":
                        LinkArrRight = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "LinkArrUp.png":
                        LinkArrUp = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                        break;										
                    case "Palette.png":
                        Palette = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "LargeAim.png":
                        LargeAim = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "SmallAim.png":
                        SmallAim = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "LargeSel.png":
                        LargeSel = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                        break;
                    case "SmallSel.png":
                        SmallSel = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                        break;
                }
                // This runs for every resource, independently of the switch above. The "i.png"
                // test comes first so that inner images are not caught by the plain ".png" branch.
                if (name.EndsWith("i.png"))
                {
                    // For example, "Bar3i.png" has length 9, and Substring(3, 1) = "3" goes to
                    // InnerBars[3]. "Shape07i.png" has length 12, and "07" goes to InnerShapes[7].
                    if (name.Length == 9 && name.StartsWith("Bar"))
                        InnerBars[int.Parse(name.Substring(3, 1))] = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                    else if (name.Length == 12 && name.StartsWith("Shape"))
                        InnerShapes[int.Parse(name.Substring(5, 2))] = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                }
                else if (name.EndsWith(".png"))
                {
                    // The outer names are one character shorter: "Bar3.png" has length 8, and
                    // "Shape07.png" has length 11.
                    if (name.Length == 8 && name.StartsWith("Bar"))
                        OuterBars[int.Parse(name.Substring(3, 1))] = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                    else if (name.Length == 11 && name.StartsWith("Shape"))
                        OuterShapes[int.Parse(name.Substring(5, 2))] = new Bitmap(myAssembly.GetManifestResourceStream(resName));
                }
            }
            // LinkArrUp must have been found among the resources; otherwise this throws and the
            // type fails to initialize.
            LinkArrowDepth = LinkArrUp.Height;
            LinkArrowWidth = LinkArrUp.Width;

            // The dictionary must exist before FillStyleSet writes into it.
            _barStyles = new Dictionary<BarType, BarStyle>();
            FillStyleSet();
        }

        /// <summary>
        /// Entries are stored through the indexer, so calling this again overwrites every entry
        /// with these defaults instead of throwing on duplicate keys.
        /// </summary>
        internal static void FillStyleSet()
        {
            // Each BarType gets its own newly constructed BarStyle; properties not assigned keep
            // the BarStyle constructor's values.
            BarStyle bs;
            // Undefined
            bs = new BarStyle();
            // Undefined is left entirely at the constructor defaults.
            _barStyles[BarType.Undefined] = bs;
            // AutoTask
            bs = new BarStyle();
            bs.BarType = BarType.AutoTask;
            bs.BarShape = BarShape.ThickBar;
            bs.BarColor = Color.FromArgb(64, 135, 220);
            bs.RightText1_ID = -13;
            _barStyles[BarType.AutoTask] = bs;
            // ManualTask
            bs = new BarStyle();
            bs.BarType = BarType.ManualTask;
            bs.BarShape = BarShape.ThickBar;
            bs.BarColor = Color.FromArgb(25, 200, 209);
            bs.StartShape = 21;
            bs.EndShape = 22;
            bs.RightText1_ID = -13;
            _barStyles[BarType.ManualTask] = bs;
            // InactiveTask
            bs = new BarStyle();
            bs.BarType = BarType.InactiveTask;
            bs.BarShape = BarShape.Frame;
            bs.BarColor = Color.FromArgb(217, 235, 255);
            bs.RightText1_ID = -13;
            _barStyles[BarType.InactiveTask] = bs;
            // GroupTask
            bs = new BarStyle();
            bs.BarType = BarType.GroupTask;
            bs.BarShape = BarShape.MiddleBar;
            bs.StartShape = 17;
            bs.EndShape = 17;
            bs.RightText1_ID = -1;
            _barStyles[BarType.GroupTask] = bs;
            // SummaryTask
            bs = new BarStyle();
            bs.BarType = BarType.SummaryTask;
            bs.BarShape = BarShape.TopBar;
            bs.StartShape = 2;
            bs.EndShape = 2;
            // SummaryTask sets no BarColor, so it keeps the constructor default, as do GroupTask
            // and InactiveSummary.
            _barStyles[BarType.SummaryTask] = bs;
            // InactiveSummary
            bs = new BarStyle();
            bs.BarType = BarType.InactiveSummary;
            bs.BarShape = BarShape.HalfFrame;
            bs.StartShape = 2;
            bs.EndShape = 2;
            _barStyles[BarType.InactiveSummary] = bs;
            // ProjectSummary
            bs = new BarStyle();
            bs.BarType = BarType.ProjectSummary;
            bs.BarShape = BarShape.TopBar;
            bs.BarColor = Color.FromArgb(128, 128, 128);
            bs.StartShape = 2;
            bs.StartColor = Color.FromArgb(128, 128, 128);
            bs.EndShape = 2;
            bs.EndColor = Color.FromArgb(128, 128, 128);
            _barStyles[BarType.ProjectSummary] = bs;
            // Milestone
            bs = new BarStyle();
            bs.BarType = BarType.Milestone;
            bs.EndShape = 3;
            bs.RightText1_ID = -7;
            _barStyles[BarType.Milestone] = bs;
            // InactiveMilestone
            bs = new BarStyle();
            bs.BarType = BarType.InactiveMilestone;
            bs.EndShape = 25;
            bs.RightText1_ID = -7;
            _barStyles[BarType.InactiveMilestone] = bs;
            // Deadline
            bs = new BarStyle();
            bs.BarType = BarType.Deadline;
            bs.StartShape = 12;
            bs.StartColor = Color.FromArgb(0, 128, 0);
            _barStyles[BarType.Deadline] = bs;
            // DurationOnly
            bs = new BarStyle();
            bs.BarType = BarType.DurationOnly;
            bs.BarShape = BarShape.ThickBar;
            bs.BarColor = Color.FromArgb(185, 220, 230);
            bs.StartShape = 23;
            bs.StartColor = Color.White;
            bs.EndShape = 24;
            bs.EndColor = Color.White;
            _barStyles[BarType.DurationOnly] = bs;
            // InactiveDurationOnly
            bs = new BarStyle();
            bs.BarType = BarType.InactiveDurationOnly;
            bs.BarShape = BarShape.ThickBar;
            bs.BarColor = Color.FromArgb(217, 235, 255);
            bs.StartShape = 23;
            bs.StartColor = Color.White;
            bs.EndShape = 24;
            bs.EndColor = Color.White;
            _barStyles[BarType.InactiveDurationOnly] = bs;
            // DurationOnlyMilestone
            bs = new BarStyle();
            bs.BarType = BarType.DurationOnlyMilestone;
            bs.EndShape = 3;
            bs.EndColor = Color.LightGray;
            _barStyles[BarType.DurationOnlyMilestone] = bs;
            // StartOnly
            bs = new BarStyle();
            bs.BarType = BarType.StartOnly;
            bs.StartShape = 21;
            _barStyles[BarType.StartOnly] = bs;
            // FinishOnly
            bs = new BarStyle();
            bs.BarType = BarType.FinishOnly;
            bs.EndShape = 22;
            _barStyles[BarType.FinishOnly] = bs;
            // Progress
            bs = new BarStyle();
            bs.BarType = BarType.Progress;
            bs.BarShape = BarShape.MiddleBar;
            bs.BarColor = Color.FromArgb(63, 63, 63);
            _barStyles[BarType.Progress] = bs;
            // SummaryProgress
            bs = new BarStyle();
            bs.BarType = BarType.SummaryProgress;
            bs.BarShape = BarShape.MiddleBar;
            bs.BarColor = Color.Pink;
            _barStyles[BarType.SummaryProgress] = bs;
        }

        /// <summary>
        /// Throws KeyNotFoundException for any BarType that FillStyleSet did not add.
        /// </summary>
        internal static BarStyle GetBarStyle(BarType bt)
        {
            return _barStyles[bt];
        }

        /// <summary>
        /// Only indices 1 to 25 draw anything; 0 and out-of-range values return silently.
        /// </summary>
        internal static void DrawShape(int n, Graphics g, Rectangle r, Color c)
        {
            if (n > 0 && n < 26)
            {
                // Indices 23 and 24 are exchanged before the lookup, so a request for 23 draws
                // OuterShapes[24], and the reverse.
                if (n == 23) n = 24;
                else if (n == 24) n = 23;
                // The slot must have been filled from resources; a null slot throws on the Width
                // read.
                Bitmap bmp = OuterShapes[n];
                int w = bmp.Width;
                int h = bmp.Height;
                // The temporary bitmap is the size of the source image, not of r.
                Bitmap bi = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                Graphics bg = Graphics.FromImage(bi);
                // The fill comes before the image, so c shows wherever the source is not fully
                // opaque.
                bg.Clear(c);
                bg.DrawImage(bmp, 0, 0);
                bg.Dispose();
                // Receives both the tinted copy and the untinted source.
                Util.MagentaToTransparent(bi, bmp);
                // Centres the image when r is larger: if r.Width = 20 and w = 12, then dx = 8, X
                // moves right by 4 and Width becomes 12.
                int dx = r.Width - w;
                if (dx > 0)
                {
                    r.X += dx >> 1;
                    r.Width -= dx;
                }
                dx = r.Height - h;
                if (dx > 0)
                {
                    r.Y += dx >> 1;
                    r.Height -= dx;
                }
                // When r is smaller than the image in a dimension, that dimension is left
                // unchanged and DrawImage scales the image down into r.
                g.DrawImage(bi, r);
                // Only the temporary bitmap is disposed; g belongs to the caller.
                bi.Dispose();
            }
        }

        /// <summary>
        /// Uses the same index range and 23/24 exchange as DrawShape but returns a new image, which
        /// the caller owns and must dispose. Returns null outside 1 to 25.
        /// </summary>
        public static System.Drawing.Image CreateShape(int index, Color color)
        {
            if (index > 0 && index < 26)
            {
                if (index == 23) index = 24;
                else if (index == 24) index = 23;
                var original = OuterShapes[index];
                var w = original.Width;
                var h = original.Height;
                Bitmap result = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                // The using block releases the Graphics even if drawing throws.
                using (var g = Graphics.FromImage(result))
                {
                    g.Clear(color);
                    g.DrawImage(original, 0, 0);
                }
                Util.MagentaToTransparent(result, original);
                return result;
            }
            return null;
        }

        /// <summary>
        /// Accepts bar indices 1 to 9 only, so a loaded Bar0 image is never drawn here. Unlike the
        /// shape helpers, bar indices are not exchanged.
        /// </summary>
        internal static void DrawBarShape(int n, Graphics g, Rectangle r, Color c)
        {
            if (n > 0 && n < 10)
            {
                Bitmap bmp = OuterBars[n];
                int w = bmp.Width;
                int h = bmp.Height;
                Bitmap bi = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                Graphics bg = Graphics.FromImage(bi);
                bg.Clear(c);
                bg.DrawImage(bmp, 0, 0);
                bg.Dispose();
                Util.MagentaToTransparent(bi, bmp);
                // The centring is the same as in DrawShape: each dimension is reduced to the image
                // size and offset by half the excess.
                int dx = r.Width - w;
                if (dx > 0)
                {
                    r.X += dx >> 1;
                    r.Width -= dx;
                }
                dx = r.Height - h;
                if (dx > 0)
                {
                    r.Y += dx >> 1;
                    r.Height -= dx;
                }
                g.DrawImage(bi, r);
                bi.Dispose();
            }
        }
    }
}
