// Namespaces the files import whose types (resources, services, designers) no part holds.
namespace C1.Win.Input.Resources { }
namespace C1.Win.Input.Services { }
namespace C1.Win.Input.Properties { }
namespace C1.Win.Input.ComponentModel { }
namespace C1.Win.Input.Editor { }
namespace C1.Framework.Themes { }
namespace C1.Win.Common { }
