// Written for the build: namespaces the files import with `using` whose own types are in no part and are not used
// by the files. Each is declared here so the imports resolve.
namespace C1.Data.Entity { }
namespace C1.Data.Filtering { }
namespace Microsoft.Windows.Design.AttributeAttachers { }
