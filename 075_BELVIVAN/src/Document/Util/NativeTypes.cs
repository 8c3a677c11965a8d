/*
 * Native resource contracts: embedded font bytes tagged as TrueType or CFF, and a disposable
 * native image that reports its size.
 */
using System;

namespace BELVIVAN.Document.Util
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public enum EmbeddedFontFormat
    {
        TrueType, CFF
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IEmbeddedFont
    {
        /// <summary>
        /// Raw font bytes whose layout is identified by Format.
        /// </summary>
        byte[] Data { get; }
        EmbeddedFontFormat Format { get; }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface INativeImage : IDisposable
    {
        System.Windows.Size GetSize();
    }
}
