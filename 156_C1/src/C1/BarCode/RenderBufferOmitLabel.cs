/*
 * Wraps another IBarcodeRenderBuffer and passes every call through unchanged except the two label
 * methods, which drop characters according to the OmitLabelOptions flags.
 */
using System;
using System.Collections.Generic;

namespace C1.BarCode
{
    /// <summary>
    /// Options selecting which labels are omitted.
    /// </summary>
    [Flags]
    internal enum OmitLabelOptions { None = 0x0, OmitCheckSumLabel = 0x1, OmitLabel = 0x02 };

    /// Wrapper object for decorating RenderBuffer to vary AppendLabel behavior.
    internal class RenderBufferOmitLabel : IBarcodeRenderBuffer
    {
        private readonly IBarcodeRenderBuffer _buffer;
        private readonly OmitLabelOptions _options;

        public RenderBufferOmitLabel(IBarcodeRenderBuffer buffer, OmitLabelOptions options)
        {
            // A null buffer fails here instead of on the first forwarded call.
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            _buffer = buffer;
            _options = options;
        }

        public bool AppendPattern505(string data505)
        {
            return _buffer.AppendPattern505(data505);
        }

        public bool AppendPattern93(string data93)
        {
            return _buffer.AppendPattern93(data93);
        }

        public void GuardBar(bool startEnd)
        {
            _buffer.GuardBar(startEnd);
        }

        public bool AppendPatternS2(string dataS2)
        {
            return _buffer.AppendPatternS2(dataS2);
        }

        public bool AppendPatternS(string dataS)
        {
            return _buffer.AppendPatternS(dataS);
        }

        public bool AppendPatternS4(string dataS4)
        {
            return _buffer.AppendPatternS4(dataS4);
        }

        public bool AppendPattern412(string data412)
        {
            return _buffer.AppendPattern412(data412);
        }

        public IEnumerable<RenderBuffer.BufferItem> Items
        {
            get { return _buffer.Items; }
        }

        public void AppendLabel(char ch)
        {
            // Plain label characters are dropped whenever OmitLabel is set, whatever the other
            // flag says.
            if ((_options & OmitLabelOptions.OmitLabel) == OmitLabelOptions.None)
            {
                _buffer.AppendLabel(ch);
            }
        }

        public void AppendChecksumLabel(char ch)
        {
            // Checksum characters are dropped only by OmitCheckSumLabel, so with OmitLabel alone
            // (0x2) they still reach the wrapped buffer, while 0x3 drops both kinds.
            if ((_options & OmitLabelOptions.OmitCheckSumLabel) == OmitLabelOptions.None)
            {
                _buffer.AppendChecksumLabel(ch);
            }
        }
    }
}
