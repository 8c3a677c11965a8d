namespace C1.BarCode
{
	/// <summary>
	/// Controls whether the human-readable text is drawn in full, left out, or drawn without its
	/// checksum characters.
	/// </summary>
	internal enum OmitLabelOptions
	{
		None,

		OmitLabel,

		OmitCheckSumLabel
	}
}
