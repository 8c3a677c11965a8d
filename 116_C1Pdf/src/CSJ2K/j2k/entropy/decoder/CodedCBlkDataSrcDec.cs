/*
 * Declares a decoder-side data source that also exposes wavelet and multi-resolution image data
 * and returns DecLyrdCBlk code blocks.
 */
using CSJ2K.j2k.wavelet.synthesis;

namespace CSJ2K.j2k.entropy.decoder
{
	/// <summary>
	/// Summary description for CodedCBlkDataSrcDec.
	/// </summary>
    public interface CodedCBlkDataSrcDec : InvWTData, MultiResImgData {    
        DecLyrdCBlk getCodeBlock(int c, int m, int n, SubbandSyn sb, int fl,
								 int nl, DecLyrdCBlk ccb);
    }
}
