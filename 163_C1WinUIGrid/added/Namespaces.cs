// Written for the build: namespaces the grid's files name in using directives and no file declares.
namespace C1.WinUI.Internal { }
namespace C1.WinUI.CellsInternal { }
namespace C1.WinUI.GridControl { }
namespace C1.WinUI.Grid.Helpers { }
namespace C1.WinUI.Grid.CellFactories { }
namespace C1.WinUI.Grid.MultiRow { }
namespace C1.WinUI.Grid.Groups { }
namespace C1.WinUI.Filter { }
namespace C1.Framework { }
namespace C1.WinUI.GridControl.Classes { }
namespace C1.WinUI.GridControl.Cells { }
