// Namespaces the design-time files import (the older editions' design helpers lived in them) and of
// which they use no class; the helpers they do call are written in this folder under their namespaces.
namespace C1.Win.C1Ribbon.Classes { }
namespace C1.Windows.Design { }
namespace C1.Design { }
namespace C1.Util.Design.ShowtimeService { }
namespace C1.Util.Design.Behaviors { }
namespace C1.Util.Win { }
