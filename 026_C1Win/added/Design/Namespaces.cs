// The namespaces the designer files import that hold nothing this assembly uses (issue 22, T18): the engine's
// localization namespace holds no public type, so it is not seen from here.
namespace C1.Win.Common.Design { }
namespace C1.FenleVel.Localization { }
