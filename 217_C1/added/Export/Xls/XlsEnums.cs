// The options and kinds of the XLS export of the print documents (in no part), written from their callers: 062's
// XlsMetaBook (which lays the fields and lines of a page metafile into the cells of a sheet) and 217's XlsOptionsForm.
namespace C1.FenleVel.Export.Xls
{
	/// <summary>
	/// What the exported document mostly holds: the lines of a table make cell borders and bound the cells, text is laid
	/// out line by line; Auto decides from the count of lines against that of fields.
	/// </summary>
	public enum XlsBookContentEnum
	{
		Auto,
		Text,
		Table,
	}

	/// <summary>Whether a field's background is filled.</summary>
	internal enum XlsBackStyleEnum
	{
		Opaque,
		Transparent,
	}

	/// <summary>Where a field's content sits in its bounds (horizontal, then vertical); General is the cell's default.</summary>
	internal enum XlsFieldAlignEnum
	{
		General,
		LeftTop,
		LeftMiddle,
		LeftBottom,
		CenterTop,
		CenterMiddle,
		CenterBottom,
		RightTop,
		RightMiddle,
		RightBottom,
		JustTop,
		JustMiddle,
		JustBottom,
	}
}
