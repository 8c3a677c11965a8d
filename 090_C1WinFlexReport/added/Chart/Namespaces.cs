// Namespaces named by using directives of the chart fields' files whose types those files do not use.
namespace C1.Chart.SerializationHelpers { }
namespace C1.Win.Document.TextLayout { }
