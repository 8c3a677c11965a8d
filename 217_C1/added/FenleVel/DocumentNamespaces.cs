// Namespaces 217's full document partials (src/FenleVel/C1PrintDocument.cs, .PublicMembers.cs) import that no
// file of this build declares: the full engine's data binding, design-time editors, rendering, compatibility
// options and property bags, the serializers' bags, the library's event arguments and barcode namespaces.
namespace C1.FenleVel.DataBinding
{
}

namespace C1.FenleVel.Design
{
}

namespace C1.FenleVel.Rendering
{
}

namespace C1.FenleVel.Compatibility
{
}

namespace C1.FenleVel.Bag
{
}

namespace C1.FenleVel.NativeSerialization.Bag
{
}

namespace C1.Win.Args
{
}

namespace C1.Win.Barcode
{
}

