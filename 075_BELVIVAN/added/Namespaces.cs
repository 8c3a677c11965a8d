// Namespaces the model files import (using) from the WPF edition's assemblies that are in no part; the files use no
// type of them. Declared empty here so the imports resolve.
namespace BELVIVAN.Document.Win { }
// Imported by the GcPdf back end (C1GcGraphics): the DirectX helpers of the WPF edition and the drawing library's
// internals, of which it uses no type.
namespace C1.Win.DX.Helpers { }
namespace GrapeCity.Documents.Drawing.Internal { }
