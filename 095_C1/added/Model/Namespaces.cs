// Namespaces the model files import (using) from assemblies of the product that are in no part (the report
// engine, the viewer UI, the material fragments); the files use no type of them. Declared empty here so the
// imports resolve.
namespace C1.FenleVel { }
namespace C1.Win.Document.UI { }
namespace C1.Win.Document.Internal { }
namespace C1.Win.Document.MaterialFragments { }
namespace C1.Win.Barcode { }
namespace GrapeCity.Documents.Svg { }
