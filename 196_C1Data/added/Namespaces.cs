// Written for the build: namespaces the files import with `using` whose own types are in no part and are not used
// by the files. Each is declared here so the imports resolve.
namespace C1.Data.Internal { }
namespace C1.Data.RemoteDb { }
namespace C1.LiveLinq.Linq { }
