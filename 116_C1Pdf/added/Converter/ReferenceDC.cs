// ReferenceDC, for the metafile converter's base (217's src/Util/MetafileConverterBase.cs, namespace C1.Util, which
// imports C1.Win.Parsing for it), compiled here with the base and 116's PdfMetafileConverter: in place of the one
// written before in 217's added/Export, whose printer search was 217's PrinterUtil, which this library cannot reach. A device
// context that metafiles are converted against and whose transform the converter sets while it plays records: the
// screen's DC, or, asked for a printer, an information context of the default printer, falling back to the screen's.
using System;
using System.Drawing.Printing;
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
				string printerName = null;
				try
				{
					printerName = new PrinterSettings().PrinterName;
				}
				catch (Exception)
				{
					// No print system: the screen's DC is used.
				}
				if (!string.IsNullOrEmpty(printerName))
				{
					// Creating a printer DC can change the FPU control word; the guard restores it.
					using (new Win32.FixFpu())
						_hdc = Win32.CreateIC("WINSPOOL", printerName, IntPtr.Zero, IntPtr.Zero);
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
