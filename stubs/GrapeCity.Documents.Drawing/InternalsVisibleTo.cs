// The WPF document engine (075, BELVIVAN.Document) builds its GcPdf back end (C1GcGraphics) on this stand-in's internal
// path type, as the WinForms edition does (GcGraphics.cs). 075's own PathEx and ArcSegmentExt, compiled into
// this namespace there, then see the stand-in's IPath and ArcSegment: 075's build step reads PathEx with the model's
// IPath named in full and ArcSegmentExt with the stand-in's enum fields cast to the model's arc size and sweep.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BELVIVAN.Document")]
