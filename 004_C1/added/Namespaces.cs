// Namespaces of the design-server base that the sizer's designers import (C1.Win.Design.Server.*); the
// classes they use from it are in C1.Win.Design.Server.Designers.Generic, none from these.
namespace C1.Win.Design.Server.Designers.Actions { }
namespace C1.Win.Design.Server.Designers.BindingNavigatorDesigners { }
namespace C1.Win.Design.Server.Designers.Templates.Action { }
namespace C1.Win.Design.Server.Designers.Templates.Commands { }
namespace C1.Win.Design.Server.Interfaces { }
namespace C1.Win.Design.Server.Services { }
namespace C1.Win.Design.Server.Util { }
