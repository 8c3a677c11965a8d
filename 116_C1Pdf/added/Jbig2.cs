// Stand-in for the outside jbig2 decoder's entry class: hands the work on to the JBig2Decoder.NETStandard package.
using JBig2Decoder.NETStandard;

namespace org.jpedal.jbig2
{
    internal class JBIG2Decoder
    {
        public byte[] GlobalData;

        /// <summary>
        /// The page bitmap, one bit per pixel, rows padded to whole bytes.
        /// </summary>
        public byte[] decodeJBIG2(byte[] data)
        {
            var decoder = new JBIG2StreamDecoder();
            if (GlobalData != null)
                decoder.SetGlobalData(GlobalData);
            int width, height;
            return decoder.DecodeJBIG2(data, out width, out height);
        }
    }
}
