/*
 * Registers multipage TIFF export: the provider creates a new TiffFilter for each export, proposes
 * the tiff extension, takes its display name from the localized strings and shows TiffOptionsForm
 * for the options.
 */
using System;
using C1.Util.DX.WIC;
using C1.Win.Document.Util;
using C1.Win.Document.Util.Debug;
using System.Drawing.Imaging;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DXGI;
using C1.Util.DX.Storage;

namespace C1.Win.Document.Export
{
	public class TiffExportProvider : RasterImageExportProvider
	{
		//---------------------------------------
		public override ExportFilter NewExporter()
		{
			return new TiffFilter();
		}

		//---------------------------------------
		public override string DefaultExtension
		{
			get { return "tiff"; }
		}
		//---------------------------------------
		public override string FormatName
		{
			get { return Strings.ExportTiff; }
		}

		//---------------------------------------
		public override Type OptionsFormClass
		{
			get { return typeof(TiffOptionsForm); }
		}
	}
}
