using System;
using System.Runtime.InteropServices;


/// A struct for computing ABCD.
[StructLayout(LayoutKind.Sequential)]
internal struct ABCDStruct
{
    /// <summary>
    /// Sequential layout keeps the fields in the order A, B, C, D in memory.
    /// </summary>
    public UInt32 A;

    public UInt32 B;

    public UInt32 C;

    public UInt32 D;
}
