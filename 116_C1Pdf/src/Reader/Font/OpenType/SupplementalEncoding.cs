/*
 * Reads a supplement list: a one-byte count followed by that many entries, each read in order by
 * its own Supplement.
 */
namespace C1.Pdf.Reader.Font.OpenType
{
    /// <summary>
    /// Supplemental encoding data.
    /// </summary>
    internal class SupplementalEncoding : FontSourceMember
	{
		#region Fields

		Supplement[] supplements;
		#endregion

		#region FontSourceMember implementation

		public override void Parser(FontSourceReader reader)
		{
			// The count is a single byte, so there are at most 255 supplements, and a count of 0
			// leaves an empty array.
			byte nSups = reader.GetCard8();
			supplements = new Supplement[nSups];
			for (int i = 0; i < nSups; i++)
			{
				supplements[i] = new Supplement();
				supplements[i].Parser(reader);
			}
		}
		#endregion
	}

	/// <summary>
	/// One entry: a code read with GetCard8, then a value read with GetSID, both kept private.
	/// </summary>
	internal class Supplement: FontSourceMember
	{
		byte code;
		ushort glyph;
		
		#region FontSourceMember implementation

		public override void Parser(FontSourceReader reader)
		{
			code = reader.GetCard8();
			glyph = reader.GetSID();
		}
		#endregion
	}
}
