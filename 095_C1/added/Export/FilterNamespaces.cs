// Namespaces export filters import and call nothing in, in no part: the TIFF filter and its provider's
// `using C1.Win.Document.Util.Debug;` and the CSV filter's `using C1.Win.PdfDocument;`. They are declared empty.
namespace C1.Win.Document.Util.Debug
{
}

namespace C1.Win.PdfDocument
{
}
