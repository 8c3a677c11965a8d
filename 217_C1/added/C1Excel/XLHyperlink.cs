// Written from its caller (XLCell.WriteSingleCell): the HLINK record of a cell block holding one
// URL, laid out as BIFF8 gives it (cell block, StdLink class id, link stream with a URL moniker).
using System;
using System.Text;

namespace C1.C1Excel
{
  internal class XLHyperlink
  {
    static readonly Guid StdLink = new Guid("79EAC9D0-BAF9-11CE-8C82-00AA004BA90B");
    static readonly Guid UrlMoniker = new Guid("79EAC9E0-BAF9-11CE-8C82-00AA004BA90B");

    private int _row, _col, _rowCount, _colCount;
    private string _link;

    internal XLHyperlink(int row, int col, int rowCount, int colCount, string link)
    {
      _row = row;
      _col = col;
      _rowCount = rowCount;
      _colCount = colCount;
      _link = link;
    }

    internal void Save(BiffWriter bw)
    {
      bw.Write((ushort)_row);
      bw.Write((ushort)(_row + _rowCount - 1));
      bw.Write((ushort)_col);
      bw.Write((ushort)(_col + _colCount - 1));
      bw.Write(StdLink.ToByteArray());
      bw.Write((uint)2);           // stream version
      bw.Write((uint)0x03);        // has moniker, absolute
      bw.Write(UrlMoniker.ToByteArray());
      byte[] url = Encoding.Unicode.GetBytes(_link + "\0");
      bw.Write((uint)url.Length);
      bw.Write(url);
    }
  }
}
