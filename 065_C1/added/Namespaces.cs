// Namespaces named by using directives of the viewer's first-commit files whose types those files do not use
// (other editions' namespaces); declared so the directives resolve.
namespace GcManipulations { }
namespace C1.Document { }
namespace C1.Win.DxShared { }
namespace C1.Win.DxToolkit.Barcode { }
namespace C1.Win.FlexViewer.Ribbon { }
namespace C1.Win.FlexViewer.Toolbar { }
namespace C1.Win.FlexViewer.Parameters { }
namespace C1.Win.Document.Text { }
namespace C1.Win.Document.Rendering { }
namespace C1.Win.Document.Pdf { }
namespace C1.Win.Document.Parameters { }
namespace C1.Util.DX.Direct2D.Wpf { }
namespace C1.Util.DX.DirectWrite.Controls { }
