// Namespaces the Word model's files name in a using directive where this edition keeps none of their types
// (RtfParagraph: C1.BaseLib and BELVIVAN.Word.Base).
namespace C1.BaseLib
{
}

namespace BELVIVAN.Word.Base
{
}
