/*
 * Holds chart resources built once, when the class is first used: cursors, print-style images, and
 * bar and shape bitmaps loaded from the assembly's embedded resources, plus a table of default bar
 * styles for each bar type. The static constructor matches each resource by the last two
 * dot-separated parts of its name, then fills the style table. GetBarStyle reads that table, and
 * DrawBarShape recolours a bitmap in place.
 */
using C1.GanttView;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BELVIVAN.GanttView
{
    internal static class Preset
    {
        /// <summary>
        /// Slot n holds the resource named Bar plus the single digit n plus a four-character
        /// extension; slots with no matching resource stay null.
        /// </summary>
        internal static readonly System.Drawing.Bitmap[] OuterBars = new System.Drawing.Bitmap[10];
        /// <summary>
        /// Indexed by the two digits after Shape in names such as Shape07 with a four-character
        /// extension.
        /// </summary>
        internal static readonly System.Drawing.Bitmap[] OuterShapes = new System.Drawing.Bitmap[26];

        /// <summary>
        /// Slot 0 is General, slot 1 LegendEveryPage and slot 2 LegendLastPage.
        /// </summary>
        internal static readonly System.Windows.Controls.Image[] PrintStyleImage = new System.Windows.Controls.Image[3];

        /// <summary>
        /// Keyed by bar type, created in the static constructor and filled by FillStyleSet.
        /// </summary>
        internal static Dictionary<BarType, BarStyle> _barStyles;

        /// <summary>
        /// Each cursor is set only in the static constructor and stays null when the assembly has
        /// no resource with the matching name.
        /// </summary>
        internal static readonly Cursor AddLinkCursor;
        internal static readonly Cursor ChangePercentCursor;
        internal static readonly Cursor CreateTaskCursor;
        internal static readonly Cursor MoveTaskCursor;
        internal static readonly Cursor SplitTaskCursor;
        internal static readonly Cursor StretchLeftCursor;
        internal static readonly Cursor StretchRightCursor;
        internal static readonly Cursor TaskMovingCursor;
        internal static readonly int LinkArrowDepth = 5;

        static Preset()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            foreach (string res in myAssembly.GetManifestResourceNames())
            {
                // Finds the second-to-last dot, so a resource named Root.Cursors.AddLink.cur
                // reduces to AddLink.cur. With no dot, n is -1 and the whole name is kept; with a
                // single dot, the inner search returns -1 and the whole name is kept too.
                int n = res.LastIndexOf('.');
                if (n > 0)
                {
                    n = res.LastIndexOf('.', n - 1);
                }

                string resName = res.Substring(n + 1);
                // Matched cases end with continue, so known cursor and image names never reach the
                // Bar and Shape checks below.
                switch (resName)
                {

                    case "AddLink.cur":

                        AddLinkCursor = new Cursor(myAssembly.GetManifestResourceStream(res));
                        continue;
                    case "ChangePercent.cur":

                        ChangePercentCursor = new Cursor(myAssembly.GetManifestResourceStream(res));
                        continue;
                    case "CreateTask.cur":

                        CreateTaskCursor = new Cursor(myAssembly.GetManifestResourceStream(res));
                        continue;
                    case "MoveTask.cur":

                        MoveTaskCursor = new Cursor(myAssembly.GetManifestResourceStream(res));
                        continue;
                    case "SplitTask.cur":

                        SplitTaskCursor = new Cursor(myAssembly.GetManifestResourceStream(res));
                        continue;
                    case "StretchLeft.cur":

                        StretchLeftCursor = new Cursor(myAssembly.GetManifestResourceStream(res));
                        continue;
                    case "StretchRight.cur":

                        StretchRightCursor = new Cursor(myAssembly.GetManifestResourceStream(res));
                        continue;
                    case "TaskMoving.cur":

                        TaskMovingCursor = new Cursor(myAssembly.GetManifestResourceStream(res));
                        continue;
                    case "General.png":

                        System.Windows.Controls.Image imgGeneral = new System.Windows.Controls.Image();
                        BitmapImage biGeneral = new BitmapImage();
                        // BitmapImage accepts StreamSource only between BeginInit and EndInit;
                        // EndInit starts loading from the resource stream.
                        biGeneral.BeginInit();
                        biGeneral.StreamSource = myAssembly.GetManifestResourceStream(res);
                        biGeneral.EndInit();
                        imgGeneral.Source = biGeneral;
                        PrintStyleImage[0] = imgGeneral;
                        continue;
                    case "LegendEveryPage.png":

                        System.Windows.Controls.Image imgEveryPage = new System.Windows.Controls.Image();
                        BitmapImage biEveryPage = new BitmapImage();
                        biEveryPage.BeginInit();
                        biEveryPage.StreamSource = myAssembly.GetManifestResourceStream(res);
                        biEveryPage.EndInit();
                        imgEveryPage.Source = biEveryPage;
                        PrintStyleImage[1] = imgEveryPage;
                        continue;
                    case "LegendLastPage.png":

                        System.Windows.Controls.Image imgLastPage = new System.Windows.Controls.Image();
                        BitmapImage biLastPage = new BitmapImage();
                        biLastPage.BeginInit();
                        biLastPage.StreamSource = myAssembly.GetManifestResourceStream(res);
                        biLastPage.EndInit();
                        imgLastPage.Source = biLastPage;
                        PrintStyleImage[2] = imgLastPage;
                        continue;
                }
                // Length 8 fits Bar, one digit and a four-character extension, so Bar3.png fills
                // OuterBars[3]; the extension itself is not checked.
                if (resName.Length == 8 && resName.StartsWith("Bar"))
                {
                    OuterBars[int.Parse(resName.Substring(3, 1))] = new System.Drawing.Bitmap(myAssembly.GetManifestResourceStream(res));
                    continue;
                }
                else if (resName.Length == 11 && resName.StartsWith("Shape"))
                {
                    // Length 11 fits Shape, two digits and a four-character extension, so
                    // Shape07.png fills OuterShapes[7].
                    OuterShapes[int.Parse(resName.Substring(5, 2))] = new System.Drawing.Bitmap(myAssembly.GetManifestResourceStream(res));
                    continue;
                }
            }
            // The style table is built after the resources, so it exists as soon as the static
            // constructor finishes.
            _barStyles = new Dictionary<BarType, BarStyle>();
            FillStyleSet();
        }

        /// <summary>
        /// Each entry is replaced with a new BarStyle through the indexer, so calling this again
        /// resets every type listed here to these defaults.
        /// </summary>
        internal static void FillStyleSet()
        {
            // Undefined gets a BarStyle with only its constructor defaults.
            BarStyle bs = new BarStyle();
            _barStyles[BarType.Undefined] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.AutoTask;
            bs.BarShape = BarShape.ThickBar;
            bs.BarColor = Color.FromRgb(64, 135, 220);
            bs.RightText1_ID = -13;
            _barStyles[BarType.AutoTask] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.ManualTask;
            bs.BarShape = BarShape.ThickBar;
            bs.BarColor = Color.FromRgb(25, 200, 209);
            bs.StartShape = 21;
            bs.EndShape = 22;
            bs.RightText1_ID = -13;
            _barStyles[BarType.ManualTask] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.GroupTask;
            bs.BarShape = BarShape.MiddleBar;
            bs.StartShape = 17;
            bs.EndShape = 17;
            bs.RightText1_ID = -1;
            _barStyles[BarType.GroupTask] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.SummaryTask;
            bs.BarShape = BarShape.TopBar;
            bs.StartShape = 2;
            bs.EndShape = 2;
            _barStyles[BarType.SummaryTask] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.ProjectSummary;
            bs.BarShape = BarShape.TopBar;
            bs.BarColor = Color.FromRgb(128, 128, 128);
            bs.StartShape = 2;
            bs.StartColor = Color.FromRgb(128, 128, 128);
            bs.EndShape = 2;
            bs.EndColor = Color.FromRgb(128, 128, 128);
            _barStyles[BarType.ProjectSummary] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.Milestone;
            bs.EndShape = 3;
            bs.RightText1_ID = -7;
            _barStyles[BarType.Milestone] = bs;

            // Only the start shape and colour are set here. BarHeight comes from BarStyle's
            // defaults and sizes the deadline hit band in HitTestChartInfo.
            bs = new BarStyle();
            bs.BarType = BarType.Deadline;
            bs.StartShape = 12;
            bs.StartColor = Color.FromRgb(0, 128, 0);
            _barStyles[BarType.Deadline] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.DurationOnly;
            bs.BarShape = BarShape.ThickBar;
            bs.BarColor = Color.FromRgb(185, 220, 230);
            bs.StartShape = 23;
            bs.StartColor = Colors.White;
            bs.EndShape = 24;
            bs.EndColor = Colors.White;
            _barStyles[BarType.DurationOnly] = bs;

            // Same shapes and end colours as DurationOnly; only the bar colour differs.
            bs = new BarStyle();
            bs.BarType = BarType.InactiveDurationOnly;
            bs.BarShape = BarShape.ThickBar;
            bs.BarColor = Color.FromRgb(217, 235, 255);
            bs.StartShape = 23;
            bs.StartColor = Colors.White;
            bs.EndShape = 24;
            bs.EndColor = Colors.White;
            _barStyles[BarType.InactiveDurationOnly] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.DurationOnlyMilestone;
            bs.EndShape = 3;
            bs.EndColor = Colors.LightGray;
            _barStyles[BarType.DurationOnlyMilestone] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.StartOnly;
            bs.StartShape = 21;
            _barStyles[BarType.StartOnly] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.FinishOnly;
            bs.EndShape = 22;
            _barStyles[BarType.FinishOnly] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.Progress;
            bs.BarShape = BarShape.MiddleBar;
            bs.BarColor = Color.FromRgb(63, 63, 63);
            _barStyles[BarType.Progress] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.SummaryProgress;
            bs.BarShape = BarShape.MiddleBar;
            bs.BarColor = Colors.Pink;
            _barStyles[BarType.SummaryProgress] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.InactiveTask;
            bs.BarShape = BarShape.Frame;
            bs.BarColor = Color.FromRgb(217, 235, 255);
            bs.RightText1_ID = -13;
            _barStyles[BarType.InactiveTask] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.InactiveSummary;
            bs.BarShape = BarShape.HalfFrame;
            bs.StartShape = 2;
            bs.EndShape = 2;
            _barStyles[BarType.InactiveSummary] = bs;

            bs = new BarStyle();
            bs.BarType = BarType.InactiveMilestone;
            bs.EndShape = 25;
            bs.RightText1_ID = -7;
            _barStyles[BarType.InactiveMilestone] = bs;
        }

        /// <summary>
        /// Indexes the table directly, so a bar type with no entry throws KeyNotFoundException.
        /// </summary>
        internal static BarStyle GetBarStyle(BarType bt)
        {
            return _barStyles[bt];
        }

        /// <summary>
        /// Recolours every visible, non-white pixel of bitmap with color, leaving transparent and
        /// pure white pixels as they are. A null bitmap is replaced through ref by a new blank
        /// bitmap instead.
        /// </summary>
        internal static void DrawBarShape(ref WriteableBitmap bitmap, Color color)
        {
            if (bitmap != null)
            {
                // Bytes per row are the bits per pixel rounded up to whole bytes, times the width.
                // For a 32-bit format 66 pixels wide that is 4 × 66 = 264.
                int stride = (bitmap.Format.BitsPerPixel + 7) / 8 * bitmap.PixelWidth;
                byte[] pixels = new byte[bitmap.PixelHeight * stride];
                bitmap.CopyPixels(pixels, stride, 0);
                // Steps 4 bytes per pixel and reads them as blue, green, red and alpha, the byte
                // order of 32-bit BGRA formats such as Pbgra32.
                for (int i = 0; i < pixels.Length; i += 4)
                {
                    Color pixcolor = new Color()
                    {
                        A = pixels[i + 3],
                        B = pixels[i + 0],
                        G = pixels[i + 1],
                        R = pixels[i + 2],
                    };
                    // Pixels with zero alpha, and those exactly equal to opaque white, are left
                    // unchanged.
                    if (pixels[i + 3] != 0 && !pixcolor.Equals(Colors.White))
                    {
                        pixels[i] = color.B;
                        pixels[i + 1] = color.G;
                        pixels[i + 2] = color.R;
                        // The new alpha is the colour's alpha, so an opaque colour gives an
                        // opaque pixel.
                        pixels[i + 3] = color.A;
                    }
                }
                // Writes the whole modified buffer back over the full image area with the same
                // stride.
                bitmap.WritePixels(new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight), pixels, stride, 0);
            }
            else
            {
                // The new 66 × 11 Pbgra32 bitmap at 96 dpi reaches the caller through ref and is
                // not coloured on this call.
                bitmap = new WriteableBitmap(66, 11, 96, 96, PixelFormats.Pbgra32, null);
            }
        }
    }
}
