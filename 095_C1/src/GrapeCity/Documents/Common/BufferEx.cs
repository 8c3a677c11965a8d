/*
 * Copies a run of bytes between raw pointers in managed code, 16 bytes at a time, then 4 at a
 * time, then the last 0 to 3 bytes.
 */
namespace GrapeCity.Documents.Common
{
  using System.Runtime.CompilerServices;

  static class BufferEx
  {
    public static unsafe void MemoryCopy(void* source, void* destination,
      ulong destinationSizeInBytes, ulong sourceBytesToCopy)
    {
      byte* s = (byte*)source;
      byte* d = (byte*)destination;
      // Only sourceBytesToCopy sets how many bytes move.
      int count = (int)sourceBytesToCopy;
      // Buffer_Memcpy extermely slows down when alignment diverges too much,
      // so the copy is done in managed code.
      while (count >= 16)
      {
        d[0] = s[0];
        d[1] = s[1];
        d[2] = s[2];
        d[3] = s[3];
        d[4] = s[4];
        d[5] = s[5];
        d[6] = s[6];
        d[7] = s[7];
        d[8] = s[8];
        d[9] = s[9];
        d[10] = s[10];
        d[11] = s[11];
        d[12] = s[12];
        d[13] = s[13];
        d[14] = s[14];
        d[15] = s[15];
        count -= 16; s += 16; d += 16;
      }
      // Example: 23 bytes copy 16 in the first loop, 4 here, and the last 3 below.
      while (count >= 4)
      {
        d[0] = s[0];
        d[1] = s[1];
        d[2] = s[2];
        d[3] = s[3];
        count -= 4; s += 4; d += 4;
      }
      // At most 3 bytes remain here, so this branch covers 2 or 3 and the next covers 1; a count
      // of 0 copies nothing.
      if (count >= 2)
      {
        if (count == 2)
        {
          d[0] = s[0];
          d[1] = s[1];
          return;
        }
        d[0] = s[0];
        d[1] = s[1];
        d[2] = s[2];
        return;
      }
      if (count == 1)
      {
        d[0] = s[0];
        return;
      }
    }
  }
}
