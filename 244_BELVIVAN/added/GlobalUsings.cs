// The toolkit's files name the Direct2D wrapper as Util.DX (from within the maker's root namespace C1):
// Util is C1.Util throughout this assembly.
global using Util = C1.Util;
// The scroll bar and viewer read from 065 take a bitmap's resolution into out parameters: the stand-in's extension
// for that is in namespace C1, which encloses 065's namespace but not this edition's.
global using static C1.BitmapDpiExtensions;
// The host reads a bitmap source's resolution into out parameters through the stand-in's extension (C1.Util.DX.WIC,
// which the host names by the alias WIC only).
global using static C1.Util.DX.WIC.BitmapSourceResolutionExtensions;
