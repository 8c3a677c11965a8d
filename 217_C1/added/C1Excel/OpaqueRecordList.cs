// Written from its caller (BiffReader): records kept as raw bytes, read back one by one.
using System.Collections.Generic;

namespace C1.C1Excel
{
  internal class OpaqueRecord
  {
    internal OpaqueRecord(BiffCode code, byte[] buffer)
    {
      Code = code;
      Buffer = buffer;
    }

    internal BiffCode Code { get; private set; }
    internal byte[] Buffer { get; private set; }
  }

  internal class OpaqueRecordList : List<OpaqueRecord>
  {
    // Index of the record last returned by NextRecord; -1 before the first.
    internal int _currentIndex = -1;

    internal OpaqueRecord CurrentRecord
    {
      get { return _currentIndex >= 0 && _currentIndex < Count ? this[_currentIndex] : null; }
    }

    /// <summary>
    /// Moves to the next record and returns it, or null past the last one.
    /// </summary>
    internal OpaqueRecord NextRecord()
    {
      if (_currentIndex < Count) _currentIndex++;
      return CurrentRecord;
    }
  }
}
