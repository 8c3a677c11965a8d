namespace BELVIVAN.BarCode
{
	using C1.BarCode;

	internal static class Strings
	{
		/// <summary>
		/// Maps an error code to its localised message. Codes not listed, including codes added
		/// later, return defaultVaue unchanged, which may be null.
		/// </summary>
		internal static string GetError(BarCodeException.EnumErrorCode code, string defaultVaue)
		{
			string result = defaultVaue;

			switch (code)
			{
				case BarCodeException.EnumErrorCode.BadValue:
					result = BarcodeRes.Error_BadValue;
					break;
				case BarCodeException.EnumErrorCode.Code49GroupNo:
					result = BarcodeRes.Error_Code49GroupNo;
					break;
				case BarCodeException.EnumErrorCode.DataMatrixFileIdentifier:
					result = BarcodeRes.Error_DataMatrixFileIdentifier;
					break;
				case BarCodeException.EnumErrorCode.DataMatrixStructureNumber:
					result = BarcodeRes.Error_DataMatrixStructureNumber;
					break;
				case BarCodeException.EnumErrorCode.InvalidStructureNumberDM:
					result = BarcodeRes.Error_InvalidStructureNumberDM;
					break;
				case BarCodeException.EnumErrorCode.InternalErrorAtoL:
					result = BarcodeRes.Error_InternalErrorAtoL;
					break;
				case BarCodeException.EnumErrorCode.InternalErrorPDF417CodeConv:
					result = BarcodeRes.Error_InternalErrorPDF417CodeConv;
					break;
				case BarCodeException.EnumErrorCode.MicroPDF417CompactionMode:
					result = BarcodeRes.Error_MicroPDF417CompactionMode;
					break;
				case BarCodeException.EnumErrorCode.MicroPDF417FileID:
					result = BarcodeRes.Error_MicroPDF417FileID;
					break;
				case BarCodeException.EnumErrorCode.MicroPDF417SegmentCount:
					result = BarcodeRes.Error_MicroPDF417SegmentCount;
					break;
				case BarCodeException.EnumErrorCode.MicroPDF417SegmentIndex:
					result = BarcodeRes.Error_MicroPDF417SegmentIndex;
					break;
				case BarCodeException.EnumErrorCode.MicroPDF417SegmentIndexCount:
					result = BarcodeRes.Error_MicroPDF417SegmentIndexCount;
					break;
				case BarCodeException.EnumErrorCode.NoMoreConnection:
					result = BarcodeRes.Error_NoMoreConnection;
					break;
				case BarCodeException.EnumErrorCode.NoMoreGroup:
					result = BarcodeRes.Error_NoMoreGroup;
					break;
				case BarCodeException.EnumErrorCode.NotHaveValue:
					result = BarcodeRes.Error_NotHaveValue;
					break;
				case BarCodeException.EnumErrorCode.OverConnection:
					result = BarcodeRes.Error_OverConnection;
					break;
				case BarCodeException.EnumErrorCode.ParameterError:
					result = BarcodeRes.Error_ParameterError;
					break;
				case BarCodeException.EnumErrorCode.PDF417Col:
					result = BarcodeRes.Error_PDF417Col;
					break;
				case BarCodeException.EnumErrorCode.PDF417ErrorLevel:
					result = BarcodeRes.Error_PDF417ErrorLevel;
					break;
				case BarCodeException.EnumErrorCode.PDF417Row:
					result = BarcodeRes.Error_PDF417Row;
					break;
				case BarCodeException.EnumErrorCode.QRCodeConnectionNo:
					result = BarcodeRes.Error_QRCodeConnectionNo;
					break;
				case BarCodeException.EnumErrorCode.QRCodeModel1Version:
					result = BarcodeRes.Error_QRCodeModel1Version;
					break;
				case BarCodeException.EnumErrorCode.QRCodeModel2Version:
					result = BarcodeRes.Error_QRCodeModel2Version;
					break;
				case BarCodeException.EnumErrorCode.RSSExpandedStackedCount:
					result = BarcodeRes.Error_RSSExpandedStackedCount;
					break;
				case BarCodeException.EnumErrorCode.TooBigValue:
					result = BarcodeRes.Error_TooBigValue;
					break;
				case BarCodeException.EnumErrorCode.ValueError:
					result = BarcodeRes.Error_ValueError;
					break;
				// Fallback for any code without a resource entry.
				default:
					result = defaultVaue;
					break;
			}

			return result;
		}
	}
}
