// Written from the callers of the sheets' pictures (XLPictureShape: the XLS export of the print documents places the
// pictures of the pages): the drawing records of a whole .xls ([MS-XLS] with the Office drawing records of
// [MS-ODRAW]). The workbook globals hold one MSODRAWINGGROUP: the drawing group (shape id clusters, one a sheet with
// pictures) and the store of the pictures, each a PNG; each sheet with pictures holds a drawing: an MSODRAWING with
// the drawing, its group shape and the first picture's shape, then one MSODRAWING for each further picture, each
// picture's shape followed by its OBJ record. A picture's shape names its picture in the store and is anchored from its
// cell (offset by its start point) over its size, cut by its clips. A picture is a shape of the sheet's Shapes or the
// value of a cell.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace C1.C1Excel
{
  internal static class XLDrawing
  {
    // Record bodies longer than this go on in CONTINUE records.
    const int MaxRecordData = 8224;
    const int ShapeIdsPerSheet = 1024;

    /// <summary>
    /// The pictures of the sheet, each with the cell it is anchored to: its shapes, then the pictures held by cells.
    /// </summary>
    internal static List<XLPictureShape> GetPictures(XLSheet sheet)
    {
      var pictures = new List<XLPictureShape>();
      foreach (XLShape shape in sheet.Shapes)
      {
        var picture = shape as XLPictureShape;
        if (picture != null && picture.Image != null)
          pictures.Add(picture);
      }
      for (int r = 0; r < sheet.Rows.Count; r++)
      {
        var cells = sheet.Rows[r]._cells;
        for (int c = 0; c < cells.Count; c++)
        {
          var picture = cells[c] == null ? null : cells[c].Value as XLPictureShape;
          if (picture == null || picture.Image == null || pictures.Contains(picture))
            continue;
          picture._row = r;
          picture._col = c;
          pictures.Add(picture);
        }
      }
      return pictures;
    }

    static void Header(BinaryWriter w, int version, int instance, int type, int length)
    {
      w.Write((ushort)(version | instance << 4));
      w.Write((ushort)type);
      w.Write(length);
    }

    static byte[] Png(Image image)
    {
      using (var ms = new MemoryStream())
      {
        image.Save(ms, ImageFormat.Png);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Writes the MSODRAWINGGROUP of the book (nothing when no sheet has a picture).
    /// </summary>
    internal static void SaveGroup(BiffWriter bw, C1XLBook book)
    {
      var sheetPictures = new List<int>();
      var pngs = new List<byte[]>();
      foreach (var sheet in book.Sheets)
      {
        var pictures = GetPictures(sheet);
        if (pictures.Count > 0)
          sheetPictures.Add(pictures.Count);
        foreach (var picture in pictures)
          pngs.Add(Png(picture.Image));
      }
      if (pngs.Count == 0)
        return;

      var store = new MemoryStream();
      var sw = new BinaryWriter(store);
      using (var md5 = System.Security.Cryptography.MD5.Create())
      {
        foreach (var png in pngs)
        {
          byte[] uid = md5.ComputeHash(png);
          int blipLength = 8 + 17 + png.Length;
          Header(sw, 2, 6, 0xF007, 36 + blipLength);   // the store entry of a PNG
          sw.Write((byte)6);                         // PNG, for Windows
          sw.Write((byte)6);                         // and for the Mac
          sw.Write(uid);
          sw.Write((ushort)0xFF);
          sw.Write(blipLength);
          sw.Write(1);                               // one reference
          sw.Write(0);                               // the picture follows here
          sw.Write((byte)0);
          sw.Write((byte)0);                         // no name
          sw.Write((byte)0);
          sw.Write((byte)0);
          Header(sw, 0, 0x6E0, 0xF01E, 17 + png.Length);
          sw.Write(uid);
          sw.Write((byte)0xFF);
          sw.Write(png);
        }
      }
      sw.Flush();

      // Shape ids: each sheet's drawing has a cluster of its own (the group shape, then the pictures).
      int shapes = 0;
      foreach (int count in sheetPictures)
        shapes += count + 1;
      var group = new MemoryStream();
      var gw = new BinaryWriter(group);
      int dggLength = 16 + 8 * sheetPictures.Count;
      Header(gw, 0xF, 0, 0xF000, 8 + dggLength + 8 + (int)store.Length);
      Header(gw, 0, 0, 0xF006, dggLength);
      gw.Write(sheetPictures.Count * ShapeIdsPerSheet + sheetPictures[sheetPictures.Count - 1] + 1);  // past the last id
      gw.Write(sheetPictures.Count + 1);
      gw.Write(shapes);
      gw.Write(sheetPictures.Count);
      for (int i = 0; i < sheetPictures.Count; i++)
      {
        gw.Write(i + 1);                             // the drawing
        gw.Write(sheetPictures[i] + 1);              // the ids it uses
      }
      Header(gw, 0xF, pngs.Count, 0xF001, (int)store.Length);
      gw.Write(store.ToArray());
      gw.Flush();

      byte[] data = group.ToArray();
      for (int p = 0; p < data.Length; p += MaxRecordData)
      {
        bw.Open(p == 0 ? BiffCode.MSODRAWINGGROUP : BiffCode.CONTINUE);
        bw.Write(data, p, Math.Min(MaxRecordData, data.Length - p));
        bw.Close();
      }
    }

    /// <summary>
    /// Writes the drawing of the sheet (nothing when it has no picture). Its drawing id counts the sheets of the book
    /// with pictures up to it, and its pictures follow theirs in the store.
    /// </summary>
    internal static void SaveSheet(BiffWriter bw, XLSheet sheet)
    {
      var pictures = GetPictures(sheet);
      if (pictures.Count == 0)
        return;
      int drawing = 0, firstPicture = 0;
      if (sheet.Book != null)
      {
        foreach (var other in sheet.Book.Sheets)
        {
          if (other == sheet)
            break;
          int count = GetPictures(other).Count;
          if (count > 0)
          {
            drawing++;
            firstPicture += count;
          }
        }
      }
      int dgid = drawing + 1;
      int firstId = dgid * ShapeIdsPerSheet;

      var shapes = new List<byte[]>();
      for (int i = 0; i < pictures.Count; i++)
        shapes.Add(PictureShape(sheet, pictures[i], firstId + 1 + i, firstPicture + i + 1));
      int shapesLength = 0;
      foreach (var shape in shapes)
        shapesLength += shape.Length;

      var head = new MemoryStream();
      var hw = new BinaryWriter(head);
      const int groupShapeLength = 8 + 16 + 8 + 8;
      Header(hw, 0xF, 0, 0xF002, 16 + 8 + 8 + groupShapeLength + shapesLength);
      Header(hw, 0, dgid, 0xF008, 8);
      hw.Write(pictures.Count + 1);                  // shapes
      hw.Write(firstId + pictures.Count);            // the last shape id
      Header(hw, 0xF, 0, 0xF003, 8 + groupShapeLength + shapesLength);
      Header(hw, 0xF, 0, 0xF004, groupShapeLength);
      Header(hw, 1, 0, 0xF009, 16);
      hw.Write(new byte[16]);
      Header(hw, 2, 0, 0xF00A, 8);
      hw.Write(firstId);
      hw.Write(0x00000005);                          // the group, the sheet's top one
      hw.Flush();

      for (int i = 0; i < pictures.Count; i++)
      {
        bw.Open(BiffCode.MSODRAWING);
        if (i == 0)
          bw.Write(head.ToArray());
        bw.Write(shapes[i]);
        bw.Close();

        // OBJ: a picture (its object id, locked, printed), its format unspecified, an automatic picture.
        bw.Open(BiffCode.OBJ);
        bw.Write((ushort)0x0015);
        bw.Write((ushort)0x0012);
        bw.Write((ushort)0x0008);
        bw.Write((ushort)(i + 1));
        bw.Write((ushort)0x6011);
        bw.Write(new byte[12]);
        bw.Write((ushort)0x0007);
        bw.Write((ushort)0x0002);
        bw.Write((ushort)0xFFFF);
        bw.Write((ushort)0x0008);
        bw.Write((ushort)0x0002);
        bw.Write((ushort)0x0001);
        bw.Write(0);
        bw.Close();
      }
    }

    /// <summary>
    /// The shape of a picture: its id and kind, its properties (the picture in the store, the clips) and its anchor.
    /// </summary>
    static byte[] PictureShape(XLSheet sheet, XLPictureShape picture, int id, int storeIndex)
    {
      var properties = new List<KeyValuePair<int, int>>();
      properties.Add(new KeyValuePair<int, int>(0x4104, storeIndex));
      int width = Math.Abs(picture.Rectangle.Width);
      int height = Math.Abs(picture.Rectangle.Height);
      // Clips are 16.16 fractions of the picture's size (top, bottom, left, right).
      AddClip(properties, 0x0100, picture.TopClip, height);
      AddClip(properties, 0x0101, picture.BottomClip, height);
      AddClip(properties, 0x0102, picture.LeftClip, width);
      AddClip(properties, 0x0103, picture.RightClip, width);

      var ms = new MemoryStream();
      var w = new BinaryWriter(ms);
      int optLength = 6 * properties.Count;
      Header(w, 0xF, 0, 0xF004, 16 + 8 + optLength + 8 + 18 + 8);
      Header(w, 2, 75, 0xF00A, 8);                   // a picture frame
      w.Write(id);
      w.Write(0x00000A00);                           // has an anchor and a kind
      Header(w, 3, properties.Count, 0xF00B, optLength);
      foreach (var property in properties)
      {
        w.Write((ushort)property.Key);
        w.Write(property.Value);
      }

      // The anchor: from the picture's cell, offset by its start point, over its size; offsets in 1/1024 of the
      // column's width and 1/256 of the row's height.
      int col = picture._col, dx = picture.StartPoint.X;
      Advance(ref col, ref dx, sheet.GetColumnWidth);
      int row = picture._row, dy = picture.StartPoint.Y;
      Advance(ref row, ref dy, sheet.GetRowHeight);
      int endCol = col, endDx = dx + width;
      Advance(ref endCol, ref endDx, sheet.GetColumnWidth);
      int endRow = row, endDy = dy + height;
      Advance(ref endRow, ref endDy, sheet.GetRowHeight);
      Header(w, 0, 0, 0xF010, 18);
      w.Write((ushort)0);                            // moved and sized with the cells
      w.Write((ushort)col);
      w.Write((ushort)Math.Min(1023, dx * 1024 / Math.Max(1, sheet.GetColumnWidth(col))));
      w.Write((ushort)row);
      w.Write((ushort)Math.Min(255, dy * 256 / Math.Max(1, sheet.GetRowHeight(row))));
      w.Write((ushort)endCol);
      w.Write((ushort)Math.Min(1023, endDx * 1024 / Math.Max(1, sheet.GetColumnWidth(endCol))));
      w.Write((ushort)endRow);
      w.Write((ushort)Math.Min(255, endDy * 256 / Math.Max(1, sheet.GetRowHeight(endRow))));
      Header(w, 0, 0, 0xF011, 0);
      w.Flush();
      return ms.ToArray();
    }

    static void AddClip(List<KeyValuePair<int, int>> properties, int id, int clip, int size)
    {
      if (clip > 0 && size > 0)
        properties.Add(new KeyValuePair<int, int>(id, (int)((long)clip * 65536 / size)));
    }

    /// <summary>
    /// Moves (index, offset) on past the whole rows or columns the offset (twips) covers.
    /// </summary>
    static void Advance(ref int index, ref int offset, Func<int, int> size)
    {
      while (offset > 0 && offset >= size(index))
      {
        offset -= size(index);
        index++;
      }
      if (offset < 0)
        offset = 0;
    }
  }
}
