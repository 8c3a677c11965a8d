namespace C1.BarCode
{
	using System;
	using System.Text;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Controls;

	#region enums
	/// <summary>
	/// BarCode Type
	/// </summary>
	public enum CodeType
	{
		/// <summary>none</summary>
		None = (int)BarStyle.cbsNone,
		/// <summary>Ansi39</summary>
		Ansi39 = (int)BarStyle.cbsAnsi39,
		/// <summary>Ansi39x</summary>
		Ansi39x = (int)BarStyle.cbsAnsi39x,
		/// <summary>Code_2_of_5</summary>
		Code_2_of_5 = (int)BarStyle.cbsCode2Of5,		//2 of 5
		/// <summary>Code25intlv</summary>
		Code25intlv = (int)BarStyle.cbsCode25Intlv,	//Interleaved 2 of 5
		/// <summary>Matrix_2_of_5</summary>
		Matrix_2_of_5 = (int)BarStyle.cbsCode25Mat,	//Matrix 2 of 5
		/// <summary>Code39</summary>
		Code39 = (int)BarStyle.cbsCode39,			//Code39
		/// <summary>Code39x</summary>
		Code39x = (int)BarStyle.cbsCode39x,			//Code39 extended
		/// <summary>Code_128_A</summary>
		Code_128_A = (int)BarStyle.cbsCode128A,		//Code128 A
		/// <summary>Code_128_B</summary>
		Code_128_B = (int)BarStyle.cbsCode128B,		//Code128 B
		/// <summary>Code_128_C</summary>
		Code_128_C = (int)BarStyle.cbsCode128C,		//Code128 C
		/// <summary>Code_128auto</summary>
		Code_128auto = (int)BarStyle.cbsCode128Auto,	//Code128 Auto
		/// <summary>Code_93</summary>
		Code_93 = (int)BarStyle.cbsCode93,			//Code_93
		/// <summary>Code93x</summary>
		Code93x = (int)BarStyle.cbsCode93x,			//Code93 extended
		/// <summary>MSI</summary>
		MSI = (int)BarStyle.cbsMsi,					//MSI Plessey
		/// <summary>PostNet</summary>
		PostNet = (int)BarStyle.cbsPostNet,			//PostNet
		/// <summary>Codabar</summary>
		Codabar = (int)BarStyle.cbsCodabar,			//Codabar
		/// <summary>EAN_8</summary>
		EAN_8 = (int)BarStyle.cbsEan8,				//EAN 8
		/// <summary>EAN_13</summary>
		EAN_13 = (int)BarStyle.cbsEan13,				//EAN 13
		/// <summary>UPC_A</summary>
		UPC_A = (int)BarStyle.cbsUpcA,				//UPC_A
		/// <summary>UPC_E0</summary>
		UPC_E0 = (int)BarStyle.cbsUpcE0,				//UPC_E0
		/// <summary>UPC_E1</summary>
		UPC_E1 = (int)BarStyle.cbsUpcE1,				//UPC_E1
		/// <summary>RM4SCC</summary>
		RM4SCC = (int)BarStyle.cbsRm4Scc,			//RM4SCC
		/// <summary>UCCEAN128</summary>
		UCCEAN128 = (int)BarStyle.cbsUccEan128,		//UCC EAN128
		/// <summary>QRCode</summary>
		QRCode = (int)BarStyle.cbsQRCode,			//QRCode
		/// <summary>code49</summary>
		Code49 = (int)BarStyle.cbsCode49,			//Code49
		/// <summary>Postal Barcode for Japan</summary>
		JapanesePostal = (int)BarStyle.cbsJapanesePostal,		//Japanese Postal
		/// <summary>Pdf417</summary>
		Pdf417 = (int)BarStyle.cbsPdf417,			//PDF417
		/// <summary>EAN128FNC1</summary>
		EAN128FNC1 = (int)BarStyle.cbsEAN128FNC1,	//EAN128FNC1
		/// <summary>RSS14</summary>
		RSS14 = (int)BarStyle.cbsRSS14,				//RSS-14 standard symbology.
		/// <summary>RSS14Truncated</summary>
		RSS14Truncated = (int)BarStyle.cbsRSS14Truncated,	//RSS-14 Truncated symbology.
		/// <summary>RSS14Stacked</summary>
		RSS14Stacked = (int)BarStyle.cbsRSS14Stacked,		//RSS-14 Stacked symbology.
		/// <summary>RSS14StackedOmnidirectional</summary>
		RSS14StackedOmnidirectional = (int)BarStyle.cbsRSS14StackedOmnidirectional,	//RSS-14 Stacked Omnidirectional symbology.
		/// <summary>RSSExpanded</summary>
		RSSExpanded = (int)BarStyle.cbsRSSExpanded,	//RSS Expanded symbology.
		/// <summary>RSSExpandedStacked</summary>
		RSSExpandedStacked = (int)BarStyle.cbsRSSExpandedStacked,	//RSS Expanded Stacked symbology.
		/// <summary>RSSLimited</summary>
		RSSLimited = (int)BarStyle.cbsRSSLimited,	//RSS Limited symbology.
		/// <summary>Data Matrix</summary>
		DataMatrix = (int)BarStyle.cbsDataMatrix,	//Data Matrix symbology.
		/// <summary>PDF417 Compact</summary>
		MicroPDF417 = (int)BarStyle.cbsMicroPDF417,	//PDF417 Compact symbology.
		/// <summary>Micro QR code</summary>
		MicroQRCode = (int)BarStyle.cbsMicroQRCode,	//QR Code Compact symbology.
		/// <summary>IntelligentMail</summary>
		IntelligentMail = (int)BarStyle.cbsIntelligentMail,	//IntelligentMail / USPS4CB/ OneCode / 4-State Customer Code.
		/// <summary>ITF-14</summary>
		ITF14 = (int)BarStyle.cbsITF14,				//ITF-14
		/// <summary>Code 11 / USD-8</summary>
		Code11 = (int)BarStyle.cbsCode11,			//Code 11 / USD-8
		/// <summary>SSCC18</summary>
		SSCC18 = (int)BarStyle.cbsSSCC18,			//SSCC-18
		/// <summary>Telepen</summary>
		Telepen = (int)BarStyle.cbsTelepen,			//Telepen
		/// <summary>Pharmacode</summary>
		Pharmacode = (int)BarStyle.cbsPharmacode,	//Pharmacode
		/// <summary>PZN</summary>
		PZN = (int)BarStyle.cbsPZN,					//Pharmazentralnummer (PZN)
		/// <summary>Health Industry Barcode Code 128</summary>
		HIBCCode128 = (int)BarStyle.cbsHIBCCode128,	//Health Industry Barcode Code128
		/// <summary>Health Industry Barcode Code 39</summary>
		HIBCCode39 = (int)BarStyle.cbsHIBCCode39,	//Health Industry Barcode Code39
		/// <summary>ISBN(International Standard Book Number)</summary>
		ISBN = (int)BarStyle.cbsISBN,			//ISBN
		/// <summary>ISSN(International Standard Serial Number)</summary>
		ISSN = (int)BarStyle.cbsISSN,		//ISSN
		/// <summary>ISMN(International Standard Music Number)</summary>
		ISMN = (int)BarStyle.cbsISMN,		//ISMN
		/// <summary>IATA 2 of 5.</summary>
		Iata25 = (int)BarStyle.cbsIata25,	//IATA 2 of 5.
		/// <summary>Bc412(DAFT code)</summary>
		Bc412 = (int)BarStyle.cbsBc412,		//Bc412(DAFT code)
		/// <summary>Plessey</summary>
		Plessey = (int)BarStyle.cbsPlessey,	//Plessey barcode
		/// <summary>IntelligentMailPackage</summary>
		IntelligentMailPackage = (int)BarStyle.cbsIntelligentMailPackage		//IntelligentMailPackage				
	}
	
	/// <summary>
	/// BarCode direction
	/// </summary>
	public enum BarCodeDirection
	{
		/// <summary>
		/// Bars run from left to right; the device built with the default constructors uses this
		/// value.
		/// </summary>
		LeftToRight,

		/// <summary>
		/// Each direction is passed to the DrawingDevice base class, and the resulting Transform
		/// becomes the canvas RenderTransform.
		/// </summary>
		RightToLeft,

		/// <summary>
		/// Bar drawing code does not need to know the direction, because the canvas transform
		/// handles the rotation.
		/// </summary>
		TopToBottom,

		/// <summary>
		/// Use the declared names rather than the underlying numbers, since none are assigned
		/// explicitly.
		/// </summary>
		BottomToTop
	}

	/// <summary>
	/// BarCode Caption position
	/// </summary>
	public enum BarCodeCaptionPosition
	{
		/// <summary>
		/// No show.
		/// </summary>
		None,

		/// <summary>
		/// Above BarCode.
		/// </summary>
		Above,

		/// <summary>
		/// Below BarCode
		/// </summary>
		Below
	}

	/// <summary>
	/// Maximum size of symbol for Data Matrix ECC000 - 140.
	/// </summary>
	public enum DataMatrixEcc000_140SymbolSize
	{
		/// <summary>
		/// Automatically.
		/// </summary>
		Auto = -1,

		/// <summary>
		/// 9X9
		/// </summary>
		Square9 = 0,

		/// <summary>
		/// 11X11
		/// </summary>
		Square11 = 1,

		/// <summary>
		/// 13X13
		/// </summary>
		Square13 = 2,

		/// <summary>
		/// 15X15
		/// </summary>
		Square15 = 3,

		/// <summary>
		/// 17X17
		/// </summary>
		Square17 = 4,

		/// <summary>
		/// 19X19
		/// </summary>
		Square19 = 5,

		/// <summary>
		/// 21X21
		/// </summary>
		Square21 = 6,

		/// <summary>
		/// 23X23
		/// </summary>
		Square23 = 7,

		/// <summary>
		/// 25X25
		/// </summary>
		Square25 = 8,

		/// <summary>
		/// 27X27
		/// </summary>
		Square27 = 9,

		/// <summary>
		/// 29X29
		/// </summary>
		Square29 = 10,

		/// <summary>
		/// 31X31
		/// </summary>
		Square31 = 11,

		/// <summary>
		/// 33X33
		/// </summary>
		Square33 = 12,

		/// <summary>
		/// 35X35
		/// </summary>
		Square35 = 13,

		/// <summary>
		/// 37X37
		/// </summary>
		Square37 = 14,

		/// <summary>
		/// 39X39
		/// </summary>
		Square39 = 15,

		/// <summary>
		/// 41X41
		/// </summary>
		Square41 = 16,

		/// <summary>
		/// 43X43
		/// </summary>
		Square43 = 17,

		/// <summary>
		/// 45X45
		/// </summary>
		Square45 = 18,

		/// <summary>
		/// 47X47
		/// </summary>
		Square47 = 19,

		/// <summary>
		/// 49X49
		/// </summary>
		Square49 = 20
	}

	/// <summary>
	/// Maximum size of symbol for Data Matrix ECC200.
	/// </summary>
	public enum DataMatrixEcc200SymbolSize
	{
		/// <summary>
		/// Square - auto.
		/// </summary>
		SquareAuto = -2,

		/// <summary>
		/// Rectangular - auto.
		/// </summary>
		RectangularAuto = -1,

		/// <summary>
		/// 10x10 square symbol.
		/// </summary>
		Square10 = 0,

		/// <summary>
		/// 12x12 square symbol.
		/// </summary>
		Square12 = 1,

		/// <summary>
		/// 14x14 square symbol.
		/// </summary>
		Square14 = 2,

		/// <summary>
		/// 16x16 square symbol.
		/// </summary>
		Square16 = 3,

		/// <summary>
		/// 18x18 square symbol.
		/// </summary>
		Square18 = 4,

		/// <summary>
		/// 20x20 square symbol.
		/// </summary>
		Square20 = 5,

		/// <summary>
		/// 22x22 square symbol.
		/// </summary>
		Square22 = 6,

		/// <summary>
		/// 24x24 square symbol.
		/// </summary>
		Square24 = 7,

		/// <summary>
		/// 26x26 square symbol.
		/// </summary>
		Square26 = 8,

		/// <summary>
		/// 32x32 square symbol.
		/// </summary>
		Square32 = 9,

		/// <summary>
		/// 36x36 square symbol.
		/// </summary>
		Square36 = 10,

		/// <summary>
		/// 40x40 square symbol.
		/// </summary>
		Square40 = 11,

		/// <summary>
		/// 44x44 square symbol.
		/// </summary>
		Square44 = 12,

		/// <summary>
		/// 48x48 square symbol.
		/// </summary>
		Square48 = 13,

		/// <summary>
		/// 52x52 square symbol.
		/// </summary>
		Square52 = 14,

		/// <summary>
		/// 64x64 square symbol.
		/// </summary>
		Square64 = 15,

		/// <summary>
		/// 72x72 square symbol.
		/// </summary>
		Square72 = 16,

		/// <summary>
		/// 80x80 square symbol.
		/// </summary>
		Square80 = 17,

		/// <summary>
		/// 88x88 square symbol.
		/// </summary>
		Square88 = 18,

		/// <summary>
		/// 96x96 square symbol.
		/// </summary>
		Square96 = 19,

		/// <summary>
		/// 104x104 square symbol.
		/// </summary>
		Square104 = 20,

		/// <summary>
		/// 120x120 square symbol.
		/// </summary>
		Square120 = 21,

		/// <summary>
		/// 132x132 square symbol.
		/// </summary>
		Square132 = 22,

		/// <summary>
		/// 144x144 square symbol.
		/// </summary>
		Square144 = 23,

		/// <summary>
		/// 8x18 rectangular symbol.
		/// </summary>
		Rectangular8x18 = 24,

		/// <summary>
		/// 8x32 rectangular symbol.
		/// </summary>
		Rectangular8x32 = 25,

		/// <summary>
		/// 12x26 rectangular symbol.
		/// </summary>
		Rectangular12x26 = 26,

		/// <summary>
		/// 12x36 rectangular symbol.
		/// </summary>
		Rectangular12x36 = 27,

		/// <summary>
		/// 16x36 rectangular symbol.
		/// </summary>
		Rectangular16x36 = 28,

		/// <summary>
		/// 16x48 rectangular symbol.
		/// </summary>
		Rectangular16x48 = 29
	}

	/// <summary>
	/// Error correction level for Data Matrix.
	/// </summary>
	public enum DataMatrixEccMode
	{
		/// <summary>
		/// ECC000(SPAR only, not recommend)
		/// </summary>
		ECC000 = 0,

		/// <summary>
		/// ECC050(SPAR only, not recommend)
		/// </summary>
		ECC050 = 1,

		/// <summary>
		/// ECC080
		/// </summary>
		ECC080 = 2,

		/// <summary>
		/// ECC100
		/// </summary>
		ECC100 = 3,

		/// <summary>
		/// ECC140
		/// </summary>
		ECC140 = 4,

		/// <summary>
		/// ECC200
		/// </summary>
		ECC200 = 5
	}

	/// <summary>
	/// Encoding mode for Data Matrix ECC200.
	/// </summary>
	public enum DataMatrixEcc200EncodingMode
	{
		/// <summary>
		/// Automatically.
		/// </summary>
		Auto = -1,

		/// <summary>
		/// ASCII
		/// </summary>
		ASCII = 0,

		/// <summary>
		/// C40
		/// </summary>
		C40 = 1,

		/// <summary>
		/// Text
		/// </summary>
		Text = 2,

		/// <summary>
		/// X12
		/// </summary>
		X12 = 3,

		/// <summary>
		/// EDIFACT
		/// </summary>
		EDIFACT = 4,

		/// <summary>
		/// Base256
		/// </summary>
		Base256 = 5
	}

	/// <summary>
	/// Select type of PDF417.
	/// </summary>
	public enum PDF417Type
	{
		/// <summary>
		/// Standard PDF417.
		/// </summary>
		Normal,

		/// <summary>
		/// Simple PDF417.
		/// </summary>
		Simple
	}

	/// <summary>
	/// Select type of Micro PDF417.
	/// </summary>
	public enum MicroPDF417SymbolCompactionMode
	{
		/// <summary>
		/// Automatical.
		/// </summary>
		Auto,

		/// <summary>
		/// Text compaction.
		/// </summary>
		TextCompactionMode,

		/// <summary>
		/// Numerical  compaction.
		/// </summary>
		NumericCompactionMode,

		/// <summary>
		/// Byte compaction.
		/// </summary>
		ByteCompactionMode
	}

	/// <summary>
	/// Select the symbol size and version of Micro PDF417.
	/// </summary>
	public enum MicroPDF417SymbolVersion
				{
		/// <summary>
		/// Automatical form. First decrease in the number of columns secondly decrease in the number of rows.
		/// </summary>
		ColumnPriorAuto,

		/// <summary>
		/// Automatical form. First decrease in the number of rows secondly decrease in the number of columns.
		/// </summary>
		RowPriorAuto,

		/// <summary>
		/// Version of symbol is 1X11.
		/// </summary>
		Version1X11,

		/// <summary>
		/// Version of symbol is 1X14.
		/// </summary>
		Version1X14,

		/// <summary>
		/// Version of symbol is 1X17.
		/// </summary>
		Version1X17,

		/// <summary>
		/// Version of symbol is 1X20.
		/// </summary>
		Version1X20,

		/// <summary>
		/// Version of symbol is 1X24.
		/// </summary>
		Version1X24,

		/// <summary>
		/// Version of symbol is 1X28.
		/// </summary>
		Version1X28,

		/// <summary>
		/// Version of symbol is 2X8.
		/// </summary>
		Version2X8,

		/// <summary>
		/// Version of symbol is 2X11.
		/// </summary>
		Version2X11,

		/// <summary>
		/// Version of symbol is 2X14.
		/// </summary>
		Version2X14,

		/// <summary>
		/// Version of symbol is 2X17.
		/// </summary>
		Version2X17,

		/// <summary>
		/// Version of symbol is 2X20.
		/// </summary>
		Version2X20,

		/// <summary>
		/// Version of symbol is 2X23.
		/// </summary>
		Version2X23,

		/// <summary>
		/// Version of symbol is 2X26.
		/// </summary>
		Version2X26,

		/// <summary>
		/// Version of symbol is 3X6.
		/// </summary>
		Version3X6,

		/// <summary>
		/// Version of symbol is 3X8.
		/// </summary>
		Version3X8,

		/// <summary>
		/// Version of symbol is 3X10.
		/// </summary>
		Version3X10,

		/// <summary>
		/// Version of symbol is 3X12.
		/// </summary>
		Version3X12,

		/// <summary>
		/// Version of symbol is 3X15.
		/// </summary>
		Version3X15,

		/// <summary>
		/// Version of symbol is 3X20.
		/// </summary>
		Version3X20,

		/// <summary>
		/// Version of symbol is 3X26.
		/// </summary>
		Version3X26,

		/// <summary>
		/// Version of symbol is 3X32.
		/// </summary>
		Version3X32,

		/// <summary>
		/// Version of symbol is 3X38.
		/// </summary>
		Version3X38,

		/// <summary>
		/// Version of symbol is 3X44.
		/// </summary>
		Version3X44,

		/// <summary>
		/// Version of symbol is 4X4.
		/// </summary>
		Version4X4,

		/// <summary>
		/// Version of symbol is 4X6.
		/// </summary>
		Version4X6,

		/// <summary>
		/// Version of symbol is 4X8.
		/// </summary>
		Version4X8,

		/// <summary>
		/// Version of symbol is 4X10.
		/// </summary>
		Version4X10,

		/// <summary>
		/// Version of symbol is 4X12.
		/// </summary>
		Version4X12,

		/// <summary>
		/// Version of symbol is 4X15.
		/// </summary>
		Version4X15,

		/// <summary>
		/// Version of symbol is 4X20.
		/// </summary>
		Version4X20,

		/// <summary>
		/// Version of symbol is 4X26.
		/// </summary>
		Version4X26,

		/// <summary>
		/// Version of symbol is 4X32.
		/// </summary>
		Version4X32,

		/// <summary>
		/// Version of symbol is 4X38.
		/// </summary>
		Version4X38,

		/// <summary>
		/// Version of symbol is 4X44.
		/// </summary>
		Version4X44
	}

	/// <summary>
	/// Select the model of QR Code.
	/// </summary>
	public enum QRCodeModel
	{
		/// <summary>
		/// QRCode Model 1.
		/// </summary>
		Model1 = 1,

		/// <summary>
		/// QRCode Model 2.
		/// </summary>
		Model2 = 2
	}

	/// <summary>
	/// Select error level for QR Code.
	/// </summary>
	public enum QRCodeErrorLevel
	{
		/// <summary>
		/// Level L.
		/// </summary>
		Low = 0,

		/// <summary>
		/// Level M.
		/// </summary>
		Medium,

		/// <summary>
		/// Level Q.
		/// </summary>
		Quality,

		/// <summary>
		/// Level H.
		/// </summary>
		High
	}

	/// <summary>
	/// Select mask pattern for QR Code.
	/// </summary>
	public enum QRCodeMask
	{
		/// <summary>
		/// Automatic.
		/// </summary>
		Auto = -1,

		/// <summary>
		/// Mask 000.
		/// </summary>			
		Mask000 = 0,

		/// <summary>
		/// Mask 001.
		/// </summary>			
		Mask001 = 1,

		/// <summary>
		/// Mask 010.
		/// </summary>			
		Mask010 = 2,

		/// <summary>
		/// Mask 011.
		/// </summary>			
		Mask011 = 3,

		/// <summary>
		/// Mask 100.
		/// </summary>			
		Mask100 = 4,

		/// <summary>
		/// Mask 101.
		/// </summary>			
		Mask101 = 5,

		/// <summary>
		/// Mask 110.
		/// </summary>			
		Mask110 = 6,

		/// <summary>
		/// Mask 111.
		/// </summary>			
		Mask111 = 7
	}

	/// <summary>
	/// Every CodeType member takes its numeric value from this enum. Renumbering or reordering a
	/// member here silently changes the public CodeType values. Members up to cbsMaxiCode are
	/// numbered implicitly from 0, so inserting one shifts all that follow. cbsIntelligentMail and
	/// later members are pinned to 64..79. The 1000+ values (supplements, CCA, CCB) have no
	/// CodeType counterpart, and neither does cbsMaxiCode.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum BarStyle
	{
		/// <summary>None</summary>
		cbsNone = 0,
		/// <summary>Ansi39</summary>
		cbsAnsi39,			//Ansi 39
		/// <summary>Ansi39x</summary>
		cbsAnsi39x,			//Ansi 39 extended
		/// <summary>Code2Of5</summary>
		cbsCode2Of5,		//2 of 5
		/// <summary>Code25Intlv</summary>
		cbsCode25Intlv,		//Interleaved 2 of 5
		/// <summary>Code25Mat</summary>
		cbsCode25Mat,		//Matrix 2 of 5
		/// <summary>Code39</summary>
		cbsCode39,			//Code39
		/// <summary>Code39x</summary>
		cbsCode39x,			//Code39 extended
		/// <summary>Code128A</summary>
		cbsCode128A,		//Code128 A
		/// <summary>Code128B</summary>
		cbsCode128B,		//Code128 B
		/// <summary>Code128C</summary>
		cbsCode128C,		//Code128 C
		/// <summary>Code128Auto</summary>
		cbsCode128Auto,		//Code128 Auto
		/// <summary>Code93</summary>
		cbsCode93,			//Code93
		/// <summary>Code93x</summary>
		cbsCode93x,			//Code93 extended
		/// <summary>Msi</summary>
		cbsMsi,				//MSI Plessey
		/// <summary>PostNet</summary>
		cbsPostNet,			//PostNet
		/// <summary>Codabar</summary>
		cbsCodabar,			//Codabar
		/// <summary>EAN8</summary>
		cbsEan8,			//EAN 8
		/// <summary>EAN13</summary>
		cbsEan13,			//EAN 13
		/// <summary>UPCA</summary>
		cbsUpcA,			//UPCA
		/// <summary>UPCE0</summary>
		cbsUpcE0,			//UPCE0
		/// <summary>UPCE1</summary>
		cbsUpcE1,			//UPCE1
		/// <summary>RM4SCC</summary>
		cbsRm4Scc,			//RM4SCC
		/// <summary>UccEan128</summary>
		cbsUccEan128,		//UCC EAN128
		/// <summary>QRCode</summary>
		cbsQRCode,			//QRCode
		/// <summary>Code49</summary>
		cbsCode49,			//Code49
		/// <summary>Postal Barcode for Japan.</summary>
		cbsJapanesePostal,	//Japanese Postal
		/// <summary>Pdf417</summary>
		cbsPdf417,			//PDF417
		/// <summary>Ean128FNC1</summary>
		cbsEAN128FNC1,		//EAN128FNC1

		/// <summary>RSS14</summary>
		cbsRSS14,			//RSS-14 standard symbology.
		/// <summary>RSS14</summary>
		cbsRSS14Truncated,	//RSS-14 Truncated symbology.
		/// <summary>RSS14</summary>
		cbsRSS14Stacked,	//RSS-14 Stacked symbology.
		/// <summary>RSS14</summary>
		cbsRSS14StackedOmnidirectional,	//RSS-14 Stacked Omnidirectional symbology.

		/// <summary>RSSEXPANDED</summary>
		cbsRSSExpanded,		//RSSExpanded symbology.
		/// <summary>RSSEXPANDEDSTACKED</summary>
		cbsRSSExpandedStacked,	//RSS Expanded Stacked symbology.
		/// <summary>RSSLIMITED</summary>
		cbsRSSLimited,		//RSS Limited symbology.
		/// <summary>Data Matrix</summary>
		cbsDataMatrix,		//Data Matrix symbology.
		/// <summary>MicroPDF417 Compact(PDF417COMPACT)</summary>
		cbsMicroPDF417,		//PDF417 Compact symbology.
		/// <summary>Micro QR code(QRCodeCOMPACT)</summary>
		cbsMicroQRCode,		//QR Code Compact symbology.
		/// <summary>MaxiCode</summary>
		cbsMaxiCode,		//MaxiCode symbology.
		/// <summary>IntelligentMail(USPS4/ONECODE)</summary>
		cbsIntelligentMail = 64,	//IntelligentMail / USPS4CB/ OneCode / 4-State Customer Code.
		/// <summary>ITF-14</summary>
		cbsITF14 = 65,		//ITF-14
		/// <summary>Code 11 / USD-8</summary>
		cbsCode11 = 66,		//Code 11 / USD-8
		/// <summary>SSCC18</summary>
		cbsSSCC18 = 67,		//SSCC-18
		/// <summary>Telepen</summary>
		cbsTelepen = 68,	//Telepen
		/// <summary>Pharmacode</summary>
		cbsPharmacode = 69,		//Pharmacode
		/// <summary>PZN</summary>
		cbsPZN = 70,		//Pharmazentralnummer (PZN)
		/// <summary>Health Industry Barcode Code128</summary>
		cbsHIBCCode128 = 71,	//Health Industry Barcode Code128
		/// <summary>Health Industry Barcode Code39</summary>
		cbsHIBCCode39 = 72,		//Health Industry Barcode Code39
		/// <summary>ISBN</summary>
		cbsISBN = 73,			//ISBN
		/// <summary>ISSN</summary>
		cbsISSN = 74,		//ISSN
		/// <summary>ISMN</summary>
		cbsISMN = 75,		//ISMN
		/// <summary>IATA 2 OF 5</summary>
		cbsIata25 = 76,		//IATA 2 of 5.
		/// <summary>Bc412</summary>
		cbsBc412 = 77,		//Bc412(DAFT code)
		/// <summary>Plessey</summary>
		cbsPlessey = 78,	//Plessey barcode
		/// <summary>Intelligentmail package</summary>
		cbsIntelligentMailPackage = 79,		//IntelligentMailPackage

		/// <summary>
		/// Supplement.
		/// </summary>
		cbsSupplement2 = 1000,

		/// <summary>
		/// Supplement.
		/// </summary>
		cbsSupplement5 = 1001,

		/// <summary>
		/// CCA
		/// </summary>
		cbsCCA = 1002,		//CCA

		/// <summary>
		/// CCB
		/// </summary>
		cbsCCB = 1003		//CCB
	}

	/// <summary>
	/// Select the symbol size and version of Micro QR Code.
	/// </summary>
	public enum MicroQRVersion
	{
		/// <summary>
		/// Automatic.
		/// </summary>
		Auto = -1,

		/// <summary>
		/// Version of symbol is M1.
		/// </summary>
		M1 = 1,

		/// <summary>
		/// Version of symbol is M2.
		/// </summary>
		M2,

		/// <summary>
		/// Version of symbol is M3.
		/// </summary>
		M3,

		/// <summary>
		/// Version of symbol is M4.
		/// </summary>
		M4
	}

	/// <summary>
	/// Error correction level for Micro QR Code.
	/// </summary>
	public enum MicroQRCodeErrorLevel
	{
		/// <summary>
		/// No error correction.
		/// </summary>
		None = -1,

		/// <summary>
		/// Low.
		/// </summary>
		L = 1,

		/// <summary>
		/// Medium.
		/// </summary>
		M = 0,

		/// <summary>
		/// Quality.
		/// </summary>
		Q = 3
	}

	/// <summary>
	/// Select mask pattern for Micro QR Code.
	/// </summary>
	public enum MicroQRCodeMask
	{
		/// <summary>
		/// Automatic.
		/// </summary>
		Auto = -1,

		/// <summary>
		/// Mask 00.
		/// </summary>			
		Mask00 = 0,

		/// <summary>
		/// Mask 01.
		/// </summary>			
		Mask01 = 1,

		/// <summary>
		/// Mask 10.
		/// </summary>			
		Mask10 = 2,

		/// <summary>
		/// Mask 11.
		/// </summary>			
		Mask11 = 3
	}

	/// <summary>
	/// Encoded GS1 area type.
	/// </summary>
	public enum GS1CompositeType
	{
		/// <summary>
		/// Composite code not associated (no GS1 composite).
		/// </summary>
		None,

		/// <summary>
		/// A CC-A companion component is associated with the symbol.
		/// </summary>
		CCA,

		/// <summary>
		/// A CC-B companion component is associated with the symbol.
		/// </summary>
		CCB
	}

	/// <summary>
	/// Mode of symbol for MaxiCode.
	/// </summary>
	public enum MaxiCodeMode
	{
		/// <summary>
		/// Mode2.
		/// </summary>
		Mode2 = 2,

		/// <summary>
		/// Mode3.
		/// </summary>
		Mode3 = 3,

		/// <summary>
		/// Mode4.
		/// </summary>
		Mode4 = 4,

		/// <summary>
		/// Mode5.
		/// </summary>
		Mode5 = 5,

		/// <summary>
		/// Mode6.
		/// </summary>
		Mode6 = 6,

	}

	#endregion

	/// <summary>
	/// Contract that each symbology implements. The caller sets it up with Init before asking for
	/// its size or rendering it.
	/// </summary>
	internal interface IBarCode
	{
		#region methods
		/// <summary>
		/// Loads the data to encode. checkDigit selects whether a check digit is handled for
		/// symbologies that use one.
		/// </summary>
		void Init(string value, bool checkDigit);
		/// <summary>
		/// Draws only through the IDrawingDevice, so the same code can target a canvas or a
		/// measuring-only device. location is the top-left origin and fillColor is the bar colour.
		/// </summary>
		void Render(IDrawingDevice dc, Color fillColor, Point location);
		#endregion
		#region properties
		/// <summary>
		/// caption label.
		/// </summary>
		string CaptionLabel { get; }
		/// <summary>
		/// Returns the size the symbol needs for the given desired size. This can depend on
		/// IsAutoModuleSize and FixedModuleSize.
		/// </summary>
		System.Windows.Size CalculateSize(System.Windows.Size desiredSize);
		/// <summary>
		/// True when the symbology accepts an FNC1 function character in its data.
		/// </summary>
		bool HasFnc1Support { get; }
		/// <summary>
		/// Settings specific to this symbology.
		/// </summary>
		BarCodeOptionsBase Options { get; }
		/// <summary>
		/// fixed module size of barcode.
		/// </summary>
		double FixedModuleSize
		{
			// Width of one module, used when IsAutoModuleSize is false.
			get;
			set;
		}
		/// <summary>
		/// determine whether scalable module or not
		/// </summary>
		bool IsAutoModuleSize
		{
			// When true, the module size is scaled to fit rather than taken from FixedModuleSize.
			get;
			set;
		}
		/// <summary>
		/// composite type.
		/// </summary>
		GS1CompositeType GS1CompositeType
		{
			// Selects a CC-A or CC-B companion component, or None for a plain symbol.
			get;
			set;
		}
		#endregion
	}

	/// <summary>
	/// Receives notification that a value has changed.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface INotify
	{
		/// <summary>
		/// Called when the value of the sender has changed.
		/// </summary>
		/// <param name="sender">The object whose value changed.</param>
		void ChangeValue(object sender);
	}

}
