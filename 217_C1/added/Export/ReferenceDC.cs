// ReferenceDC (in no part), written from its caller: 217's MetafileConverterBase (namespace C1.Util), which imports
// C1.Win.Parsing for it and nothing else. A device context that metafiles are converted against and whose transform
// the converter sets while it plays records: the screen's DC, or, asked for a printer, an information context of the
// best printer (as C1PrintController's reference DC), falling back to the screen's.
using System;
using C1.FenleVel;
using C1.Util.Win;

namespace C1.Win.Parsing
{
	public sealed class ReferenceDC : IDisposable
	{
		private IntPtr _hdc;
		private bool _printer;

		public ReferenceDC(bool printer)
		{
			if (printer)
			{
				string printerName = PrinterUtil.FindBestPrinter(300);
				if (!string.IsNullOrEmpty(printerName))
				{
					_hdc = PrinterUtil.CreatePrinterIC(printerName);
					_printer = _hdc != IntPtr.Zero;
				}
			}
			if (_hdc == IntPtr.Zero)
				_hdc = Win32.GetDC(IntPtr.Zero);
		}

		/// <summary>The device context.</summary>
		public IntPtr Hdc
		{
			get { return _hdc; }
		}

		public void Dispose()
		{
			if (_hdc == IntPtr.Zero)
				return;
			if (_printer)
				Win32.DeleteDC(_hdc);
			else
				Win32.ReleaseDC(IntPtr.Zero, _hdc);
			_hdc = IntPtr.Zero;
		}
	}
}
