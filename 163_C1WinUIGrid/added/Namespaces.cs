// Written for the build: namespaces the grid's files name in using directives and no file declares.
namespace C1.WinUI.Internal { }
namespace C1.WinUI.CellsInternal { }
