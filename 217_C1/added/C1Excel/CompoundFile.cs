// Written from its caller (C1XLBook.Save/Load): the OLE2 compound file ([MS-CFB], version 3,
// 512-byte sectors) that holds a book's "Workbook" stream (and its summary information). Streams
// under 4096 bytes go into the mini stream of the root entry, as the format asks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.C1Excel
{
  internal static class CompoundFile
  {
    const int SectorSize = 512;
    const int MiniSectorSize = 64;
    const int MiniStreamCutoff = 4096;
    const int EntriesPerSector = SectorSize / 4;
    const uint FreeSector = 0xFFFFFFFF;
    const uint EndOfChain = 0xFFFFFFFE;
    const uint FatSector = 0xFFFFFFFD;
    const uint NoStream = 0xFFFFFFFF;
    static readonly byte[] Signature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

    /// <summary>
    /// Writes a compound file holding one stream under the root storage.
    /// </summary>
    internal static void Write(Stream output, string streamName, byte[] data)
    {
      Write(output, new[] { new KeyValuePair<string, byte[]>(streamName, data) });
    }

    /// <summary>
    /// Writes a compound file holding the streams (name and data) under the root storage.
    /// </summary>
    internal static void Write(Stream output, IList<KeyValuePair<string, byte[]>> streams)
    {
      // The directory lists the streams as the root's children in the format's order (shorter names first, then by
      // upper-case name), each the right sibling of the one before.
      var sorted = new List<KeyValuePair<string, byte[]>>(streams);
      sorted.Sort((x, y) => x.Key.Length != y.Key.Length ? x.Key.Length - y.Key.Length
        : string.CompareOrdinal(x.Key.ToUpperInvariant(), y.Key.ToUpperInvariant()));
      int count = sorted.Count;

      // Small streams go one after another into the root's mini stream, each from a new mini sector.
      var miniStream = new MemoryStream();
      var miniFatEntries = new List<uint>();
      var starts = new uint[count];
      for (int i = 0; i < count; i++)
      {
        byte[] data = sorted[i].Value;
        if (data.Length >= MiniStreamCutoff)
          continue;
        int sectors = (data.Length + MiniSectorSize - 1) / MiniSectorSize;
        starts[i] = sectors > 0 ? (uint)miniFatEntries.Count : EndOfChain;
        for (int k = 0; k < sectors; k++)
          miniFatEntries.Add(k < sectors - 1 ? (uint)(miniFatEntries.Count + 1) : EndOfChain);
        miniStream.Write(data, 0, data.Length);
        miniStream.SetLength(miniFatEntries.Count * MiniSectorSize);
        miniStream.Position = miniStream.Length;
      }
      byte[] miniBody = miniStream.ToArray();
      byte[] miniFat = new byte[0];
      if (miniFatEntries.Count > 0)
      {
        var entries = new uint[RoundUp(miniFatEntries.Count, EntriesPerSector)];
        for (int i = 0; i < entries.Length; i++)
          entries[i] = i < miniFatEntries.Count ? miniFatEntries[i] : FreeSector;
        miniFat = ToBytes(entries);
      }

      // Regular-sector chains in file order: the root's mini stream, the large streams, the mini FAT, the directory;
      // the FAT sectors follow them.
      int next = 0;
      int miniBodySectors = SectorCount(miniBody.Length);
      uint rootStart = miniBodySectors > 0 ? 0u : EndOfChain;
      next += miniBodySectors;
      for (int i = 0; i < count; i++)
      {
        byte[] data = sorted[i].Value;
        if (data.Length < MiniStreamCutoff)
          continue;
        starts[i] = (uint)next;
        next += SectorCount(data.Length);
      }
      int miniFatSectors = SectorCount(miniFat.Length);
      uint miniFatStart = miniFatSectors > 0 ? (uint)next : EndOfChain;
      next += miniFatSectors;
      int dirSectors = SectorCount((count + 1) * 128);
      uint dirStart = (uint)next;
      next += dirSectors;
      int used = next;
      int fatSectors = 1;
      while ((used + fatSectors + EntriesPerSector - 1) / EntriesPerSector > fatSectors)
        fatSectors++;
      if (fatSectors > 109)
        throw new NotSupportedException("The stream is too large for a compound file without DIFAT sectors.");
      uint fatStart = dirStart + (uint)dirSectors;

      var fat = new uint[fatSectors * EntriesPerSector];
      for (int i = 0; i < fat.Length; i++) fat[i] = FreeSector;
      Chain(fat, 0, miniBodySectors);
      for (int i = 0; i < count; i++)
        if (sorted[i].Value.Length >= MiniStreamCutoff)
          Chain(fat, (int)starts[i], SectorCount(sorted[i].Value.Length));
      Chain(fat, (int)(miniFatSectors > 0 ? miniFatStart : 0), miniFatSectors);
      Chain(fat, (int)dirStart, dirSectors);
      for (int i = 0; i < fatSectors; i++) fat[fatStart + i] = FatSector;

      var bw = new BinaryWriter(output);
      // Header
      bw.Write(Signature);
      bw.Write(new byte[16]);             // class id
      bw.Write((ushort)0x003E);           // minor version
      bw.Write((ushort)0x0003);           // major version 3
      bw.Write((ushort)0xFFFE);           // little endian
      bw.Write((ushort)9);                // sector shift: 512
      bw.Write((ushort)6);                // mini sector shift: 64
      bw.Write(new byte[6]);
      bw.Write(0);                        // directory sectors (0 in version 3)
      bw.Write(fatSectors);
      bw.Write(dirStart);
      bw.Write(0);                        // transaction signature
      bw.Write(MiniStreamCutoff);
      bw.Write(miniFatStart);
      bw.Write(miniFatSectors);
      bw.Write(EndOfChain);               // first DIFAT sector
      bw.Write(0);                        // DIFAT sectors
      for (int i = 0; i < 109; i++)
        bw.Write(i < fatSectors ? fatStart + (uint)i : FreeSector);

      WritePadded(bw, miniBody);
      for (int i = 0; i < count; i++)
        if (sorted[i].Value.Length >= MiniStreamCutoff)
          WritePadded(bw, sorted[i].Value);
      WritePadded(bw, miniFat);

      // Directory: root storage, the streams, unused entries to the end of the sector.
      var dir = new MemoryStream();
      var dw = new BinaryWriter(dir);
      WriteEntry(dw, "Root Entry", 5, count > 0 ? 1u : NoStream, NoStream, rootStart, miniBody.Length);
      for (int i = 0; i < count; i++)
        WriteEntry(dw, sorted[i].Key, 2, NoStream, i + 1 < count ? (uint)(i + 2) : NoStream, starts[i], sorted[i].Value.Length);
      for (int i = count + 1; i < dirSectors * SectorSize / 128; i++)
        WriteEntry(dw, null, 0, NoStream, NoStream, 0, 0);
      bw.Write(dir.ToArray());

      bw.Write(ToBytes(fat));
      bw.Flush();
    }

    /// <summary>
    /// Reads the named stream of the root storage; null when there is none.
    /// </summary>
    internal static byte[] Read(Stream input, params string[] streamNames)
    {
      var file = new byte[input.Length - input.Position];
      int read = 0;
      while (read < file.Length)
      {
        int n = input.Read(file, read, file.Length - read);
        if (n <= 0) break;
        read += n;
      }
      for (int i = 0; i < Signature.Length; i++)
        if (file.Length < SectorSize || file[i] != Signature[i])
          throw new InvalidDataException("Not a compound file.");

      int sectorSize = 1 << BitConverter.ToUInt16(file, 30);
      int miniSize = 1 << BitConverter.ToUInt16(file, 32);
      int fatCount = BitConverter.ToInt32(file, 44);
      uint dirStart = BitConverter.ToUInt32(file, 48);
      uint cutoff = BitConverter.ToUInt32(file, 56);
      uint miniFatStart = BitConverter.ToUInt32(file, 60);
      uint difatStart = BitConverter.ToUInt32(file, 68);

      // FAT sector numbers: 109 in the header, the rest in the DIFAT chain.
      var fatSectorIds = new List<uint>();
      for (int i = 0; i < 109 && fatSectorIds.Count < fatCount; i++)
        fatSectorIds.Add(BitConverter.ToUInt32(file, 76 + 4 * i));
      int perSector = sectorSize / 4;
      for (uint s = difatStart; s < FatSector && fatSectorIds.Count < fatCount; )
      {
        int offset = SectorOffset(s, sectorSize);
        for (int i = 0; i < perSector - 1 && fatSectorIds.Count < fatCount; i++)
          fatSectorIds.Add(BitConverter.ToUInt32(file, offset + 4 * i));
        s = BitConverter.ToUInt32(file, offset + 4 * (perSector - 1));
      }
      var fat = new List<uint>();
      foreach (uint s in fatSectorIds)
      {
        int offset = SectorOffset(s, sectorSize);
        for (int i = 0; i < perSector; i++)
          fat.Add(BitConverter.ToUInt32(file, offset + 4 * i));
      }

      byte[] dir = ReadChain(file, fat, dirStart, sectorSize, -1);
      byte[] rootStream = null;
      for (int e = 0; e + 128 <= dir.Length; e += 128)
      {
        int nameLength = BitConverter.ToUInt16(dir, e + 64);
        byte type = dir[e + 66];
        uint start = BitConverter.ToUInt32(dir, e + 116);
        long size = BitConverter.ToUInt32(dir, e + 120);
        if (type == 5)
        {
          rootStream = ReadChain(file, fat, start, sectorSize, size);
          continue;
        }
        if (type != 2 || nameLength < 2) continue;
        string name = Encoding.Unicode.GetString(dir, e, nameLength - 2);
        if (Array.FindIndex(streamNames, n => string.Compare(n, name, StringComparison.OrdinalIgnoreCase) == 0) < 0)
          continue;
        if (size >= cutoff)
          return ReadChain(file, fat, start, sectorSize, size);
        // Small streams live in the root's mini stream, chained through the mini FAT.
        byte[] miniFatBytes = ReadChain(file, fat, miniFatStart, sectorSize, -1);
        var miniFat = new List<uint>();
        for (int i = 0; i + 4 <= miniFatBytes.Length; i += 4)
          miniFat.Add(BitConverter.ToUInt32(miniFatBytes, i));
        var result = new MemoryStream();
        for (uint s = start; s < FatSector && result.Length < size && s < miniFat.Count; s = miniFat[(int)s])
          result.Write(rootStream, (int)s * miniSize, miniSize);
        result.SetLength(size);
        return result.ToArray();
      }
      return null;
    }

    static byte[] ReadChain(byte[] file, List<uint> fat, uint start, int sectorSize, long size)
    {
      var result = new MemoryStream();
      int guard = fat.Count;
      for (uint s = start; s < FatSector && s < fat.Count && guard-- > 0; s = fat[(int)s])
      {
        int offset = SectorOffset(s, sectorSize);
        result.Write(file, offset, Math.Min(sectorSize, file.Length - offset));
      }
      if (size >= 0 && size < result.Length)
        result.SetLength(size);
      return result.ToArray();
    }

    static int SectorOffset(uint sector, int sectorSize)
    {
      return (int)((sector + 1) * sectorSize);
    }

    static void WriteEntry(BinaryWriter w, string name, byte type, uint child, uint rightSibling, uint start, long size)
    {
      var nameBytes = new byte[64];
      int nameLength = 0;
      if (name != null)
      {
        var b = Encoding.Unicode.GetBytes(name);
        Array.Copy(b, nameBytes, b.Length);
        nameLength = b.Length + 2;
      }
      w.Write(nameBytes);
      w.Write((ushort)nameLength);
      w.Write(type);
      w.Write((byte)(type == 0 ? 0 : 1));  // black
      w.Write(NoStream);                   // left sibling
      w.Write(rightSibling);
      w.Write(child);
      w.Write(new byte[16]);               // class id
      w.Write(0);                          // state bits
      w.Write(0L);                         // creation time
      w.Write(0L);                         // modified time
      w.Write(start);
      w.Write((ulong)size);
    }

    static void Chain(uint[] fat, int first, int count)
    {
      for (int i = 0; i < count; i++)
        fat[first + i] = i < count - 1 ? (uint)(first + i + 1) : EndOfChain;
    }

    static void WritePadded(BinaryWriter w, byte[] data)
    {
      w.Write(data);
      int rest = data.Length % SectorSize;
      if (rest != 0)
        w.Write(new byte[SectorSize - rest]);
    }

    static int SectorCount(int length)
    {
      return (length + SectorSize - 1) / SectorSize;
    }

    static int RoundUp(int value, int step)
    {
      return (value + step - 1) / step * step;
    }

    static byte[] ToBytes(uint[] values)
    {
      var b = new byte[values.Length * 4];
      Buffer.BlockCopy(values, 0, b, 0, b.Length);
      return b;
    }
  }
}
