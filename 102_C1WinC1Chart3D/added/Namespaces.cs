// The namespaces C1.Win.C1Chart3D.MD and Chart3DSerializer that the data-set and style files import;
// nothing the 3D chart builds on is left in them, so they are declared empty here.
namespace C1.Win.C1Chart3D.MD { }
namespace Chart3DSerializer { }
