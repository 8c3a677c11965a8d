using System.Runtime.CompilerServices;

// The rules model is internal until the C1RulesManager control builds (see the project file).
[assembly: InternalsVisibleTo("RulesManager.Tests")]
[assembly: InternalsVisibleTo("RulesManagerExample")]
