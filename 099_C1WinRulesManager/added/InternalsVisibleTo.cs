using System.Runtime.CompilerServices;

// The rules model is internal until the C1RulesManager control builds (see the project file).
[assembly: InternalsVisibleTo("RulesManager.Tests")]
[assembly: InternalsVisibleTo("RulesManagerExample")]
[assembly: InternalsVisibleTo("C1.Win.FlexGrid")] // the grid writes its XML images with added/BinarySerializer.cs
