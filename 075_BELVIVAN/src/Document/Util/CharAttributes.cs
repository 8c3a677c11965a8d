using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Document.Util { }
