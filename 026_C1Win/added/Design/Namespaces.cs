// The namespaces the designer files import that hold nothing this assembly uses: the engine's
// localization namespace holds no public type, so it is not seen from here.
namespace C1.Win.Common.Design { }
namespace C1.FenleVel.Localization { }
// The namespaces the designers, glyphs and designer forms import that hold nothing this assembly uses.
namespace CompatDesigner { }
namespace C1.Win.Preview { }
namespace C1.Win.C1PrintPreview { }
namespace C1.Win.C1Document { }
namespace C1.Win.Util.Design { }
namespace C1.Win.FenleVel.Design.Designers { }
namespace C1.Win.FenleVel.Design.DesignerActionLists { }
