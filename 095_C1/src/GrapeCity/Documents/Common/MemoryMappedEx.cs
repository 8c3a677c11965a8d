/*
 * Opens a memory-mapped file over an existing FileStream by calling
 * MemoryMappedFile.CreateFromFile through reflection. The same code works whether the FileStream
 * overload takes six parameters or seven, where the extra one is a security argument passed as
 * null. The static constructor picks the overload once. Each OpenFile builds an argument array in
 * that overload's shape, with no map name, no handle inheritance and the stream left open.
 */
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Reflection;

namespace GrapeCity.Documents.Common
{
  internal static class MemoryMappedEx
  {
    private static readonly MethodInfo _mi = null;
    private static readonly bool _sixParams = false;

    /// <summary>
    /// The six-parameter overload wins: finding it ends the search, while a seven-parameter match
    /// is kept but the search goes on in case a six-parameter one follows.
    /// </summary>
    static MemoryMappedEx()
    {
      foreach (MethodInfo mi in typeof(MemoryMappedFile).GetMethods())
      {
        if (mi.Name == "CreateFromFile")
        {
          var pi = mi.GetParameters();
          if (pi[0].ParameterType == typeof(FileStream))
          {
            if (pi.Length == 6)
            {
              _mi = mi;
              _sixParams = true;
              break;
            }
            else if (pi.Length == 7)
            {
              _mi = mi;
              _sixParams = false;
            }
          }
        }
      }
    }

    internal static MemoryMappedFile OpenFile(FileStream fs)
    {
      object[] pi = _sixParams ? new object[6] : new object[7];
      pi[0] = fs;
      pi[1] = null;//mapName
      // Capacity 0 maps the file at its current length.
      pi[2] = 0L;//capacity
      pi[3] = MemoryMappedFileAccess.Read;
      if (_sixParams)
      {
        pi[4] = HandleInheritability.None;
        // leaveOpen is true, so disposing the returned map leaves fs open, and the caller still
        // has to close the stream.
        pi[5] = true;
      }
      else
      {
        pi[4] = null; //MemoryMappedFileSecurity
        pi[5] = HandleInheritability.None;
        pi[6] = true;//leaveOpen
      }
      // Static method, so the target object is null.
      var mmFile = (MemoryMappedFile)_mi.Invoke(null, pi);
      return mmFile;
    }

    internal static MemoryMappedFile OpenFile(FileStream fs, long size, MemoryMappedFileAccess mmFileAccess)
    {
      object[] pi = _sixParams ? new object[6] : new object[7];
      pi[0] = fs;
      pi[1] = null;//mapName
      // Here the caller chooses capacity and access; the other overload fixes them at 0 and Read.
      pi[2] = size;
      pi[3] = mmFileAccess;
      if (_sixParams)
      {
        pi[4] = HandleInheritability.None;
        pi[5] = true;
      }
      else
      {
        pi[4] = null; //MemoryMappedFileSecurity
        pi[5] = HandleInheritability.None;
        pi[6] = true;//leaveOpen
      }
      var mmFile = (MemoryMappedFile)_mi.Invoke(null, pi);
      return mmFile;
    }

  }
}
