// The barcode names the report takes from 156 (BELVIVAN.BarCode), referenced under the alias BarCode156 because 095
// writes the WinForms engine's CodeType, directions, caption positions, caption alignment and GS1 composite kinds and
// options under the same names (see the project file): the option classes and the change notification only 156 holds.
extern alias BarCode156;

global using INotify = BarCode156::C1.BarCode.INotify;
global using Code49Options = BarCode156::C1.BarCode.Code49Options;
global using PDF417Options = BarCode156::C1.BarCode.PDF417Options;
global using QRCodeOptions = BarCode156::C1.BarCode.QRCodeOptions;
global using RssExpandedStackedOptions = BarCode156::C1.BarCode.RssExpandedStackedOptions;
global using DataMatrixOptions = BarCode156::C1.BarCode.DataMatrixOptions;
global using MicroPDF417Options = BarCode156::C1.BarCode.MicroPDF417Options;
global using MicroPDF417SymbolCompactionMode = BarCode156::C1.BarCode.MicroPDF417SymbolCompactionMode;
global using MicroPDF417SymbolVersion = BarCode156::C1.BarCode.MicroPDF417SymbolVersion;
global using QRCodeErrorLevel = BarCode156::C1.BarCode.QRCodeErrorLevel;
