namespace C1.Util
{
    /// <summary>
    /// What the WPF edition's Word document (075's ElbeLioDocument.MeasureText) asks of a font subset: the extent of
    /// a line of text from the glyph advances of the font's metrics tables.
    /// </summary>
    internal abstract partial class FontSubSet
    {
        /// <summary>
        /// The extent of one line of text in units of which <paramref name="emSize"/> make an em: along the line, the
        /// sum of the characters' advances (vertical advances for vertical text); across it, one em.
        /// </summary>
        internal void MeasureText(string text, bool vertical, out int width, out int height, int emSize)
        {
            long advance = 0;
            foreach (char ch in text)
                advance += GetMetrics(ch, vertical).Width;
            int length = (int)(advance * emSize / 1000);
            width = vertical ? emSize : length;
            height = vertical ? length : emSize;
        }
    }
}
