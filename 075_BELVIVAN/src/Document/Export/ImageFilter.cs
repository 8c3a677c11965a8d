using BELVIVAN.Document.Util;

namespace BELVIVAN.Document.Export
{
	/// <summary>
	/// Base class for image filters.
	/// </summary>
	public abstract class ImageFilter : ExportFilter
	{
		/// <summary>
		/// Image formats always write one output per page.
		/// </summary>
		internal override bool IsPaginated()
		{
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether this exporter can export a range of pages of the source document.
		/// </summary>
		/// <value>See table.</value>
		/// <remarks>		
		/// For example, this family of methods could be used to implement UI behavior 
		/// for enabling/disabling a "Selected pages only" radio button, that a user could select 
		/// in file export page setup dialog box.
		/// <para>Different filters capabilities are summarized in this table:</para>
		/// <para>
		///   <table>
		///     <tr>
		///       <td border="1" bgcolor="#ebe9ed"><strong>Filter</strong></td>
		///       <td border="1" bgcolor="#ebe9ed"><strong>Value</strong></td>
		///     </tr>
		///     <tr>
		///       <td border="1"><strong>Image: Bmp, Gif, Jpeg, Mns, Png, Tiff</strong></td>
		///       <td border="1">true</td>
		///     </tr>
		///     <tr>
		///       <td border="1"><strong>Hml: SinglePage</strong></td>
		///       <td border="1">false</td>
		///     </tr>
		///     <tr>
		///       <td border="1"><strong>Hml: MultiPage</strong></td>
		///       <td border="1">true</td>
		///     </tr>
		///     <tr>
		///       <td border="1"><strong>Pdf</strong></td>
		///       <td border="1">false</td>
		///     </tr>
		///     <tr>
		///       <td border="1"><strong>Rtf</strong></td>
		///       <td border="1">false</td>
		///     </tr>
		///     <tr>
		///       <td border="1"><strong>Mht</strong></td>
		///       <td border="1">true</td>
		///     </tr>
		///     <tr>
		///       <td border="1"><strong>Xls</strong></td>
		///       <td border="1">false</td>
		///     </tr>
		///     <tr>
		///       <td border="1"><strong>Txt</strong></td>
		///       <td border="1">false</td>
		///     </tr>
		///     <tr>
		///       <td border="1"><strong>Csv</strong></td>
		///       <td border="1">false</td>
		///     </tr>
		///   </table>
		/// </para>
		/// </remarks>
		public override bool CanExportRange(OutputRangeType rangeType)
		{
			// Every range type is accepted, since each page is encoded independently.
			return true;
		}
	}
}
