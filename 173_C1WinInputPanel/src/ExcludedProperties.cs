/*
 * Combinable bit flags naming excluded properties; each member owns one distinct bit, and None is
 * zero.
 */
using System;

namespace C1.Win.InputPanel
{
    [Flags]
    enum ExcludedProperties
    {
        None = 0,
        Name = 0x0001,
        Height = 0x0002,
        Width = 0x0004,
        Padding = 0x0008,
        Break = 0x0010,
        TabStop = 0x0020,
        Text = 0x0040,
        Font = 0x0080,
        Data = 0x0100,
        Reset = 0x0200,
        Grid = 0x0400,
    }
}
