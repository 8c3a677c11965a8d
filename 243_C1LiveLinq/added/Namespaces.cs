// Written for the build: namespaces the files import with `using` whose own types are in no part. Each is
// declared here so the imports resolve; the types the files actually use from them are written in added/
// (or are still missing, and the files that need them stay out of the build).
namespace C1.LiveLinq.AttachedBehavior { }
namespace C1.LiveLinq.Conversion { }
namespace C1.LiveLinq.Diagnostics { }
namespace C1.LiveLinq.Extensions { }
namespace C1.LiveLinq.Helpers { }
namespace C1.LiveLinq.LiveViews.Constant { }
namespace C1.LiveLinq.LiveViews.Filtering { }
namespace C1.LiveLinq.LiveViews.In { }
namespace C1.LiveLinq.LiveViews.Linking { }
namespace C1.LiveLinq.LiveViews.SetOperations { }
namespace C1.LiveLinq.LiveViews.SetOperators { }
namespace C1.LiveLinq.LiveViews.Skipping { }
namespace C1.LiveLinq.LiveViews.Source { }
namespace C1.LiveLinq.LiveViews.Taking { }
namespace C1.LiveLinq.Mapping { }
namespace C1.LiveLinq.OpBagImpl { }
namespace C1.LiveLinq.Operators { }
namespace C1.LiveLinq.Optimization.GlobalOptimization { }
namespace C1.LiveLinq.Optimization.Substitutions { }
namespace C1.LiveLinq.Optimization.ToSql { }
namespace C1.LiveLinq.Properties { }
namespace C1.LiveLinq.Transactions { }
namespace C1.LiveLinq.Undo { }
namespace C1.LiveLinq.Updates { }
namespace C1.LiveLinq.Indexing.Search.Enumerable { }
namespace C1.LiveLinq.Indexing.Search.Partitioning { }
namespace Microsoft.Linq.Expressions { }
namespace C1.LiveLinq.Collections.Aux { }
namespace C1.Util { }
