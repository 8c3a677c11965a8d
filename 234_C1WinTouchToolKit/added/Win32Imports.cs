// The toolkit's native calls (User32.X, Gdi32.X and the bare message/flag enums) are members of the
// shared C1.Util.Win.Win32 class (C1.Framework/src/Win32.Touch.cs).
global using User32 = C1.Util.Win.Win32;
global using Gdi32 = C1.Util.Win.Win32;
global using static C1.Util.Win.Win32;
// The GDI call Win32.Rectangle (217's GDI layer) would hide the drawing type of that name in these files.
global using Rectangle = System.Drawing.Rectangle;
