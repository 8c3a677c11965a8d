// Namespaces the Word model's files name in a using directive where this edition keeps none of their types
// (075's RtfString: C1.ElbeLio.Fields; 095's RtfParagraph: C1.ElbeLio.Canvas.Objects).
namespace C1.ElbeLio.Fields
{
}

namespace C1.ElbeLio.Canvas.Objects
{
}
