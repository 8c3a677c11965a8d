// Namespaces the model files import (using) from the WPF edition's assemblies that are in no part; the files use no
// type of them. Declared empty here so the imports resolve.
namespace BELVIVAN.Document.Win { }
